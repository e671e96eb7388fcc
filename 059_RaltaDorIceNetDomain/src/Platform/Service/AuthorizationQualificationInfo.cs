using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>Represents a qualification.</summary>
    /// <remarks>Documented in the online-documentation.</remarks>
    [Description("Represents a qualification.")]
    public class AuthorizationQualificationInfo
    {
        /// <summary>The qualification ID.</summary>
        [Description("The qualification ID.")]
        public string Id;

        /// <summary>The qualification name.</summary>
        [Description("The qualification name.")]
        public string Name;

        /// <summary>The localized qualification display name.</summary>
        [Description("The localized qualification display name.")]
        public string DisplayName;

        /// <summary>The localized qualification description.</summary>
        [Description("The localized qualification description.")]
        public string Description;
    }
}
