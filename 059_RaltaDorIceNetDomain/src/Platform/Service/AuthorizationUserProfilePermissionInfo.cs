using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>Represents a profile permission entry.</summary>
    /// <remarks>Documented in the online-documentation.</remarks>
    [Description("Represents a profile permission entry.")]
    public class AuthorizationUserProfilePermissionInfo
    {
        /// <summary>The profile name.</summary>
        [Description("The profile name.")]
        public string ProfileName;

        /// <summary>The numeric permission score.</summary>
        [Description("The numeric permission score.")]
        public int PermissionLevel;

        /// <summary>The permission level display name.</summary>
        [Description("The permission level display name.")]
        public string PermissionLevelDisplayName;
    }
}
