/*
 * Factory tied by its ObjectImpl attribute to the audit trail object type and IAuditTrail;
 * CreateObject builds a CAuditTrailImpl from the repository and base implementation.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects.Implementation
{
    #region Auto generated factory class

    [ObjectImpl( ObjTypeName = AuditTrailConstants.ObjType.AuditTrail, Interface = typeof( IAuditTrail ) )]
    public class CAuditTrailImplFactory : IObjectImplFactory
    {
        #region Public methods

        public IObject CreateObject( IRepository pRepository, IObjectImpl pBaseImpl )
        {
            // Builds a new instance on every call; none is cached.
            return new CAuditTrailImpl( pRepository, pBaseImpl );
        }
        #endregion
    }

    #endregion
}
