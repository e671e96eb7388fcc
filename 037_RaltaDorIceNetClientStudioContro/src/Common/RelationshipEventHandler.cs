/*
 * Delegate for relationship events, receiving the sender and RelationshipEventArgs.
 */
#region Usings

using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    public delegate void RelationshipEventHandler(object sender,
        RelationshipEventArgs e);
}
