using System;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Notification.Service
{
    /// <summary>
    /// Specifies configuration data for system messages.
    /// </summary>
    [Description("Specifies configuration data for system messages.")]
    public class NotificationSystemMessageConfigInfo
    {
        /// <summary>
        /// The effective range is stored as given; nothing here requires the start date to come
        /// before the end date.
        /// </summary>
        private int _severityLevel;
        private string _text;
        /// <summary>
        /// The DateTimeKind of each date is kept as assigned, so comparing it with UTC times
        /// depends on how it was set.
        /// </summary>
        private DateTime _effectiveFrom;
        private DateTime _effectiveTo;

        /// <summary>
        /// The severity level.
        /// </summary>
        [Description("The severity level.")]
        public int SeverityLevel
        {
            get => _severityLevel;
            set => _severityLevel = value;
        }

        /// <summary>
        /// The message text.
        /// </summary>
        [Description("The message text.")]
        public string Text
        {
            get => _text;
            set => _text = value;
        }

        /// <summary>
        /// The message start date.
        /// </summary>
        [Description("The message start date.")]
        public DateTime EffectiveFrom
        {
            get => _effectiveFrom;
            set => _effectiveFrom = value;
        }

        /// <summary>
        /// The message end date.
        /// </summary>
        [Description("The message end date.")]
        public DateTime EffectiveTo
        {
            get => _effectiveTo;
            // A default end date of DateTime.MinValue ends before any real start date.
            set => _effectiveTo = value;
        }
    }
}
