#nullable enable

namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects
{
    /// <summary>
    /// Central constants for IceNet.AuditTrail (Package, object-type and association-type
    /// identifiers). These are the stable keys "spoken" by tasks and data-set references.
    /// </summary>
    public static class AuditTrailConstants
    {
        /// <summary>
        /// Package identifiers.
        /// </summary>
        public static class Package
        {
            /// <summary>Core package.</summary>
            public const string Core = "Core";

            /// <summary>AuditTrail package.</summary>
            public const string AuditTrail = "IceNet.AuditTrail";
        }

        /// <summary>
        /// Object type identifiers.
        /// </summary>
        public static class ObjType
        {
            /// <summary>AuditTrail document object type.</summary>
            public const string AuditTrail = "IceNet.AuditTrail.AuditTrail";

            /// <summary>Traceable object type (implemented abstractly by domain objects).</summary>
            public const string Traceable = "IceNet.AuditTrail.Traceable";
        }

        /// <summary>
        /// Association type (relationship) identifiers.
        /// </summary>
        public static class RelType
        {
            /// <summary>Association between an AuditTrail and its corresponding Traceable object.</summary>
            public const string AuditTrail = "IceNet.AuditTrail.AuditTrail";
        }
    }
}
