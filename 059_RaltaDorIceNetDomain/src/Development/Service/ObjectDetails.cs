using System;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Object info with attribute values
    /// </summary>
    public struct ObjectDetail
    {
        /// <summary>
        /// Object info
        /// </summary>
        public ObjectInfoEx ObjInfo;
        /// <summary>
        /// Array of attribute values
        /// </summary>
        public AttrValueInfo[] AttrValues;
    }

    /// <summary>
    /// Extended object info
    /// </summary>
    public struct ObjectInfoEx
    {
        /// <summary>
        /// Object ID
        /// </summary>
        public string Id;
        /// <summary>
        /// Object name
        /// </summary>
        public string Name;
        /// <summary>
        /// Object description
        /// </summary>
        public string Description;
        /// <summary>
        /// Object type ID
        /// </summary>
        public string ObjTypeId;
        /// <summary>
        /// Object type name
        /// </summary>
        public string ObjTypeName;
        /// <summary>
        /// Object type display name
        /// </summary>
        public string ObjTypeDisplayName;
        /// <summary>
        /// Folder ID
        /// </summary>
        public string FolderId;
        /// <summary>
        /// Creater ID
        /// </summary>
        public string CreatedBy;
        /// <summary>
        /// Creation date time (UTC notation)
        /// </summary>
        public string CreatedOn;
        /// <summary>
        /// Changed by ID
        /// </summary>
        public string ChangedBy;
        /// <summary>
        /// Changing date time (UTC notation)
        /// </summary>
        public string ChangedOn;
        /// <summary>
        /// Locker ID
        /// </summary>
        public string LockedBy;
        /// <summary>
        /// Locking date time (UTC notation)
        /// </summary>
        public string LockedOn;
        /// <summary>
        /// Flag indicating whether this object is a file
        /// </summary>
        public bool IsFile;
    }
}
