using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Domain.BatchHub;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace BatchHubWeb.Tests
{
    /// <summary>
    /// The BatchHub sites on the WebHost stand-in over a BatchHub database (icenet_batchhubwebtest, made by .ci/run) that
    /// icebatch installs in process with the test's own licence: the service site C (062 with 061) through the BatchHub
    /// client (014) in WebService and RestService mode, and the UI site B (063).
    /// </summary>
    [TestFixture, NonParallelizable]
    public partial class BatchHubSitesTests
    {
        /// <summary>
        /// This database name is repeated in the icebatch arguments and in SiteHost.Start, so all
        /// of them must change together.
        /// </summary>
        const string Cs = "Host=127.0.0.1;Port=5432;Database=icenet_batchhubwebtest;Username=icenet;Password=icenet";
        // The service key of the site's web.config, which the clients share.
        const string Key = "00112233445566778899aabbccddeeff00112233445566778899aabbccddeeff";
        const string Password = "Secret-123";

        class TestLicense : ILicenseInfo
        {
            public LicenseType LicenseType => LicenseType.Test;
            public int LicensedUsersCount => 5;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => true;
        }

        PostgreSQLDatabaseSetup setup;
        string dir;
        SiteHost service;

        [OneTimeSetUp]
        public void InstallBatchHubAndStartTheServiceSite()
        {
            dir = Path.Combine(Path.GetTempPath(), "batchhubweb-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            setup = new PostgreSQLDatabaseSetup(Cs);
            setup.CreateDatabase();
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The licence is cached under the hash of the configured LicensePath before icebatch
            // first opens the repository.
            cache[IceNetConfig.Settings.LicensePath.GetHashCode()] = new TestLicense();
            Icebatch("database", "installpostgres", "/s:127.0.0.1", "/pt:5432", "/d:icenet_batchhubwebtest", "/u:icenet", "/p:icenet");
            string types = "", configs = "";
            foreach (string queue in new[] { "Test.Soap", "Test.Rest", "Test.Ui" })
            {
                types += "<ObjType Name='" + queue + "' DisplayName='" + queue + "' Abstract='false'><Supertypes><ObjTypeRef Name='IceNet.BatchHub.Job'/></Supertypes><Attributes/></ObjType>";
                configs += "<Object Name='" + queue + "' Type='IceNet.BatchHub.QueueConfig' Description=''>"
                    + "<Attribute DeclaringType='IceNet.BatchHub.QueueConfig' AttrDefName='PollingInterval'>00:00:01</Attribute></Object>";
            }
            File.WriteAllText(Path.Combine(dir, "test.icequeue"), "<Queue><Model><Package Name='Test' DisplayName='Test' Version='1.0.0.0'>"
                + "<Dependencies><Dependency PackageRef='IceNet.BatchHub'/></Dependencies><AttrTypes/><ObjTypes>" + types + "</ObjTypes>"
                + "<RelTypes/></Package></Model><Data><Objects>" + configs + "</Objects></Data></Queue>");
            Icebatch("queue", "install", "/f:" + Path.Combine(dir, "test.icequeue"));
            // The administrator who logs in to the sites.
            IDatabaseRepository repository = BatchHubRepositoryFactory.CreateRepository("Administrator");
            repository.ExecuteTransaction(delegate { repository.GetUserByName("Administrator").SetPassword(Password); });
            // The service site starts only after BatchHub, the queues and the password are in
            // place.
            service = SiteHost.Start("062_RaltaDorIceNetDomainBatchHubWebS/site", "icenet_batchhubwebtest");
        }

        [OneTimeTearDown]
        public void StopSitesAndDropDatabase()
        {
            // ui stays null when no UI test has run.
            service?.Dispose();
            ui?.Dispose();
            // The BatchHub install is removed before the caches are cleared and the database is
            // dropped.
            Icebatch("database", "uninstallpostgres", "/s:127.0.0.1", "/pt:5432", "/d:icenet_batchhubwebtest", "/u:icenet", "/p:icenet");
            RepositoryConnector.ClearCaches();
            setup.DropDatabase();
        }

        /// <summary>Runs icebatch as its Main does; returns its output.</summary>
        static string Icebatch(params string[] args)
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            int exitCode;
            try
            {
                exitCode = new CommandRegistryEx("icebatch.exe", new[] { typeof(RaltaDor.IceNet.Domain.BatchHub.Command.Program).Assembly }).ExecuteCommand(args);
            }
            finally
            {
                Console.SetOut(console);
            }
            // Any exit code other than 0 fails the test, with the arguments and output as the
            // message.
            Assert.AreEqual(0, exitCode, string.Join(" ", args) + "\n" + output);
            return output.ToString();
        }

        /// <summary>A facade in its own application domain whose config puts BatchHub in the given client mode.</summary>
        FacadeRunner Facade(string mode, string element, string url)
        {
            // There is one file per mode, and a later call for the same mode overwrites it.
            string config = Path.Combine(dir, mode + ".config");
            // The file declares its own ice.net section because the facade reads it in its own
            // application domain.
            File.WriteAllText(config, "<configuration><configSections><section name='ice.net' type='RaltaDor.IceNet.Sdk.ConfigSectionHandler, RaltaDor.IceNet.Sdk'/></configSections>"
                + "<ice.net><license path='client'/><components><batchhub mode='" + mode + "'><" + element + " url='" + url + "'>"
                + "<authentication mode='HMAC' key='" + Key + "'/></" + element + "></batchhub></components></ice.net></configuration>");
            return FacadeRunner.Create(config);
        }

        [Test]
        public void TheSoapClientDoesAJobRoundTripThroughTheServiceSite()
        {
            // SOAP goes to the .asmx under the site's base URL. The result holds the created ID,
            // the received ID and "Status/CompletionStatus".
            string[] trip = Facade("WebService", "webService", service.BaseUrl + "BatchHubServiceWebService.asmx").RoundTrip("Test.Soap", "BatchHub", null);
            Assert.AreEqual(trip[0], trip[1]);
            Assert.AreEqual("Completed/Success", trip[2]);
        }

        [Test]
        public void TheRestClientLogsInAndDoesAJobRoundTripThroughTheServiceSite()
        {
            // REST goes to the base URL and logs in with the administrator's password, while SOAP
            // names BatchHub and passes no password.
            string[] trip = Facade("RestService", "restService", service.BaseUrl).RoundTrip("Test.Rest", "Administrator", Password);
            Assert.AreEqual(trip[0], trip[1]);
            Assert.AreEqual("Completed/Success", trip[2]);
        }

        [Test]
        public void AWrongPasswordIsRefused()
        {
            FacadeRunner soap = Facade("WebService", "webService", service.BaseUrl + "BatchHubServiceWebService.asmx");
            // A refused login gives "False", "NotAuthenticated" and no ticket.
            string[] login = soap.SoapLogin("Administrator", "wrong");
            Assert.AreEqual("False", login[0]);
            Assert.AreEqual("NotAuthenticated", login[1]);
            Assert.AreEqual("", login[2]);
            // The same client then logs in with the right password, so the refusal comes from the
            // password alone.
            Assert.AreEqual("True", soap.SoapLogin("Administrator", Password)[0]);
        }
    }
}
