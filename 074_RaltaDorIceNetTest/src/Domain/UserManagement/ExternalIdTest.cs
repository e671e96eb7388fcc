/*
 * Database tests that seed users whose external ids share the value u1 and check how the user
 * management service lists them as alternatives and moves the plain u1 id to a chosen user. SetUp
 * imports the user management model and creates nine users inside one repository transaction.
 * CreateUser gives each of them a business-object record. The test reads alternatives through the
 * service, switches the mapping and reads again, so its later checks depend on the switch being
 * visible through the same repository.
 */
namespace RaltaDor.IceNet.Test.Domain.UserManagement
{
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Database.UserManagement;
    using RaltaDor.IceNet.Domain.UserManagement;
    using RaltaDor.IceNet.Domain.UserManagement.Service;
    using RaltaDor.IceNet.Sdk.Test;
    using NUnit.Framework;
    using System.Linq;

    [TestFixture]
    [Category("Database")]
    public class ExternalIdTest : RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase
    {
        private UserManagementService userManagementService;

        public ExternalIdTest()
        {
            this.BOAssemblyNames.Add("RaltaDor.IceNet.Domain");
        }

        [SetUp]
        protected void SetUp()
        {
            this.userManagementService = TestServiceAdapter<UserManagementService>.Instance(this);
            this.Repository.ExecuteTransaction(delegate
            {
                // The model resource is read from the assembly that holds ITraceable, and it is
                // imported ahead of the user objects created below.
                this.ImportModel(typeof(RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects.ITraceable).Assembly, "RaltaDor.IceNet.Domain.UserManagement.ModelXml.IceNet.UserManagement.icemodel");
                // Adds a child folder under the root and keys it with the same
                // "IceNet.UserManagement" name.
                this.Repository.RootFolder.CreateChild("IceNet.UserManagement", "").AddKey("IceNet.UserManagement");
                // Five users belong to the u1 family: two with exactly u1, one with u1:99 and two
                // with u1:2, while U2 to U5 get an empty external id.
                this.CreateUser("U1.1", "u1");
                this.CreateUser("U1.2", "u1");
                this.CreateUser("U1.3", "u1:99");
                this.CreateUser("U1.4", "u1:2");
                this.CreateUser("U1.5", "u1:2");
                this.CreateUser("U2", "");
                this.CreateUser("U3", "");
                this.CreateUser("U4", "");
                this.CreateUser("U5", "");
            });
        }

        /// <summary>
        /// Creates the repository user with an empty description and the given external id, then a
        /// business-object user for it with fixed names, the local time zone id, language "de", an
        /// expiry 100 days ahead and a logon attempt at the current UTC time. It returns the
        /// repository user, not the business object.
        /// </summary>
        public IUser CreateUser(string name, string externalId)
        {
            IUser user = this.Repository.CreateUser( name, "", externalId, null);
            var boUser = UserManagementUtils.CreateUserObject(this.Repository, user);
            boUser.FirstName = "Hugo";
            boUser.LastName = "Habicht";
            boUser.Timezone = System.TimeZoneInfo.Local.Id;
            boUser.Language = "de";
            boUser.ActiveUntil = System.DateTime.UtcNow.AddDays(100);
            boUser.LastLogonAttempt = System.DateTime.UtcNow;
            return user;
        }

        [Test]
        public void SwitchUserTest()
        {
            // For U1.1 the test expects all five u1-family users, itself included.
            UserManagementPartyInfo[] alternatives = this.userManagementService.UserManagementUserGetExternalIdAlternatives(this.Repository.GetUserByName("U1.1").Id);
            System.Console.WriteLine("========== Initial U1.1 ===========");
            foreach (var user in alternatives)
                System.Console.WriteLine(user.Name + "|" + user.ExternalId);
            Assert.AreEqual(5, alternatives.Length);
            System.Console.WriteLine("========== Switch to U1.2 ===========");
            // After the mapping is set to U1.2, the list must still hold five entries, but only
            // one of them, U1.2, may carry the plain u1 id.
            this.userManagementService.UserManagementUserSetExternalIdMapping(this.Repository.GetUserByName("U1.2").Id);
            alternatives = this.userManagementService.UserManagementUserGetExternalIdAlternatives(this.Repository.GetUserByName("U1.1").Id);
            foreach (var user in alternatives)
                System.Console.WriteLine(user.Name + "|" + user.ExternalId);
            Assert.AreEqual(5, alternatives.Length);
            Assert.AreEqual(1, alternatives.Where(info => info.ExternalId == "u1").ToList().Count);
            Assert.AreEqual("U1.2", alternatives.First(info => info.ExternalId == "u1").Name);
            System.Console.WriteLine("========== Initial U2 ===========");
            // U2 has an empty external id and is expected to get a single alternative.
            alternatives = this.userManagementService.UserManagementUserGetExternalIdAlternatives(this.Repository.GetUserByName("U2").Id);
            foreach (var user in alternatives)
                System.Console.WriteLine(user.Name + "|" + user.ExternalId);
            Assert.AreEqual(1, alternatives.Length);
        }
    }
}
