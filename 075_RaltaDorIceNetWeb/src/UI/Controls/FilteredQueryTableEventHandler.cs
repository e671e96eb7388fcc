/*
 * Declares the handler signature for events that carry a FilteredQueryTableEventArgs.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
    public delegate void FilteredQueryTableEventHandler(object sender, FilteredQueryTableEventArgs e);
}
