/*
 * Vault tests on a restoreable database. V1 comes from VaultSetUpFixture, which is also returned
 * as the fallback fixture, and SetUp creates file vault V2 before each test.
 */
using System;
using NUnit.Framework;
using RaltaDor.IceNet.Test.Restoreable;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Domain.VaultPack.BusinessObjects;
using RaltaDor.IceNet.Sdk.Test;

namespace RaltaDor.IceNet.Test.Restoreable.Vault
{
	[TestFixture]
	[Category("Database")]
	public class VaultTest : NUnitRdbTestBase
	{
		public VaultTest() : base("RaltaDor.IceNet.Domain")
		{}

		protected override Func<RestoreableDBSetUpFixtureBase> FallbackSetUpFixture => () => new VaultSetUpFixture();

		[SetUp]
		public void SetUp()
		{
			this.Repository.ExecuteTransaction(() => {
				this.Repository.CreateVault("V2", "V2", "", VaultType.FileVault);
			});
		}

		[Test]
		public void TestNullArray()
		{
			{
				// Both tests only look up V1 and V2 by name and pass unless a lookup throws.
				var v1 = this.Repository.GetVaultByName("V1");
				var v2 = this.Repository.GetVaultByName("V2");
			}
		}

		[Test]
		public void TestOneArray()
		{
			{
				var v1 = this.Repository.GetVaultByName("V1");
				var v2 = this.Repository.GetVaultByName("V2");
			}
		}
	}
}
