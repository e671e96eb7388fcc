/*
 * Renders a footer as a one-row, one-cell table with the CSS class ice_pagefooter, and writes
 * every child control inside that single cell in collection order. Two line breaks follow the
 * table. Render writes the children itself, so whatever is added to Controls ends up inside the
 * cell.
 */
using System;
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
    public class PageFooter : IceNetWebControl, INamingContainer
    {
        public PageFooter()
        {
            this.Init += PageFooter_Init;
        }

        private void PageFooter_Init(object sender, EventArgs e) { }
        #region iso
        protected override void Render(HtmlTextWriter pWriter)
        {
            // Table
            pWriter.AddAttribute(HtmlTextWriterAttribute.Class, "ice_pagefooter");
            pWriter.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            pWriter.AddStyleAttribute(HtmlTextWriterStyle.Height, "32px");
            pWriter.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            pWriter.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            pWriter.RenderBeginTag(HtmlTextWriterTag.Table);
            pWriter.WriteLine();
            // Each begin tag is followed by an Indent increment, and each end tag is preceded by a
            // matching decrement. The three increments are undone by the three decrements below; a
            // mismatch would shift the indentation of whatever the writer renders next.
            pWriter.Indent++;

            // TableRow
            pWriter.RenderBeginTag(HtmlTextWriterTag.Tr);
            pWriter.WriteLine();
            pWriter.Indent++;

            // TableCell
            pWriter.AddAttribute(HtmlTextWriterAttribute.Class, "ice_pagefooter");
            pWriter.RenderBeginTag(HtmlTextWriterTag.Td);
            pWriter.WriteLine();
            pWriter.Indent++;

            // render children controls
            foreach (Control ctr in Controls)
            {
                // Each child renders through the same writer, so it picks up the current indent
                // level and lands inside the table cell.
                ctr.RenderControl(pWriter);
            }
            
            pWriter.Indent--;
            pWriter.RenderEndTag();
            pWriter.WriteLine();
            pWriter.Indent--;

            pWriter.RenderEndTag();
            pWriter.WriteLine();
            pWriter.Indent--;

            pWriter.RenderEndTag();
            pWriter.WriteLine();

            // Render <br>
            pWriter.RenderBeginTag(HtmlTextWriterTag.Br);
            pWriter.RenderEndTag();
            pWriter.RenderBeginTag(HtmlTextWriterTag.Br);
            pWriter.RenderEndTag();
        }
        #endregion
            }
}
