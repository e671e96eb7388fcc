/*
 * Event data for a deleted batch job, adding the job ID to the base service data.
 */
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service.Extensibility
{
	public class BatchJobDeletedEventArgs : BatchHubEventArgs
	{
		public string JobId { get; private set; }

		public BatchJobDeletedEventArgs(BatchHubService pService, string jobId) : base(pService)
		{
			JobId = jobId;
		}

	}
}
