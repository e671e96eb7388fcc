/*
 * Groups an object type with its supertypes and attribute definitions.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    public struct ObjectTypeDetails
    {
        public ObjectTypeInfo ObjTypeInfo;
        public ObjectTypeInfo[] SuperTypes;
        public AttrDefInfo[] AttrDefsInfo;
    }
}
