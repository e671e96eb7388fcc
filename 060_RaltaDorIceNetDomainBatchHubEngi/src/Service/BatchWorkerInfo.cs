using System;
using System.ComponentModel;

using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{

	/// <summary>
	/// Represents a batch worker.
	/// </summary>
	[Description("Represents a batch worker.")]
	public class BatchWorkerInfo
	{
		/// <summary>
		/// The batch worker name.
		/// </summary>
		[ServiceRequired, Description("The batch worker name.")]
		public string Name;

		/// <summary>
		/// The batch worker description.
		/// </summary>
		[ServiceRequired(AllowEmptyStrings = true), Description("The batch worker description.")]
		public string Description;

		/// <summary>
		/// The maximum period of time between two worker notifications to consider worker online.  Format: [hh:mm:ss].
		/// </summary>
		[ServiceRequired(AllowEmptyStrings = true), Description("The maximum period of time between two worker notifications to consider worker online. Format: [hh:mm:ss].")]
		public string NotificationInterval;

		/// <summary>
		/// The point of time of last worker notification.
		/// </summary>
		[Description("The point of time of last worker notification.")]
		public DateTime LastActive;

	} // class BatchWorkerInfo

} // namespace
