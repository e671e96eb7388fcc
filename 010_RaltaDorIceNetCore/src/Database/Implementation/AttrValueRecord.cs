/*
 * Plain struct carrying one attribute value for an object, tagged with its definition id and
 * AttrValueType.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Core.Database.Implementation;

public struct AttrValueRecord
{
    public string ObjId;
    public string AttrDefId;
    public AttrValueType ValueType;
    public object AttrValue;    // type varies based on ValueType
}
