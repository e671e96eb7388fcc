/*
 * Database tests for user management: creating a user, loading the per-user data cache, and
 * reloading the party search index cache after a configuration change. Before each test, SetUp
 * runs SetupIceNetModel in a transaction, which imports the application, user-management and test
 * models and adds the root folder entry. Each test first creates user U1 in its own transaction
 * through one of the CreateUser helpers. Each helper makes a repository account and a matching
 * user object with first and last name, the local timezone id and language "de". CreateUser2 also
 * writes one attribute and two settings through the service adapter. The cache tests print what
 * they load; only names are asserted.
 */
using System;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement.CommonCache;
using RaltaDor.IceNet.Domain.UserManagement.Service;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.CommonCache;
using RaltaDor.IceNet.Sdk.Test;
using RaltaDor.IceNet.Test.Base.Database;

namespace RaltaDor.IceNet.Test.Domain.UserManagement
{
    [TestFixture]
    [Category("Database")]
    public class UserManagementTest : RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase
    {
        public UserManagementTest()
        {
            // Added in the constructor so the list is filled before SetUp imports the models.
            this.BOAssemblyNames.Add("RaltaDor.IceNet.Domain");
        }

        [SetUp]
        protected void SetUp()
        {
            Repository.ExecuteTransaction(SetupIceNetModel);
        }

        [Test]
        public void CreateUserTest()
        {
            // The user is created in a separate transaction before TryGetUserObject looks it up by
            // name.
            Repository.ExecuteTransaction(CreateUser);

            RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser lUser;
            // The result is the business-object IUser, not the core database IUser that CreateUser
            // returns.
            Assert.IsTrue(UserManagementUtils.TryGetUserObject(Repository, "U1", out lUser));
            Assert.AreEqual("Hugo", lUser.FirstName);
        }

        [Test]
        public void UserCacheTest()
        {
            TestContext.Progress.WriteLine("#####################");
            TestContext.Progress.WriteLine("##################### UserCacheTest");
            TestContext.Progress.WriteLine("#####################");
            Repository.ExecuteTransaction(CreateUser2);

            // Loaded three times with the same name; the second result is never read, and the
            // third checks that a repeated load still yields the stored first name.
            var lCache1 = UserDataCache.Load(Repository, "U1");
            Console.WriteLine(lCache1.User.Id);
            Console.WriteLine(lCache1.User.Name);
            Console.WriteLine(lCache1.User.Timezone);
            Console.WriteLine(lCache1.User.FirstName);
            Console.WriteLine(lCache1.User.LastName);
            Assert.AreEqual("Hugo", lCache1.User.FirstName);

            var lCache2 = UserDataCache.Load(Repository, "U1");

            var lCache3 = UserDataCache.Load(Repository, "U1");
            Console.WriteLine(lCache3.User.Id);
            Console.WriteLine(lCache3.User.Name);
            // GetTimezoneInfo turns the stored timezone id, the local one from CreateUser2, into a
            // TimeZoneInfo.
            Console.WriteLine(lCache3.User.GetTimezoneInfo().DisplayName);
            Console.WriteLine(lCache3.User.FirstName);
            Console.WriteLine(lCache3.User.LastName);
            Assert.AreEqual("Hugo", lCache3.User.FirstName);
        }

        [Test]
        public void CacheInvalidationTest()
        {
            var userManagementService = TestServiceAdapter<UserManagementService>.Instance(this);

            OutputText.WriteLine("#####################");
            OutputText.WriteLine("##################### Create user U1");
            OutputText.WriteLine("#####################");

            Repository.ExecuteTransaction(CreateUser3);

            OutputText.WriteLine("#####################");
            OutputText.WriteLine("##################### Read cache");
            OutputText.WriteLine("#####################");

            // Snapshot taken before the configuration change, for comparison with the two later
            // loads.
            var lCacheBefore = PartySearchIndexCache.Load(Repository, null);
            OutputText.WriteLine("*** Cache: {0}", lCacheBefore.PartyIndex.ToSimpleText());

            OutputText.WriteLine("#####################");
            OutputText.WriteLine("##################### Update settings");
            OutputText.WriteLine("#####################");

            var config = userManagementService.UserManagementConfigGetInfo();

            config.DefaultLanguage = "de";
            // Index 0 throws if the timezone list is empty.
            config.DefaultTimezone = userManagementService.UserManagementTimezoneGetList()[0].Id;
            // Placeholders in braces name user fields; the USER and TEAM suffixes make the new
            // formats easy to spot in the logged index text.
            config.UserDisplayTextFormat = "{Name} ({FirstName} {LastName}), {Description} USER";
            config.TeamDisplayTextFormat = "{Name}, {Description} TEAM";

            userManagementService.UserManagementConfigUpdate(config);

            OutputText.WriteLine("#####################");
            OutputText.WriteLine("##################### Read cache");
            OutputText.WriteLine("#####################");

            // Read right after the update, then again after a five-second pause, so the output
            // shows whether the index reflects the new formats at once or only later.
            var lCache1 = PartySearchIndexCache.Load(Repository, null);
            OutputText.WriteLine("*** Cache: {0}", lCache1.PartyIndex.ToSimpleText());

            OutputText.WriteLine("#####################");
            OutputText.WriteLine("##################### Wait 5 seconds");
            OutputText.WriteLine("#####################");

            // Blocks the test thread; nothing is asserted afterwards, and the three snapshots are
            // only written to output.
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5));

