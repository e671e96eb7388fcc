using System;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service
{
    /// <summary>
    /// Represents the status of a batch job.
    /// </summary>
    public class JobStatusInfo
    {
        /// <summary>
        /// The batch job ID.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// The status of the batch job (waiting, processing, complete).
        /// </summary>
        public JobStatus Status { get; set; }
        /// <summary>
        /// The completion status of the batch job.
        /// </summary>
        public JobCompletionStatus CompletionStatus { get; set; }
        /// <summary>
        /// The processing priority of the batch job.
        /// </summary>
        public JobPriority Priority { get; set; }
        /// <summary>
        /// The reference information provided on submitting the batch job.
        /// </summary>
        public string ApplicationReference { get; set; }
        /// <summary>
        /// The user who submitted the batch job.
        /// </summary>
        public string CreatedBy { get; set; }
        /// <summary>
        /// The time the job was submitted.
        /// </summary>
        public DateTime CreatedOn { get; set; }
        /// <summary>
        /// A textual description on the job (as provided by the client that submitted the job) 
        /// and/or a diagnostic description if the job could not be completed successfully.
        /// </summary>
        public string Description { get; set; }
    }
}
