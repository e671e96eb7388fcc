/*
 * Exercises Repository.HasAuthorization for one policy, comparing a regular user with the user
 * named "Administrator". The tests pin these rules. A request for AuthorizationLevel.None passes
 * without any assignment. "Administrator" passes an Administration request even with no assignment
 * or a lower one. A regular user passes only when the assigned level is at least the one
 * requested. An unknown user name gives false rather than an exception. A null policy or user name
 * throws code 1300, and an empty name throws 1301. Assignments are written with SetAuthorization
 * inside ExecuteTransaction before the check runs.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
  [TestFixture, Category("Database")]
  public class PolicyHasAuthTest : DatabaseTestBase
  {
    /// <summary>
    /// A new helper is built on each access, tied to the current Repository.
    /// </summary>
    private PolicyTestHelper TestData => new PolicyTestHelper(Repository);

    public PolicyHasAuthTest() : base("RaltaDor.IceNet.Domain")
    {
    }

    [Test()]
    public void PolicyHasAuth_NonZero_NotAssigned_NonAdmin()
    {
      IPolicy p1 = TestData.CreatePolicy("TestPolicy", "");
      TestData.CreateUser("TestUser");

      // The policy has no assignment for this user, so a Read request is refused.
      Assert.IsFalse(Repository.HasAuthorization(p1, "TestUser", AuthorizationLevel.Read));
    }

    [Test()]
    public void PolicyHasAuth_NonZero_NotAssigned_Admin()
    {
      IPolicy p1 = TestData.CreatePolicy("TestPolicy", "");

      // "Administrator" is never created in this fixture and has no assignment, yet it passes the
      // highest level.
      Assert.IsTrue(Repository.HasAuthorization(p1, "Administrator", AuthorizationLevel.Administration));
    }

    [Test()]
    public void PolicyHasAuth_LevelZero_NotAssigned_NonAdmin()
    {
      IPolicy p1 = TestData.CreatePolicy("TestPolicy", "");
      TestData.CreateUser("TestUser");

      // With no assignment at all, a request for level None still passes.
      Assert.IsTrue(Repository.HasAuthorization(p1, "TestUser", AuthorizationLevel.None));
    }

    [Test()]
    public void PolicyHasAuth_LevelZero_NotAssigned_Admin()
    {
      IPolicy p1 = TestData.CreatePolicy("TestPolicy", "");

      Assert.IsTrue(Repository.HasAuthorization(p1, "Administrator", AuthorizationLevel.None));
    }

    [Test()]
    public void PolicyHasAuth_UserDoesNotExist()
    {
      IPolicy p1 = TestData.CreatePolicy("TestPolicy", "");
      // Starting at true lets the IsFalse below prove that the call actually returned false.
      bool result = true;

      Assert.DoesNotThrow(() => result = Repository.HasAuthorization(p1, "ThisUserDoesNotExist", AuthorizationLevel.Read));

      Assert.IsFalse(result);
    }

    [Test()]
    public void PolicyHasAuth_NullPolicy()
    {
      IPolicy p1 = null;

      // The check at level None would otherwise pass, so the null policy is rejected before any
      // level comparison.
      IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.HasAuthorization(p1, "Administrator", AuthorizationLevel.None),
                                                       1300);
    }

    [Test()]
    public void PolicyHasAuth_NullUserName()
    {
      IPolicy p1 = TestData.CreatePolicy("TestPolicy", "");

      // A null user name is refused even though level None asks for nothing.
      IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.HasAuthorization(p1, null, AuthorizationLevel.None),
                                                       1300);
    }

    [Test()]
    public void PolicyHasAuth_EmptyUserName()
    {
      IPolicy p1 = TestData.CreatePolicy("TestPolicy", "");

      IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.HasAuthorization(p1, "", AuthorizationLevel.None),
                                                       1301);
    }

    [Test()]
    public void PolicyHasAuth_Insufficient_NonAdmin()
    {
      IPolicy p1 = TestData.CreatePolicy("TestPolicy", "");
      TestData.CreateUser("TestUser");
      // The Read assignment is written in its own transaction, and the check below then runs
      // outside it.
      Repository.ExecuteTransaction(() => Repository.SetAuthorization(p1, "TestUser", AuthorizationLevel.Read));

      // An assigned Read is below the requested Write, so access is denied.
      Assert.IsFalse(Repository.HasAuthorization(p1, "TestUser", AuthorizationLevel.Write));
    }

    [Test()]
    public void PolicyHasAuth_Insufficient_Admin()
    {
      IPolicy p1 = TestData.CreatePolicy("TestPolicy", "");
      Repository.ExecuteTransaction(() => Repository.SetAuthorization(p1, "Administrator", AuthorizationLevel.Read));

      // An explicit Read assignment does not cap "Administrator"; the Administration check still
      // passes.
      Assert.IsTrue(Repository.HasAuthorization(p1, "Administrator", AuthorizationLevel.Administration));
    }

    [Test()]
    public void PolicyHasAuth_SufficientGreater_NonAdmin()
    {
      IPolicy p1 = TestData.CreatePolicy("TestPolicy", "");
      TestData.CreateUser("TestUser");
      Repository.ExecuteTransaction(() => Repository.SetAuthorization(p1, "TestUser", AuthorizationLevel.Write));

      // An assigned Write covers a Read request, so higher levels satisfy lower requests.
      Assert.IsTrue(Repository.HasAuthorization(p1, "TestUser", AuthorizationLevel.Read));
    }

    [Test()]
    public void PolicyHasAuth_SufficientExact_NonAdmin()
    {
      IPolicy p1 = TestData.CreatePolicy("TestPolicy", "");
      TestData.CreateUser("TestUser");
      Repository.ExecuteTransaction(() => Repository.SetAuthorization(p1, "TestUser", AuthorizationLevel.Write));

      // An exact match passes, so the comparison includes equality.
      Assert.IsTrue(Repository.HasAuthorization(p1, "TestUser", AuthorizationLevel.Write));
    }
  }
}
