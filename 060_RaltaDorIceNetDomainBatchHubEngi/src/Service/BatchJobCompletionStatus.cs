using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    /// <summary>
    /// The job completion status.
    /// </summary>
    [Description("The job completion status.")]
    public enum BatchJobCompletionStatus
    {
        /// <summary>
        /// The job has not been completed.
        /// </summary>
        [Description("The job has not been completed.")]
        NotCompleted = 0,

        /// <summary>
        /// The job has been completed successfully.
        /// </summary>
        [Description("The job has been completed successfully.")]
        Success = 1,

        /// <summary>
        /// The job has been completed successfully but there are warning messages.
        /// </summary>
        [Description("The job has been completed successfully but there are warning messages.")]
        Warning = 2,

        /// <summary>
        /// the job has produced errors and has not been compelted successfully.
        /// </summary>
        [Description("The job has produced errors and has not been completed successfully.")]
        Error = 3
    }
}
