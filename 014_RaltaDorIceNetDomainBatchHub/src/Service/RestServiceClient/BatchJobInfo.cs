namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// Snapshot of one batch job. Id is assigned by the platform and is the only unique key.
    /// CompletedOn and CompletionStatus only have a meaning once the job has completed. Before
    /// that, CompletedOn holds the DateTime default, not null, so callers should check Status
    /// first. ScheduledOn may lie in the past, and then the job runs as soon as a worker is free.
    /// SubmittedOn is given in GMT, and Lane is only planned.
    /// </summary>
    public class BatchJobInfo
    {
        /// <summary>
        /// The platform assigned unique identifier of the batch job.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// A description of the batch job.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The name of the queue that the BatchJob belongs to.
        /// </summary>
        public string QueueName { get; set; }

        /// <summary>
        /// [PLANNED] A logical sub-divider of a queue. Due to the nature of Batch retrieval, which workers will
        /// receive jobs from the queue via polling, this is primarily meant to allow further control of
        /// how jobs will be processed by a group of workers. Lanes may be considered similar to how queues
        /// in Windows allow for multiple job sort queues for one printer, and then allows users to specify the
        /// priority of the queue as a printing option.
        /// </summary>
        public long Lane { get; set; }

        /// <summary>
        /// Indicates the processing priority of the BatchJob.
        /// </summary>
        public BatchJobPriority Priority { get; set; }

        /// <summary>
        /// The status of the BatchJob.
        /// </summary>
        public BatchJobStatus Status { get; set; }

        /// <summary>
        /// If the job has already been completed this property determines whether the job has been completed successfully or not.
        /// </summary>
        public BatchJobCompletionStatus CompletionStatus { get; set; }

        /// <summary>
        /// The user identifier of the user that submitted this Batch job.
        /// </summary>
        public string SubmittedBy { get; set; }

        /// <summary>
        /// The DateTime the job was submitted as a Date in GMT.
        /// </summary>
        public System.DateTime SubmittedOn { get; set; }

        /// <summary>
        /// The DateTime the job is set to be started for. If this date is in the past the job is processed as soon
        /// as a worker is available to process the job. This can be in past submitting a job in WaitProcessing.
        /// </summary>
        public System.DateTime ScheduledOn { get; set; }

        /// <summary>
        /// The user identifier of the user that process this BatchJob.
        /// </summary>
        public string ProcessedBy { get; set; }

        /// <summary>
        /// The DateTime the job was completed.
        /// </summary>
        public System.DateTime CompletedOn { get; set; }
    }
}
