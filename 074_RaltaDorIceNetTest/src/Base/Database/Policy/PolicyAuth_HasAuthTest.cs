/*
 * Checks Repository.HasPolicyAuthorization, which says whether a named user may access an object
 * at a required level, for objects in no policy, in one policy or in two policies. Each test
 * builds its data through a fresh PolicyTestHelper, links objects and grants inside
 * Repository.ExecuteTransaction, and queries only after that. Together the expectations set out
 * the rule: Administrator passes every check, an object in no policy admits TestUser at level 0
 * but not at 10, and otherwise a user needs a grant, on a policy holding the object, whose level
 * meets the required one.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    // ---------------------------------------------------------------------
    // PolicyAuth.HasAuth
    // ---------------------------------------------------------------------
    [TestFixture, Category("Database")]
    public class PolicyAuth_HasAuthTest : DatabaseTestBase
    {
        /// <summary>
        /// Each access constructs a new PolicyTestHelper over the current Repository, so nothing it
        /// holds carries over from one call to the next.
        /// </summary>
        private PolicyTestHelper TypeMgr => new PolicyTestHelper(Repository);


        public PolicyAuth_HasAuthTest() : base("RaltaDor.IceNet.Domain")
        {
        }


        // ---------------------------------------------------------------------
        [Test]
        public void PolicyHasAuth_ObjectNotInAnyPolicy_UserNotInAnyPolicy_ZeroLevel()
        {
            // With no policy holding the object, a required level of 0 is expected to pass for an
            // ordinary user.
            TypeMgr.CreateTestUser();
            var testObject = TypeMgr.CreateTestObject();
            Assert.IsTrue(Repository.HasPolicyAuthorization(testObject, "TestUser", 0));
        }

        // ---------------------------------------------------------------------
        [Test]
        public void PolicyHasAuth_ObjectNotInAnyPolicy_UserNotInAnyPolicy_NotZeroLevel_UserAdmin()
        {
            // No test user is created here, and the check is made for the Administrator name,
            // which is expected to pass at level 10 even though no policy covers the object.
            var testObject = TypeMgr.CreateTestObject();
            Assert.IsTrue(Repository.HasPolicyAuthorization(testObject, "Administrator", 10));
        }

        // ---------------------------------------------------------------------
        [Test]
        public void PolicyHasAuth_ObjectNotInAnyPolicy_UserNotInAnyPolicy_NotZeroLevel_UserNotAdmin()
        {
            TypeMgr.CreateTestUser();
            var testObject = TypeMgr.CreateTestObject();
            // The setup matches the zero-level case, but requiring 10 turns the result to false,
            // so without a policy an ordinary user passes only at level 0.
            Assert.IsFalse(Repository.HasPolicyAuthorization(testObject, "TestUser", 10));
        }

        // ---------------------------------------------------------------------
        [TestCase(10), TestCase(30), TestCase(50)]
        public void PolicyHasAuth_ObjectInOnePolicy_UserInThePolicy_NotAdmin_SufficientLevel(int assignedLevel)
        {
            // Each TestCase value becomes the level granted to TestUser, and all three are at or
            // above the required 10; the case 10 against 10 shows that an equal level counts as
            // sufficient.
            var policy = TypeMgr.CreatePolicy("TestPolicy", "");
            var testObject = TypeMgr.CreateTestObject();
            TypeMgr.CreateTestUser();
            // The object joins the policy and the user gets the grant in one transaction, so the
            // check below sees both.
            Repository.ExecuteTransaction(() =>
            {
                policy.AddObject(testObject);
                Repository.AddAuthorization(policy, "TestUser", assignedLevel);
            });

            Assert.IsTrue(Repository.HasPolicyAuthorization(testObject, "TestUser", 10));
        }

        // ---------------------------------------------------------------------
        [TestCase(0), TestCase(10), TestCase(30)]
        public void PolicyHasAuth_ObjectInOnePolicy_UserInThePolicy_NotAdmin_InsufficientLevel(int assignedLevel)
        {
            var policy = TypeMgr.CreatePolicy("TestPolicy", "");
            var testObject = TypeMgr.CreateTestObject();
            TypeMgr.CreateTestUser();
            Repository.ExecuteTransaction(() =>
            {
                policy.AddObject(testObject);
                Repository.AddAuthorization(policy, "TestUser", assignedLevel);
            });

            // The granted levels 0, 10 and 30 all fall below the required 50, so the check must
            // fail; the 0 case also shows that a zero grant gives no access at a higher level.
            Assert.IsFalse(Repository.HasPolicyAuthorization(testObject, "TestUser", 50));
        }

        // ---------------------------------------------------------------------
        [TestCase(0), TestCase(10), TestCase(30)]
        public void PolicyHasAuth_ObjectInOnePolicy_UserInThePolicy_Admin_InsufficientLevel(int assignedLevel)
        {
            var policy = TypeMgr.CreatePolicy("TestPolicy", "");
            var testObject = TypeMgr.CreateTestObject();
            TypeMgr.CreateTestUser();
            Repository.ExecuteTransaction(() =>
            {
                policy.AddObject(testObject);
                // The grant goes to Administrator, not to the TestUser created above, at levels
                // below 50.
                Repository.AddAuthorization(policy, "Administrator", assignedLevel);
            });

            // True is expected even though each granted level is below 50, because administrator
            // status outweighs the granted level.
            Assert.IsTrue(Repository.HasPolicyAuthorization(testObject, "Administrator", 50));
        }

        // ---------------------------------------------------------------------
        [Test]
        public void PolicyHasAuth_ObjectInOnePolicy_UserNotInThePolicy_NotAdmin()
        {
            var policy = TypeMgr.CreatePolicy("TestPolicy", "");
            var testObject = TypeMgr.CreateTestObject();
            Repository.ExecuteTransaction(() =>
            {
                policy.AddObject(testObject);
            });

            // The policy holding the object has no grants at all, so TestUser has no path to the
            // object and fails even at level 10.
            Assert.IsFalse(Repository.HasPolicyAuthorization(testObject, "TestUser", 10));
        }

        // ---------------------------------------------------------------------
        [Test]
        public void PolicyHasAuth_ObjectInOnePolicy_UserNotInThePolicy_Admin()
        {
            var policy = TypeMgr.CreatePolicy("TestPolicy", "");
            var testObject = TypeMgr.CreateTestObject();
            Repository.ExecuteTransaction(() =>
            {
                policy.AddObject(testObject);
            });

            Assert.IsTrue(Repository.HasPolicyAuthorization(testObject, "Administrator", 10));
        }

        // ---------------------------------------------------------------------
        [Test]
        public void PolicyHasAuth_ObjectInTwoPolicies_UserInBothPolicies_NotAdmin_SufficientLevel()
        {
            var policies = TypeMgr.CreatePolicies(("TestPolicy1", ""), ("TestPolicy2", ""));
            var testObject = TypeMgr.CreateTestObject();
            TypeMgr.CreateTestUser();
            Repository.ExecuteTransaction(() =>
            {
                policies[0].AddObject(testObject);
                policies[1].AddObject(testObject);
                // The same user gets two grants at different levels, one on each policy, and both
                // policies cover the object.
                Repository.AddAuthorization(policies[0], "TestUser", AuthorizationLevel.Write);
                Repository.AddAuthorization(policies[1], "TestUser", AuthorizationLevel.Read);
            });

            // True is expected at 30, so at least one of the Write and Read grants meets the
            // requirement, and the lower grant on the other policy does not block it.
            Assert.IsTrue(Repository.HasPolicyAuthorization(testObject, "TestUser", 30));
        }

        // ---------------------------------------------------------------------
        [Test]
        public void PolicyHasAuth_ObjectInTwoPolicies_UserInBothPolicies_NotAdmin_InsufficientLevel()
        {
            var policies = TypeMgr.CreatePolicies(("TestPolicy1", ""), ("TestPolicy2", ""));
            var testObject = TypeMgr.CreateTestObject();
            TypeMgr.CreateTestUser();
            Repository.ExecuteTransaction(() =>
            {
                policies[0].AddObject(testObject);
                policies[1].AddObject(testObject);
                Repository.AddAuthorization(policies[0], "TestUser", AuthorizationLevel.Write);
                Repository.AddAuthorization(policies[1], "TestUser", AuthorizationLevel.Read);
            });

            // With the same two grants, requiring 50 is expected to fail because neither the Write
            // grant nor the Read grant reaches it.
            Assert.IsFalse(Repository.HasPolicyAuthorization(testObject, "TestUser", 50));
        }

        // ---------------------------------------------------------------------
        [Test]
        public void PolicyHasAuth_ObjectInTwoPolicies_UserInBothPolicies_Admin_InsufficientLevel()
        {
            var policies = TypeMgr.CreatePolicies(("TestPolicy1", ""), ("TestPolicy2", ""));
            var testObject = TypeMgr.CreateTestObject();
            TypeMgr.CreateTestUser();
            Repository.ExecuteTransaction(() =>
            {
                policies[0].AddObject(testObject);
                policies[1].AddObject(testObject);
                Repository.AddAuthorization(policies[0], "Administrator", AuthorizationLevel.Write);
                Repository.AddAuthorization(policies[1], "Administrator", AuthorizationLevel.Read);
            });

            // When both grants go to Administrator, the required 50 is met whatever the Write and
            // Read levels are.
            Assert.IsTrue(Repository.HasPolicyAuthorization(testObject, "Administrator", 50));
        }
    }
}
