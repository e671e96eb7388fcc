/*
 * Declares the handler signature for events that carry a QueryTableRowEventArgs.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
    public delegate void QueryTableRowEventHandler(object sender, QueryTableRowEventArgs e);
}
