namespace RaltaDor.IceNet.Domain.Notification
{
    /// <summary>
    /// Describes the minimum severity level.
    /// </summary>
    public static class MessageSeverityLevel
    {
        /// <summary>
        /// Unspecified.
        /// </summary>
        public const int Unspecified = 0;

        /// <summary>
        /// Information.
        /// </summary>
        public const int Information = 10;

        /// <summary>
        /// Standard.
        /// </summary>
        public const int Standard = 20;

        /// <summary>
        /// Important.
        /// </summary>
        public const int Important = 30;

        /// <summary>
        /// Critical.
        /// </summary>
        public const int Critical = 40;
    }
}
