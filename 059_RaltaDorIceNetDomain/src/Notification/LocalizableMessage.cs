/*
 * Describes a notification message before it is stored. Every user-facing string is held as
 * LocalizableText, so it can be literal text or a resource key with parameters. The shorter
 * constructor chains into the full one with an Object reference type and no reference id or
 * reference text.
 */
using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Notification
{
    public class LocalizableMessage
    {
        public DateTime CreatedOn;
        public string CreatedBy;
        public int SeverityLevel;
        public string ContextName;
        public LocalizableText ContextDisplayName;
        public LocalizableText Title;
        public LocalizableText Text;
        public ReferenceItemType ReferenceItemType;
        public string ReferenceItemId;
        public LocalizableText ReferenceText;
        public MessageAttachment[] Attachments;
        public bool IsAcknowledgementRequired;

        public LocalizableMessage(string contextName, LocalizableText contextDisplayName, LocalizableText title, LocalizableText text, string createdBy, DateTime createdOn, int severityLevel)
            : this(contextName, contextDisplayName, title, text, createdBy, createdOn, severityLevel, ReferenceItemType.Object, null, null)
        {

        }

        /// <summary>
        /// Sets every field except Attachments and IsAcknowledgementRequired, which stay null and
        /// false until assigned directly. CreatedOn is stored exactly as given, with no conversion.
        /// </summary>
        public LocalizableMessage(string contextName, LocalizableText contextDisplayName, LocalizableText title, LocalizableText text, string createdBy, DateTime createdOn, int severityLevel, ReferenceItemType referenceItemType, string referenceItemId, LocalizableText referenceText)
        {
            ContextName = contextName;
            ContextDisplayName = contextDisplayName;
            Title = title;
            Text = text;
            CreatedOn = createdOn;
            CreatedBy = createdBy;
            SeverityLevel = severityLevel;
            ReferenceItemType = referenceItemType;
            ReferenceItemId = referenceItemId;
            ReferenceText = referenceText;
        }
    }
}
