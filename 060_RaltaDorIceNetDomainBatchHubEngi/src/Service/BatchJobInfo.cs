using System;
using System.ComponentModel;

using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{

	/// <summary>
	/// Represents the batch job data.
	/// </summary>
	[Description("Represents the batch job data.")]
	public class BatchJobInfo
	{
		/// <summary>
		/// The batch job ID.
		/// </summary>
		[ServiceRequired, Description("The batch job ID.")]
		public string Id { get; set; }

		/// <summary>
		/// The batch job description.
		/// </summary>
		[ServiceRequired(AllowEmptyStrings = true), Description("The batch job description.")]
		public string Description { get; set; }

		/// <summary>
		/// The queue name.
		/// </summary>
		[ServiceRequired, Description("The queue name.")]
		public string QueueName { get; set; }

		/// <summary>
		/// The lane number.
		/// </summary>
		[ServiceRequired, Description("The lane number.")]
		public long Lane { get; set; }

		/// <summary>
		/// The batch job priority.
		/// </summary>
		[ServiceRequired, Description("The batch job priority.")]
		public BatchJobPriority Priority { get; set; }

		/// <summary>
		/// The batch job status.
		/// </summary>
		[ServiceRequired, Description("The batch job status.")]
		public BatchJobStatus Status { get; set; }

		/// <summary>
		/// The batch job completion status.
		/// </summary>
		[ServiceRequired, Description("The batch job completion status.")]
		public BatchJobCompletionStatus CompletionStatus { get; set; }

		/// <summary>
		/// The name of the user that submitted the job.
		/// If the job is still inactive (deferred submit) this property defines the user that created the job.
		/// </summary>
		[ServiceRequired, Description("The name of the user that submitted the job. If the job is still inactive (deferred submit) this property defines the user that created the job.")]
		public string SubmittedBy { get; set; }

		/// <summary>
		/// The point of time the batch job has been submitted.
		/// If the job is still inactive (deferred submit) this property defines the point of time the batch job has been created.
		/// </summary>
		[ServiceRequired, Description("The point of time the batch job has been submitted. If the job is still inactive (deferred submit) this property defines the point of time the batch job has been created.")]
		public DateTime SubmittedOn { get; set; }

		/// <summary>
		/// The point of time the batch job has been assigned to a worker.
		/// </summary>
		[Description("The point of time the batch job has been assigned to a worker.")]
		public DateTime ScheduledOn { get; set; }

		/// <summary>
		/// The name of the worker that picked up the job.
		/// </summary>
		[Description("The name of the worker that picked up the job.")]
		public string ProcessedBy { get; set; }

		/// <summary>
		/// The point of time the batch job has been completed.
		/// </summary>
		[Description("The point of time the batch job has been completed.")]
		public DateTime CompletedOn { get; set; }

	} // class BatchJobInfo

} // namespace
