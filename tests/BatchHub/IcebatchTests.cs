using System.IO;
using NUnit.Framework;

namespace BatchHub.Tests
{
    [TestFixture, NonParallelizable]
    public class IcebatchTests : BatchHubTestBase
    {
        [Test]
        public void JobsGoFromCreateThroughReceiveToComplete()
        {
            Run(0, "worker", "register", "/w:worker1", "/d:test worker");
            string first = JobId(Run(0, "job", "create", "/q:Test.Work", "/d:first"));
            // /ds keeps the second job out of the queue until it is submitted.
            string second = JobId(Run(0, "job", "create", "/q:Test.Work", "/d:second", "/ds"));
            Run(0, "job", "submit", "/id:" + second);
            // Both jobs now wait. Receive hands out the first one, and the second stays Waiting.
            string received = JobId(Run(0, "job", "receive", "/q:Test.Work", "/w:worker1"));
            Assert.AreEqual(first, received);
            Run(0, "job", "log", "/id:" + received, "/l:hello from the worker");
            Run(0, "job", "complete", "/id:" + received, "/cs:Success");
            StringAssert.Contains("hello from the worker", Run(0, "job", "readlog", "/id:" + received));
            StringAssert.Contains(second, Run(0, "job", "list", "/q:Test.Work", "/s:Waiting"));
            StringAssert.Contains(first, Run(0, "job", "list", "/q:Test.Work", "/s:Completed"));
        }

        [Test]
        public void ADependentJobWaitsUntilItsDependencyHasCompleted()
        {
            string first = JobId(Run(0, "job", "create", "/q:Test.Deps", "/d:first"));
            string dependent = JobId(Run(0, "job", "create", "/q:Test.Deps", "/d:dependent", "/ds"));
            Run(0, "job", "adddep", "/id:" + dependent, "/depid:" + first);
            Run(0, "job", "submit", "/id:" + dependent);
            Assert.AreEqual(first, JobId(Run(0, "job", "receive", "/q:Test.Deps", "/w:worker2")));
            // The dependent job is submitted but held back. Receive reports that no job is
            // available and still exits with 0.
            StringAssert.Contains("No job available", Run(0, "job", "receive", "/q:Test.Deps", "/w:worker2"));
            Run(0, "job", "complete", "/id:" + first, "/cs:Success");
            // Completing the dependency releases the dependent job to the next receive.
            Assert.AreEqual(dependent, JobId(Run(0, "job", "receive", "/q:Test.Deps", "/w:worker2")));
        }

        [Test]
        public void AnUnknownQueueIsReportedNotThrown()
        {
            // The failure is an exit code of -1 with the queue name in the output, not an
            // exception.
            StringAssert.Contains("No.Such.Queue", Run(-1, "job", "create", "/q:No.Such.Queue", "/d:lost"));
        }

        [Test]
        public void SettingPropertiesOfAnUnknownJobReportsTheServiceError()
        {
            // The failure is an exit code of -1 with the service's error text.
            StringAssert.Contains("Service call failed", Run(-1, "job", "setprops", "/id:999999", "/prop:Name=lost"));
        }

        [Test]
        public void AnAttachmentIsStoredInTheVaultAndReadBack()
        {
            // The job is created inactive. Attachments are added and read without submitting it.
            string id = JobId(Run(0, "job", "create", "/q:Test.Facade", "/d:with attachment", "/ds"));
            File.WriteAllText(Path.Combine(Dir, "in.txt"), "attachment text");
            Run(0, "job", "addattachment", "/id:" + id, "/n:input", "/f:" + Path.Combine(Dir, "in.txt"));
            Run(0, "job", "readattachment", "/id:" + id, "/n:input", "/f:" + Path.Combine(Dir, "out.txt"));
            Assert.AreEqual("attachment text", File.ReadAllText(Path.Combine(Dir, "out.txt")));
        }
    }
}
