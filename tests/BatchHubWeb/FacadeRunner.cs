using System;
using System.Linq;
using RaltaDor.IceNet.Domain.BatchHub.Service.Interface;
using RaltaDor.IceNet.Domain.BatchProcessing;
using JobPriority = RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface.JobPriority;
using JobResultStatus = RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface.JobResultStatus;
using Hub = RaltaDor.IceNet.Domain.BatchHub.BatchHub;

namespace BatchHubWeb.Tests
{
    /// <summary>
    /// Runs the BatchHub facade (014) in an application domain of its own, whose config file puts it in WebService or
    /// RestService mode (the facade reads its mode once per program from the program's config file), or the batch
    /// processing client queues (006) in WebService mode.
    /// </summary>
    public class FacadeRunner : MarshalByRefObject
    {
        public static FacadeRunner Create(string configFile)
        {
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configFile };
            AppDomain domain = AppDomain.CreateDomain("facade-" + Guid.NewGuid().ToString("N"), null, setup);
            return (FacadeRunner)domain.CreateInstanceAndUnwrap(typeof(FacadeRunner).Assembly.FullName, typeof(FacadeRunner).FullName);
        }

        /// <summary>
        /// A job through the service: created deferred, submitted, received, completed, listed. Logs in first (REST) when a
        /// password is given. Returns the created job's id, the received job's id and the listed "status/completion status".
        /// </summary>
        public string[] RoundTrip(string queue, string user, string password)
        {
            using (Hub hub = Hub.AccessService())
            {
                IBatchHubService service = hub.Service;
                if (password != null)
                    Check(((RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient.BatchHubServiceRestServiceClient)service).Login(user, password));
                BatchJobInfo job, received;
                bool isReceived;
                BatchJobInfo[] jobs;
                Check(service.BatchJobCreate(queue, 0, "through the site", BatchJobPriority.Normal, user, null, null, null, null, true, out job));
                Check(service.BatchJobSubmit(job.Id, user));
                Check(service.BatchJobReceive(queue, false, 0, "site-worker", 1, out isReceived, out received));
                Check(service.BatchJobComplete(received.Id, BatchJobCompletionStatus.Success));
                Check(service.BatchJobGetList(new BatchJobFilterInfo { FilterQueue = true, QueueName = queue }, 100, out jobs));
                return new[] { job.Id, isReceived ? received.Id : "", string.Join(",", jobs.Where(j => j.Id == job.Id).Select(j => j.Status + "/" + j.CompletionStatus)) };
            }
        }

        /// <summary>The SOAP service's Login through the facade's proxy: success, error category and ticket.</summary>
        public string[] SoapLogin(string user, string password)
        {
            using (Hub hub = Hub.AccessService())
            {
                string ticket;
                var result = ((RaltaDor.IceNet.Domain.BatchHub.Service.WebServiceClient.BatchHubServiceWebServiceClient)hub.Service).Proxy.Login(user, password, out ticket);
                return new[] { result.Success.ToString(), result.ErrorCategory.ToString(), ticket ?? "" };
            }
        }

        /// <summary>
        /// A job of the batch processing client queue (006) in WebService mode: submitted and its result asked for through
        /// the site's SOAP service. Returns the job id, the result status and the ids of the queued jobs.
        /// </summary>
        public string[] RemoteBatchJob(string queue)
        {
            var client = new ClientQueue<string, string>(queue);
            string id = client.SubmitJob(JobPriority.Normal, "order-1", "tester", DateTime.UtcNow, "through the batch processing site", "payload");
            JobResult<string> result;
            JobResultStatus status = client.ReceiveResult(id, true, out result);
            JobDefinition<string>[] jobs;
            client.GetQueuedJobs(10, out jobs);
            return new[] { id, status.ToString(), string.Join(",", jobs.Select(j => j.Id)) };
        }

        static void Check(ServiceResult result)
        {
            if (!result.Success)
                throw new ApplicationException(result.ErrorCategory + ": " + result.ErrorMessage + "\n" + result.DeveloperDetails);
        }
    }
}
