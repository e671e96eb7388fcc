/*
 * Checks Repository.RemoveAuthorization on a policy in six cases: removing a grant that exists,
 * removing one that was never set, and calling with an unknown user, a null policy, a null party
 * name or an empty party name. Each call runs in a transaction through IceAssert, which expects
 * either no exception or an exception of a given type carrying a given error code.
 */
using System;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Base;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
	/// <summary>
	/// Each test creates its own policy through PolicyTestHelper and runs the action under test
	/// inside a transaction checked by IceAssert.
	/// </summary>
	[TestFixture]
	[Category("Database")]
	public class PolicyRemoveAuthTest : DatabaseTestBase
	{
		public PolicyRemoveAuthTest() : base(new[] { "RaltaDor.IceNet.Domain" })
		{
		}

		/// <summary>
		/// A new helper bound to the current Repository is made on every access.
		/// </summary>
		PolicyTestHelper TestUtils => new PolicyTestHelper(Repository);

		[Test]
		public void PolicyRemoveAuth_RemoveIfNotSetYet()
		{
			// Given
			var policy = TestUtils.CreatePolicy("TestPolicy", "");

			// When-Then
			IceAssert.TransactionDoesNotThrow(Repository, () =>
			{
				// Removing a grant that was never added is expected to succeed rather than throw.
				Repository.RemoveAuthorization(policy, "Administrator");
			});
		}

		[Test]
		public void PolicyRemoveAuth_UserDoesNotExist()
		{
			// Given
			var policy = TestUtils.CreatePolicy("TestPolicy", "");

			// When-Then
			IceAssert.TransactionThrowsWithCode<DatabaseException>(Repository,
				() =>
				{
					Repository.RemoveAuthorization(policy, "ThisUserDoesNotExist");
				}, 4301
			);
		}


		[Test]
		public void PolicyRemoveAuth_NullPolicy()
		{
			// When-Then
			IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository,
				() =>
				{
					// The cast types the null as IPolicy so the call resolves as a policy call.
					Repository.RemoveAuthorization((IPolicy)null, "Administrator");
				}, (int)CoreException.ErrorCodes.csmParameterError
			);
		}

		[Test]
		public void PolicyRemoveAuth_NullPartyName()
		{
			// Given
			var policy = TestUtils.CreatePolicy("TestPolicy", "");

			// When
			IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository,
				() =>
				{
					Repository.RemoveAuthorization(policy, null);
				}, (int)CoreException.ErrorCodes.csmParameterError
			);
		}

		[Test]
		public void PolicyRemoveAuth_EmptyPartyName()
		{
			// Given
			var policy = TestUtils.CreatePolicy("TestPolicy", "");

			// When
			IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(Repository,
				() =>
				{
					// An empty name fails with a different code than a null one:
					// csmInvalidPartyName instead of csmParameterError.
					Repository.RemoveAuthorization(policy, String.Empty);
				}, (int)CoreException.ErrorCodes.csmInvalidPartyName
			);
		}

		[Test]
		public void PolicyRemoveAuth_RemoveIfSet()
		{
			// Given
			var policy = TestUtils.CreatePolicy("TestPolicy", "");
			// The grant is added in its own transaction, before the transaction that runs the
			// removal.
			Repository.ExecuteTransaction(() =>
			{
				Repository.AddAuthorization(policy, "Administrator", AuthorizationLevel.Read);
			});

			// When
			IceAssert.TransactionDoesNotThrow(Repository, () =>
			{
				Repository.RemoveAuthorization(policy, "Administrator");
			});

			// Then
			int authLevel = Repository.GetAuthorizationLevel(policy, "Administrator");
			// After removal the level reads as 0, and the policy lists no authorizations at all.
			Assert.AreEqual(0, authLevel);
			Assert.IsEmpty(Repository.GetAuthorizations(policy));
		}
	}
}
