using System;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.Database.PostgreSQL.CommonCache
{
    /// <summary>
    /// IceNet Common Cache Database service implementation for PostgreSQL.
    /// </summary>
    public class PostgreSQLCommonCacheDatabase : ICommonCacheDatabase
    {
        /// <summary>
        /// Every cache call is passed on unchanged to this database service, so null keys, null
        /// data and missing entries behave however that service handles them.
        /// </summary>
        private IDatabase m_pDatabase;

        /// <summary>
        /// Initializes a new instance of the PostgreSQLCommonCacheDatabase class.
        /// </summary>
        /// <param name="pDatabase">The database.</param>
        public PostgreSQLCommonCacheDatabase(IDatabase pDatabase)
        {
            // The given service is held as is and never checked here; a null one fails only on the
            // first cache call.
            m_pDatabase = pDatabase;
        }

        /// <summary>
        /// Put data into a storage.
        /// </summary>
        /// <param name="key">The unique key under which data should be stored.</param>
        /// <param name="expiration">Expiration timestamp (in UTC) of the data.</param>
        /// <param name="data">The data to put. Can be null.</param>
        public void CommonCacheDataSet(string key, DateTime expiration, byte[] data)
        {
            // Data may be null, and a stored null is later read back as found with null data.
            m_pDatabase.CommonCacheDataSet(key, expiration, data);
        }

        /// <summary>
        /// Get data from a storage.
        /// </summary>
        /// <param name="key">The unique key under which data is stored.</param>
        /// <param name="isFound">Output. Is data found under the specified key.</param>
        /// <param name="expiration">Output. Expiration timestamp (in UTC) of the data. Undefined if data is not found.</param>
        /// <param name="data">Output. Data get from the storage. Null if data wasn't found or it's indeed null stored.</param>
        public void CommonCacheDataGet(string key, out bool isFound, out DateTime expiration, out byte[] data)
        {
            // When isFound is false the expiration value means nothing, and callers must not use
            // it.
            m_pDatabase.CommonCacheDataGet(key, out isFound, out expiration, out data);
        }

        /// <summary>
        /// Delete (clear) data from a storage.
        /// </summary>
        /// <param name="key">The unique key under which data is stored.</param>
        public void CommonCacheDataDelete(string key)
        {
            // This removes one entry by its key, while CommonCacheDataClean removes many entries
            // by their expiration.
            m_pDatabase.CommonCacheDataDelete(key);
        }

        /// <summary>
        /// Delete (clear) expired data from a storage.
        /// </summary>
        /// <param name="expiration">Expiration timestamp (in UTC) of the data.</param>
        public void CommonCacheDataClean(DateTime expiration)
        {
            // The timestamp is in UTC, like the one given to CommonCacheDataSet, so a local time
            // would shift which entries count as expired.
            m_pDatabase.CommonCacheDataClean(expiration);
        }
    }
}
