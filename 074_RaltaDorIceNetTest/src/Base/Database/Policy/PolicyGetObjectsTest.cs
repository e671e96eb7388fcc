/*
 * Checks policy.GetObjects with no type argument. A new policy yields an empty result, and after
 * one AddObject call inside ExecuteTransaction it yields exactly the added object.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    [TestFixture]
    [Category("Database")]
    public class PolicyGetObjectsTest : DatabaseTestBase
    {
        public PolicyGetObjectsTest() :
            base("RaltaDor.IceNet.Domain")
        {
        }

        private PolicyTestHelper Policies
        {
            get => new PolicyTestHelper(Repository);
        }
        
        [Test]
        public void PolicyGetObjects_NoType_NoAssignedObject()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "Test Policy");

            Assert.IsEmpty(policy.GetObjects());
        }

        [Test]
        public void PolicyGetObjects_NoType_OneAssignedObject()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "Test Policy");
            var obj = Policies.CreateTestObject();
            
            // The write runs inside ExecuteTransaction, while the read that follows runs outside
            // it.
            Repository.ExecuteTransaction(() => policy.AddObject(obj));

            var objs = policy.GetObjects();
            // AreEquivalent compares contents regardless of order and requires exactly one
            // element, the object created above.
            CollectionAssert.AreEquivalent(new[] { obj }, objs);
        }
    }
}
