/*
 * Builds Oracle-backed cache databases. CreateDatabase makes a new OracleDatabase from whatever
 * ConnectionString holds at that moment and wraps it, so the property must be set first, and later
 * changes affect only databases created afterwards.
 */
using RaltaDor.IceNet.CoreImpl.Database.OracleMD;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.Database.OracleMD.CommonCache
{
    public class OracleMDCommonCacheDatabaseFactory : ICommonCacheDatabaseFactory
    {
        private string m_sConnectionString;
        
        public string ConnectionString
        {
            get => m_sConnectionString;
            set => m_sConnectionString = value;
        }

        public ICommonCacheDatabase CreateDatabase()
        {
            IDatabase pDatabase = new OracleDatabase(ConnectionString);
            return new OracleMDCommonCacheDatabase(pDatabase);
        }
    }
}
