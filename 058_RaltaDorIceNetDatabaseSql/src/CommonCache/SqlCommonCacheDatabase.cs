using System;

using Microsoft.Data.SqlClient;

using RaltaDor.IceNet.Core.Base;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Database.Sql;

namespace RaltaDor.IceNet.Database.Sql.CommonCache
{
    /// <summary>
    /// Common cache database for Microsoft SQL Server.
    /// </summary>
    /// <version>8.5.0, 2026-02-19 (based on 8.3.0)</version>
    public class SqlCommonCacheDatabase : ICommonCacheDatabase
    {
        private IDatabase m_pDatabase;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pDatabase">A <see cref="IDatabase"/>, which can be any ADO.NET compliant OS database object.</param>
        /// <version>8.5.0, 2026-02-19 (based on 8.3.0)</version>
        public SqlCommonCacheDatabase(IDatabase pDatabase)
        {
            // The database object is kept as given, not copied or opened, so its lifetime and
            // opening stay with the caller.
            m_pDatabase = pDatabase;
        }

        /// <inheritdoc/>
        /// <version>
        /// 8.5.0, 2026-02-19 (based on 8.3.0)<br/>
        /// 7.14.0, 2018-08-28
        /// </version>
        public void CommonCacheDataSet(string key, DateTime expiration, byte[] data)
        {
            m_pDatabase.CommonCacheDataSet(key, expiration, data);
        }

        /// <inheritdoc/>
        /// <version>
        /// 8.5.0, 2026-02-19 (based on 8.3.0)<br/>
        /// 7.14.0, 2018-08-28
        /// </version>
        public void CommonCacheDataGet(string key, out bool isFound, out DateTime expiration, out byte[] data)
        {
            // Callers must check isFound before using expiration or data.
            m_pDatabase.CommonCacheDataGet(key, out isFound, out expiration, out data);
        }

        /// <inheritdoc/>
        /// <version>
        /// 8.5.0, 2026-02-19 (based on 8.3.0)<br/>
        /// 7.14.0, 2018-08-28
        /// </version>
        public void CommonCacheDataDelete(string key)
        {
            m_pDatabase.CommonCacheDataDelete(key);
        }

        /// <inheritdoc/>
        /// <version>
        /// 8.5.0, 2026-02-19 (based on 8.3.0)<br/>
        /// 7.14.0, 2018-08-28
        /// </version>
        public void CommonCacheDataClean(DateTime expiration)
        {
            // Removes entries by the given time; the exact boundary rule is set by the database
            // implementation.
            m_pDatabase.CommonCacheDataClean(expiration);
        }
    }
}
