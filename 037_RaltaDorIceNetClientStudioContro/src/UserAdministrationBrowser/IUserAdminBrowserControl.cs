/*
 * Contract for the user administration browser, exposing only a menu request event.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.UserAdministrationBrowser
{
    #region Usings

    using UI;
    using UI.Menus;

    #endregion Usings

    public interface IUserAdminBrowserControl : IControl
    {
        event MenuRequestEventHandler MenuRequested;
    }
}
