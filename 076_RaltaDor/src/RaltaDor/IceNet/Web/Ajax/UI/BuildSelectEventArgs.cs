using System;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;

namespace RaltaDor.IceNet.Web.Ajax.UI
{
  /// <summary>
  /// The select menu a <see cref="SelectMenuBuilder"/> fills.
  /// </summary>
  public class BasicBuildSelectEventArgs : EventArgs
  {
    private readonly SelectMenu m_selectMenu;

    public BasicBuildSelectEventArgs(SelectMenu pSelectMenu)
    {
      m_selectMenu = pSelectMenu;
    }

    public SelectMenu SelectMenu
    {
      get { return m_selectMenu; }
    }
  }

  /// <summary>
  /// The select menu to fill and the user parameters the select link was given.
  /// </summary>
  public class BuildSelectEventArgs : BasicBuildSelectEventArgs
  {
    private readonly IceNetAjaxAttributesCollection m_attributes;

    public BuildSelectEventArgs(SelectMenu pSelectMenu, IceNetAjaxAttributesCollection pAttributes)
      : base(pSelectMenu)
    {
      m_attributes = pAttributes ?? new IceNetAjaxAttributesCollection();
    }

    public IceNetAjaxAttributesCollection Attributes
    {
      get { return m_attributes; }
    }
  }
}
