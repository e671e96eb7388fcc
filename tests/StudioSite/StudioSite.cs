using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;

namespace StudioSite.Tests
{
    /// <summary>
    /// Site A as the README starts it (mono WebHost.exe --site &lt;folder&gt; --port &lt;port&gt;), over a fresh PostgreSQL
    /// repository (ICENET_PG_STUDIO_CONNECTION, made by .ci/run) with the platform installed. The site is a copy of
    /// 073's site folder with its bin/ filled from the build, its web.config pointed at the test database, and the
    /// test's own licence handed to the site's repository connector in process (testsite/App_Code).
    /// </summary>
    [SetUpFixture]
    public class StudioSite
    {
        public const string AdminPassword = "Studio-Test-1";
        public const string VaultName = "StudioTestVault";

        public static readonly string ConnectionString = Environment.GetEnvironmentVariable("ICENET_PG_STUDIO_CONNECTION")
            ?? "Host=127.0.0.1;Port=5432;Database=icenet_studiotest;Username=icenet;Password=icenet";

        public static string BaseUrl { get; private set; }
        public static string SiteFolder { get; private set; }
        public static IDatabaseRepository Repository { get; private set; }
        public static string PackageId { get; private set; }
        public static string ChairTypeId { get; private set; }
        public static string ChairsFolderId { get; private set; }

        private class TestLicense : ILicenseInfo
        {
            public LicenseType LicenseType => LicenseType.Test;
            public int LicensedUsersCount => 5;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => true;
        }

        private PostgreSQLDatabaseSetup _setup;
        private Process _host;

        [OneTimeSetUp]
        public void Start()
        {
            // The repository, installed as 028's platform install does it, through the SDK with the test's licence; the
            // tests' App.config names the database through ICENET_PG_STUDIO_CONNECTION.
            Environment.SetEnvironmentVariable("ICENET_PG_STUDIO_CONNECTION", ConnectionString);
            _setup = new PostgreSQLDatabaseSetup(ConnectionString);
            _setup.CreateDatabase();
            IceNetApplication.IceNetUserName = "Administrator";
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            // The connector's licence cache is keyed by the hash code of the licence file path.
            // The entry must be in place before CreateRepository, so the repository sees the test
            // licence.
            LicenseCache()[factory.LicenseFilePath.GetHashCode()] = new TestLicense();
            Repository = factory.CreateRepository();
            var log = new StringBuilder();
            Assert.IsTrue(new RaltaDor.IceNet.Domain.Platform.Setup.InstallAction().Install(Repository, log), log.ToString());
            // The installer creates the Administrator user, so its password can only be set after
            // Install succeeds.
            Repository.ExecuteTransaction(() => Repository.GetUserByName("Administrator").SetPassword(AdminPassword));

            // What the pages and services are to list: a package with an object type, a folder of chairs, a user.
            StudioService service = RepositoryServiceAdapter<StudioService>.Instance(Repository, "Administrator");
            service.PackageCreate("Furniture", "Furniture", "", "1.0", out string packageId);
            PackageId = packageId;
            service.ObjTypeCreate("Furniture.Chair", "Chair", "", false, false, packageId, out ObjTypeInfo chair);
            ChairTypeId = chair.Id;
            service.FolderCreate(Repository.RootFolder.Id, "Chairs", "", out string folderId);
            ChairsFolderId = folderId;
            service.ObjectCreate(folderId, "Red chair", "", chair.Id, out ObjectInfoEx _);
            Repository.ExecuteTransaction(() => Repository.CreateUser("jdoe", "Jane Doe", "", "Jdoe-Test-1"));
            Repository.ExecuteTransaction(() => Repository.CreateVault(VaultName, "Test vault", "", RaltaDor.IceNet.Core.Database.VaultType.DatabaseVault));

            SiteFolder = CopySite();
            _host = StartHost(SiteFolder, out string baseUrl);
            BaseUrl = baseUrl;
        }

        [OneTimeTearDown]
        public void Stop()
        {
            if (_host != null)
            {
                // The host gets 10000 ms (10 s) to exit after its standard input closes, and is
                // killed otherwise.
                _host.StandardInput.Close();
                if (!_host.WaitForExit(10000))
                    _host.Kill();
                _host.Dispose();
            }
            RepositoryConnector.ClearCaches();
            if (_setup != null)
                _setup.DropDatabase();
            if (SiteFolder != null)
                try { Directory.Delete(SiteFolder, true); } catch (IOException) { }
        }

