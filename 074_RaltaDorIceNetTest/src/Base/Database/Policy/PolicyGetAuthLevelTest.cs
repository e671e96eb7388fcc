/*
 * Exercises Repository.GetAuthorizationLevel against a policy built through PolicyTestHelper, with
 * each test using the repository from DatabaseTestBase. A party with no authorization on the
 * policy yields level 0, whether or not that party exists. A stored level reads back unchanged. A
 * null policy or a null party name fails with code 1300, while an empty party name fails with the
 * distinct code 1301.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    [TestFixture]
    [Category("Database")]
    public class PolicyGetAuthLevelTest : DatabaseTestBase
    {
        public PolicyGetAuthLevelTest() :
            base("RaltaDor.IceNet.Domain")
        {
        }

        private PolicyTestHelper Policies
        {
            // A new PolicyTestHelper is built on every access, so it holds no state between calls
            // beyond what Repository itself keeps.
            get => new PolicyTestHelper(Repository);
        }

        [Test]
        public void PolicyGetAuthLevel_NotAssigned()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "");
            // No AddAuthorization call comes before this read, so the expected 0 is the level
            // reported for an unassigned party.
            var authLevel = Repository.GetAuthorizationLevel(policy, "Administrator");
            
            Assert.AreEqual(0, authLevel);
        }

        /// <summary>
        /// The cases include 0, so an explicitly stored zero must read back exactly like the
        /// unassigned case above.
        /// </summary>
        [TestCase(0)]
        [TestCase(10)]
        [TestCase(30)]
        [TestCase(50)]
        public void PolicyGetAuthLevel_AllOk(int expectedLevel)
        {
            var policy = Policies.CreatePolicy("TestPolicy", "");
            Repository.ExecuteTransaction(() => Repository.AddAuthorization(policy, "Administrator", expectedLevel));
            
            var authLevel = Repository.GetAuthorizationLevel(policy, "Administrator");
            
            Assert.AreEqual(expectedLevel, authLevel);
        }

        [Test]
        public void PolicyGetAuthLevel_UserDoesNotExist()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "");
            // The variable starts at Administration rather than a default, so the check against 0
            // depends on the value the lambda assigns.
            var authLevel = AuthorizationLevel.Administration;
            
            Assert.DoesNotThrow(() => authLevel = Repository.GetAuthorizationLevel(policy, "ThisUserDoesNotExist"));
            Assert.AreEqual(0, authLevel);
        }

        [Test]
        public void PolicyGetAuthLevel_NullPolicy()
        {
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.GetAuthorizationLevel((IPolicy)null, "Administrator"), 1300);
        }

        [Test]
        public void PolicyGetAuthLevel_NullPartyName()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "");
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.GetAuthorizationLevel(policy, null), 1300);
        }

        [Test]
        public void PolicyGetAuthLevel_EmptyPartyName()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "");
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.GetAuthorizationLevel(policy, ""), 1301);
        }
    }
}
