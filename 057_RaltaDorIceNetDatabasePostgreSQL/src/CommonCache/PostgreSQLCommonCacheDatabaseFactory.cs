using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.Database.PostgreSQL.CommonCache
{
    using Database = RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

    /// <summary>
    /// PostgreSQL common cache database service factory.
    /// </summary>
    public class PostgreSQLCommonCacheDatabaseFactory : ICommonCacheDatabaseFactory
    {
        /// <summary>
        /// This stays null until it is set, and it is read again on each CreateDatabase call.
        /// </summary>
        private string m_pConnectionString;

        /// <summary>
        /// Database connection string to be used by IceNet subsystems.
        /// </summary>
        public string ConnectionString
        {
            get { return m_pConnectionString; }
            set { m_pConnectionString = value; }
        }

        /// <summary>
        /// Creates a new database service instance.
        /// </summary>
        /// <returns>The IceNet Database service.</returns>
        public ICommonCacheDatabase CreateDatabase()
        {
            // Each call builds a fresh database service from the current string, so a new string
            // affects only services created after it is set.
            return new PostgreSQLCommonCacheDatabase(new Database.CDatabase(ConnectionString));
        }
    }
}
