using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// Holds informational properties for a BatchHub worker.
	/// </summary>
	public class BatchWorkerInfo
	{
		/// <summary>
		/// The name of the worker.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The description of the worker.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// The worker notification interval.
		/// </summary>
		public string NotificationInterval { get; set; }

		/// <summary>
		/// The last active date time.
		/// </summary>
		public DateTime LastActive { get; set; }
	} // class BatchWorkerInfo
} // namespace ....
