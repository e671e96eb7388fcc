using System;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Object type detail info
    /// </summary>
    public struct ObjTypeDetails
    {
        /// <summary>
        /// Object type info
        /// </summary>
        public ObjTypeInfo ObjTypeInfo;
        /// <summary>
        /// Array of super type info
        /// </summary>
        public ObjTypeInfo[] SuperTypes;
        /// <summary>
        /// Array of attribute definition info
        /// </summary>
        public AttrDefInfo[] AttrDefsInfo;
    }

    /// <summary>
    /// Object type info
    /// </summary>
    public struct ObjTypeInfo
    {
        /// <summary>
        /// Object type ID
        /// </summary>
        public string Id;
        /// <summary>
        /// Object type name
        /// </summary>
        public string Name;
        /// <summary>
        /// Object type display name
        /// </summary>
        public string DisplayName;
        /// <summary>
        /// Object type description
        /// </summary>
        public string Description;
        /// <summary>
        /// Flag indicating whether this object type is abstract
        /// </summary>
        public bool IsAbstract;
        /// <summary>
        /// Flag indicating whether this object type is a bulk type
        /// </summary>
        public bool IsBulk;
        /// <summary>
        /// Package ID of the containing package
        /// </summary>
        public string PackageId;
    }
}
