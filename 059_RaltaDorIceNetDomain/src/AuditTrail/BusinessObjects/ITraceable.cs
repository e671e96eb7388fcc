/*
 * Traceable object contract: the same append and XML export members as IAuditTrail, with the
 * export methods prefixed by AuditTrail, layered on the generated base.
 */
#nullable enable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects
{
    /// <summary>
    /// Object with an audit trail
    /// </summary>
    public interface ITraceable : ITraceableBase, IObject
    {
        void Append(IAuditTrailEntry pEntry);

        void Append(ICollection<IAuditTrailEntry> entries);

        XmlReader GetAuditTrailXmlReader( string rootElementName );

        byte[] GetAuditTrailXmlContent( string rootElementName );
    }
}
