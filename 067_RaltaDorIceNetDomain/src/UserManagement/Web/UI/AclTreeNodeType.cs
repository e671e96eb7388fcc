namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    /// <summary>
    /// Kinds of node in the access-control tree.
    /// </summary>
    public enum AclTreeNodeType
    {
        Groups,
        Roles,
        Users,
        Parties,
        Group,
        Role,
        User,
        SystemAuthorizations,
        SystemAuthorization,
        /// <summary>
        /// No "type" given: the party creation page builds the group form.
        /// </summary>
        Undetermined
    }
}
