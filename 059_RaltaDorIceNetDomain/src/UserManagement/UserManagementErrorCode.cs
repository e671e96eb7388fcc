namespace RaltaDor.IceNet.Domain.UserManagement
{
    /// <summary>
    /// Error codes of the user management.
    /// </summary>
    public enum UserManagementErrorCode
    {
        /// <summary>
        /// Codes lie in the 7400 range; values are explicit so existing codes never shift.
        /// </summary>
        Unexpected = 7400,
        InternalError = 7401,
        UserObjectNotFound = 7420,
    }
}
