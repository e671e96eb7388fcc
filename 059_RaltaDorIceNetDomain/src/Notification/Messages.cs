/*
 * Defines the stored form of a notification message, with its attachment references, and a compact
 * XML encoding for it. WriteToXml writes one <m> element with short attribute and child names.
 * ToXmlAsByteArray wraps that into UTF-8 bytes without a byte order mark or XML declaration.
 * ReadFromXml parses an <m> element back, so the writer and reader must keep the same names. The
 * optional parts (acknowledgement flag, reference and attachments) are written only when set and
 * read back as defaults when absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.Platform;
using RaltaDor.IceNet.Domain.Notification;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects.Queries;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Core.Database;
using System.Globalization;
using System.IO;

namespace RaltaDor.IceNet.Domain.Notification
{
    /// <summary>
    /// Points to attachment content in a vault by file name and content id; only these references
    /// travel with the message.
    /// </summary>
    [Serializable]
    public class MessageAttachment
    {
        public string VaultName;
        public string FileName;
        public string ContentUuid;
    }

    [Serializable]
    public class Message
    {
        public string Id;
        public string ContextName;
        public string ContextDisplayName;
        public string Title;
        public string Text;
        public string CreatedBy;
        public DateTime CreatedOn;
        public int SeverityLevel;
        public ReferenceItemType ReferenceItemType;
        public string ReferenceItemId;
        public string ReferenceText;
        public MessageAttachment[] Attachments;
        public bool IsAcknowledgementRequired;
        public bool IsRead;

        /// <summary>
        /// New messages get a generated short id. The id constructor is used when reading existing
        /// messages back.
        /// </summary>
        public Message()
        {            
            Id = TextUtils.GenerateShortId(6);
        }
        public Message(string id)
        {
            this.Id = id;
        }

        /// <summary>
        /// Passing false keeps the byte order mark out of the output.
        /// </summary>
        internal static readonly Encoding s_UTF8withoutBOM = new UTF8Encoding(false);

        /// <summary>
        /// The MemoryStream is read only after the writer's using block ends, so all buffered XML
        /// has been flushed into it.
        /// </summary>
        public byte[] ToXmlAsByteArray()
        {
            using (var ms = new MemoryStream())
            {
                var xwSettings = new XmlWriterSettings()
                    {
                        OmitXmlDeclaration = true,
                        Encoding = s_UTF8withoutBOM
                    };

                using (var writer = XmlWriter.Create(ms, xwSettings))
                {
                    writer.WriteStartDocument();
                    WriteToXml(writer);
                    writer.WriteEndDocument();
                }

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Writes into an already open writer, so the element can be embedded in a larger document.
        /// ReadFromXml needs the reader positioned on this &lt;m&gt; element to parse it back.
        /// </summary>
        public void WriteToXml(XmlWriter xwDocument)
        {
            xwDocument.WriteStartElement("m");
            xwDocument.WriteAttributeString("id", Id);
            xwDocument.WriteAttributeString("by", CreatedBy);
            xwDocument.WriteAttributeString("on", DateTimeUtils.SerializeUtc(CreatedOn));
            xwDocument.WriteAttributeString("sl", SeverityLevel.ToString(CultureInfo.InvariantCulture));

            if (IsAcknowledgementRequired)
            {
                xwDocument.WriteAttributeString("ak", "true");
            }

            xwDocument.WriteStartElement("c");
            xwDocument.WriteAttributeString("nm", ContextName);
            xwDocument.WriteString(ContextDisplayName);
            xwDocument.WriteEndElement();

            xwDocument.WriteElementString("h", Title);
            xwDocument.WriteElementString("t", Text);

            // The reference is omitted when its id is null or empty, even if ReferenceText is set.
            // ReadFromXml then leaves ReferenceItemType at its default value.
            if (!String.IsNullOrEmpty(ReferenceItemId))
            {
                xwDocument.WriteStartElement("r");
                xwDocument.WriteAttributeString("tp", ReferenceItemType.ToString());
                xwDocument.WriteAttributeString("id", ReferenceItemId);
                xwDocument.WriteString(ReferenceText);
                xwDocument.WriteEndElement();
            }

            if (Attachments != null)
            {
                foreach (var att in Attachments)
                {
                    xwDocument.WriteStartElement("a");
                    xwDocument.WriteAttributeString("v", att.VaultName);
                    xwDocument.WriteAttributeString("n", att.FileName);
                    xwDocument.WriteAttributeString("id", att.ContentUuid);
                    xwDocument.WriteEndElement();
                }
            }
            
            xwDocument.WriteEndElement();
        }

        /// <summary>
        /// Throws ApplicationException unless the reader is on an &lt;m&gt; start element. A
        /// missing or empty sl attribute yields severity 20. ak is matched case-insensitively, so
        /// "TRUE" also sets the flag. Unknown child elements are skipped.
        /// </summary>
        public static Message ReadFromXml(XmlReader xrMessage)
        {
            Message resultMessage = null;

            if (!xrMessage.IsStartElement("m"))
            {
                throw new ApplicationException("Message.ReadFromXml error: XML reader is not positioned on <m> element.");
            }

            resultMessage = new Message(xrMessage["id"]);
            resultMessage.CreatedBy = xrMessage["by"];
            resultMessage.CreatedOn = DateTimeUtils.ParseUtc(xrMessage["on"]);
            string sSeverityLevel = xrMessage["sl"];
            resultMessage.SeverityLevel = !String.IsNullOrEmpty(sSeverityLevel) ? int.Parse(sSeverityLevel, CultureInfo.InvariantCulture) : 20;
            resultMessage.IsAcknowledgementRequired = String.Equals(xrMessage["ak"], "true", StringComparison.OrdinalIgnoreCase);
            List<MessageAttachment> att = null;

            // The loop runs while the reader is deeper than the <m> element. It stops on the first
            // node back at that depth, normally </m>.
            int depth = xrMessage.Depth;
            while (xrMessage.Read() && xrMessage.Depth > depth)
            {
                if (xrMessage.IsStartElement("c"))
                {
                    resultMessage.ContextName = xrMessage["nm"];
                    // ReadString returns the element's text content, so display name, title, text
                    // and reference text are read as plain strings.
                    resultMessage.ContextDisplayName = xrMessage.ReadString();
                }
                else if (xrMessage.IsStartElement("h"))
                {
                    resultMessage.Title = xrMessage.ReadString();
                }
                else if (xrMessage.IsStartElement("t"))
                {
                    resultMessage.Text = xrMessage.ReadString();
                }
                else if (xrMessage.IsStartElement("r"))
                {
                    resultMessage.ReferenceItemType = CollectionUtils.ParseEnum<ReferenceItemType>(xrMessage["tp"], false);
                    resultMessage.ReferenceItemId = xrMessage["id"];
                    resultMessage.ReferenceText = xrMessage.ReadString();
                }
                else if (xrMessage.IsStartElement("a"))
                {
                    // The list is created only on the first <a>, so a message without attachments
                    // keeps Attachments null, which WriteToXml's null check handles.
                    if (att == null)
                    {
                        att = new List<MessageAttachment>();
                    }
                    var a = new MessageAttachment();
                    a.VaultName = xrMessage["v"];
                    a.FileName = xrMessage["n"];
                    a.ContentUuid = xrMessage["id"];
                    att.Add(a);
                }
            }
            if (att != null)
            {
                resultMessage.Attachments = att.ToArray();
            }

            return resultMessage;
        }
    }
}
