using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>
    /// Represents a permission level together with its numeric score value.
    /// </summary>
    /// <remarks>Documented in the online-documentation.</remarks>
    [Description("Represents a permission level together with its numeric score value.")]
    public class AuthorizationPermissionLevelInfo
    {
        /// <summary>The display name of the permission level.</summary>
        [Description("The display name of the permission level.")]
        public string DisplayName;

        /// <summary>The numeric representation of the permission level.</summary>
        [Description("The numeric representation of the permission level.")]
        public int Level;
    }
}
