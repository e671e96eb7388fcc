using System;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

using RaltaDor.IceNet.Database.Sql.Setup;

namespace RaltaDor.IceNet.Database.Sql.Test
{
    /// <summary>
    /// Base test class that prepares a test database for use with the ADO.NET data provider <see cref="Database"/>.
    /// </summary>
    /// <version>8.5.0, 2026-02-17 (based on 7.17.0)</version>
    public class SqlDatabaseTestBase : IDatabaseTestBase
    {
        #region Public data types

        /// <summary>
        /// Login information for testing database.
        /// </summary>
        /// <version>8.5.0, 2026-02-17 (based on 7.17.0)</version>
        public class LoginInfo
        {
            #region Internal constructor

            internal LoginInfo()
            {
                // Windows authentication is the default, so Name and Password stay unset unless a
                // caller switches this flag off.
                UseTrustedConnection = true;
            }

            #endregion

            #region Public properties

            /// <summary>
            /// UseTrustedConnectionflag:
            /// (true=Windows AUT will be used, false=SQL Server AUT will be used).
            /// </summary>
            /// <version>8.5.0</version>
            public bool UseTrustedConnection { get; set; }

            /// <summary>
            /// Login name for SQL Server AUT.
            /// </summary>
            /// <version>8.5.0</version>
            public string Name { get; set; } = null!;

            /// <summary>
            /// Login password for SQL Server AUT.
            /// </summary>
            /// <version>8.5.0</version>
            public string Password { get; set; } = null!;

            #endregion
        }

        #endregion

