/*
 * Delegate for folder events, receiving the sender and FolderEventArgs.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    public delegate void FolderEventHandler(object sender, FolderEventArgs e);
}
