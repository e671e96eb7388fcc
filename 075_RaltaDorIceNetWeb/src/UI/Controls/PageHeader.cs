/*
 * Renders a page header as a table around two child controls, an ImageLinkBar for navigation and a
 * TabStrip for tabs, both created in CreateChildControls. The properties that reach into the
 * children (SelectedTab, NavigationItems, TabItems) call EnsureChildControls first, so the
 * children exist even when the markup parser fills the inner-property collections. Render chooses
 * its layout from LightMode: either a compact single row with tabs and navigation side by side, or
 * a taller two-row table with an optional background image and a logo cell spanning both rows. The
 * appearance values are plain fields that are read only at render time.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Principal;
using System.Reflection.Emit;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using RaltaDor.IceNet.Web.Utils;
namespace RaltaDor.IceNet.Web.UI.Controls
{
    // Top part of the main page. Applies to most pages.
    // Contains the application tab strip and the header logo
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class PageHeader : IceNetWebControl
    {
        private string m_backImageUrl = null;
        /// <summary>
        /// Applied only in the non-light layout, and only together with a background image.
        /// </summary>
        private string m_backImageColor = null;
        private string m_logoUrl = null;
        private Unit m_logoWidth = Unit.Empty;
        private Unit m_logoHeight = Unit.Empty;
        /// <summary>
        /// Selects the compact layout in Render.
        /// </summary>
        private bool m_lightMode = false;
        private ImageLinkBar m_navigation = null;
        private TabStrip m_tabs = null;
        /// <summary>
        /// Unit.Empty turns into an empty string in Render, which then falls back to 40px or 90px
        /// depending on the mode.
        /// </summary>
        private Unit m_headerHeight = Unit.Empty;

        [Category("Appearance"), Editor("System.Web.UI.Design.ImageUrlEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public string BackImageUrl
        {
            get { return m_backImageUrl; }
            set { m_backImageUrl = value; }
        }

        [Category("Appearance"), Editor("System.Web.UI.Design.ImageUrlEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public string BackImageColor
        {
            get { return m_backImageColor; }
            set { m_backImageColor = value; }
        }

        [Category("Appearance"), Editor("System.Web.UI.Design.ImageUrlEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public string LogoUrl
        {
            get { return m_logoUrl; }
            set { m_logoUrl = value; }
        }

        public string SelectedTab
        {
            // EnsureChildControls creates m_tabs on first use. Without it, m_tabs would still be
            // null when this property is set from markup before the child controls are built.
            get { EnsureChildControls(); return m_tabs.SelectedTab; }
            set { EnsureChildControls(); m_tabs.SelectedTab = value; }
        }

        public Unit LogoWidth
        {
            get { return m_logoWidth; }
            set { m_logoWidth = value; }
        }

        public Unit LogoHeight
        {
            get { return m_logoHeight; }
            set { m_logoHeight = value; }
        }

        [DefaultValue(false)]
        public bool LightMode
        {
            get { return m_lightMode; }
            set { m_lightMode = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),PersistenceMode(PersistenceMode.InnerProperty)]
        public ImageLinkBarItemCollection NavigationItems
        {
            // Get-only: callers and the parser add items to the returned collection, so the items
            // live in the child ImageLinkBar rather than in this control.
            get { EnsureChildControls(); return m_navigation.Items; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty)]
        public TabStripItemCollection<TabStripItem> TabItems
        {
            get { EnsureChildControls(); return m_tabs.Items; }
        }

        public Unit HeaderHeight
        {
            get { return m_headerHeight; }
            set { m_headerHeight = value; }
        }
        


        
        protected override void CreateChildControls()
        {
            // The children join Controls so they take part in the page lifecycle. Render still
            // places them explicitly at fixed positions instead of calling RenderChildren.
            m_navigation = new ImageLinkBar();
            Controls.Add(m_navigation);

            m_tabs = new TabStrip();
            Controls.Add(m_tabs);
        }
        

        #region ipo
        protected override void Render(HtmlTextWriter writer)
        {
            // Queues this control's own attributes, such as id and style, so that they and the
            // attributes added below all land on the outer table. They must all be added before
            // RenderBeginTag(Table).
            AddAttributesToRender(writer);

            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0", false);
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0", false);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_pageheader");
            // Example: a HeaderHeight of Unit.Pixel(60) gives "60px". An unset height gives "",
            // which the chosen branch replaces with its default.
            String strHeaderHeight = m_headerHeight.ToString();

            if (LightMode)
            {
                if (String.IsNullOrEmpty(strHeaderHeight)) strHeaderHeight = "40px";
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, strHeaderHeight);
                writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "bottom");
                // Compact layout: one row, with the tabs bottom-aligned in the first cell and the
                // navigation in the second. BackImageUrl and LogoUrl are not used here.
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "bottom");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                m_tabs.RenderControl(writer);
                writer.RenderEndTag();
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_pageheader");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                m_navigation.RenderControl(writer);
                writer.RenderEndTag();
                // Closes the row only; the shared end tag at the bottom closes the table.
                writer.RenderEndTag();
            }
            else
            {
                if (String.IsNullOrEmpty(strHeaderHeight)) strHeaderHeight = "90px";
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, strHeaderHeight);
                // The background color is written only when an image URL is also set, so a color
                // on its own has no effect.
                if (BackImageUrl != null)
                {
                    // ResolveClientUrl turns an app-relative path such as ~/img/bg.png into a URL
                    // the browser can use inside the CSS url().
                    writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, "url(" + ResolveClientUrl(BackImageUrl) + ")");
                    if (BackImageColor != null)
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, BackImageColor);
                    }
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_pageheader");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                m_navigation.RenderControl(writer);
                writer.RenderEndTag();
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_pageheader_logo");
                // The logo cell spans both rows and has width 0%, so the navigation and tab cells,
                // each set to 100%, take up the remaining space.
                writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, "2");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "0%");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                if (LogoUrl != null)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(LogoUrl));
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();
                }
                else
                    writer.Write("&nbsp;");
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "bottom");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                m_tabs.RenderControl(writer);
                writer.RenderEndTag();
                writer.RenderEndTag();
            }

            // This one end tag closes the table opened in either branch; each branch has already
            // closed its own rows.
            writer.RenderEndTag();
        }
        #endregion

  }

}
