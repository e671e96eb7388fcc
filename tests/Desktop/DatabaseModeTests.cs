using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Sdk;

namespace Desktop.Tests
{
    /// <summary>
    /// Database mode: a saved Database connection as the client makes it, CDataServiceImpl over the
    /// StudioServiceDatabaseClient calling the domain's StudioService in process, on the local PostgreSQL
    /// (ICENET_PG_DESKTOP_CONNECTION, made by .ci/run), with the test's own licence handed in process.
    /// </summary>
    [NonParallelizable]
    public class DatabaseModeTests
    {
        static readonly string Cs = Environment.GetEnvironmentVariable("ICENET_PG_DESKTOP_CONNECTION")
            ?? "Host=127.0.0.1;Port=5432;Database=icenet_desktoptest;Username=icenet;Password=icenet";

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
        CDataServiceImpl service;

        [OneTimeSetUp]
        public void ConnectToAFreshRepository()
        {
            // A fresh repository database as the driver's setup creates it.
            setup = new PostgreSQLDatabaseSetup(Cs);
            setup.CreateDatabase();
            // The client's saved Database connection.
            service = new CDataServiceImpl("local", "Administrator", CDataServiceImpl.DatabaseService.PostgreSQL, Cs, "<vaults/>", false, null);
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            cache[IceNetApplication.CreateRepositoryFactory().LicenseFilePath.GetHashCode()] = new TestLicense();
        }

        [OneTimeTearDown]
        public void DropRepository()
        {
            RepositoryConnector.ClearCaches();
            setup.DropDatabase();
        }

        [Test]
        public void CreatesAPackageAndListsThePackages()
        {
            Assert.IsTrue(service.PackageCreate("Plant", "Plant", "", "1.0", out string id));
            Assert.IsTrue(service.PackageGetList(out PackageInfo[] packages));
            CollectionAssert.Contains(packages.Select(p => p.Name).ToArray(), "Plant");
            Assert.AreEqual(id, packages.Single(p => p.Name == "Plant").Id);
        }
    }
}
