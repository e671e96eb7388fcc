using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects;
using RaltaDor.IceNet.Domain.UserManagement;
using static MoreTools.Tests.MoreToolsSetup;

namespace MoreTools.Tests
{
    [TestFixture]
    public class MoreToolsTests
    {
        /// <summary>
        /// Each tool's assembly is reached through a type it contains; its EntryPoint is the tool's
        /// Main.
        /// </summary>
        static readonly Assembly IceNotify = typeof(RaltaDor.IceNet.Domain.Subscription.Notify.Mailer).Assembly;
        static readonly Assembly IceBob = typeof(RaltaDor.IceNet.Studio.BoBuilder.BuildCommand).Assembly;
        static readonly Assembly IceDw = typeof(RaltaDor.IceNet.Domain.Analytics.DataWarehouse.BaseTable).Assembly;
        static readonly Assembly IceFix = typeof(RaltaDor.IceNet.Domain.Fulltext.QueueIndexer.Program).Assembly;

        /// <summary>Dispatches a message to the Administrator and makes it due at once.</summary>
        static void DispatchDueMessage(string title)
        {
            // The exit code is not checked here; the output only serves as the message of the
            // assertions below.
            Run(IceNotify, out string o, "message", "dispatch", "/p:Administrator", "/title:" + title, "/text:The pump was released.", "/nologo");
            // the user object the dispatch made, reached as the tools reach the repository
            using (RaltaDor.IceNet.Sdk.IceNetApplication.AccessRepository())
            {
                var repository = RaltaDor.IceNet.Sdk.IceNetApplication.Repository;
                Assert.IsTrue(UserManagementUtils.TryGetUserObject(repository, "Administrator", out var admin), o);
                Assert.IsTrue(admin.Cast<INotifiableUser>().TryGetUserMessages(out var messages), o);
                // The address and the due flag are set in one transaction, so the mail command
                // finds both a recipient and a due message.
                repository.ExecuteTransaction(() =>
                {
                    admin.SetAttrValue("IceNet.UserManagement.User", "EmailAddress", "admin@example.test");
                    // the message is due at once
                    messages.SetAttrValue("IceNet.Notification.NotificationMessages", "SendImmediately", true);
                });
            }
        }

        [Test]
        public void IceNotify_MailsADueMessageOverSmtpAndMarksItSent()
        {
            DispatchDueMessage("Pump 7 released");
            string o;
            // The listener must be up before the mail command connects to the configured port.
            using (var smtp = new SmtpListener(SmtpPort))
            {
                Run(IceNotify, out o, "message", "mail", "/nologo");
                Assert.AreEqual(1, smtp.Messages.Count, o);
                StringAssert.Contains("RCPT TO:<admin@example.test>", smtp.Messages[0]);
                StringAssert.Contains("Subject: Pump 7 released", smtp.Messages[0]);
            }
            // The message must be marked sent in the repository, not only delivered.
            using (RaltaDor.IceNet.Sdk.IceNetApplication.AccessRepository())
                Assert.IsEmpty(RaltaDor.IceNet.Domain.Notification.MailUtils.GetDueMails(RaltaDor.IceNet.Sdk.IceNetApplication.Repository), "sent mail is no longer due");
        }

