/*
 * Exercises Repository.GetPolicyAuthorizationLevel, which returns the level a named party holds on
 * an object through the policies the object belongs to. The result is 0 when no grant applies.
 * Fixtures are built with the om helper and linked inside Repository.ExecuteTransaction, as in the
 * check tests, and only the Administrator party receives grants. A second region covers bad input:
 * null arguments and an empty party name raise IceNetRuntimeException with distinct codes, while
 * an unknown party name yields 0.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
// ReSharper disable PossibleNullReferenceException

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    [TestFixture]
    [Category("Database")]
    public class PolicyAuth_GetAuthLevelTest : DatabaseTestBase
    {
        private PolicyTestHelper om => new PolicyTestHelper(Repository);
        
        public PolicyAuth_GetAuthLevelTest() : base("RaltaDor.IceNet.Domain")
        {
        }

        #region test general

        [Test]
        public void PolicyGetAuthLevel_ObjectNotInAnyPolicy_UserNotInAnyPolicy()
        {
            var testObject = om.CreateTestObject();
            // Administrator gets 0 on an object in no policy; the administrator pass seen in the
            // check tests does not show up in this number.
            var authLevel = Repository.GetPolicyAuthorizationLevel(testObject, "Administrator");
            Assert.AreEqual(0, authLevel);
        }

        [TestCase(0)]
        [TestCase(10)]
        [TestCase(30)]
        [TestCase(50)]
        public void PolicyGetAuthLevel_ObjectInOnePolicy_UserInThePolicy(int assignedLevel)
        {
            var testPolicy = om.CreatePolicy("TestPolicy");
            var testObject = om.CreateTestObject();
            Repository.ExecuteTransaction(() =>
            {
                testPolicy.AddObject(testObject);
                Repository.AddAuthorization(testPolicy, "Administrator", assignedLevel);
            });
            var authLevel = Repository.GetPolicyAuthorizationLevel(testObject, "Administrator");
            // The returned level equals the single grant exactly, including a grant of 0, which
            // reads the same as having no grant.
            Assert.AreEqual(assignedLevel, authLevel);
        }

        [Test]
        public void PolicyGetAuthLevel_ObjectInOnePolicy_UserNotInThePolicy()
        {
            var testPolicy = om.CreatePolicy("TestPolicy");
            var testObject = om.CreateTestObject();
            Repository.ExecuteTransaction(() =>
            {
                testPolicy.AddObject(testObject);
            });
            // Being in a policy is not enough; without a grant from it the level stays 0.
            var authLevel = Repository.GetPolicyAuthorizationLevel(testObject, "Administrator");
            Assert.AreEqual(0, authLevel);
        }

        [Test]
        public void PolicyGetAuthLevel_ObjectInTwoPolicies_UserInBothPolicies()
        {
            var testPolicies = om.CreatePolicies(("TestPolicy1", ""), ("TestPolicy2", ""));
            var testObject = om.CreateTestObject();
            Repository.ExecuteTransaction(() =>
            {
                testPolicies[0].AddObject(testObject);
                testPolicies[1].AddObject(testObject);
                Repository.AddAuthorization(testPolicies[0], "Administrator", AuthorizationLevel.Write);
                Repository.AddAuthorization(testPolicies[1], "Administrator", AuthorizationLevel.Read);
            });
            var authLevel = Repository.GetPolicyAuthorizationLevel(testObject, "Administrator");
            // Write and Read from two policies give 30, the same value Write alone gives in the
            // next test, so the two grants are not added together.
            Assert.AreEqual(30, authLevel);
        }

        [Test]
        public void PolicyGetAuthLevel_ObjectInTwoPolicies_UserInOnePolicy()
        {
            var testPolicies = om.CreatePolicies(("TestPolicy1", ""), ("TestPolicy2", ""));
            var testObject = om.CreateTestObject();
            Repository.ExecuteTransaction(() =>
            {
                testPolicies[0].AddObject(testObject);
                testPolicies[1].AddObject(testObject);
                Repository.AddAuthorization(testPolicies[1], "Administrator", AuthorizationLevel.Write);
            });
            var authLevel = Repository.GetPolicyAuthorizationLevel(testObject, "Administrator");
            // Only the second policy grants anything; the first, which holds the object without a
            // grant for Administrator, does not pull the result below Write's 30.
            Assert.AreEqual(30, authLevel);
        }

        #endregion

        #region exceptional cases

        [Test]
        public void PolicyGetAuthLevel_NullObject()
        {
            // A null object and a null party name both raise code 1300, while an empty name raises
            // 1301, so the codes tell null apart from empty.
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.GetPolicyAuthorizationLevel(null, "Administrator"), 1300);
        }

        [Test]
        public void PolicyGetAuthLevel_NullPartyName()
        {
            var testObject = om.CreateTestObject();
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.GetPolicyAuthorizationLevel(testObject, null), 1300);
        }

        [Test]
        public void PolicyGetAuthLevel_EmptyPartyName()
        {
            var testObject = om.CreateTestObject();
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.GetPolicyAuthorizationLevel(testObject, ""), 1301);
        }

        [Test]
        public void PolicyGetAuthLevel_UserDoesNotExist()
        {
            var testObject = om.CreateTestObject();
            // authLevel starts at Administration so that the later check for 0 can pass only if
            // the call inside the lambda really overwrote the captured variable.
            var authLevel = AuthorizationLevel.Administration;
            Assert.DoesNotThrow(() =>
                authLevel = Repository.GetPolicyAuthorizationLevel(testObject, "ThisUserDoesNotExist"));
            // An unknown party name is not an error: the call returns 0, as for a party without
            // grants.
            Assert.AreEqual(0, authLevel);
        }
        #endregion
    }
}
