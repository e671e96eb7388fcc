/*
 * Declares two event handler delegate types for item and control events.
 */
namespace RaltaDor.IceNet.Web.UI
{
    public delegate void ButtonClickedEventHandler(object sender, ItemEventArgs e);
    public delegate void ControlEventHandler(object sender, ControlEventArgs e);
}
