/*
 * Contract for a control that navigates to a given URL.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.WebBrowser
{
    #region Usings

    using UI;

    #endregion Usings

    public interface IWebBrowserControl : IControl
    {
        void NavigateTo(string url);
    }
}
