using System;

namespace RaltaDor.IceNet.Domain.Fulltext
{
    /// <summary>
    /// Ftft AuthorizationTarget
    /// </summary>
    public enum FulltextAuthorizationTarget
    {
        /// <summary>
        /// Same names and values as the Service.Interface enum; keep both in step when adding
        /// members.
        /// </summary>
        None = 0,
        Object = 1,
        Folder = 2,
        Both = 3
    };

    /// <summary>
    /// Ftft index field types
    /// </summary>
    public enum FulltextIndexFieldType
    {
        /// <summary>
        /// Order and implicit values match the Service.Interface copy; inserting members shifts the
        /// numbers.
        /// </summary>
        Name,
        Description,
        TypeDisplayName,
        CreatedBy,
        ChangedBy,
        FolderName,
        FileName,
        Attribute
    };

    /// <summary>
    /// Ftft index item types
    /// </summary>
    public enum FulltextIndexItemType
    {
        Object,
        File,
        FileVersion
    };

    /// <summary>
    /// Ftft Indexer task types
    /// </summary>
    public enum FulltextIndexTaskType
    {
        Update,
        Delete
    };
}
