// Stand-in for EnyimMemcachedCore (Enyim.Caching), which no registry serves here: the configuration
// types RaltaDor.IceNet.CommonCache.Memcached (005) builds its client from.
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Enyim.Caching.Memcached;

namespace Enyim.Caching.Configuration
{
    /// <summary>A memcached server by host name and port.</summary>
    public class Server
    {
        public string Address { get; set; }
        public int Port { get; set; }
    }

    /// <summary>Client options: the servers; also its own IOptions, as Enyim's are.</summary>
    public class MemcachedClientOptions : IOptions<MemcachedClientOptions>
    {
        public List<Server> Servers { get; set; } = new List<Server>();

        public MemcachedClientOptions Value => this;

        public void AddServer(string address, int port)
        {
            Servers.Add(new Server { Address = address, Port = port });
        }
    }

    /// <summary>
    /// The client configuration: the servers of the options and those added as "host[:port]" (default port
    /// 11211); a server given twice is kept once. Transcoder and key transformer are not used: values are
    /// byte arrays stored as they are.
    /// </summary>
    public class MemcachedClientConfiguration
    {
        public const int DefaultPort = 11211;

        public IList<Server> Servers { get; } = new List<Server>();

        public MemcachedClientConfiguration(ILoggerFactory loggerFactory, IOptions<MemcachedClientOptions> optionsAccessor,
            IConfiguration configuration = null, ITranscoder transcoder = null, IMemcachedKeyTransformer keyTransformer = null)
        {
            if (optionsAccessor != null && optionsAccessor.Value != null)
                foreach (Server server in optionsAccessor.Value.Servers)
                    Add(server.Address, server.Port);
        }

        public void AddServer(string address)
        {
            string[] parts = address.Split(':');
            Add(parts[0], parts.Length > 1 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : DefaultPort);
        }

        private void Add(string address, int port)
        {
            foreach (Server server in Servers)
                if (string.Equals(server.Address, address, StringComparison.OrdinalIgnoreCase) && server.Port == port)
                    return;
            Servers.Add(new Server { Address = address, Port = port });
        }
    }
}

namespace Enyim.Caching.Memcached
{
    public enum StoreMode
    {
        Add = 1,
        Replace,
        Set
    }

    /// <summary>Named in the configuration's constructor; values are not transcoded here.</summary>
    public interface ITranscoder
    {
    }

    /// <summary>Named in the configuration's constructor; keys are sent as they are.</summary>
    public interface IMemcachedKeyTransformer
    {
    }
}
