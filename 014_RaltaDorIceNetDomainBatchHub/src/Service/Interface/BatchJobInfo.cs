using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// Holds informational properties for a BatchHub job.
	/// </summary>
	public class BatchJobInfo
	{
		/// <summary>
		/// This is the unique ID of the job.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Generic description string for the job.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// This is the unique name of the queue where the job record exists.
		/// </summary>
		public string QueueName { get; set; }

		/// <summary>
		/// This is the unique ID of the queue lane that the job currently is in.
		/// </summary>
		public long Lane { get; set; }

		/// <summary>
		/// This is the priority of the job.
		/// </summary>
		public BatchJobPriority Priority { get; set; }

		/// <summary>
		/// This is the current status of the job.
		/// </summary>
		public BatchJobStatus Status { get; set; }

		/// <summary>
		/// This is the current completion status of the job.
		/// </summary>
		public BatchJobCompletionStatus CompletionStatus { get; set; }

		/// <summary>
		/// This is the name of the user who submitted the job to the BatchHub platform.
		/// </summary>
		public string SubmittedBy { get; set; }

		/// <summary>
		/// This is the date & time at which the job was submitted to the BatchHub platform by a user.
		/// </summary>
		public DateTime SubmittedOn { get; set; }

		/// <summary>
		/// This is the date & time at which the job is expected to be processed from the List state.
		/// </summary>
		public DateTime ScheduledOn { get; set; }

		/// <summary>
		/// This is the unique name of the BatchHub worker that actually processed the job, or is
		/// in the process of processing the job.
		/// </summary>
		public string ProcessedBy { get; set; }

		/// <summary>
		/// This is the date & time at which the job entered the Completed or Failed state.
		/// </summary>
		public DateTime CompletedOn { get; set; }

	} // class BatchJobInfo
} // namespace ....
