/*
 * Bundles the filters for AnnotationSearch: four on/off switches, each beside a value field of
 * matching name.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    public struct AnnotationSearchOptions
    {
        /// <summary>
        /// In a default instance every flag is false and every value field is null.
        /// </summary>
        public bool FilterByAnnotationType;
        public bool FilterByContainerPackage;
        public bool FilterByAnnotationTargetType;
        public bool FilterByTargetItemPackage;
        public string AnnotationTypeId;
        public string ContainerPackageId;
        public AnnotationTargetType[] TargetTypes;
        public string TargetItemPackage;
    }
}
