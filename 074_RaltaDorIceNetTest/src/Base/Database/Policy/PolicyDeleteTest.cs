/*
 * Tests policy.Destroy for each combination of a policy with or without an added object and with
 * or without an authorization entry. Setup runs in ExecuteTransaction, and Destroy runs either the
 * same way or through TransactionDoesNotThrow with the Repository. Afterwards the policy must be
 * gone by both name and id: TryGetPolicyByName and TryGetPolicyById return false, and the Get
 * variants throw not-found DatabaseExceptions.
 */
using NUnit.Framework;

using RaltaDor.IceNet.Core.Base;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
	[TestFixture]
	[Category("Database")]
	public class PolicyDeleteTest : DatabaseTestBase
	{
		private PolicyTestHelper Accessor { get { return new PolicyTestHelper(Repository); } }

		public PolicyDeleteTest()
			: base(new[] { "RaltaDor.IceNet.Domain" })
		{
		}

		[Test]
		public void DeletePolicy_WithoutObjects_WithoutAcls()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "Test Policy");
			// The id is read before Destroy so that the later lookup by id does not depend on the
			// destroyed policy.
			var policyId = policy.Id;

			Repository.ExecuteTransaction(
				() => policy.Destroy());

			// The test expects no policy at all to remain, so no other policy may exist in the
			// fixture's database.
			Assert.IsEmpty(Repository.GetPolicies());

			IPolicy p;
			Assert.IsFalse(Repository.TryGetPolicyByName("TestPolicy", out p));

			// The two Get lookups fail with different codes: EntityNotFoundByUniqueField for a
			// name and EntityNotFoundById for an id.
			IceAssert.ThrowsWithCode<DatabaseException>(
				() => Repository.GetPolicyByName("TestPolicy"),
				CoreErrorCodes.EntityNotFoundByUniqueField);

			IceAssert.ThrowsWithCode<DatabaseException>(
				() => Repository.GetPolicyById(policyId),
				CoreErrorCodes.EntityNotFoundById);
		}


		[Test]
		public void DeletePolicy_WithObjects_WithoutAcls()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "Test Policy");
			var obj = Accessor.CreateTestObject();

			Repository.ExecuteTransaction(
				() => policy.AddObject(obj));

			var policyId = policy.Id;

			// Destroy must succeed even while the policy still holds an object.
			IceAssert.TransactionDoesNotThrow(
				Repository,
				() => policy.Destroy());

			IPolicy p;
			Assert.IsFalse(Repository.TryGetPolicyByName("TestPolicy", out p));
			Assert.IsFalse(Repository.TryGetPolicyById(policyId, out p));
		}


		[Test]
		public void DeletePolicy_WithoutObjects_WithAcls()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "Test Policy");

			// An Administration-level entry for "Administrator" is attached, and it must not block
			// Destroy.
			Repository.ExecuteTransaction(
				() => Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Administration));

			var policyId = policy.Id;

			IceAssert.TransactionDoesNotThrow(
				Repository,
				() => policy.Destroy());

			IPolicy p;
			Assert.IsFalse(Repository.TryGetPolicyByName("TestPolicy", out p));
			Assert.IsFalse(Repository.TryGetPolicyById(policyId, out p));
		}


		[Test]
		public void DeletePolicy_WithObjects_WithAcls()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "Test Policy");
			var obj = Accessor.CreateTestObject();

			Repository.ExecuteTransaction(
				() =>
				{
					policy.AddObject(obj);
					// The object and the authorization entry are added in a single transaction, so
					// both exist when Destroy runs.
					Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Administration);
				});

			var policyId = policy.Id;

			IceAssert.TransactionDoesNotThrow(
				Repository,
				() => policy.Destroy());

			IPolicy p;
			Assert.IsFalse(Repository.TryGetPolicyByName("TestPolicy", out p));
			Assert.IsFalse(Repository.TryGetPolicyById(policyId, out p));
		}
	}
}
