/*
 * Factory for the traceable object type, tagged by three ObjectImpl attributes, so one
 * CreateObject answers each of the three listed interfaces.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects.Implementation
{
    #region Auto generated factory class

    /// <summary>
    /// All three attributes share the Traceable type name and differ only in Interface: ITraceable,
    /// IObjectEventDestroyImpl and IObjectEventMoveImpl.
    /// </summary>
    [ObjectImpl( ObjTypeName = AuditTrailConstants.ObjType.Traceable, Interface = typeof( ITraceable ) )]
    [ObjectImpl( ObjTypeName = AuditTrailConstants.ObjType.Traceable, Interface = typeof( IObjectEventDestroyImpl ) )]
    [ObjectImpl( ObjTypeName = AuditTrailConstants.ObjType.Traceable, Interface = typeof( IObjectEventMoveImpl ) )]
    public class CTraceableImplFactory : IObjectImplFactory
    {
        #region Public methods

        public IObject CreateObject( IRepository pRepository, IObjectImpl pBaseImpl )
        {
            // Builds a new CTraceableImpl on every call.
            return new CTraceableImpl( pRepository, pBaseImpl );
        }
        #endregion
    }

    #endregion
}
