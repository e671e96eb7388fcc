/*
 * User administration node kinds: roles, users, groups and their folder nodes; None is the
 * default.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.UserAdministrationBrowser
{
    public enum NodeType
    {
        None,
        Role,
        User,
        Group,
        PartyNode_RolesFolder,
        PartyNode_GroupsFolder,
        PartyNode_UsersFolder
    }
}
