/*
 * Identifies one annotated item by its kind, id and name.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    public struct AnnotationTargetInfo
    {
        public AnnotationTargetType TargetType;
        public string Id;
        public string Name;
    }
}
