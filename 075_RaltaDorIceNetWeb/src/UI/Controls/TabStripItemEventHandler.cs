/*
 * Declares the handler signature for events that carry a TabStripItemEventArgs.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
    public delegate void TabStripItemEventHandler(object sender, TabStripItemEventArgs e);
}
