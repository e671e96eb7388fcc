/*
 * A tab strip item that renders as an li element with class ice_popup, wrapping the inherited
 * hyperlink.
 */
using System.Web.UI;
using System.Web;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    [System.ComponentModel.ToolboxItem(false)]
    public class DropDownTabStripItem : TabStripItemBase
    {
        /// <summary>
        /// Gives an item with empty text, an empty URL and not selected.
        /// </summary>
        public DropDownTabStripItem() : this(string.Empty, string.Empty, false)
        {
        }

        public DropDownTabStripItem(string text, string url, bool selected)
        {
            Text = text;
            NavigateUrl = url;
            Selected = selected;
        }

        public override void RenderControl(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
            writer.RenderBeginTag(HtmlTextWriterTag.Li);
            // The hyperlink's CssClass is overwritten at every render, so any class set earlier is
            // replaced; Selected plays no part in this output.
            m_pHyperLink.CssClass = "ice_popup";
            m_pHyperLink.RenderControl(writer);
            writer.RenderEndTag();
        }
    }
}
