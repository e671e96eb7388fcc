/*
 * Delegate for item detail changes; its arguments are ItemRenameEventArgs.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    public delegate void ItemDetailsChangedHandler(object sender, ItemRenameEventArgs e);
}
