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

        /// <summary>
        /// The LDAP validator's (068) names: a user bound by LDAP, a user not found or refused by LDAP, and a
        /// user with a password of its own (or Administrator), left to the default validation.
        /// </summary>
        Authenticated = Success,
        UserDoesNotExist = Failed,
        PasswordDefined = SkipToDefault,
    }
}
