/*
 * Runs the fulltext facade end to end on a PostgreSQL repository with the platform installed.
 * Setup rebuilds the database, puts a test licence into the connector's static cache, installs the
 * platform and deletes any index folder left in the bin folder. The first test installs the index
 * through a child process, checks in two files, queues them through the facade, drains the queue
 * by calling icefix's entry point in process, searches, and then checks that cleanup drops the
 * entries of deleted objects. The second test checks how authorized parties are found by following
 * relationship steps.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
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
using RaltaDor.IceNet.Domain.Fulltext;
using RaltaDor.IceNet.Sdk;
using Step = RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationStep;
using Target = RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationTarget;

namespace Fulltext.Tests
{
    /// <summary>
    /// The fulltext facade (064) in Local mode on a PostgreSQL repository with the platform (icenet_fulltexttest, made by
    /// .ci/run; config in App.config): tasks submitted through the facade reach 007's queue, icefix (026) drains the queue
    /// into the index in the test's process, and the facade's search finds the file.
    /// </summary>
    public class FulltextTests
    {
        /// <summary>
        /// Fixed here; it must name the same database as the connection in App.config.
        /// </summary>
        const string Cs = "Host=127.0.0.1;Port=5432;Database=icenet_fulltexttest;Username=icenet;Password=icenet";

        class TestLicense : ILicenseInfo
        {
            public LicenseType LicenseType => LicenseType.Test;
            public int LicensedUsersCount => 5;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => true;
        }

        IDatabaseRepository repository;

        [OneTimeSetUp]
        public void InstallRepository()
        {
            // Dropped before it is created, so a database left by an earlier run cannot carry its
            // data into this one.
            new PostgreSQLDatabaseSetup(Cs).DropDatabase();
            new PostgreSQLDatabaseSetup(Cs).CreateDatabase();
            IceNetApplication.IceNetUserName = "Administrator";
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Placed before CreateRepository, so connecting finds a licence under the hash of the
            // factory's licence path.
            cache[factory.LicenseFilePath.GetHashCode()] = new TestLicense();
            repository = factory.CreateRepository();
            var log = new StringBuilder();
            Assert.IsTrue(new RaltaDor.IceNet.Domain.Platform.Setup.InstallAction().Install(repository, log), log.ToString());
            // The index lives in a fulltext folder under the bin folder and is deleted here, so
            // the index install starts from nothing.
            string index = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fulltext");
            if (Directory.Exists(index)) Directory.Delete(index, true);
        }

        [OneTimeTearDown]
        public void DropRepository()
        {
            RepositoryConnector.ClearCaches();
            new PostgreSQLDatabaseSetup(Cs).DropDatabase();
        }

        /// <summary>Runs icefix's Main with the arguments; returns its exit code.</summary>
        static int IceFix(params string[] args)
        {
            // Console output is swapped for a string writer. The finally block puts the old writer
            // back and copies the captured text into the test output, even if Main throws.
            var sw = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(sw);
            try { return RaltaDor.IceNet.Domain.Fulltext.QueueIndexer.Program.Main(args); }
            finally { Console.SetOut(old); TestContext.Out.WriteLine("> icefix " + string.Join(" ", args) + Environment.NewLine + sw); }
        }

        /// <summary>
        /// Creates a Core.File in the root folder and writes its UTF-8 content in one transaction;
        /// the file is returned after the commit.
        /// </summary>
        IFile CheckIn(string name, string text)
        {
            IFile file = null;
            repository.ExecuteTransaction(() =>
            {
                file = repository.GetObjTypeByName("Core.File").Create<IFile>(repository.GetFolder("0"), name, "");
                file.WriteContent(true, "", "System.Database", name, Encoding.UTF8.GetBytes(text));
            });
            return file;
        }

        [Test]
        public void Facade_SubmitsTwoFilesAndFindsOneByAWord()
        {
            // index install as a program of its own (its write lock is held by the process), with its own icefix.exe.config:
            // the same index folder below the test's bin folder
            var start = new ProcessStartInfo("mono", "icefix.exe index install") { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, RedirectStandardOutput = true, UseShellExecute = false };
            // The output is read to its end before WaitForExit, so a full pipe cannot stall the
            // child while the test waits; the output becomes the failure message.
            using (Process p = Process.Start(start))
            {
                string install = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.AreEqual(0, p.ExitCode, install);
            }
            IFile pump = CheckIn("pump.txt", "The centrifugal pump moves water.");
            IFile valve = CheckIn("valve.txt", "A ball valve stops the flow.");

            // Both files are queued as Update tasks. Nothing is indexed until icefix processes the
            // queue below.
            FulltextIndex.SubmitIndexTasks(new List<FulltextIndexTask> {
                new FulltextIndexTask(FulltextIndexTaskType.Update, FulltextIndexItemType.File, pump.Id),
                new FulltextIndexTask(FulltextIndexTaskType.Update, FulltextIndexItemType.File, valve.Id) });
            // Exit code zero means the queue was drained without error; the console text is in the
            // test output either way.
            Assert.AreEqual(0, IceFix("queue", "process"));

            // RequestPreview asks for PreviewXml, in which the matched word is wrapped in h tags.
            List<FulltextSearchResult> found = FulltextIndex.Search(new FulltextSearchParameters("centrifugal") { RequestPreview = true });
            // Only the pump's text has the word, so the valve must not be among the results.
            Assert.AreEqual(new[] { pump.Id }, found.Select(r => r.Item.ObjectId).ToArray());
            StringAssert.Contains("<h>centrifugal</h>", found[0].PreviewXml);

            // index cleanup (its work without the write lock, which queue process holds) drops the deleted valve's entry and
            // keeps the pump's
            repository.ExecuteTransaction(() => valve.Destroy());
            // and the entries of two deleted objects whose ids end like the pump's, in the pump's data folder
            string item = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fulltext", "data"), pump.Id + "_*.iceftitem", SearchOption.AllDirectories).Single();
            // PadLeft makes at least four digits, and a leading 1 or 2 is added. Pump id 42 gives
            // 10042 and 20042; id 12345 stays as it is and gives 112345 and 212345. Each copy is
            // the pump's item with its ID attribute replaced.
            foreach (string id in new[] { "1" + pump.Id.PadLeft(4, '0'), "2" + pump.Id.PadLeft(4, '0') })
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(item), id + "_0.iceftitem"), File.ReadAllText(item).Replace("ID=\"" + pump.Id + "\"", "ID=\"" + id + "\""));
            // Cleanup is called in process with no arguments and is given the index folder, while
            // the items lie under the data folder next to it.
            new RaltaDor.IceNet.Domain.Fulltext.QueueIndexer.IndexSubject.SortOutInvalidCommand(new string[0]).Cleanup(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fulltext", "index"));
            // The pump is still found after cleanup, so the cleanup kept the entry of the object
            // that still exists.
            Assert.AreEqual(new[] { pump.Id }, FulltextIndex.Search(new FulltextSearchParameters("centrifugal")).Select(r => r.Item.ObjectId).ToArray());
            // The valve's word finds nothing any more, because its object was destroyed before the
            // cleanup.
            Assert.IsEmpty(FulltextIndex.Search(new FulltextSearchParameters("valve")));
            // Only the pump's own item file is left in its folder, so both forged entries were
            // removed.
            Assert.AreEqual(new[] { item }, Directory.GetFiles(Path.GetDirectoryName(item), "*.iceftitem"));
        }

        [Test]
        public void AuthorizationPath_ReadsRightsFromTheRelatedObject()
        {
            // Only the end object leaves the transaction; every authorization lookup starts from
            // its id.
            IObject to = null;
            repository.ExecuteTransaction(() =>
            {
                IPackage package = repository.CreatePackage("AuthPathTest", "Auth Path Test");
                IObjType type = repository.CreateObjType("AuthPathPart", "Auth Path Part", "", false, package);
                IRelType rel = repository.CreateRelType("AuthPathUses", "Auth Path Uses", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, package);
                // The same type sits at both ends, so the chain top, from, to can be built from
                // one type.
                rel.AddObjType(type, Direction.From);
                rel.AddObjType(type, Direction.To);
                IFolder folder = repository.GetFolder("0").CreateChild("AuthPathFolder", "");
                repository.CreateUser("authpathuser", "", "", "");
                // Read on the folder that holds the from object is the only right this user gets.
                repository.AddAuthorization(folder, "authpathuser", AuthorizationLevel.Read);
                IFolder topFolder = repository.GetFolder("0").CreateChild("AuthPathTopFolder", "");
                repository.CreateUser("authpathtopuser", "", "", "");
                repository.AddAuthorization(topFolder, "authpathtopuser", AuthorizationLevel.Read);
                // The end object lies in the root folder, which grants neither new user, so any
                // party found must come through the relationship steps.
                to = type.CreateObject(repository.GetFolder("0"), "to");
                IObject from = type.CreateObject(folder, "from");
                rel.CreateRelationship(from, to);
                // Top points at from, and from points at the end object, so two reverse steps from
                // the end object reach top.
                rel.CreateRelationship(type.CreateObject(topFolder, "top"), from);
            });
            // the step from the object against the relationship's direction reaches its from-end, whose folder grants the user
            CollectionAssert.Contains(RaltaDor.IceNet.Domain.Fulltext.QueueIndexer.ItemAuthUtils.GetAuthorizedParties(repository, to.Id,
                Target.Folder, null, new List<Step> { new Step("AuthPathUses", RelDirection.Reverse) }), "authpathuser");
            // the same step twice goes two hops, to the top object
            CollectionAssert.Contains(RaltaDor.IceNet.Domain.Fulltext.QueueIndexer.ItemAuthUtils.GetAuthorizedParties(repository, to.Id,
                Target.Folder, null, new List<Step> { new Step("AuthPathUses", RelDirection.Reverse), new Step("AuthPathUses", RelDirection.Reverse) }), "authpathtopuser");
            // a step the object has no relationship for yields no parties
            CollectionAssert.IsEmpty(RaltaDor.IceNet.Domain.Fulltext.QueueIndexer.ItemAuthUtils.GetAuthorizedParties(repository, to.Id,
                Target.Folder, null, new List<Step> { new Step("AuthPathUses", RelDirection.Forward) }));
        }
    }
}
