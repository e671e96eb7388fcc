/*
 * Lists the kinds of data a finding can concern: names, descriptions, user stamps, attributes,
 * ACLs, qualifications, permissions, the audit trail and table attributes, with All covering every
 * kind.
 */
namespace RaltaDor.IceNet.Tools.AdminCmd
{
    #region Finding enum

    public enum Finding
    {
        Name,
        Description,
        CreatedBy,
        ChangedBy,
        LockedBy,
        Attribute,
        ObjectACL,
        ObjectQualification,
        ObjectPermission,
        FolderACL,
        FolderQualification,
        FolderPermission,
        AuditTrail,
        TableAttributes,
        All
    }

    #endregion
}
