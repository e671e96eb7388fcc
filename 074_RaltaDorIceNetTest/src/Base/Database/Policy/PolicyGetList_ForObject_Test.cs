/*
 * Checks Repository.GetPolicies(obj), which lists only the policies an object was added to through
 * policy.AddObject inside ExecuteTransaction. A policy merely existing in the store is not enough
 * for it to be listed. A null object raises code 1300. One object can belong to several policies,
 * and one policy can hold several objects.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    [TestFixture]
    [Category("Database")]
    public class PolicyGetList_ForObject_Test : DatabaseTestBase
    {
        public PolicyGetList_ForObject_Test() :
            base("RaltaDor.IceNet.Domain")
        {
        }

        private PolicyTestHelper Policies
        {
            get => new PolicyTestHelper(Repository);
        }

        [Test]
        public void PolicyGetListForObject_NoPoliciesAssigned()
        {
            // The policy exists but is never linked to the object, so the result must still be
            // empty.
            Policies.CreatePolicy("TestPolicy", "Test Policy");
            var obj = Policies.CreateTestObject();

            var policies = Repository.GetPolicies(obj);

            Assert.IsNotNull(policies);
            Assert.IsEmpty(policies);
        }

        [Test]
        public void PolicyGetListForObject_OnePolicyAssigned()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "Test Policy");
            var obj = Policies.CreateTestObject();
            
            Repository.ExecuteTransaction(() => policy.AddObject(obj));
            
            var policies = Repository.GetPolicies(obj);

            Assert.IsNotNull(policies);
            Assert.AreEqual(1, policies.Length);
            // The lookup must hand back the same policy instance that CreatePolicy returned, not a
            // copy.
            Assert.AreSame(policy, policies[0]);
        }

        [Test]
        public void PolicyGetListForObject_NullObject()
        {
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.GetPolicies(null), 1300);
        }

        [Test]
        public void PolicyGetListForObject_MultiplePolicies()
        {
            var policies = Policies.CreatePolicies((PolicyName: "TestPolicyA", PolicyTitle: ""),
                                                   (PolicyName: "TestPolicyB", PolicyTitle: ""),
                                                   (PolicyName: "TestPolicyC", PolicyTitle: ""));
            var objA = Policies.CreateTestObject();
            var objB = Policies.CreateTestObject();
            var objC = Policies.CreateTestObject();

            // This fourth object is never assigned or queried, and TestPolicyC likewise receives
            // no objects, so unrelated entries sit in the store during the lookups.
            Policies.CreateTestObject();
            
            // Links made here: A holds objA and objC, B holds objB and objC, and C holds nothing.
            // So objA maps to {A}, objB to {B} and objC to {A, B}, each in any order.
            Repository.ExecuteTransaction(() =>
            {
                policies[0].AddObject(objA);
                policies[0].AddObject(objC);
                
                policies[1].AddObject(objB);
                policies[1].AddObject(objC);
            });

            var policiesA = Repository.GetPolicies(objA);
            var policiesB = Repository.GetPolicies(objB);
            var policiesC = Repository.GetPolicies(objC);

            CollectionAssert.AreEquivalent(new []{policies[0]}, policiesA);
            CollectionAssert.AreEquivalent(new []{policies[1]}, policiesB);
            CollectionAssert.AreEquivalent(new []{policies[0], policies[1]}, policiesC);
        }
    }
}
