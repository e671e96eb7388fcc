using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Model;

public interface IRelType : IAnnotationTarget
{
    string DisplayName { get; set; }
    IPackage Package { get; }
    bool IsValid { get; }
    IPackage GetPackage();
    void MoveToPackage(IPackage pPackage);
    void Destroy();
    /// <summary>
    /// Description, cardinality and ordering are held separately for the From end and the To end.
    /// </summary>
    string DescriptionFrom { get; set; }
    string DescriptionTo { get; set; }
    Cardinality CardinalityFrom { get; set; }
    Cardinality CardinalityTo { get; set; }
    bool IsOrderedFrom { get; set; }
    bool IsOrderedTo { get; set; }
    /// <summary>
    /// These methods take the From/To Direction enum, while IObject and IObjType take RelDirection
    /// (Forward/Reverse).
    /// </summary>
    string GetDescription(Direction dir);
    IObjType[] GetRelatedTypes(Direction direction);
    void AddObjType(IObjType pObjType, Direction direction);
    void RemoveObjType(IObjType pObjType, Direction direction);
    IRelAttrDef CreateAttrDef(string name, string displayName, string description, IAttrType pAttrType);
    IRelAttrDef GetAttrDefByName(string name);
    bool TryGetAttrDefByName(string name, out IRelAttrDef pResult);
    IRelAttrDef[] GetAttrDefs();
    void SetAttrDefIndex(IRelAttrDef pAttrDef, int index);
    void SetAttrDefIndices(IRelAttrDef[] aAttrDefs);
    /// <summary>
    /// description defaults to "" when omitted.
    /// </summary>
    IRelationship CreateRelationship(IObject pObjFrom, IObject pObjTo, string description = "");
}
