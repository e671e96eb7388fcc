namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// A worker. Name combines a base name and an index and is the key used in job logs.
    /// NotificationInterval is a string of milliseconds, so 300000 means 5 minutes, and it must be
    /// parsed before it can be used as a number.
    /// </summary>
    public class BatchWorkerInfo
    {
        /// <summary>
        /// The unique name of the worker, containing the main name + an index. This name is used in other methods to
        /// reference the worker and update its configuration. It is also used internally in the batch job logging to
        /// determine which worker processed a batch job.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Textual descriptive information about the worker.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Notification interval property specifies how frequently the worker polls for new jobs. 
        /// Specified in milliseconds.
        /// 1 minute: 60000
        /// 5 minutes: 300000
        /// 15 minutes: 900000
        /// 30 minutes: 1800000
        /// 1 hour: 3600000
        /// 24 hours: 86400000
        /// </summary>
        public string NotificationInterval { get; set; }

        /// <summary>
        /// The last time the worker poll for a job.
        /// </summary>
        public System.DateTime LastActive { get; set; }
    }
}
