using System.Collections.Generic;

using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    /// <summary>
    ///  Defines a common interface for business classes that represent an IntegerEnumAnnotation object.
    /// </summary>
    public interface IIntegerEnumAnnotationBase : IObject
    {
        #region Attribute Set Functions

        /// <summary>
        /// Sets the specified attribute set.
        /// </summary>
        void SetAttributes(IntegerEnumAnnotationAttributeSet pAttributes);

        /// <summary>
        /// Gets the specified attribute set.
        /// </summary>
        IntegerEnumAnnotationAttributeSet GetAttributes();

        #endregion Attribute Set Functions

        #region Table Attribute Functions

        /// <summary>
        /// Sets the table attribute rows.
        /// </summary>
        void SetTableAttributes(ICollection<IntegerEnumAnnotationTableAttributeRow> aTableRows);

        /// <summary>
        /// Gets a template row for the table attributes.
        /// </summary>
        IntegerEnumAnnotationTableAttributeRow GetTableAttributesTemplateRow();

        /// <summary>
        /// Gets the table attribute rows.
        /// </summary>
        List<IntegerEnumAnnotationTableAttributeRow> GetTableAttributes();

        #endregion Table Attribute Functions
    }
}
