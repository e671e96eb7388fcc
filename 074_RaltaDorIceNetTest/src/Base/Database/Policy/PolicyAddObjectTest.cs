/*
 * Exercises adding objects to a policy through the policy's own AddObject and TryAddObject
 * methods. Each test creates a policy and, where needed, a test object through PolicyTestHelper.
 * It performs the add inside a repository transaction and checks membership with ContainsObject
 * afterwards. AddObject signals a null or repeated object by an exception with a numeric code,
 * while TryAddObject reports a repeat through its boolean result.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    [TestFixture]
    [Category("Database")]
    public class PolicyAddObjectTest : DatabaseTestBase
    {
        PolicyTestHelper TestHelper
        {
            get { return new PolicyTestHelper(Repository); }
        }

        public PolicyAddObjectTest()
            : base("RaltaDor.IceNet.Domain")
        {
        }

        [Test]
        public void PolicyAddObject_AllOk()
        {
            var policy = TestHelper.CreatePolicy("TestPolicy", "Test Policy");
            var someObject = TestHelper.CreateTestObject();
            // The add runs inside a transaction, and membership is checked once that transaction
            // has finished.
            Repository.ExecuteTransaction(() => policy.AddObject(someObject));
            Assert.IsTrue(policy.ContainsObject(someObject));
        }

        [Test]
        public void PolicyAddObject_NullObject()
        {
            var policy = TestHelper.CreatePolicy("TestPolicy", "Test Policy");
            // A null object gives IceNetRuntimeException code 1300.
            IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository, () => policy.AddObject(null), 1300);
        }

        /// <summary>
        /// Adding the same object to a policy twice is rejected,
        /// so the second attempt throws an exception.
        /// </summary>
        [Test]
        public void PolicyAddObject_AddTwice()
        {
            var policy = TestHelper.CreatePolicy("TestPolicy", "Test Policy");
            var someObject = TestHelper.CreateTestObject();
            Repository.ExecuteTransaction(() => policy.AddObject(someObject));
            // The first add runs in its own transaction, so this repeat meets an existing entry
            // and must fail as DatabaseException code 4471.
            IceAssert.TransactionThrowsWithCode<DatabaseException>(Repository, () => policy.AddObject(someObject), 4471);
        }

        [Test]
        public void PolicyTryAddObject_AllOk()
        {
            var policy = TestHelper.CreatePolicy("TestPolicy", "Test Policy");
            var someObject = TestHelper.CreateTestObject();
            // The asserts run inside the transactions: true for the first add, then false for the
            // repeat in a second transaction.
            Repository.ExecuteTransaction(() => Assert.IsTrue(policy.TryAddObject(someObject)));
            Repository.ExecuteTransaction(() => Assert.IsFalse(policy.TryAddObject(someObject)));
            // The refused repeat must leave the object added first in the policy.
            Assert.IsTrue(policy.ContainsObject(someObject));
        }
    }
}