            OutputText.WriteLine("#####################");
            OutputText.WriteLine("##################### Read cache");
            OutputText.WriteLine("#####################");

            var lCache2 = PartySearchIndexCache.Load(Repository, null);
            OutputText.WriteLine("*** Cache: {0}", lCache2.PartyIndex.ToSimpleText());

        }

        private void SetupIceNetModel()
        {
            base.ImportModel(typeof(IceNetConfig).Assembly, "RaltaDor.IceNet.Sdk.Application.ModelXml.IceNet.Application.icemodel");
            base.ImportModel(typeof(ITraceable).Assembly, "RaltaDor.IceNet.Domain.UserManagement.ModelXml.IceNet.UserManagement.icemodel");
            // This model comes from the test assembly itself and presumably supplies the "Test"
            // subject used by CreateUser2.
            base.ImportModel(typeof(UserManagementServiceTest).Assembly, "RaltaDor.IceNet.Test.Domain.UserManagement.Test.UserManagement.icemodel");
            ((IRepository)this.Repository).RootFolder.CreateChild("IceNet.UserManagement", "").AddKey("IceNet.UserManagement");
        }

        private void CreateUser()
        {
            // Creates the repository account; the empty strings are passed as its second and third
            // arguments, and "pwd" is the password.
            IUser lIone = this.Repository.CreateUser("U1", "", "", "pwd");
            // Builds the user-management object for that account; the property assignments below
            // set its profile fields.
            var lUser = UserManagementUtils.CreateUserObject(this.Repository, lIone);
            lUser.FirstName = "Hugo";
            lUser.LastName = "Habicht";
            lUser.Timezone = TimeZoneInfo.Local.Id;
            lUser.Language = "de";
        }

        private void CreateUser2()
        {
            IUser lIone = this.Repository.CreateUser("U1", "", "", "pwd");
            var lUser = UserManagementUtils.CreateUserObject(this.Repository, lIone);
            lUser.FirstName = "Hugo";
            lUser.LastName = "Habicht";
            lUser.Timezone = TimeZoneInfo.Local.Id;
            lUser.Language = "de";

            // DateTime.MinValue is a boundary value for the date attribute.
            var lateAttValues = new UserManagementUserAttributeValueInfo[]
            {
                new UserManagementUserAttributeValueInfo()
                {
                    Subject = "Test",
                    Name = "DateOfBirth",
                    IsValueAssigned = true,
                    DateTimeValue = DateTime.MinValue,
                },
            };
            // Called inside the same transaction, with the id of the account created above.
            TestServiceAdapter<UserManagementService>.Instance(this).UserManagementUserSetUserAttributes(lIone.Id, lateAttValues);

            // One string setting and one real-valued setting, each with the assigned flag set.
            var lsettingValues = new UserManagementUserAttributeValueInfo[]
            {
                new UserManagementUserAttributeValueInfo()
                {
                    Subject = "Test",
                    Name = "AnotherNickname",
                    IsValueAssigned = true,
                    StringValue = "Gummiadler",
                },
                new UserManagementUserAttributeValueInfo()
                {
                    Subject = "Test",
                    Name = "MaxWeight",
                    IsValueAssigned = true,
                    RealValue = 12.5,
                },
            };
            TestServiceAdapter<UserManagementService>.Instance(this).UserManagementUserSetUserSettings(lIone.Id, lsettingValues);
        }

        /// <summary>
        /// Creates the same user as CreateUser, with no attributes or settings.
        /// </summary>
        private void CreateUser3()
        {
            IUser lIone = this.Repository.CreateUser("U1", "", "", "pwd");
            var lUser = UserManagementUtils.CreateUserObject(this.Repository, lIone);
            lUser.FirstName = "Hugo";
            lUser.LastName = "Habicht";
            lUser.Timezone = TimeZoneInfo.Local.Id;
            lUser.Language = "de";
        }
    }
}
