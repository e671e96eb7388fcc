/*
 * Extends the shared message fields with the values that exist only once a message has been
 * created: its ID, the creator's identifier and display text, the creation time and whether the
 * message has been read. All properties are plain field accessors with no validation.
 */
using System;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Notification.Service
{
    /// <summary>
    /// Represents a notification message.
    /// 
    /// </summary>
    [Description("Represents a notification message.")]
    public class NotificationMessageInfo : NotificationMessageBaseInfo
    {
        #region fields
        private string _id;
        private string _createdBy;
        private string _createdByDisplayText;
        /// <summary>
        /// Holds DateTime.MinValue until set. The Kind of an assigned value is kept as it is,
        /// because no time-zone conversion happens here.
        /// </summary>
        private DateTime _createdOn;
        /// <summary>
        /// False until set, so a freshly built object describes an unread message.
        /// </summary>
        private bool _isRead; 
        #endregion

        /// <summary>
        /// The message ID.
        /// 
        /// </summary>
        [Description("The message ID.")]
        public string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// CreatedBy and CreatedByDisplayText are separate fields, and nothing here derives one
        /// from the other.
        /// </summary>
        public string CreatedBy
        {
            get
            {
                return this._createdBy;
            }
            set
            {
                this._createdBy = value;
            }
        }

        public string CreatedByDisplayText
        {
            get
            {
                return this._createdByDisplayText;
            }
            set
            {
                this._createdByDisplayText = value;
            }
        }

        public DateTime CreatedOn
        {
            get
            {
                return this._createdOn;
            }
            set
            {
                this._createdOn = value;
            }
        }

        /// <summary>
        /// Defines whether the message has be read.
        /// 
        /// </summary>
        [Description("Defines whether the message has be read.")]
        public bool IsRead
        {
            get
            {
                return this._isRead;
            }
            set
            {
                this._isRead = value;
            }
        }
    }
}
