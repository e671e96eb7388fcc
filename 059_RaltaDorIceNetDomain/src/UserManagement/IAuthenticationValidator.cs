using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.UserManagement
{
    /// <summary>
    /// Validates the authentication of a user.
    /// </summary>
    public interface IAuthenticationValidator
    {
        /// <summary>
        /// The message out parameter carries the reason text for the result to the caller.
        /// </summary>
        AuthenticationValidatorResult ValidateAuthentication(IDatabaseRepository pRepository, string user, string password, out string message);
    }
}
