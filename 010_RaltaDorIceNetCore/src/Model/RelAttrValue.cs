/*
 * Relationship counterpart of AttrValue; it has only the three-argument constructor, so callers
 * state the assigned flag explicitly.
 */
using System.Diagnostics;

namespace RaltaDor.IceNet.Core.Model;

[DebuggerDisplay("Name:[{AttrDef.RelType.Name},{AttrDef.Name}], Value:[{Value}], Assigned:[{IsValueAssigned}]")]
public struct RelAttrValue
{
  public IRelAttrDef AttrDef;
  public object Value;
  public bool IsValueAssigned;

  public RelAttrValue(IRelAttrDef pAttrDef, object attrValue, bool isValueAssigned)
  {
    AttrDef = pAttrDef;
    Value = attrValue;
    IsValueAssigned = isValueAssigned;
  }
}
