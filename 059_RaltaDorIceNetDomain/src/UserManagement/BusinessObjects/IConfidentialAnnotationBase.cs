using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    /// <summary>
    ///  Defines a common interface for business classes that represent a ConfidentialAnnotation object.
    /// </summary>
    public interface IConfidentialAnnotationBase : IObject
    {
        #region Attribute Set Functions

        /// <summary>
        /// Sets the specified attribute set.
        /// </summary>
        void SetAttributes(ConfidentialAnnotationAttributeSet pAttributes);

        /// <summary>
        /// Gets the specified attribute set.
        /// </summary>
        ConfidentialAnnotationAttributeSet GetAttributes();

        #endregion Attribute Set Functions
    }
}
