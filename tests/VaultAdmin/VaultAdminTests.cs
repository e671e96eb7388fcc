using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Test.VaultServer;

namespace VaultAdmin.Tests
{
    /// <summary>
    /// icevaultadm (030) run through its Main in process: the Studio-service commands over a saved Database
    /// connection to a PostgreSQL repository of its own (ICENET_PG_VAULTADM_CONNECTION, database made by .ci/run)
    /// with the test's licence handed to the connector's licence cache; the vault-server commands against the
    /// vault server (035) started as a process with the key pair that genkey made.
    /// </summary>
    [TestFixture]
    public class VaultAdminTests
    {
        /// <summary>
        /// A database separate from the tools tests, so the two fixtures do not share a repository.
        /// </summary>
        static readonly string Cs = Environment.GetEnvironmentVariable("ICENET_PG_VAULTADM_CONNECTION")
            ?? "Host=127.0.0.1;Port=5432;Database=icenet_vaultadmtest;Username=icenet;Password=icenet";
        static readonly Assembly IceVaultAdm = typeof(RaltaDor.IceNet.Domain.VaultServer.AdminTool.Program).Assembly;

        class TestLicense : ILicenseInfo
        {
            public LicenseType LicenseType => LicenseType.Test;
            public int LicensedUsersCount => 5;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => true;
        }

        string dir, key, vaultDir;
        VaultServerProcess server;
        IDatabaseRepository repository;
        IFile pump;

        /// <summary>
        /// The same capture as in the tools tests: Console.Out is swapped, restored in finally, and
        /// output is set even when Main throws.
        /// </summary>
        static int Run(out string output, params string[] args)
        {
            var sw = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(sw);
            try
            {
                return (int)IceVaultAdm.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(old);
                output = sw.ToString();
                TestContext.Out.WriteLine("> " + string.Join(" ", args) + Environment.NewLine + output);
            }
        }

        /// <summary>
        /// Vault files lie two levels deep by uuid prefix: uuid "ab12cd…" is stored at
        /// root/ab/ab12/ab12cd…. A uuid shorter than four characters throws here.
        /// </summary>
        static string StoredPath(string root, string uuid) => Path.Combine(root, uuid.Substring(0, 2), uuid.Substring(0, 4), uuid);

