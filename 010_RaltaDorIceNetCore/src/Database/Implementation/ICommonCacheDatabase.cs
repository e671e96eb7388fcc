/*
 * String-keyed byte-array cache where each entry has an expiration; lookups report presence
 * through isFound alongside the stored data.
 */
using System;

namespace RaltaDor.IceNet.Core.Database.Implementation;

public interface ICommonCacheDatabase
{
    void CommonCacheDataSet(string key, DateTime expiration, byte[] data);

    void CommonCacheDataGet(string key, out bool isFound, out DateTime expiration, out byte[] data);

    void CommonCacheDataDelete(string key);

    void CommonCacheDataClean(DateTime expiration);
}
