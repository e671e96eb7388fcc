/*
 * Renders a failed JobResult as HTML. It shows a fixed error heading with the message, then labels
 * with the error class name in brackets, the message again, and the stack trace. Result must be
 * set before child controls are built, because its fields are read directly.
 */
using System.Web;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.Messaging.UI.Controls
{
    public class JobFailureControl : IceNetWebControl
    {
        private JobResult m_pResult;

        public JobResult Result
        {
            set { m_pResult = value; }
        }

        protected override void CreateChildControls()
        {
            this.Controls.Add(
                new System.Web.UI.LiteralControl("<span class=\"ice_text_title\">Error</span><br /><br />" +
                "     <b>The request could not be properly executed.</b><br /><br /><hr /><br />" +
                "     <b><span class=\"ice_text_title\">"+HttpUtility.HtmlEncode(m_pResult.ErrorMessage)+"</span></b><br /><br /> "));
            Label pErrorLabel = new Label();
            pErrorLabel.Text = "[" + HttpUtility.HtmlEncode(m_pResult.ErrorClassName) + "]";
            this.Controls.Add(pErrorLabel);

            this.Controls.Add(new System.Web.UI.LiteralControl("<br/>"));

            Label pMessageLabel = new Label();
            pMessageLabel.Text = HttpUtility.HtmlEncode(m_pResult.ErrorMessage);
            this.Controls.Add(pMessageLabel);

            this.Controls.Add(new System.Web.UI.LiteralControl("<br/>"));

            Label pStackLabel = new Label();
            // Encoding happens before Replace, so the inserted <br/> tags stay markup while the
            // trace text itself is escaped. The ?? hands Replace an empty string when the encoded
            // trace is null.
            pStackLabel.Text = (HttpUtility.HtmlEncode(m_pResult.StackTrace) ?? string.Empty).Replace("\n", "<br/>");
            this.Controls.Add(pStackLabel);
        }
    }
}
