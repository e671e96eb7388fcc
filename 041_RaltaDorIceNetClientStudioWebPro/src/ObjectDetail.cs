/*
 * Pairs an object's ObjectInfo with its attribute value array.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    public struct ObjectDetail
    {
        public ObjectInfo ObjInfo;
        public AttrValueInfo[] AttrValues;
    }
}