        [OneTimeSetUp]
        public void Start()
        {
            dir = Path.Combine(Path.GetTempPath(), "vaultadm-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // the saved connections (/s:<name>) live under the user's local application data
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            string config = Path.Combine(dir, "icevaultadm.config");
            // The connection string goes unescaped into a single-quoted attribute, so it must hold
            // no ' or &.
            File.WriteAllText(config, "<configuration><ice.net><database service='PostgreSQL' connectionString='" + Cs + "' encrypted='false'/>"
                + "<license path='vaultadm-tests'/><businessObjects><implementationAssembly assemblyName='RaltaDor.IceNet.Domain'/></businessObjects></ice.net></configuration>");
            Environment.SetEnvironmentVariable("ICE_CONFIG_PATH", config);
            // Drop then create gives an empty database each run; the platform is installed in
            // process below.
            new PostgreSQLDatabaseSetup(Cs).DropDatabase();
            new PostgreSQLDatabaseSetup(Cs).CreateDatabase();
            // The user name is set before the factory is made from it.
            IceNetApplication.IceNetUserName = "Administrator";
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Two entries, one for the test's own factory path and one for icevaultadm's builtin
            // path; their hashes match only lookups in this process.
            cache[factory.LicenseFilePath.GetHashCode()] = new TestLicense();
            cache["builtinlicense://RaltaDor.IceNet.Domain.VaultServer.AdminTool.license.xml,icevaultadm".GetHashCode()] = new TestLicense();
            repository = factory.CreateRepository();
            var log = new StringBuilder();
            // The install log becomes the assertion message if the install fails.
            Assert.IsTrue(new RaltaDor.IceNet.Domain.Platform.Setup.InstallAction().Install(repository, log), log.ToString());

            // genkey: the application server's private key for the tickets, the vault server's public key to check them
            Assert.AreEqual(0, Run(out string o, "genkey", "/v:IceVault", "/o:" + dir), o);
            // genkey names its files after the /v: vault name.
            key = Path.Combine(dir, "IceVault_AppServer.rsa");
            string publicKey = Path.Combine(dir, "IceVault_VaultServer.rsapub");
            // Both vaults check tickets against the same public key, so the one private key signs
            // tickets for either.
            server = new VaultServerProcess("<vaults><vault name='IceVault' basePath='icevault' publicKeyFile='" + publicKey + "'/>"
                + "<vault name='CryptoVault' basePath='crypto' publicKeyFile='" + publicKey + "'/></vaults>");
            vaultDir = Path.Combine(server.Dir, "icevault");

            // the repository's file vault on that server (059's IceNetVaultProtocol) and a file whose content lies there
            repository.ExecuteTransaction(() =>
            {
                IVault vault = repository.CreateVault("IceVault", "IceVault", "", VaultType.FileVault);
                vault.SetParameter("ProtocolFactory", "RaltaDor.IceNet.Domain.VaultServer.IceNetVaultProtocolFactory,RaltaDor.IceNet.Domain");
                vault.SetParameter("BaseUrl", server.Url + "/icevault");
                // PrivateKey holds the key file's text, not its path.
                vault.SetParameter("PrivateKey", File.ReadAllText(key));
                pump = repository.GetObjTypeByName("Core.File").Create<IFile>(repository.GetRootFolder(), "pump.txt", "");
                pump.WriteContent(true, "", "IceVault", "pump.txt", Encoding.ASCII.GetBytes("The centrifugal pump moves water."));
            });
            // After the transaction, the content must lie on the server's disk in the stored
            // layout under the IceVault base path.
            Assert.IsTrue(File.Exists(StoredPath(vaultDir, pump.ContentUuid)));
            // Added last; every database test runs through the saved connection vaulttest.
            Assert.AreEqual(0, Run(out o, "addservice", "/n:vaulttest", "/c:DatabaseService", "/dbs:PostgreSQL", "/dbc:" + Cs), o);
        }

        [OneTimeTearDown]
        public void Stop()
        {
            // The server may be null if Start failed before it was made.
            server?.Dispose();
            RepositoryConnector.ClearCaches();
            // KEEPDB set to any value keeps the database after the run.
            if (Environment.GetEnvironmentVariable("KEEPDB") == null) new PostgreSQLDatabaseSetup(Cs).DropDatabase();
            Directory.Delete(dir, true);
        }

        [Test]
        public void Services_ListsTheSavedConnection()
        {
            Assert.AreEqual(0, Run(out string o, "services"));
            StringAssert.IsMatch(@"vaulttest\s+\w+\s+PostgreSQL", o);
        }

        [Test]
        public void Vaults_ListsTheRepositorysVaultsWithTheirTypes()
        {
            Assert.AreEqual(0, Run(out string o, "vaults", "/s:vaulttest"));
            // System.Database comes with the platform install.
            StringAssert.IsMatch(@"System\.Database\s+DatabaseVault", o);
            StringAssert.IsMatch(@"IceVault\s+FileVault", o);
        }

        [Test]
        public void Files_WritesEachContentOfTheVaultToTheList()
        {
            string list = Path.Combine(dir, "files.csv");
            Assert.AreEqual(0, Run(out string o, "files", "/s:vaulttest", "/v:IceVault", "/o:" + list), o);
            // The uuid followed by a comma is the first column of the content's row.
            StringAssert.Contains(pump.ContentUuid + ",", File.ReadAllText(list));
        }

        [Test]
        public void Inventory_FindsTheVaultFileAndReportsItMissingElsewhere()
        {
            // Against the vault's own directory the content is found; against an empty root the
            // same content is reported missing, with a usage line naming pump.txt.
            Assert.AreEqual(0, Run(out string o, "inventory", "/s:vaulttest", "/v:IceVault", "/r:" + vaultDir, "/vh", "/a"), o);
            StringAssert.Contains(pump.ContentUuid + " -- Ok.", o);
            string empty = Path.Combine(dir, "empty");
            Directory.CreateDirectory(empty);
            Assert.AreEqual(0, Run(out o, "inventory", "/s:vaulttest", "/v:IceVault", "/r:" + empty), o);
            StringAssert.Contains(pump.ContentUuid + " -- File missing.", o);
            StringAssert.IsMatch(@"Usage: .*pump\.txt", o);
        }

        [Test]
        public void Hash_AddsTheMissingHashFromTheVaultFile()
        {
            byte[] content = Encoding.ASCII.GetBytes("A ball valve stops the flow.");
            FileContent record = default(FileContent);
            // The record is created with an empty hash, and its file is written by hand at the
            // stored path, so only the hash is missing.
            repository.ExecuteTransaction(() => record = repository.GetVaultByName("IceVault").CreateFileContent(content.Length, ""));
            string path = StoredPath(vaultDir, record.Uuid);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, content);

            Assert.AreEqual(0, Run(out string o, "hash", "/s:vaulttest", "/v:IceVault", "/r:" + vaultDir), o);
            StringAssert.Contains(record.Uuid + " -- Hash missing.", o);
            Assert.AreEqual(FileUtils.CalculateHash(content), repository.GetFileContentByUuid(record.Uuid).Hash);
        }

