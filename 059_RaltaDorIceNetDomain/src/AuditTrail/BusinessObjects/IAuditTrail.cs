/*
 * Audit trail document contract: the generated base accessors plus appending entries and exporting
 * them as XML, where each IAuditTrailEntry can write itself to an XmlWriter.
 */
#nullable enable

using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects
{
    /// <summary>
    /// Audit trail document of a traceable object
    /// </summary>
    public interface IAuditTrail : IAuditTrailBase, IObject
    {
        void Append(IAuditTrailEntry pEntry);

        void Append(ICollection<IAuditTrailEntry> entries);

        /// <summary>
        /// The caller supplies the name of the XML root element.
        /// </summary>
        XmlReader GetXmlReader( string rootElementName );

        byte[] GetXmlContent( string rootElementName );
    }
}
