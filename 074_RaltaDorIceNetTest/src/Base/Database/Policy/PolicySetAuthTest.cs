/*
 * Tests how Repository.SetAuthorization changes one party's authorization on a policy. It adds an
 * entry when none exists, overwrites an existing level whether higher or lower, and with None
 * either adds nothing or removes the entry. It rejects an unknown party, a null policy and a null
 * or empty party name with specific error codes. Each test creates its own policy through
 * PolicyTestHelper and runs the call under IceAssert inside a transaction. Pre-existing entries
 * are seeded with AddAuthorization in an earlier, separate transaction, and results are read back
 * with GetAuthorizationLevel or GetAuthorizations.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
  [TestFixture]
  [Category("Database")]
  public class PolicySetAuthTest : DatabaseTestBase
  {
    /// <summary>
    /// A new helper is built on every access, wrapping whatever Repository holds at that moment.
    /// </summary>
    private PolicyTestHelper PolicyTestHelper
    {
      get { return new PolicyTestHelper(Repository); }
    }

    public PolicySetAuthTest()
        : base("RaltaDor.IceNet.Domain")
    {
    }

    [Test]
    public void PolicySetAuth_AddIfNotSetYet()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy");

      IceAssert.TransactionDoesNotThrow(Repository, () =>
          Repository.SetAuthorization(policy, "Administrator", AuthorizationLevel.Read));

      // A fresh Read entry is expected to read back as level 10.
      Assert.AreEqual(10, Repository.GetAuthorizationLevel(policy, "Administrator"));
    }

    [Test]
    public void PolicySetAuth_UserDoesNotExist()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy");

      // A party name with no matching user must fail with database code 4301 rather than creating
      // an entry.
      IceAssert.TransactionThrowsWithCode<DatabaseException>(Repository, () =>
          Repository.SetAuthorization(policy, "ThisUserDoesNotExist", AuthorizationLevel.Read), 4301);
    }

    [Test]
    public void PolicySetAuth_NullPolicy()
    {
      IPolicy policy = null;

      // A null policy and a null party name both give code 1300, while an empty name gives 1301,
      // so null and empty are reported apart.
      IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository, () =>
          Repository.SetAuthorization(policy, "Administrator", AuthorizationLevel.Read), 1300);
    }

    [Test]
    public void PolicySetAuth_NullPartyName()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy");

      IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository, () =>
          Repository.SetAuthorization(policy, null, AuthorizationLevel.Read), 1300);
    }

    [Test]
    public void PolicySetAuth_EmptyPartyName()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy");

      IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository, () =>
          Repository.SetAuthorization(policy, "", AuthorizationLevel.Read), 1301);
    }

    [Test]
    public void PolicySetAuth_AddTwice_IncreaseLevel()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy");
      // The Read entry is committed in its own transaction first, so the SetAuthorization call
      // below meets an existing entry.
      Repository.ExecuteTransaction(() => Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Read));

      IceAssert.TransactionDoesNotThrow(Repository, () =>
          Repository.SetAuthorization(policy, "Administrator", AuthorizationLevel.Write));

      var level = Repository.GetAuthorizationLevel(policy, "Administrator");
      // After Write the level must be 30, whatever the earlier Read entry held.
      Assert.AreEqual(30, level);
    }

    [Test]
    public void PolicySetAuth_AddTwice_DecreaseLevel()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy");
      Repository.ExecuteTransaction(() => Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Administration));

      IceAssert.TransactionDoesNotThrow(Repository, () =>
          Repository.SetAuthorization(policy, "Administrator", AuthorizationLevel.Read));

      var level = Repository.GetAuthorizationLevel(policy, "Administrator");
      // Going down from Administration to Read yields 10, the same as a fresh Read, so the set
      // overwrites rather than keeping the higher level.
      Assert.AreEqual(10, level);
    }

    [Test]
    public void PolicySetAuth_IfNotSet_SetNoneDoesNotAdd()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy");

      IceAssert.TransactionDoesNotThrow(Repository, () =>
          Repository.SetAuthorization(policy, "Administrator", AuthorizationLevel.None));

      // Setting None for a party with no entry must not store anything, so the policy's list stays
      // empty.
      Assert.IsEmpty(Repository.GetAuthorizations(policy));
    }

    [Test]
    public void PolicySetAuth_IfSet_SetNoneRemoves()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy");
      Repository.ExecuteTransaction(() => Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Administration));

      IceAssert.TransactionDoesNotThrow(Repository, () =>
          Repository.SetAuthorization(policy, "Administrator", AuthorizationLevel.None));

      // Setting None for a party that has an entry deletes it.
      Assert.IsEmpty(Repository.GetAuthorizations(policy));
    }
  }
}
