/*
 * Database tests that create ten bare repository users, U0 to U9, each with a description and an
 * empty external id but no user business object, and then read user U1 back through two cached
 * lookups.
 */
namespace RaltaDor.IceNet.Test.Domain.UserManagement
{
    using RaltaDor.IceNet.Domain.UserManagement.Service;
    using RaltaDor.IceNet.Sdk;
    using RaltaDor.IceNet.Sdk.Test;
    using NUnit.Framework;

    [TestFixture]
    [Category("Database")]
    public class MissingModelTest : RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase
    {
        private UserManagementService userManagementService;

        public MissingModelTest()
        {
            this.BOAssemblyNames.Add("RaltaDor.IceNet.Domain");
        }

        [SetUp]
        protected void SetUp()
        {
            this.userManagementService = TestServiceAdapter<UserManagementService>.Instance(this);
            this.Repository.ExecuteTransaction(delegate
            {
                for (int i = 0; i < 10; ++i)
                {
                    // The second argument is the description that reappears in the display text
                    // checked below.
                    this.Repository.CreateUser("U" + i, "Description " + i, "", null);
                }
            });
        }

        [Test]
        public void UserDisplayTextCacheTest()
        {
            var displayText = RaltaDor.IceNet.Domain.UserManagement.CommonCache.UserDisplayTextCache.Load(this.Repository).GetDisplayText("U1");
            // The expected text joins the name, a "(- -)" part and the description given at
            // creation, "Description 1".
            Assert.AreEqual("U1 (- -), Description 1", displayText);
        }

        [Test]
        public void UserCachedInfoTest()
        {
            // The cached info lookup is expected to find the user by name even though no business
            // object was created for it.
            var userInfo = this.userManagementService.UserManagementUserGetInfoCached("U1");
            Assert.AreEqual("U1", userInfo.Name);
        }
    }
}
