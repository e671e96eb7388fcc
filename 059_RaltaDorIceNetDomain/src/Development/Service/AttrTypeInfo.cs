using System;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Development attribute type info
    /// </summary>
    public struct AttrTypeInfo
    {
        /// <summary>
        /// Attribute type ID
        /// </summary>
        public string Id;
        /// <summary>
        /// Attribute type name
        /// </summary>
        public string Name;
        /// <summary>
        /// Attribute type display name
        /// </summary>
        public string DisplayName;
        /// <summary>
        /// Attribute type description
        /// </summary>
        public string Description;
        /// <summary>
        /// ID of the containing package
        /// </summary>
        public string PackageId;
        /// <summary>
        /// Value type of the attribute type
        /// </summary>
        public RaltaDor.IceNet.Core.Model.AttrValueType ValueType;
        /// <summary>
        /// Unit of measure (UOM) of the attribute type
        /// </summary>
        public string Uom;
        /// <summary>
        /// Range specification of the attribute type
        /// </summary>
        public string RangeSpec;
    }
}
