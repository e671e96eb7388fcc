/*
 * Delivers notification messages to users and manages their stored messages. A send checks the
 * message against the user's minimum severity level, then gets or creates the user's notifiable
 * object and adds the message to it. A dispatch turns party names, including teams, into a set of
 * user names with no duplicates and sends to each name. Localizable messages are rendered
 * separately for each recipient. The culture comes from the user's language, then the repository
 * default, then the invariant culture. Every mark-as-read and delete operation, and each send that
 * is not filtered out, ends by resetting the user's NotificationUserStatusCache entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace RaltaDor.IceNet.Domain.Notification
{
    public static class NotificationUtils
    {
        /// <summary>
        /// The only user of this logger is Localize, which records language names that are not
        /// valid cultures.
        /// </summary>
        private static readonly RaltaDor.IceNet.Core.Runtime.ILogger logger = RaltaDor.IceNet.Sdk.Utils.LoggingUtils.GetLogger("ic.dm.nt.ut");

        public static void SendMessage(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          LocalizableMessage localizableMessage,
          string userName,
          bool sendImmediately = false)
        {
            // Localizing here, per user, means each recipient gets the text in their own culture.
            // The Message overload sends one object unchanged to everyone.
            RaltaDor.IceNet.Domain.Notification.Message pmessage = Localize(pRepository, localizableMessage, userName);
            SendMessage(pRepository, pmessage, userName, sendImmediately);
        }

        public static void SendMessage(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          RaltaDor.IceNet.Domain.Notification.Message message,
          string userName,
          bool sendImmediately = false)
        {
            // A user minimum of zero or less turns filtering off.
            int nuserLevelForStandardNotifications = NotificationTimerUtils.GetMinimumSeverityLevel(pRepository, userName);
            // A severity of zero or less is treated as 20 for the comparison; the message itself
            // keeps its value.
            int severityLevel = message.SeverityLevel > 0 ? message.SeverityLevel : 20;
            // A message is dropped only when the user's minimum is above its severity. For
            // example, a minimum of 30 drops a message with severity 20, while a minimum of 20
            // keeps it. A dropped message returns before the cache reset.
            if (nuserLevelForStandardNotifications > 0 && nuserLevelForStandardNotifications > severityLevel)
                return;
            // Unlike the Try methods below, this creates the user object when it is missing, so a
            // send always has a target.
            RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotifiableUser notifiableUser = GetOrCreateNotifiableUser(pRepository, userName);
            notifiableUser.AddMessage(message);
            if (sendImmediately)
                notifiableUser.SendImmediately();
            // The cache is reset after the message is added, so the next status read sees the new
            // message.
            RaltaDor.IceNet.Sdk.CommonCache.CommonCacheBase<RaltaDor.IceNet.Domain.Notification.CommonCache.NotificationUserStatusCache>.Reset(pRepository, userName);
        }

        public static void DispatchMessage(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          LocalizableMessage localizableMessage,
          List<string> ltPartyNames,
          bool sendImmediately = false)
        {
            // The set removes duplicate user names. A user reached through two teams, or named
            // both directly and through a team, gets one message.
            HashSet<string> userNames = new HashSet<string>();
            // Select is lazy, so each party is looked up by name while AddUserNames enumerates it.
            AddUserNames(ltPartyNames.Select<string, RaltaDor.IceNet.Core.Database.UserManagement.IParty>(partyName => pRepository.GetPartyByName(partyName)), userNames);
            foreach (string userName in userNames)
                SendMessage(pRepository, localizableMessage, userName, sendImmediately);
        }

        public static void DispatchMessage(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          RaltaDor.IceNet.Domain.Notification.Message message,
          List<string> ltPartyNames,
          bool sendImmediately = false)
        {
            HashSet<string> userNames = new HashSet<string>();
            AddUserNames(ltPartyNames.Select<string, RaltaDor.IceNet.Core.Database.UserManagement.IParty>(partyName => pRepository.GetPartyByName(partyName)), userNames);
            foreach (string userName in userNames)
                SendMessage(pRepository, message, userName, sendImmediately);
        }

        public static void MarkMessagesAsRead(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          string userName,
          List<string> ltMessageIds)
        {
            // When the user has no notifiable object or no message store, nothing is marked, but
            // the cache is still reset.
            if (TryGetUserMessages(pRepository, userName, out RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotificationMessages pNotifMessages))
                pNotifMessages.MarkMessagesAsRead(ltMessageIds);
            RaltaDor.IceNet.Sdk.CommonCache.CommonCacheBase<RaltaDor.IceNet.Domain.Notification.CommonCache.NotificationUserStatusCache>.Reset(pRepository, userName);
        }

        public static void MarkMessagesAsRead(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          string userName,
          DateTime olderThan)
        {
            if (TryGetUserMessages(pRepository, userName, out RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotificationMessages pNotifMessages))
                pNotifMessages.MarkOlderMessagesAsRead(olderThan);
            RaltaDor.IceNet.Sdk.CommonCache.CommonCacheBase<RaltaDor.IceNet.Domain.Notification.CommonCache.NotificationUserStatusCache>.Reset(pRepository, userName);
        }

        public static void MarkAllMessagesAsRead(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          string userName)
        {
            if (TryGetUserMessages(pRepository, userName, out RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotificationMessages pNotifMessages))
                pNotifMessages.MarkOlderMessagesAsRead(DateTime.UtcNow);
            RaltaDor.IceNet.Sdk.CommonCache.CommonCacheBase<RaltaDor.IceNet.Domain.Notification.CommonCache.NotificationUserStatusCache>.Reset(pRepository, userName);
        }

        public static void DeleteReadMessages(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          string userName)
        {
            if (TryGetUserMessages(pRepository, userName, out RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotificationMessages pNotifMessages))
            {
                // ToList gathers all matching ids before DeleteMessages runs, so the query is not
                // enumerated while messages are being removed.
                List<string> list = pNotifMessages.GetMessages().Where<RaltaDor.IceNet.Domain.Notification.Message>(message => message.IsRead).Select<RaltaDor.IceNet.Domain.Notification.Message, string>(message => message.Id).ToList<string>();
                pNotifMessages.DeleteMessages(list);
            }
            RaltaDor.IceNet.Sdk.CommonCache.CommonCacheBase<RaltaDor.IceNet.Domain.Notification.CommonCache.NotificationUserStatusCache>.Reset(pRepository, userName);
        }

        public static void DeleteUnreadMessages(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          string userName)
        {
            if (TryGetUserMessages(pRepository, userName, out RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotificationMessages pNotifMessages))
            {
                List<string> list = pNotifMessages.GetMessages().Where<RaltaDor.IceNet.Domain.Notification.Message>(message => !message.IsRead).Select<RaltaDor.IceNet.Domain.Notification.Message, string>(message => message.Id).ToList<string>();
                pNotifMessages.DeleteMessages(list);
            }
            RaltaDor.IceNet.Sdk.CommonCache.CommonCacheBase<RaltaDor.IceNet.Domain.Notification.CommonCache.NotificationUserStatusCache>.Reset(pRepository, userName);
        }

        public static void DeleteMessages(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          string userName,
          DateTime olderThan)
        {
            if (TryGetUserMessages(pRepository, userName, out RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotificationMessages pNotifMessages))
            {
                // The comparison is strict, so a message whose CreatedOn equals olderThan is kept.
                List<string> list = pNotifMessages.GetMessages().Where<RaltaDor.IceNet.Domain.Notification.Message>(message => message.CreatedOn < olderThan).Select<RaltaDor.IceNet.Domain.Notification.Message, string>(message => message.Id).ToList<string>();
                pNotifMessages.DeleteMessages(list);
            }
            RaltaDor.IceNet.Sdk.CommonCache.CommonCacheBase<RaltaDor.IceNet.Domain.Notification.CommonCache.NotificationUserStatusCache>.Reset(pRepository, userName);
        }

        public static void DeleteMessages(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          string userName,
          List<string> ltMessageIds)
        {
            if (TryGetUserMessages(pRepository, userName, out RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotificationMessages pNotifMessages))
                pNotifMessages.DeleteMessages(ltMessageIds);
            RaltaDor.IceNet.Sdk.CommonCache.CommonCacheBase<RaltaDor.IceNet.Domain.Notification.CommonCache.NotificationUserStatusCache>.Reset(pRepository, userName);
        }

        public static void DeleteAllMessages(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          string userName)
        {
            if (TryGetUserMessages(pRepository, userName, out RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotificationMessages pNotifMessages))
                pNotifMessages.DeleteAllMessages();
            RaltaDor.IceNet.Sdk.CommonCache.CommonCacheBase<RaltaDor.IceNet.Domain.Notification.CommonCache.NotificationUserStatusCache>.Reset(pRepository, userName);
        }

        /// <summary>
        /// Teams are expanded into their users through DatabaseUtils.GetAllUsers. The inactivity
        /// check applies only to parties that are not teams.
        /// </summary>
        internal static void AddUserNames(
          IEnumerable<RaltaDor.IceNet.Core.Database.UserManagement.IParty> parties,
          HashSet<string> userNames)
        {
            foreach (RaltaDor.IceNet.Core.Database.UserManagement.IParty party in parties)
            {
                if (party is RaltaDor.IceNet.Core.Database.UserManagement.ITeam)
                {
                    foreach (RaltaDor.IceNet.Core.Database.UserManagement.IParty user in RaltaDor.IceNet.Sdk.Utils.DatabaseUtils.GetAllUsers((RaltaDor.IceNet.Core.Database.UserManagement.ITeam)party))
                        userNames.Add(user.Name);
                }
                else if (!party.IsInactive)
                    userNames.Add(party.Name);
            }
        }

        /// <summary>
        /// Returns false without creating anything when the user object does not exist or cannot be
        /// cast to INotifiableUser. In both cases the out value is null.
        /// </summary>
        public static bool TryGetNotifiableUser(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          string userName,
          out RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotifiableUser pNotifiableUser)
        {
            pNotifiableUser = null;
            if (RaltaDor.IceNet.Domain.UserManagement.UserManagementUtils.TryGetUserObject(pRepository, userName, out RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser ouser))
                ouser.TryCast<RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotifiableUser>(out pNotifiableUser);
            return pNotifiableUser != null;
        }

        public static RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotifiableUser GetOrCreateNotifiableUser(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          string userName)
        {
            // Cast is used rather than TryCast, so no null check follows here.
            return RaltaDor.IceNet.Domain.UserManagement.UserManagementUtils.GetOrCreateUserObject(pRepository, userName).Cast<RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotifiableUser>();
        }

        internal static bool TryGetUserMessages(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository repository,
          string userName,
          out RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotificationMessages messages)
        {
            messages = null;
            // The && short-circuits: if the user lookup fails, messages keeps the null assigned
            // above and the method returns false.
            return TryGetNotifiableUser(repository, userName, out RaltaDor.IceNet.Domain.Notification.BusinessObjects.INotifiableUser notifiableUser) && notifiableUser.TryGetUserMessages(out messages);
        }

        /// <summary>
        /// Picks the culture in three steps: the user's Language from UserDataCache, then the
        /// repository's DefaultLanguage, then the invariant culture. A name that GetCultureInfo
        /// rejects is logged at info level and the next step is tried. For example, an invalid user
        /// language with a default of "de-DE" renders in German.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Notification.Message Localize(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          LocalizableMessage localizableMessage,
          string userName)
        {
            CultureInfo culture = null;
            if (culture == null)
            {
                string language = RaltaDor.IceNet.Sdk.CommonCache.CommonCacheBase<RaltaDor.IceNet.Domain.UserManagement.CommonCache.UserDataCache>.Load(pRepository, userName).User.Language;
                if (!string.IsNullOrEmpty(language))
                {
                    try
                    {
                        culture = CultureInfo.GetCultureInfo(language);
                    }
                    catch (CultureNotFoundException)
                    {
                        logger.InfoFormat("NotificationUtils.Localize error: invalid language [{0}] specified for user [Name={1}].", language, userName);
                    }
                }
            }
            if (culture == null)
            {
                string defaultLanguage = RaltaDor.IceNet.Sdk.Implementation.RepositoryConfigBase<RaltaDor.IceNet.Domain.UserManagement.UserManagementConfig>.Settings[pRepository].DefaultLanguage;
                if (!string.IsNullOrEmpty(defaultLanguage))
                {
                    try
                    {
                        culture = CultureInfo.GetCultureInfo(defaultLanguage);
                    }
                    catch (CultureNotFoundException)
                    {
                        logger.InfoFormat("NotificationUtils.Localize error: invalid language [{0}] specified as system default language.", defaultLanguage);
                    }
                }
            }
            if (culture == null)
                culture = CultureInfo.InvariantCulture;
            return Localize(pRepository, localizableMessage, culture);
        }

        public static RaltaDor.IceNet.Domain.Notification.Message Localize(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
          LocalizableMessage localizableMessage,
          CultureInfo culture)
        {
            // Only ContextDisplayName, Title, Text and ReferenceText go through LocalizeText. All
            // other fields, including Attachments, are assigned from the localizable message as
            // they are.
            return new RaltaDor.IceNet.Domain.Notification.Message()
            {
                ContextName = localizableMessage.ContextName,
                ContextDisplayName = LocalizeText(pRepository, localizableMessage.ContextDisplayName, culture),
                Title = LocalizeText(pRepository, localizableMessage.Title, culture),
                Text = LocalizeText(pRepository, localizableMessage.Text, culture),
                CreatedOn = localizableMessage.CreatedOn,
                CreatedBy = localizableMessage.CreatedBy,
                SeverityLevel = localizableMessage.SeverityLevel,
                ReferenceItemType = localizableMessage.ReferenceItemType,
                ReferenceItemId = localizableMessage.ReferenceItemId,
                ReferenceText = LocalizeText(pRepository, localizableMessage.ReferenceText, culture),
                Attachments = localizableMessage.Attachments,
                IsAcknowledgementRequired = localizableMessage.IsAcknowledgementRequired
            };
        }

        /// <summary>
        /// Null or empty text gives "". Literal text is returned as it is. A resource key is looked
        /// up in the "Notification" resources for the culture and formatted with the localized
        /// parameters.
        /// </summary>
        private static string LocalizeText(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository repository,
          LocalizableText localizableText,
          CultureInfo culture)
        {
            if (localizableText == null || string.IsNullOrEmpty(localizableText.Text))
                return "";
            if (!localizableText.IsResourceKey)
                return localizableText.Text ?? "";
            string resourceText = RaltaDor.IceNet.Sdk.Utils.TextUtils.GetResourceText("Notification", localizableText.Text, culture);
            // An empty argument array lets string.Format pass placeholder-free resource text
            // through unchanged.
            string[] parameters = new string[0];
            if (localizableText.Parameters != null && localizableText.Parameters.Length != 0)
                parameters = localizableText.Parameters.Select<LocalizableParameter, string>(parameter => LocalizeParameter(repository, parameter, culture)).ToArray<string>();
            try
            {
                return string.Format(resourceText, parameters);
            }
            catch (FormatException ex)
            {
                // A resource that refers to a missing argument, such as {1} with only one
                // parameter, ends up here. The new exception names the resource key and the
                // culture.
                throw new ApplicationException("Error formatting notification text resource [" + localizableText.Text + "] for culture [" + culture.Name + "]: " + ex.Message);
            }
        }

        private static string LocalizeParameter(
          RaltaDor.IceNet.Core.Database.IDatabaseRepository repository,
          LocalizableParameter localizableParameter,
          CultureInfo culture)
        {
            // Parameters follow the same three cases as LocalizeText, but a resource-key parameter
            // is returned as looked up and is not formatted further.
            return localizableParameter != null && !string.IsNullOrEmpty(localizableParameter.Parameter) ? (!localizableParameter.IsResourceKey ? (localizableParameter.Parameter ?? "") : RaltaDor.IceNet.Sdk.Utils.TextUtils.GetResourceText("Notification", localizableParameter.Parameter, culture)) : "";
        }
    }
}
