using System.ComponentModel;

using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{

	/// <summary>
	/// Represents a batch queue on a detailed list.
	/// </summary>
	[Description("Represents a batch queue on a detailed list.")]
	public class BatchQueueDetailedListItemInfo
	{
		/// <summary>
		/// The batch queue name.
		/// </summary>
		[ServiceRequired, Description("The batch queue name.")]
		public string Name;

		/// <summary>
		/// The batch queue display name.
		/// </summary>
		[ServiceRequired, Description("The batch queue display name.")]
		public string DisplayName;

		/// <summary>
		/// The batch queue description.
		/// </summary>
		[ServiceRequired(AllowEmptyStrings = true), Description("The batch queue description.")]
		public string Description;

		/// <summary>
		/// Waiting period between two database requests to retrieve batch jobs, in timespan format (d.hh:mm:ss.fff).
		/// </summary>
		[ServiceRequired(AllowEmptyStrings = true), Description("Waiting period between two database requests to retrieve batch jobs, in timespan format (d.hh:mm:ss.fff).")]
		public string PollingInterval;

		/// <summary>
		/// Retention period for successfully completed jobs of this queue, in timespan format (d.hh:mm:ss.fff).
		/// </summary>
		[ServiceRequired(AllowEmptyStrings = true), Description("Retention period for successfully completed jobs of this queue, in timespan format (d.hh:mm:ss.fff).")]
		public string RetentionPeriod;

		/// <summary>
		/// Retention period for jobs that have been completed with warnings, in timespan format (d.hh:mm:ss.fff).
		/// </summary>
		[ServiceRequired(AllowEmptyStrings = true), Description("Retention period for jobs that have been completed with warnings, in timespan format (d.hh:mm:ss.fff).")]
		public string RetentionPeriodWarning;

		/// <summary>
		/// Retention period for jobs that have been completed with errors, in timespan format (d.hh:mm:ss.fff).
		/// </summary>
		[ServiceRequired(AllowEmptyStrings = true), Description("Retention period for jobs that have been completed with errors, in timespan format (d.hh:mm:ss.fff).")]
		public string RetentionPeriodError;

		/// <summary>
		/// A lock flag showing whether scheduling of batch jobs of this queue is disabled.
		/// </summary>
		[ServiceRequired, Description("A lock flag showing whether scheduling of batch jobs of this queue is disabled.")]
		public bool SchedulingLock;

	} // class BatchQueueDetailedListItemInfo

} // namespace
