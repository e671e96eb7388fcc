/*
 * Test cache provider factory whose providers all share one static in-memory dictionary of byte
 * arrays. Values written through one provider are therefore visible through every other.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Test
{
  public class TestCacheProviderFactory : ICommonCacheProviderFactory
  {
    static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.sk.ts.cc");

    /// <summary>
    /// Shared by all TestCacheProvider instances for the lifetime of the process.
    /// </summary>
    static Dictionary<string, byte[]> CacheMemory = new Dictionary<string, byte[]>();

    string ConnectionString_;

    public string ConnectionString
    {
      get
      {
        return ConnectionString_;
      }
      set
      {
        ConnectionString_=value;
      }
    }

    public ICommonCacheProvider CreateCacheProvider()
    {
      return new TestCacheProvider();
    }

    static TestCacheProvider Instance_ = new TestCacheProvider();

    public class TestCacheProvider : ICommonCacheProvider
    {
      public bool RemoveValue(string key)
      {
        return CacheMemory.Remove(key);
      }

      public bool SetValue(string key, byte[] data, TimeSpan expiration)
      {
        // Overwrites any existing entry for the key and always reports success.
        CacheMemory[key]=data;
        return true;
      }

      public bool TryGetValue(string key, out byte[] data)
      {
        // Logs each hit or miss at debug level. On a miss, data is null.
        bool found = CacheMemory.TryGetValue(key, out data);

        if (found)
        {
          s_pLog.DebugFormat("Cache hit [Key={0}].", key);
        }
        else
        {
          s_pLog.DebugFormat("Cache miss [Key={0}].", key);
        }

        return found;
      }
    }
  }
}
