namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service
{
    /// <summary>
    /// The possible status of a batch job result.
    /// </summary>
    public enum JobResultStatus
    {
        /// <summary>
        /// The job is not available.
        /// </summary>
        NotAvailable = 0,
        /// <summary>
        /// The job is waiting for it to be taken for processing.
        /// </summary>
        Waiting = 1,
        /// <summary>
        /// The job is currently processed by someone else.
        /// </summary>
        Processing = 2,
        /// <summary>
        /// The job has been completed.
        /// </summary>
        Completed = 3
    }
}
