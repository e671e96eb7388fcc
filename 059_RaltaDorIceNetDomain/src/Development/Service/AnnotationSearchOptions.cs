namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Search options of a development annotation search
    /// </summary>
    public struct AnnotationSearchOptions
    {
        /// <summary>
        /// Flag indicating whether the search should be filtered by an annotation type
        /// </summary>
        public bool FilterByAnnotationType;
        /// <summary>
        /// Flag indicating whether the search should be filtered by a container package
        /// </summary>
        public bool FilterByContainerPackage;
        /// <summary>
        /// Flag indicating whether the search should be filtered by annotation target types
        /// </summary>
        public bool FilterByAnnotationTargetType;
        /// <summary>
        /// Flag indicating whether the search should be filtered by a target item package
        /// </summary>
        public bool FilterByTargetItemPackage;
        /// <summary>
        /// ID of the annotation type for the filtering search, if property FilterByAnnotationType is set to true.
        /// </summary>
        public string AnnotationTypeId;
        /// <summary>
        /// ID of the container package for the filtering search, if property FilterByContainerPackage is set to true.
        /// </summary>
        public string ContainerPackageId;
        /// <summary>
        /// Development annotation target types for the filtering search, if property
        /// FilterByAnnotationTargetType is set to true.
        /// </summary>
        public AnnotationTargetType[] TargetTypes;
        /// <summary>
        /// ID of the target item package for the filtering search if property FilterByTargetItemPackage is set to true.
        /// </summary>
        public string TargetItemPackage;
    }
}
