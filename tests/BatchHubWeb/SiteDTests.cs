using System.IO;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.BatchHub;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using Engine = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service;

namespace BatchHubWeb.Tests
{
    public partial class BatchHubSitesTests
    {
        /// <summary>
        /// A client queue in WebService mode submits through the site's web service, and the job
        /// comes back as Waiting because no worker has taken it yet.
        /// </summary>
        [Test]
        public void ABatchProcessingClientQueueSubmitsThroughTheBatchProcessingSite()
        {
            // The administrator's part: the engine's queue model and the two folders of the site's queue "Jobs".
            IDatabaseRepository repository = BatchHubRepositoryFactory.CreateRepository("Administrator");
            XmlDocument model = ReflectionUtils.GetXmlResource(typeof(Engine.BatchProcessingService).Assembly, "RaltaDor.IceNet.Domain.BatchProcessing.Engine.ModelXml.IceNet.BatchProcessing.icemodel");
            repository.ExecuteTransaction(delegate
            {
                XmlFactory.CreateModelUpdater(repository).UpdateModel(model.DocumentElement["Model"]);
                // The folder keys start with the queue name "Jobs", which is the same name the
                // client config below gives its queue.
                repository.RootFolder.CreateChild("Jobs", "").AddKey("Jobs.Jobs");
                repository.RootFolder.CreateChild("Results", "").AddKey("Jobs.Results");
            });
            using (SiteHost batch = SiteHost.Start("017_RaltaDorIceNetDomainBatchHubWeb/site", "icenet_batchhubwebtest"))
            {
                // BaseUrl always ends with "/", so the service file name is appended to it
                // directly.
                string config = Path.Combine(dir, "batchprocessing.config");
                File.WriteAllText(config, "<configuration><configSections><section name='ice.net' type='RaltaDor.IceNet.Sdk.ConfigSectionHandler, RaltaDor.IceNet.Sdk'/></configSections>"
                    + "<ice.net><license path='client'/><components><batchProcessing><queues><queue name='Jobs' mode='WebService'>"
                    + "<webService url='" + batch.BaseUrl + "BatchProcessingServiceWebService.asmx' aesKey='" + Key + "'/>"
                    + "</queue></queues></batchProcessing></components></ice.net></configuration>");
                string[] job = FacadeRunner.Create(config).RemoteBatchJob("Jobs");
                Assert.AreEqual("Waiting", job[1]);
                StringAssert.Contains(job[0], job[2]);
            }
        }
    }
}
