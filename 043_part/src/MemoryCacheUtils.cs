using Microsoft.Extensions.Caching.Memory;
using System;

/// <summary>
/// The MemoryCacheUtils class provides a thread-safe singleton memory cache wrapper.
/// </summary>
public static class MemoryCacheUtils
{
    /// <summary>
    /// Created lazily with double-checked locking, so only one instance is ever published per
    /// reset.
    /// </summary>
    private static MemoryCache Cache
    {
        get
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        MemoryCache cache = new MemoryCache(new MemoryCacheOptions());
                        // Ensures the cache is fully constructed before other threads, which read
                        // instance without the lock, can see it.
                        System.Threading.Thread.MemoryBarrier();
                        instance = cache;
                    }
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Caches an object using a specified key.
    /// </summary>
    /// <param name="key">The cache key.</param>
    /// <param name="value">The object to cache.</param>
    public static void Set(string key, object value)
    {
        Cache.Set(key, value);
    }

    /// <summary>
    /// Caches an object using a specified key and sets its expiration time.
    /// </summary>
    /// <param name="key">The cache key.</param>
    /// <param name="value">The object to cache.</param>
    /// <param name="expiration">The expiration timestamp.</param>
    public static void Set(string key, object value, DateTime expiration)
    {
        // The DateTime to DateTimeOffset conversion treats an Unspecified Kind as local time.
        Cache.Set(key, value, (DateTimeOffset)expiration);
    }

    /// <summary>
    /// Removes an item from the cache by key.
    /// </summary>
    /// <param name="key">The cache key of the item to remove.</param>
    public static void Remove(string key)
    {
        Cache.Remove(key);
    }

    /// <summary>
    /// Attempts to retrieve a cached object by its key.
    /// </summary>
    /// <param name="key">The cache key to look up.</param>
    /// <param name="value">When this method returns, contains the cached object associated with the key, if found; otherwise, null.</param>
    /// <returns>True if value was found, false otherwise.</returns>
    public static bool TryGet(string key, out object value)
    {
        return Cache.TryGetValue(key, out value);
    }

    /// <summary>
    /// Resets the cache singleton instance.
    /// </summary>
    public static void Reset()
    {
        lock (syncRoot)
        {
            instance = null;
        }
    }

    private static MemoryCache instance = null;
    private static readonly object syncRoot = new object();
}
