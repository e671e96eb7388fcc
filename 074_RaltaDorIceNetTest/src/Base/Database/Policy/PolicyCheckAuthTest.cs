/*
 * Tests how a policy answers authorization checks, using policies and users made through
 * PolicyTestHelper. CheckAuthorization either returns or throws a PolicyAuthorizationException
 * that carries the policy name, the score the user holds and the score the requested level needs.
 * HasAuthorization answers the same question with a bool instead. Grants are made with
 * SetAuthorization inside ExecuteTransaction before a check runs. The cases cover users with no
 * grant, the "Administrator" name, level None, bad arguments, and grants that are lower than,
 * higher than or equal to the request.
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
	public class PolicyCheckAuthTest : DatabaseTestBase
	{
		/// <summary>
		/// Each access builds a new helper over the fixture's current Repository, so the property
		/// itself keeps no state between tests.
		/// </summary>
		private PolicyTestHelper Accessor { get { return new PolicyTestHelper(Repository); } }

		public PolicyCheckAuthTest()
			: base(new[] { "RaltaDor.IceNet.Domain" })
		{
		}

		[Test]
		public void PolicyCheckAuth_NonZero_NotAssigned_NonAdmin()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "");
			Accessor.CreateUser("TestUser");

			// A user with no grant holds score 0 and Read needs 10, so the check fails with the
			// policy-authorization code and reports 0 held against 10 needed.
			var exception = IceAssert.ThrowsWithCode<PolicyAuthorizationException>(
				() => Repository.CheckAuthorization(policy, "TestUser", AuthorizationLevel.Read),
				CoreErrorCodes.PolicyAuthorizationFailed);
			Assert.AreEqual("TestPolicy", exception.PolicyName);
			Assert.AreEqual(0, exception.HaveAuthorizationScore);
			Assert.AreEqual(10, exception.NeedAuthorizationScore);
		}

		[Test]
		public void PolicyCheckAuth_NonZero_NotAssigned_Admin()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "");

			// "Administrator" is neither created nor granted anything here, yet it passes even the
			// Administration level on a fresh policy.
			Assert.DoesNotThrow(() => Repository.CheckAuthorization(policy, "Administrator", AuthorizationLevel.Administration));
		}

		[Test]
		public void PolicyCheckAuth_LevelZero_NotAssigned_NonAdmin()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "");
			Accessor.CreateUser("TestUser");

			// Level None passes for a user with no grant, so a zero requirement is met by a zero
			// score.
			Assert.DoesNotThrow(() => Repository.CheckAuthorization(policy, "TestUser", AuthorizationLevel.None));
		}

		[Test]
		public void PolicyCheckAuth_LevelZero_NotAssigned_Admin()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "");

			Assert.DoesNotThrow(() => Repository.CheckAuthorization(policy, "Administrator", AuthorizationLevel.None));
		}

		[Test]
		public void PolicyCheckAuth_UserDoesNotExist()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "");
			var result = true;

			// HasAuthorization reports the failure as false without throwing, while the
			// CheckAuthorization call below throws for the same input.
			Assert.DoesNotThrow(() => result = Repository.HasAuthorization(policy, "ThisUserDoesNotExist", AuthorizationLevel.Read));
			Assert.IsFalse(result);

			// An unknown user name is handled like an existing user with no grant: the same
			// exception, with 0 held and 10 needed.
			var exception = IceAssert.ThrowsWithCode<PolicyAuthorizationException>(
				() => Repository.CheckAuthorization(policy, "ThisUserDoesNotExist", AuthorizationLevel.Read),
				CoreErrorCodes.PolicyAuthorizationFailed);
			Assert.AreEqual("TestPolicy", exception.PolicyName);
			Assert.AreEqual(0, exception.HaveAuthorizationScore);
			Assert.AreEqual(10, exception.NeedAuthorizationScore);
		}

		[Test]
		public void PolicyCheckAuth_NullPolicy()
		{
			// The cast selects the IPolicy overload; a null policy is rejected with the
			// invalid-parameter code even at level None.
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(
				() => Repository.CheckAuthorization((IPolicy)null, "Administrator", AuthorizationLevel.None),
				EngineErrorCodes.InvalidParameterValue);
		}

		[Test]
		public void PolicyCheckAuth_NullUserName()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "");

			// A null name gives InvalidParameterValue, while the empty name in the next test gives
			// the separate EmptyParameterValue code.
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(
				() => Repository.CheckAuthorization(policy, null, AuthorizationLevel.None),
				EngineErrorCodes.InvalidParameterValue);
		}

		[Test]
		public void PolicyCheckAuth_EmptyUserName()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "");

			IceAssert.ThrowsWithCode<IceNetRuntimeException>(
				() => Repository.CheckAuthorization(policy, "", AuthorizationLevel.None),
				EngineErrorCodes.EmptyParameterValue);
		}

		[Test]
		public void PolicyCheckAuth_Insufficient_NonAdmin()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "");
			Accessor.CreateUser("TestUser");

			// The grant is made in its own transaction, and the check runs only after that
			// transaction returns.
			Repository.ExecuteTransaction(
				() => Repository.SetAuthorization(policy, "TestUser", AuthorizationLevel.Read));

			// Read is held at score 10 and Write needs 30, so 10 < 30 fails and both scores appear
			// on the exception.
			var exception = IceAssert.ThrowsWithCode<PolicyAuthorizationException>(
				() => Repository.CheckAuthorization(policy, "TestUser", AuthorizationLevel.Write),
				CoreErrorCodes.PolicyAuthorizationFailed);
			Assert.AreEqual("TestPolicy", exception.PolicyName);
			Assert.AreEqual(10, exception.HaveAuthorizationScore);
			Assert.AreEqual(30, exception.NeedAuthorizationScore);
		}

		[Test]
		public void PolicyCheckAuth_Insufficient_Admin()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "");

			// An explicit Read grant does not limit "Administrator"; the later Administration
			// request still passes.
			Repository.ExecuteTransaction(
				() => Repository.SetAuthorization(policy, "Administrator", AuthorizationLevel.Read));

			Assert.DoesNotThrow(() => Repository.CheckAuthorization(policy, "Administrator", AuthorizationLevel.Administration));
		}

		[Test]
		public void PolicyCheckAuth_SufficientGreater_NonAdmin()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "");
			Accessor.CreateUser("TestUser");

			Repository.ExecuteTransaction(
				() => Repository.SetAuthorization(policy, "TestUser", AuthorizationLevel.Write));

			// A Write grant (30) covers a Read request (10), so holding more than is needed
			// passes.
			Assert.DoesNotThrow(() => Repository.CheckAuthorization(policy, "TestUser", AuthorizationLevel.Read));
		}

		[Test]
		public void PolicyCheckAuth_SufficientExact_NonAdmin()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "");
			Accessor.CreateUser("TestUser");

			Repository.ExecuteTransaction(
				() => Repository.SetAuthorization(policy, "TestUser", AuthorizationLevel.Write));

			// Held and needed scores are equal here (30 and 30) and the check passes, so the test
			// expects an at-least comparison.
			Assert.DoesNotThrow(() => Repository.CheckAuthorization(policy, "TestUser", AuthorizationLevel.Write));
		}
	}
}
