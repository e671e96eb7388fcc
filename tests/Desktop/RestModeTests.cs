using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Sdk;
using Site = StudioSite.Tests.StudioSite;

namespace Desktop.Tests
{
    /// <summary>
    /// REST mode: a saved RestService connection as the login makes it (CDataServiceImpl over 041's
    /// StudioServiceRestServiceClient) against site A's REST API (071) on the WebHost stand-in, started as tests/StudioSite
    /// does (its StudioSite.cs is linked: site copy, the test's licence module), on the desktop tests' database (the
    /// database mode fixture has dropped it by then; both fixtures are NonParallelizable).
    /// </summary>
    [NonParallelizable]
    public class RestModeTests
    {
        const string Password = "Desktop-Rest-1";
        PostgreSQLDatabaseSetup setup;
        Process host;
        string siteFolder, url;

        [OneTimeSetUp]
        public void StartSiteA()
        {
            setup = new PostgreSQLDatabaseSetup(DatabaseModeTests.Cs);
            setup.CreateDatabase();
            // The administrator's password, set in process through the database connection's settings.
            new CDataServiceImpl("local", "Administrator", CDataServiceImpl.DatabaseService.PostgreSQL, DatabaseModeTests.Cs, "<vaults/>", false, null);
            DatabaseModeTests.HandTestLicence();
            IDatabaseRepository repository = IceNetApplication.CreateRepositoryFactory().CreateRepository();
            repository.ExecuteTransaction(() => repository.GetUserByName("Administrator").SetPassword(Password));
            // StudioSite.CopySite points the site's web.config at ICENET_PG_STUDIO_CONNECTION.
            Environment.SetEnvironmentVariable("ICENET_PG_STUDIO_CONNECTION", DatabaseModeTests.Cs);
            siteFolder = Site.CopySite();
            host = Site.StartHost(siteFolder, out url);
        }

        [OneTimeTearDown]
        public void StopSiteA()
        {
            if (host != null)
            {
                host.StandardInput.Close();
                if (!host.WaitForExit(10000))
                    host.Kill();
                host.Dispose();
            }
            RepositoryConnector.ClearCaches();
            setup.DropDatabase();
            if (siteFolder != null)
                try { Directory.Delete(siteFolder, true); } catch (IOException) { }
        }

        [Test]
        public void LogsInCreatesAPackageAndListsThePackages()
        {
            // The login's choice for a saved RestService connection, the version check, then the typed password.
            var service = new CDataServiceImpl(true, "site A", url, false, null);
            service.CheckServiceInterfaceVersion();
            var refused = Assert.Throws<ServiceErrorException>(() => service.Login("Administrator", "wrong", out string _));
            // The service's message (the core's text key and the user name) and its empty developer details.
            Assert.AreEqual("E_AuthenticationUserNameNotFoundOrWrongPassword_1 Administrator: ", refused.Message);
            Assert.IsTrue(service.Login("Administrator", Password, out string _));
            Assert.IsTrue(service.PackageCreate("Plant", "Plant", "", "1.0", out string id));
            Assert.IsTrue(service.PackageGetList(out PackageInfo[] packages));
            Assert.AreEqual(id, packages.Single(p => p.Name == "Plant").Id);
        }
    }
}
