/*
 * Builds a picker as a one-row table. The first cell holds a hidden input plus either a read-only
 * text box or a label; the second holds a link showing an image or text. The link's URL is the
 * dialog URL from the constructor, with the client IDs of the hidden input and the text control
 * and the style name appended as cid, ctext and ctype. That lets the dialog page locate the fields
 * it should fill. Every setting comes from the constructor and is used in CreateChildControls.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class PickerControl : IceNetWebControl, INamingContainer
    {

        private string m_url;
        private string m_imageUrl;
        private string m_text;
        private PickerStyle m_style = PickerStyle.TextBox;
        /// <summary>
        /// Hidden input with the fixed ID "idcontrol", unique within this naming container.
        /// </summary>
        private HtmlInputHidden m_idControl;
        private WebControl m_textControl;

        public PickerControl(string pickerDialogUrl, PickerStyle style, string imageUrl, string text)
        {
            m_url = pickerDialogUrl;
            m_imageUrl = imageUrl;
            m_text = text;
            m_style = style;
        }

        protected override void CreateChildControls()
        {

            Table tblMain = new Table();
            Controls.Add(tblMain);

            TableRow trMain = new TableRow();
            tblMain.Rows.Add(trMain);

            TableCell tcEntry = new TableCell();
            tcEntry.Style[HtmlTextWriterStyle.VerticalAlign] = "middle";
            trMain.Cells.Add(tcEntry);

            TableCell tcPick = new TableCell();
            tcPick.Style[HtmlTextWriterStyle.VerticalAlign] = "middle";
            trMain.Cells.Add(tcPick);

            m_idControl = new HtmlInputHidden();
            m_idControl.ID = "idcontrol";
            tcEntry.Controls.Add(m_idControl);

            // The picked text is shown either as a label or as a read-only text box, so the user
            // sees it but cannot type it.
            if (m_style == PickerStyle.Label)
            {
                IceNetLabel lblText = new IceNetLabel();
                m_textControl = lblText;
            }
            else if (m_style == PickerStyle.TextBox)
            {
                IceNetTextBox txtText = new IceNetTextBox();
                txtText.ReadOnly = true;
                m_textControl = txtText;
            }
            m_textControl.ID = "textcontrol";
            tcEntry.Controls.Add(m_textControl);

            HyperLink lnkPick = new IceNetHyperLink();
            lnkPick.ID = "link";
            tcPick.Controls.Add(lnkPick);

            // A non-empty image URL wins; the link text is used only when the image URL is null or
            // empty.
            if (!String.IsNullOrEmpty(m_imageUrl))
            {
                lnkPick.Controls.Add(new IceNetImage(m_imageUrl));
            }
            else
            {
                lnkPick.Text = m_text;
            }

            base.CreateChildControls();

            // Maps the style to the ctype value passed to the dialog, for example
            // PickerStyle.Label becomes "label".
            String sType = "";
            switch (m_style)
            {
                case PickerStyle.TextBox: sType = "textbox"; break;
                case PickerStyle.Label: sType = "label"; break;
            }

            String sHref = m_url;
            // ClientID carries this naming container's prefix, so it is read only after both
            // controls have been added to this control's tree.
            sHref = RaltaDor.IceNet.Web.Utils.UrlUtils.GetUrlWithParam(sHref, "cid", m_idControl.ClientID);
            sHref = RaltaDor.IceNet.Web.Utils.UrlUtils.GetUrlWithParam(sHref, "ctext", m_textControl.ClientID);
            sHref = RaltaDor.IceNet.Web.Utils.UrlUtils.GetUrlWithParam(sHref, "ctype", sType);

            lnkPick.NavigateUrl = sHref;

        }

    }
}
