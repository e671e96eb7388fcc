namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
    /// <summary>
    /// Defines how completion status is interpreted
    /// </summary>
    public enum JobCompletionStatus
    {
        /// <summary>
        /// Listed from best to worst outcome.
        /// </summary>
        Success,
        Warning,
        Error
    }
}
