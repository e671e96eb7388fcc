/*
 * Exercises the batch hub command tool end to end: each test issues command lines through Run,
 * picks job ids out of their output with JobId, and checks what later commands such as list,
 * readlog and receive report. Every test works on a queue name of its own, so a receive in one
 * test only sees the jobs that test created, and the fixture is marked non-parallelizable. Within
 * a test the calls depend on their order: a job created with /ds is submitted before it is
 * expected to be received, a job is received before it is completed, and a dependency is added
 * before the dependent job is submitted.
 */
using System.IO;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Domain.BatchHub.Command;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace BatchHub.Tests
{
    [TestFixture, NonParallelizable]
    public class IcebatchTests : BatchHubTestBase
    {
        [Test]
        public void JobsGoFromCreateThroughReceiveToComplete()
        {
            Run(0, "worker", "register", "/w:worker1", "/d:test worker");
            // Both jobs go to one queue. The single receive returns the first job, created without
            // /ds, so the second job, created with /ds and submitted later, is still listed as
            // Waiting at the end.
            string first = JobId(Run(0, "job", "create", "/q:Test.Work", "/d:first"));
            string second = JobId(Run(0, "job", "create", "/q:Test.Work", "/d:second", "/ds"));
            Run(0, "job", "submit", "/id:" + second);
            string received = JobId(Run(0, "job", "receive", "/q:Test.Work", "/w:worker1"));
            Assert.AreEqual(first, received);
            // The log line written while the job is received is read back with readlog after
            // completion, so the log has to outlast the job's completion.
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
            // The dependent job is created with /ds so that adddep can link it to the first job
            // before submit hands it to the queue.
            string dependent = JobId(Run(0, "job", "create", "/q:Test.Deps", "/d:dependent", "/ds"));
            Run(0, "job", "adddep", "/id:" + dependent, "/depid:" + first);
            Run(0, "job", "submit", "/id:" + dependent);
            Assert.AreEqual(first, JobId(Run(0, "job", "receive", "/q:Test.Deps", "/w:worker2")));
            // While the first job is received but not completed, the dependent job is held back,
            // and the tool's answer carries the same leading 0 as a successful call.
            StringAssert.Contains("No job available", Run(0, "job", "receive", "/q:Test.Deps", "/w:worker2"));
            Run(0, "job", "complete", "/id:" + first, "/cs:Success");
            Assert.AreEqual(dependent, JobId(Run(0, "job", "receive", "/q:Test.Deps", "/w:worker2")));
        }

        [Test]
        public void CleanupDeletesTheJobsOlderThanTheirRetentionPeriodOnly()
        {
            string expired = JobId(Run(0, "job", "create", "/q:Test.Cleanup", "/d:expired"));
            string kept = JobId(Run(0, "job", "create", "/q:Test.Cleanup", "/d:kept"));
            // Receives follow creation order, so the expired job is completed with Success and the
            // kept job with Warning; the test relies on that difference alone to decide retention.
            Run(0, "job", "complete", "/id:" + JobId(Run(0, "job", "receive", "/q:Test.Cleanup", "/w:worker4")), "/cs:Success");
            Run(0, "job", "complete", "/id:" + JobId(Run(0, "job", "receive", "/q:Test.Cleanup", "/w:worker4")), "/cs:Warning");
            using (BatchHubApplication.AccessRepository())
            {
                // Both GetExpiredJobs overloads must return only the expired job; the
                // four-argument form passes null as its third argument. Both read
                // BatchHubApplication.Repository inside the AccessRepository scope.
                CollectionAssert.AreEqual(new[] { expired }, BatchHubUtils.GetExpiredJobs(BatchHubApplication.Repository, "Test.Cleanup", 10).Select(j => j.Name));
                CollectionAssert.AreEqual(new[] { expired }, BatchHubUtils.GetExpiredJobs(BatchHubApplication.Repository, "Test.Cleanup", null, 10).Select(j => j.Name));
            }
            Run(0, "queue", "cleanup", "/q:Test.Cleanup");
            string completed = Run(0, "job", "list", "/q:Test.Cleanup", "/s:Completed");
            StringAssert.DoesNotContain(expired, completed);
            StringAssert.Contains(kept, completed);
        }

        [Test]
        public void AnUnknownQueueIsReportedNotThrown()
        {
            // A queue that does not exist is reported in the output with the queue's name and the
            // leading -1, instead of an exception escaping.
            StringAssert.Contains("No.Such.Queue", Run(-1, "job", "create", "/q:No.Such.Queue", "/d:lost"));
        }

        [Test]
        public void SettingPropertiesOfAnUnknownJobReportsTheServiceError()
        {
            // The test takes id 999999 to be an unknown job, so setprops is expected to pass the
            // service's failure text through.
            StringAssert.Contains("Service call failed", Run(-1, "job", "setprops", "/id:999999", "/prop:Name=lost"));
        }

        [Test]
        public void AnAttachmentIsStoredInTheVaultAndReadBack()
        {
            string id = JobId(Run(0, "job", "create", "/q:Test.Facade", "/d:with attachment", "/ds"));
            File.WriteAllText(Path.Combine(Dir, "in.txt"), "attachment text");
            // The attachment is stored under the name input and then read back by that name into a
            // second file, so the comparison covers both directions.
            Run(0, "job", "addattachment", "/id:" + id, "/n:input", "/f:" + Path.Combine(Dir, "in.txt"));
            Run(0, "job", "readattachment", "/id:" + id, "/n:input", "/f:" + Path.Combine(Dir, "out.txt"));
            Assert.AreEqual("attachment text", File.ReadAllText(Path.Combine(Dir, "out.txt")));
        }
    }
}
