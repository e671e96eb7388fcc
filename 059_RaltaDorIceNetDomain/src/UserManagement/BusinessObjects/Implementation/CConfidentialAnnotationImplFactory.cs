/*
 * Supplies the factory that the ObjectImpl attribute ties to the type name
 * IceNet.UserManagement.ConfidentialAnnotation and the IConfidentialAnnotation interface, turning
 * a repository and base implementation into a CConfidentialAnnotationImpl.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation
{
    [ObjectImpl(ObjTypeName = "IceNet.UserManagement.ConfidentialAnnotation", Interface = typeof(IConfidentialAnnotation))]
    public class CConfidentialAnnotationImplFactory : IObjectImplFactory
    {
        ///<inheritdoc />
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            // Builds a new implementation on every call, passing both arguments through unchanged;
            // the factory itself keeps no state.
            return new CConfidentialAnnotationImpl(pRepository, pBaseImpl);
        }
    }
}
