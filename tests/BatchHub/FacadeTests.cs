using NUnit.Framework;
using RaltaDor.IceNet.Domain.BatchHub.Service.Interface;
using Hub = RaltaDor.IceNet.Domain.BatchHub.BatchHub;

namespace BatchHub.Tests
{
    /// <summary>The BatchHub facade (014) in Database mode, as icebatch and the web sites use it.</summary>
    [TestFixture, NonParallelizable]
    public class FacadeTests : BatchHubTestBase
    {
        [Test]
        public void TheFacadeCreatesReceivesAndCompletesAJob()
        {
            // Disposing the hub ends its service access.
            using (Hub hub = Hub.AccessService())
            {
                BatchJobInfo created, received, completed;
                bool isReceived;
                Assert.IsTrue(hub.Service.BatchJobCreate("Test.Facade", 0, "through the facade", BatchJobPriority.High, "tester", null, null, null, null, false, out created).Success);
                // The received job equals the created one only while Test.Facade holds no other
                // waiting job.
                Assert.IsTrue(hub.Service.BatchJobReceive("Test.Facade", false, -1, "worker3", 1, out isReceived, out received).Success);
                Assert.IsTrue(isReceived);
                Assert.AreEqual(created.Id, received.Id);
                // The Warning status and the worker name must both survive to GetDetails.
                Assert.IsTrue(hub.Service.BatchJobComplete(received.Id, BatchJobCompletionStatus.Warning).Success);
                Assert.IsTrue(hub.Service.BatchJobGetDetails(received.Id, out completed, out BatchJobPropertyInfo[] _).Success);
                Assert.AreEqual(BatchJobStatus.Completed, completed.Status);
                Assert.AreEqual(BatchJobCompletionStatus.Warning, completed.CompletionStatus);
                Assert.AreEqual("worker3", completed.ProcessedBy);
            }
        }
    }
}
