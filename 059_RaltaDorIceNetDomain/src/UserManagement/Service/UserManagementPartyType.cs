/*
 * Names the three kinds of party, user, group and role, with values 0 to 2. Folder is an alias of
 * Role and shares the value 2, so turning 2 back into a name may give either one.
 */
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
    /// <summary>
    /// Determines the type of a party.
    /// </summary>
    [Description("Determines the type of a party (user, group or role).")]
    public enum UserManagementPartyType
    {
        [Description("Users usually represent individual persons.")]
        User = 0,

        [Description("Groups represent collection of users (or other parties) that share common organizational characteristics (e.g. department).")]
        Group = 1,

        [Description("Roles are functionally identical to groups but typically focus on common functional characteristics (e.g. project managers).")]
        Role = 2,
        // spellings of the product's tests (074)
        Folder = Role
    }
}
