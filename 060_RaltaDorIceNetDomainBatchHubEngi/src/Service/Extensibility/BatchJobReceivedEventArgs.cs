/*
 * Event data for a received batch job, adding the job ID to the base service data.
 */
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service.Extensibility
{
	public class BatchJobReceivedEventArgs : BatchHubEventArgs
	{
		public string JobId { get; private set; }

		public BatchJobReceivedEventArgs(BatchHubService pService, string jobId) : base(pService)
		{
			JobId = jobId;
		}

	}
}
