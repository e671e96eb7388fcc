namespace RaltaDor.PowerTools.Logging
{
    /// <summary>
    /// Ordered by increasing detail: Off is 0 and Debug is 5, so a higher value admits more
    /// messages when levels are compared numerically.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// logging is turned off
        /// </summary>
        Off,
        /// <summary>
        /// fatal error has occured
        /// </summary>
        Fatal,
        /// <summary>
        /// error has occured
        /// </summary>
        Error,
        /// <summary>
        /// warning
        /// </summary>
        Warn,
        /// <summary>
        /// informational message
        /// </summary>
        Info,
        /// <summary>
        /// debug message
        /// </summary>
        Debug
    }
}
