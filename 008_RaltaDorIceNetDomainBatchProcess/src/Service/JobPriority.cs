namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service
{
    /// <summary>
    /// The priority of a batch job as available at job submission time.
    /// </summary>
    public enum JobPriority
    {
        /// <summary>
        /// The job has a very low priority and will be processed with the least priority.
        /// </summary>
        VeryLow = 0,
        /// <summary>
        /// The job has a low priority and will be processed with a low priority.
        /// </summary>
        Low = 1,
        /// <summary>
        /// The job has a normal priority and will be processed with a normal priority.
        /// </summary>
        Normal = 2,
        /// <summary>
        /// The job has a high priority and will be processed with a high priority.
        /// </summary>
        High = 3,
        /// <summary>
        /// The job has a very high priority and will be processed with the highest priority.
        /// </summary>
        VeryHigh = 4
    }
}
