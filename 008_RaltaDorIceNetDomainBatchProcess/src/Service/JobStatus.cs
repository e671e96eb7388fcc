namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service
{
    /// <summary>
    /// The processing state of a batch job.
    /// </summary>
    public enum JobStatus
    {
        /// <summary>
        /// The job is currently waiting to be taken for processing.
        /// </summary>
        Waiting = 0,
        /// <summary>
        /// The job is currently being processed and is not available anymore for others to process.
        /// </summary>
        Processing = 1,
        /// <summary>
        /// The job has been completed.
        /// </summary>
        Completed = 2
    }
}
