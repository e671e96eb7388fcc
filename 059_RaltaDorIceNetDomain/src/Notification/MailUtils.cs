/*
 * Builds notification e-mail in three steps. GetDueMails runs a query over users' stored messages
 * and keeps the records whose e-mail settings make a mail due and that have an address. For each
 * record, GetMailXmlData gathers the messages created between the last send date and a timestamp.
 * It writes each message that has attachments into its own XML document in the caller's list, and
 * returns one combined XML document for the rest. SetSentDate then records that timestamp as the
 * last send date and clears the send-immediately flag, so the next window starts where this one
 * ended. WriteMessage is the per-message XML layout both document kinds share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects.Queries;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Notification.Implementation;
using RaltaDor.IceNet.Core.Model;
using System.Xml;
using System.IO;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using System.IO.Compression;
using System.Globalization;
using RaltaDor.IceNet.Domain.UserManagement;

namespace RaltaDor.IceNet.Domain.Notification
{
    public static class MailUtils
    {
        private static ILogger Logger = LoggingUtils.GetLogger("ic.dm.nt.ml");

        /// <summary>
        /// One due mailbox: the id of the stored messages object plus the recipient's user name,
        /// address and language, copied from the query row.
        /// </summary>
        public class NotificationMailRecord
        {
            public string MessagesId;
            public string UserName;
            public string EmailAddress;
            public string Language;
        }

        /// <summary>
        /// Returns an empty list when no row is due. Due rows without a usable address are logged
        /// and dropped rather than returned.
        /// </summary>
        public static List<NotificationMailRecord> GetDueMails(IDatabaseRepository pRepository)
        {
            var ltSchedules = new List<NotificationMailRecord>();
            var query = new FindMailMessagesQuery(pRepository);
            var ltQueryResult = query.Execute(0);
            foreach (FindMailMessagesQueryResult queryResult in ltQueryResult) 
            {
                Logger.DebugFormat("Checking due mail for user [Name={0}]...", queryResult.UserName);

                if (IsDue(queryResult)) 
                {
                    Logger.DebugFormat("--> we have due mail for user [Name={0}].", queryResult.UserName);

                    if (string.IsNullOrWhiteSpace(queryResult.EmailAddress))
                    {
                        Logger.DebugFormat("--> Email address not available for user [Name={0}].", queryResult.UserName);
                    }
                    else
                    {
                        ltSchedules.Add(new NotificationMailRecord { MessagesId = queryResult.Id, UserName = queryResult.UserName, EmailAddress = queryResult.EmailAddress, Language = queryResult.Language });
                    }
                }
            }
            return ltSchedules;
        }

        /// <summary>
        /// A mailbox is due only if it changed after the last send and its frequency allows a mail
        /// now. The change time is LastWriteDate, falling back to CreatedOn when LastWriteDate
        /// equals DateTimeUtils.MinValueUtc.
        /// </summary>
        private static bool IsDue(FindMailMessagesQueryResult pResult)
        {
            var result = false;
            var lastUpdateDate = (pResult.LastWriteDate != DateTimeUtils.MinValueUtc ? pResult.LastWriteDate : pResult.CreatedOn);
            var lastSendDate = (pResult.LastSendDate != DateTimeUtils.MinValueUtc ? pResult.LastSendDate : DateTimeUtils.MinValueUtc);

            // Without newer content nothing is due, even when SendImmediately is set.
            if (lastUpdateDate > lastSendDate)
            {
                // SendImmediately skips the frequency wait.
                if (pResult.EmailFrequency == "Immediately" || pResult.SendImmediately)
                {
                    result = true;
                }
                else if (pResult.EmailFrequency == "Never" || string.IsNullOrEmpty(pResult.EmailFrequency))
                {
                    // An empty frequency counts as Never, so such users are never due.
                    result = false;
                }
                else
                {
                    // Every other setting becomes an interval that must have passed since the last
                    // send.
                    TimeSpan frequency;
                    if (pResult.EmailFrequency == "Hourly")
                    {
                        frequency = TimeSpan.FromHours(1);
                    }
                    else if (pResult.EmailFrequency == "Daily")
                    {
                        frequency = TimeSpan.FromDays(1);
                    }
                    else if (pResult.EmailFrequency == "Weekly")
                    {
                        frequency = TimeSpan.FromDays(7);
                    }
                    else if (pResult.EmailFrequency == "Custom")
                    {
                        if (pResult.CustomEmailFrequency > 0)
                        {
                            // CustomEmailFrequency is in seconds; for example, 900 gives a
                            // 15-minute interval.
                            frequency = TimeSpan.FromSeconds(pResult.CustomEmailFrequency);
                        }
                        else
                        {
                            // Zero or negative custom values fall back to one day, as do unknown
                            // frequency names below.
                            Logger.WarnFormat("Invalid CustomEmailFrequency setting for user [Name={0}]. Using 'Daily' as a default.", pResult.UserName);
                            frequency = TimeSpan.FromDays(1);
                        }
                    }
                    else
                    {
                        Logger.WarnFormat("Invalid EmailFrequency setting for user [Name={0}]. Using 'Daily' as a default.", pResult.UserName);
                        frequency = TimeSpan.FromDays(1);
                    }

                    // Compared against the current UTC time, not a passed-in timestamp. With
                    // Daily, a last send at 10:00 yesterday is not due at 09:00 today (23 h), but
                    // is due at 10:00.
                    if (DateTime.UtcNow.Subtract(lastSendDate) >= frequency)
                    {
                        result = true;
                    }
                 }
            }

            return result;
        }

        /// <summary>
        /// Pairs one rendered mail XML document with the attachments of the single message it
        /// contains.
        /// </summary>
        public class MailXmlWithAttachments
        {
            /// <summary>
            /// The list reference is read-only, and callers fill it through the getter.
            /// </summary>
            private readonly List<MessageAttachment> _ownAttachments = new List<MessageAttachment>();
            private byte[] _ownMailXml;
            public byte[] MailXml
            {
                get { return _ownMailXml; }
                set { _ownMailXml = value; }
            }
            public List<MessageAttachment> Attachments
            {
                get { return _ownAttachments; }
            }

            public MailXmlWithAttachments() { }
        }

        /// <summary>
        /// Filters by the stored LastSendDate and the given timestamp, so passing the same
        /// timestamp to SetSentDate afterwards makes the next window start at this window's end.
        /// Returns null when no attachment-free message falls in the window. Messages with
        /// attachments are appended to ltMailsWithAttachments as separate entries either way.
        /// </summary>
        public static byte[] GetMailXmlData(IDatabaseRepository pRepository, NotificationMailRecord record, DateTime timestamp, List<MailXmlWithAttachments> ltMailsWithAttachments)
        {
            byte[] result = null;

            // Grab notification messages data
            var messages = pRepository.Get<INotificationMessages>(record.MessagesId);
            var lastSendDate = messages.LastSendDate;
            // Culture used for the display text of creation times.
            var userCulture = UserManagementUtils.GetUserCulture(pRepository, record.UserName);

            var ltUnsentMessagesWithAttachments = new List<Message>();
            var ltUnsentMessagesWithoutAttachments = new List<Message>();
            foreach(var message in messages.GetMessages())
            {
                // Both bounds are inclusive.
                if (message.CreatedOn >= lastSendDate && message.CreatedOn <= timestamp) 
                {
                    if (message.Attachments != null && message.Attachments.Length > 0)
                    {
                        ltUnsentMessagesWithAttachments.Add(message);
                    }
                    else
                    {
                        ltUnsentMessagesWithoutAttachments.Add(message);
                    }
                }
            }

            foreach(var message in ltUnsentMessagesWithAttachments)
            {
                // Each message with attachments becomes its own mail document containing a single
                // message element.
                using (var ms = new MemoryStream())
                {
                    using (var writer = XmlWriter.Create(ms))
                    {
                        writer.WriteStartElement("mail");
                        writer.WriteStartElement("messages");
                        WriteMessage(writer, message, userCulture);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }

                    var mailWithAttachments = new MailXmlWithAttachments();
                    // ToArray runs only after the inner using has disposed the writer, which
                    // flushes its buffered output into the stream. Reading earlier could give a
                    // truncated document.
                    mailWithAttachments.MailXml = ms.ToArray();
                    mailWithAttachments.Attachments.AddRange(message.Attachments);
                    ltMailsWithAttachments.Add(mailWithAttachments);
                }
            }

            // All attachment-free messages share one mail document, in the order GetMessages
            // returned them.
            if (ltUnsentMessagesWithoutAttachments.Count > 0)
            {
                using (var ms = new MemoryStream())
                {
                    using (var writer = XmlWriter.Create(ms))
                    {
                        writer.WriteStartElement("mail");
                        writer.WriteStartElement("messages");
                        foreach (var message in ltUnsentMessagesWithoutAttachments)
                        {
                            WriteMessage(writer, message, userCulture);
                        }
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }

                    result = ms.ToArray();
                }
            }
            return result;
        }

        /// <summary>
        /// Writes one message element with one child element per field, plus one attachment child
        /// per attachment. createdByDisplayText receives the same raw CreatedBy value as createdBy.
        /// </summary>
        private static void WriteMessage(XmlWriter writer, Message message, CultureInfo userCulture)
        {
            writer.WriteStartElement("message");
            writer.WriteAttributeString("id", message.Id);
            writer.WriteElementString("context", message.ContextName);
            writer.WriteElementString("contextDisplayName", message.ContextDisplayName);
            writer.WriteElementString("title", message.Title);
            writer.WriteElementString("text", message.Text);
            writer.WriteElementString("createdBy", message.CreatedBy);
            writer.WriteElementString("createdByDisplayText", message.CreatedBy);
            writer.WriteElementString("createdOn", DateTimeUtils.SerializeUtc(message.CreatedOn));
            // The display time is formatted with the user's culture. createdOn above uses the
            // serialized UTC form, and severityLevel uses the invariant culture so it parses the
            // same everywhere.
            writer.WriteElementString("createdOnDisplayText", message.CreatedOn.ToString(userCulture));
            writer.WriteElementString("severityLevel", message.SeverityLevel.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("referenceItemType", message.ReferenceItemType.ToString());
            writer.WriteElementString("referenceItemId", message.ReferenceItemId);
            writer.WriteElementString("referenceText", message.ReferenceText);
            if (message.Attachments != null)
            {
                foreach (var att in message.Attachments)
                {
                    writer.WriteStartElement("attachment");
                    writer.WriteAttributeString("vault", att.VaultName);
                    writer.WriteAttributeString("fileName", att.FileName);
                    writer.WriteAttributeString("contentUuid", att.ContentUuid);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Loads the messages object again by id and only assigns its fields; nothing here saves
        /// the object.
        /// </summary>
        public static void SetSentDate(IDatabaseRepository pRepository, NotificationMailRecord record, DateTime timestamp)
        {
            var messages = pRepository.Get<INotificationMessages>(record.MessagesId);
            messages.LastSendDate = timestamp;
            messages.SendImmediately = false;
        }
    }
}
