using System;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service
{
    /// <summary>
    /// Represents the status and result of a completed batch job.
    /// </summary>
    [Description("Represents the status and result of a completed batch job.")]
    public class JobResult
    {
        /// <summary>
        /// The batch job ID.
        /// </summary>
        [Description("The batch job ID.")]
        public string Id { get; set; }
        /// <summary>
        /// The completion status of the batch job.
        /// </summary>
        [Description("The completion status of the batch job.")]
        public JobCompletionStatus CompletionStatus { get; set; }
        /// <summary>
        /// The reference information provided on submitting the batch job.
        /// </summary>
        [Description("The reference information provided on submitting the batch job.")]
        public string ApplicationReference { get; set; }
        /// <summary>
        /// The user that submitted the job for processing.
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
        /// <summary>
        /// The result data in serialized form.
        /// </summary>
        [Description("The result data in serialized form.")]
        public string SerializedData { get; set; }
    }
}
