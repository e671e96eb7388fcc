/*
 * Event data for a completed batch job, adding the job ID to the base service data.
 */
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service.Extensibility
{
	public class BatchJobCompletedEventArgs : BatchHubEventArgs
	{
		public string JobId { get; private set; }

		public BatchJobCompletedEventArgs(BatchHubService pService, string jobId) : base(pService)
		{
			JobId = jobId;
		}

	}
}
