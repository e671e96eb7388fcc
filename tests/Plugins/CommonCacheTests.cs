#if !NETFRAMEWORK
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace Plugins.Tests
{
    /// <summary>
    /// The common cache on memcached: 070's CommonCacheConfig reads the provider factory's type string and
    /// connection string from the platform's config object and loads 005 by name.
    /// </summary>
    public class CommonCacheTests
    {
        const string FactoryClass = "RaltaDor.IceNet.CommonCache.Memcached.MemcachedProviderFactory,RaltaDor.IceNet.CommonCache.Memcached";

        [Test]
        public void CommonCacheValuesAreStoredInMemcached()
        {
            var repository = PluginsSetup.Repository;
            IObject config = repository.GetObjectByKey("Config.IceNet.CommonCache");
            repository.ExecuteTransaction(() =>
            {
                config.SetAttrValue("IceNet.Platform.CommonCacheConfig", "ProviderFactoryClass", FactoryClass);
                config.SetAttrValue("IceNet.Platform.CommonCacheConfig", "ProviderConnectionString",
                    "server=127.0.0.1:" + PluginsSetup.Servers.MemcachedPort + ",system=plugins");
                ConfigUtils.UpdatedConfig(repository);
            });
            byte[] data = Encoding.UTF8.GetBytes("cached value");

            repository.SetCommonCacheValue("answer", data, TimeSpan.FromMinutes(5));

            Assert.IsTrue(repository.TryGetCommonCacheValue("answer", out byte[] read));
            CollectionAssert.AreEqual(data, read);
            // The provider's key on the server: prefix, system name, key.
            Assert.AreEqual("VALUE IceNet.CommonCache:plugins:answer 0 12", MemcachedGet("IceNet.CommonCache:plugins:answer"));
            repository.RemoveCommonCacheValue("answer");
            Assert.IsFalse(repository.TryGetCommonCacheValue("answer", out read));
            Assert.IsNull(read);
        }

        [Test]
        public void ConnectionStringWithoutServerIsRefused()
        {
            var factory = ReflectionUtils.CreateInstance<ICommonCacheProviderFactory>(FactoryClass);
            factory.ConnectionString = "system=plugins";
            var e = Assert.Throws<ApplicationException>(() => factory.CreateCacheProvider());
            StringAssert.Contains("[Name=server]", e.Message);
        }

        /// <summary>The first reply line of a text-protocol get, straight from the server.</summary>
        static string MemcachedGet(string key)
        {
            using (var client = new TcpClient("127.0.0.1", PluginsSetup.Servers.MemcachedPort))
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            {
                byte[] command = Encoding.ASCII.GetBytes("get " + key + "\r\n");
                stream.Write(command, 0, command.Length);
                return reader.ReadLine();
            }
        }
    }
}
#endif
