/*
 * Builds memcached cache providers from a comma-separated connection string and keeps one provider
 * per distinct string in a static dictionary shared by all factory instances. CreateCacheProvider
 * parses the string with GetInitializeDataSettings. It requires a "server" entry of host or
 * host:port, takes an optional "system" entry as the key designator, and builds one
 * MemcachedClient with a null logger factory. Later calls with the same string return that same
 * provider without parsing again. ConnectionString must be set first, since ConcurrentDictionary
 * rejects a null key.
 */
using Enyim.Caching;
using Enyim.Caching.Configuration;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging.Abstractions;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Extensions.Configuration;

namespace RaltaDor.IceNet.CommonCache.Memcached
{
   /// <summary>
   /// Memcached provider factory.
   /// </summary>
   public class MemcachedProviderFactory : ICommonCacheProviderFactory
   {
      /// <summary>
      /// Keyed by the exact connection string text, so strings that differ only in spacing or
      /// parameter order get separate providers and clients.
      /// </summary>
      private static ConcurrentDictionary<String, MemcachedProvider> s_dcClients = new ConcurrentDictionary<String, MemcachedProvider>();

      private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.cc.mc");

      /// <summary>
      /// Specific Memcached provider connection string.
      /// </summary>
      public String ConnectionString { get; set; }

      //---------------------------------------------------------------
      /// <summary>
      /// Creates provider class instance.
      /// </summary>
      /// <returns>
      /// Provider instance.
      /// </returns>
      public ICommonCacheProvider CreateCacheProvider()
      {
         // Under concurrent first calls for one key, GetOrAdd may run this delegate more than
         // once, but only one provider is stored and returned to all callers.
         return s_dcClients.GetOrAdd(ConnectionString, (connectionString) =>
         {
            Dictionary<String, String> connParams = GetInitializeDataSettings(ConnectionString);

            String? server;
            // Lookup is case-sensitive because the settings dictionary uses the default comparer.
            if (!connParams.TryGetValue("server",out server))
            {
              throw new ApplicationException("Parameter [Name=server] not found in connection string.");
            }

            String? systemName;
            // A missing "system" entry leaves systemName null, so the provider adds no designator
            // segment to its keys.
            connParams.TryGetValue("system", out systemName);
            
            var loggerFactory = new NullLoggerFactory();

            String serverHost = "";
            int? serverPort = -1;

            // Empty pieces are dropped, so "host:11300" gives port 11300, while "host" or "host:"
            // give one piece and port 11211. "a:b:c" or an empty value throws.
            var serverHostParams = server.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries) ;
            if (serverHostParams.Length==1) 
            {
              serverHost = serverHostParams[0];
              serverPort = 11211;
            }
            else if (serverHostParams.Length == 2)
            {
              serverHost = serverHostParams[0];
              // A non-numeric or too-large port throws here. The 0 to 65535 range is not checked.
              serverPort = int.Parse(serverHostParams[1], CultureInfo.InvariantCulture);
            }
            else {
              throw new ApplicationException("Parameter [Name=server] has invalid format.");
            }

            var options = new MemcachedClientOptions
            {
              
            };
            options.AddServer(serverHost, serverPort.Value);
						
            var config = new MemcachedClientConfiguration(loggerFactory, 
                options, // Options: IOptions<MemcachedClientOptions>
                null,               // Configuration: IConfiguration
                null,               // Transcoder: ITranscoder
                null                // KeyTransformer: IMemcachedKeyTransformer
            );

            // The host and port are added to the configuration as well as to the options above,
            // as "host:port", the only form its AddServer parses.
            config.AddServer(serverHost + ":" + serverPort.Value.ToString(CultureInfo.InvariantCulture));
            var client = new MemcachedClient(loggerFactory, config);
            return new MemcachedProvider(client, systemName);
         });
      }

      //---------------------------------------------------------------
      /// <summary>
      /// Parses initialization data.
      /// </summary>
      /// <param name="initializeData">
      /// Initialization data of format [Parameter]=[Value],...,[Parameter]=[Value]
      /// </param>
      /// <returns>
      /// Collection of parsed initialization parameters.
      /// </returns>
      protected Dictionary<String, String> GetInitializeDataSettings(String initializeData)
      {
         Dictionary<String, String> settings = new Dictionary<String, String>();
         // For example, " server=host:11300, system=App " yields server "host:11300" and system
         // "App". Blank segments from stray commas are skipped.
         foreach (String parameter in initializeData.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
         {
            // Splitting at the first '=' only keeps later '=' characters inside the value.
            String[] parameterTuple = parameter.Split(new char[] { '=' }, 2);
            if (parameterTuple.Length != 2)
               throw new ArgumentException("Invalid settings format.", "settings");
            // Add throws if a parameter name appears twice.
            settings.Add(parameterTuple[0].Trim(), parameterTuple[1].Trim());
         }

         return settings;
      }
      //---------------------------------------------------------------
   }
}
