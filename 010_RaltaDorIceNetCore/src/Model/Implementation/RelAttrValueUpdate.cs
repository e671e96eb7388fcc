/*
 * Records one relationship attribute change as an old and a new value, each with its own assigned
 * flag.
 */
namespace RaltaDor.IceNet.Core.Model.Implementation;

public struct RelAttrValueUpdate
{
  public IRelAttrDef AttrDef;
  public object OldValue;
  public object NewValue;
  public bool IsOldValueAssinged;
  public bool IsNewValueAssinged;

  /// <summary>
  /// Marks both sides assigned; the five-argument constructor lets either side be unassigned.
  /// </summary>
  public RelAttrValueUpdate(IRelAttrDef pAttrDef, object oldAttrValue, object newAttrValue)
  {
    AttrDef = pAttrDef;
    OldValue = oldAttrValue;
    NewValue = newAttrValue;
    IsOldValueAssinged = true;
    IsNewValueAssinged = true;
  }

  public RelAttrValueUpdate(IRelAttrDef pAttrDef, object oldAttrValue, object newAttrValue, bool isOldValueAssigned, bool isNewValueAssinged)
  {
    AttrDef = pAttrDef;
    OldValue = oldAttrValue;
    NewValue = newAttrValue;
    IsOldValueAssinged = isOldValueAssigned;
    IsNewValueAssinged = isNewValueAssinged;
  }
}
