using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// Holds the parameters for a filter to be applied to batch jobs within a data service operation
	///  such as a job query.
	/// </summary>
	public class BatchJobFilterInfo
	{
		/// <summary>
		/// Enables the Name filter.
		/// </summary>
		public bool FilterQueue { get; set; }

		/// <summary>
		/// If the Name filter is enabled, this is the name of the queue for which a job list is being requested.
		/// </summary>
		public string QueueName { get; set; }

		/// <summary>
		/// Enables the Lane filter.
		/// </summary>
		public bool FilterLane { get; set; }

		/// <summary>
		/// If the Lane filter is enabled, this is the specific queue lane for which a job list is being requested.
		/// </summary>
		public long Lane { get; set; }

		/// <summary>
		/// Enables the SubmittedBy filter.
		/// </summary>
		public bool FilterSubmittedBy { get; set; }

		/// <summary>
		/// If enabled, this is the name of the user who submitted the job to the BatchHub platform.
		/// </summary>
		public string SubmittedBy { get; set; }

		/// <summary>
		/// Enables the SubmittedOn filter.
		/// </summary>
		public bool FilterSubmittedOn { get; set; }

		/// <summary>
		/// If enabled, this is how the SubmittedOn value is used to filter job records.
		/// </summary>
		public BatchJobFilterConstraintType SubmittedOnFilterType { get; set; }

		/// <summary>
		/// If enabled, this is the date at which the job was submitted to the BatchHub platform by a user.
		/// </summary>
		public DateTime SubmittedOn { get; set; }

		/// <summary>
		/// If enabled, this is another value used to filter on the SubmittedOn value.
		/// </summary>
		public DateTime SubmittedOnUpper { get; set; }

		/// <summary>
		/// Enables the ProcessedBy filter.
		/// </summary>
		public bool FilterProcessedBy { get; set; }

		/// <summary>
		/// If enabled, this is the unique name of the BatchHub worker that processed the job record.
		/// </summary>
		public string ProcessedBy { get; set; }

		/// <summary>
		/// Enables the ScheduledOn filter.
		/// </summary>
		public bool FilterScheduledOn { get; set; }

		/// <summary>
		/// If enabled, this is how the ScheduledOn value will be used to filter job records.
		/// </summary>
		public BatchJobFilterConstraintType ScheduledOnFilterType { get; set; }

		/// <summary>
		/// This is the date & time at which the job is expected to be processed from the List state.
		/// </summary>
		public DateTime ScheduledOn { get; set; }

		/// <summary>
		/// If enabled, this is another value used to filter on the ScheduledOn value.
		/// </summary>
		public DateTime ScheduledOnUpper { get; set; }

		/// <summary>
		/// Enables the CompletedOn filter.
		/// </summary>
		public bool FilterCompletedOn { get; set; }

		/// <summary>
		/// If enabled, this is how the CompletedOn value will be used to filter job records.
		/// </summary>
		public BatchJobFilterConstraintType CompletedOnFilterType { get; set; }

		/// <summary>
		/// If enabled, this is the date & time at which the job entered the Completed or Failed state.
		/// </summary>
		public DateTime CompletedOn { get; set; }

		/// <summary>
		/// If enabled, this is another value used to filter on the CompletedOn value.
		/// </summary>
		public DateTime CompletedOnUpper { get; set; }

		/// <summary>
		/// Enables the Status filter.
		/// </summary>
		public bool FilterStatus { get; set; }

		/// <summary>
		/// The job status.
		/// </summary>
		public BatchJobStatus Status { get; set; }

		/// <summary>
		/// Enables the Completion Status filter.
		/// </summary>
		public bool FilterCompletionStatus { get; set; }

		/// <summary>
		/// The job Completion status.
		/// </summary>
		public BatchJobCompletionStatus CompletionStatus { get; set; }

		/// <summary>
		/// Enables the ProcessingExpired filter.
		/// </summary>
		public bool FilterProcessingExpired { get; set; }

		/// <summary>
		/// Enables the Priority filter.
		/// </summary>
		public bool FilterPriority { get; set; }

		/// <summary>
		/// If enabled, this is how the job priority will be used to filter job records.
		/// </summary>
		public BatchJobFilterConstraintType PriorityFilterType { get; set; }

		/// <summary>
		/// Current execution priority.
		/// </summary>
		public BatchJobPriority Priority { get; set; }

		/// <summary>
		/// Upper priority reference range value.
		/// </summary>
		public BatchJobPriority PriorityUpper { get; set; }

		/// <summary>
		/// Enables the DependenciesOf filter.
		/// </summary>
		public bool FilterDependenciesOf { get; set; }

		/// <summary>
		/// Specifies the job ID to find dependencies of.
		/// </summary>
		public string DependenciesOf { get; set; }

		/// <summary>
		/// Enables the DependingOn filter.
		/// </summary>
		public bool FilterDependingOn { get; set; }

		/// <summary>
		/// Specifies the job ID to find dependents of.
		/// </summary>
		public string DependingOn { get; set; }

		/// <summary>
		/// The properties for filtering.
		/// </summary>
		public BatchJobFilterPropertyInfo[] Properties { get; set; }

	} // class BatchJobFilterInfo
} // namespace ....
