using RaltaDor.IceNet.Core.Base;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.Database.Sql.CommonCache
{
    /// <summary>
    /// <see cref="ICommonCacheDatabaseFactory"/> implementation class.
    /// </summary>
    /// <version>8.5.0, 2026-02-19 (based on 7.14.0)</version>
    public class SqlCommonCacheDatabaseFactory : ICommonCacheDatabaseFactory
    {
        private string m_sConnectionString;

        /// <version>
        /// 8.5.0, 2026-02-19 (based on 7.14.0)<br/>
        /// 7.14.0, 2018-08-29
        /// </version>
        public string ConnectionString
        {
            get
            {
                return m_sConnectionString;
            }
            set
            {
                m_sConnectionString = value;
            }
        }

        /// <inheritdoc/>
        /// <version>
        /// 8.5.0, 2026-02-19 (based on 7.14.0)<br/>
        /// 7.14.0, 2018-08-28
        /// </version>
        public ICommonCacheDatabase CreateDatabase()
        {
            // Each call makes a new database object from the current ConnectionString, so setting
            // it later does not affect instances already returned.
            return new SqlCommonCacheDatabase(new IceNet.CoreImpl.Database.Sql.SqlDatabase(ConnectionString));
        }
    }
}
