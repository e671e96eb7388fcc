/*
 * Plain struct pairing an object id and an attribute definition id with an untyped value.
 */
namespace RaltaDor.IceNet.Core.Database.Implementation;

public struct AnnotationAttrValueRecord
{
    public string ObjId;
    public string AttrDefId;
    public object AttrValue;
}
