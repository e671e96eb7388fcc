namespace RaltaDor.IceNet.Domain.BatchProcessing.Service {

    //--------------------------------------------------------------------------------------------------
    //
    // Enumerations
    //
    //--------------------------------------------------------------------------------------------------

    /// <summary>
    /// Job status called by the client service.
    /// </summary>
    public enum JobStatus {
        /// <summary>
        /// Job is waiting.
        /// </summary>
        Waiting = 0,
        /// <summary>
        /// Job is processing.
        /// </summary>
        Processing,
        /// <summary>
        /// Job is completed.
        /// </summary>
        Completed
    }

    /// <summary>
    /// Job completion status.
    /// </summary>
    public enum JobCompletionStatus {
        /// <summary>
        /// Job completed successfully.
        /// </summary>
        Success = 0,
        /// <summary>
        /// Job completed, but warnings are produced.
        /// </summary>
        Warning,
        /// <summary>
        /// Job completed with an error.
        /// </summary>
        Error,
    }

    /// <summary>
    /// Job result state.
    /// </summary>
    public enum JobResultStatus {
        /// <summary>
        /// Result state is unknown.
        /// </summary>
        NotAvailable = 0,
        /// <summary>
        /// Job is waiting.
        /// </summary>
        Waiting,
        /// <summary>
        /// Job is processing.
        /// </summary>
        Processing,
        /// <summary>
        /// Job is completed.
        /// </summary>
        Completed
    }

    /// <summary>
    /// Job priority.
    /// </summary>
    public enum JobPriority {
        /// <summary>
        /// Lowest possible background processing.
        /// </summary>
        VeryLow = 0,
        /// <summary>
        /// High background processing.
        /// </summary>
        Low,
        /// <summary>
        /// Normal processing.
        /// </summary>
        Normal,
        /// <summary>
        /// Low foreground processing.
        /// </summary>
        High,
        /// <summary>
        /// Highest possible foreground processing.
        /// </summary>
        VeryHigh
    }

}
