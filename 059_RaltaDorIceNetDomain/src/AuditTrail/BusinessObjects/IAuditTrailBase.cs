/*
 * Generated base contract of an audit trail: an Extension attribute, attribute-set access, and the
 * AuditTrailReverse relationship typed to ITraceable.
 */
using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects
{
    /// <summary>
    /// Auto generated interface
    /// </summary>
    public interface IAuditTrailBase : IObject
    {
        #region Accessors For Attribute "Extension"
        string Extension { get; set; }

        bool TryGetExtension( out string value );
        /// <summary>
        /// The assigned flag has a setter as well as a getter.
        /// </summary>
        bool IsExtensionAssigned { get; set; }
        #endregion

        void SetAttributes( AuditTrailAttributeSet pAttributes );

        AuditTrailAttributeSet GetAttributes();

        #region Accessors For Relationship "AuditTrailReverse"
        ITraceable AuditTrailReverse { get; set; }
        /// <summary>
        /// Returns a bool and hands the linked ITraceable through the out parameter.
        /// </summary>
        bool TryGetAuditTrailReverse( out ITraceable pItem );
        #endregion
    }
}
