/*
 * Event data for a deactivated batch job, adding the job ID to the base service data.
 */
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service.Extensibility
{
	public class BatchJobDeactivatedEventArgs : BatchHubEventArgs
	{
		public string JobId { get; private set; }

		public BatchJobDeactivatedEventArgs(BatchHubService pService, string jobId) : base(pService)
		{
			JobId = jobId;
		}

	}
}
