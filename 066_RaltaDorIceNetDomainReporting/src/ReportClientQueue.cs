/*
 * Client-side queue typed to ReportData jobs and ReportResult results. Its static constructor
 * subscribes to RequestImplAssemblies once, before the type is first used. The handler answers
 * with this assembly, so the queue can find implementation types declared here.
 */
using System.Reflection;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.Messaging;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Reporting
{
    public class ReportClientQueue : ClientQueue<ReportData, ReportResult>
    {
        static ReportClientQueue()
        {
            RequestImplAssemblies += Application_RequestImplAssemblies;
        }

        public ReportClientQueue(string jobQueueName, string resultQueueName)
            : base(jobQueueName, resultQueueName)
        {
        }

        private static void Application_RequestImplAssemblies(object sender, RequestImplAssembliesEventArgs e)
        {
            e.Assemblies = new[] { typeof(ReportClientQueue).Assembly };
        }
    }
}
