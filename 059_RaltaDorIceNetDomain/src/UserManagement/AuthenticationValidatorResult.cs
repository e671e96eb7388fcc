namespace RaltaDor.IceNet.Domain.UserManagement
{
    /// <summary>
    /// Result of an authentication validation.
    /// </summary>
    public enum AuthenticationValidatorResult
    {
        /// <summary>
        /// SkipToDefault passes the decision on to the default validation instead of succeeding or
        /// failing here.
        /// </summary>
        Success = 0,
        Failed = 1,
        SkipToDefault = 2,
    }
}