        internal static ConcurrentDictionary<int, ILicenseInfo> LicenseCache()
        {
            // Reads the connector's private static field by reflection. If the field is renamed or
            // removed, GetValue throws on the null FieldInfo.
            return (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        /// <summary>073's site folder with bin/ filled from the build and web.config pointed at the test database; the
        /// test's licence module (testsite/) is added to this copy only.</summary>
        internal static string CopySite(bool withTestLicence = true)
        {
            // Without the licence, neither testsite/ nor the httpModules entry is added, and the
            // site must find a licence of its own.
            return CopySite("site", withTestLicence ? "testsite" : null, new[] { "RaltaDor.IceNet.Studio.Web.UI.dll", "RaltaDor.IceNet.Domain.Web.dll", "RaltaDor.IceNet.Studio.Web.Service.dll",
                "RaltaDor.IceNet.Studio.Web.Api.dll", "RaltaDor.IceNet.Domain.CadViewing.dll", "RaltaDor.IceNet.Domain.Analytics.DataVisualization.dll",
                "RaltaDor.IceNet.Database.PostgreSQL.dll", "System.Web.Http.WebHost.dll" }, true, withTestLicence);
        }

        /// <summary>A site folder copied beside the tests, with bin/ holding the given assemblies and what they
        /// reference.</summary>
        internal static string CopySite(string folder, string testAdditions, string[] assemblies, bool isStudioSite, bool withTestLicence = true)
        {
            string testDir = TestContext.CurrentContext.TestDirectory;
            // Every call gets its own folder; the "N" format gives 32 hex digits with no dashes.
            string site = Path.Combine(Path.GetTempPath(), "icenet-" + folder + "-" + Guid.NewGuid().ToString("N"));
            CopyDirectory(Path.Combine(testDir, folder), site);
            if (testAdditions != null)
                CopyDirectory(Path.Combine(testDir, testAdditions), site);
            string bin = Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            foreach (string root in assemblies)
            {
                foreach (string assembly in ReferenceClosure(Path.Combine(testDir, root)))
                    File.Copy(assembly, Path.Combine(bin, Path.GetFileName(assembly)), true);
            }
            // Sites other than the Studio site keep their web.config as copied.
            if (!isStudioSite)
                return site;

            string webConfig = Path.Combine(site, "web.config");
            var doc = new XmlDocument();
            doc.Load(webConfig);
            ((XmlElement)doc.SelectSingleNode("configuration/ice.net/database")).SetAttribute("connectionString", ConnectionString);
            XmlElement modules = doc.CreateElement("httpModules");
            XmlElement module = doc.CreateElement("add");
            module.SetAttribute("name", "TestLicense");
            module.SetAttribute("type", "TestLicenseModule");
            modules.AppendChild(module);
            // A new httpModules element is added under system.web, even if one is already there.
            // The type name refers to the class in App_Code.
            if (withTestLicence)
                doc.SelectSingleNode("configuration/system.web").AppendChild(modules);
            doc.Save(webConfig);
            return site;
        }

        /// <summary>Starts the WebHost stand-in on a free port.</summary>
        internal static Process StartHost(string site, out string baseUrl)
        {
            string testDir = TestContext.CurrentContext.TestDirectory;
            int port = FreePort();
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(testDir, "WebHost.exe") + "\" --site \"" + site + "\" --port " + port)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            var process = Process.Start(start);
            // This blocks until the host writes its first line. A null means it exited without
            // writing, and its error output is then read to the end for the message.
            string line = process.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("WebHost: serving"))
                throw new InvalidOperationException("WebHost did not start: " + line + " " + process.StandardError.ReadToEnd());
            // From here on, only standard error is read, and each line goes to the test progress
            // output.
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) TestContext.Progress.WriteLine("WebHost: " + e.Data); };
            process.BeginErrorReadLine();
            baseUrl = "http://127.0.0.1:" + port + "/";
            return process;
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free loopback port. It is released again so the host
            // can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void CopyDirectory(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(from))
                CopyDirectory(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        // The assembly and every assembly it references that lies beside it (the site's bin/ content).
        private static IEnumerable<string> ReferenceClosure(string root)
        {
            // Only references present as <name>.dll in the root's own folder are followed; others
            // are skipped. Names are compared case-insensitively and each file is visited once, so
            // reference cycles end.
            string dir = Path.GetDirectoryName(root);
            var found = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var pending = new Stack<string>();
            pending.Push(root);
            while (pending.Count > 0)
            {
                string path = pending.Pop();
                string name = Path.GetFileNameWithoutExtension(path);
                if (found.ContainsKey(name)) continue;
                found[name] = path;
                // LoadFrom loads each assembly into the test process just to read its references.
                foreach (AssemblyName reference in Assembly.LoadFrom(path).GetReferencedAssemblies())
                {
                    string candidate = Path.Combine(dir, reference.Name + ".dll");
                    if (File.Exists(candidate) && !found.ContainsKey(reference.Name))
                        pending.Push(candidate);
                }
            }
            return found.Values;
        }
    }
}
