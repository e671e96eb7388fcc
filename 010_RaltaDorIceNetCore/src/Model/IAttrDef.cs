using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Model;

public interface IAttrDef : IAnnotationTarget
{
    string DisplayName { get; set; }
    AttrStorageType StorageType { get; set; }
    /// <summary>
    /// Read-only here; changing either goes through MoveToObjType or ChangeAttrType.
    /// </summary>
    IAttrType AttrType { get; }
    IObjType ObjType { get; }
    void Destroy();
    void MoveToObjType(IObjType pObjType);
    IObjType GetObjType();
    IAttrType GetAttrType();
    void ChangeAttrType(IAttrType pAttrType);
}
