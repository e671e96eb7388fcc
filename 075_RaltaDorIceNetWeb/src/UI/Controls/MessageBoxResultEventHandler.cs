/*
 * Declares the handler signature for events that carry a MessageBoxResultEventArgs.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
    public delegate void MessageBoxResultEventHandler(object sender, MessageBoxResultEventArgs e);
}
