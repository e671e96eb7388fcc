/*
 * Runs LicensingUtils against a database using a license loaded from an embedded resource. Before
 * each test it seeds a profile and an authorization for Administrator. The tests call feature
 * checks and concurrent-user updates and have no asserts, so they pass unless a call throws.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Utils
{
    [TestFixture]
    [Category("Database")]
    public class LicensingUtilsTest : DatabaseTestBase
    {
        public LicensingUtilsTest()
        {
            // Set in the constructor, which NUnit runs before any SetUp method.
            this.LicenseFilePath = "builtinlicense://RaltaDor.IceNet.Test.license_features.xml,RaltaDor.IceNet.Test";
        }

        [SetUp]
        protected void SetUp()
        {
            // SetupData runs inside a single repository transaction.
            Repository.ExecuteTransaction(SetupData);
        }

        [Test]
        public void LicenseFeatureTest()
        {
            LicensingUtils.CheckFeatureLicensed(Repository, "IceNet.CryptoVault");
            LicensingUtils.CheckFeatureLicensedForUser(Repository, "IceNet.CryptoVault", "Administrator");
            // This check depends on the profile and authorization that SetupData seeds.
            LicensingUtils.CheckFeatureLicensedForUser(Repository, "RaltaDor.Portal.CAD", "Administrator");
        }

        [Test]
        public void UpdateConcurrentUserStatusTest()
        {
            var uid = ((IParty)Repository.GetUserByName("Administrator")).Id;
            LicensingUtils.UpdateConcurrentUserStatus(Repository, uid);
            // The second call repeats the update for the same user.
            LicensingUtils.UpdateConcurrentUserStatus(Repository, uid);
        }

        private void SetupData()
        {
            Repository.CreateProfile("RaltaDor.Portal.CAD", "");
            Repository.AddAuthorization("RaltaDor.Portal.CAD", "Administrator", 30);
        }
    }
}
