using System.ComponentModel;

using RaltaDor.IceNet.Domain.UserManagement.Service;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>Represents a permission (ACL) entry assigned to an item.</summary>
    /// <remarks>Documented in the online-documentation.</remarks>
    [Description("Represents a permission (ACL) entry assigned to an item.")]
    public class AuthorizationPermissionAssignmentBaseInfo
    {
        /// <summary>The name of the party.</summary>
        [Description("The name of the party.")]
        public string PartyName;

        /// <summary>The numeric representation of the permission level.</summary>
        [Description("The numeric representation of the permission level.")]
        public int PermissionLevel;
    }

    /// <summary>Represents a permission (ACL) entry assigned to an item.</summary>
    /// <remarks>Documented in the online-documentation.</remarks>
    [Description("Represents a permission (ACL) entry assigned to an item.")]
    public class AuthorizationPermissionAssignmentUpdateInfo : AuthorizationPermissionAssignmentBaseInfo
    {
    }

    /// <summary>Represents a permission (ACL) entry assigned to an item.</summary>
    /// <remarks>Documented in the online-documentation.</remarks>
    [Description("Represents a permission (ACL) entry assigned to an item.")]
    public class AuthorizationPermissionAssignmentInfo : AuthorizationPermissionAssignmentBaseInfo
    {
        /// <summary>The type of the party.</summary>
        [Description("The type of the party.")]
        public UserManagementPartyType PartyType;

        /// <summary>The party display text.</summary>
        [Description("The party display text.")]
        public string PartyDisplayText;

        /// <summary>The display text of the permission level.</summary>
        [Description("The display text of the permission level.")]
        public string PermissionLevelDisplayName;
    }
}