        [Test]
        public void IceNotify_ServiceModeMailsADueMessageOnItsTimerUntilStopped()
        {
            // a message's time is stored to the second: one sent in the second of the last send counts as sent
            System.Threading.Thread.Sleep(1000);
            DispatchDueMessage("Pump 8 released");
            using (var smtp = new SmtpListener(SmtpPort))
            {
                // "/s": Service1 on the service host stand-in, its timer ticking every second (the test config)
                var service = new System.Threading.Thread(() => IceNotify.EntryPoint.Invoke(null, new object[] { new[] { "/s" } }));
                service.Start();
                // Waits up to 20 s (200 × 100 ms) for the first mail.
                for (int i = 0; i < 200 && smtp.Messages.Count == 0; i++) System.Threading.Thread.Sleep(100);
                // ServiceBase keeps its running services in a private static list. Stopping them
                // makes the Run call on the service thread return. The list is copied first,
                // because stopping may change it.
                var running = (System.Collections.IList)typeof(System.ServiceProcess.ServiceBase)
                    .GetField("s_running", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                foreach (System.ServiceProcess.ServiceBase s in running.Cast<System.ServiceProcess.ServiceBase>().ToArray()) s.Stop();
                Assert.IsTrue(service.Join(10000), "Run returns when its service stopped");
                // Stop only disables the timer: the tick that sent the mail still marks it sent on the tools' connection
                System.Threading.Thread.Sleep(2000);
                // Exactly one: ticks after the first must not send the same message again.
                Assert.AreEqual(1, smtp.Messages.Count);
                StringAssert.Contains("Subject: Pump 8 released", smtp.Messages[0]);
            }
        }

        [Test]
        public void IceBob_GeneratesBoSourceForTwoTypesAndTheirRelationship()
        {
            string dir = Path.Combine(Dir, "bob");
            Directory.CreateDirectory(dir);
            // The model goes beside bob.xml, because the config's Packages Dir is '.'.
            File.Copy(Path.Combine(TestContext.CurrentContext.TestDirectory, "Data", "Shop.icemodel"), Path.Combine(dir, "Shop.icemodel"));
            File.WriteAllText(Path.Combine(dir, "bob.xml"), "<BoBuilder TargetDir='out'><Packages Dir='.'>"
                + "<Package Name='Shop' Implement='true' ItfNamespace='Shop.BusinessObjects' ImplNamespace='Shop.BusinessObjects.Implementation' ItfTargetDir='.' ImplTargetDir='Implementation'>"
                + "<ObjType Name='Shop.Order'><RelProperty RelTypeName='Shop.Contains' RelDirection='Forward' PropertyName='Items'/></ObjType>"
                + "</Package></Packages></BoBuilder>");
            Assert.AreEqual(0, Run(IceBob, out string o, "build", "/f:" + Path.Combine(dir, "bob.xml")), o);

            // The output path is TargetDir 'out' plus ImplTargetDir 'Implementation'. Interfaces
            // go to ItfTargetDir '.', so IItemBase.cs lies directly in 'out'.
            string order = File.ReadAllText(Path.Combine(dir, "out", "Implementation", "COrderImplBase.cs"));
            StringAssert.Contains("public abstract class COrderImplBase : CObjectImplBase, Shop.BusinessObjects.IOrderBase", order);
            StringAssert.Contains("TryGetAttrValue(@\"Shop.Order\", \"Customer\", out ret);", order);
            StringAssert.Contains("GetRelationships(@\"Shop.Contains\", RelDirection.Forward)", order);
            string item = File.ReadAllText(Path.Combine(dir, "out", "IItemBase.cs"));
            StringAssert.Contains("long Quantity { get; set; }", item);
            StringAssert.Contains("IObject[] ContainsReverse { get; }", item);
        }

        [Test]
        public void IceDw_SchemaOfTheIncludedPackage_IsRefusedWithoutTheFeatureLicence()
        {
            string config = Path.Combine(Dir, "config.icedw");
            File.WriteAllText(config, "<DataWarehouse><Database Server='127.0.0.1' Database='dw'><Files><DataFile Directory='' Size='10' GrowthSize='10'/><LogFile Directory='' Size='10' GrowthSize='10'/></Files></Database>"
                + "<Include><Package Name='Shop'/></Include></DataWarehouse>");
            // the warehouse's source: the two types of the test model (string and integer attributes)
            var model = new System.Xml.XmlDocument();
            model.Load(Path.Combine(TestContext.CurrentContext.TestDirectory, "Data", "Shop.icemodel"));
            // The model is imported first, so that the included package Shop exists in the
            // repository.
            Repository.ExecuteTransaction(() => RaltaDor.IceNet.Sdk.Xml.XmlFactory.CreateModelImporter(Repository).ImportModel((System.Xml.XmlElement)model.DocumentElement.SelectSingleNode("Model")));
            // With DataWarehouse still false, the tool stops at the licence check with -1.
            Assert.AreEqual(-1, Run(IceDw, out string o, "warehouse", "schema", "/f:" + config));
            StringAssert.Contains("Licensing error: Feature [IceNet.DataWarehouse] is not licensed.", o);

            // The cached TestLicense reads this static flag on every check. The finally block
            // turns it off again, so that later tests run without the feature.
            TestLicense.DataWarehouse = true;
            try
            {
                // a harmless mistake: a config file that is not there (first: the settings of a loaded file stay for the process)
                Assert.AreEqual(-1, Run(IceDw, out o, "warehouse", "schema", "/f:" + Path.Combine(Dir, "nosuch.icedw")));
                StringAssert.Contains("not found. Exit.", o);
                Assert.AreEqual(0, Run(IceDw, out o, "warehouse", "schema", "/f:" + config), o);
                // `[^;]*` keeps each match inside one CREATE TABLE statement.
                StringAssert.IsMatch(@"CREATE TABLE \[\w*Order\][^;]*\[Customer\] NVARCHAR\(256\)", o);
                StringAssert.IsMatch(@"CREATE TABLE \[\w*Item\][^;]*\[Quantity\] BIGINT", o);
            }
            finally
            {
                TestLicense.DataWarehouse = false;
            }
        }

        [Test]
        public void IceDw_ObjectsPage_HasAColumnForEachItemOfItsRows()
        {
            // At least one file exists, so the page has a row to compare with the columns.
            Repository.ExecuteTransaction(() => Repository.GetObjTypeByName("Core.File").Create<RaltaDor.IceNet.Core.Model.File.IFile>(Repository.GetRootFolder(), "page.txt", ""));
            RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Config.ChunkSizeFind = 100;
            var table = RepositoryExtension.GetObjects(Repository, Repository.GetObjTypeByName("Core.File").Id, 0, 100);
            Assert.IsNotEmpty(table.Rows);
            Assert.AreEqual(table.Rows[0].Items.Length, table.Columns.Count);
        }

        [Test]
        public void IceFix_IndexesTwoFilesAndFindsOneByAWord()
        {
            // index install as the README starts it (no repository needed), then the repository work in process
            var start = new ProcessStartInfo("dotnet", "\"" + IceFix.Location + "\" index install") { RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["ICE_CONFIG_PATH"] = ConfigPath;
            using (Process p = Process.Start(start))
            {
                // The output is read to its end before WaitForExit, so a full pipe cannot stall
                // the child.
                string install = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.AreEqual(0, p.ExitCode, install);
            }
            string docs = Path.Combine(Dir, "docs");
            Directory.CreateDirectory(docs);
            File.WriteAllText(Path.Combine(docs, "pump.txt"), "The centrifugal pump moves water.");
            File.WriteAllText(Path.Combine(docs, "valve.txt"), "A ball valve stops the flow.");

            Assert.AreEqual(0, Run(IceFix, out string o, "test", "checkin", "/d:" + docs), o);
            Assert.AreEqual(0, Run(IceFix, out o, "queue", "process"), o);
            StringAssert.Contains("found 1 task files", o);
            // Processing leaves the queue folder empty.
            Assert.IsEmpty(Directory.GetFiles(Path.Combine(Dir, "fulltext", "queue")));

            // Only the output is checked here, not the exit code.
            Run(IceFix, out o, "index", "search", "/s:centrifugal");
            IObject pump = Repository.GetRootFolder().GetObjects().Single(x => x.Name == "pump.txt");
            IObject valve = Repository.GetRootFolder().GetObjects().Single(x => x.Name == "valve.txt");
            StringAssert.Contains("ObjectId     : " + pump.Id, o);
            StringAssert.DoesNotContain("ObjectId     : " + valve.Id, o);
            StringAssert.Contains("[centrifugal]", o);
        }

        [Test]
        public void Mistakes_AreReportedNotThrown()
        {
            // icenotify: a user that does not exist; its Main is void, so the command's exit code is the process's
            string o;
            try
            {
                Run(IceNotify, out o, "message", "dump", "/u:nosuchuser", "/nologo");
                // Environment.ExitCode is process-wide. The finally block resets it, so the test
                // host and later void Mains do not inherit the failure.
                Assert.AreNotEqual(0, Environment.ExitCode, "icenotify's exit code reports the failure");
            }
            finally
            {
                Environment.ExitCode = 0;
            }
            StringAssert.IsMatch("ICE-4321: .*nosuchuser", o);
            // icebob: a config file that is not there
            Assert.AreEqual(-1, Run(IceBob, out o, "build", "/f:" + Path.Combine(Dir, "nosuch.xml")));
            StringAssert.Contains("Error: ", o);
            // icefix: a mandatory option missing
            Assert.AreNotEqual(0, Run(IceFix, out o, "index", "search"));
            StringAssert.Contains("searchstring", o);
        }
    }
}
