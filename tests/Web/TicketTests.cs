using System;
using System.IO;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web.Service.TicketBased;

namespace RaltaDor.IceNet.Web.Tests
{
    /// <summary>
    /// TicketBasedWebService's AES and HMAC tickets, each in an application domain whose config file sets the mode
    /// and key of the "web" section (service/authentication), as a site's web.config does.
    /// </summary>
    [TestFixture]
    public class TicketTests
    {
        /// <summary>
        /// 64 hex digits. Both modes use the same key.
        /// </summary>
        private const string Key = "00112233445566778899aabbccddeeff00112233445566778899aabbccddeeff";

        [TestCase("AES")]
        [TestCase("HMAC")]
        public void TicketRoundTripsUserName(string mode)
        {
            // Each case gets a fresh domain, since a domain's config file is fixed when the domain
            // is created.
            using (var domain = new ConfiguredDomain(mode))
            {
                Assert.AreEqual("jdoe", domain.Probe.RoundTrip("jdoe", 10));
            }
        }

        [TestCase("AES")]
        [TestCase("HMAC")]
        public void ExpiredTicketIsRefused(string mode)
        {
            using (var domain = new ConfiguredDomain(mode))
            {
                // Code 4401: the user's authentication expired.
                Assert.AreEqual(4401, domain.Probe.AuthenticateErrorCode("jdoe", -1));
                // The same user with a valid ticket is accepted, so 4401 comes from the expiry
                // alone.
                Assert.AreEqual(0, domain.Probe.AuthenticateErrorCode("jdoe", 10));
            }
        }

        private sealed class ConfiguredDomain : IDisposable
        {
            private readonly AppDomain _domain;
            private readonly string _config;

            public TicketProbe Probe { get; private set; }

            public ConfiguredDomain(string mode)
            {
                // A unique file per domain, so cases never read each other's mode.
                _config = Path.Combine(Path.GetTempPath(), "icenet-web-" + Guid.NewGuid().ToString("N") + ".config");
                // Declaring ice.net with IgnoreSectionHandler lets the configuration system accept
                // the file without a handler for that section.
                File.WriteAllText(_config,
                    "<configuration>" +
                    "<configSections><section name=\"ice.net\" type=\"System.Configuration.IgnoreSectionHandler, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\" /></configSections>" +
                    "<ice.net><components><web><service>" +
                    "<authentication mode=\"" + mode + "\" key=\"" + Key + "\" timeout=\"20\" />" +
                    "</service></web></components></ice.net>" +
                    "</configuration>");
                // With the test folder as its base, the new domain can load this assembly and the
                // assemblies beside it.
                var setup = new AppDomainSetup
                {
                    ApplicationBase = TestContext.CurrentContext.TestDirectory,
                    ConfigurationFile = _config,
                };
                _domain = AppDomain.CreateDomain("ticket-" + mode, null, setup);
                // TicketProbe is a MarshalByRefObject, so this is a proxy and its calls run in the
                // configured domain.
                Probe = (TicketProbe)_domain.CreateInstanceAndUnwrap(typeof(TicketProbe).Assembly.FullName, typeof(TicketProbe).FullName);
            }

            public void Dispose()
            {
                // The domain is unloaded before its config file is deleted.
                AppDomain.Unload(_domain);
                File.Delete(_config);
            }
        }
    }

    /// <summary>
    /// Runs in the configured domain.
    /// </summary>
    public class TicketProbe : MarshalByRefObject
    {
        public string RoundTrip(string userName, int minutesValid)
        {
            string ticket = TicketBasedWebService.CreateTicket(userName, DateTime.UtcNow.AddMinutes(minutesValid), "");
            return TicketBasedWebService.DecryptTicket(ticket).Name;
        }

        /// <summary>
        /// The error code with which the service refuses the ticket, or 0 when it accepts it.
        /// </summary>
        public int AuthenticateErrorCode(string userName, int minutesValid)
        {
            string ticket = TicketBasedWebService.CreateTicket(userName, DateTime.UtcNow.AddMinutes(minutesValid), "");
            try
            {
                // Any exception other than AuthenticationException reaches the test unchanged.
                new ProbeService().Authenticate(ticket);
                return 0;
            }
            catch (AuthenticationException ex)
            {
                return ex.ErrorCode;
            }
        }

        private sealed class ProbeService : TicketBasedWebService
        {
            private string _userName;

            // Outside a request there is no application to hold the user: the service keeps it itself.
            public override string IceNetUserName
            {
                get { return _userName; }
                set { _userName = value; }
            }

            public void Authenticate(string ticket)
            {
                AuthenticateUser(ticket);
            }
        }
    }
}
