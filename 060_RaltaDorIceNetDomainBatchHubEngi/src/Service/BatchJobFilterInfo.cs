using System;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{

	/// <summary>
	/// Filter definition for job list methods.
	/// </summary>
	[Description("Filter definition for job list methods.")]
	public class BatchJobFilterInfo
	{
		/// <summary>
		/// Filter by queue name.
		/// </summary>
		[Description("Filter by queue name.")]
		public bool FilterQueue;
		/// <summary>
		/// The queue name filter value.
		/// </summary>
		[Description("The queue name filter value.")]
		public string QueueName;

		/// <summary>
		/// Filter by lane number.
		/// </summary>
		[Description("Filter by lane number.")]
		public bool FilterLane;
		/// <summary>
		/// The lane number filter value.
		/// </summary>
		[Description("The lane number filter value.")]
		public long Lane;

		/// <summary>
		/// Filter by [SubmittedBy].
		/// </summary>
		[Description("Filter by [SubmittedBy].")]
		public bool FilterSubmittedBy;
		/// <summary>
		/// The [SubmittedBy] filter value.
		/// </summary>
		[Description("The [SubmittedBy] filter value.")]
		public string SubmittedBy;

		/// <summary>
		/// Filter by [SubmittedOn].
		/// </summary>
		[Description("Filter by [SubmittedOn].")]
		public bool FilterSubmittedOn;
		/// <summary>
		/// The constraint type. Defines how filter parameters and actual values will be compared.
		/// </summary>
		[Description("The constraint type. Defines how filter parameters and actual values will be compared.")]
		public BatchJobFilterConstraintType SubmittedOnFilterType;
		/// <summary>
		/// The [SubmittedOn] filter value.  If [SubmittedOnFilterType] is set to [Between] this represents the lower value.
		/// </summary>
		[Description("The [SubmittedOn] filter value. If [SubmittedOnFilterType] is set to [Between] this represents the lower value.")]
		public DateTime SubmittedOn;
		/// <summary>
		/// If [SubmittedOnFilterType] is set to [Between] this represents the upper value.
		/// </summary>
		[Description("If [SubmittedOnFilterType] is set to [Between] this represents the upper value.")]
		public DateTime SubmittedOnUpper;

		/// <summary>
		/// Filter by [ProcessedBy].
		/// </summary>
		[Description("Filter by [ProcessedBy].")]
		public bool FilterProcessedBy;
		/// <summary>
		/// The [ProcessedBy] filter value.
		/// </summary>
		[Description("The [ProcessedBy] filter value.")]
		public string ProcessedBy;

		/// <summary>
		/// Filter by [ScheduledOn].
		/// </summary>
		[Description("Filter by [ScheduledOn].")]
		public bool FilterScheduledOn;
		/// <summary>
		/// The constraint type. Defines how filter parameters and actual values will be compared.
		/// </summary>
		[Description("The constraint type. Defines how filter parameters and actual values will be compared.")]
		public BatchJobFilterConstraintType ScheduledOnFilterType;
		/// <summary>
		/// The [ScheduledOn] filter value.  If [ScheduledOnFilterType] is set to [Between] this represents the lower value.
		/// </summary>
		[Description("The [ScheduledOn] filter value. If [ScheduledOnFilterType] is set to [Between] this represents the lower value.")]
		public DateTime ScheduledOn;
		/// <summary>
		/// If [ScheduledOnFilterType] is set to [Between] this represents the upper value.
		/// </summary>
		[Description("If [ScheduledOnFilterType] is set to [Between] this represents the upper value.")]
		public DateTime ScheduledOnUpper;

		/// <summary>
		/// Filter by [CompletedOn].
		/// </summary>
		[Description("Filter by [CompletedOn].")]
		public bool FilterCompletedOn;
		/// <summary>
		/// The constraint type. Defines how filter parameters and actual values will be compared.
		/// </summary>
		[Description("The constraint type. Defines how filter parameters and actual values will be compared.")]
		public BatchJobFilterConstraintType CompletedOnFilterType;
		/// <summary>
		/// The [CompletedOn] filter value.  If [CompletedOnFilterType] is set to [Between] this represents the lower value.
		/// </summary>
		[Description("The [CompletedOn] filter value. If [CompletedOnFilterType] is set to [Between] this represents the lower value.")]
		public DateTime CompletedOn;
		/// <summary>
		/// If [CompletedOnFilterType] is set to [Between] this represents the upper value.
		/// </summary>
		[Description("If [CompletedOnFilterType] is set to [Between] this represents the upper value.")]
		public DateTime CompletedOnUpper;

		/// <summary>
		/// Filter by [Status].
		/// </summary>
		[Description("Filter by [Status].")]
		public bool FilterStatus;
		/// <summary>
		/// The [Status] filter value.
		/// </summary>
		[Description("The [Status] filter value.")]
		public BatchJobStatus Status;

		/// <summary>
		/// Filter by [CompletionStatus].
		/// </summary>
		[Description("Filter by [CompletionStatus].")]
		public bool FilterCompletionStatus;
		/// <summary>
		/// The [CompletionStatus] filter value.
		/// </summary>
		[Description("The [CompletionStatus] filter value.")]
		public BatchJobCompletionStatus CompletionStatus;

		/// <summary>
		/// Filter by processing expiration: List jobs that are [Processing] and their [ProcessingDuration] is exceeded.
		/// </summary>
		[Description("Filter by processing expiration: List jobs that are [Processing] and their [ProcessingDuration] is exceeded.")]
		public bool FilterProcessingExpired;

		/// <summary>
		/// Filter by [Priority].
		/// </summary>
		[Description("Filter by [Priority].")]
		public bool FilterPriority;
		/// <summary>
		/// The constraint type. Defines how filter parameters and actual values will be compared.
		/// </summary>
		[Description("The constraint type. Defines how filter parameters and actual values will be compared.")]
		public BatchJobFilterConstraintType PriorityFilterType;
		/// <summary>
		/// The [Priority] filter value. If [PriorityFilterType] is set to [Between] this represents the lower value.
		/// </summary>
		[Description("The [Priority] filter value. If [PriorityFilterType] is set to [Between] this represents the lower value.")]
		public BatchJobPriority Priority;
		/// <summary>
		/// If [PriorityFilterType] is set to [Between] this represents the upper value.
		/// </summary>
		[Description("If [PriorityFilterType] is set to [Between] this represents the upper value.")]
		public BatchJobPriority PriorityUpper;

		/// <summary>
		/// Filter by job dependencies (jobs that a specific job depends on).
		/// </summary>
		[Description("Filter by job dependencies (jobs that a specific job depends on).")]
		public bool FilterDependenciesOf;
		/// <summary>
		/// List job dependencies (jobs that the job with this ID depends on).
		/// </summary>
		[Description("List job dependencies (jobs that the job with this ID depends on).")]
		public string DependenciesOf;

		/// <summary>
		/// Filter by depending on (jobs that depend on a specific job).
		/// </summary>
		[Description("Filter by depending on (jobs that depend on a specific job).")]
		public bool FilterDependingOn;
		/// <summary>
		/// List jobs that depend on the job with this ID.
		/// </summary>
		[Description("List jobs that depend on the job with this ID.")]
		public string DependingOn;

		/// <summary>
		/// The filter criteria related to properties.
		/// </summary>
		[Description("The filter criteria related to properties.")]
		public BatchJobFilterPropertyInfo[] Properties;

	} // class BatchJobFilterInfo

} // namespace