        #region Public constructor methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="server">Server name.</param>
        /// <param name="database">Test database name.</param>
        /// <version>
        /// 8.5.0, 2026-02-17 (based on 7.17.0)<br/>
        /// 5.22.0, 2014-11-16<br/>
        /// 
        /// 8.3.0 replaced _server by ServerName property, _database by DatabaseName property<br/>
        /// 8.3.0 replaced _login... properties by Login property<br/>
        /// 8.3.0 replaced SqlDatabase by Database
        /// </version>
        public SqlDatabaseTestBase(string server, string database)
        {
            // Names are stored as given; they are escaped only when built into backup and restore
            // commands.
            ServerName = server;
            DatabaseName = database;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Server name. 
        /// </summary>
        /// <version>
        /// 8.5.0<br/>
        /// 8.3.0
        /// </version>
        public string ServerName { get; set; } = null!;

        /// <summary>
        /// Database name.
        /// </summary>
        /// <version>8.5.0</version>
        public string DatabaseName { get; set; } = null!;

        /// <summary>
        /// Login data.
        /// </summary>
        /// <version>
        /// 8.5.0, 2026-02-17 (based on 7.17.0)<br/>
        /// 8.3.0
        /// </version>
        public LoginInfo Login { get; } = new LoginInfo();

        #endregion

        #region Public methods

        /// <summary>
        /// Setup the database with the parameters provided from this object. 
        /// This method creates a test database and a test login.
        /// </summary>
        /// <version>8.5.0, 2026-02-17 (based on 7.17.0)</version>
        public void SetUpDatabase()
        {
            s_pLog.Info($"SqlDatabaseTestBase.SetUpDatabase: [{DatabaseName}]...");

            SqlDatabaseSetupOptions pDatabaseSetupOptions = CreateSetupOptions();

            // Managed-database mode is used for both set-up and tear-down, so both act on the
            // whole database and its login rather than on the schema alone.
            SqlDatabaseSetup pDatabaseSetup = new SqlDatabaseSetup(SqlDatabaseSetupMode.ManagedDatabase, pDatabaseSetupOptions);

            pDatabaseSetup.CreateDatabase();
        }

        /// <summary>
        /// Tear down the database with the parameters provided from this object.
        /// This method deletes the test database and the test login.
        /// </summary>
        /// <version>8.5.0, 2026-02-17 (based on 7.17.0)</version>
        public void TearDownDatabase()
        {
            s_pLog.Info($"SqlDatabaseTestBase.TearDownDatabase: [{DatabaseName}]...");

            SqlDatabaseSetupOptions pDatabaseSetupOptions = CreateSetupOptions();

            SqlDatabaseSetup pDatabaseSetup = new SqlDatabaseSetup(SqlDatabaseSetupMode.ManagedDatabase, pDatabaseSetupOptions);

            // The database is dropped first; pooled connections to it are cleared only afterwards.
            pDatabaseSetup.DropDatabase();

            // drops all active connections to all databases
            // core: it's a known issue that connection pools keep valid connections and that issue is just hidden behind the reestablished connection.
            // core: "To be able to return it successfully to the pool, you need to close it and re-establish a new one on access, this is what the connection pool is doing."
            // core: https://github.com/dotnet/SqlClient/issues/594
            Microsoft.Data.SqlClient.SqlConnection.ClearAllPools();
        }

        /// <summary>
        /// Return true if a database backup/restore mechanism exists for test purposes.
        /// </summary>
        /// <version>
        /// 8.5.0, 2026-02-17 (based on 7.17.0)<br/>
        /// 8.3.0
        /// </version>
        public bool IsRestoreable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Save the database content to file so that a later call to <see cref="RestoreDatabase"/> can restore (undo) the database.
        /// </summary>
        /// <version>8.5.0, 2026-02-17 (based on 7.17.0)</version>
        public void BackupDatabase()
        {
            s_pLog.Debug("===");
            s_pLog.Debug("=== Backup database...");
            s_pLog.Debug("===");

            // The backup file name is a relative path, so it lands in the server's default backup
            // folder. COPY_ONLY keeps the regular backup chain untouched, and INIT overwrites the
            // previous test backup, so only the latest snapshot is kept.
            string sBackupDatabase = $"BACKUP DATABASE [{EscapeIdentifier(DatabaseName)}] TO DISK = N'test__{EscapeLiteral(DatabaseName)}.bak' WITH COPY_ONLY, INIT, SKIP";
            ExecuteServerCommand(sBackupDatabase);
        }

        /// <summary>
        /// Restore the database with the content saved by <see cref="BackupDatabase"/>.
        /// </summary>
        /// <version>8.5.0, 2026-02-17 (based on 7.17.0)</version>
        public void RestoreDatabase()
        {
            s_pLog.Debug("===");
            s_pLog.Debug("=== Restore database...");
            s_pLog.Debug("===");

            // The database is first taken offline with ROLLBACK IMMEDIATE so open sessions cannot
            // block RESTORE. If the restore fails, the database stays offline, because the batch
            // stops before SET ONLINE.
            string sRestoreDatabase = $@"
                ALTER DATABASE [{EscapeIdentifier(DatabaseName)}] SET OFFLINE WITH ROLLBACK IMMEDIATE;
                RESTORE DATABASE [{EscapeIdentifier(DatabaseName)}] FROM DISK = N'test__{EscapeLiteral(DatabaseName)}.bak' WITH REPLACE;
                ALTER DATABASE [{EscapeIdentifier(DatabaseName)}] SET ONLINE;
            ";
            ExecuteServerCommand(sRestoreDatabase);
        }

        internal void OnInfoMessage(object sender, Microsoft.Data.SqlClient.SqlInfoMessageEventArgs e)
        {
            s_pLog.Info(e.Message);
        }

        #endregion

        #region Private methods

        private void ExecuteServerCommand(string sCommandText)
        {
            // Connects at server level without the database name, because backup and restore
            // cannot run while connected to the target database.
            using (Microsoft.Data.SqlClient.SqlConnection pConnection = new Microsoft.Data.SqlClient.SqlConnection(SqlDatabaseSetup.GetConnectionString(CreateSetupOptions(), true)))
            {
                // Forwards server PRINT and progress messages from BACKUP/RESTORE into the log.
                pConnection.InfoMessage += OnInfoMessage;
                pConnection.Open();
                using (Microsoft.Data.SqlClient.SqlCommand pCommand = new Microsoft.Data.SqlClient.SqlCommand(sCommandText, pConnection))
                {
                    pCommand.ExecuteNonQuery();
                }
            }
        }

        private static string EscapeIdentifier(string sName)
        {
            // Doubling ] keeps a name inside [ ] as a single identifier; for example a]b becomes
            // [a]]b]. A null name becomes empty.
            return (sName ?? "").Replace("]", "]]");
        }

        private static string EscapeLiteral(string sText)
        {
            // Doubling ' keeps the text inside N'...' as one literal; for example O'Neil becomes
            // O''Neil.
            return (sText ?? "").Replace("'", "''");
        }

        private SqlDatabaseSetupOptions CreateSetupOptions()
        {
            SqlDatabaseSetupOptions pDatabaseSetupOptions = new SqlDatabaseSetupOptions()
            {
                DatabaseServer = ServerName,
                DatabaseName = DatabaseName,
                DisableEncryption = false,          // We need to be able to connect with older Azure SQL DB version 11 and 12 (or with version 12 and old SSMS 16 which uses old ADO.NET 4.2.10718.2).
                TrustServerCertificate = true,      // We need to be able to connect with self-signed SSL certificates.
                UseTrustedConnection = true
            };

            if (!Login.UseTrustedConnection)
            {
                // The user name and password are copied only for SQL Server authentication;
                // otherwise they stay unset.
                pDatabaseSetupOptions.UseTrustedConnection = false;
                pDatabaseSetupOptions.UserName = Login.Name;
                pDatabaseSetupOptions.Password = Login.Password;
            }

            return pDatabaseSetupOptions;
        }

        #endregion

        #region Protected declarations

        protected static readonly ILogger s_pLog = qwqhmi.semqkr("ic.db.sq.ts");

        #endregion
    }
}
