using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>Represents a profile.</summary>
    /// <remarks>Documented in the online-documentation.</remarks>
    [Description("Represents a profile.")]
    public class AuthorizationProfileInfo
    {
        /// <summary>The profile ID.</summary>
        [Description("The profile ID.")]
        public string Id;

        /// <summary>The profile name.</summary>
        [Description("The profile name.")]
        public string Name;

        /// <summary>The localized profile display name.</summary>
        [Description("The localized profile display name.")]
        public string DisplayName;

        /// <summary>The localized profile description.</summary>
        [Description("The localized profile description.")]
        public string Description;
    }
}
