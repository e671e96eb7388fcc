using RaltaDor.IceNet.Client.Studio.UI;

namespace RaltaDor.IceNet.Client.Studio.Controls.QualificationNavigator
{
    /// <summary>
    /// The panel as the smart client holds it (created, added to the view menu and shown).
    /// </summary>
    public interface IQualificationNavigator : IControl
    {
    }
}
