using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    /// <summary>
    /// Business object interface of the object type; its members are declared in IIntegerEnumAnnotationBase.
    /// </summary>
    public interface IIntegerEnumAnnotation : IIntegerEnumAnnotationBase, IObject
    {
    }
}
