/*
 * Runs ConfigUtils.UpdatedConfig inside a transaction, then reads the "CONFIG" timestamp from the
 * database and writes it as UTC text to the test output. The test makes no assertion, so it passes
 * unless a call throws.
 */
using System;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Config
{
	[TestFixture]
	[Category("Database")]
    public class ConfigUpdateTest : DatabaseTestBase
    {
        public ConfigUpdateTest() : base(new string[] { "RaltaDor.IceNet.Domain" })
        {
        }

        [Test]
        public void UpdateTimestampTest()
        {
            Repository.ExecuteTransaction(() => ConfigUtils.UpdatedConfig(Repository));

            DateTime pAssertTimestamp;
            Repository.Database.TimestampGet("CONFIG", out _, out pAssertTimestamp);
            OutputText.WriteLine("Timestamp: " + DateTimeUtils.SerializeUtc(pAssertTimestamp));
        }
    }
}
