using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Model;

/// <summary>
/// An attribute definition on a relation type. RelType and GetRelType() both expose that relation
/// type.
/// </summary>
public interface IRelAttrDef : IAnnotationTarget
{
    string DisplayName { get; set; }
    /// <summary>
    /// StorageType takes Standard, Bulk or Table from AttrStorageType.
    /// </summary>
    AttrStorageType StorageType { get; set; }
    IAttrType AttrType { get; }
    IRelType RelType { get; }
    void Destroy();
    IRelType GetRelType();
    IAttrType GetAttrType();
    void ChangeAttrType(IAttrType pAttrType);
}
