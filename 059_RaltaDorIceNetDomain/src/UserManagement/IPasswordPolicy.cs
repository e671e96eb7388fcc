namespace RaltaDor.IceNet.Domain.UserManagement
{
    /// <summary>
    /// Validates passwords against a password policy.
    /// </summary>
    public interface IPasswordPolicy
    {
        /// <summary>
        /// When the password breaks the policy, the method returns false and message carries the
        /// reason.
        /// </summary>
        bool ValidatePassword(string password, out string message);
    }
}
