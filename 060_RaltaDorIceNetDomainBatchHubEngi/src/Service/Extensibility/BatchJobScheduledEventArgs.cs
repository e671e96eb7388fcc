/*
 * Event data for a scheduled batch job, adding the job ID to the base service data.
 */
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service.Extensibility
{
	public class BatchJobScheduledEventArgs : BatchHubEventArgs
	{
		public string JobId { get; private set; }

		public BatchJobScheduledEventArgs(BatchHubService pService, string jobId) : base(pService)
		{
			JobId = jobId;
		}

	}
}
