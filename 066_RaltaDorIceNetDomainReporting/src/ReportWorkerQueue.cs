/*
 * Worker-side queue for ReportData jobs and ReportResult results. Its static constructor
 * subscribes once to RequestImplAssemblies. The handler returns the assembly that holds
 * ReportClientQueue, so implementation types are resolved on the worker side.
 */
using System.Reflection;
using RaltaDor.IceNet.Domain.Messaging;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Reporting
{
    public class ReportWorkerQueue : WorkerQueue<ReportData, ReportResult>
    {
        static ReportWorkerQueue()
        {
            RequestImplAssemblies += Application_RequestImplAssemblies;
        }

        public ReportWorkerQueue(string jobQueueName, string resultQueueName)
            : base(jobQueueName, resultQueueName)
        {
        }

        private static void Application_RequestImplAssemblies(object sender, RequestImplAssembliesEventArgs e)
        {
            e.Assemblies = new[] { typeof(ReportClientQueue).Assembly };
        }
    }
}
