/*
 * Holds one subscription notification and converts it to and from a single message XML element.
 * ToXmlAsByteArray wraps WriteToXml in a writer that omits the XML declaration;
 * MailUtils.ToEmailContent reads those bytes as a fragment. ReadFromXml reverses WriteToXml. It
 * expects the reader to be positioned on the message element, with the children in the order
 * WriteToXml writes them.
 */
using System;
using System.IO;
using System.Xml;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Subscription
{
    public class Notification
    {
        public enum NotifyItemType
        {
            None = 0,
            Package = 1,
            Folder = 2,
            Object = 3,
            Relationship = 4,
            Party = 5,
            SystemItem = 6,
            AttrType = 7,
            ObjType = 8,
            RelType = 9
        }

        public class NotifyItem
        {
            public NotifyItemType ItemType;
            public string Id;
            public string Name;
            public string Type;
        }

        public string Id;
        public DateTime CreatedOn;
        public string CreatedBy;

        public string SubscribedObjId;
        public NotifyItem RelatedItem;

        public bool IsRead = false;
        public string Title = "";
        public string Content = "";
        /// <summary>
        /// Why the notification was sent; kept with the notification in memory only.
        /// </summary>
        public string Why = "";

        /// <summary>
        /// A new notification gets a generated six-character id and the current UTC time. The
        /// id-taking constructor sets only Id, so CreatedOn and the other fields are filled in
        /// later by ReadFromXml.
        /// </summary>
        public Notification()
        {
            Id = TextUtils.GenerateShortId(6);
            CreatedOn = DateTime.UtcNow;
        }

        public Notification(string id)
        {
            Id = id;
        }

        /// <summary>
        /// ToArray runs only after the writer's using block has disposed it, which flushes the
        /// buffered output into the stream.
        /// </summary>
        public byte[] ToXmlAsByteArray()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                var settings = new XmlWriterSettings {OmitXmlDeclaration = true};
                using (XmlWriter xwDocument = XmlWriter.Create(stream, settings))
                {
                    xwDocument.WriteStartDocument();
                    WriteToXml(xwDocument, this);
                    xwDocument.WriteEndDocument();
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Запись сообщения в XML (в поток)
	    /// </summary>
	    public static void WriteToXml(XmlWriter xwDocument, Notification pNotification)
        {
            // Writes id, on, by and subscribedObjId as attributes, followed by relatedItem, title
            // and content. RelatedItem is dereferenced here, so it must be set first. The read
            // attribute is written only when true, and ReadFromXml treats its absence as false.
            xwDocument.WriteStartElement("message");

            xwDocument.WriteAttributeString("id", pNotification.Id);
            xwDocument.WriteAttributeString("on", DateTimeUtils.SerializeUtc(pNotification.CreatedOn));
            xwDocument.WriteAttributeString("by", pNotification.CreatedBy);
            xwDocument.WriteAttributeString("subscribedObjId", pNotification.SubscribedObjId);
            if (pNotification.IsRead) 
                xwDocument.WriteAttributeString("read", "true");

            xwDocument.WriteStartElement("relatedItem");
            xwDocument.WriteAttributeString("name", pNotification.RelatedItem.Name);
            xwDocument.WriteAttributeString("id", pNotification.RelatedItem.Id);
            xwDocument.WriteAttributeString("type", pNotification.RelatedItem.Type);
            // The enum is stored by name, for example Object rather than 3, and ReadFromXml parses
            // that name back.
            xwDocument.WriteAttributeString("itemType", pNotification.RelatedItem.ItemType.ToString());
            xwDocument.WriteEndElement();

            xwDocument.WriteElementString("title", pNotification.Title);
            xwDocument.WriteElementString("content", pNotification.Content);

            xwDocument.WriteEndElement();
        }

        /// <summary>
        /// Returns null when the reader is not on a message start element. The top-level attributes
        /// are read before the first Read call moves the reader off that element.
        /// </summary>
        public static Notification ReadFromXml(XmlReader xrMessage)
        {
            Notification res = null;
            if (xrMessage.IsStartElement("message"))
            {
                res = new Notification(xrMessage["id"]);
                res.CreatedOn = DateTimeUtils.ParseUtc(xrMessage["on"]);
                res.CreatedBy = xrMessage["by"];
                res.SubscribedObjId = xrMessage["subscribedObjId"];
                res.IsRead = string.Equals(xrMessage["read"], "true", StringComparison.OrdinalIgnoreCase);

                // Reads until content has been read: relatedItem is taken from its attributes, and
                // any other position is read as title followed by content in that order.
                while (xrMessage.Read())
                {
                    // relatedItem is built from its attributes only; continue moves on to the next
                    // node.
                    if (xrMessage.IsStartElement("relatedItem"))
                    {
                        res.RelatedItem = new NotifyItem
                                              {
                                                  Id = xrMessage["id"],
                                                  Name = xrMessage["name"],
                                                  Type = xrMessage["type"],
                                                  ItemType = CollectionUtils.ParseEnum<NotifyItemType>(xrMessage["itemType"], false)
                                              };
                        continue;
                    }

                    // Any other node is taken as the title; ReadElementString moves past each
                    // element, so content must follow title directly, and the loop stops once
                    // content is read.
                    res.Title = xrMessage.ReadElementString("title");
                    res.Content = xrMessage.ReadElementString("content");
                    break;
                }
            }
            return res;
        }
    }
}
