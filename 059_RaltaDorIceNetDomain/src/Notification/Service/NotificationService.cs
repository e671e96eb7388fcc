/*
 * Exposes notification features as service methods: reading and replacing the configured system
 * messages, dispatching messages, listing, marking read and deleting the caller's messages,
 * building attachment download URLs and reporting the caller's notification status. Methods that
 * change data run their work inside Repository.ExecuteTransaction, so a call's changes commit
 * together. Conversion helpers translate between the stored Message and MessageAttachment types
 * and the Info types used by the service. Message reads and updates act on the user named by
 * IceNetUserName. Status reads go through a per-user status cache, and the uncached variant
 * discards the memory copy before taking the same read path.
 */
using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects.Queries;
using RaltaDor.IceNet.Domain.Notification.CommonCache;
using RaltaDor.IceNet.Domain.Notification.Implementation;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using RaltaDor.IceNet.Domain.UserManagement.CommonCache;
using RaltaDor.IceNet.Domain.VaultServer;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Platform;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using IVaultUrlBuilder = RaltaDor.IceNet.Core.Database.IVaultUrlBuilder;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RaltaDor.IceNet.Domain.Notification.Service
{
    /// <summary>
    /// Service class whose public methods marked ServiceMethod form the callable notification
    /// surface; Repository and IceNetUserName come from the IceNetService base.
    /// </summary>
    public class NotificationService : IceNetService, INotificationService
    {
        #region program data

        /// <summary>
        /// Logger instance for this class.
        /// </summary>
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.nt.sv");

        #endregion

        /// <summary>
        /// Runs the system-message query and projects each result into a config info object,
        /// casting SeverityLevel to int; empty query results give an empty array.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.Notification")]
        [Description("Retrieves the currently configured system messages.")]
        [return: ServiceParameter("SystemMessages"), ServiceRequired]
        [return: Description("The currently configured system messages.")]
        public NotificationSystemMessageConfigInfo[] NotificationConfigSystemMessageGetList()
        {
            // No check authorization required since this method just executes a query.

            FindSystemMessagesQueryResult[] results = (new FindSystemMessagesQuery(this.Repository).Execute(0));
            // EffectiveFrom and EffectiveTo are copied as returned by the query, so a date stored
            // as null comes back as whatever the query result holds for it.
            return results.Select(x => new NotificationSystemMessageConfigInfo()
            {
                SeverityLevel = (int)x.SeverityLevel,
                Text = x.MessageText,
                EffectiveFrom = x.EffectiveFrom,
                EffectiveTo = x.EffectiveTo,
            }).ToArray();
        }

        /// <summary>
        /// Replaces the whole set of system messages with the given array, reusing existing
        /// relationships in place before creating or destroying any.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.Notification")]
        [Description("Updates the current configuration of system messages.")]
        public void NotificationConfigSystemMessageUpdateAll([ServiceParameter("SystemMessages"), ServiceRequired]
            [Description("The configured system messages.")] NotificationSystemMessageConfigInfo[] aSystemMessages)
        {
            // The callback receives each array element and requires its Text, so a null array or
            // an element without text fails before authorization or any write.
            ExceptionUtils.CheckParamNotNull("SystemMessages", aSystemMessages, (pT, piParam) => {
                ExceptionUtils.CheckParamNotNull("SystemMessages[i].Text", pT.Text, true);
            });


            // Write access on System.All is required and checked before the transaction starts, so
            // an unauthorized caller changes nothing.
            this.CheckAuthorization("System.All", AuthorizationLevel.Write);

            Repository.ExecuteTransaction(() =>
            {
                // The notification config object is fetched or created first, because every system
                // message is stored as a relationship on it.
                INotificationConfig pConfig = ConfigUtils.GetOrCreateConfigObject<INotificationConfig>(Repository,
                    "Config.IceNet.Notification", Repository.GetObjTypeByName("IceNet.Notification.NotificationConfig"),
                    "Config.IceNet.Notification", "");

                // Work with existing relationships as long as possible:
                IRelationship[] relSystemMessages = pConfig.GetRelationships("IceNet.Notification.SystemMessages", RelDirection.Forward);
                // Surplus relationships are destroyed: with 5 stored and 3 incoming, indexes 3 and
                // 4 are destroyed and 0 to 2 are overwritten below.
                if (relSystemMessages.Length > aSystemMessages.Length)
                {
                    for (int i = aSystemMessages.Length; i < relSystemMessages.Length; i++)
                    {
                        relSystemMessages[i].Destroy();
                    }
                }
                // Each incoming message is written to the relationship at the same index, so the
                // stored order follows the array order.
                for (int i = 0; i < aSystemMessages.Length; i++)
                {
                    // Past the end of the stored relationships a new one is created; with 2 stored
                    // and 4 incoming, indexes 2 and 3 are new. Each new relationship links the
                    // config object to itself.
                    IRelationship relSystemMessage = (i < relSystemMessages.Length) ? relSystemMessages[i] :
                        Repository.GetRelTypeByName("IceNet.Notification.SystemMessages").CreateRelationship(pConfig, pConfig, "");
                    // SeverityLevel is stored as a long attribute, while the read path casts it
                    // back to int.
                    relSystemMessage.SetAttrValue("SeverityLevel", (long)aSystemMessages[i].SeverityLevel);
                    relSystemMessage.SetAttrValue("MessageText", aSystemMessages[i].Text);
                    SetEffectiveDate(relSystemMessage, "EffectiveFrom", aSystemMessages[i].EffectiveFrom);
                    SetEffectiveDate(relSystemMessage, "EffectiveTo", aSystemMessages[i].EffectiveTo);
                }

                // Called after all relationship writes and inside the same transaction, so the
                // config change is signalled only together with the committed messages.
                ConfigUtils.UpdatedConfig(Repository);
            });
        }

        /// <summary>
        /// Stores a date attribute, treating any date whose year is 1971 or earlier as no date.
        /// </summary>
        void SetEffectiveDate(IRelationship aRelSystemMessage, string asAttributeName, DateTime adEffectiveDate)
        {
            // A default DateTime (year 1) or any date in 1970 or 1971 is written as null; a date
            // in 1972 or later is stored as given.
            if (adEffectiveDate.Year > 1971)
            {
                aRelSystemMessage.SetAttrValue(asAttributeName, adEffectiveDate);
            }
            else
            {
                aRelSystemMessage.SetAttrValue(asAttributeName, null);
            }
        }

        /// <summary>
        /// Converts a stored message to its service info, resolving the creator's display text
        /// through the given cache so one cache can serve many conversions.
        /// </summary>
        public NotificationMessageInfo ToMessageInfo(Message message, UserDisplayTextCache displayTextCache)
        {
            var retVal = new NotificationMessageInfo()
            {
                Id = message.Id,
                ContextName = message.ContextName,
                ContextDisplayName = message.ContextDisplayName,
                Title = message.Title,
                Text = message.Text,
                CreatedBy = message.CreatedBy,
                CreatedByDisplayText = displayTextCache.GetDisplayText(message.CreatedBy),
                CreatedOn = message.CreatedOn,
                SeverityLevel = message.SeverityLevel,
                ReferenceItemType = message.ReferenceItemType,
                ReferenceItemId = message.ReferenceItemId,
                ReferenceText = message.ReferenceText,
                IsAcknowledgementRequired = message.IsAcknowledgementRequired,
                IsRead = message.IsRead
            };

            // Attachments stay unset on the result when the message has none or an empty array, so
            // callers must expect null rather than an empty array.
            if (message.Attachments != null && message.Attachments.Length > 0)
            {
                retVal.Attachments = message.Attachments.Select(attachment => ToAttachment(attachment)).ToArray();
            }

            return retVal;
        }

        /// <summary>
        /// Builds a new message from create info, stamping the given creator and the current UTC
        /// time; Id and IsRead are not set here.
        /// </summary>
        public Message ToMessage(NotificationMessageCreateInfo createInfo, string createdBy)
        {
            var retVal = new Message();
            retVal.CreatedBy = createdBy;
            retVal.CreatedOn = DateTime.UtcNow;
            retVal.ContextName = createInfo.ContextName;
            retVal.ContextDisplayName = createInfo.ContextDisplayName;
            retVal.Title = createInfo.Title;
            retVal.Text = createInfo.Text;
            retVal.SeverityLevel = createInfo.SeverityLevel;
            retVal.ReferenceItemType = createInfo.ReferenceItemType;
            retVal.ReferenceItemId = createInfo.ReferenceItemId;
            retVal.ReferenceText = createInfo.ReferenceText;
            retVal.IsAcknowledgementRequired = createInfo.IsAcknowledgementRequired;


            // As in ToMessageInfo, an empty or null attachment list leaves Attachments unset on
            // the new message.
            if (createInfo.Attachments != null && createInfo.Attachments.Length > 0)
            {
                retVal.Attachments = createInfo.Attachments.Select(attachmentInfo => ToAttachment(attachmentInfo)).ToArray();
            }

            return retVal;
        }

        /// <summary>
        /// Maps a stored attachment to its info form field by field.
        /// </summary>
        public NotificationMessageAttachmentInfo ToAttachment(MessageAttachment attachment)
        {
            return new NotificationMessageAttachmentInfo()
            {
                VaultName = attachment.VaultName,
                FileName = attachment.FileName,
                ContentUuid = attachment.ContentUuid
            };
        }

        /// <summary>
        /// Reverse mapping of the overload above.
        /// </summary>
        public MessageAttachment ToAttachment(NotificationMessageAttachmentInfo attachmentInfo)
        {
            return new MessageAttachment()
            {
                VaultName = attachmentInfo.VaultName,
                FileName = attachmentInfo.FileName,
                ContentUuid = attachmentInfo.ContentUuid
            };
        }

        /// <summary>
        /// Sends one message, created by the current user, to the given recipient names inside a
        /// transaction.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.Notification")]
        [Description("Sends a notification message to a set of users.")]
        public void NotificationMessageDispatch([ServiceParameter("Recepients"), ServiceRequired]
            [Description("The message recepients represented by a list of party names. Groups and roles will be resolved by this method.")] string[] aRecepients,
            [ServiceParameter("CreateInfo"), ServiceRequired]
            [Description("The information of the message to be created.")] NotificationMessageCreateInfo createInfo)
        {
            // Both arguments are checked before the message is built, so a null input fails
            // without touching the repository.
            ExceptionUtils.CheckParamNotNull("Recepients", aRecepients);
            ExceptionUtils.CheckParamNotNull("CreateInfo", createInfo);

            // The message is built outside the transaction; only the dispatch itself runs inside
            // it.
            var message = ToMessage(createInfo, this.IceNetUserName);
            Repository.ExecuteTransaction(() =>
                NotificationUtils.DispatchMessage(Repository, message, aRecepients.ToList(), false));
        }

        /// <summary>
        /// Returns the caller's messages after optional context filtering, offset and limit, in the
        /// order the user object returns them.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.Notification")]
        [Description("Retrieves messages for the current user.")]
        [return: ServiceParameter("Messages"), ServiceRequired]
        [return: Description("The list of messages.")]
        public NotificationMessageInfo[] NotificationMessageGetList([ServiceParameter("MessageFilter"), ServiceRequired]
            [Description("The message filter criteria.")] NotificationMessageFilterInfo messageFilter)
        {
            // Only the filter object itself is required; its individual fields are checked below.
            ExceptionUtils.CheckParamNotNull("MessageFilter", messageFilter);


            List<Message> messages;
            INotifiableUser notifiableUser;
            // A caller who cannot be resolved as a notifiable user gets an empty list instead of
            // an error.
            if (NotificationUtils.TryGetNotifiableUser(Repository, this.IceNetUserName, out notifiableUser))
            {
                // Currently queries as the current user
                messages = notifiableUser.GetMessages();
                // Context filtering applies only when FilterContext is set, comparing ContextName
                // exactly.
                if (messageFilter.FilterContext)
                {
                    messages = messages.Where(msg => msg.ContextName == messageFilter.ContextName)
                        .ToList();
                }
                // Offset and limit apply after context filtering: with 10 messages, Offset 3 and
                // MaxResults 5, three are skipped and messages 4 to 8 are returned. An Offset or
                // MaxResults of zero or less leaves that step out.
                if (messageFilter.Offset > 0)
                    messages = messages.Skip(messageFilter.Offset)
                        .ToList();
                if (messageFilter.MaxResults > 0)
                {
                    if (messages.Count > messageFilter.MaxResults)
                    {
                        messages = messages.Take(messageFilter.MaxResults)
                            .ToList();
                    }
                }
            }
            else
            {
                messages = new List<Message>();
            }


            // The display text cache is loaded once and shared by every conversion in the
            // projection.
            UserDisplayTextCache userNameCache = UserDisplayTextCache.Load(Repository);
            return messages.Select(message => ToMessageInfo(message, userNameCache)).ToArray();
        }

        /// <summary>
        /// Marks the caller's messages as read within one transaction.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.Notification")]
        [Description("Marks specified messages as read.")]
        public void NotificationMessageMarkAsRead([ServiceParameter("MessageFilter"), ServiceRequired]
            [Description("The message filter criteria.")] NotificationMessageUpdateFilterInfo messageFilter)
        {
            ExceptionUtils.CheckParamNotNull("MessageFilter", messageFilter);

            Repository.ExecuteTransaction(() =>
            {
                // FilterAll or FilterUnread marks every message as read, and the date and ID
                // filters are then ignored.
                if (messageFilter.FilterAll || messageFilter.FilterUnread)
                {
                    NotificationUtils.MarkAllMessagesAsRead(Repository, this.IceNetUserName);
                }
                else
                {
                    // Otherwise the date filter and the ID list each apply when present, so both
                    // may run in the same call.
                    if (messageFilter.FilterOlderThan)
                    {
                        NotificationUtils.MarkMessagesAsRead(Repository, this.IceNetUserName, messageFilter.Date);

                    }

                    if (messageFilter.FilterMessageIds != null && messageFilter.FilterMessageIds.Length > 0)
                    {
                        NotificationUtils.MarkMessagesAsRead(Repository, this.IceNetUserName, messageFilter.FilterMessageIds.ToList());
                    }
                }

            });
        }

        /// <summary>
        /// Deletes the caller's messages within one transaction according to the filter flags.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.Notification")]
        [Description("Deletes specified messages.")]
        public void NotificationMessageDelete([ServiceParameter("MessageFilter"), ServiceRequired]
            [Description("The message filter criteria.")] NotificationMessageUpdateFilterInfo messageFilter)
        {
            ExceptionUtils.CheckParamNotNull("MessageFilter", messageFilter);

            Repository.ExecuteTransaction(() =>
            {
                // FilterAll deletes everything and skips the other flags.
                if (messageFilter.FilterAll)
                {
                    NotificationUtils.DeleteAllMessages(Repository, this.IceNetUserName);
                }
                else
                {
                    // Otherwise every set flag is applied in turn, so FilterRead and FilterUnread
                    // together delete both kinds, and date and ID deletes can add to them.
                    if (messageFilter.FilterRead)
                    {
                        NotificationUtils.DeleteReadMessages(Repository, this.IceNetUserName);
                    }
                    if (messageFilter.FilterUnread)
                    {
                        NotificationUtils.DeleteUnreadMessages(Repository, this.IceNetUserName);
                    }
                    if (messageFilter.FilterOlderThan)
                    {
                        NotificationUtils.DeleteMessages(Repository, this.IceNetUserName, messageFilter.Date);
                    }

                    if (messageFilter.FilterMessageIds != null && messageFilter.FilterMessageIds.Length > 0)
                    {
                        NotificationUtils.DeleteMessages(Repository, this.IceNetUserName, messageFilter.FilterMessageIds.ToList());
                    }
                }
            });
        }

        /// <summary>
        /// Finds an attachment of one of the caller's messages and returns a download URL for it,
        /// choosing the URL builder by the vault's protocol.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.Notification")]
        [Description("Retrieves the download URL for a message attachment.")]
        [return: ServiceParameter("DownloadUrl"), ServiceRequired]
        [return: Description("The download URL.")]
        public string NotificationMessageGetDownloadUrl([ServiceParameter("MessageId"), ServiceRequired]
            [Description("The message ID.")] string messageId,
            [ServiceParameter("AttachmentContentUuid"), ServiceRequired]
            [Description("The attachments content UUID.")] string attachmentContentUuid,
            [ServiceParameter("ContentDisposition")]
            [Description("The content disposition information, defaults to 'attachment'.")] string contentDisposition,
            [ServiceParameter("AppServerVaultBaseUrl")]
            [Description("The base URL of the AppServerVault endpoint.")] string appServerVaultBaseUrl)
        {
            // Both identifiers are checked before the message lookup starts.
            ExceptionUtils.CheckParamNotNull("MessageId", messageId, true);
            ExceptionUtils.CheckParamNotNull("AttachmentContentUuid", attachmentContentUuid, true);


            // The lookup goes through NotificationMessageGetList, so only the caller's own
            // messages are searched and another user's message is reported as not found.
            var message = NotificationMessageGetList(new NotificationMessageFilterInfo())
                .FirstOrDefault(m => m.Id == messageId);
            if (message == null)
            {
                throw new ApplicationException(string.Format("Message [ID={0}] not found.", messageId));
            }

            // A message without attachments is searched as an empty array, which leads to the
            // attachment-not-found error.
            var attachment = (message.Attachments ?? new NotificationMessageAttachmentInfo[0])
                .FirstOrDefault(att => att.ContentUuid == attachmentContentUuid);
            if (attachment == null)
            {
                throw new ApplicationException(string.Format("Attachment [UUID={0}] not found.", attachmentContentUuid));
            }

            // The attachment's vault is looked up by the name stored on the attachment.
            var vault = Repository.GetVaultByName(attachment.VaultName);
            var builder = vault.GetProtocol() as IVaultUrlBuilder;
            string retVal = null;
            // Vaults whose protocol implements IVaultUrlBuilder build the URL themselves, valid
            // for 60 minutes from the current UTC time.
            if (builder != null)
            {
                retVal = builder.BuildDownloadUrl(true, attachment.ContentUuid, DateTime.UtcNow.AddMinutes(60),
                    attachment.FileName, "application/octet-stream", contentDisposition);
            }
            else
            {
                // Other vaults get an app server vault URL built from a resolved base URL and the
                // vault name.
                retVal = AppServerVaultUrlBuilder.CreateDownloadUrl(Repository,
                    ResolveAppServerVaultBaseUrl(appServerVaultBaseUrl), vault.Name, attachment.ContentUuid,
                    attachment.FileName, "application/octet-stream", contentDisposition);

            }
            return retVal;
        }

        /// <summary>
        /// Resolves the app server vault base URL: the argument if non-empty, else the
        /// IceNet.AppsVaultBaseClientUrl app setting, else the platform base client URL.
        /// </summary>
        private string ResolveAppServerVaultBaseUrl(string appServerVaultBaseUrl)
        {
            if (!string.IsNullOrEmpty(appServerVaultBaseUrl))
            {
                return appServerVaultBaseUrl;
            }

            var appSetting = System.Configuration.ConfigurationManager.AppSettings["IceNet.AppsVaultBaseClientUrl"];
            if (!string.IsNullOrEmpty(appSetting))
            {
                return appSetting;
            }

            var baseClientUrl = PlatformConfig.Settings[this.Repository].GetBaseClientUrl(Repository, Repository.UpdateContext.UserName);
            // A slash is added when missing, so a base of "x" and one of "x/" both become
            // "x/platform/appsvault".
            if (!baseClientUrl.EndsWith("/")) baseClientUrl += "/";
            baseClientUrl += "platform/appsvault";
            return baseClientUrl;
        }

        [ServiceMethod, ServiceCategory("IceNet.Notification")]
        [Description("Retrieves the notification status of the current user.")]
        [return: ServiceParameter("NotificationStatus"), ServiceRequired]
        [return: Description("The notification status of the current user.")]
        public NotificationUserStatusInfo NotificationStatusGet()
        {
            return DoGetStatus();
        }

        /// <summary>
        /// Same as NotificationStatusGet, but the caller's memory cache entry is discarded first so
        /// the following load cannot use that copy.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.Notification")]
        [Description("Retrieves the notification status of the current user without accessing non-synchronized cached data.")]
        [return: ServiceParameter("NotificationStatus"), ServiceRequired]
        [return: Description("The notification status of the current user.")]
        public NotificationUserStatusInfo NotificationStatusGetUncached()
        {
            NotificationUserStatusCache.DiscardMemoryCache(Repository, this.IceNetUserName);
            return DoGetStatus();
        }

        /// <summary>
        /// Builds the status from the cached per-user entry, the display text cache and the
        /// notification config.
        /// </summary>
        private NotificationUserStatusInfo DoGetStatus()
        {
            var cacheEntry = NotificationUserStatusCache.Load(Repository, this.IceNetUserName);
            var nameCache = UserDisplayTextCache.Load(Repository);

            var config = NotificationConfig.Settings[Repository];
            // IsAcknowledgementRequired is true when any important message requires
            // acknowledgement, and false when there are none.
            return new NotificationUserStatusInfo()
            {
                UnreadMessagesCount = cacheEntry.UnreadMessagesCount,
                ReadMessagesCount = cacheEntry.ReadMessagesCount,
                OldestMessageDate = cacheEntry.OldestMessageDate,
                MessageContexts = cacheEntry.MessageContexts.Select(x =>
                    new NotificationMessageContextInfo()
                    {
                        Name = x.Item1,
                        DisplayName = x.Item2
                    }).ToArray(),
                ImportantMessages = cacheEntry.ImportantMessages.Select(msg => ToMessageInfo(msg, nameCache))
                    .ToArray(),
                IsAcknowledgementRequired = cacheEntry.ImportantMessages.Any(msg => msg.IsAcknowledgementRequired),
                SystemMessages = config.GetEffectiveSystemMessages(DateTime.UtcNow).Select(
                        systemMessage => new NotificationSystemMessageInfo()
                        {
                            SeverityLevel = systemMessage.SeverityLevel,
                            Text = systemMessage.Text
                        }).ToArray()
            };
        }

    }

}
