/*
 * Delegate for file view requests, receiving the sender and FileViewEventArgs.
 */
#region Usings

using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    public delegate void FileViewEventHandler(object sender, FileViewEventArgs e);
}
