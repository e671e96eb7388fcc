namespace RaltaDor.IceNet.Domain.BatchHub.Engine
{
    /// <summary>
    /// BatchHub Engine - Error codes.
    /// </summary>
    public enum BatchHubEngineErrorCode
    {
        /// <summary>
        /// Unexpected error.
        /// </summary>
        Unexpected = 7100,

        /// <summary>
        /// Internal error. The error code indicates that some internal logic did not pass a validation
        /// (e. g. a value cannot be parsed or is out of range etc.).
        /// </summary>
        InternalError = 7101,

        /// <summary>
        /// A deadlock situation has been detected. Retry current operation.
        /// </summary>
        Deadlock = 7110,

        /// <summary>
        /// The method requires an HttpVaultClient to store or retrieve data.
        /// </summary>
        MethodSupportedForHttpVaultOnly = 7120,

        /// <summary>
        /// The queue name could not be found.
        /// </summary>
        QueueNameNotFound = 7130,

        /// <summary>
        /// The queue name can only be deleted if there are no unprocessed jobs.
        /// </summary>
        QueueNameDeleteNotEmpty = 7131,

        /// <summary>
        /// Property name ({0}) for the queue name ({1}) could not be found.
        /// </summary>
        QueueNamePropertyNameNotFound = 7132,

        /// <summary>
        /// Invalid property value for the property name ({0}) (must match {1}).
        /// </summary>
        QueueNamePropertyNameInvalidValueFormat = 7133,

        /// <summary>
        /// The worker name could not be found (it may be still initializing).
        /// </summary>
        WorkerNameNotFound = 7140,

        /// <summary>
        /// The worker name already exists. Thats is due to an outdated entry or that this worker is still active.
        /// </summary>
        WorkerNameAlreadyExists = 7141,

        /// <summary>
        /// The job ID {0} could not be found.
        /// </summary>
        JobIdNotFound = 7150,

        /// <summary>
        /// No filter has been requested (at least one must be provided).
        /// </summary>
        JobFilterError = 7151,

        /// <summary>
        /// Invalid job completion status (valid: Success, Warning or Error).
        /// </summary>
        JobInvalidCompletionStatus = 7152,

        /// <summary>
        /// Invalid job lane ({0}, valid range: -9223372036854775808 to 9223372036854775807).
        /// </summary>
        JobInvalidLane = 7153,

        /// <summary>
        /// Invalid job attachment creation info (provide field {0}).
        /// </summary>
        JobInvalidAttachmentCreateInfo = 7154,

        /// <summary>
        /// The job has already been submitted.
        /// </summary>
        JobCannotSubmitAlreadySubmitted = 7160,

        /// <summary>
        /// Only jobs in status {1} can be re-submitted ({0} has a status of {2}).
        /// </summary>
        JobCannotResubmitDueToStatus = 7161,

        /// <summary>
        /// Only jobs in status {1} can be de-activated ({0} has a status of {2}).
        /// </summary>
        JobCannotDeactivateDueToStatus = 7162,

        /// <summary>
        /// Only non-scheduled jobs can be deleted ({0} has a status of {1}).
        /// </summary>
        JobCannotDeleteWrongStatusAssumption = 7163
    }
}
