/*
 * Namespace-level NUnit setup fixture that creates file vault V1 once, inside a transaction, for
 * the vault tests.
 */
using NUnit.Framework;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Test.Restoreable;

namespace RaltaDor.IceNet.Test.Restoreable.Vault
{
    [SetUpFixture]
    public class VaultSetUpFixture : NUnitRdbSetUpFixtureBase
	{
        public VaultSetUpFixture() : base()
		{
		}

        public override void Initialize()
		{
			this.Repository.ExecuteTransaction(() =>
			{
				this.Repository.CreateVault("V1", "V1", "", VaultType.FileVault);
			});
		}
	}
}
