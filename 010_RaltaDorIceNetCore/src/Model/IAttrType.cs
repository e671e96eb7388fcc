using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Model;

public interface IAttrType : IAnnotationTarget
{
    string DisplayName { get; set; }
    IPackage Package { get; }
    bool IsValid { get; }
    AttrValueType ValueType { get; }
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
