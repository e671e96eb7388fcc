using System;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Database.Sql
{
    /// <summary>
    /// ADO.NET data provider for Microsoft SQL Server database: <see cref="IDatabaseFactory"/> implementation class.
    /// </summary>
    /// <version>8.5.0, 2026-02-16 (based on 8.3.0)</version>
    public class SqlDatabaseFactory : IDatabaseFactory
    {
        /// <summary>
        /// The wrapper starts with an empty connection string; ConnectionString must be set before
        /// CreateDatabase, and every property here reads and writes straight through to this inner
        /// factory, holding no state of its own.
        /// </summary>
        private IceNet.CoreImpl.Database.Sql.SqlDatabaseFactory m_pFactory = new IceNet.CoreImpl.Database.Sql.SqlDatabaseFactory("");

        #region Public methods

        /// <summary>
        /// Microsoft SQL Server connection string.
        /// </summary>
        /// <version>
        /// 8.5.0, 2026-02-16 (based on 8.3.0)<br/>
        /// 8.2.0, 2021-10-11
        /// </version>
        public string ConnectionString
        {
            get
            {
                // Returns whatever the inner factory holds, so a value set on the inner object
                // elsewhere shows up here too.
                return m_pFactory.ConnectionString;
            }
            set
            {
                m_pFactory.ConnectionString = value;
            }
        }

        /// <summary>
        /// Object containing license information.<br/>
        /// As long as no <see cref="LicenseInfo"/> object has been explicitly assigned, the LicenseInfo property will automatically 
        /// return the <see cref="RaltaDor.IceNet.Core.Runtime.ILicenseInfo"/> object provided by <see cref="RaltaDor.IceNet.Core.Runtime.LicenseInfo.GLOBAL"/>.
        /// </summary>
        /// <version>8.5.0</version>
        public ILicenseInfo LicenseInfo
        {
            get
            {
                return m_pFactory.LicenseInfo;
            }
            set
            {
                m_pFactory.LicenseInfo = value;
            }
        }

        /// <summary>
        /// Create an ADO.NET database object ready to open, and provided with a special SQL generator instance usable for the database in use.
        /// </summary>
        /// <version>
        /// 8.5.0, 2026-02-16 (based on 8.3.0)<br/>
        /// 8.3.0
        /// </version>
        public IDatabase CreateDatabase()
        {
            // Each call returns a new database object built from the connection string and license
            // info current at the time of the call.
            return m_pFactory.CreateDatabase();
        }

        #endregion

    }
}
