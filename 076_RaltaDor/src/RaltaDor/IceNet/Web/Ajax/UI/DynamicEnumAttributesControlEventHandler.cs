using System;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.Ajax.UI
{
  /// <summary>
  /// The handler receives the arguments raised by the dynamic enum attributes control.
  /// </summary>
  public delegate void DynamicEnumAttributesControlEventHandler(Object sender, DynamicEnumAttributesControlEventArgs e);

  /// <summary>
  /// Asks for the values of a dynamic enumeration attribute: the select menu to fill, the attribute definition
  /// and the item (object or relationship) it belongs to.
  /// </summary>
  public class DynamicEnumAttributesControlEventArgs : BasicBuildSelectEventArgs
  {
    private readonly IAttrDef m_attrDef;
    private readonly bool m_itemIsObject;
    private readonly string m_itemId;

    public DynamicEnumAttributesControlEventArgs(SelectMenu pSelectMenu, IAttrDef pAttrDef, bool itemIsObject, string itemId)
      : base(pSelectMenu)
    {
      m_attrDef = pAttrDef;
      m_itemIsObject = itemIsObject;
      m_itemId = itemId;
    }

    public IAttrDef AttrDef
    {
      get { return m_attrDef; }
    }

    public bool ItemIsObject
    {
      get { return m_itemIsObject; }
    }

    /// <summary>
    /// Id of the object or relationship, or null for an item not created yet.
    /// </summary>
    public string ItemId
    {
      get { return m_itemId; }
    }
  }
}
