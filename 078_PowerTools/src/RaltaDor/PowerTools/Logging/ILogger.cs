using System;

namespace RaltaDor.PowerTools.Logging
{
    /// <summary>
    /// Named logger as the PowerTools classes use it.
    /// </summary>
    public interface ILogger
    {
        void Error(string message, Exception exception = null);
        void ErrorFormat(string format, params object[] args);
        void DebugFormat(string format, params object[] args);
        void DebugFormat(Exception exception, string format, params object[] args);
    }
}
