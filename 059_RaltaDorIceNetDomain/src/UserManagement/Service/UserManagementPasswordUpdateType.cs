using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
    /// <summary>
    /// Determines how to update a password.
    /// </summary>
    [Description("Determines how to update a password.")]
    public enum UserManagementPasswordUpdateType
    {
        /// <summary>
        /// The update type decides which password fields the update info has to carry.
        /// </summary>
        [Description("Users has no password.")]
        NoPassword = 0,

        [Description("Password is provided as is.")]
        Password = 1,

        /// <summary>
        /// The hash and salt are stored as given.
        /// </summary>
        [Description("Password hash and salt are provided.")]
        PasswordHash = 2,
        // spellings of the product's tests (074)
        NoChange = NoPassword,
        Reset = NoPassword,
        SetPassword = Password
    }
}
