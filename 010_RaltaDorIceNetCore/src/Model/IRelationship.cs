using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Model;

/// <summary>
/// One link from ObjectFrom to ObjectTo. GetObject reaches either end through the From/To Direction
/// enum.
/// </summary>
public interface IRelationship
{
    string Id { get; }
    string Description { get; set; }
    IRelType RelType { get; }
    IObject ObjectFrom { get; }
    IObject ObjectTo { get; }
    bool IsValid { get; }
    void Reload();
    IObject GetObject(Direction direction);
    IRelType GetRelType();
    string CreatedBy { get; }
    DateTime CreatedOn { get; }
    string ChangedBy { get; }
    DateTime ChangedOn { get; }
    void Touch();
    void Destroy();
    object GetAttrValue(string attrDefName);
    object GetAttrValue(IRelAttrDef pAttrDef);
    /// <summary>
    /// Attributes are addressed by bare name or by IRelAttrDef. Unlike the IObject overloads, no
    /// declaring type name is taken.
    /// </summary>
    object GetAttrValue(string attrDefName, out bool isAssigned);
    object GetAttrValue(IRelAttrDef pAttrDef, out bool isAssigned);
    bool TryGetAttrValue(IRelAttrDef pAttrDef, out object value);
    bool TryGetAttrValue(IRelAttrDef pAttrDef, out string value);
    bool TryGetAttrValue(IRelAttrDef pAttrDef, out bool value);
    bool TryGetAttrValue(IRelAttrDef pAttrDef, out long value);
    bool TryGetAttrValue(IRelAttrDef pAttrDef, out double value);
    bool TryGetAttrValue(IRelAttrDef pAttrDef, out DateTime value);
    bool TryGetAttrValue(string attrDefName, out object value);
    bool TryGetAttrValue(string attrDefName, out string value);
    bool TryGetAttrValue(string attrDefName, out bool value);
    bool TryGetAttrValue(string attrDefName, out long value);
    bool TryGetAttrValue(string attrDefName, out double value);
    bool TryGetAttrValue(string attrDefName, out DateTime value);
    void SetAttrValue(string attrDefName, object value);
    void SetAttrValue(IRelAttrDef pAttrDef, object value);
    /// <summary>
    /// Uses RelAttrValue, not AttrValue. SetAttrValues takes a plain array rather than params, so
    /// an empty update needs an explicit empty array.
    /// </summary>
    RelAttrValue[] GetAttrValues();
    void SetAttrValues(RelAttrValue[] aValues);
}
