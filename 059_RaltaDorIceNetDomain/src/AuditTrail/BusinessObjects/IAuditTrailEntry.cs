#nullable enable

using System.Xml;

namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects
{
    /// <summary>
    /// Entry of an audit trail
    /// </summary>
    public interface IAuditTrailEntry
    {
        /// <summary>
        /// Writes this entry as XML to the given writer.
        /// </summary>
        void Serialize( XmlWriter pXmlWriter );
    }
}
