using System;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Development attribute value info.
    /// <para>
    /// The actual value is only stored as the string representation in property Value. The method IObject.GetAttribute
    /// returns an instance of class Value, which is a typed value container with an explicit conversion to and from
    /// bool, double, string, date and datetime.
    /// </para>
    /// </summary>
    public struct AttrValueInfo
    {
        /// <summary>
        /// ID of the attribute defintion
        /// </summary>
        public string AttrDefId;
        /// <summary>
        /// ID of the attribute type
        /// </summary>
        public string AttrTypeId;
        /// <summary>
        /// Attribute value type
        /// </summary>
        public RaltaDor.IceNet.Core.Model.AttrValueType AttrValueType;
        /// <summary>
        /// Flag indicating whether the attribute is assigned
        /// </summary>
        public bool IsValueAssigned;
        /// <summary>
        /// String representention of the attribute value.
        /// </summary>
        public string Value;
    }
}
