/*
 * Renders a list of tab links, plus an optional "more" tab whose pop-up list holds further tabs.
 * Items and drop down items live in TabStripItemCollection instances that also insert them into
 * the control tree: plain items go into this control's children, and drop down items go into a ul
 * inside the "more" item, which CreateDropDownItems builds the first time DropDownItems is read.
 * Selection is kept on the items themselves; SelectedTab sets each item's Selected flag by name
 * and reads back the first selected item. On Load, a client script that toggles the pop-up is
 * registered when drop down items exist, and PreRender wires it to the menu link using the
 * pop-up's ClientID. During rendering, items with no NavigateUrl get one from UrlFormat, and the
 * "more" tab shows the text of the selected drop down item.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// A strip of tabs with an optional drop down list for further tabs.
    /// </summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    [DefaultProperty("UrlFormat")]
    public class TabStrip : IceNetWebControl, INamingContainer
    {
        private TabStripItemCollection<TabStripItem> m_pItems;
        private TabStripItemCollection<DropDownTabStripItem> m_pDropDownItems;
        /// <summary>
        /// The extra li that holds MoreLink and the pop-up ul; it exists only after DropDownItems
        /// has been read.
        /// </summary>
        private TabStripItem m_pMoreItem;
        private WebControl m_pPopupMenu;
        private MoreLink m_pMoreLink;
        private string m_sSelectedTab;
        private string m_sUrlFormat;
        /// <summary>
        /// Read by the item collections and handed to every added item so the item can register its
        /// template; it stays null unless a subclass such as TabControl sets it.
        /// </summary>
        private TemplateLibrary m_pTemplateLibrary;

        internal TemplateLibrary TemplateLibrary
        {
            get
            {
                return m_pTemplateLibrary;
            }
            set
            {
                m_pTemplateLibrary = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the selected tab
        /// </summary>
        public string SelectedTab
        {
            get
            {
                // Plain items take precedence: a drop down item is consulted only when no plain
                // item is selected or the selected one's name is empty. The result also overwrites
                // the cached field, so the field follows the items rather than the last value set.
                string sName = null;
                TabStripItem pItem = SelectedItem;
                if (pItem != null)
                    sName = pItem.Name;
                if (string.IsNullOrEmpty(sName))
                {
                    DropDownTabStripItem pDropDownItem = SelectedDropDownItem;
                    if (pDropDownItem != null)
                        sName = pDropDownItem.Name;
                }
                m_sSelectedTab = sName;
                return m_sSelectedTab;
            }
            set
            {
                m_sSelectedTab = value;
                // Collections that have not been created are skipped, so setting the name before
                // items exist only stores it; the stored name is not applied to items added later.
                if (m_pItems != null)
                {
                    foreach (TabStripItem pItem in m_pItems)
                    {
                        // string.Equals is ordinal and case-sensitive, and a null value clears
                        // every item; if two items share the name, both become selected.
                        if (m_sSelectedTab != null && pItem.Name.Equals(m_sSelectedTab))
                            pItem.Selected = true;
                        else
                            pItem.Selected = false;
                    }
                }
                if (m_pDropDownItems != null)
                {
                    foreach (DropDownTabStripItem pItem in m_pDropDownItems)
                    {
                        if (m_sSelectedTab != null && pItem.Name.Equals(m_sSelectedTab))
                            pItem.Selected = true;
                        else
                            pItem.Selected = false;
                    }
                }
            }
        }

        private DropDownTabStripItem SelectedDropDownItem
        {
            get
            {
                if (m_pDropDownItems != null)
                {
                    foreach (DropDownTabStripItem pItem in m_pDropDownItems)
                    {
                        if (pItem.Selected)
                            return pItem;
                    }
                }
                return null;
            }
        }

        private TabStripItem SelectedItem
        {
            get
            {
                if (m_pItems != null)
                {
                    foreach (TabStripItem pItem in m_pItems)
                    {
                        if (pItem.Selected)
                            return pItem;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the format of the url for items without NavigateUrl
        /// </summary>
        public string UrlFormat
        {
            get
            {
                return m_sUrlFormat;
            }
            set
            {
                m_sUrlFormat = value;
            }
        }

        public TabStrip()
        {
            this.ID = "tabstrip";
            this.Load += new EventHandler(TabStrip_Load);
            this.PreRender += new EventHandler(TabStrip_PreRender);
        }

        private void TabStrip_Load(object sender, EventArgs e)
        {
            string sScriptKey = "TabStrip_dropdown";
            // The shared key lets several strips on one page register the toggle script only once;
            // it is emitted only when this strip already has drop down items at Load.
            if (m_pDropDownItems != null && m_pDropDownItems.Count > 0 && !Page.ClientScript.IsClientScriptBlockRegistered(sScriptKey))
            {
                StringBuilder sbScript = new StringBuilder();
                // The function switches the pop-up between visible/inline and hidden/none; the
                // first call finds no inline visibility set and therefore shows it.
                sbScript.Append(" function TabStrip_showContextMenu(id) {\n");
                sbScript.Append("  var popupMenu = document.getElementById(id);\n");
                sbScript.Append("  if (popupMenu.style.visibility == 'visible') {\n");
                sbScript.Append("   popupMenu.style.visibility = 'hidden';\n");
                sbScript.Append("   popupMenu.style.display = 'none';");
                sbScript.Append("  } else {\n");
                sbScript.Append("   popupMenu.style.visibility = 'visible';\n");
                sbScript.Append("   popupMenu.style.display = 'inline';\n");
                sbScript.Append("  }\n");
                sbScript.Append(" }\n");
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), sScriptKey, sbScript.ToString(), true);
                // The menu link displays an image that is served as an embedded web resource of
                // this assembly.
                m_pMoreLink.MenuLink.ImageUrl = Page.ClientScript.GetWebResourceUrl(typeof(TabStrip), "RaltaDor.IceNet.Web.UI.Images.contextmenu.gif");
            }
        }

        private void TabStrip_PreRender(object sender, EventArgs e)
        {
            // ClientID is read here, after the control tree is complete. m_pMoreLink is still null
            // if DropDownItems was never read, and that case is skipped.
            if (m_pMoreLink != null && m_pDropDownItems != null && m_pDropDownItems.Count > 0)
                m_pMoreLink.MenuLink.Attributes["onmousedown"] = "TabStrip_showContextMenu('" + m_pPopupMenu.ClientID + "');";
        }

        /// <summary>
        /// The collection of tabs
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DefaultValue(null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TabStripItemCollection<TabStripItem> Items
        {
            get
            {
                // Created on first access and bound to this control's Controls, so adding an item
                // also makes it a child control of the strip.
                if (m_pItems == null)
                    m_pItems = new TabStripItemCollection<TabStripItem>(this, this.Controls);
                return m_pItems;
            }
        }

        /// <summary>
        /// The collection of tabs for the drop down list
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TabStripItemCollection<DropDownTabStripItem> DropDownItems
        {
            get
            {
                // Merely reading this property adds the "more" li to the child controls, but
                // RenderContents writes that li only when the list holds at least one item.
                if (m_pDropDownItems == null)
                    CreateDropDownItems();
                return m_pDropDownItems;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (this.DesignMode) return;
            if (string.IsNullOrEmpty(this.CssClass))
                this.CssClass = "ice_tabstrip";
            base.Render(writer);
        }

        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Ul;
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // The item's Name fills {0}: for example, the format "Page.aspx?tab={0}" and the name
            // "Home" give "Page.aspx?tab=Home". The result is written back into the item, so later
            // renders see a URL that is already set and skip it.
            if (!string.IsNullOrEmpty(m_sUrlFormat) && m_pItems != null)
            {
                foreach (TabStripItem pItem in m_pItems)
                {
                    if (string.IsNullOrEmpty(pItem.NavigateUrl))
                        pItem.NavigateUrl = string.Format(m_sUrlFormat, pItem.Name);
                }
            }

            if (m_pItems != null)
            {
                foreach (TabStripItem pItem in m_pItems)
                    pItem.RenderControl(writer);
            }

            if (m_pDropDownItems != null && m_pDropDownItems.Count > 0)
            {
                if (!string.IsNullOrEmpty(m_sUrlFormat))
                {
                    foreach (DropDownTabStripItem pItem in m_pDropDownItems)
                    {
                        if (string.IsNullOrEmpty(pItem.NavigateUrl))
                            pItem.NavigateUrl = string.Format(m_sUrlFormat, pItem.Name);
                    }
                }

                // Only the first selected drop down item counts. The "more" tab takes its text and
                // a selected class, so an entry chosen from the pop-up appears as the active tab.
                bool bSelected = false;
                DropDownTabStripItem pSelectedItem = null;
                foreach (DropDownTabStripItem pItem in m_pDropDownItems)
                {
                    if (pItem.Selected)
                    {
                        bSelected = true;
                        pSelectedItem = pItem;
                        break;
                    }
                }

                if (bSelected)
                {
                    m_pMoreItem.Selected = true;
                    m_pMoreLink.TextLink.Text = pSelectedItem.Text;
                    m_pMoreLink.TextLink.CssClass = "ice_tabstrip_selected";
                }
                else
                {
                    // With no selection the text link keeps whatever text it had; MoreLink leaves
                    // out its text cell while that text is empty.
                    m_pMoreItem.Selected = false;
                    m_pMoreLink.TextLink.CssClass = "ice_tabstrip";
                }
                m_pMoreItem.RenderControl(writer);
            }
        }

        /// <summary>
        /// Builds the "more" li with the MoreLink first and the pop-up ul second; the collection
        /// then adds drop down items to the pop-up's children.
        /// </summary>
        private void CreateDropDownItems()
        {
            m_pMoreItem = new TabStripItem();
            this.Controls.Add(m_pMoreItem);

            m_pMoreLink = new MoreLink();
            m_pMoreItem.Controls.Add(m_pMoreLink);

            m_pPopupMenu = new WebControl(HtmlTextWriterTag.Ul);
            m_pPopupMenu.CssClass = "ice_popup";
            // The pop-up ID is derived from this control's ID at creation time; the default
            // "tabstrip" gives "tabstripp_more". PreRender passes its ClientID to the toggle
            // script.
            m_pPopupMenu.ID = this.ID + "p_more";
            m_pMoreItem.Controls.Add(m_pPopupMenu);

            m_pDropDownItems = new TabStripItemCollection<DropDownTabStripItem>(this, m_pPopupMenu.Controls);
        }

        /// <summary>
        /// The link of the selected drop down item and the link opening the drop down list
        /// </summary>
        private class MoreLink : Control
        {
            /// <summary>
            /// Both links are created in CreateChildControls, and both getters call
            /// EnsureChildControls so callers can set text or attributes before rendering.
            /// </summary>
            private HyperLink m_pTextLink;
            private HyperLink m_pMenuLink;

            public HyperLink TextLink
            {
                get
                {
                    EnsureChildControls();
                    return m_pTextLink;
                }
            }

            public HyperLink MenuLink
            {
                get
                {
                    EnsureChildControls();
                    return m_pMenuLink;
                }
            }

            protected override void CreateChildControls()
            {
                m_pTextLink = new HyperLink();
                Controls.Add(m_pTextLink);

                m_pMenuLink = new HyperLink();
                // The link points at the current URL with an empty fragment, or at "#" alone
                // outside a request. The onclick handler returns false so a click does not
                // navigate, and the pop-up opens from the onmousedown handler set at PreRender.
                m_pMenuLink.NavigateUrl = HttpContext.Current != null ? HttpContext.Current.Request.RawUrl + "#" : "#";
                m_pMenuLink.Attributes["onclick"] = "return false;";
                m_pMenuLink.Style[HtmlTextWriterStyle.Padding] = ".4em 1em";
                Controls.Add(m_pMenuLink);
            }

            /// <summary>
            /// Overriding RenderControl lays the links out in a borderless one-row table: an
            /// optional text cell followed by the menu cell.
            /// </summary>
            public override void RenderControl(HtmlTextWriter writer)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Margin, "0");
                writer.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);

                // The text cell is written only after a selected drop down item has supplied text,
                // so a strip with no such selection shows only the menu link.
                if (!string.IsNullOrEmpty(m_pTextLink.Text))
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "center");
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    m_pTextLink.RenderControl(writer);
                    writer.RenderEndTag();
                }

                writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "center");
                writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                m_pMenuLink.RenderControl(writer);
                writer.RenderEndTag();

                writer.RenderEndTag();
                writer.RenderEndTag();
            }
        }
    }
}
