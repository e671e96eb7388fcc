/*
 * Gives each derived fixture one fresh PostgreSQL repository with the platform installed. Setup
 * writes a temporary config file naming the database and the domain implementation assembly,
 * points ICE_CONFIG_PATH at it, creates the database, and puts a test licence into the connector's
 * private static cache under the hash of the factory's licence path. It then opens the repository
 * and runs the install, failing with the install log. Teardown clears the connector's caches and
 * then drops the database.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Sdk;

namespace Domain.Tests
{
    /// <summary>
    /// A fresh PostgreSQL repository (ICENET_PG_DOMAIN_CONNECTION, made by .ci/run) with the platform installed
    /// as 028's `platform install` does it, reached through the SDK's connect path with the test's own licence.
    /// </summary>
    public abstract class DomainTestBase
    {
        /// <summary>
        /// The same string goes into the config file and to the database setup, so both address one
        /// database.
        /// </summary>
        static readonly string Cs = Environment.GetEnvironmentVariable("ICENET_PG_DOMAIN_CONNECTION")
            ?? "Host=127.0.0.1;Port=5432;Database=icenet_domaintest;Username=icenet;Password=icenet";

        /// <summary>The test's own licence, handed in process to the connector's per-key licence cache.</summary>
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
        protected IDatabaseRepository Repository;
        protected StringBuilder InstallLog = new StringBuilder();

        [OneTimeSetUp]
        public void InstallPlatform()
        {
            // The program's config file, as a tool or site has it beside its executable.
            string config = Path.Combine(Path.GetTempPath(), "domain-tests-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(config, "<configuration><ice.net>"
                + "<database service='PostgreSQL' connectionString='" + Cs + "' encrypted='false'/>"
                + "<license path='domain-tests'/>"
                + "<businessObjects><implementationAssembly assemblyName='RaltaDor.IceNet.Domain'/></businessObjects>"
                + "</ice.net></configuration>");
            // Set before the first repository factory of this setup is made; nothing here resets
            // it, so it stays set for the rest of the process.
            Environment.SetEnvironmentVariable("ICE_CONFIG_PATH", config);
            setup = new PostgreSQLDatabaseSetup(Cs);
            setup.CreateDatabase();
            IceNetApplication.IceNetUserName = "Administrator";
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Written before CreateRepository, so the connector finds a licence under this key: a
            // test licence with five users, no expiry and every feature allowed.
            cache[factory.LicenseFilePath.GetHashCode()] = new TestLicense();
            Repository = factory.CreateRepository();
            // The install writes its progress to InstallLog, which becomes the failure message, so
            // a failed install shows where it stopped.
            bool installed = new RaltaDor.IceNet.Domain.Platform.Setup.InstallAction().Install(Repository, InstallLog);
            Assert.IsTrue(installed, InstallLog.ToString());
        }

        [OneTimeTearDown]
        public void DropRepository()
        {
            // The connector's caches are static and outlive this fixture, so they are cleared
            // before the database they were filled from is dropped.
            RepositoryConnector.ClearCaches();
            setup.DropDatabase();
        }
    }
}
