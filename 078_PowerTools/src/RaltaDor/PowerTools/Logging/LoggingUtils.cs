using System;
using System.Diagnostics;

namespace RaltaDor.PowerTools.Logging
{
    /// <summary>
    /// Hands out loggers that write to System.Diagnostics.Trace (listeners come from the
    /// application's config).
    /// </summary>
    public static class LoggingUtils
    {
        public static ILogger GetLogger(string name)
        {
            // Each call makes a new logger; nothing is cached by name.
            return new TraceLogger(name);
        }

        private class TraceLogger : ILogger
        {
            private readonly string _name;

            public TraceLogger(string name) { _name = name; }

            public void Error(string message, Exception exception = null)
            {
                Write(LogLevel.Error, exception == null ? message : message + " " + exception);
            }

            public void ErrorFormat(string format, params object[] args)
            {
                // With no args the format is written as is, so braces in a plain message cause no
                // FormatException.
                Write(LogLevel.Error, args.Length == 0 ? format : string.Format(format, args));
            }

            public void DebugFormat(string format, params object[] args)
            {
                Write(LogLevel.Debug, args.Length == 0 ? format : string.Format(format, args));
            }

            public void DebugFormat(Exception exception, string format, params object[] args)
            {
                Write(LogLevel.Debug, string.Format(format, args) + " " + exception);
            }

            private void Write(LogLevel level, string message)
            {
                // "s" gives a sortable local time without offset. The level is upper-cased, e.g.
                // "ERROR".
                Trace.WriteLine(DateTime.Now.ToString("s") + " " + level.ToString().ToUpperInvariant() + " [" + _name + "] " + message);
            }
        }
    }
}
