/*
 * Tests that changing a policy's Name and Description inside a transaction shows on the same
 * object at once and is still there when the policy is loaded again. Each test creates a policy
 * through PolicyTestHelper and keeps its Id, then changes a property. It then calls
 * DiscardCurrentRepository and fetches the policy by Id with GetPolicyById to check the reloaded
 * values. Failure cases check both the error code and that the stored value is unchanged. A
 * duplicate name gives 4467, a null name or description gives 1300, an empty name gives 1301,
 * while an empty description is accepted.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
  [TestFixture]
  [Category("Database")]
  public class PolicyUpdateTest : DatabaseTestBase
  {
    private PolicyTestHelper PolicyTestHelper
    {
      // Built anew on each access from the Repository current at that moment.
      get { return new PolicyTestHelper(Repository); }
    }

    public PolicyUpdateTest() : base("RaltaDor.IceNet.Domain") { }

    [Test]
    public void UpdatePolicy_UpdateName_AllOk()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy", "Test Policy");
      // The Id is kept because the policy object is fetched again after the repository is
      // discarded.
      var policyId = policy.Id;

      Repository.ExecuteTransaction(() => policy.Name = "UpdatedTestPolicy");
      Assert.AreEqual("UpdatedTestPolicy", policy.Name);
      // Renaming must leave the description as it was.
      Assert.AreEqual("Test Policy", policy.Description);

      // From here on the checks run on a policy loaded again by Id, not on the object changed
      // above.
      DiscardCurrentRepository();
      policy = Repository.GetPolicyById(policyId);
      Assert.AreEqual("UpdatedTestPolicy", policy.Name);
      Assert.AreEqual("Test Policy", policy.Description);
    }

    [Test]
    public void UpdatePolicy_UpdateDescription_AllOk()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy", "Test Policy");
      var policyId = policy.Id;

      Repository.ExecuteTransaction(() => policy.Description = "Updated Test Policy");
      Assert.AreEqual("TestPolicy", policy.Name);
      Assert.AreEqual("Updated Test Policy", policy.Description);

      DiscardCurrentRepository();
      policy = Repository.GetPolicyById(policyId);
      Assert.AreEqual("TestPolicy", policy.Name);
      Assert.AreEqual("Updated Test Policy", policy.Description);
    }

    [Test]
    public void UpdatePolicy_UpdateNameAndDescription_AllOk()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy", "Test Policy");
      var policyId = policy.Id;

      Repository.ExecuteTransaction(() =>
      {
        // Both changes are made in one transaction and must both survive the reload.
        policy.Name = "UpdatedTestPolicy";
        policy.Description = "Updated Test Policy";
      });
      Assert.AreEqual("UpdatedTestPolicy", policy.Name);
      Assert.AreEqual("Updated Test Policy", policy.Description);

      DiscardCurrentRepository();
      policy = Repository.GetPolicyById(policyId);
      Assert.AreEqual("UpdatedTestPolicy", policy.Name);
      Assert.AreEqual("Updated Test Policy", policy.Description);
    }

    [Test]
    public void UpdatePolicy_DuplicateName()
    {
      // This existing policy owns the name that the rename below collides with.
      PolicyTestHelper.CreatePolicy("ConflictingPolicy", "Conflicting Policy");

      var policy = PolicyTestHelper.CreatePolicy("TestPolicy", "Test Policy");
      var policyId = policy.Id;

      IceAssert.TransactionThrowsWithCode<DatabaseException>(Repository, () => policy.Name = "ConflictingPolicy", 4467);
      // The failed rename must not leave the new name on the in-memory object either.
      Assert.AreEqual("TestPolicy", policy.Name);

      DiscardCurrentRepository();
      policy = Repository.GetPolicyById(policyId);
      Assert.AreEqual("TestPolicy", policy.Name);
    }

    [Test]
    public void UpdatePolicy_UpdateNameToTheSameValue()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy", "Test Policy");
      var policyId = policy.Id;

      // Assigning a policy its own current name must not count as a clash with itself.
      IceAssert.TransactionDoesNotThrow(Repository, () => policy.Name = "TestPolicy");
      Assert.AreEqual("TestPolicy", policy.Name);

      DiscardCurrentRepository();
      policy = Repository.GetPolicyById(policyId);
      Assert.AreEqual("TestPolicy", policy.Name);
    }

    [Test]
    public void UpdatePolicy_UpdateNameToNull()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy", "Test Policy");
      var policyId = policy.Id;

      // A null name is rejected with 1300; the reload confirms the original name was kept.
      IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository, () => policy.Name = null, 1300);

      DiscardCurrentRepository();
      policy = Repository.GetPolicyById(policyId);
      Assert.AreEqual("TestPolicy", policy.Name);
    }

    [Test]
    public void UpdatePolicy_UpdateNameToEmpty()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy", "Test Policy");
      var policyId = policy.Id;

      // An empty name is rejected with a different code than null, 1301.
      IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository, () => policy.Name = "", 1301);

      DiscardCurrentRepository();
      policy = Repository.GetPolicyById(policyId);
      Assert.AreEqual("TestPolicy", policy.Name);
    }

    [Test]
    public void UpdatePolicy_UpdateDescriptionToNull()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy", "Test Policy");
      var policyId = policy.Id;

      // A null description fails with the same 1300 as a null name.
      IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository, () => policy.Description = null, 1300);

      DiscardCurrentRepository();
      policy = Repository.GetPolicyById(policyId);
      Assert.AreEqual("Test Policy", policy.Description);
    }

    [Test]
    public void UpdatePolicy_UpdateDescriptionToEmpty()
    {
      var policy = PolicyTestHelper.CreatePolicy("TestPolicy", "Test Policy");
      var policyId = policy.Id;

      // Unlike Name, an empty Description is allowed and is still empty after the reload.
      IceAssert.TransactionDoesNotThrow(Repository, () => policy.Description = "");
      Assert.AreEqual("", policy.Description);

      DiscardCurrentRepository();
      policy = Repository.GetPolicyById(policyId);
      Assert.AreEqual("", policy.Description);
    }
  }
}
