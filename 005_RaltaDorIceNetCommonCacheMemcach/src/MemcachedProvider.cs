using Enyim.Caching;
using Enyim.Caching.Memcached.Results;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Concurrent;

namespace RaltaDor.IceNet.CommonCache.Memcached
{
   /// <summary>
   /// Memecached provider.
   /// </summary>
   /// <remarks>
   /// Using of one memcached client instance for all items.
   /// </remarks>
   public class MemcachedProvider : ICommonCacheProvider
   {
      //---------------------------------------------------------------

      private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.cc.mc");

      /// <summary>
      /// One client instance serves every operation of this provider; the factory shares a provider
      /// per connection string.
      /// </summary>
      private MemcachedClient m_pClient;
      private String m_systemDesignator;

      //---------------------------------------------------------------

      public MemcachedProvider(MemcachedClient client, String systemDesignator = null)
      {
         m_pClient = client;
         m_systemDesignator = systemDesignator;
      }

      //---------------------------------------------------------------

      public Boolean SetValue(String key, Byte[] data, TimeSpan expiration)
      {
         // Prepare our key for memcached because it has restrictions for key format...
         key = PrepareKey(key);

         s_pLog.DebugFormat("Memcached STORE [Key={0}]...", key);
         // Set mode stores the value whether or not the key already exists.
         IStoreOperationResult result = m_pClient.ExecuteStore(Enyim.Caching.Memcached.StoreMode.Set, key, data, expiration);
         LogResult("STORE", key, result);
         return result.Success;
      }

      //---------------------------------------------------------------

      public Boolean RemoveValue(String key)
      {
         // Prepare our key for memcached because it has restrictions for key format...
         key = PrepareKey(key);

         s_pLog.DebugFormat("Memcached REMOVE [Key={0}]...", key);
         IRemoveOperationResult result = m_pClient.ExecuteRemove(key);
         LogResult("REMOVE", key, result);
         return result.Success;
      }
      
      //--------------------------------------------------------------------------

      public void ResetAll()
      {
        // Clears every item on the server, including keys written under other prefixes or system
        // names, not only this provider's keys.
        m_pClient.FlushAll();
      }
      
      //---------------------------------------------------------------

      public Boolean TryGetValue(String key, out Byte[] data)
      {
         data = null;

         // Prepare our key for memcached because it has restrictions for key format...
         key = PrepareKey(key);

         s_pLog.DebugFormat("Memcached GET [Key={0}]...", key);
         Object dataObject;
         IGetOperationResult result = m_pClient.ExecuteTryGet(key, out dataObject);
         LogResult("GET", key, result);

         // Data stays null on every failed lookup, whether the key was missing or the operation
         // failed.
         if (result.Success)
         {
            // The cast assumes only byte arrays were stored under this key; any other stored type
            // throws here instead of returning false.
            data = (Byte[])dataObject;
            return true;
         }

         return false;
      }

      //---------------------------------------------------------------

      private String PrepareKey(String key)
      {
         // A null or empty designator adds no segment, so "abc" becomes "IceNet.CommonCache:abc",
         // and with designator "sys" it becomes "IceNet.CommonCache:sys:abc".
         if (!String.IsNullOrEmpty(m_systemDesignator))
         {
            key = m_systemDesignator + ":" + key;
         }

         return "IceNet.CommonCache:" + key;
      }

      //---------------------------------------------------------------

      private void LogResult(String operation, String key, IOperationResult result)
      {
         // A not-found reply from memcached is logged at debug level rather than as an error, so
         // plain cache misses do not flood the error log.
         if (result.Success)
         {
            s_pLog.DebugFormat("--> Success", result.Success);
            return;
         }

         /* Memcached may return StatusCode equal 1 when value was not found.
          * Is is how Memcached say "Key not found"!
       
          Response to the "Get" command.
          This reply will be returned if the server sees that there is no value for the specified key.

             STATUSCODE	|  Explanation
             ---------------+---------------
             1	            | Key doesn't exist
       */
         if (result.Exception == null && result.StatusCode.HasValue && result.StatusCode.Value == 1)
         {
           s_pLog.DebugFormat("--> [Success={0}] [StatusCode={1}]: {2}", result.Success, result.StatusCode, result.Message);
            return;
         }

         // Some results carry no status code of their own and wrap the real reply in the inner
         // result, so the not-found check is repeated one level down.
         if (result.Exception==null && result.StatusCode == null && result.InnerResult!=null)
         {
            if (result.InnerResult.Exception == null && result.InnerResult.StatusCode.HasValue && result.InnerResult.StatusCode.Value == 1)
            {
              s_pLog.DebugFormat("--> [Success={0}] [StatusCode={1}]: {2}", result.InnerResult.Success, result.InnerResult.StatusCode, result.InnerResult.Message);
               return;
            }
         }

         s_pLog.ErrorFormat("Memcached {0} [Key={1}] failed:", operation, key);
         if (result.Exception != null)
         {
            s_pLog.ErrorFormat(result.Exception, "--> Error: {0}", result.Message);
         }
         else
         {
            s_pLog.ErrorFormat("--> [Success={0}] [StatusCode={1}]: {2}", result.Success, result.StatusCode, result.Message);
         }

         if (result.InnerResult != null)
         {
            s_pLog.Error("--> Inner result:");
            // Recursion walks the inner result chain; each level is logged under the same
            // operation and key.
            LogResult(operation, key, result.InnerResult);
         }
      }
      //---------------------------------------------------------------
   }
}
