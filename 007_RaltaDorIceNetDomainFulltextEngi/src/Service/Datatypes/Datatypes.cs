// ReSharper disable All

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes
{
    /// <summary>
    /// Defines the engine authorization target to check in search results.
    /// </summary>
    public enum FulltextAuthorizationTarget
    {
        /// <summary>
        /// Nothing is authorized (=== no search results).
        /// </summary>
        None,
        /// <summary>
        /// Search object items only.
        /// </summary>
        Object,
        /// <summary>
        /// Search folder items only.
        /// </summary>
        Folder,
        /// <summary>
        /// Search object and folder items.
        /// </summary>
        Both,
    }

    /// <summary>
    /// Defines the possible types of fields for indexing.
    /// </summary>
    public enum FulltextIndexFieldType
    {
        /// <summary>
        /// Object or folder name.
        /// </summary>
        Name,
        /// <summary>
        /// Object or folder description.
        /// </summary>
        Description,
        /// <summary>
        /// Display name of object type instance.
        /// </summary>
        TypeDisplayName,
        /// <summary>
        /// User login of creating user.
        /// </summary>
        CreatedBy,
        /// <summary>
        /// User login of user performing last change.
        /// </summary>
        ChangedBy,
        /// <summary>
        /// Folder name.
        /// </summary>
        FolderName,
        /// <summary>
        /// File name.
        /// </summary>
        FileName,
        /// <summary>
        /// Generic attribute data (freetext).
        /// </summary>
        Attribute,
    }

    /// <summary>
    /// Defines the possible types of indexing task item to be updated.
    /// </summary>
    public enum FulltextIndexItemType
    {
        /// <summary>
        /// Whole object and all its properties.
        /// </summary>
        Object,
        /// <summary>
        /// File and its attributes.
        /// </summary>
        File,
        /// <summary>
        /// Single file version.
        /// </summary>
        FileVersion,
    }
    // ================================================================================================


    public enum FulltextIndexTaskType
    {
        /// <summary>
        /// No explicit values, so Update is 0 and Delete is 1; reordering changes the number of
        /// each member wherever the number instead of the name is kept.
        /// </summary>
        Update,
        Delete,
    }
}
