using System;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// A store of the common cache (database table, memcached ...): raw values by key.
    /// </summary>
    public interface ICommonCacheProvider
    {
        bool SetValue(string key, byte[] data, TimeSpan expiration);
        bool RemoveValue(string key);
        bool TryGetValue(string key, out byte[] data);
    }

    /// <summary>
    /// Creates the common cache provider named in the configuration, with its connection string.
    /// </summary>
    public interface ICommonCacheProviderFactory
    {
        string ConnectionString { get; set; }
        ICommonCacheProvider CreateCacheProvider();
    }
}
