/*
 * Extends the tab strip into a tab widget styled with ui-tabs CSS classes. The strip's items
 * render inside a ul, followed by a panel of free content controls and then a template library
 * that shows only the selected tab's template. The constructor creates the library and hands it to
 * the base strip, so each item's Template is registered in it by name as the item joins a
 * collection. Setting SelectedTab updates both the items' Selected flags and the library's
 * selected template, which rebuilds the library's children. The panel is created lazily, so
 * Content and ContentControls call EnsureChildControls before returning the panel or library.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// A TabControl that pairs a TabStrip and a placeholder for TabStripItem templates.
	/// </summary>
	[ParseChildren(true)]
	public class TabControl : TabStrip
	{
		protected TemplateLibrary m_pTemplateLibrary;
        protected Panel m_pControls;

		public TabControl()
		{
			m_pTemplateLibrary = new TemplateLibrary();
            // This must happen before any item is added, because the item collections read this
            // library from the strip and pass it to each new item, which saves its Template into
            // it under the item's name.
            base.TemplateLibrary = m_pTemplateLibrary;
            this.Width = System.Web.UI.WebControls.Unit.Percentage(100);
        }

        /// <summary>
        /// The collections of tabs.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TabStripItemCollection<TabStripItem> TabItems
        {
            get
            {
                return Items;
            }
        }

        /// <summary>
        /// The collections of tabs for drop down list.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TabStripItemCollection<DropDownTabStripItem> DropDownTabItems
        {
            get
            {
                return DropDownItems;
            }
        }

        /// <summary>
        /// Gets the custom tab content placeholder.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TemplateLibrary Content
        {
            get
            {
                EnsureChildControls();
                return m_pTemplateLibrary;
            }
        }

		public string SelectedTab
		{
			get
			{
				return base.SelectedTab;
			}
			set
			{
				base.SelectedTab = value;
                // Keeps the content area in step with the tabs. SelectedTemplate rebuilds the
                // library's children whenever the name changes, so only the chosen tab's template
                // is instantiated.
                m_pTemplateLibrary.SelectedTemplate = value;
			}
		}

        /// <summary>
        /// 由控制項包含的控制項清單，包括文字或標籤控制項。
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ControlCollection ContentControls
        {
            get
            {
                EnsureChildControls();
                return m_pControls.Controls;
            }
        }

        private TabStripItemStyle m_tabStyle;
        public TabStripItemStyle TabStyle
        {
            get
            {
                return m_tabStyle;
            }
            set
            {
                m_tabStyle = value;
            }
        }

		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
            if (this.DesignMode) return;
            // Setting the tab widget classes here, before base.Render runs, stops the base strip
            // from substituting its own default ice_tabstrip class.
            if (string.IsNullOrEmpty(this.CssClass))
                this.CssClass = "ui-tabs ui-widget ui-widget-content ui-corner-all";
            base.Render(writer);
		}

        /// <summary>
        /// Wraps the whole control in a div instead of the base class's ul, because RenderContents
        /// opens its own ul for the tabs.
        /// </summary>
        protected override System.Web.UI.HtmlTextWriterTag TagKey
        {
            get
            {
                return System.Web.UI.HtmlTextWriterTag.Div;
            }
        }

        protected override void RenderContents(System.Web.UI.HtmlTextWriter writer)
        {
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, "ui-tabs-nav ui-helper-reset ui-helper-clearfix ui-widget-header ui-corner-all");
            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Ul);
            // base.RenderContents writes the li items and any drop down item, so they land inside
            // this ul; the panel and the template content follow outside it.
            base.RenderContents(writer);
            writer.RenderEndTag();
            m_pControls.RenderControl(writer);
            m_pTemplateLibrary.RenderControl(writer);
        }

        /// <summary>
        /// The library instance is the one made in the constructor rather than a new one, so
        /// templates that items have already saved stay registered.
        /// </summary>
        protected override void CreateChildControls()
        {
            m_pControls = new Panel();
            m_pControls.CssClass = "ui-tabs-panel ui-widget-content ui-corner-bottom";
            this.Controls.Add(m_pControls);
            this.Controls.Add(m_pTemplateLibrary);
        }
	}
}
