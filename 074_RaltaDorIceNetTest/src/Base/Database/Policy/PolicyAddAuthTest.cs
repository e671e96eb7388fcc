/*
 * Checks how the repository's AddAuthorization behaves when granting a party a level on a policy
 * created through PolicyTestHelper. Each test builds a fresh policy named TestPolicy and runs the
 * call inside a transaction through IceAssert. It then either reads the authorizations back or
 * expects an exception of a given type carrying a given numeric code. Each invalid input has its
 * own test: unknown party, null policy, null party name and empty party name. Two tests grant
 * twice to see which stored level remains.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    [TestFixture]
    [Category("Database")]
    public class PolicyAddAuthTest : DatabaseTestBase
    {
        /// <summary>
        /// Builds a new helper over the current Repository on every access, so no helper state is
        /// shared between calls.
        /// </summary>
        PolicyTestHelper TestHelper
        {
            get { return new PolicyTestHelper(Repository); }
        }

        public PolicyAddAuthTest()
            : base("RaltaDor.IceNet.Domain")
        {
        }

        [Test]
        public void PolicyAddAuth_AllOk()
        {
            var policy = TestHelper.CreatePolicy("TestPolicy");
            IceAssert.TransactionDoesNotThrow(Repository, () => Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Read));
            // Read back after the transaction; exactly one authorization must exist after a single
            // grant.
            Assert.AreEqual(1, Repository.GetAuthorizations(policy).Length);
        }

        [Test]
        public void PolicyAddAuth_UserDoesNotExist()
        {
            var policy = TestHelper.CreatePolicy("TestPolicy");
            // A party name with no matching user fails with DatabaseException code 4301, not with
            // the runtime exception used for null or empty arguments.
            IceAssert.TransactionThrowsWithCode<DatabaseException>(Repository, () => Repository.AddAuthorization(policy, "ThisUserDoesNotExist", AuthorizationLevel.Read), 4301);
        }

        [Test]
        public void PolicyAddAuth_NullPolicy()
        {
            IPolicy policy = null;
            // A null policy is rejected with IceNetRuntimeException code 1300, the same code the
            // null party name test expects.
            IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository, () => Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Read), 1300);
        }

        [Test]
        public void PolicyAddAuth_NullPartyName()
        {
            var policy = TestHelper.CreatePolicy("TestPolicy");
            IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository, () => Repository.AddAuthorization(policy, null, AuthorizationLevel.Read), 1300);
        }

        [Test]
        public void PolicyAddAuth_EmptyPartyName()
        {
            var policy = TestHelper.CreatePolicy("TestPolicy");
            // An empty name must give code 1301, distinct from the 1300 given for a null name, so
            // the two cases stay apart.
            IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository, () => Repository.AddAuthorization(policy, "", AuthorizationLevel.Read), 1301);
        }

        [Test]
        public void PolicyAddAuth_AddTwice_IncreaseLevel()
        {
            var policy = TestHelper.CreatePolicy("TestPolicy");
            // The first grant runs in its own transaction, so the second call meets an
            // authorization that already exists for the same party.
            Repository.ExecuteTransaction(() => Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Read));
            IceAssert.TransactionDoesNotThrow(Repository, () => Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Write));
            var level = Repository.GetAuthorizationLevel(policy, "Administrator");
            // After Read and then Write, the stored level must read as 30.
            Assert.AreEqual(30, level);
        }

        [Test]
        public void PolicyAddAuth_AddTwice_DecreaseLevel()
        {
            var policy = TestHelper.CreatePolicy("TestPolicy");
            Repository.ExecuteTransaction(() => Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Administration));
            IceAssert.TransactionDoesNotThrow(Repository, () => Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Read));
            var level = Repository.GetAuthorizationLevel(policy, "Administrator");
            // The stored level must still read 50 after the later Read grant.
            Assert.AreEqual(50, level);
        }

        [Test]
        [Ignore("see https://jira.example/browse/ICE-304")]
        public void PolicyAddAuth_AddNoneDoesNotAdd()
        {
            var policy = TestHelper.CreatePolicy("TestPolicy");
            // Granting None must not throw, and the assertion expects no authorization entry to be
            // stored for it.
            IceAssert.TransactionDoesNotThrow(Repository, () => Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.None));
            Assert.IsEmpty(Repository.GetAuthorizations(policy));
        }
    }
}
