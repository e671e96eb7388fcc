/*
 * Exposes subscription operations on a business folder by casting its FolderInfo to ISubscribable
 * and delegating to it. Queries return false and Notify does nothing when FolderInfo is null, but
 * Subscribe falls back to CreateDefaultFolderInfo.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Folders;
using RaltaDor.IceNet.Domain.Folders.BusinessObjects;
using RaltaDor.IceNet.Domain.Subscription.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Subscription
{
    [BusinessFolder(FolderTypeName = "IceNet.Folders.FolderInfo")]
    public class SubscribableFolder : BusinessFolder
    {
        /// <summary>
        /// Creates an instance
        /// </summary>
        public SubscribableFolder()
        {
        }

        /// <summary>
        /// Creates an instance
        /// </summary>
        /// <param name="pFolder">The subscribable folder</param>
        /// <param name="pRepository">The folder's repository</param>
        public SubscribableFolder(IFolder pFolder, IRepository pRepository) : base(pFolder, pRepository)
        {
        }

        /// <summary>
        /// Calls the parameterless ISubscribable.IsSubscribed, so no user name is passed.
        /// </summary>
        public bool IsSubscribed()
        {
            // Reading FolderInfo once makes the null check and the cast act on the same object.
            var vFolderInfo = FolderInfo;
            if (vFolderInfo == null)
                return false;
            return vFolderInfo.Cast<ISubscribable>().IsSubscribed();
        }

        public bool IsSubscribed(string userName)
        {
            var vFolderInfo = FolderInfo;
            if (vFolderInfo == null)
                return false;
            return vFolderInfo.Cast<ISubscribable>().IsSubscribed(userName);
        }

        /// <summary>
        /// Unlike the other members, a null FolderInfo does not stop this call; the result of
        /// CreateDefaultFolderInfo is used instead.
        /// </summary>
        public void Subscribe(string userName)
        {
            (FolderInfo ?? CreateDefaultFolderInfo()).Cast<ISubscribable>().Subscribe(userName);
        }

        public void Notify(Notification pNotification)
        {
            var vFolderInfo = FolderInfo;
            // When FolderInfo is null, the notification is dropped without raising an error.
            vFolderInfo?.Cast<ISubscribable>().Notify(pNotification);
        }
    }
}
