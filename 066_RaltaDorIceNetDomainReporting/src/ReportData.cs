/*
 * Job payload for a report request: which report to run, which layout, which user, and the
 * parameter values. The JobWorkerImpl attribute ties this payload to ReportWorker as the worker
 * and ReportResult as the result type. ReportWorker enumerates ReportParamValues without a null
 * check, so a null array ends up as a failed result.
 */
namespace RaltaDor.IceNet.Domain.Reporting
{
    using Messaging;

    [JobWorkerImpl(JobWorkerType = typeof(ReportWorker), ResultType = typeof(ReportResult))]
    public class ReportData
    {
        private ReportParamValue[] m_arReportParamValues;
        private string m_layoutName;
        private string m_reportName;
        private string m_userName;

        public ReportParamValue[] ReportParamValues
        {
            get { return m_arReportParamValues; }
            set { m_arReportParamValues = value; }
        }

        public string LayoutName
        {
            get { return m_layoutName; }
            set { m_layoutName = value; }
        }

        public string ReportName
        {
            get { return m_reportName; }
            set { m_reportName = value; }
        }

        public string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }
    }
}
