using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.Common;

namespace RaltaDor.IceNet.Client.Studio.Controls.MarkupPreview
{
    /// <summary>
    /// Preview of a markup text. The embedded browser is not available under Mono, so the text is
    /// shown as it is, read-only, in a fixed-width box.
    /// </summary>
    public class MarkupPreviewControl : BaseControl, IMarkupPreviewControl
    {
        private readonly TextBox m_pText = new TextBox();

        public MarkupPreviewControl()
        {
            Id = typeof(MarkupPreviewControl).Name;
            Title = "Markup preview";
            m_pText.Multiline = true;
            m_pText.ReadOnly = true;
            m_pText.ScrollBars = ScrollBars.Both;
            m_pText.WordWrap = false;
            m_pText.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9f);
            m_pText.Dock = DockStyle.Fill;
            Controls.Add(m_pText);
        }

        public void ShowPreview(string markupText)
        {
            m_pText.Text = markupText ?? string.Empty;
        }
    }
}
