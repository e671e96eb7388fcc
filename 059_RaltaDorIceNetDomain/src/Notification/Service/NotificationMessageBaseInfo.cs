/*
 * Holds the fields that every notification message shares: context naming, title and text,
 * severity, an optional reference to another item, attachments and an acknowledgement flag.
 * NotificationMessageCreateInfo adds nothing to it. NotificationMessageInfo extends it with
 * identity, creator, creation time and read state. Every property is a plain getter and setter
 * over a private field, with no validation and no defaults beyond those of the field types.
 */
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Notification.Service
{
    /// <summary>
    /// Provides the basic properties of a message.
    /// 
    /// </summary>
    [Description("Provides the basic properties of a message.")]
    public class NotificationMessageBaseInfo
    {
        private string _contextName;
        private string _contextDisplayName;
        private string _title;
        private string _text;
        /// <summary>
        /// Defaults to 0 until set.
        /// </summary>
        private int _severityLevel;
        /// <summary>
        /// Holds the enum's zero value until it is assigned.
        /// </summary>
        private ReferenceItemType _referenceItemType;
        private string _referenceItemId;
        private string _referenceText;
        /// <summary>
        /// Stays null until assigned, because no empty array is created.
        /// </summary>
        private NotificationMessageAttachmentInfo[] _attachments;
        private bool _isAcknowledgementRequired;

        /// <summary>
        /// The message context name.
        /// 
        /// </summary>
        [Description("The message context name.")]
        public string ContextName
        {
            get
            {
                return this._contextName;
            }
            set
            {
                this._contextName = value;
            }
        }

        /// <summary>
        /// The message context display name.
        /// 
        /// </summary>
        [Description("The message context display name.")]
        public string ContextDisplayName
        {
            get
            {
                return this._contextDisplayName;
            }
            set
            {
                this._contextDisplayName = value;
            }
        }

        /// <summary>
        /// The message title.
        /// 
        /// </summary>
        [Description("The message title.")]
        public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
            }
        }

        /// <summary>
        /// The message text.
        /// 
        /// </summary>
        [Description("The message text.")]
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }

        /// <summary>
        /// The value is stored as given, with no range check, so any int, including a negative one,
        /// is accepted.
        /// </summary>
        public int SeverityLevel
        {
            get
            {
                return this._severityLevel;
            }
            set
            {
                this._severityLevel = value;
            }
        }

        /// <summary>
        /// ReferenceItemType, ReferenceItemId and ReferenceText are independent fields, and nothing
        /// here keeps them consistent with each other.
        /// </summary>
        public ReferenceItemType ReferenceItemType
        {
            get
            {
                return this._referenceItemType;
            }
            set
            {
                this._referenceItemType = value;
            }
        }

        public string ReferenceItemId
        {
            get
            {
                return this._referenceItemId;
            }
            set
            {
                this._referenceItemId = value;
            }
        }

        public string ReferenceText
        {
            get
            {
                return this._referenceText;
            }
            set
            {
                this._referenceText = value;
            }
        }

        /// <summary>
        /// The getter returns the stored array itself, so changing its elements changes what every
        /// holder of this object sees.
        /// </summary>
        [Description("A flag that indicates if the message must be acknowledged.")]
        public NotificationMessageAttachmentInfo[] Attachments
        {
            get
            {
                return this._attachments;
            }
            set
            {
                this._attachments = value;
            }
        }

        /// <summary>
        /// A flag that indicates if the message must be acknowledged.
        /// 
        /// </summary>
        [Description("A flag that indicates if the message must be acknowledged.")]
        public bool IsAcknowledgementRequired
        {
            // False until set, so by default a message does not require acknowledgement.
            get
            {
                return this._isAcknowledgementRequired;
            }
            set
            {
                this._isAcknowledgementRequired = value;
            }
        }
    }
}
