namespace RaltaDor.IceNet.Core.Runtime;

/// <summary>
/// Each level has plain, exception and format overloads. The Is*Enabled properties let a caller
/// check a level before building a costly message.
/// </summary>
public interface ILogger
{
    bool IsDebugEnabled { get; }
    bool IsErrorEnabled { get; }
    bool IsFatalEnabled { get; }
    bool IsInfoEnabled { get; }
    bool IsWarnEnabled { get; }
    bool IsLoggingEnabled(LogLevel level);
    void Log(LogLevel level, string message);
    void Log(LogLevel level, string message, Exception exception);
    ILogger CreateChildLogger(string loggerName);
    void Debug(string message);
    void Debug(string message, Exception exception);
    /// <summary>
    /// Overload resolution matters here. An Exception passed after the format string lands in args,
    /// not in the exception slot, so pass it first to reach the Exception overload.
    /// </summary>
    void DebugFormat(string format, params object[] args);
    void DebugFormat(Exception exception, string format, params object[] args);
    void DebugFormat(IFormatProvider formatProvider, string format, params object[] args);
    void DebugFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args);
    void Error(string message);
    void Error(string message, Exception exception);
    void ErrorFormat(string format, params object[] args);
    void ErrorFormat(Exception exception, string format, params object[] args);
    void ErrorFormat(IFormatProvider formatProvider, string format, params object[] args);
    void ErrorFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args);
    void Fatal(string message);
    void Fatal(string message, Exception exception);
    void FatalFormat(string format, params object[] args);
    void FatalFormat(Exception exception, string format, params object[] args);
    void FatalFormat(IFormatProvider formatProvider, string format, params object[] args);
    void FatalFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args);
    void Info(string message);
    void Info(string message, Exception exception);
    void InfoFormat(string format, params object[] args);
    void InfoFormat(Exception exception, string format, params object[] args);
    void InfoFormat(IFormatProvider formatProvider, string format, params object[] args);
    void InfoFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args);
    void Warn(string message);
    void Warn(string message, Exception exception);
    void WarnFormat(string format, params object[] args);
    void WarnFormat(Exception exception, string format, params object[] args);
    void WarnFormat(IFormatProvider formatProvider, string format, params object[] args);
    void WarnFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args);
}

public interface ILoggerFactory
{
    ILogger CreateLogger(string name);
}

/// <summary>
/// Implicit values run from NoLogging = 0 through Fatal = 1 to Debug = 5, from no output to the
/// most detail.
/// </summary>
public enum LogLevel
{
    NoLogging,
    Fatal,
    Error,
    Warning,
    Info,
    Debug,
}
