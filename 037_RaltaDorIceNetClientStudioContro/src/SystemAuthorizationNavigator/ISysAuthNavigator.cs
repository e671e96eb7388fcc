using RaltaDor.IceNet.Client.Studio.UI;

namespace RaltaDor.IceNet.Client.Studio.Controls.SystemAuthorizationNavigator
{
    /// <summary>
    /// The panel as the smart client holds it (created, added to the view menu and shown).
    /// </summary>
    public interface ISysAuthNavigator : IControl
    {
    }
}
