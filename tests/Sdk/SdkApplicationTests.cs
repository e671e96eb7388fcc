/*
 * Sets up the program environment once for the namespace and tests the SDK's entry points in it.
 * ProgramConfig writes a temporary config with a PostgreSQL service, a licence path and the
 * SdkTests text provider. It points ICE_CONFIG_PATH at that file and sets the SDK user name before
 * any test runs. Before each test, RepositoryConnector's caches are cleared, so a repository from
 * the configured factory is refused unless a test hands in a licence. TestLicense.HandTo does that
 * by writing into the connector's private static licence cache.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Sdk;

namespace Sdk.Tests
{
    // The program's config file, found through ICE_CONFIG_PATH as by a program started with it.
    [SetUpFixture]
    public class ProgramConfig
    {
        [OneTimeSetUp]
        public void WriteConfig()
        {
            // The "N" format gives a GUID of 32 hex digits without hyphens, so each run writes to
            // a new folder.
            string dir = Path.Combine(Path.GetTempPath(), "sdk-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string config = Path.Combine(dir, "app.config");
            // Sdk.Tests.CultureTexts from this assembly becomes the text provider for component
            // SdkTests, which SdkUtilsTests depends on.
            File.WriteAllText(config, "<configuration><ice.net>"
                + "<database service='PostgreSQL' connectionString='Host=127.0.0.1;Database=icenet_test;Username=icenet;Password=icenet' encrypted='false'/>"
                + "<license path='license.xml'/>"
                + "<texts><text component='SdkTests' customProviderClass='Sdk.Tests.CultureTexts, Sdk.Tests'/></texts></ice.net></configuration>");
            // Setting the variable for the process means every later read of the configuration in
            // this run finds this file.
            Environment.SetEnvironmentVariable("ICE_CONFIG_PATH", config);
            IceNetApplication.IceNetUserName = "Administrator";
        }
    }

    // The test's own licence, handed in process to the connector's per-key licence cache.
    public class TestLicense : ILicenseInfo
    {
        /// <summary>
        /// The licence never expires and grants every feature, so it passes any licence check.
        /// </summary>
        public LicenseType LicenseType => LicenseType.Test;
        public int LicensedUsersCount => 1;
        public string LicenseText => "";
        public string LicenseNumber => "";
        public DateTime LicenseExpiryDate => DateTime.MaxValue;
        public bool IsFeatureLicensed(string featureName) => true;

        public static void HandTo(IDatabaseRepositoryFactory factory, ILicenseInfo license)
        {
            // Reads the connector's private static cache through reflection. The cast throws if
            // the field has another type.
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The key is the hash code of the factory's licence file path, so the connector finds
            // this licence for that path.
            cache[factory.LicenseFilePath.GetHashCode()] = license;
        }
    }

    public class SdkApplicationTests
    {
        [SetUp]
        public void NoLicenceInProcess() { RepositoryConnector.ClearCaches(); }

        [Test]
        public void InProcRepositoryOfTheSdkCreatesAndReadsObjects()
        {
            // The in-process factory gets no licence from the test, and the test expects it to
            // create and read objects anyway.
            IRepository repo = IceNetSdk.GetInProcRepositoryFactory().CreateRepository();
            IPackage pkg = repo.CreatePackage("Test", "Test", "", "1.0");
            IObjType doc = repo.CreateObjType("Test.Doc", "Document", "", false, pkg);
            IAttrDef title = doc.CreateAttrDef("Title", "Title", "", repo.CreateAttrType("Test.Title", "Title", "", AttrValueType.String, "", "", pkg));
            IObject obj = doc.CreateObject(repo.RootFolder, "Manual", "");
            obj.SetAttrValue(title, "User manual");

            Assert.AreEqual("User manual", repo.GetObject(obj.Id).GetAttrValue(title));
        }

        [Test]
        public void WithoutLicenceTheConfiguredRepositoryIsRefused()
        {
            var ex = Assert.Throws<LicenseException>(() => IceNetApplication.CreateRepository());
            // The first error value is the licence path. The config gives "license.xml", so the
            // path only has to end with it.
            StringAssert.EndsWith("license.xml", ex.ErrorValues[0]);
        }

        [Test]
        public void ConfiguredServiceLoadsItsDriverAssemblyByName()
        {
            // The driver RaltaDor.IceNet.Database.PostgreSQL (057) is not beside this test.
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            // With the licence in the cache, the licence check passes, so the refusal can only
            // come from loading the driver.
            TestLicense.HandTo(factory, new TestLicense());

            var ex = Assert.Throws<DatabaseException>(() => factory.CreateRepository());
            // The test expects error code 4002, with the configured service name as its first
            // value.
            Assert.AreEqual(4002, ex.ErrorCode);
            Assert.AreEqual("PostgreSQL", ex.ErrorValues[0]);
        }
    }
}
