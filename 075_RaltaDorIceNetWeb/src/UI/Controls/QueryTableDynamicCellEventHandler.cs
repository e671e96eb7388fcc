/*
 * Declares the handler signature for events that carry a QueryTableDynamicCellEventArgs.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
    public delegate void QueryTableDynamicCellEventHandler(object sender, QueryTableDynamicCellEventArgs e);
}
