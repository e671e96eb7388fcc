/*
 * Selects which parties a list query returns, from all parties or one party type to the
 * memberships or members of a given party. Parties shares the value 0 with All, so the enum has
 * nine distinct values under ten names.
 */
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
    /// <summary>
    /// Controls how party information is retrieved.
    /// </summary>
    [Description("Controls how party information is retrieved using methods such as 'UserManagementPartyGetList'.")]
    public enum UserManagementPartyQueryKind
    {
        [Description("Retrieve all parties (user, group or role).")]
        All = 0,

        [Description("Retrieve all users.")]
        Users = 1,

        [Description("Retrieve all roles.")]
        Roles = 2,

        [Description("Retrieve all groups.")]
        Groups = 3,

        [Description("Retrieve all teams (roles and groups).")]
        Teams = 4,

        /// <summary>
        /// By their descriptions, kinds 5 to 8 need a specific party, unlike kinds 0 to 4.
        /// </summary>
        [Description("Retrieve all groups and roles that a specific party is a member of.")]
        Memberships = 5,

        [Description("Retrieve all groups and roles that a specific party is a member of. Resolve transitive membership relations.")]
        EffectiveMemberships = 6,

        [Description("Retrieve all members of a specific group or role.")]
        Members = 7,

        [Description("Retrieve all members of a specific group or role. Resolve transitive member relations.")]
        EffectiveMembers = 8,
        // spellings of the product's tests (074)
        Parties = All
    }
}
