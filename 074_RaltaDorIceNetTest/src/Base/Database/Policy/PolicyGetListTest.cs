/*
 * Checks that Repository.GetPolicies with no argument returns every stored policy. It must give an
 * empty, non-null array when none exist, and otherwise exactly the policies created through
 * PolicyTestHelper.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    [TestFixture]
    [Category("Database")]
    public class PolicyGetListTest : DatabaseTestBase
    {
        public PolicyGetListTest() :
            base("RaltaDor.IceNet.Domain")
        {
        }

        private PolicyTestHelper Policies
        {
            get => new PolicyTestHelper(Repository);
        }

        [Test]
        public void PolicyGetList_NoPoliciesExist()
        {
            // No policy is created first, so this test expects the store to start without any
            // policies.
            var policies = Repository.GetPolicies();

            Assert.IsNotNull(policies);
            Assert.IsEmpty(policies);
        }

        [Test]
        public void PolicyGetList_OnePolicyExists()
        {
            var expected = Policies.CreatePolicy("TestPolicy", "Test Policy");
            
            var policies = Repository.GetPolicies();

            Assert.IsNotNull(policies);
            Assert.AreEqual(1, policies.Length);
            // AreSame requires the very instance that CreatePolicy returned, not merely an equal
            // one.
            Assert.AreSame(expected, policies[0]);
        }

        [Test]
        public void PolicyGetList_TwoPoliciesExist()
        {
            var expected = Policies.CreatePolicies((PolicyName: "TestPolicy", PolicyTitle: "Test Policy"), (PolicyName: "AnotherTestPolicy", PolicyTitle: "Another Test Policy"));
            
            var policies = Repository.GetPolicies();

            Assert.IsNotNull(policies);
            Assert.AreEqual(2, policies.Length);
            // AreEquivalent ignores order, so the two policies may come back in any sequence.
            CollectionAssert.AreEquivalent(expected, policies);
        }
    }
}
