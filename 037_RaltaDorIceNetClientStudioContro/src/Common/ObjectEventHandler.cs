/*
 * Delegate for object events, receiving the sender and ObjectEventArgs.
 */
#region Usings

using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
}
