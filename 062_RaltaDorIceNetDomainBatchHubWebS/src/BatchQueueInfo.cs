namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	/// Specifies a batch queue.
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class BatchQueueInfo
	{
		/// <summary>
		/// 	Name
		/// </summary>
		public string Name;
		/// <summary>
		/// 	DisplayName
		/// </summary>
		public string DisplayName;
		/// <summary>
		/// 	Description
		/// </summary>
		public string Description;
		}
}
