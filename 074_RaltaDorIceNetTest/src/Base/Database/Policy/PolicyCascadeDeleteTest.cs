/*
 * Checks that deleting something a policy refers to succeeds and leaves nothing dangling, for an
 * object assigned to a policy, a user with a grant on one and a role with a grant on one. Each
 * test sets up the policy and its link in one transaction, destroys the referenced item inside
 * IceAssert.TransactionDoesNotThrow, then confirms that the item or its grant is gone.
 */
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    // ---------------------------------------------------------------------
    // ---------------------------------------------------------------------
    [TestFixture, Category("Database")]
    public class PolicyCascadeDeleteTest : DatabaseTestBase
    {
        /// <summary>
        /// A new PolicyTestHelper is built over the current Repository on every access.
        /// </summary>
        private PolicyTestHelper TypeMgr => new PolicyTestHelper(Repository);


        // ---------------------------------------------------------------------
        public PolicyCascadeDeleteTest() : base("RaltaDor.IceNet.Domain")
        {
        }


        // ---------------------------------------------------------------------
        [Test]
        public void DeleteAssignedObject()
        {
            var policy = TypeMgr.CreatePolicy("TestPolicy", "Test Policy");
            var configurationObject = TypeMgr.CreateTestObject();
            Repository.ExecuteTransaction(() =>
            {
                policy.AddObject(configurationObject);
            });

            // The id is read before Destroy so the lookup below still has a key once the object
            // itself is gone.
            var id = configurationObject.Id;

            // Deleting a policy-assigned object succeeds - it gets removed from the policy.
            IceAssert.TransactionDoesNotThrow(Repository, () =>
            {
                configurationObject.Destroy();
            });

            // TryGetObject returning false shows the object was removed from the repository, not
            // just from the policy.
            Assert.IsFalse(Repository.TryGetObject(id, out var _));
        }

        // ---------------------------------------------------------------------
        [Test]
        public void DeleteAuthorizedUser()
        {
            var policy = TypeMgr.CreatePolicy("TestPolicy", "Test Policy");
            Repository.ExecuteTransaction(() =>
            {
                Repository.CreateUser("TestUser", "", "", "");
                // The user is created earlier in the same transaction, so this grant names an
                // existing user.
                Repository.AddAuthorization(policy, "TestUser", AuthorizationLevel.Read);
            });

            // Deleting an authorized user succeeds
            IceAssert.TransactionDoesNotThrow(Repository, () =>
            {
                Repository.GetUserByName("TestUser").Destroy();
            });

            // An empty authorization list means that destroying the user also removed its grant on
            // the policy.
            Assert.IsEmpty(Repository.GetAuthorizations(policy));
        }

        // ---------------------------------------------------------------------
        [Test]
        public void DeleteAuthorizedParty()
        {
            var policy = TypeMgr.CreatePolicy("TestPolicy", "Test Policy");
            Repository.ExecuteTransaction(() =>
            {
                Repository.CreateRole("TestRole", "", "");
                // A role is granted authorization by name here, through the same AddAuthorization
                // call that the user test uses.
                Repository.AddAuthorization(policy, "TestRole", AuthorizationLevel.Read);
            });

            // Deleting a authorized party succeeds
            IceAssert.TransactionDoesNotThrow(Repository, () =>
            {
                // The role is looked up with GetPartyByName, which treats it as a party.
                Repository.GetPartyByName("TestRole").Destroy();
            });

            // As in the user case, the policy ends up with no authorizations.
            Assert.IsEmpty(Repository.GetAuthorizations(policy));
        }
    }
}
