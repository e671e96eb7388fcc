using System;

namespace RaltaDor.IceNet.Domain.Fulltext.Service.Interface
{
    /// <summary>
    /// Represents the (known) categories of failures.
    /// </summary>
    public enum ServiceErrorCategory
    {
        /// <summary>
        /// No error
        /// </summary>
        None,
        /// <summary>
        /// Connection error
        /// </summary>
        ConnectionError,
        /// <summary>
        /// Not authenticated
        /// </summary>
        NotAuthenticated,
        /// <summary>
        /// Not authorized
        /// </summary>
        NotAuthorized,
        /// <summary>
        /// Other
        /// </summary>
        Other,
    }

    /// <summary>
    /// Relationship direction
    /// </summary>
    public enum RelDirection
    {
        /// <summary>
        /// Direction of a relationship as seen from its source.
        /// </summary>
        Forward,
        Reverse
    }

    /// <summary>
    /// Ftft index field types
    /// </summary>
    public enum FulltextIndexFieldType
    {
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

    /// <summary>
    /// Ftft AuthorizationTarget
    /// </summary>
    public enum FulltextAuthorizationTarget 
    { 
        /// <summary>
        /// Flag-like values: Both is Object | Folder.
        /// </summary>
        None =0, 
        Object=1, 
        Folder=2, 
        Both=3 
    };

}
