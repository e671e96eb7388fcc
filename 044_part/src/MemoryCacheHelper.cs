/*
 * Wraps the process-wide MemoryCache.Default with simple set, get, remove and clear calls.
 * MemoryCacheUtils forwards to these methods one for one, so both names share the same single
 * cache.
 */
using System;
using System.Linq;
using System.Runtime.Caching;

#pragma warning disable

public static class MemoryCacheHelper
{
    public static void SetCacheItem(
        string key,
        object value)
    {
        // Items stored without an expiration stay until they are removed, cleared or evicted.
        MemoryCache.Default.Set(
            key,
            value,
            ObjectCache.InfiniteAbsoluteExpiration);
    }

    public static void SetCacheItemWithExpiration(
        string key,
        object value,
        DateTime expiration)
    {
        // The DateTime converts implicitly to an absolute DateTimeOffset, and a DateTime of
        // unspecified kind is read as local time.
        MemoryCache.Default.Set(
            key,
            value,
            expiration);
    }

    public static void RemoveCacheItem(
        string key)
    {
        MemoryCache.Default.Remove(key);
    }

    public static bool TryGetCacheItem(
        string key,
        out object value)
    {
        value = MemoryCache.Default[key];
        // MemoryCache refuses null values, so a null here can only mean the key is absent or
        // expired.
        return value != null;
    }

    public static void ClearCache()
    {
        // The keys are copied into a list first, so removing entries does not change the
        // collection while it is being enumerated.
        var keys = MemoryCache.Default
            .Select(x => x.Key)
            .ToList();

        foreach (var key in keys)
            MemoryCache.Default.Remove(key);
    }
}

#pragma warning restore

/// <summary>The net10.0 leg's name (043 MemoryCacheUtils), so that callers compile on both targets.</summary>
public static class MemoryCacheUtils
{
    public static void Set(string key, object value) { MemoryCacheHelper.SetCacheItem(key, value); }
    public static void Set(string key, object value, DateTime expiration) { MemoryCacheHelper.SetCacheItemWithExpiration(key, value, expiration); }
    public static void Remove(string key) { MemoryCacheHelper.RemoveCacheItem(key); }
    public static bool TryGet(string key, out object value) { return MemoryCacheHelper.TryGetCacheItem(key, out value); }
    /// <summary>
    /// Reset empties the whole shared default cache, including entries set through
    /// MemoryCacheHelper directly.
    /// </summary>
    public static void Reset() { MemoryCacheHelper.ClearCache(); }
}
