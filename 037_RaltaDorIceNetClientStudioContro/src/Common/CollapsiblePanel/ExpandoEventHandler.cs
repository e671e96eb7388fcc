/*
 * Event delegate for expando events, passing the sender and ExpandoEventArgs.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel
{
    #region ExpandoEventHandler

    public delegate void ExpandoEventHandler(object sender,
        ExpandoEventArgs e);

    #endregion ExpandoEventHandler
}
