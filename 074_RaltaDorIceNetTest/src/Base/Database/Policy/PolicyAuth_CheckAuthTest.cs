/*
 * Exercises Repository.CheckPolicyAuthorization, which throws an ObjectAuthorizationException with
 * code 4422 when a party's score on an object is below the needed level and returns quietly
 * otherwise. Each test uses the om helper to create a test object, then optionally one or two
 * policies and the TestUser account. It links object and party to the policies inside
 * Repository.ExecuteTransaction before running the check. Failing cases read back the exception's
 * HaveAuthorizationScore, NeedAuthorizationScore and ObjectId to pin down which numbers were
 * compared. The cases vary the object's policy membership, the party's grants, and whether the
 * party is Administrator, which passes in every case here whatever it was granted.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
// ReSharper disable PossibleNullReferenceException
// ReSharper disable AccessToDisposedClosure

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    [TestFixture]
    [Category("Database")]
    public class PolicyAuth_CheckAuthTest : DatabaseTestBase
    {
        /// <summary>
        /// Each access builds a new PolicyTestHelper over the same Repository, so it holds no state
        /// between calls.
        /// </summary>
        private PolicyTestHelper om => new PolicyTestHelper(Repository);
        
        public PolicyAuth_CheckAuthTest() : base("RaltaDor.IceNet.Domain")
        {
        }

        [Test]
        public void PolicyCheckAuth_ObjectNotInAnyPolicy_UserNotInAnyPolicy_ZeroLevel()
        {
            om.CreateTestUser();
            var testObject = om.CreateTestObject();
            // A needed level of 0 is met by the score of 0 that a party with no grants has, so the
            // check passes even though the object belongs to no policy.
            Assert.DoesNotThrow(() => Repository.CheckPolicyAuthorization(testObject, "TestUser", 0));
        }

        [Test]
        public void PolicyCheckAuth_ObjectNotInAnyPolicy_UserNotInAnyPolicy_NotZeroLevel_UserAdmin()
        {
            var testObject = om.CreateTestObject();
            // Administrator passes a level-10 check with no policy or grant at all; no TestUser is
            // created because only the Administrator name is used.
            Assert.DoesNotThrow(() => Repository.CheckPolicyAuthorization(testObject, "Administrator", 10));
        }

        [Test]
        public void PolicyCheckAuth_ObjectNotInAnyPolicy_UserNotInAnyPolicy_NotZeroLevel_UserNotAdmin()
        {
            om.CreateTestUser();
            var testObject = om.CreateTestObject();
            // Same setup as the previous test but with TestUser, so the check throws with code
            // 4422 and reports a held score of 0 against the needed 10.
            var ex = IceAssert.ThrowsWithCode<ObjectAuthorizationException>(() => Repository.CheckPolicyAuthorization(testObject, "TestUser", 10), 4422);
            Assert.AreEqual(0, ex.HaveAuthorizationScore);
            Assert.AreEqual(10, ex.NeedAuthorizationScore);
            Assert.AreEqual(testObject.Id, ex.ObjectId);
        }

        /// <summary>
        /// Levels 10, 30 and 50 all meet the needed 10; the 10 case shows the check passes on
        /// equality, not only when the score is higher.
        /// </summary>
        [TestCase(10)]
        [TestCase(30)]
        [TestCase(50)]
        public void PolicyCheckAuth_ObjectInOnePolicy_UserInThePolicy_NotAdmin_SufficientLevel(int assignedLevel)
        {
            var policy = om.CreatePolicy("TestPolicy");
            var testObject = om.CreateTestObject();
            om.CreateTestUser();
            // Adding the object to the policy and granting TestUser its level both run inside one
            // ExecuteTransaction call, before the check reads them.
            Repository.ExecuteTransaction(() =>
            {
                policy.AddObject(testObject);
                Repository.AddAuthorization(policy, "TestUser", assignedLevel);
            });
            Assert.DoesNotThrow(() => Repository.CheckPolicyAuthorization(testObject, "TestUser", 10));
        }

        [TestCase(0)]
        [TestCase(10)]
        [TestCase(30)]
        public void PolicyCheckAuth_ObjectInOnePolicy_UserInThePolicy_NotAdmin_InsufficientLevel(int assignedLevel)
        {
            var policy = om.CreatePolicy("TestPolicy");
            var testObject = om.CreateTestObject();
            om.CreateTestUser();
            Repository.ExecuteTransaction(() =>
            {
                policy.AddObject(testObject);
                Repository.AddAuthorization(policy, "TestUser", assignedLevel);
            });
            // With a needed level of 50 every case fails; for example, assigned 30 yields
            // HaveAuthorizationScore 30 and NeedAuthorizationScore 50, so the exception echoes the
            // exact granted level.
            var ex = IceAssert.ThrowsWithCode<ObjectAuthorizationException>(() => Repository.CheckPolicyAuthorization(testObject, "TestUser", 50),
                                              4422);
            Assert.AreEqual(assignedLevel, ex.HaveAuthorizationScore);
            Assert.AreEqual(50, ex.NeedAuthorizationScore);
            Assert.AreEqual(testObject.Id, ex.ObjectId);
        }

        [TestCase(0)]
        [TestCase(10)]
        [TestCase(30)]
        public void PolicyCheckAuth_ObjectInOnePolicy_UserInThePolicy_Admin_InsufficientLevel(int assignedLevel)
        {
            var policy = om.CreatePolicy("TestPolicy");
            var testObject = om.CreateTestObject();
            om.CreateTestUser();
            Repository.ExecuteTransaction(() =>
            {
                policy.AddObject(testObject);
                Repository.AddAuthorization(policy, "Administrator", assignedLevel);
            });
            // Administrator's own grant of 0, 10 or 30 is below the needed 50, yet no exception is
            // thrown, so the low grant does not hold the administrator back.
            Assert.DoesNotThrow(() => Repository.CheckPolicyAuthorization(testObject, "Administrator", 50)); 
        }

        [Test]
        public void PolicyCheckAuth_ObjectInOnePolicy_UserNotInThePolicy_NotAdmin()
        {
            // No test user is created here; TestUser holds no grant on the policy, so its score
            // counts as 0 against the needed 10.
            var policy = om.CreatePolicy("TestPolicy");
            var testObject = om.CreateTestObject();
            Repository.ExecuteTransaction(() =>
            {
                policy.AddObject(testObject);
            });
            var ex = IceAssert.ThrowsWithCode<ObjectAuthorizationException>(() => Repository.CheckPolicyAuthorization(testObject, "TestUser", 10),
                                              4422);
            Assert.AreEqual(0, ex.HaveAuthorizationScore);
            Assert.AreEqual(10, ex.NeedAuthorizationScore);
            Assert.AreEqual(testObject.Id, ex.ObjectId);
        }

        [Test]
        public void PolicyCheckAuth_ObjectInOnePolicy_UserNotInThePolicy_Admin()
        {
            var policy = om.CreatePolicy("TestPolicy");
            var testObject = om.CreateTestObject();
            Repository.ExecuteTransaction(() =>
            {
                policy.AddObject(testObject);
            });
            // The object sits in a policy that grants Administrator nothing, and the level-10
            // check still passes.
            Assert.DoesNotThrow(() => Repository.CheckPolicyAuthorization(testObject, "Administrator", 10)); 
        }

        [Test]
        public void PolicyCheckAuth_ObjectInTwoPolicies_UserInBothPolicies_NotAdmin_SufficientLevel()
        {
            var policies = om.CreatePolicies(("TestPolicy1", ""), ("TestPolicy2", ""));
            var testObject = om.CreateTestObject();
            om.CreateTestUser();
            Repository.ExecuteTransaction(() =>
            {
                // The same object joins both policies, and TestUser receives Write from the first
                // and Read from the second.
                policies[0].AddObject(testObject);
                policies[1].AddObject(testObject);
                Repository.AddAuthorization(policies[0], "TestUser", AuthorizationLevel.Write);
                Repository.AddAuthorization(policies[1], "TestUser", AuthorizationLevel.Read);
            });
            // A needed level of 30 passes; the GetAuthLevel tests show Write alone scores 30, so
            // this case does not depend on the Read grant.
            Assert.DoesNotThrow(() => Repository.CheckPolicyAuthorization(testObject, "TestUser", 30));
        }

        [Test]
        public void PolicyCheckAuth_ObjectInTwoPolicies_UserInBothPolicies_NotAdmin_InsufficientLevel()
        {
            var policies = om.CreatePolicies(("TestPolicy1", ""), ("TestPolicy2", ""));
            var testObject = om.CreateTestObject();
            om.CreateTestUser();
            Repository.ExecuteTransaction(() =>
            {
                policies[0].AddObject(testObject);
                policies[1].AddObject(testObject);
                Repository.AddAuthorization(policies[0], "TestUser", AuthorizationLevel.Write);
                Repository.AddAuthorization(policies[1], "TestUser", AuthorizationLevel.Read);
            });
            var ex = IceAssert.ThrowsWithCode<ObjectAuthorizationException>(() => Repository.CheckPolicyAuthorization(testObject, "TestUser", 50),
                                              4422);
            // The reported score is 30, the same as Write alone yields, so the extra Read grant
            // does not lift it toward the needed 50.
            Assert.AreEqual(30, ex.HaveAuthorizationScore);
            Assert.AreEqual(50, ex.NeedAuthorizationScore);
            Assert.AreEqual(testObject.Id, ex.ObjectId);
        }

        [Test]
        public void PolicyCheckAuth_ObjectInTwoPolicies_UserInBothPolicies_Admin_InsufficientLevel()
        {
            var policies = om.CreatePolicies(("TestPolicy1", ""), ("TestPolicy2", ""));
            var testObject = om.CreateTestObject();
            om.CreateTestUser();
            Repository.ExecuteTransaction(() =>
            {
                policies[0].AddObject(testObject);
                policies[1].AddObject(testObject);
                Repository.AddAuthorization(policies[0], "Administrator", AuthorizationLevel.Write);
                Repository.AddAuthorization(policies[1], "Administrator", AuthorizationLevel.Read);
            });
            // Mirrors the previous test with Administrator holding both grants; the check against
            // 50 passes although the combined score shown above is 30.
            Assert.DoesNotThrow(() => Repository.CheckPolicyAuthorization(testObject, "Administrator", 50)); 
        }
    }
}
