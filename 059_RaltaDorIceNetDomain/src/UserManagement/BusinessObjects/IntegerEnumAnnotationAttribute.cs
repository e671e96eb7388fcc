/*
 * Holds plain data for an integer-enum annotation: an identifier, name and description, and table
 * rows that pair an integer with an enum name. Each row value has its own flag, so an unassigned
 * value can be told apart from zero or null.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    /// <summary>
    /// AttribtueSet for IntegerEnumAnnotation
    /// </summary>
    public class IntegerEnumAnnotationAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
    }

    /// <summary>
    /// AttributeTableRow for IntegerEnumAnnotation
    /// </summary>
    public class IntegerEnumAnnotationTableAttributeRow
    {
        public long IntegerValue;
        public bool IsIntegerValueAssigned;
        public string EnumValue;
        public bool IsEnumValueAssigned;
        public AttrValue[] AdditionalAttributes;
    }
}
