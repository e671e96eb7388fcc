/*
 * Plain struct pairing an object id with a raw byte array.
 */
namespace RaltaDor.IceNet.Core.Database.Implementation;

public struct AnnotationBulkAttrValueRecord
{
    public string ObjId;
    public byte[] ByteContent;
}
