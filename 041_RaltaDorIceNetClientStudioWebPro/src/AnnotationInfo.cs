/*
 * Carries one annotation's identity, its object type, the item it targets and its containing
 * package as plain fields.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    public struct AnnotationInfo
    {
        public string Id;
        public string Name;
        public string Description;
        public string ObjTypeId;
        public string ObjTypeName;
        public string ObjTypeDisplayName;
        /// <summary>
        /// A nested struct, so assigning an AnnotationInfo copies the target by value.
        /// </summary>
        public AnnotationTargetInfo Target;
        public string PackageId;
        public string PackageName;
        public string PackageDisplayName;
    }
}
