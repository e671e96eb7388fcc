using System;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Development attribute definition info
    /// </summary>
    public struct AttrDefInfo
    {
        /// <summary>
        /// Attribute definition ID
        /// </summary>
        public string Id;
        /// <summary>
        /// Attribute definition name
        /// </summary>
        public string Name;
        /// <summary>
        /// Attribute definition display name
        /// </summary>
        public string DisplayName;
        /// <summary>
        /// Attribute definition description
        /// </summary>
        public string Description;
        /// <summary>
        /// Attribute storage type of the attribute definition's attribute
        /// </summary>
        public AttrStorageType StorageType;
        /// <summary>
        /// Object type ID of the attribute definition object type
        /// </summary>
        public string ObjTypeId;
        /// <summary>
        /// Attribute type ID of the definition's attribute type
        /// </summary>
        public string AttrTypeId;
        /// <summary>
        /// Attribute type name
        /// </summary>
        public string AttrTypeName;
        /// <summary>
        /// Attribute type display name
        /// </summary>
        public string AttrTypeDisplayName;
        /// <summary>
        /// Attribute type unit of measure (UOM)
        /// </summary>
        public string AttrTypeUom;
        /// <summary>
        /// Attribute type range specification
        /// </summary>
        public string AttrTypeRangeSpec;
        /// <summary>
        /// Attribute type value type
        /// </summary>
        public RaltaDor.IceNet.Core.Model.AttrValueType AttrTypeValueType;
    }
}