        [Test]
        public void Orphans_DeletesAnUnreferencedContentRecord()
        {
            FileContent record = default(FileContent);
            // Three bytes with the hash of three zero bytes, in the database vault, and no file
            // refers to the record.
            repository.ExecuteTransaction(() => record = repository.GetVaultByName("System.Database").CreateFileContent(3, FileUtils.CalculateHash(new byte[3])));
            Assert.AreEqual(0, Run(out string o, "orphans", "/s:vaulttest", "/v:System.Database", "/t:0", "/d"), o);
            StringAssert.IsMatch(record.Uuid + " -- .*deleted", o);
            Assert.IsFalse(repository.TryGetFileContentByUuid(record.Uuid, out _));
        }

        [Test]
        public void Tidy_MovesAnUnreferencedVaultFileAway()
        {
            // The "N" format gives 32 hex characters, enough for StoredPath.
            string stray = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.GetDirectoryName(StoredPath(vaultDir, stray)));
            File.WriteAllText(StoredPath(vaultDir, stray), "left behind");
            string moved = Path.Combine(dir, "moved");

            Assert.AreEqual(0, Run(out string o, "tidy", "/s:vaulttest", "/v:IceVault", "/r:" + vaultDir, "/m:" + moved, "/f"), o);
            StringAssert.Contains(stray + " -- Moved.", o);
            // The moved file keeps the same two-level layout under the move root.
            Assert.IsTrue(File.Exists(StoredPath(moved, stray)));
            Assert.IsTrue(File.Exists(StoredPath(vaultDir, pump.ContentUuid)), "a referenced file stays");
        }

        [Test]
        public void Tidy_WithoutForceAndMoveRoot_ReportsAnUnreferencedFileAndLeavesIt()
        {
            string stray = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.GetDirectoryName(StoredPath(vaultDir, stray)));
            // Without /f and /m this is a dry run; the stray file stays in the vault directory for
            // the later tests.
            File.WriteAllText(StoredPath(vaultDir, stray), "left for the dry run");

