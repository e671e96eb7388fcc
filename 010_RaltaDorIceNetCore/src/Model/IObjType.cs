using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Model;

/// <summary>
/// A type definition. Package and GetPackage() both give its owning package.
/// </summary>
public interface IObjType : IAnnotationTarget
{
    string DisplayName { get; set; }
    IPackage Package { get; }
    bool IsAbstract { get; set; }
    bool IsBulk { get; set; }
    bool IsValid { get; }
    IPackage GetPackage();
    void MoveToPackage(IPackage pPackage);
    void Destroy();
    IObjType[] GetSupertypes();
    IObjType[] GetSubtypes();
    bool IsSubtypeOf(IObjType pPotentialSupertype);
    IRelType[] GetRelTypes(RelDirection direction, bool inherited);
    void AddSupertype(IObjType pSupertype);
    void RemoveSupertype(IObjType pSupertype);
    IAttrDef CreateAttrDef(string name, string displayName, string description, IAttrType pAttrType);
    IAttrDef GetAttrDefByName(string name);
    bool TryGetAttrDefByName(string name, out IAttrDef pResult);
    IAttrDef[] GetAttrDefs(bool inherited);
    void SetAttrDefIndex(IAttrDef pAttrDef, int index);
    void SetAttrDefIndices(IAttrDef[] aAttrDefs);
    /// <summary>
    /// description defaults to "" when omitted. Create&lt;T&gt; is the typed form, and T must be a
    /// reference type implementing IObject.
    /// </summary>
    IObject CreateObject(IFolder pFolder, string name, string description = "");
    T Create<T>(IFolder pFolder, string name, string description = "") where T : class, IObject;
    IObject[] GetAnnotations(bool inherited);
    IObject[] GetAnnotations(IObjType annotationObjType, bool inherited);
    IObject[] GetAnnotations(string annotationObjTypeName, bool inherited);
    T[] GetAnnotations<T>(IObjType objType, bool inherited) where T : class, IObject;
    T[] GetAnnotations<T>(string annotationObjTypeName, bool inherited) where T : class, IObject;
    IObject CreateAnnotation(IAnnotationTarget context, string name, string description, IPackage package);
}
