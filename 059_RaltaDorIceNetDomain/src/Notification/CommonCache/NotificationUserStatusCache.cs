/*
 * Builds and caches, per user name, a summary of that user's notification messages. The summary
 * holds unread and read counts, the distinct message contexts sorted by display name, a short list
 * of important unread messages and the creation date of the oldest message. The data is gathered
 * in the ReadFromRepository override, which receives the user name as its context. The attribute
 * supplies expiry and memory-sync settings to the CommonCache machinery.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries;
using RaltaDor.IceNet.Sdk.CommonCache;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Notification.CommonCache
{
    [Serializable]
    [CommonCache(Expiration = 3600, DelayMemorySync = 5, UseMemoryCache = true)]
    public class NotificationUserStatusCache : CommonCacheBase<NotificationUserStatusCache>
    {
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.nt.cc");

        public int UnreadMessagesCount;
        public int ReadMessagesCount;
        public List<Tuple<string, string>> MessageContexts = new List<Tuple<string, string>>();
        public List<Message> ImportantMessages = new List<Message>();
        public DateTime OldestMessageDate = DateTime.MinValue;

        protected override void ReadFromRepository(IDatabaseRepository pRepository, string context)
        {
            // The context is the user name looked up below, so a null or empty value is rejected
            // with an exception.
            if(string.IsNullOrEmpty(context))
            {
                throw new System.ApplicationException("NotificationUserStatusCache: context must not be null or empty.");
            }

            var lmtMessages = pRepository.GetUserByName(context);

            // If the user object or its single forward UserMessages relationship is not found, the
            // fields keep their defaults: zero counts, empty lists and DateTime.MinValue.
            if(UserManagementUtils.TryGetUserObject(pRepository, lmtMessages, out var poUserObject) && poUserObject.TryGetSingleRelationship("IceNet.Notification.UserMessages", RaltaDor.IceNet.Core.Model.RelDirection.Forward, out var poMessagesRel))
            {
                List<Message> lmtUserMessages = poMessagesRel.ObjectTo.Cast<INotificationMessages>().GetMessages();

                Dictionary<string, string> lmtMessageContexts = new Dictionary<string, string>();

                foreach(var oMessage in lmtUserMessages)
                {
                    // The map is keyed by context name, so repeated contexts collapse into one
                    // entry, and the display name of the last message in that context wins.
                    lmtMessageContexts[oMessage.ContextName] = oMessage.ContextDisplayName;

                    if(!oMessage.IsRead)
                    {
                        UnreadMessagesCount++;

                        // This keeps the first ten unread messages plus every later unread message
                        // that needs acknowledgement, so the list can exceed ten. For example,
                        // with 15 unread messages of which two among the last five require
                        // acknowledgement, the list holds 12.
                        if (oMessage.IsAcknowledgementRequired || ImportantMessages.Count < 10)
                        {
                            ImportantMessages.Add(oMessage);
                        }
                    }
                    else
                    {
                        ReadMessagesCount++;
                    }

                    // MinValue doubles as "not yet set", so the first message seeds the date and
                    // later messages replace it only when they are older.
                    if(DateTime.MinValue == OldestMessageDate || oMessage.CreatedOn < OldestMessageDate)
                    {
                        OldestMessageDate = oMessage.CreatedOn;
                    }
                }

                // The context pairs are sorted by display name (Item2), not by context name.
                MessageContexts = lmtMessageContexts.Select(loop => Tuple.Create(loop.Key, loop.Value)).OrderBy(loop => loop.Item2).ToList();
            }
        }
    }
}
