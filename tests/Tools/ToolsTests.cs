/*
 * Runs the three command-line tools IceInstCmd, IceAdm and IcePy in this process, through their
 * entry points, against a PostgreSQL repository that the one-time setup creates, and checks their
 * exit codes and console output. Run swaps Console.Out for a buffer around each call, and Db
 * supplies the connection options for commands that reach the database directly. HandLicences puts
 * a test licence into the connector's static licence cache. NewProcess empties the static caches
 * so a tool starts as if in a fresh process. Setup must run first: it writes the config, installs
 * the database and platform, saves the "tooltest" connection and imports the model that the tests
 * use by name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Npgsql;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Sdk;

namespace Tools.Tests
{
    /// <summary>
    /// The three tools run through their own Main (the command registry or parser as they start it), in process,
    /// on a PostgreSQL repository (ICENET_PG_TOOLS_CONNECTION, made by .ci/run) that iceinstcmd installs first.
    /// The test's own licence is handed to the connector's per-key licence cache for the tools' licence keys.
    /// </summary>
    [TestFixture]
    public partial class ToolsTests
    {
        /// <summary>
        /// Read once per run; the environment variable wins, otherwise a local default is used. Its
        /// parts feed Db and its full string feeds the config file, the saved connection and
        /// OpenRepository, so all of them reach the same database.
        /// </summary>
        static readonly NpgsqlConnectionStringBuilder Cs = new NpgsqlConnectionStringBuilder(
            Environment.GetEnvironmentVariable("ICENET_PG_TOOLS_CONNECTION")
            ?? "Host=127.0.0.1;Port=5432;Database=icenet_tooltest;Username=icenet;Password=icenet");

        /// <summary>
        /// Each tool's assembly is found through one of its own types, so Run can call that
        /// assembly's EntryPoint without starting a process.
        /// </summary>
        static readonly Assembly IceInstCmd = typeof(RaltaDor.IceNet.Tools.InstallCmd.PlatformSubject).Assembly;
        static readonly Assembly IceAdm = typeof(RaltaDor.IceNet.Tools.AdminCmd.FolderSubject).Assembly;
        static readonly Assembly IcePy = typeof(RaltaDor.IceNet.Tools.IcePy.BusinessObjectsAssemblyLoader).Assembly;

        /// <summary>
        /// A licence of type Test with a far expiry date that reports every feature as licensed.
        /// HandLicences and OpenRepository rely on it.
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

        /// <summary>
        /// A fresh temporary directory per fixture. It holds the config, the saved connections and
        /// the files the tests write, and teardown deletes it.
        /// </summary>
        string dir;

        /// <summary>Runs a tool's Main with the arguments; returns its exit code, the console output in output.</summary>
        static int Run(Assembly tool, out string output, params string[] args)
        {
            // Output is captured by swapping the process-wide Console.Out, so two Run calls must
            // not overlap.
            var sw = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(sw);
            try
            {
                // Main takes one string[] argument, so the array is wrapped as the single element
                // of the invoke arguments. The result is cast as the exit code, which some
                // commands use for a value: folder create returns the new id.
                return (int)tool.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                // This happens in finally, so the console is restored and output is set even when
                // Main throws; reflection wraps that exception in a TargetInvocationException.
                Console.SetOut(old);
                output = sw.ToString();
                // Each command and its output are echoed to the test log, so a failed assertion
                // can be read with the full tool output.
                TestContext.Out.WriteLine("> " + string.Join(" ", args) + Environment.NewLine + output);
            }
        }

        /// <summary>
        /// These options connect straight to the server and database in Cs; callers append them
        /// after the command words, e.g. "database installpostgres /s:host /pt:port …".
        /// </summary>
        string[] Db => new[] { "/s:" + Cs.Host, "/pt:" + Cs.Port, "/d:" + Cs.Database, "/u:" + Cs.Username, "/p:" + Cs.Password, "/nologo" };

        static void HandLicences()
        {
            // The private static field is read by reflection. It is the same dictionary the tools'
            // connector uses in this process, so an entry set here is visible to every in-process
            // tool run.
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (string key in new[] { "InstallCmd.license.xml,iceinstcmd", "AdminCmd.license.xml,iceadm", "IcePy.license.xml,icepy" })
            {
                cache[("builtinlicense://RaltaDor.IceNet.Tools." + key).GetHashCode()] = new TestLicense();
            }
        }

        /// <summary>The connector's caches (mode, model) and the domain's compiled queries emptied, as in a new process of the tool.</summary>
        static void NewProcess()
        {
            // After the connector's caches are cleared, the licences are handed again, so they are
            // present whether or not ClearCaches empties that cache too.
            RepositoryConnector.ClearCaches();
            HandLicences();
            // Types with open generic parameters are skipped because a static field of an open
            // generic type cannot be set. Every other non-public static ICompiledQuery field in
            // the domain assembly is found.
            foreach (FieldInfo f in typeof(RaltaDor.IceNet.Domain.UnitOfMeasure.UnitOfMeasureUtils).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic)).Where(f => f.FieldType == typeof(ICompiledQuery)))
            {
                // Setting the field to null drops the compiled query, so it is built again against
                // the repository's current mode.
                f.SetValue(null, null);
            }
        }

        [OneTimeSetUp]
        public void InstallRepository()
        {
            // A GUID in the name keeps parallel or leftover runs from sharing a directory.
            dir = Path.Combine(Path.GetTempPath(), "tools-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The saved connections (/s:<name>) live under the user's local application data.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            // The config names the PostgreSQL service and the domain assembly for business
            // objects, and stores the connection string unencrypted so the tools can use it as
            // written.
            string config = Path.Combine(dir, "tools.config");
            File.WriteAllText(config, "<configuration><ice.net><database service='PostgreSQL' connectionString='"
                + Cs.ConnectionString + "' encrypted='false'/>"
                + "<businessObjects><implementationAssembly assemblyName='RaltaDor.IceNet.Domain'/></businessObjects></ice.net></configuration>");
            Environment.SetEnvironmentVariable("ICE_CONFIG_PATH", config);
            // Licences must be in the cache before the first tool run, because the install
            // commands below already connect.
            HandLicences();
            // Dropping first removes a database left by an earlier run that did not tear down, so
            // "Creating database" can be asserted.
            new PostgreSQLDatabaseSetup(Cs.ConnectionString).DropDatabase();

            // The order matters: the database must exist before the platform is installed into it,
            // and the platform must exist before the connection and the model import can use it.
            // Each output is passed as the assertion message.
            Assert.AreEqual(0, Run(IceInstCmd, out string o1, new[] { "database", "installpostgres" }.Concat(Db).ToArray()), o1);
            StringAssert.Contains("Creating database", o1);
            Assert.AreEqual(0, Run(IceInstCmd, out string o2, new[] { "platform", "installpostgres" }.Concat(Db).ToArray()), o2);
            // This saves the connection "tooltest" under XDG_DATA_HOME. Every later /s:tooltest
            // call resolves through it.
            Assert.AreEqual(0, Run(IceAdm, out string o3, "connection", "add", "/n:tooltest", "/dbs:PostgreSQL", "/dbc:" + Cs.ConnectionString), o3);
            // the small model of the tests: parts that use parts
            string model = Path.Combine(TestContext.CurrentContext.TestDirectory, "Data", "test.icemodel");
            // The imported model supplies Test.Part, Test.Uses and the Material attribute that the
            // tests look up by name.
            Assert.AreEqual(0, Run(IceAdm, out string o4, "model", "import", "/s:tooltest", "/f:" + model), o4);
        }

        /// <summary>A repository of the test's own, to look up the ids the commands take.</summary>
        static IDatabaseRepository OpenRepository()
        {
            IDatabaseRepositoryFactory factory = IceNetSdk.GetRepositoryFactory();
            factory.DatabaseService = "PostgreSQL";
            factory.DatabaseConnectionString = Cs.ConnectionString;
            // The repository opens with IceAdm's licence path, which HandLicences has already
            // keyed to the test licence.
            factory.LicenseFilePath = "builtinlicense://RaltaDor.IceNet.Tools.AdminCmd.license.xml,iceadm";
            factory.UserName = "Administrator";
            return factory.CreateRepository();
        }

        [Test]
        public void IceInstCmd_CustomActionInstallsAFeature()
        {
            string[] args = { "customaction", "installpostgres", "/c:RaltaDor.IceNet.Domain.Folders.Setup.InstallAction, RaltaDor.IceNet.Domain" };
            Assert.AreEqual(0, Run(IceInstCmd, out string o, args.Concat(Db).ToArray()), o);
            // A fresh repository reads the package back, so the check does not depend on the
            // tool's own output.
            Assert.AreEqual("IceNet.Folders", OpenRepository().GetPackageByName("IceNet.Folders").Name);
        }

        [Test]
        public void IceAdm_BuildsModelObjectsAndRelation_ExportsAndReimportsModel()
        {
            // folder create returns the new folder's id as its exit code
            int folderId = Run(IceAdm, out string o, "folder", "create", "/s:tooltest", "/pid:0", "/n:Parts");
            // The exit code is not asserted as 0 here because it carries the folder id; the
            // message confirms success instead.
            StringAssert.Contains("Folder [ID=" + folderId + "] created.", o);
            IDatabaseRepository repository = OpenRepository();
            string partType = repository.GetObjTypeByName("Test.Part").Id;
            string usesType = repository.GetRelTypeByName("Test.Uses").Id;
            foreach (string name in new[] { "Wheel", "Axle" })
            {
                Assert.AreEqual(0, Run(IceAdm, out o, "object", "create", "/s:tooltest", "/fid:" + folderId, "/otid:" + partType, "/n:" + name), o);
            }
            Assert.AreEqual(0, Run(IceAdm, out o, "folder", "listobjects", "/s:tooltest", "/fid:" + folderId), o);
            StringAssert.Contains("2 object(s).", o);
            // Each listobjects line starts with the id, then the type and name. Multiline mode
            // lets ^ match each line, and group 1 takes the id.
            string wheel = Regex.Match(o, @"^(\d+)\s+Part\s+Wheel", RegexOptions.Multiline).Groups[1].Value;
            string axle = Regex.Match(o, @"^(\d+)\s+Part\s+Axle", RegexOptions.Multiline).Groups[1].Value;
            Assert.AreEqual(0, Run(IceAdm, out o, "object", "setattr", "/s:tooltest", "/oid:" + wheel, "/name:Material", "/value:Steel"), o);
            Assert.AreEqual(0, Run(IceAdm, out o, "relation", "create", "/s:tooltest", "/foid:" + wheel, "/soid:" + axle, "/rtid:" + usesType), o);
            Assert.AreEqual(0, Run(IceAdm, out o, "object", "listrelations", "/s:tooltest", "/oid:" + wheel, "/d:forward"), o);
            StringAssert.Contains("Axle", o);
            // A new repository confirms that setattr was stored, not just printed.
            Assert.AreEqual("Steel", OpenRepository().GetObject(wheel).GetAttrValue("Test.Part", "Material"));

            string export = Path.Combine(dir, "export.icemodel");
            Assert.AreEqual(0, Run(IceAdm, out o, "model", "export", "/s:tooltest", "/f:" + export, "/p:Test"), o);
            StringAssert.Contains("Test.Uses", File.ReadAllText(export));
            // Re-importing the exported package into the same repository must also succeed.
            Assert.AreEqual(0, Run(IceAdm, out o, "model", "import", "/s:tooltest", "/f:" + export), o);
        }

        [Test]
        public void IceAdm_ObjectGetType_PrintsTheObjectsTypeAndItsSupertypes()
        {
            int folderId = Run(IceAdm, out string o, "folder", "create", "/s:tooltest", "/pid:0", "/n:Typed");
            IDatabaseRepository repository = OpenRepository();
            string obj = null;
            // The object is created directly through the repository; the lambda assigns obj so
            // that its id is available after the transaction.
            repository.ExecuteTransaction(() => obj = repository.GetObjTypeByName("Test.Part").CreateObject(repository.GetFolder(folderId.ToString()), "Typed part", "").Id);
            Assert.AreEqual(0, Run(IceAdm, out o, "object", "gettype", "/s:tooltest", "/oid:" + obj), o);
            StringAssert.Contains("Type name: Test.Part", o);
            StringAssert.Contains("Type name: Core.Object", o);
            // an object id that does not exist
            Assert.AreNotEqual(0, Run(IceAdm, out o, "object", "gettype", "/s:tooltest", "/oid:999999"));
            // An unknown id gives a non-zero exit and the message with the id, not an exception
            // from Run.
            StringAssert.Contains("E_ObjectIdNotFound_1 999999", o);
        }

        [Test]
        public void IceAdm_UomValidateInRuntimeMode()
        {
            // Runtime mode builds the model cache with every relationship type's attribute definitions in one call.
            string[] uom = { "customaction", "installpostgres", "/c:RaltaDor.IceNet.Domain.UnitOfMeasure.Setup.InstallAction, RaltaDor.IceNet.Domain" };
            Assert.AreEqual(0, Run(IceInstCmd, out string o, uom.Concat(Db).ToArray()), o);
            // The mode is changed in the repository. NewProcess below makes the tools rebuild
            // their cached mode and model as a new process would.
            Assert.AreEqual(0, Run(IceAdm, out o, "repository", "setmode", "/s:tooltest", "/m:Runtime"), o);
            try
            {
                NewProcess();
                // relationships of a type the SQL bridge does not configure read as plain ones
                string units = Path.Combine(TestContext.CurrentContext.TestDirectory, "Data", "CustomUnits.icedata");
                Assert.AreEqual(0, Run(IceAdm, out o, "uom", "import", "/s:tooltest", "/f:" + units), o);
                Assert.Contains("pc (Piece)", OpenRepository().GetFolderByKey("Config.IceNet.UnitOfMeasure").GetObjects().Select(u => u.Name).ToArray());
                Assert.AreEqual(0, Run(IceAdm, out o, "uom", "validate", "/s:tooltest"), o);
                StringAssert.DoesNotContain("ICE-", o);
            }
            finally
            {
                // Design mode is restored, and the caches are reset again, even on failure,
                // because the other tests share this repository.
                Run(IceAdm, out o, "repository", "setmode", "/s:tooltest", "/m:Design");
                NewProcess();
            }
        }

        [Test]
        public void IceAdm_DprAnalyze_ReportsTableAttributesWhenThatFindingIsIncluded()
        {
            int folderId = Run(IceAdm, out string o, "folder", "create", "/s:tooltest", "/pid:0", "/n:Supplied");
            IDatabaseRepository repository = OpenRepository();
            repository.ExecuteTransaction(() =>
            {
                IObject part = repository.GetObjTypeByName("Test.Part").CreateObject(repository.GetFolder(folderId.ToString()), "Supplied part", "");
                AttrValue[] row = part.GetTableAttrTemplateRow();
                row[0].Value = "Administrator";
                // The value counts only when it is marked as assigned, so both are set on the
                // template row's first column before the row is stored.
                row[0].IsValueAssigned = true;
                part.SetTableAttrValues(new List<AttrValue[]> { row });
            });
            Assert.AreEqual(0, Run(IceAdm, out o, "dpr", "analyze", "/s:tooltest", "/au:Administrator", "/ot:Test.Part", "/if:TableAttributes"), o);
            // \W+ allows any spacing or separators between the part name, the user and the finding
            // in the report row.
            StringAssert.IsMatch(@"Supplied part\W+Administrator\W+TableAttributes", o);
        }

        [Test]
        public void IcePy_RunsScriptWithRepository()
        {
            int folderId = Run(IceAdm, out string o, "folder", "create", "/s:tooltest", "/pid:0", "/n:Scripts");
            string script = Path.Combine(dir, "create.py");
            // The script reads folderId, which the /param option below defines; it creates the
            // object inside a transaction and prints its name.
            File.WriteAllText(script, "f = Repository.GetFolder(folderId)\n"
                + "Repository.ExecuteTransaction(lambda: print(Repository.GetObjTypeByName('Test.Part').CreateObject(f, 'PyPart', '').Name))\n");
            Assert.AreEqual(0, Run(IcePy, out o, "/s:tooltest", "/param:folderId=" + folderId, script), o);
            // Only the listing output is checked, which shows that the script's object was
            // committed.
            Run(IceAdm, out o, "folder", "listobjects", "/s:tooltest", "/fid:" + folderId);
            StringAssert.Contains("PyPart", o);
        }

        [Test]
        public void IceAdm_VPacCreateThenExtract_GivesFileBack()
        {
            Directory.CreateDirectory(Path.Combine(dir, "in", "sub"));
            File.WriteAllText(Path.Combine(dir, "in", "sub", "b.txt"), "vpac item");
            string vpac = Path.Combine(dir, "x.vpac"), back = Path.Combine(dir, "b.out");
            // The vpac commands take no connection, so they work on files only.
            Assert.AreEqual(0, Run(IceAdm, out string o, "vpac", "create", "/o:" + vpac, "/i:" + Path.Combine(dir, "in")), o);
            // The entry is named by its path relative to the packed directory, written with a
            // forward slash.
            Assert.AreEqual(0, Run(IceAdm, out o, "vpac", "extract", "/i:" + vpac, "/n:sub/b.txt", "/o:" + back), o);
            Assert.AreEqual("vpac item", File.ReadAllText(back));
        }

        [Test]
        public void IceAdm_VaultList_PrintsVaultTypes()
        {
            IDatabaseRepository repository = OpenRepository();
            repository.ExecuteTransaction(() =>
            {
                repository.CreateVault("ListFiles", "List files", "", VaultType.FileVault);
                repository.CreateVault("ListCrypto", "List crypto", "", VaultType.CryptoVault);
            });
            Assert.AreEqual(0, Run(IceAdm, out string o, "vault", "list", "/s:tooltest"), o);
            // \s after the type keeps a longer type name from matching.
            StringAssert.IsMatch(@"ListFiles\s+FileVault\s", o);
            StringAssert.IsMatch(@"ListCrypto\s+CryptoVault\s", o);
        }

        [Test]
        public void IceAdm_ConnectionAddThenList()
        {
            // A second saved connection is added beside "tooltest"; the list must show its name,
            // kind and service.
            Assert.AreEqual(0, Run(IceAdm, out string o, "connection", "add", "/n:second", "/dbs:PostgreSQL", "/dbc:Host=127.0.0.1;Database=other"), o);
            Assert.AreEqual(0, Run(IceAdm, out o, "connection", "list"), o);
            StringAssert.IsMatch(@"second\s+Database\s+PostgreSQL", o);
        }

        [Test]
        public void IceInstCmd_XmlSetAttrThenGetAttr()
        {
            string file = Path.Combine(dir, "web.config");
            File.WriteAllText(file, "<configuration><appSettings><add key='a' value='1'/></appSettings></configuration>");
            // The attribute is located by XPath on the key, then read back by a separate run.
            Assert.AreEqual(0, Run(IceInstCmd, out string o, "xml", "setattr", "/f:" + file, "/x:/configuration/appSettings/add[@key='a']", "/a:value", "/v:42", "/nologo"), o);
            Assert.AreEqual(0, Run(IceInstCmd, out o, "xml", "getattr", "/f:" + file, "/x:/configuration/appSettings/add[@key='a']", "/a:value", "/nologo"), o);
            StringAssert.Contains("42", o);
        }

        [Test]
        public void IceInstCmd_ConfigPostgresEncrypted_KeepsPasswordAsTheRuntimeReadsIt()
        {
            string file = Path.Combine(dir, "encrypted.config");
            File.WriteAllText(file, "<configuration><ice.net><database service='x' connectionString='' encrypted='false'/></ice.net></configuration>");
            // The password contains a non-ASCII character, and /e asks for an encrypted connection
            // string. Decrypting it with the SDK's DpDecrypt checks that the character survives as
            // the runtime reads it.
            Assert.AreEqual(0, Run(IceInstCmd, out string o, "database", "configpostgres", "/f:" + file, "/s:127.0.0.1", "/d:icenet", "/u:icenet", "/p:Kennwort-ä", "/e", "/nologo"), o);
            var doc = new System.Xml.XmlDocument();
            doc.Load(file);
            string stored = ((System.Xml.XmlElement)doc.SelectSingleNode("/configuration/ice.net/database")).GetAttribute("connectionString");
            StringAssert.Contains("Kennwort-ä", RaltaDor.IceNet.Sdk.Utils.SecurityUtils.DpDecrypt(stored));
        }

        /// <summary>
        /// Each tool turns a usage or connection mistake into a non-zero exit code and a message;
        /// an exception would make Run fail the test.
        /// </summary>
        [Test]
        public void Mistakes_AreReportedNotThrown()
        {
            // iceinstcmd: a mandatory option missing prints the command's usage
            Assert.AreNotEqual(0, Run(IceInstCmd, out string o, "xml", "getattr", "/x:/a", "/nologo"));
            StringAssert.Contains("Usage: iceinstcmd.exe xml getattr", o);
            // iceadm: an unknown saved connection
            Assert.AreNotEqual(0, Run(IceAdm, out o, "folder", "create", "/s:nosuchconnection", "/pid:0", "/n:X"));
            StringAssert.Contains("Connection [nosuchconnection] not found", o);
            // icepy: no connection given
            Assert.AreNotEqual(0, Run(IcePy, out o, "script.py"));
            StringAssert.Contains("Options:", o);
        }

        [Test]
        public void StartedWithoutLicence_RepositoryWorkIsRefused()
        {
            // The program as the README starts it, without the test's licence: the code's own refusal.
            var start = new ProcessStartInfo("dotnet", string.Join(" ", new[] { IceInstCmd.Location, "platform", "installpostgres" }.Concat(Db).Select(a => "\"" + a + "\"")))
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            using (Process p = Process.Start(start))
            {
                // The output is read to its end before WaitForExit, so a full pipe cannot block
                // the child while the test waits.
                string o = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.AreNotEqual(0, p.ExitCode, o);
                StringAssert.Contains("ICE-1101", o);
            }
        }

        [OneTimeTearDown]
        public void DropRepository()
        {
            // The caches are cleared before the database is dropped, so nothing cached from the
            // tests outlives the fixture; then the temporary directory is deleted recursively.
            RepositoryConnector.ClearCaches();
            new PostgreSQLDatabaseSetup(Cs.ConnectionString).DropDatabase();
            Directory.Delete(dir, true);
        }
    }
}
