/*
 * Adapts a core IDatabase to the common-cache interface: each of the four cache operations passes
 * its arguments unchanged to the same-named method on the wrapped database and hands back that
 * method's outputs, so storing, lookup, deletion and expiry cleanup all happen there.
 */
using System;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.Database.OracleMD.CommonCache
{
    public class OracleMDCommonCacheDatabase : ICommonCacheDatabase
    {
        /// <summary>
        /// Set once by the constructor and used by every call, so a null passed in only fails when
        /// the first cache method runs.
        /// </summary>
        private IDatabase m_pDatabase;

        public OracleMDCommonCacheDatabase(IDatabase pDatabase)
        {
            m_pDatabase = pDatabase;
        }

        public void CommonCacheDataSet(string key, DateTime expiration, byte[] data)
        {
            m_pDatabase.CommonCacheDataSet(key, expiration, data);
        }

        public void CommonCacheDataGet(string key, out bool isFound, out DateTime expiration, out byte[] data)
        {
            m_pDatabase.CommonCacheDataGet(key, out isFound, out expiration, out data);
        }

        public void CommonCacheDataDelete(string key)
        {
            m_pDatabase.CommonCacheDataDelete(key);
        }

        public void CommonCacheDataClean(DateTime expiration)
        {
            m_pDatabase.CommonCacheDataClean(expiration);
        }
    }
}
