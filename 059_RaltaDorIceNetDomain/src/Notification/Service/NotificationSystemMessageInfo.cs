using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Notification.Service
{
    /// <summary>
    /// Specifies system messages.
    /// </summary>
    [Description("Specifies system messages.")]
    public class NotificationSystemMessageInfo
    {
        /// <summary>
        /// This is a trimmed form of the system message configuration, with the effective date
        /// range removed.
        /// </summary>
        private int _severityLevel;
        private string _text;

        /// <summary>
        /// The severity level.
        /// </summary>
        [Description("The severity level.")]
        public int SeverityLevel
        {
            // The level is an unchecked int.
            get => _severityLevel;
            set => _severityLevel = value;
        }

        /// <summary>
        /// The message text.
        /// </summary>
        [Description("The message text.")]
        public string Text
        {
            // The text may be null.
            get => _text;
            set => _text = value;
        }
    }
}
