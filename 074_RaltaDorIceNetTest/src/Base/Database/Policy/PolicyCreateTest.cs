/*
 * Tests Repository.CreatePolicy. Before each test, SetUp creates a policy class in a transaction
 * and stores it in policyClass, which every test passes as the class argument. The tests check the
 * stored name and description and the lookup by id. They also check that a second create with the
 * same name fails with a unique-constraint DatabaseException. A null name or description is
 * rejected with the invalid-parameter code, and an empty name with the empty-parameter code.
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
	public class PolicyCreateTest : DatabaseTestBase
	{
		/// <summary>
		/// Replaced by SetUp before every test, so no test sees a class left over from another
		/// test.
		/// </summary>
		private IPolicyClass policyClass;

		public PolicyCreateTest()
			: base(new[] { "RaltaDor.IceNet.Domain" })
		{
		}

		[SetUp]
		public void SetUp()
		{
			Repository.ExecuteTransaction(
				() =>
				{
					policyClass = Repository.CreatePolicyClass("T", "T", "");
				});
		}


		[Test]
		public void CreatePolicy_AllOk()
		{
			IPolicy policy = null;

			Repository.ExecuteTransaction(
				() =>
				{
					policy = Repository.CreatePolicy("TestPolicy", "Test Policy", policyClass);
				});

			Assert.NotNull(policy);
			Assert.AreEqual("TestPolicy", policy.Name);
			Assert.AreEqual("Test Policy", policy.Description);
			// AreSame compares references: looking the policy up by id must return the same
			// instance that CreatePolicy returned, not just an equal copy.
			Assert.AreSame(policy, Repository.GetPolicyById(policy.Id));
		}


		[Test]
		public void CreatePolicy_DuplicateName()
		{
			// The first policy is committed in its own transaction, so the second create below
			// conflicts with a stored row.
			Repository.ExecuteTransaction(
				() => Repository.CreatePolicy("TestPolicy", "Test Policy", policyClass));

			IceAssert.TransactionThrowsWithCode<DatabaseException>(
				Repository,
                () => Repository.CreatePolicy("TestPolicy", "Test Policy", policyClass),
				CoreErrorCodes.UniqueConstraintViolated);
		}


		[Test]
		public void CreatePolicy_NullName()
		{
			IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(
				Repository,
				() => Repository.CreatePolicy(null, "Test Policy", policyClass),
				EngineErrorCodes.InvalidParameterValue);
		}


		[Test]
		public void CreatePolicy_EmptyName()
		{
			IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(
				Repository,
				() => Repository.CreatePolicy("", "Test Policy", policyClass),
				EngineErrorCodes.EmptyParameterValue);
		}


		[Test]
		public void CreatePolicy_NullDescription()
		{
			// A null description is rejected like a null name.
			IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(
				Repository,
				() => Repository.CreatePolicy("TestPolicy", null, policyClass),
				EngineErrorCodes.InvalidParameterValue);
		}
	}
}
