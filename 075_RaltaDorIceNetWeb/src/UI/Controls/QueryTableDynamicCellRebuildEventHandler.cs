/*
 * Declares the handler signature for events that carry a QueryTableDynamicCellRebuildEventArgs.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
    public delegate void QueryTableDynamicCellRebuildEventHandler(object sender, QueryTableDynamicCellRebuildEventArgs e);
}
