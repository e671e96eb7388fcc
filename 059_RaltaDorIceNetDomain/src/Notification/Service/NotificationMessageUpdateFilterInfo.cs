/*
 * Describes which messages an update applies to, through a set of independent switches: an
 * explicit ID list, newer-than and older-than flags that share one Date, and flags for all, unread
 * and read messages. The class only stores these values. It neither combines them nor checks that
 * they are consistent, so any combination, including none set, can be passed on.
 */
using System;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Notification.Service
{
    /// <summary>
    /// Specifies filter criteria for messages.
    /// 
    /// </summary>
    [Description("Specifies filter criteria for messages.")]
    public class NotificationMessageUpdateFilterInfo
    {
        /// <summary>
        /// Null until assigned. The getter returns the same array instance, so editing that array
        /// changes this filter.
        /// </summary>
        private string[] _filterMessageIds;
        private bool _filterNewerThan;
        private bool _filterOlderThan;
        /// <summary>
        /// One Date serves both FilterNewerThan and FilterOlderThan, so setting both flags refers
        /// to the same moment. Left unset, it is DateTime.MinValue.
        /// </summary>
        private DateTime _date;
        private bool _filterAll;
        private bool _filterUnread;
        private bool _filterRead;

        /// <summary>
        /// A list of message ID.
        /// 
        /// </summary>
        [Description("A list of message ID.")]
        public string[] FilterMessageIds
        {
            get
            {
                return this._filterMessageIds;
            }
            set
            {
                this._filterMessageIds = value;
            }
        }

        public bool FilterNewerThan
        {
            get
            {
                return this._filterNewerThan;
            }
            set
            {
                this._filterNewerThan = value;
            }
        }

        public bool FilterOlderThan
        {
            get
            {
                return this._filterOlderThan;
            }
            set
            {
                this._filterOlderThan = value;
            }
        }

        public DateTime Date
        {
            get
            {
                return this._date;
            }
            set
            {
                this._date = value;
            }
        }

        public bool FilterAll
        {
            get
            {
                return this._filterAll;
            }
            set
            {
                this._filterAll = value;
            }
        }

        public bool FilterUnread
        {
            get
            {
                return this._filterUnread;
            }
            set
            {
                this._filterUnread = value;
            }
        }

        public bool FilterRead
        {
            get
            {
                return this._filterRead;
            }
            set
            {
                this._filterRead = value;
            }
        }
    }
}
