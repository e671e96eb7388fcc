/*
 * Declares the handler signature for events that carry a FolderTreeDisplayEventArgs.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
    public delegate void FolderTreeDisplayEventHandler(object sender, FolderTreeDisplayEventArgs e);
}
