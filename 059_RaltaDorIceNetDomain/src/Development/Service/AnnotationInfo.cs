namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Development annotation info
    /// </summary>
    public struct AnnotationInfo
    {
        /// <summary>
        /// Annotation ID
        /// </summary>
        public string Id;
        /// <summary>
        /// Annotation name
        /// </summary>
        public string Name;
        /// <summary>
        /// Annotation description
        /// </summary>
        public string Description;
        /// <summary>
        /// ID of the field object type
        /// </summary>
        public string ObjTypeId;
        /// <summary>
        /// Name of the field object type
        /// </summary>
        public string ObjTypeName;
        /// <summary>
        /// Display name of the field object type
        /// </summary>
        public string ObjTypeDisplayName;
        /// <summary>
        /// Annotation target info
        /// </summary>
        public AnnotationTargetInfo Target;
        /// <summary>
        /// ID of the modeling package, in which the field object is contained
        /// </summary>
        public string PackageId;
        /// <summary>
        /// Name of the modeling package, in which the field object is contained
        /// </summary>
        public string PackageName;
        /// <summary>
        /// Display name of the modeling package, in which the field object is contained
        /// </summary>
        public string PackageDisplayName;
    }
}
