/*
 * Checks policy.GetObjectsCount, the number of objects added to a policy through AddObject. A new
 * policy counts 0 and one added object counts 1. The last test shows that counts are kept per
 * policy when objects are shared between policies.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    [TestFixture]
    [Category("Database")]
    public class PolicyGetObjectsCountTest : DatabaseTestBase
    {
        public PolicyGetObjectsCountTest() :
            base("RaltaDor.IceNet.Domain")
        {
        }

        private PolicyTestHelper Policies
        {
            get => new PolicyTestHelper(Repository);
        }

        [Test]
        public void PolicyGetObjectsCount_NoAssignedObject()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "Test Policy");

            // The count is read directly from the policy object rather than through Repository.
            var count = policy.GetObjectsCount();

            Assert.AreEqual(0, count);
        }

        [Test]
        public void PolicyGetObjectsCount_OneAssignedObject()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "Test Policy");
            var obj = Policies.CreateTestObject();
            Repository.ExecuteTransaction(() => policy.AddObject(obj));
            
            var count = policy.GetObjectsCount();

            Assert.AreEqual(1, count);
        }

        [Test]
        public void PolicyGetObjectsCount_MultipleInstances()
        {
            // The fourth policy, named TestPolicy12, is the one that receives both objects.
            var policies = Policies.CreatePolicies((PolicyName: "TestPolicy1", PolicyTitle: "Test Policy 1"),
                                                   (PolicyName: "TestPolicy2", PolicyTitle: "Test Policy 2"),
                                                   (PolicyName: "TestPolicy3", PolicyTitle: "Test Policy 3"),
                                                   (PolicyName: "TestPolicy12", PolicyTitle: "Test Policy 12"));

            var obj1 = Policies.CreateTestObject();
            var obj2 = Policies.CreateTestObject();
            
            // Expected counts: policies[0] gets obj1 for 1, policies[1] gets obj2 for 1,
            // policies[2] gets nothing for 0, and policies[3] gets both for 2. Adding the same
            // objects to policies[3] must leave the first two counts at 1.
            Repository.ExecuteTransaction(() =>
            {
                policies[0].AddObject(obj1);
                policies[1].AddObject(obj2);
                
                policies[3].AddObject(obj1);
                policies[3].AddObject(obj2);
            });
            
            Assert.AreEqual(1, policies[0].GetObjectsCount());
            Assert.AreEqual(1, policies[1].GetObjectsCount());
            Assert.AreEqual(0, policies[2].GetObjectsCount());
            Assert.AreEqual(2, policies[3].GetObjectsCount());
        }
    }
}
