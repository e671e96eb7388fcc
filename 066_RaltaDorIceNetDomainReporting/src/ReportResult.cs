using RaltaDor.IceNet.Domain.Messaging;


namespace RaltaDor.IceNet.Domain.Reporting
{
	/// <summary>
	/// The result of a report job: the original request plus the id of the produced output.
	/// </summary>
	public class ReportResult : JobResult
	{
		private string m_reportResultId;

		private ReportData m_reportData;

		public ReportData ReportData
		{
			get { return m_reportData; }
			set { m_reportData = value; }
		}

		/// <summary>
		/// Not set on failed results.
		/// </summary>
		public string ReportResultId
		{
			get { return m_reportResultId; }
			set { m_reportResultId = value; }
		}
	}
}
