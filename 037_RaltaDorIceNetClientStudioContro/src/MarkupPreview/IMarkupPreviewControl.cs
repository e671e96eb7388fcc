/*
 * Contract for rendering a preview of given markup text.
 */
#region Usings

using RaltaDor.IceNet.Client.Studio.UI;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.MarkupPreview
{
    public interface IMarkupPreviewControl : IControl
    {
        void ShowPreview(string markupText);
    }
}
