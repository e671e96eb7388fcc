/*
 * Delegate for object type events, receiving the sender and ObjectTypeEventArgs.
 */
#region Usings

using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    public delegate void ObjectTypeEventHandler(object sender,
        ObjectTypeEventArgs e);
}
