namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Development annotation target info
    /// </summary>
    public struct AnnotationTargetInfo
    {
        /// <summary>
        /// Target type of the annotation
        /// </summary>
        public AnnotationTargetType TargetType;
        /// <summary>
        /// Annotation ID
        /// </summary>
        public string Id;
        /// <summary>
        /// Annotation name
        /// </summary>
        public string Name;
    }

    /// <summary>
    /// Development annotation target types
    /// </summary>
    public enum AnnotationTargetType
    {
        /// <summary>Corresponds to PackageBO development annotation target-type enum value.</summary>
        Package,
        /// <summary>Corresponds to AttrTypeBO development annotation target-type enum value.</summary>
        AttrType,
        /// <summary>Corresponds to ObjTypeBO development annotation target-type enum value.</summary>
        ObjType,
        /// <summary>Corresponds to RelTypeBO development annotation target-type enum value.</summary>
        RelType,
        /// <summary>Corresponds to ObjAttrDefBO development annotation target-type enum value.</summary>
        ObjAttrDef,
        /// <summary>Corresponds to RelAttrDefBO development annotation target-type enum value.</summary>
        RelAttrDef
    }
}
