namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// A job queue. Other calls must reference the queue by Name and never by DisplayName.
    /// </summary>
    public class BatchQueueInfo
    {
        /// <summary>
        /// Name of the queue. This is mainly used as a technical identifier that is used in other methods
        /// to reference the queue.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// An optional, alternative, non-technical name for the queue. Do not use this parameter as
        /// a technical identifier. The Name (not the DisplayName) uniquely identifies the queue.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// A description of the queue.
        /// </summary>
        public string Description { get; set; }
    }
}
