/*
 * Tests policy.ContainsObject with objects made by PolicyTestHelper. A new object is not
 * contained. After AddObject runs in a transaction it is contained. A destroyed object is not
 * reported. A null argument fails with the invalid-parameter code.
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
	public class PolicyContainsObjectTest : DatabaseTestBase
	{
		private PolicyTestHelper Accessor { get { return new PolicyTestHelper(Repository); } }

		public PolicyContainsObjectTest()
			: base(new[] { "RaltaDor.IceNet.Domain" })
		{
		}

		[Test]
		public void PolicyContainsObject_No()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "Test Policy");
			var obj = Accessor.CreateTestObject();

			Assert.IsFalse(policy.ContainsObject(obj));
		}


		[Test]
		public void PolicyContainsObject_Yes()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "Test Policy");
			var obj = Accessor.CreateTestObject();

			Repository.ExecuteTransaction(
				() => policy.AddObject(obj));

			Assert.IsTrue(policy.ContainsObject(obj));
		}


		[Test]
		public void PolicyContainsObject_NullObject()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "Test Policy");

			// The helper is given the Repository along with the call, so the null check is
			// exercised through the repository's transaction handling.
			IceAssert.TransactionThrowsWithCode<IceNetRuntimeException>(
				Repository,
                () => policy.ContainsObject(null),
				EngineErrorCodes.InvalidParameterValue);
		}


		[Test]
		public void PolicyContainsObject_DeletedObject()
		{
			var policy = Accessor.CreatePolicy("TestPolicy", "Test Policy");
			var obj = Accessor.CreateTestObject();

			Repository.ExecuteTransaction(
				() =>
				{
					policy.AddObject(obj);
					// The object is added and then destroyed within the same transaction, and the
					// policy must then no longer report it.
					obj.Destroy();
				});

			Assert.IsFalse(policy.ContainsObject(obj));
		}
	}
}
