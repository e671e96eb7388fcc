namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
    /// <summary>
    /// Defines the priority of batch jobs.
    /// </summary>
    public enum JobPriority
    {        
        /// <summary>
        /// Explicit values rank priorities, so a higher number means a more urgent job.
        /// </summary>
        VeryLow = 0,
        Low = 1,
        Normal = 2,
        High = 3,
        VeryHigh = 4
    }
}
