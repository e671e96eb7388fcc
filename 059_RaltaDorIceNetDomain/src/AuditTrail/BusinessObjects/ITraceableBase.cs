/*
 * Generated base contract of a traceable object: attribute-set access and a single-valued
 * AuditTrail relationship to an IAuditTrail.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects
{
    /// <summary>
    /// Auto generated interface
    /// </summary>
    public interface ITraceableBase : IObject
    {
        void SetAttributes( TraceableAttributeSet pAttributes );

        TraceableAttributeSet GetAttributes();

        #region Accessors For Relationship "AuditTrail"
        IAuditTrail AuditTrail { get; set; }
        #endregion
    }
}
