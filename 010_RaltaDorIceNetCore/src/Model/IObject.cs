using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Model;

/// <summary>
/// A stored object. Getters such as ObjType and Folder sit beside the GetObjType() and GetFolder()
/// methods.
/// </summary>
public interface IObject
{
    IRepository Repository { get; }
    /// <summary>
    /// The *Base forms take an IObjType alongside T, while As, TryCast and Cast further down take
    /// only T.
    /// </summary>
    T AsBase<T>(IObjType pObjType) where T : class, IObject;
    bool TryCastBase<T>(IObjType pObjType, out T pBusinessObject) where T : class, IObject;
    T CastBase<T>(IObjType pObjType) where T : class, IObject;
    string[] GetKeys();
    void AddKey(string key);
    void DeleteKey(string key);
    void Touch();
    /// <summary>
    /// Because of params, calling SetAttrValues() with no arguments passes an empty array, not
    /// null.
    /// </summary>
    void SetAttrValues(params AttrValue[] aValues);
    IRelationship[] GetRelationships(IRelType pRelType, RelDirection direction);
    IRelationship[] GetRelationships(string relTypeName, RelDirection direction);
    IRelationship[] GetRelationships(RelDirection direction);
    IRelationship GetSingleRelationship(IRelType pRelType, RelDirection direction);
    IRelationship GetSingleRelationship(string relTypeName, RelDirection direction);
    bool TryGetSingleRelationship(IRelType pRelType, RelDirection direction, out IRelationship pResult);
    bool TryGetSingleRelationship(string relTypeName, RelDirection direction, out IRelationship pResult);
    void SetRelationshipIndex(RelDirection direction, IRelationship pRelationship, int index);
    void SetRelationshipIndices(RelDirection direction, IRelationship[] aOrderedRelationships);
    string ChangedBy { get; }
    bool IsOf(IObjType pObjType);
    bool IsOf(string objTypeName);
    /// <summary>
    /// Takes a runtime Type rather than a generic parameter and returns a plain IObject.
    /// </summary>
    IObject QueryInterface(Type pInterfaceType);
    T As<T>() where T : class, IObject;
    bool TryCast<T>(out T pBusinessObject) where T : class, IObject;
    T Cast<T>() where T : class, IObject;
    string Id { get; }
    IObjType ObjType { get; }
    IFolder Folder { get; }
    IObjType GetObjType();
    IObject CopyTo(IFolder pFolder);
    void MoveTo(IFolder pFolder);
    string Description { get; set; }
    void SetAttrValue(string declaringTypeName, string attrDefName, object attrValue);
    void SetAttrValue(IAttrDef pAttrDef, object attrValue);
    bool IsValid { get; }
    void Reload();
    void Destroy();
    string LockedBy { get; }
    object GetAttrValue(string declaringTypeName, string attrDefName);
    /// <summary>
    /// The isAssigned overloads report, apart from the returned object, whether the attribute holds
    /// a value at all.
    /// </summary>
    object GetAttrValue(string declaringTypeName, string attrDefName, out bool isAssigned);
    object GetAttrValue(IAttrDef pAttrDef);
    object GetAttrValue(IAttrDef pAttrDef, out bool isAssigned);
    /// <summary>
    /// There is one overload per out type: object, string, bool, long, double and DateTime. The
    /// type of the caller's variable picks which one runs, and there is no int or float form.
    /// </summary>
    bool TryGetAttrValue(IAttrDef pAttrDef, out object value);
    bool TryGetAttrValue(IAttrDef pAttrDef, out string value);
    bool TryGetAttrValue(IAttrDef pAttrDef, out bool value);
    bool TryGetAttrValue(IAttrDef pAttrDef, out long value);
    bool TryGetAttrValue(IAttrDef pAttrDef, out double value);
    bool TryGetAttrValue(IAttrDef pAttrDef, out DateTime value);
    bool TryGetAttrValue(string declaringTypeName, string attrDefName, out object value);
    bool TryGetAttrValue(string declaringTypeName, string attrDefName, out string value);
    bool TryGetAttrValue(string declaringTypeName, string attrDefName, out bool value);
    bool TryGetAttrValue(string declaringTypeName, string attrDefName, out long value);
    bool TryGetAttrValue(string declaringTypeName, string attrDefName, out double value);
    bool TryGetAttrValue(string declaringTypeName, string attrDefName, out DateTime value);
    DateTime CreatedOn { get; }
    DateTime ChangedOn { get; }
    /// <summary>
    /// Returns all three lock fields in a single call, where IsLocked, LockedBy and LockedOn read
    /// them one at a time.
    /// </summary>
    void GetLockInfo(out bool isLocked, out string userName, out DateTime timestamp);
    IObject ChangeObjType(IObjType pObjType);
    string Name { get; set; }
    void UnLock();
    IFolder GetFolder();
    string CreatedBy { get; }
    AttrValue[] GetAttrValues();
    /// <summary>
    /// Each list entry is one table row, given as an AttrValue array.
    /// </summary>
    List<AttrValue[]> GetTableAttrValues();
    AttrValue[] GetTableAttrTemplateRow();
    void SetTableAttrValues(List<AttrValue[]> ltValues);
    bool IsLocked { get; }
    DateTime LockedOn { get; }
    void Lock(string userName);
}
