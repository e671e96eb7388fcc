/*
 * Checks removal of objects from a policy through RemoveObject and TryRemoveObject. Each test
 * creates a policy and, where needed, a test object via PolicyTestHelper. When the test needs the
 * object to be a member, it adds it in one transaction and then runs the removal in another
 * transaction checked by IceAssert. RemoveObject throws on a non-member or a null object, while
 * TryRemoveObject reports the outcome through its return value.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Base;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    [TestFixture]
    [Category("Database")]
    public class PolicyRemoveObjectTest : DatabaseTestBase
    {
        public PolicyRemoveObjectTest() : base(new[] { "RaltaDor.IceNet.Domain" })
        {
        }

        /// <summary>
        /// Built fresh from the current Repository on every access.
        /// </summary>
        PolicyTestHelper TestUtils => new PolicyTestHelper(Repository);

        [Test]
        public void PolicyRemoveObject_AllOk()
        {
            // Policy
            var policy = TestUtils.CreatePolicy("TestPolicy", "Test Policy");
            var obj = TestUtils.CreateTestObject();

            // Bind
            Repository.ExecuteTransaction(() =>
            {
                // Membership is set up in its own transaction, before the removal under test.
                policy.AddObject(obj);
            });

            // When
            IceAssert.TransactionDoesNotThrow(Repository, () =>
            {
                policy.RemoveObject(obj);
            });

            // Then		
            Assert.IsFalse(policy.ContainsObject(obj));
        }

        [Test]
        public void PolicyRemoveObject_NotAMember()
        {
            // Policy
            var policy = TestUtils.CreatePolicy("TestPolicy", "Test Policy");
            var obj = TestUtils.CreateTestObject();

            // When
            IceAssert.TransactionThrowsWithCode<DatabaseException>(Repository,
                () =>
                {
                    // The object was never added, so RemoveObject fails with code 4470.
                    policy.RemoveObject(obj);
                }, 4470
            );
        }

        [Test]
        public void PolicyRemoveObject_NullObject()
        {
            // Policy
            var policy = TestUtils.CreatePolicy("TestPolicy", "Test Policy");

            // When
            IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository,
                () =>
                {
                    policy.RemoveObject(null);
                }, (int)CoreException.ErrorCodes.csmParameterError
            );
        }

        [Test]
        public void PolicyTryRemoveObject_AllOk()
        {
            // Policy
            var policy = TestUtils.CreatePolicy("TestPolicy", "Test Policy");
            var obj = TestUtils.CreateTestObject();

            // Bind
            Repository.ExecuteTransaction(() =>
            {
                policy.AddObject(obj);
            });

            // When
            IceAssert.TransactionDoesNotThrow(Repository, () => {
                // The first call removes a member and returns true.
                Assert.IsTrue(policy.TryRemoveObject(obj));
            });

            // Then
            IceAssert.TransactionDoesNotThrow(Repository, () => {
                // A second call for the same object, which is no longer a member, returns false
                // instead of throwing as RemoveObject does.
                Assert.IsFalse(policy.TryRemoveObject(obj));
            });
            // The object is still absent from the policy after the second attempt.
            Assert.IsFalse(policy.ContainsObject(obj));
        }
    }

}
