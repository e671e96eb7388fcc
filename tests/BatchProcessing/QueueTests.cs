/*
 * Runs the typed client queue against a PostgreSQL repository that the fixture creates once and
 * drops at the end. The application side submits jobs and asks for results through ClientQueue,
 * and the worker side takes and answers jobs through the engine's batch processing service, either
 * inside the application's repository scope or directly on a repository. Job data and results
 * travel as XML-serialized strings, so the request and answer types are plain serializable
 * classes. A test licence is placed in the repository connector's licence cache before any
 * repository is used, and it is placed there again after the caches are cleared.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Npgsql;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Domain.BatchProcessing;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine.Implementation;
using RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using Engine = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service;

namespace BatchProcessing.Tests
{
    /// <summary>
    /// The request payload. The client serializes it into the job data, and the worker reads it
    /// back from SerializedData with XmlSerializer.
    /// </summary>
    public class ReportRequest { public string Title; }
    /// <summary>
    /// The answer payload. The worker serializes it into the result string, and ReceiveResult turns
    /// it back into result.Data.
    /// </summary>
    public class ReportAnswer { public int Pages; }

    /// <summary>
    /// The queue "Reports" of the config (App.config) in Repository mode on PostgreSQL (icenet_batchtest, made by
    /// .ci/run): the typed client queue (006) submits and receives, a worker takes jobs through the engine's service (008).
    /// </summary>
    public class QueueTests
    {
        /// <summary>
        /// Used by the database setup and also by the raw Npgsql connection that watches for lock
        /// waits in the concurrency test.
        /// </summary>
        const string Cs = "Host=127.0.0.1;Port=5432;Database=icenet_batchtest;Username=icenet;Password=icenet";

        /// <summary>
        /// Licence stub for a test licence: five users, an expiry of DateTime.MaxValue, and every
        /// feature reported as licensed.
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

        [OneTimeSetUp]
        public void CreateQueueRepository()
        {
            // The database has to exist before the repository factory is created.
            setup = new PostgreSQLDatabaseSetup(Cs);
            setup.CreateDatabase();
            IceNetApplication.IceNetUserName = "Administrator";
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            // The licence cache is a non-public static dictionary of RepositoryConnector, keyed by
            // the hash code of the licence file path. Storing the stub under the factory's path
            // gives repositories opened for that path the test licence.
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            cache[factory.LicenseFilePath.GetHashCode()] = new TestLicense();
            // The administrator's part: the queue model of the engine and the two folders the queue config names.
            IDatabaseRepository repo = factory.CreateRepository();
            // The engine's model is read from an embedded resource of the engine assembly.
            XmlDocument model = ReflectionUtils.GetXmlResource(typeof(Engine.BatchProcessingService).Assembly, "RaltaDor.IceNet.Domain.BatchProcessing.Engine.ModelXml.IceNet.BatchProcessing.icemodel");
            // The model update and both folders are made in one transaction, so they are created
            // together or not at all.
            repo.ExecuteTransaction(delegate
            {
                XmlFactory.CreateModelUpdater(repo).UpdateModel(model.DocumentElement["Model"]);
                // The two folder keys are the ones the queue configuration names for its jobs and
                // its results.
                repo.RootFolder.CreateChild("Report jobs", "").AddKey("Reports.Jobs");
                repo.RootFolder.CreateChild("Report results", "").AddKey("Reports.Results");
            });
            RepositoryConnector.ClearCaches();
            // ClearCaches comes after the model change, and the stub is stored again afterwards so
            // that repositories opened by the tests still find a licence.
            cache[factory.LicenseFilePath.GetHashCode()] = new TestLicense();
        }

        [OneTimeTearDown]
        public void DropRepository()
        {
            RepositoryConnector.ClearCaches();
            setup.DropDatabase();
        }

        [Test]
        public void SubmittedJobIsTakenByWorkerAndItsResultReceived()
        {
            var queue = new ClientQueue<ReportRequest, ReportAnswer>("Reports");
            // ReportRequest is serialized into the job. The application reference order-7 is
            // checked again on the result at the end.
            string jobId = queue.SubmitJob(JobPriority.High, "order-7", "tester", DateTime.UtcNow, "Monthly report", new ReportRequest { Title = "March" });

            // The worker's side: the engine's service in the application's repository scope.
            Engine.JobDefinition job;
            // The service adapter is used inside the AccessRepository scope, so the receive and
            // the result submission run on the application's repository.
            using (IceNetApplication.AccessRepository())
            {
                var service = IceNetApplicationServiceAdapter<Engine.BatchProcessingService>.Instance;
                job = service.BatchProcessingReceiveJob("Reports", 0);
                Assert.AreEqual(jobId, job.Id);
                var request = (ReportRequest)new XmlSerializer(typeof(ReportRequest)).Deserialize(new StringReader(job.SerializedData));
                Assert.AreEqual("March", request.Title);
                var answer = new StringWriter();
                new XmlSerializer(typeof(ReportAnswer)).Serialize(answer, new ReportAnswer { Pages = 12 });
                // The worker completes the job with Warning. The client side must report that same
                // completion status together with the deserialized answer of 12 pages.
                service.BatchProcessingSubmitResult("Reports", job.Id, Engine.JobCompletionStatus.Warning, "done", answer.ToString());
            }

            JobResult<ReportAnswer> result;
            // ReceiveResult returns Completed only after a result has been submitted, and only
            // then does it fill result.
            Assert.AreEqual(JobResultStatus.Completed, queue.ReceiveResult(jobId, true, out result));
            Assert.AreEqual(12, result.Data.Pages);
            Assert.AreEqual(JobCompletionStatus.Warning, result.CompletionStatus);
            Assert.AreEqual("order-7", result.ApplicationReference);
        }

        [Test]
        public void ResultIsPolledWhileTheJobWaitsAndWhileItIsProcessed()
        {
            var queue = new ClientQueue<ReportRequest, ReportAnswer>("Reports");
            string jobId = queue.SubmitJob(JobPriority.VeryHigh, "order-8", "tester", DateTime.UtcNow, "Weekly report", new ReportRequest { Title = "W12" });
            JobResult<ReportAnswer> result;
            // Before any worker takes the job, its status is Waiting and no result object is
            // given.
            Assert.AreEqual(JobResultStatus.Waiting, queue.ReceiveResult(jobId, true, out result));
            Assert.IsNull(result);

            using (IceNetApplication.AccessRepository())
                Assert.AreEqual(jobId, IceNetApplicationServiceAdapter<Engine.BatchProcessingService>.Instance.BatchProcessingReceiveJob("Reports", 0).Id);

            // Once a worker has taken the job but not answered, the status moves to Processing and
            // result stays null.
            Assert.AreEqual(JobResultStatus.Processing, queue.ReceiveResult(jobId, true, out result));
            Assert.IsNull(result);
        }

        [Test]
        public void DeletingAWaitingJobReportsSuccess()
        {
            var queue = new ClientQueue<ReportRequest, ReportAnswer>("Reports");
            string jobId = queue.SubmitJob(JobPriority.Low, "order-9", "tester", DateTime.UtcNow, "Yearly report", new ReportRequest { Title = "2024" });

            // DeleteJob is given the status the job is expected to have, and it reports true for a
            // job that is still waiting.
            Assert.IsTrue(queue.DeleteJob(jobId, JobStatus.Waiting));
        }

        [Test]
        public void TwoWorkersReadingOneWaitingJobDoNotBothTakeIt()
        {
            var queue = new ClientQueue<ReportRequest, ReportAnswer>("Reports");
            string jobId = queue.SubmitJob(JobPriority.Normal, "order-10", "tester", DateTime.UtcNow, "Daily report", new ReportRequest { Title = "Monday" });
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            // Two separate repositories give each worker its own connection and transaction, so
            // the first worker's uncommitted take can block the second worker.
            IDatabaseRepository first = factory.CreateRepository(), second = factory.CreateRepository();
            Engine.JobDefinition secondJob = null;
            // The second worker runs on its own thread because its receive is expected to block on
            // the row the first worker holds. A ModelException from it is swallowed, which leaves
            // secondJob null.
            var secondWorker = new Thread(() => { try { secondJob = new RepositoryBatchProcessingServiceImpl(second).BatchProcessingReceiveJob("Reports", 0); } catch (ModelException) { } });

            // The second worker reads the job while the first one's take is not yet committed, and waits on its row.
            using (ITransactionContext context = first.BeginTransaction())
            using (var connection = new NpgsqlConnection(Cs))
            {
                // The first worker takes the job inside a transaction that is not yet committed.
                Assert.AreEqual(jobId, new RepositoryBatchProcessingServiceImpl(first).BatchProcessingReceiveJob("Reports", 0).Id);
                secondWorker.Start();
                connection.Open();
                // The loop polls pg_locks up to 100 times at 100 ms each, about ten seconds at
                // most. It stops early when a lock request is ungranted, meaning the second worker
                // is waiting, or when that thread has already ended; the first worker commits
                // either way.
                var waiting = new NpgsqlCommand("SELECT count(*) FROM pg_locks WHERE NOT granted", connection);
                for (int i = 0; i < 100 && secondWorker.IsAlive && (long)waiting.ExecuteScalar() == 0; i++) Thread.Sleep(100);
                context.Commit();
            }
            secondWorker.Join();

            // The assertion passes if the second worker got a different job, got none, or threw.
            // It fails only when both workers took the same job.
            Assert.AreNotEqual(jobId, secondJob?.Id);
        }
    }
}
