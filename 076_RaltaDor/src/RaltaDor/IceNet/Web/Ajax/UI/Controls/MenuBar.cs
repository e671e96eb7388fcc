/*
 * Renders a menu bar as a div holding a ul, in jQuery UI tab classes. On Load, Items become child
 * controls. Render writes any popup-menu rows first and then the ordinary items. Other controls
 * are wrapped in li elements, and all drop-down items are gathered under one "ice_popup" entry.
 * PreRender registers the scripts plus a startup script that applies the daction and submenu
 * jQuery plugins to the rendered items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Debug = System.Diagnostics.Debug;

#region Using directives

#endregion
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Ajax.UI.Extenders;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls {
  public class MenuBar: System.Web.UI.Control, System.Web.UI.INamingContainer {
    /// <summary>
    /// Copied into Controls once, on Load. Render reads Controls, so items added to this list after
    /// that are not rendered.
    /// </summary>
    private List<ActionBoxItemBase> m_pItems = new List<ActionBoxItemBase>();

    public List<ActionBoxItemBase> Items { get { return m_pItems; } }

    /// <summary>
    /// Text of the anchor heading the grouped drop-down entry.
    /// </summary>
    public String DropDownItemText;
    private string m_strCssClass = "ice_menu ui-tabs ice_main_menu";

    public MenuBar() {
      Load += new EventHandler(MenuBar_Load);
      PreRender += new EventHandler(MenuBar_PreRender);
      // A new PopupMenu has no rows, so by default it adds nothing to the output.
      m_pPopupMenu = new PopupMenu();
    }
    void MenuBar_PreRender(object sender, EventArgs e)
    {
      // jQuery is registered only when the configuration flag is set. Page must be an
      // IceNetWebPage, or the casts throw InvalidCastException.
      if ((RaltaDor.IceNet.Sdk.Implementation.XmlConfigBase<WebConfig>.Settings.UserInterface.Controls.RegisterJQuery))
      {
        ((IceNetWebPage)Page).RegisterJQueryScript();
        ((IceNetWebPage)Page).RegisterJQueryUiScript();
      }

      ((IceNetWebPage)Page).RegisterScript(new ScriptReference("RaltaDor.IceNet.Web.Ajax.UI.Controls.MenuBar.js", typeof(MenuBar).Assembly.FullName));

      // Keyed by ClientID, so each bar registers once. The selector matches the li elements under
      // the ul that Render gives this same ClientID as its id.
      ScriptManager.RegisterStartupScript(
          this,
          this.GetType(),
          this.ClientID,
          "jQuery('#" + this.ClientID + " li').daction(''); " +
          "jQuery('#contextMenu li.ice_popup').submenu();",
          true);
    }

    /// <summary>
    /// Chains to the default constructor so the Load and PreRender handlers and the popup menu are
    /// still set up.
    /// </summary>
    public MenuBar(string cssClass) : this() 
    {
      this.CssClass = cssClass;
    }

    private void MenuBar_Load(object sender, EventArgs e) 
    {
      this.EnsureChildControls();
    }

    protected override void CreateChildControls() {
      foreach (ActionBoxItemBase pItem in this.Items) {
        this.Controls.Add(pItem);
      }
    }


    public string CssClass {
      get { return m_strCssClass; }
      set { m_strCssClass = value; }
    }

    PopupMenu m_pPopupMenu;
    public PopupMenu PopupMenu
    {
      get { return m_pPopupMenu; }
      set {m_pPopupMenu = value;}
    }

    protected override void Render(HtmlTextWriter writer) {
      writer.AddAttribute(HtmlTextWriterAttribute.Class, m_strCssClass);
      writer.RenderBeginTag(HtmlTextWriterTag.Div);

      writer.AddAttribute(HtmlTextWriterAttribute.Class, "ui-tabs-nav ui-helper-reset ui-helper-clearfix");
      writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);
      writer.RenderBeginTag(HtmlTextWriterTag.Ul);

      // Popup rows are written as the first content of the ul.
      if (this.PopupMenu != null)
      {
        writer.Write(this.PopupMenu.GetInnerHtml());
      }

      if (this.Controls.Count > 0) 
      {
        foreach (Control pControl in this.Controls)
        {
          if (pControl is ActionBoxItemBase)
          {
            ActionBoxItemBase pItem = (ActionBoxItemBase)pControl;

            // Drop-down items are left for the grouped pass below, and separators of both kinds
            // are not rendered by the bar at all.
            if (!(pItem is ActionBoxDropDownItem || pItem is ActionBoxDropDownPostBackItem ||
                pItem is ActionBoxSeparatorItem || pItem is ActionBoxColumnSeparator))
            {
              // Item may not belong to popup-menu

              RenderItem(writer, pItem);
            }
          }
          else
          {
            // Controls that are not action items are wrapped in their own li.
            writer.RenderBeginTag(HtmlTextWriterTag.Li);
            pControl.RenderControl(writer);
            writer.RenderEndTag();
          }
        }

        // Drop-down items grouped in one popup menu
        bool isFirst = true;
        foreach (Control pControl in this.Controls)
        {
          if (pControl is ActionBoxItemBase)
          {
            ActionBoxItemBase pItem = (ActionBoxItemBase)pControl;
            if (pItem is ActionBoxDropDownItem || pItem is ActionBoxDropDownPostBackItem)
            {
              // The first drop-down item opens li > ul.ice_popup, with an anchor showing
              // DropDownItemText. Later drop-down items render into that same ul.
              if (isFirst)
              {
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
                writer.RenderBeginTag(HtmlTextWriterTag.Ul);
                
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.Write(this.DropDownItemText);
                writer.RenderEndTag();
  
                isFirst = false;
              }
              
              pItem.RenderControl(writer);
            }
          }
        }

        // Closes the ul and li only if at least one drop-down item opened them.
        if (!isFirst)
        {
          writer.RenderEndTag();
          writer.RenderEndTag();
        }
      }
      else
      {
        // A bar with no child controls still renders one li containing a non-breaking space.
        writer.RenderBeginTag(HtmlTextWriterTag.Li);
        writer.Write("&nbsp;");

        writer.RenderEndTag();
      }

      // Closes the outer ul and div, then writes a div that clears floats after the bar.
      writer.RenderEndTag();
      writer.RenderEndTag();
      writer.Write("<div style='clear:both;'></div>");
    }

    /// <summary>
    /// Popup items render themselves with HideMoreIcon set to true. Any other item is wrapped in an
    /// li after its direct HyperLink and LinkButton children lose their inline background, padding,
    /// padding-left and display styles. These changes stay on the controls after rendering.
    /// </summary>
    private static void RenderItem(HtmlTextWriter writer, ActionBoxItemBase item)
    {
      if (item is ActionBoxPopupItem)
      {
        ((ActionBoxPopupItem)item).HideMoreIcon = true;
        item.RenderControl(writer);
      }
      else
      {
        writer.RenderBeginTag(HtmlTextWriterTag.Li);

        foreach (Control pControl in item.Controls)
        {
          if (pControl is HyperLink)
          {
            HyperLink pHyperLink = (HyperLink)pControl;

            pHyperLink.Style.Remove("background");
            pHyperLink.Style.Remove("padding");
            pHyperLink.Style.Remove("padding-left");
            pHyperLink.Style.Remove("display");
          }
          else if (pControl is LinkButton)
          {
            LinkButton pLinkButton = (LinkButton)pControl;
            pLinkButton.Style.Remove("background");
            pLinkButton.Style.Remove("padding");
            pLinkButton.Style.Remove("padding-left");
            pLinkButton.Style.Remove("display");
          }
        }

        item.RenderControl(writer);
        writer.RenderEndTag();
      }
    }
  }
}
