/*
 * Sets up an empty PostgreSQL repository with BatchHub and four test queues installed, once per
 * fixture, and drops it afterwards. Setup creates the database and puts a test licence into the
 * connector's static licence cache through reflection. It then drives icebatch commands in process
 * through Run, which captures their console output and checks the exit code. Derived tests call
 * Run for their own commands and read job IDs from its output with JobId.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace BatchHub.Tests
{
    /// <summary>
    /// An empty repository database (icenet_batchhubtest, made by .ci/run), icebatch's config in Database
    /// mode (App.config, the host's config file) and the test's own licence in the connector's cache.
    /// </summary>
    public abstract class BatchHubTestBase
    {
        /// <summary>
        /// Parsed again by NpgsqlConnectionStringBuilder in setup and teardown, so its host, port,
        /// database and credentials reach icebatch as the /s, /pt, /d, /u and /p options.
        /// </summary>
        protected static readonly string Cs = "Host=127.0.0.1;Port=5432;Database=icenet_batchhubtest;Username=icenet;Password=icenet";

        /// <summary>
        /// Licenses every feature for five users and never expires (DateTime.MaxValue).
        /// </summary>
        class TestLicense : ILicenseInfo
        {
            public LicenseType LicenseType => LicenseType.Test;
            public int LicensedUsersCount => 5;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => true;
        }

        PostgreSQLDatabaseSetup setup;
        protected string Dir;

        [OneTimeSetUp]
        public void CreateDatabaseAndInstallBatchHub()
        {
            // A GUID in "N" format (32 hex digits, no hyphens) gives each fixture run its own
            // temporary folder for the queue file.
            Dir = Path.Combine(Path.GetTempPath(), "batchhub-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            setup = new PostgreSQLDatabaseSetup(Cs);
            setup.CreateDatabase();
            IDatabaseRepositoryFactory factory = IceNetSdk.GetRepositoryFactory();
            factory.LicenseFilePath = IceNetConfig.Settings.LicensePath;
            // The private static field is looked up by name, so renaming it in RepositoryConnector
            // breaks this setup. The licence goes in under the hash code of the same path string
            // the factory was given just before.
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            cache[factory.LicenseFilePath.GetHashCode()] = new TestLicense();
            var b = new Npgsql.NpgsqlConnectionStringBuilder(Cs);
            Run(0, "database", "installpostgres", "/s:" + b.Host, "/pt:" + b.Port, "/d:" + b.Database, "/u:" + b.Username, "/p:" + b.Password);
            // One queue (a job subtype with its queue config) for each test, so their jobs stay apart.
            string types = "", configs = "";
            foreach (string queue in new[] { "Test.Work", "Test.Deps", "Test.Facade", "Test.Cleanup" })
            {
                types += "<ObjType Name='" + queue + "' DisplayName='" + queue + "' Abstract='false'><Supertypes><ObjTypeRef Name='IceNet.BatchHub.Job'/></Supertypes><Attributes/></ObjType>";
                // A PollingInterval of 00:00:01 makes each queue poll once a second.
                configs += "<Object Name='" + queue + "' Type='IceNet.BatchHub.QueueConfig' Description=''>"
                    + "<Attribute DeclaringType='IceNet.BatchHub.QueueConfig' AttrDefName='PollingInterval'>00:00:01</Attribute>"
                    // Test.Cleanup: Success jobs expire at once, Warning jobs after a day.
                    + (queue != "Test.Cleanup" ? "" : "<Attribute DeclaringType='IceNet.BatchHub.QueueConfig' AttrDefName='RetentionPeriod'>00:00:00</Attribute>"
                        + "<Attribute DeclaringType='IceNet.BatchHub.QueueConfig' AttrDefName='RetentionPeriodWarning'>1.00:00:00</Attribute>")
                    + "</Object>";
            }
            // Package Test depends on IceNet.BatchHub, whose Job and QueueConfig types the model
            // and data refer to. The file must be written before the install below reads it.
            File.WriteAllText(Path.Combine(Dir, "test.icequeue"), "<Queue><Model><Package Name='Test' DisplayName='Test' Version='1.0.0.0'>"
                + "<Dependencies><Dependency PackageRef='IceNet.BatchHub'/></Dependencies><AttrTypes/><ObjTypes>" + types + "</ObjTypes>"
                + "<RelTypes/></Package></Model><Data><Objects>" + configs + "</Objects></Data></Queue>");
            Run(0, "queue", "install", "/f:" + Path.Combine(Dir, "test.icequeue"));
        }

        [OneTimeTearDown]
        public void DropDatabase()
        {
            var b = new Npgsql.NpgsqlConnectionStringBuilder(Cs);
            Run(0, "database", "uninstallpostgres", "/s:" + b.Host, "/pt:" + b.Port, "/d:" + b.Database, "/u:" + b.Username, "/p:" + b.Password);
            // Clears the connector's static caches between the uninstall command and dropping the
            // database.
            RepositoryConnector.ClearCaches();
            setup.DropDatabase();
        }

        /// <summary>Runs icebatch as its Main does (CommandRegistryEx over the tool's assembly); returns the output.</summary>
        protected static string Run(int expectedExitCode, params string[] args)
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // Console.Out is swapped for a StringWriter so the command's output can be returned.
            // The finally block restores it even when ExecuteCommand throws.
            Console.SetOut(output);
            int exitCode;
            try
            {
                var registry = new CommandRegistryEx("icebatch.exe", new[] { typeof(RaltaDor.IceNet.Domain.BatchHub.Command.Program).Assembly });
                exitCode = registry.ExecuteCommand(args);
            }
            finally
            {
                Console.SetOut(console);
            }
            // Logged before the assert, so a failing test still shows the command and its output.
            TestContext.Progress.WriteLine("icebatch " + string.Join(" ", args) + "\n" + output);
            Assert.AreEqual(expectedExitCode, exitCode, string.Join(" ", args) + "\n" + output);
            return output.ToString();
        }

        /// <summary>The job ID that "job create" or "job receive" prints ("... job [ID]").</summary>
        protected static string JobId(string output)
        {
            // Captures the text between "job [" and the next "]", so "Created job [a1b2]" gives
            // "a1b2". Without a match, the assert fails the test.
            var match = System.Text.RegularExpressions.Regex.Match(output, @"job \[([^\]]+)\]");
            Assert.IsTrue(match.Success, "No job ID in:\n" + output);
            return match.Groups[1].Value;
        }
    }
}
