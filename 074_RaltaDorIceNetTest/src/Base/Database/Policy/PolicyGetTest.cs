/*
 * Checks the repository's policy lookups by id and by name, in both the throwing Get form and the
 * Try form. A missing key makes Get throw a DatabaseException, with code 4465 for ids and 4466 for
 * names, while Try returns false without throwing. A null key makes both forms throw
 * IceNetRuntimeException with code 1300, and an empty key gives 1301. Positive tests create a
 * policy through the helper and expect the lookup to return that very instance.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
  [TestFixture, Category("Database")]
  public class PolicyGetTest : DatabaseTestBase
  {
    /// <summary>
    /// The expression-bodied property builds a fresh helper on every access, bound to the current
    /// Repository, so nothing is kept between uses.
    /// </summary>
    private PolicyTestHelper TestData => new PolicyTestHelper(Repository);

    public PolicyGetTest()
      : base("RaltaDor.IceNet.Domain")
    {
    }

    [Test()]
    public void GetPolicyById_DoesNotExist()
    {
      // No policy is created before this call, so id "42" has nothing to match and the throwing
      // form must fail.
      IceAssert.ThrowsWithCode<DatabaseException>(() => Repository.GetPolicyById("42"),
                                                  4465);
    }

    [Test()]
    public void TryGetPolicyById_DoesNotExist()
    {
      // Starting at true means the later IsFalse can only pass if the Try call really assigned
      // false.
      bool result = true;

      Assert.DoesNotThrow(() => result = Repository.TryGetPolicyById("42", out _));

      Assert.IsFalse(result);
    }

    [Test()]
    public void GetPolicyById_NullId()
    {
      IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.GetPolicyById(null),
                                                       1300);
    }

    [Test()]
    public void GetPolicyById_EmptyId()
    {
      IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.GetPolicyById(""),
                                                       1301);
    }

    [Test()]
    public void TryGetPolicyById_NullId()
    {
      // The Try form does not turn bad arguments into false: null still throws, with the same code
      // as the Get form.
      IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.TryGetPolicyById(null, out _),
                                                       1300);
    }

    [Test()]
    public void TryGetPolicyById_EmptyId()
    {
      IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.TryGetPolicyById("", out _),
                                                       1301);
    }

    [Test()]
    public void GetPolicyByName_DoesNotExist()
    {
      // A name miss carries a different code from an id miss, so the two lookups can be told apart
      // by code alone.
      IceAssert.ThrowsWithCode<DatabaseException>(() => Repository.GetPolicyByName("TestPolicy"),
                                                  4466);
    }

    [Test()]
    public void TryGetPolicyByName_DoesNotExist()
    {
      bool result = true;

      Assert.DoesNotThrow(() => result = Repository.TryGetPolicyByName("TestPolicy", out _));

      Assert.IsFalse(result);
    }

    [Test()]
    public void GetPolicyByName_NullName()
    {
      IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.GetPolicyByName(null),
                                                       1300);
    }

    [Test()]
    public void GetPolicyByName_EmptyName()
    {
      IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.GetPolicyByName(""),
                                                       1301);
    }

    [Test()]
    public void TryGetPolicyByName_NullName()
    {
      IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.TryGetPolicyByName(null, out _),
                                                       1300);
    }

    [Test()]
    public void TryGetPolicyByName_EmptyName()
    {
      IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => Repository.TryGetPolicyByName("", out _),
                                                       1301);
    }

    [Test()]
    public void GetPolicyById_PolicyExists()
    {
      IPolicy test1 = TestData.CreatePolicy("TestPolicy", "Test Policy");
      
      IPolicy result = Repository.GetPolicyById(test1.Id);
      
      // AreSame checks reference identity, so the repository must hand back the object the helper
      // created rather than a new copy.
      Assert.AreSame(test1, result);
    }

    [Test()]
    public void TryGetPolicyById_PolicyExists()
    {
      IPolicy test1 = TestData.CreatePolicy("TestPolicy", "Test Policy");

      bool found = Repository.TryGetPolicyById(test1.Id, out IPolicy result);

      Assert.IsTrue(found);
      Assert.AreSame(test1, result);
    }

    [Test()]
    public void GetPolicyByName_PolicyExists()
    {
      IPolicy test1 = TestData.CreatePolicy("TestPolicy", "Test Policy");

      IPolicy result = Repository.GetPolicyByName("TestPolicy");

      // This reads the stored row straight from the database layer, discarding the first out
      // value, to check that the persisted id and class id match the in-memory policy.
      Repository.Database.PolicyGetDetailsByName("TestPolicy", out _, out var row);

      Assert.AreSame(test1, result);
      Assert.AreEqual(test1.Id, row.Id);
      // Checking ClassId also shows that the helper gave the policy a class and that the class was
      // stored with it.
      Assert.AreEqual(test1.PolicyClass.Id, row.ClassId);
    }

    [Test()]
    public void TryGetPolicyByName_PolicyExists()
    {
      IPolicy test1 = TestData.CreatePolicy("TestPolicy", "Test Policy");

      bool found = Repository.TryGetPolicyByName("TestPolicy", out IPolicy result);

      Assert.IsTrue(found);
      Assert.AreSame(test1, result);
    }
  }
}
