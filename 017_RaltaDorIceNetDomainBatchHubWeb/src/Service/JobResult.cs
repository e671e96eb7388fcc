namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
    /// <summary>
    /// Defines the state of a job result.
    /// </summary>
    public enum JobResultStatus
    {
        /// <summary>
        /// Unlike JobStatus, this adds NotAvailable for when no result can be reported.
        /// </summary>
        NotAvailable,
        Waiting,
        Processing,
        Completed
    }

    /// <summary>
    /// Defines the current state of a job.
    /// </summary>
    public enum JobStatus
    {
        /// <summary>
        /// The job lifecycle runs in declaration order, from Waiting through Processing to
        /// Completed.
        /// </summary>
        Waiting,
        Processing,
        Completed
    }
}
