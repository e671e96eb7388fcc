/*
 * Delegate for relationship type events, receiving the sender and RelationshipTypeEventArgs.
 */
#region Usings

using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    public delegate void RelationshipTypeEventHandler(object sender, RelationshipTypeEventArgs e);
}
