/*
 * Renders one tab as an li that wraps its hyperlink, choosing CSS classes from the item's Style
 * and Selected state. The hyperlink is made in CreateChildControls when the base class first needs
 * it, and an item whose link has no NavigateUrl is rendered without the link, leaving only its
 * other child controls.
 */
using System.Web;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// A tabstrip item
	/// </summary>
	[ParseChildren(true)]
	[PersistChildren(false)]
	[ToolboxItem(false)]
	public class TabStripItem : TabStripItemBase
	{
        TabStripItemStyle m_pStyle;
        /// <summary>
        /// Gets or sets current item style
        /// </summary>
        public TabStripItemStyle Style
        {
            get
            {
                return m_pStyle;
            }
            set
            {
                m_pStyle = value;
            }
        }

        public override void RenderControl(HtmlTextWriter writer)
        {
            // set css on li
            string sliCssClass;
            string sLinkCssClass;

            // Special items get their own link classes, ice_tabstrip_special or
            // ice_tabstrip_special_selected, in addition to the selected li classes.
            if (Style == TabStripItemStyle.Special)
            {
                if (Selected)
                {
                    sliCssClass = "ui-state-default ui-corner-top ui-tabs-selected ui-state-active ui-state-focus";
                    sLinkCssClass = "ui-tabs-anchor ice_tabstrip_special_selected";
                }
                else
                {
                    sliCssClass = "ui-state-default ui-corner-top";
                    sLinkCssClass = "ui-tabs-anchor ice_tabstrip_special";
                }
            }
            else
            {
                // Other styles share the plain li and link classes; selection appends the active
                // classes to the li class string.
                sliCssClass = "ui-state-default ui-corner-top";
                sLinkCssClass = "ui-tabs-anchor";
                if (Selected)
                    sliCssClass += "ui-state-default ui-corner-top ui-tabs-selected ui-state-active ui-state-focus";
            }

            writer.AddAttribute(HtmlTextWriterAttribute.Class, sliCssClass);
            writer.RenderBeginTag(HtmlTextWriterTag.Li);
            if (m_pHyperLink != null)
            {
                m_pHyperLink.CssClass = sLinkCssClass;
                // Removing the link from Controls drops it from this render and from every later
                // one. If the link was never created, rendering does not create it.
                if (string.IsNullOrEmpty(m_pHyperLink.NavigateUrl))
                    Controls.Remove(m_pHyperLink);
            }

            foreach (Control pCtrl in Controls)
            {
                if (pCtrl != null)
                    pCtrl.RenderControl(writer);
            }
            writer.RenderEndTag();
        }

        /// <summary>
        /// The link is the first child, so it renders before any other controls added to the item.
        /// </summary>
        protected override void CreateChildControls()
        {
            m_pHyperLink = new IceNetHyperLink();
            Controls.Add(m_pHyperLink);
        }
    }
}
