using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
  /// <summary>
  /// Builds the popup (context) menus that <see cref="Extenders.PopupMenuExtender"/> requests from the page
  /// method "PopupMenuBuilder_BuildPopupMenu": the page method hands the client's settings to
  /// <see cref="BuildPopupMenu(PopupMenuControlSettings, string, string[])"/>, which creates the builder named in
  /// the settings (as <see cref="SelectMenuBuilder.BuildSelect"/> does for select menus).
  /// </summary>
  public abstract class PopupMenuBuilder : IceNetAjaxResponseBuilder
  {
    /// <summary>
    /// Fills the menu for the element with the argument value <paramref name="argValue"/>.
    /// </summary>
    public abstract void BuildPopupMenu(PopupMenu pPopupMenu, string argValue, IceNetAjaxAttributesCollection pUserParams);

    /// <summary>
    /// The HTML of the menu: a list of rows in a popup div, or the error message in its place.
    /// </summary>
    public static string BuildPopupMenu(PopupMenuControlSettings pSettings, string argValue, string[] identifiers)
    {
      try
      {
        PopupMenuBuilder builder = GetResponsBuilder<PopupMenuBuilder>(pSettings.PopupMenuManagerIdentifier);
        IceNetAjaxAttributesCollection userParams = new IceNetAjaxAttributesCollection();
        userParams.Identifiers = identifiers;

        PopupMenu menu = new PopupMenu();
        menu.Width = pSettings.ColumnWidth;
        builder.BuildPopupMenu(menu, argValue, userParams);

        StringBuilder html = new StringBuilder();
        using (HtmlTextWriter writer = new HtmlTextWriter(new StringWriter(html)))
        {
          writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
          if (!string.IsNullOrEmpty(menu.Width))
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, menu.Width);
          writer.RenderBeginTag(HtmlTextWriterTag.Ul);
          foreach (PopupRow row in menu.PopupRows)
          {
            row.AddRow(writer, argValue, pSettings.PopupMenuPostBackControlClientId);
          }
          writer.RenderEndTag();
        }
        return html.ToString();
      }
      catch (Exception ex)
      {
        return "<div class=\"ice_popup\">" + HttpUtility.HtmlEncode(ex.Message) + "</div>";
      }
    }
  }

  /// <summary>
  /// Popup menu of a <see cref="DhtmlTreeControl"/> node; the argument value is the node's encoded id.
  /// </summary>
  public abstract class DhtmlTreePopupMenuBuilder : PopupMenuBuilder
  {
    public abstract void BuildPopupMenu(PopupMenu pPopupMenu, DhtmlTreeNodeId pNodeId, IceNetAjaxAttributesCollection pUserParams);

    public override void BuildPopupMenu(PopupMenu pPopupMenu, string argValue, IceNetAjaxAttributesCollection pUserParams)
    {
      BuildPopupMenu(pPopupMenu, new DhtmlTreeNodeId(argValue), pUserParams);
    }
  }

  /// <summary>
  /// Popup menu of a folder in a <see cref="FolderTreeWithContextMenuControl"/>; the argument value is the folder id.
  /// </summary>
  public abstract class FolderTreePopupMenuBuilder : PopupMenuBuilder
  {
    public abstract void BuildPopupMenu(PopupMenu pPopupMenu, IFolder pFolder);

    public override void BuildPopupMenu(PopupMenu pPopupMenu, string argValue, IceNetAjaxAttributesCollection pUserParams)
    {
      BuildPopupMenu(pPopupMenu, Repository.GetFolder(argValue));
    }
  }
}
