/*
 * Contract for showing details of one authorization item given its id and type.
 */
#region Using

using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion Using

namespace RaltaDor.IceNet.Client.Studio.Controls.Authorization
{
    public interface IAuthControl
    {
        void ShowItemDetails(string itemId, AuthItemType itemType);
    }
}
