/*
 * Shows a deletion page. It keeps the child controls built by the base class and adds an action
 * box whose only item is a Back link to BackUrl. Render draws m_pBreadCrumb first, then a one-row,
 * full-width table with m_pMessageBox on the left and the action box in a right-aligned last
 * column. Both m_pBreadCrumb and m_pMessageBox must be assigned before rendering.
 */
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using System.Web.UI;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
    public class ItemDeleteControlPage : ModelManagmentControl
    {
        public string BackUrl 
        {
            get { return m_sBackUrl; }
            set {
                // Both values pass through Nvl with an empty default before they are compared.
                // Child controls are marked for rebuilding only when the URL really changes, so
                // the next build creates the Back link with the new value.
                if (IceNetWebControl.Nvl(m_sBackUrl, "").CompareTo(IceNetWebControl.Nvl(value, "")) != 0)
                {
                    ChildControlsCreated = false;
                }
                m_sBackUrl = value;
            }
        }

        protected override void CreateChildControls()
        {
            // The base controls are created first, so the action box is added after them in the
            // control tree.
            base.CreateChildControls();


            m_pdtActionBox = new ActionBox();
            m_pdtActionBox.Title = WebTexts.Actions;
            // The link is read from BackUrl at build time, so a later change to the URL shows up
            // only because the setter forces a rebuild.
            m_pdtActionBox.Items.Add(WebTexts.Back, BackUrl);
            Controls.Add(m_pdtActionBox);
        }


        protected override void Render(HtmlTextWriter writer)
        {
            m_pBreadCrumb.RenderControl(writer);

            // Attributes queued with AddAttribute or AddStyleAttribute attach to the next
            // RenderBeginTag only. The three RenderEndTag calls at the end close td, tr and table
            // in that order.
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);


            m_pMessageBox.RenderControl(writer);


            // This closes the message cell before the action-box cell opens.
            writer.RenderEndTag();


            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails_lastcolumn");
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "right");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            m_pdtActionBox.RenderControl(writer);
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
        }
        protected ActionBox m_pdtActionBox;
        protected BreadCrumb m_pBreadCrumb;
        protected MessageBox m_pMessageBox;
        private string m_sBackUrl;
    }
}
