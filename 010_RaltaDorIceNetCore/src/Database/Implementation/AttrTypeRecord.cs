/*
 * Plain struct for an attribute type: id, names, description, value type, Uom, RangeSpec and
 * package id.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Core.Database.Implementation;

public struct AttrTypeRecord
{
    public string Id;
    public string Name;
    public string DisplayName;
    public string Description;
    public AttrValueType ValueType;
    public string Uom;
    public string RangeSpec;
    public string PackageId;
}
