namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// Holds informational properties for a BatchHub queue.
	/// </summary>
	public class BatchQueueInfo
	{
		/// <summary>
		/// The name of the queue.
		/// </summary>
		public string Name { get; set; }
		
		/// <summary>
		/// A friendly display name for the queue.
		/// </summary>
		public string DisplayName { get; set; }
		
		/// <summary>
		/// Provides a user displayable name string that can be used in any
		///  UI component that enables access to a queue.
		/// </summary>
		public string Description { get; set; }
	} // class BatchQueueInfo
} // namespace ....
