using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Database.PostgreSQL
{
    using Database = RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

    /// <summary>
    /// PostgreSQL database service factory.
    /// </summary>
    public class PostgreSQLDatabaseFactory : IDatabaseFactory
    {
        /// <summary>
        /// This starts with an empty connection string, so ConnectionString must be set before
        /// CreateDatabase is called.
        /// </summary>
        private Database.PostgreSQLDatabaseFactory m_pDatabaseFactory = new Database.PostgreSQLDatabaseFactory("");

        /// <summary>
        /// Database connection string to be used by IceNet subsystems.
        /// </summary>
        public string ConnectionString
        {
            get { return m_pDatabaseFactory.ConnectionString; }
            // The value is stored only in the inner factory, so this class keeps no copy that
            // could fall out of step.
            set { m_pDatabaseFactory.ConnectionString = value; }
        }

        /// <summary>
        /// License information to be checked by database subsystem before processing database configuration.
        /// </summary>
        public ILicenseInfo LicenseInfo
        {
            get { return m_pDatabaseFactory.LicenseInfo; }
            // The licence is checked by the database subsystem before the configuration is
            // processed, so it must be set before CreateDatabase.
            set { m_pDatabaseFactory.LicenseInfo = value; }
        }

        /// <summary>
        /// Creates a new database service instance.
        /// </summary>
        /// <returns>The IceNet Database service.</returns>
        public IDatabase CreateDatabase()
        {
            return m_pDatabaseFactory.CreateDatabase();
        }
    }
}
