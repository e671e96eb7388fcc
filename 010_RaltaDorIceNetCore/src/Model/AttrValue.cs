/*
 * Holds one attribute definition with a value and an assigned flag, plus the model exception type.
 */
using System.Diagnostics;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Core.Model;

[DebuggerDisplay("Name:[{AttrDef.ObjType.Name},{AttrDef.Name}], Value:[{Value}], Assigned:[{IsValueAssigned}]")]
public struct AttrValue
{
  public IAttrDef AttrDef;
  public object Value;
  /// <summary>
  /// Kept separate from Value, so an attribute explicitly set to null can be told from one never
  /// assigned; default(AttrValue) has this false and AttrDef null.
  /// </summary>
  public bool IsValueAssigned;

  public AttrValue(IAttrDef pAttrDef, object attrValue, bool isValueAssigned)
  {
    AttrDef = pAttrDef;
    Value = attrValue;
    IsValueAssigned = isValueAssigned;
  }

  /// <summary>An assigned value.</summary>
  public AttrValue(IAttrDef pAttrDef, object attrValue) : this(pAttrDef, attrValue, true)
  {
  }
}

/// <summary>
/// Follows the same constructor pattern as the other runtime exceptions: without an explicit code
/// it carries 1000 and an empty ErrorValues array.
/// </summary>
public class ModelException : IceNetRuntimeException {
  public ModelException() {}
  public ModelException(string message) : base(message, null) {}
  public ModelException(string message, System.Exception inner) : base(message, inner, 1000, new string[0]) {}
  public ModelException(string message, int errorCode, params string[] aErrorValues) : base(message, null, errorCode, aErrorValues) {}
  public ModelException(string message, System.Exception inner, int errorCode, params string[] aErrorValues) : base(message, inner, errorCode, aErrorValues) {}
}
