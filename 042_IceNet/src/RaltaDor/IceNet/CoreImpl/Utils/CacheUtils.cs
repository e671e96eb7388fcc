using System;

namespace RaltaDor.IceNet.CoreImpl.Utils {
    /// <summary>
    /// Thin static facade over the shared Cache; every method simply forwards to it, so key scoping
    /// and expiry follow the Cache's own rules.
    /// </summary>
    public static class CacheUtils
    {
        /// <summary>
        /// Inserts an item into the <see cref="Cache"/>. If an equal key with equal <see cref="RepositoryContext"/> 
        /// already exists, it is overwritten.
        /// </summary>
        /// <param name="key">The key of the cache item.</param>
        /// <param name="value">The value of the key of the cache item.</param>
        public static void Put(string key, object value)
        {
            MemoryCacheUtils.Set(key, value);
        }

        /// <summary>
        /// Inserts an item into the <see cref="Cache"/>. If an equal key with equal <see cref="RepositoryContext"/>
        /// already exists, it is overwritten.
        /// </summary>
        /// <param name="key">The key of the cache item.</param>
        /// <param name="value">The value of the key of the cache item.</param>
        /// <param name="expiration">The expiration date and time of the cache item.</param>
        public static void Put(string key, object value, DateTime expiration)
        {
            // The expiration is passed through unchanged; whether it is read as local or UTC time
            // is up to the Cache.
            MemoryCacheUtils.Set(key, value, expiration);
        }

        /// <summary>
        /// Removes an item from the <see cref="Cache"/>. If key with <see cref="RepositoryContext"/> is not found, 
        /// no exception is thrown.
        /// </summary>
        /// <param name="key">The key of the cache item.</param>
        public static void Remove(string key)
        {
            MemoryCacheUtils.Remove(key);
        }

        /// <summary>
        /// Checks if an item could be retrieved from the <see cref="Cache"/>.
        /// </summary>
        /// <param name="key">The key of the cache item.</param>
        /// <param name="value">The value of the cache item.</param>
        /// <returns>'true' if option with given name and <see cref="RepositoryContext"/> could be found; otherwise 'false'.</returns>
        public static bool TryGet(string key, out object value)
        {
            return MemoryCacheUtils.TryGet(key, out value);
        }

        /// <summary>
        /// Removes all cached items from the <see cref="Cache"/>.
        /// </summary>
        public static void Clear()
        {
            MemoryCacheUtils.Reset();
        }
    }
}
