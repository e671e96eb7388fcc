/*
 * Concrete confidential-annotation business object: it passes its repository and underlying object
 * to the base class and adds the IConfidentialAnnotation interface.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation
{
    public class CConfidentialAnnotationImpl 
    : CConfidentialAnnotationImplBase
    , IConfidentialAnnotation
    {
        public CConfidentialAnnotationImpl( IRepository pRepository, IObjectImpl pObject )
        : base( pRepository, pObject )
        {}
    }
}
