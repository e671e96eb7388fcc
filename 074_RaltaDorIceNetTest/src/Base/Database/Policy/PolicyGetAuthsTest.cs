/*
 * Checks that Repository.GetAuthorizations lists the parties authorized on a policy, with the
 * name, party type and numeric level of each. A fresh policy gives an empty array, and each
 * AddAuthorization made inside ExecuteTransaction adds one entry. A null policy raises code 1300.
 * The expected numbers show Read stored as 10 and Write as 30, and both Administrator and a newly
 * created user come back as PartyType.User.
 */
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    [TestFixture]
    [Category("Database")]
    public class PolicyGetAuthsTest : DatabaseTestBase
    {
        public PolicyGetAuthsTest() :
            base("RaltaDor.IceNet.Domain")
        {
        }

        private PolicyTestHelper Policies
        {
            get => new PolicyTestHelper(Repository);
        }

        [Test]
        public void PolicyGetAuths_NoAuths()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "");
            var auths = Repository.GetAuthorizations(policy);

            // Null and empty are asserted separately, so returning null for a policy without
            // authorizations fails the test.
            Assert.IsNotNull(auths);
            Assert.IsEmpty(auths);
        }

        [Test]
        public void PolicyGetAuths_SingleAuth()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "");
            Repository.ExecuteTransaction(() => Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Read));

            var auths = Repository.GetAuthorizations(policy);

            Assert.IsNotNull(auths);
            Assert.AreEqual(1, auths.Length);
            Assert.AreEqual("Administrator", auths[0].PartyName);
            Assert.AreEqual(PartyType.User, auths[0].PartyType);
            Assert.AreEqual(10, auths[0].Authorization);
        }

        [Test]
        public void PolicyGetAuths_TwoAuths()
        {
            var policy = Policies.CreatePolicy("TestPolicy", "");
            Repository.ExecuteTransaction(() =>
            {
                // TestUser is created earlier in the same transaction than its authorization, so
                // the party exists by the time AddAuthorization names it.
                Repository.CreateUser("TestUser", "Test User", "", "", "");
                Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Read);
                Repository.AddAuthorization(policy, "TestUser", AuthorizationLevel.Write);
            });

            var auths = Repository.GetAuthorizations(policy);

            Assert.IsNotNull(auths);
            Assert.AreEqual(2, auths.Length);
            
            // The assertions below must not depend on the order GetAuthorizations returns, so
            // sorting by name puts Administrator at index 0 and TestUser at index 1.
            auths = auths.OrderBy(entry => entry.PartyName).ToArray();
            
            Assert.AreEqual("Administrator", auths[0].PartyName);
            Assert.AreEqual(PartyType.User, auths[0].PartyType);
            Assert.AreEqual(10, auths[0].Authorization);
            
            Assert.AreEqual("TestUser", auths[1].PartyName);
            Assert.AreEqual(PartyType.User, auths[1].PartyType);
            Assert.AreEqual(30, auths[1].Authorization);
        }

        [Test]
        public void PolicyGetAuths_NullPolicy()
        {
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.GetAuthorizations((IPolicy)null), 1300);
        }
    }
}
