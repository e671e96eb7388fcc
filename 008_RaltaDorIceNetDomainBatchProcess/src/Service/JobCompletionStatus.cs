namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service
{
    /// <summary>
    /// The completion states of a batch job.
    /// </summary>
    public enum JobCompletionStatus
    {
        /// <summary>
        /// The job has been completed successfully.
        /// </summary>
        Success = 0,
        /// <summary>
        /// The job has been completed with warnings.
        /// </summary>
        Warning = 1,
        /// <summary>
        /// The job has been completed with errors.
        /// </summary>
        Error = 2,
        /// <summary>
        /// No completion state: the mark of a job that a worker has received and not yet answered (the MSMQ
        /// processing message). Kept apart from the values 1 to 3 that the MSMQ result messages carry.
        /// </summary>
        Processing = -1
    }
}
