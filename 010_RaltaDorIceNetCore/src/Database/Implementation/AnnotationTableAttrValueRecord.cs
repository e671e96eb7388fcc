/*
 * Same shape as the bulk record: an object id with a raw byte array.
 */
namespace RaltaDor.IceNet.Core.Database.Implementation;

public struct AnnotationTableAttrValueRecord
{
    public string ObjId;
    public byte[] ByteContent;
}
