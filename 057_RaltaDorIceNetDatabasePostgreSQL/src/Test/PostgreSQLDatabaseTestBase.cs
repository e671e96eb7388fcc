using System;
using Npgsql;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Database.PostgreSQL.Test
{
    using Database = RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

    /// <summary>
    /// Test initialization and clean up service for PostgreSQL database service.
    /// </summary>
    public class PostgreSQLDatabaseTestBase : IDatabaseTestBase
    {
        // ReSharper disable once InconsistentNaming
        protected static readonly ILogger s_pLog = qwqhmi.semqkr("ic.db.om.ts");
        /// <summary>
        /// This same string is used both to create and to drop the test database, so setup and
        /// teardown always act on one database.
        /// </summary>
        private readonly string m_pConnectionString;

        /// <summary>
        /// Initializes a new instance of the PostgreSQLDatabaseTestBase class.
        /// </summary>
        /// <param name="connectionString">The connection string of database to be handled by the factory.</param>
        public PostgreSQLDatabaseTestBase(string connectionString)
        {
            m_pConnectionString = connectionString;
        }

        /// <summary>
        /// Set up database.
        /// </summary>
        public void SetUpDatabase()
        {
            // The log line holds the full connection string, including any password it contains.
            s_pLog.Info("PostgreSQLDatabaseTestBase.SetUpDatabase: [" + m_pConnectionString + "]...");

            // A new setup object is made for each call, so no state carries over from one test run
            // to the next.
            Database.PostgreSQLDatabaseSetup pSetup = new Database.PostgreSQLDatabaseSetup(m_pConnectionString);
            pSetup.CreateDatabase();
        }

        /// <summary>
        /// Clean up database.
        /// </summary>
        public void TearDownDatabase()
        {
            s_pLog.Info("PostgreSQLDatabaseTestBase.TearDownDatabase: [" + m_pConnectionString + "]...");

            Database.PostgreSQLDatabaseSetup pSetup = new Database.PostgreSQLDatabaseSetup(m_pConnectionString);
            // Dropping the database destroys all of its data.
            pSetup.DropDatabase();

            // Pools are cleared after the drop so that pooled connections to the dropped database
            // are not reused by later tests.
            NpgsqlConnection.ClearAllPools();
        }

        /// <summary>
        /// Is backup and restore operations supported.
        /// </summary>
        public bool IsRestoreable
        {
            // This is always false, so BackupDatabase and RestoreDatabase must not be called.
            get { return false; }
        }

        /// <summary>
        /// Backup (works only if IsRestoreable = true).
        /// </summary>
        public void BackupDatabase()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Restore backup (works only if IsRestoreable = true).
        /// </summary>
        public void RestoreDatabase()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clear all database client connection pools.
        /// </summary>
        public static void ClearAllPools()
        {
            // This clears every Npgsql pool in the process, not only the pools for this connection
            // string.
            NpgsqlConnection.ClearAllPools();
        }
    }
}
