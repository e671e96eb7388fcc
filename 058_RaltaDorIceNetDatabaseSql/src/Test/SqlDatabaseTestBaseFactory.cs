using System;
using System.Collections.Generic;

using RaltaDor.IceNet.Core.Base;
using RaltaDor.IceNet.Core.Database.Implementation;

using Microsoft.Data.SqlClient;

namespace RaltaDor.IceNet.Database.Sql.Test
{
    /// <summary>
    /// Factory class that implements <see cref="IDatabaseTestBaseFactory"/>
    /// for the ADO.NET data provider <see cref="Database"/>.
    /// </summary>
    /// <version>
    /// 8.5.0, 2026-02-17 (based on 7.16.0)<br/>
    /// 8.3.0
    /// </version>
    public class SqlDatabaseTestBaseFactory : IDatabaseTestBaseFactory
	{
        #region Public methods

        /// <summary>
        /// Dictionary for storing configuration parameters that are to be passed to the test database object.
        /// </summary>
        /// <version>Version 8.5.0</version>
        public IDictionary<string, string> Parameters
		{
			get
			{
				return m_ltParameters;
			}
		}

		/// <summary>
		/// Create an ADO.Net database test base object ready to set up a test database, and provided with a special database instance usable for the database in use.
		/// </summary>
        /// <version>
        /// 8.5.0, 2026-02-17 (based on 7.16.0)<br/>
        /// 5.18.0, 2011-11-24<br/>
        /// 
        /// 8.3.0 different way of passing server name, database name, and login info to the test database
        /// </version>
        public IDatabaseTestBase CreateDatabaseTestBase()
        {
            // Throws KeyNotFoundException if no "ConnectionString" parameter was added. The
            // server, database and credentials are all taken from this one string.
            SqlConnectionStringBuilder stringBuilder = new SqlConnectionStringBuilder(m_ltParameters["ConnectionString"]);

            string server = stringBuilder.DataSource;
            string database = stringBuilder.InitialCatalog;
            bool trusted = stringBuilder.IntegratedSecurity;

            string user = "";
            string pwd = "";

            // With Integrated Security the user and password in the string are ignored, and the
            // test base keeps its trusted default.
            if (!trusted)
            {
                user = stringBuilder.UserID;
                pwd = stringBuilder.Password;
            }

            SqlDatabaseTestBase pDatabase = new SqlDatabaseTestBase(server, database);

            if (!trusted)
            {
                pDatabase.Login.UseTrustedConnection = false;
                pDatabase.Login.Name = user;
                pDatabase.Login.Password = pwd;
            }

            return pDatabase;
        }

#endregion

        #region Private fields

		private IDictionary<string, string> m_ltParameters = new Dictionary<string, string>();

        #endregion
	}
}
