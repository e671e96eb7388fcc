/*
 * Records one attribute change as an old and a new value, each with its own assigned flag.
 */
namespace RaltaDor.IceNet.Core.Model.Implementation;

public struct AttrValueUpdate
{
  public IAttrDef AttrDef;
  public object OldValue;
  public object NewValue;
  public bool IsOldValueAssinged;
  public bool IsNewValueAssinged;

  /// <summary>
  /// This constructor marks both sides assigned; use the five-argument one when either side had or
  /// gets no value.
  /// </summary>
  public AttrValueUpdate(IAttrDef pAttrDef, object oldAttrValue, object newAttrValue)
  {
    AttrDef = pAttrDef;
    OldValue = oldAttrValue;
    NewValue = newAttrValue;
    IsOldValueAssinged = true;
    IsNewValueAssinged = true;
  }

  public AttrValueUpdate(IAttrDef pAttrDef, object oldAttrValue, object newAttrValue, bool isOldValueAssigned, bool isNewValueAssinged)
  {
    AttrDef = pAttrDef;
    OldValue = oldAttrValue;
    NewValue = newAttrValue;
    IsOldValueAssinged = isOldValueAssigned;
    IsNewValueAssinged = isNewValueAssinged;
  }
}
