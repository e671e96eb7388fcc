/*
 * Describes an object type with IsAbstract and IsBulk flags matching ObjTypeCreate's parameters.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    public struct ObjectTypeInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public bool IsAbstract;
        public bool IsBulk;
        public string PackageId;
    }
}
