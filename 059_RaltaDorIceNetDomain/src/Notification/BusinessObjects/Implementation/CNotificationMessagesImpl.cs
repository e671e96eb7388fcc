using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects.Implementation
{
    /// <summary>
    /// Messages live in one blob of rootless &lt;m&gt; elements in append order. Read and hidden
    /// ids are stored as comma-joined lists, and LastReadDate marks every earlier message as read.
    /// </summary>
    public class CNotificationMessagesImpl : CNotificationMessagesImplBase, INotificationMessages, INotificationMessagesBase, RaltaDor.IceNet.Core.Model.IObject
    {
        public CNotificationMessagesImpl(RaltaDor.IceNet.Core.Model.IRepository pRepository, RaltaDor.IceNet.Core.Model.Implementation.IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }

        /// <summary>
        /// Appends a message to the messages blob. This operation is O(1) regardless of the number of existing messages.
        /// The message is guaranteed to be the latest one in the blob.
        /// </summary>
        /// <param name="pMessage">The message to append.</param>
        public void AddMessage(Message pMessage)
        {
            // Serialize just the new message
            // O(1): We do not read, parse, or rewrite the existing blob.
            byte[] msgBlob = pMessage.ToXmlAsByteArray();

            // Append to the end of the blob. The new message is automatically the latest one.
            ((RaltaDor.IceNet.Core.Model.Implementation.CObjectImpl)Cast<RaltaDor.IceNet.Core.Model.IObject>()).AppendAttrValue(msgBlob);

            LastWriteDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Removes the given message ids from the content and updates the 'removed messages' list accordingly.
        /// </summary>
        /// <param name="ltMessageIds"></param>
        public void RemoveMessagesFromContent(List<string> ltMessageIds)
        {
            // Read ids are narrowed to the messages that survive, so ids of purged messages leave
            // the read list too.
            var readMessages = this.ReadMessageIds;
            HashSet<string> newReadMessages = new HashSet<string>();
            var removedMessagesToRemove = new HashSet<string>(ltMessageIds);

            using (MemoryStream ms = new MemoryStream())
            {
                using (XmlReader reader = GetXmlReader())
                {
                    // Fragment output without a BOM keeps the rewritten blob in the same rootless
                    // form that AddMessage appends to.
                    XmlWriterSettings writerSettings = new XmlWriterSettings()
                    {
                        Encoding = new UTF8Encoding(false),
                        ConformanceLevel = ConformanceLevel.Fragment
                    };

                    using (XmlWriter xmlWriter = System.Xml.XmlWriter.Create(ms, writerSettings))
                    {
                        // copy only not removed messages into the new blob
                        if (reader.IsStartElement("messages"))
                        {
                            while (reader.Read())
                            {
                                if (reader.IsStartElement("m"))
                                {
                                    // A message without an id gives null here, and it is never in
                                    // the removal set, so it is kept.
                                    string id = reader.GetAttribute("id");
                                    if (!removedMessagesToRemove.Contains(id))
                                    {
                                        // Copying the subtree consumes the whole <m> element, so
                                        // the next Read continues after it.
                                        xmlWriter.WriteNode(reader.ReadSubtree(), true);
                                        if (readMessages.Contains(id))
                                            newReadMessages.Add(id);
                                    }
                                }
                            }
                        }
                    }
                }

                byte[] messagesData = ms.ToArray();

                // Write the data back to the attribute (this clears the cache)
                var objectImpl = (RaltaDor.IceNet.Core.Model.Implementation.CObjectImpl)Cast<RaltaDor.IceNet.Core.Model.IObject>();
                // Delete then append replaces the whole blob. An empty result leaves no data, and
                // GetXmlReader then returns an empty messages root.
                objectImpl.DeleteAttrValues();
                objectImpl.AppendAttrValue(messagesData);

                this.ReadMessageIds = newReadMessages;

                // Remove the deleted message ids from the domain-level removed set
                var removedMessages = this.RemovedDomainMessageIds;
                // Only the ids purged in this call leave the hidden set; other hidden ids stay.
                removedMessages.ExceptWith(removedMessagesToRemove);
                this.RemovedDomainMessageIds = removedMessages;
            }
        }

        /// <summary>
        /// Marks all messages older than the given date as read. Messages older than this date will automatically
        /// receive the IsRead = true property when the messages are loaded.
        /// </summary>
        /// <param name="olderThan"></param>
        public void MarkOlderMessagesAsRead(DateTime olderThan)
        {
            // Only the cutoff moves and explicit read ids are kept. An earlier date can make
            // messages that are not in the read list unread again.
            this.LastReadDate = olderThan;
        }

        public void MarkAllMessagesAsRead()
        {
            this.LastReadDate = DateTime.UtcNow;
            this.IsReadMessagesAssigned = false;
        }

        /// <summary>
        /// Marks the given messages as read.
        /// </summary>
        /// <param name="ltMessageIds"></param>
        public void MarkMessagesAsRead(List<string> ltMessageIds)
        {
            var readMessages = this.ReadMessageIds;

            foreach (var id in ltMessageIds)
            {
                // Blank ids are skipped, and duplicates collapse in the set.
                if (!string.IsNullOrWhiteSpace(id))
                    readMessages.Add(id);
            }

            this.ReadMessageIds = readMessages;
        }

        /// <summary>
        /// Hides the given messages from GetMessages() until they are removed from the content in RemoveMessagesFromContent().
        /// </summary>
        /// <param name="ltMessageIds"></param>
        public void DeleteMessages(List<string> ltMessageIds)
        {
            var removedMessages = this.RemovedDomainMessageIds;

            foreach (var id in ltMessageIds)
            {
                if (!string.IsNullOrWhiteSpace(id))
                    removedMessages.Add(id);
            }

            // If the removed messages list exceeds the maximum, remove them from the content right away.
            if (removedMessages.Count > 20)
            {
                RemoveMessagesFromContent(removedMessages.ToList());
            }
            else
            {
                this.RemovedDomainMessageIds = removedMessages;
            }
        }

        /// <summary>
        /// Deletes all messages permanently, ignoring the LastReadDate filter.
        /// </summary>
        public void DeleteAllMessages()
        {
            ((RaltaDor.IceNet.Core.Model.Implementation.CObjectImpl)Cast<RaltaDor.IceNet.Core.Model.IObject>()).DeleteAttrValues();
            this.IsReadMessagesAssigned = false;
            this.IsRemovedMessagesAssigned = false;
        }

        /// <summary>
        /// Returns the message list (sorted by CreatedOn descending).
        /// Removes the given messages from the output.
        /// Assigns the message read value depending on the read ids and the LastReadDate value.
        /// </summary>
        /// <returns></returns>
        public List<Message> GetMessages()
        {
            // Refresh attribute values so cached reader reflects latest data
            GetAttrValues();

            // Each getter parses a fresh set, so the values are read once here rather than on
            // every message.
            var removedIds = this.RemovedDomainMessageIds;
            var readIds = this.ReadMessageIds;
            var lastReadDate = this.LastReadDate;

            List<Message> ltMessages = new List<Message>();

            // Use a streaming XmlReader over the stored data - no DOM node!
            XmlReader reader = GetXmlReader();

            if (reader.IsStartElement("messages"))
            {
                while (reader.Read())
                {
                    if (!reader.IsStartElement("m"))
                        continue;

                    var message = Message.ReadFromXml(reader.ReadSubtree());
                    if (removedIds.Contains(message.Id))
                        continue;

                    // A message is read if its id is in the read list or its CreatedOn is before
                    // LastReadDate. IsRead is never set to false here.
                    if (message.CreatedOn < lastReadDate || readIds.Contains(message.Id))
                        message.IsRead = true;

                    ltMessages.Add(message);
                }
            }

            // The blob is in append order, so sorting is needed for newest first. Equal CreatedOn
            // values keep append order because OrderByDescending is stable.
            return ltMessages.OrderByDescending(m => m.CreatedOn).ToList();
        }

        /// <summary>
        /// Returns a dictionary with key: context id and value: context display name of all messages.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetContexts()
        {
            var removedIds = this.RemovedDomainMessageIds;
            var ltContexts = new Dictionary<string, string>();

            // Stream XmlReader over the stored data - no DOM node!
            var reader = GetXmlReader();

            if (reader.IsStartElement("messages"))
            {
                while (reader.Read())
                {
                    if (!reader.IsStartElement("m"))
                        continue;

                    var message = Message.ReadFromXml(reader.ReadSubtree());
                    if (removedIds.Contains(message.Id))
                        continue;

                    // For a repeated context the last appended message's display name wins.
                    ltContexts[message.ContextName] = message.ContextDisplayName;
                }
            }

            return ltContexts;
        }

        private static readonly char[] s_messageIdSplitSeparators = new char[] { ',' };

        /// <summary>
        /// Removed (deleted) message ids. The removed messages are dropped from the content in RemoveMessagesFromContent().
        /// </summary>
        internal HashSet<string> RemovedDomainMessageIds
        {
            
            get 
            {
                // An empty stored string gives an empty set, because empty entries are dropped.
                return new HashSet<string>(RemovedMessages.Split(s_messageIdSplitSeparators, StringSplitOptions.RemoveEmptyEntries));
            }
            set 
            {
                // Ids are joined with commas, so an id containing a comma would come back as two
                // ids.
                var newValue = string.Join(",", value);
                RemovedMessages = newValue;
            }
        }

        /// <summary>
        /// Read message ids. Messages that are not in this list but older than the LastReadDate property
        /// also receive the isRead = true property.
        /// </summary>
        internal HashSet<string> ReadMessageIds
        {
            get
            {
                return new HashSet<string>(ReadMessages.Split(s_messageIdSplitSeparators, StringSplitOptions.RemoveEmptyEntries));
            }
            set
            {
                var newValue = string.Join(",", value);
                ReadMessages = newValue;
            }
        }

        /// <summary>
        /// Returns the message data as XmlReader that can be consumed in GetMessages() and GetContexts().
        /// Use <see cref="Message.ReadFromXml(XmlReader)"/> to transform the XmlReader into a message object.
        /// </summary>
        /// <returns></returns>
        public XmlReader GetXmlReader()
        {
            byte[] data = ((RaltaDor.IceNet.Core.Model.Implementation.CObjectImpl)Cast<RaltaDor.IceNet.Core.Model.IObject>()).GetMessagesData();
            // With no data, callers still get a reader positioned to find an empty messages
            // element.
            if (data.Length != 0)
            {
                // Stream the accumulated blob instead of parsing it into a DOM.
                // The blob contains multiple standalone <m> elements without a root,
                // so we wrap the whole stream with a root element on the fly.
                XmlReaderSettings settings = new XmlReaderSettings()
                {
                    ConformanceLevel = ConformanceLevel.Fragment
                };

                // Fragment conformance is needed because the blob holds several top-level <m>
                // elements. XmlFragmentReader supplies the messages root that callers test for.
                var inner = XmlReader.Create(new MemoryStream(data), settings);
                return new RaltaDor.IceNet.Domain.AuditTrail.Xml.XmlFragmentReader("messages", inner);
            }
            else
            {
                // Create an empty message blob and return it as streaming reader
                return XmlReader.Create(new MemoryStream(CreateEmptyFactory("messages")));
            }
        }

        internal static byte[] CreateEmptyFactory(string element)
        {
            // For example, "messages" gives <?xml version="1.0"?><messages />.
            return Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><" + element + " />");
        }
    }
}
