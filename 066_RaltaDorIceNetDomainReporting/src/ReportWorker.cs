/*
 * Runs one queued report job. It logs the parameter values, then resolves the report by name
 * through a new ReportHelper. It produces the output and sends a ReportResult that carries the job
 * id and the result id. Any exception during these steps is caught and turned into a failed
 * result. That result carries the message, the exception class and the full stack trace, and it
 * goes out on the same queue.
 */
using System;
using System.Web;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Domain.Reporting
{
    using Core.Database;
    using Messaging;

    public class ReportWorker : JobWorker<ReportData, ReportResult>
    {
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("main");

        private IDatabaseRepository m_pRepository;
        private WorkerQueue<ReportData, ReportResult> m_pQueue;

        /// <summary>
        /// The repository and queue are stored first so that the catch block can still send through
        /// m_pQueue.
        /// </summary>
        public override void ExecuteJob(WorkerQueue<ReportData, ReportResult> pQueue, IDatabaseRepository pRepository, Job<ReportData> sJob)
        {
            try
            {
				m_pRepository = pRepository;
                m_pQueue = pQueue;
                // This throws if ReportParamValues is null, and the catch block reports it.
                foreach (ReportParamValue pParamValue in sJob.JobData.ReportParamValues)
                {
                    s_pLog.Info(pParamValue.Name + " " + (pParamValue.Value != null ? pParamValue.Value.ToString() : ""));
                }
                ReportHelper pReportHelper = new ReportHelper(m_pRepository);
                // An unknown report name yields null, so the next call throws and the catch block
                // returns a failed result.
                Report pReport = pReportHelper.GetReport(sJob.JobData.ReportName);
                string reportResultId = pReport.ProduceReport(sJob.JobData);
                ReportResult pResult = new ReportResult();
                pResult.JobId = sJob.JobId;
                pResult.ReportResultId = reportResultId;
                pResult.ReportData = sJob.JobData;
                m_pQueue.SendResult(sJob.JobId, pResult);
            }
            catch (Exception ex)
            {
                // A failed result has State false and no ReportResultId. ReportData is still
                // echoed back so the client can match the failure to the request.
                ReportResult pResult = new ReportResult();
                pResult.State = false;
                pResult.StackTrace = ExceptionUtils.BuildCompleteStackTrace(ex);
                pResult.ErrorMessage = ex.Message;
                pResult.ErrorClassName = ex.GetType().FullName;
                pResult.JobId = sJob.JobId;
                pResult.ReportData = sJob.JobData;
                m_pQueue.SendResult(sJob.JobId, pResult);
                s_pLog.Error(ex.Message, ex);
            }
        }
    }

}
