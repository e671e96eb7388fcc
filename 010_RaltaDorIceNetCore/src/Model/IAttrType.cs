using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Model;

public interface IAttrType : IAnnotationTarget
{
    string DisplayName { get; set; }
    IPackage Package { get; }
    bool IsValid { get; }
    /// <summary>
    /// The value type is fixed when the attribute type is created; setting it accepts only the
    /// current value (a different value type needs a new attribute type).
    /// </summary>
    AttrValueType ValueType { get; set; }
    string Uom { get; set; }
    string RangeSpec { get; set; }
    IPackage GetPackage();
    void MoveToPackage(IPackage pPackage);
    void Destroy();
    void AddEnumValue(string enumValue);
    void RemoveEnumValue(string enumValue);
    string[] GetEnumValues();
    void SetEnumValueIndices(string[] aEnumValues);
    void GetWhereUsedList(out IAttrDef[] aAttrDefs, out IRelAttrDef[] aRelAttrDefs);
}
