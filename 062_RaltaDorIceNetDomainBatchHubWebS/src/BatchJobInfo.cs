/*
 * Holds one batch job's summary as plain public fields, with its priority, status and completion
 * state typed by the shared enums.
 */
using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	///		Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class BatchJobInfo
	{
		public string Id;
		public string Description;
		public string QueueName;
		/// <summary>
		/// Int64 is the same width as the long Lane in BatchJobFilterInfo.
		/// </summary>
		public Int64 Lane;
		public BatchJobPriority Priority;
		public BatchJobStatus Status;
		/// <summary>
		/// 	CompletionStatus
		/// </summary>
		public BatchJobCompletionStatus CompletionStatus;
		public string SubmittedBy;
		public DateTime SubmittedOn;
		public DateTime ScheduledOn;
		public string ProcessedBy;
		public DateTime CompletedOn;
		}
}
