using System;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.BatchHub.Engine;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Represents batch jobs to be consumed by the REST application.
    /// </summary>
    public class BatchJobInfo
    {
        /// <summary>
        /// Contains the unique ID of the batch job.
        /// </summary>
        [Required]
        public string id { get; set; }

        /// <summary>
        /// Provides a description for the batch job. If no description is given, this value
        /// is null.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        public string description { get; set; }

        /// <summary>
        /// Specifies which batch queue the batch job has. A batch job is allocated to one and only one batch
        /// queue.
        /// </summary>
        [Required]
        public string queueName { get; set; }

        /// <summary>
        /// Determines the unique, numeric identifier of the batch lane the job is situated at.
        /// If a number has no corresponding lane, it is seen as estimated future lane.
        /// </summary>
        [Required]
        public long lane { get; set; }

        /// <summary>
        /// Determines the priority of this job while being processed within the lane.
        /// </summary>
        [Required]
        public BatchJobPriority priority { get; set; }
        
        /// <summary>
        /// Specifies the current execution status of the job.
        /// </summary>
        [Required]
        public BatchJobStatus status { get; set; }

        /// <summary>
        /// Determines how the job's execution, including post processing, have been completed, i.e., successfully or with an
        /// error.
        /// </summary>
        [Required]
        public BatchJobCompletionStatus completionStatus { get; set; }

        /// <summary>
        /// Provides the name of the batch client who submitted/created the job.
        /// </summary>
        [Required]
        public string submittedBy { get; set; }

        /// <summary>
        /// Identifies the local date & time in the BatchHub server when the job has been submitted.
        /// </summary>
        [Required]
        public DateTime submittedOn { get; set; }

        /// <summary>
        /// Identifies the local date & time in the BatchHub server when the job began to be processed the last time.
        ///
        /// If the status of a job is BatchJobStatus.Completed and  the completion status is BatchJobCompletionStatus.Error,
        /// then the job is not re-schedulable anymore. In this case, the value is still the time its processing began.
        /// This value is the minimum date (DateTime.MinValue) as long as the job has not been received for processing
        /// since it was submitted, resubmitted or deactivated.
        /// </summary>
        public DateTime scheduledOn { get; set; }

        /// <summary>
        /// Provides the name of the batch worker client who processed/executed the job.
        /// This value is null as long as the job is Inactive or Waiting for execution.
        /// </summary>
        public string processedBy { get; set; }

        /// <summary>
        /// Identifies the local date & time in the BatchHub server when the job was completed after its execution.
        /// This value is the minimum date (DateTime.MinValue) as long as the job is Inactive, Waiting or Processing.
        /// </summary>
        public DateTime completedOn { get; set; }
    }
}