            Assert.AreEqual(0, Run(out string o, "tidy", "/s:vaulttest", "/v:IceVault", "/r:" + vaultDir), o);
            StringAssert.Contains(stray + " -- Unreferenced file", o);
            Assert.IsTrue(File.Exists(StoredPath(vaultDir, stray)));
        }

        [Test]
        public void Sync_PullsAContentMissingAtADistributedLocation()
        {
            // a second vault server whose vault replicates from the first one
            using (var second = new VaultServerProcess("<vaults><vault name='IceVault' basePath='icevault' publicKeyFile='" + Path.Combine(dir, "IceVault_VaultServer.rsapub") + "'>"
                + "<distribution location='second'><replicationSource baseUrl='" + server.Url + "/icevault'/></distribution></vault></vaults>"))
            {
                string secondDir = Path.Combine(second.Dir, "icevault");
                Assert.AreEqual(0, Run(out string o, "sync", "/s:vaulttest", "/v:IceVault", "/r:" + secondDir, "/url:" + second.Url + "/icevault", "/key:" + key), o);
                StringAssert.Contains(pump.ContentUuid + " -- Replicated.", o);
                // Replication completes on its own schedule, so the file is polled for up to 5000
                // ms every 100 ms.
                Assert.That(() => File.Exists(StoredPath(secondDir, pump.ContentUuid)), Is.True.After(5000, 100));
            }
        }

        [Test]
        public void VaultServerCommands_CreateContentAndReadItWholeInPartBySizeAndThroughABuiltUrl()
        {
            string uuid = Guid.NewGuid().ToString("N");
            // 2500 bytes of i*7 cut to a byte; for example i = 37 gives 259, stored as 3.
            byte[] data = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();
            string source = Path.Combine(dir, "source.bin"), copy = Path.Combine(dir, "copy.bin"), part = Path.Combine(dir, "part.bin");
            File.WriteAllBytes(source, data);
            // The options shared by every vault-server command; the same uuid lets the reads
            // address the content created below.
            string[] vault = { "/v:IceVault", "/url:" + server.Url + "/icevault", "/key:" + key, "/uuid:" + uuid };

            // 1 KB per request: one create and two appends
            Assert.AreEqual(0, Run(out string o, new[] { "createcontent", "/fn:" + source, "/mrs:1" }.Concat(vault).ToArray()));
            // 2,500 bytes at 1 KB per request: 1024 + 1024 + 452.
            StringAssert.Contains("transferred 2,500 bytes", o);
            // The exit codes of the reads are not checked; the byte comparisons are what assert.
            Run(out o, new[] { "getcontentsize" }.Concat(vault).ToArray());
            StringAssert.Contains("Size [UUID=" + uuid + "]: 2,500 bytes", o);
            Run(out o, new[] { "readcontent", "/fn:" + copy }.Concat(vault).ToArray());
            CollectionAssert.AreEqual(data, File.ReadAllBytes(copy), o);
            // Offset 1000 and size 10 give bytes 1000 to 1009.
            Run(out o, new[] { "readcontentpart", "/fn:" + part, "/of:1000", "/sz:10" }.Concat(vault).ToArray());
            CollectionAssert.AreEqual(data.Skip(1000).Take(10), File.ReadAllBytes(part), o);
            Run(out o, new[] { "buildurl", "/cmd:read" }.Concat(vault).ToArray());
            // The URL is the last line; the outer Trim drops the final newline and the inner one a
            // trailing \r.
            string url = o.Trim().Split('\n').Last().Trim();
            CollectionAssert.AreEqual(data, VaultServerProcess.Http.GetByteArrayAsync(url).GetAwaiter().GetResult());
        }

        [Test]
        public void Encrypt_WritesFilesTheCryptoVaultDecryptsWithTheirKey()
        {
            string uuid = Guid.NewGuid().ToString("N"), hexKey = "00112233445566778899aabbccddeeff";
            string plainRoot = Path.Combine(dir, "plain");
            Directory.CreateDirectory(Path.GetDirectoryName(StoredPath(plainRoot, uuid)));
            File.WriteAllText(StoredPath(plainRoot, uuid), "Counter mode keeps the length of the file.");
            // The key list holds one uuid:key line per content.
            File.WriteAllText(Path.Combine(dir, "keys.txt"), uuid + ":" + hexKey + Environment.NewLine);

            Assert.AreEqual(0, Run(out string o, "encrypt", "/klf:" + Path.Combine(dir, "keys.txt"), "/r:" + plainRoot, "/t:" + Path.Combine(server.Dir, "crypto")), o);
            string stored = StoredPath(Path.Combine(server.Dir, "crypto"), uuid);
            // The stored bytes must differ from the plain ones, though counter mode keeps the
            // length.
            CollectionAssert.AreNotEqual(File.ReadAllBytes(StoredPath(plainRoot, uuid)), File.ReadAllBytes(stored));
            // the crypto vault server decrypts with the key of the request (its tickets are signed over SHA-1)
            string ticket = VaultServerProcess.Ticket("CryptoVault", uuid, "r", SecurityUtils.RsaSigningHash.Sha1, File.ReadAllText(key));
            // The key travels as a query parameter of the read URL.
            string read = server.CommandUrl("/cryptovault", "read", "CryptoVault", uuid, ticket) + "&key=" + hexKey;
            Assert.AreEqual("Counter mode keeps the length of the file.", VaultServerProcess.Http.GetStringAsync(read).GetAwaiter().GetResult());
            // so does icevaultadm's readpart URL with the key (/ck)
            string part = Path.Combine(dir, "cryptopart.txt");
            // Offset 8 skips "Counter " (eight characters), and size 4 leaves "mode".
            Run(out o, "readcontentpart", "/v:CryptoVault", "/url:" + server.Url + "/cryptovault", "/key:" + key, "/uuid:" + uuid, "/ck:" + hexKey, "/fn:" + part, "/of:8", "/sz:4");
            StringAssert.Contains("transferred 4 bytes", o);
            Assert.AreEqual("mode", File.ReadAllText(part));
        }

        [Test]
        public void Mistake_AVaultServerCommandThatFailsEndsWithANonZeroExitCode()
        {
            // a content the vault server does not hold
            string uuid = Guid.NewGuid().ToString("N");
            Assert.AreNotEqual(0, Run(out string o, "getcontentsize", "/v:IceVault", "/url:" + server.Url + "/icevault", "/key:" + key, "/uuid:" + uuid));
            // The failure is reported in the output under VaultProtocolException as well as in the
            // exit code.
            StringAssert.Contains("VaultProtocolException", o);
        }

        [Test]
        public void Mistake_AnUnknownConnectionIsReported()
        {
            // An unknown connection ends with exactly -1, not just any non-zero code.
            Assert.AreEqual(-1, Run(out string o, "vaults", "/s:nosuch"));
            StringAssert.Contains("Connection [nosuch] not found", o);
        }
    }
}
