/*
 * Concrete integer-enum annotation business object that passes its repository and underlying
 * object to the base class and adds the IIntegerEnumAnnotation interface.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation
{
    public class CIntegerEnumAnnotationImpl 
    : CIntegerEnumAnnotationImplBase
    , IIntegerEnumAnnotation
    {
        public CIntegerEnumAnnotationImpl( IRepository pRepository, IObjectImpl pObject )
        : base( pRepository, pObject )
        {}
    }
}
