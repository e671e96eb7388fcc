/*
 * Holds an identifier, a name and a description as public fields, with no behaviour of its own.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    /// <summary>
    /// AttribtueSet for ConfidentialAnnotation
    /// </summary>
    public class ConfidentialAnnotationAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
    }
}
