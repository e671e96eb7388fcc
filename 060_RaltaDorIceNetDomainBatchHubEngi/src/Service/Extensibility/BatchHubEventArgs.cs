/*
 * Base event data holding the raising service and that service's user name.
 */
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service.Extensibility
{
	public class BatchHubEventArgs
	{
		public string IceNetUserName { get; private set; }
		public BatchHubService Service { get; private set; }

		public BatchHubEventArgs(BatchHubService pService)
		{

			Service = pService;
			// Read once at construction, so a null service fails here with a
			// NullReferenceException.
			IceNetUserName = pService.IceNetUserName;

		}
	}
}
