/*
 * Delegate for item events, receiving the sender and ItemEventArgs.
 */
#region Usings

using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    public delegate void ItemEventHandler(object sender, ItemEventArgs e);
}
