/*
 * Draws a full-width, 70-pixel-high header table with the ice_pageheader class and an optional
 * background image and color. Its single cell holds an ImageLinkBar built from NavigationItems at
 * render time. All output is written directly in Render; no child controls are kept.
 */
using System.Web.UI;
using System.Web;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class DialogPageHeader : Control
    {
        private string fBackImageUrl;
        private string fBackColor;
        private ImageLinkBarItemCollection fNavigationItems;

        public DialogPageHeader() : base()
        {
            this.fNavigationItems = new ImageLinkBarItemCollection();
        }

        public string BackImageUrl
        {
            get { return fBackImageUrl; }
            set { fBackImageUrl = value; }
        }

        public string BackColor
        {
            get { return fBackColor; }
            set { fBackColor = value; }
        }

        public ImageLinkBarItemCollection NavigationItems
        {
            get { return this.fNavigationItems; }
        }

        protected override void Render(HtmlTextWriter pWriter)
        {
            pWriter.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            pWriter.AddStyleAttribute(HtmlTextWriterStyle.Height, "70px");
            pWriter.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            pWriter.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            pWriter.AddAttribute(HtmlTextWriterAttribute.Class, "ice_pageheader");

            // Only null is tested, so an empty string still emits an empty background style.
            if (BackImageUrl != null)
            {
                pWriter.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, "url(" + UrlUtils.ResolveClientUrl(BackImageUrl) + ")");
            }
            if (BackColor != null)
            {
                pWriter.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, BackColor);
            }
            // Attributes and styles queued on the writer attach to the next begin tag, so
            // everything above must be added before the table tag opens.
            pWriter.RenderBeginTag(HtmlTextWriterTag.Table);
            pWriter.WriteLine();
            pWriter.Indent++;
            pWriter.RenderBeginTag(HtmlTextWriterTag.Tr);
            pWriter.WriteLine();
            pWriter.Indent++;
            // The cell repeats the table's class, and this attribute must likewise precede the Td
            // begin tag.
            pWriter.AddAttribute(HtmlTextWriterAttribute.Class, "ice_pageheader");
            pWriter.RenderBeginTag(HtmlTextWriterTag.Td);
            pWriter.WriteLine();
            pWriter.Indent++;
            
            RenderButtons(pWriter);

            // Each Indent-- and RenderEndTag pair closes the td, then the tr, then the table,
            // undoing the three openings in reverse.
            pWriter.Indent--;
            pWriter.RenderEndTag();
            pWriter.WriteLine();
            pWriter.Indent--;
            pWriter.RenderEndTag();
            pWriter.WriteLine();
            pWriter.Indent--;
            pWriter.RenderEndTag();
            pWriter.WriteLine();
        }

        private void RenderButtons(HtmlTextWriter pWriter)
        {
            // A new bar is built on every render and is only rendered, never added to Controls;
            // items added to NavigationItems after Render has run do not appear.
            ImageLinkBar bar = new ImageLinkBar();
            foreach (ImageLinkBarItem item in this.NavigationItems)
            {
                bar.Items.Add(item);
            }
            bar.RenderControl(pWriter);
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
        }
    }
}
