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

namespace MoreTools.Tests
{
    /// <summary>
    /// One PostgreSQL repository for the tools (ICENET_PG_MORETOOLS_CONNECTION, database made by .ci/run) with
    /// the platform installed, the tools' config file through ICE_CONFIG_PATH and the test's own licence handed
    /// in process to the connector's per-key licence cache. The tools run through their own Main, in process.
    /// </summary>
    [SetUpFixture]
    public class MoreToolsSetup
    {
        /// <summary>
        /// Without the variable, a local default is used.
        /// </summary>
        public static readonly string Cs = Environment.GetEnvironmentVariable("ICENET_PG_MORETOOLS_CONNECTION")
            ?? "Host=127.0.0.1;Port=5432;Database=icenet_moretoolstest;Username=icenet;Password=icenet";

        public const string LicensePath = "moretools-tests";

        /// <summary>The test's licence: every feature but the data warehouse unless DataWarehouse is set.</summary>
        public class TestLicense : ILicenseInfo
        {
            public static bool DataWarehouse;
            public LicenseType LicenseType => LicenseType.Test;
            public int LicensedUsersCount => 5;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => featureName != "IceNet.DataWarehouse" || DataWarehouse;
        }

        public static string Dir;
        public static string ConfigPath;
        public static int SmtpPort;
        public static IDatabaseRepository Repository;

        [OneTimeSetUp]
        public void InstallRepository()
        {
            // A new folder per run, so the config, the full-text index and the tools' files are
            // never shared between runs.
            Dir = Path.Combine(Path.GetTempPath(), "moretools-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            // The port is chosen before the config is written, because the config fixes it.
            // SmtpListener later binds the same port.
            SmtpPort = SmtpListener.FreePort();
            ConfigPath = Path.Combine(Dir, "tools.config");
            File.WriteAllText(ConfigPath, "<configuration><ice.net>"
                + "<database service='PostgreSQL' connectionString='" + Cs + "' encrypted='false'/>"
                + "<license path='" + LicensePath + "'/>"
                + "<businessObjects><implementationAssembly assemblyName='RaltaDor.IceNet.Domain'/></businessObjects>"
                + "<components>"
                + "<icenotify><service interval='00:00:01'/><defaultMailSubject>ice.NET notification</defaultMailSubject><landingPageUrlTemplate>http://127.0.0.1/</landingPageUrlTemplate>"
                + "<mailSettings><smtp from='icenet@localhost'><network host='127.0.0.1' port='" + SmtpPort + "'/></smtp></mailSettings></icenotify>"
                + "<fulltext.engine><index basePath='" + Path.Combine(Dir, "fulltext") + "'/><filters><filter extensions='.txt' type='Raw'/></filters></fulltext.engine>"
                + "</components></ice.net></configuration>");
            // Set before the factory below or any tool runs, so that all of them read this file.
            Environment.SetEnvironmentVariable("ICE_CONFIG_PATH", ConfigPath);
            // Drop then create: a database kept by an earlier run (KEEPDB) is replaced by an empty
            // one.
            new PostgreSQLDatabaseSetup(Cs).DropDatabase();
            new PostgreSQLDatabaseSetup(Cs).CreateDatabase();
            IceNetApplication.IceNetUserName = "Administrator";
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            // The connector caches licences by the hash code of the licence path. An entry under
            // this factory's path hands it the test licence, so this must happen before
            // CreateRepository.
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            cache[factory.LicenseFilePath.GetHashCode()] = new TestLicense();
            Repository = factory.CreateRepository();
            var log = new StringBuilder();
            // The install log becomes the failure message.
            Assert.IsTrue(new RaltaDor.IceNet.Domain.Platform.Setup.InstallAction().Install(Repository, log), log.ToString());
        }

        [OneTimeTearDown]
        public void DropRepository()
        {
            RepositoryConnector.ClearCaches();
            // KEEPDB set to any value keeps the database for inspection.
            if (Environment.GetEnvironmentVariable("KEEPDB") == null) new PostgreSQLDatabaseSetup(Cs).DropDatabase();
            Directory.Delete(Dir, true);
        }

        /// <summary>Runs a tool's Main with the arguments; returns its exit code (0 for a void Main), the console output in output.</summary>
        public static int Run(Assembly tool, out string output, params string[] args)
        {
            var sw = new StringWriter();
            TextWriter old = Console.Out, oldError = Console.Error;
            Console.SetOut(sw);
            Console.SetError(sw);
            try
            {
                // A void Main returns null, and `as int?` turns that into 0.
                return tool.EntryPoint.Invoke(null, new object[] { args }) as int? ?? 0;
            }
            finally
            {
                // Restored in finally so that a throwing tool does not leave the console
                // redirected for the next test.
                Console.SetOut(old);
                Console.SetError(oldError);
                output = sw.ToString();
                // The tool's output is echoed into the test log under its arguments.
                TestContext.Out.WriteLine("> " + string.Join(" ", args) + Environment.NewLine + output);
            }
        }
    }
}
