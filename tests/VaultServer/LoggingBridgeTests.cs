#if NETCOREAPP
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NUnit.Framework;
using RaltaDor.IceNet.NetCoreApp.Logging;

namespace RaltaDor.IceNet.Test.VaultServer
{
    /// <summary>The IceNet logger of an ASP.NET Core host (009) writes through the host's logging.</summary>
    [TestFixture]
    public class LoggingBridgeTests : ILoggerProvider, ILogger
    {
        private readonly List<string> m_entries = new List<string>();

        [Test]
        public void IceNetLoggerWritesToHostLogging()
        {
            var services = new ServiceCollection().AddLogging(b => b.AddProvider(this).SetMinimumLevel(LogLevel.Debug));
            services.ConfigureIceNetLogger();
            var log = new IceNetCoreLoggerFactory().CreateLogger("ic.test");
            log.InfoFormat("{0} of {1}", 3, 5);
            log.Fatal("down");
            CollectionAssert.AreEqual(new[] { "ic.test Information 3 of 5", "ic.test Critical down" }, m_entries);
        }

        private string m_category;
        ILogger ILoggerProvider.CreateLogger(string categoryName) { m_category = categoryName; return this; }
        void IDisposable.Dispose() { }
        IDisposable ILogger.BeginScope<TState>(TState state) => null;
        bool ILogger.IsEnabled(LogLevel logLevel) => true;
        void ILogger.Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            m_entries.Add(m_category + " " + logLevel + " " + formatter(state, exception));
        }
    }
}
#endif
