using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>Represents a set of authorizations assigned to an item.</summary>
    /// <remarks>Documented in the online-documentation.</remarks>
    [Description("Represents a set of authorizations assigned to an item.")]
    public class AuthorizationAuthorizationAssignmenInfo
    {
        /// <summary>The permissions assigned to the item.</summary>
        [Description("The permissions assigned to the item.")]
        public AuthorizationPermissionAssignmentInfo[] Permissions;

        /// <summary>The qualifications assigned to the item.</summary>
        [Description("The qualifications assigned to the item.")]
        public AuthorizationQualificationAssignmenInfo[] Qualifications;
    }
}
