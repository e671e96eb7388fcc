using System.ComponentModel;

using RaltaDor.IceNet.Domain.UserManagement.Service;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>Represents a qualification entry assigned to an item.</summary>
    /// <remarks>Documented in the online-documentation.</remarks>
    [Description("Represents a qualification entry assigned to an item.")]
    public class AuthorizationQualificationAssignmentBaseInfo
    {
        /// <summary>The name of the party.</summary>
        [Description("The name of the party.")]
        public string PartyName;

        /// <summary>The qualification name.</summary>
        [Description("The qualification name.")]
        public string QualificationName;
    }

    /// <summary>Represents a qualification entry assigned to an item.</summary>
    /// <remarks>Documented in the online-documentation.</remarks>
    [Description("Represents a qualification entry assigned to an item.")]
    public class AuthorizationQualificationAssignmenUpdateInfo : AuthorizationQualificationAssignmentBaseInfo
    {
    }

    /// <summary>Represents a qualification entry assigned to an item.</summary>
    /// <remarks>Documented in the online-documentation.</remarks>
    [Description("Represents a qualification entry assigned to an item.")]
    public class AuthorizationQualificationAssignmenInfo : AuthorizationQualificationAssignmentBaseInfo
    {
        /// <summary>The type of the party.</summary>
        [Description("The type of the party.")]
        public UserManagementPartyType PartyType;

        /// <summary>The party display text.</summary>
        [Description("The party display text.")]
        public string PartyDisplayText;

        /// <summary>The display name of the qualification.</summary>
        [Description("The display name of the qualification.")]
        public string QualificationDisplayName;
    }
}
