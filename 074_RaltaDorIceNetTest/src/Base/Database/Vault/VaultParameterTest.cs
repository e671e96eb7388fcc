/*
 * Creates a database vault named Default in SetUp, sets one parameter on it, then prints the
 * CONFIG timestamp and the vault's first parameter, with no assertions.
 */
using System;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Vault
{
    [TestFixture]
    [Category("Database")]
    public class VaultParameterTest : DatabaseTestBase
    {
        [SetUp]
        protected void SetUp()
        {
            Repository.ExecuteTransaction(delegate()
            {
                Repository.CreateVault("Default", "Default", "", Core.Database.VaultType.DatabaseVault);
            });
        }

        [Test]
        public void SetParameterTest()
        {
            Repository.ExecuteTransaction(delegate()
            {
                Repository.GetVaultByName("Default").SetParameter("Test01", "xyz");
            });

            bool timestampFound;
            DateTime timestampLastModified;
            // The results land in the out values, and timestampFound is not checked, so the
            // printed time is whatever the call returned.
            Repository.Database.TimestampGet("CONFIG", out timestampFound, out timestampLastModified);
            OutputText.WriteLine("Timestamp: " + DateTimeUtils.SerializeUtc(timestampLastModified));
            // Indexing [0] relies on the parameter set above; an empty parameter array would make
            // this throw.
            OutputText.WriteLine("Name/Value: " + Repository.GetVaultByName("Default").GetParameters()[0].Name + "/" + Repository.GetVaultByName("Default").GetParameters()[0].Value);
        }
    }
}
