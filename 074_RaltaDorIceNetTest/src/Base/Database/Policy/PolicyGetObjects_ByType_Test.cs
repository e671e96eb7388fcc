/*
 * Checks policy.GetObjects(typeName, flag, number), the filtered form of listing a policy's
 * objects. The expected results show that the boolean flag widens the match from the object's own
 * type name to the more general Core.Object.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    [TestFixture]
    [Category("Database")]
    public class PolicyGetObjects_ByType_Test : DatabaseTestBase
    {
        public PolicyGetObjects_ByType_Test() :
            base("RaltaDor.IceNet.Domain")
        {
        }

        private PolicyTestHelper Policies
        {
            get => new PolicyTestHelper(Repository);
        }

        [Test]
        public void PolicyGetObjects_ByType_NoAssignedObject()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "Test Policy");

            // With nothing assigned, every combination of type, flag and number must come back
            // empty.
            Assert.IsEmpty(policy.GetObjects("Core.Object", false, 0));
            Assert.IsEmpty(policy.GetObjects("Core.Object", true, 0));
            Assert.IsEmpty(policy.GetObjects("Core.Object", false, 10));
            Assert.IsEmpty(policy.GetObjects("Core.Object", true, 10));
        }

        [Test]
        public void PolicyGetObjects_ByType_OneAssignedObject()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "Test Policy");
            var obj = Policies.CreateTestObject();

            Repository.ExecuteTransaction(() => policy.AddObject(obj));

            var objs = new[] { obj };
            // The test object is expected under TestPackage.TestObjType. With the flag false it is
            // found only under that name, and with true it is also found under Core.Object.
            CollectionAssert.IsEmpty(policy.GetObjects("Core.Object", false, 0));
            CollectionAssert.IsEmpty(policy.GetObjects("Core.Object", false, 10));
            // Each pair of lines differs only in the last argument, 0 or 10, and expects the same
            // result for this single assigned object.
            CollectionAssert.AreEquivalent(objs, policy.GetObjects("Core.Object", true, 0));
            CollectionAssert.AreEquivalent(objs, policy.GetObjects("Core.Object", true, 10));
            CollectionAssert.AreEquivalent(objs, policy.GetObjects("TestPackage.TestObjType", false, 0));
            CollectionAssert.AreEquivalent(objs, policy.GetObjects("TestPackage.TestObjType", false, 10));
            CollectionAssert.AreEquivalent(objs, policy.GetObjects("TestPackage.TestObjType", true, 0));
            CollectionAssert.AreEquivalent(objs, policy.GetObjects("TestPackage.TestObjType", true, 10));
        }
    }
}
