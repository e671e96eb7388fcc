using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Model;

public interface IRelAttrDef
{
    string Id { get; }
    string Name { get; set; }
    string DisplayName { get; set; }
    string Description { get; set; }
    AttrStorageType StorageType { get; set; }
    IAttrType AttrType { get; }
    IRelType RelType { get; }
    void Destroy();
    IRelType GetRelType();
    IAttrType GetAttrType();
    void ChangeAttrType(IAttrType pAttrType);
    IObject[] GetAnnotations();
    IObject[] GetAnnotations(IObjType objType);
    IObject[] GetAnnotations(string objTypeName);
    T[] GetAnnotations<T>(IObjType objType) where T : class, IObject;
    T[] GetAnnotations<T>(string objTypeName) where T : class, IObject;
}
