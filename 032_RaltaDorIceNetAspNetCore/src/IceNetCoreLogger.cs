using RaltaDor.IceNet.Core.Runtime;

using Microsoft.Extensions.Logging;

using ILogger = RaltaDor.IceNet.Core.Runtime.ILogger;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace RaltaDor.IceNet.AspNetCore;

/// <summary>
/// Bridge for the IceNet Logger using Microsoft Logger
/// </summary>
public class IceNetCoreLogger : ILogger
{
    /// <summary>
    /// Every call is forwarded to this logger; the bridge does no filtering of its own.
    /// </summary>
    readonly Microsoft.Extensions.Logging.ILogger mLogger;

    /// <summary>
    /// Constructs a new instance of <see cref="IceNetCoreLogger"/>.
    /// </summary>
    /// <param name="logger">Microsoft ILogger instance.</param>
    public IceNetCoreLogger(Microsoft.Extensions.Logging.ILogger logger)
    {
        mLogger = logger;
    }

    /// <summary>
    /// Indicates whether debug level is enabled.
    /// </summary>
    public bool IsDebugEnabled => mLogger.IsEnabled(LogLevel.Debug);

    /// <summary>
    /// Indicates whether error level is enabled.
    /// </summary>
    public bool IsErrorEnabled => mLogger.IsEnabled(LogLevel.Error);

    /// <summary>
    /// Indicates whether critical level is enabled.
    /// </summary>
    public bool IsFatalEnabled => mLogger.IsEnabled(LogLevel.Critical);

    /// <summary>
    /// Indicates whether info level is enabled.
    /// </summary>
    public bool IsInfoEnabled => mLogger.IsEnabled(LogLevel.Information);

    /// <summary>
    /// Indicates whether warning level is enabled.
    /// </summary>
    public bool IsWarnEnabled => mLogger.IsEnabled(LogLevel.Warning);

    /// <summary>
    /// ILogger function not supported
    /// </summary>
    /// <param name="loggerName">Name of the logger.</param>
    /// <returns>Nothing. Throws NotImplementedException.</returns>
    /// <exception cref="NotImplementedException"></exception>
    public ILogger CreateChildLogger(string loggerName)
    {
        // Callers that ask for a child logger get an exception, so any code path that does this
        // fails.
        throw new NotImplementedException();
    }

    /// <summary>
    /// Logs a debug message.
    /// </summary>
    /// <param name="message">Message to be logged.</param>
    public void Debug(string message)
    {
        mLogger.LogDebug(message: message);
    }

    /// <summary>
    /// Logs a debug message.
    /// </summary>
    /// <param name="message">Message to be logged.</param>
    /// <param name="exception">Optional exception. Can be null.</param>
    public void Debug(string message, Exception exception)
    {
        mLogger.LogDebug(exception: exception, message: message);
    }

    /// <summary>
    /// Logs a debug message.
    /// </summary>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void DebugFormat(string format, params object[] args)
    {
        // The format string is passed as a message template, so placeholders are matched to args
        // by position and named holes such as {Id} work as well as {0}.
        mLogger.LogDebug(message: format, args: args);
    }

    /// <summary>
    /// Logs a debug message.
    /// </summary>
    /// <param name="exception">Optional exception. Can be null.</param>
    /// <param name="message">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void DebugFormat(Exception exception, string message, params object[] args)
    {
        mLogger.LogDebug(exception: exception, message: message, args: args);
    }

    /// <summary>
    /// Logs a debug message.
    /// </summary>
    /// <param name="formatProvider">Format provider.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void DebugFormat(IFormatProvider formatProvider, string format, params object[] args)
    {
        // With a format provider the message is formatted here first and the arguments are not
        // kept as structured values; a format string that does not fit args throws
        // FormatException.
        mLogger.LogDebug(message: string.Format(provider: formatProvider, format: format, args: args));
    }

    /// <summary>
    /// Logs a debug message.
    /// </summary>
    /// <param name="exception">Optional exception. Can be null.</param>
    /// <param name="formatProvider">Format provider.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void DebugFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args)
    {
        mLogger.LogDebug(exception: exception, message: string.Format(provider: formatProvider, format: format, args: args));
    }

    /// <summary>
    /// Logs an error message.
    /// </summary>
    /// <param name="message">Message to be logged.</param>
    public void Error(string message)
    {
        mLogger.LogError(message: message);
    }

    /// <summary>
    /// Logs an error message.
    /// </summary>
    /// <param name="message">Message to be logged.</param>
    /// <param name="exception">Optional exception. Can be null.</param>
    public void Error(string message, Exception exception)
    {
        mLogger.LogError(exception: exception, message: message);
    }

    /// <summary>
    /// Logs an error message.
    /// </summary>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void ErrorFormat(string format, params object[] args)
    {
        // Same template handling as DebugFormat: arguments stay structured for the logging
        // provider.
        mLogger.LogError(message: format, args: args);
    }

    /// <summary>
    /// Logs an error message.
    /// </summary>
    /// <param name="exception">Optional exception. Can be null.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void ErrorFormat(Exception exception, string format, params object[] args)
    {
        mLogger.LogError(exception: exception, message: format, args: args);
    }

    /// <summary>
    /// Logs an error message.
    /// </summary>
    /// <param name="formatProvider">Format provider.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void ErrorFormat(IFormatProvider formatProvider, string format, params object[] args)
    {
        // Formatted eagerly even when Error is disabled, which costs the formatting work each
        // call.
        mLogger.LogError(message: string.Format(provider: formatProvider, format: format, args: args));
    }

    /// <summary>
    /// Logs an error message.
    /// </summary>
    /// <param name="exception">Optional exception. Can be null.</param>
    /// <param name="formatProvider">Format provider.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void ErrorFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args)
    {
        mLogger.LogError(exception: exception, message: string.Format(provider: formatProvider, format: format, args: args));
    }

    /// <summary>
    /// Logs a critical message.
    /// </summary>
    /// <param name="message">Message to be logged.</param>
    public void Fatal(string message)
    {
        mLogger.LogCritical(message: message);
    }

    /// <summary>
    /// Logs a critical message.
    /// </summary>
    /// <param name="message">Message to be logged.</param>
    /// <param name="exception">Optional exception. Can be null.</param>
    public void Fatal(string message, Exception exception)
    {
        mLogger.LogCritical(exception: exception, message: message);
    }

    /// <summary>
    /// Logs a critical message.
    /// </summary>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void FatalFormat(string format, params object[] args)
    {
        // Critical is the Microsoft level used for the toolkit's fatal messages.
        mLogger.LogCritical(message: format, args: args);
    }

    /// <summary>
    /// Logs a critical message.
    /// </summary>
    /// <param name="exception">Optional exception. Can be null.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void FatalFormat(Exception exception, string format, params object[] args)
    {
        mLogger.LogCritical(exception: exception, message: format, args: args);
    }

    /// <summary>
    /// Logs a critical message.
    /// </summary>
    /// <param name="formatProvider">Format provider.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void FatalFormat(IFormatProvider formatProvider, string format, params object[] args)
    {
        // Formatted before the level check, as with the other provider overloads.
        mLogger.LogCritical(message: string.Format(provider: formatProvider, format: format, args: args));
    }

    /// <summary>
    /// Logs a critical message.
    /// </summary>
    /// <param name="exception">Optional exception. Can be null.</param>
    /// <param name="formatProvider">Format provider.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void FatalFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args)
    {
        mLogger.LogCritical(exception: exception, message: string.Format(provider: formatProvider, format: format, args: args));
    }

    /// <summary>
    /// Logs an info message.
    /// </summary>
    /// <param name="message">Message to be logged.</param>
    public void Info(string message)
    {
        mLogger.LogInformation(message: message);
    }

    /// <summary>
    /// Logs an info message.
    /// </summary>
    /// <param name="message">Message to be logged.</param>
    /// <param name="exception">Optional exception. Can be null.</param>
    public void Info(string message, Exception exception)
    {
        mLogger.LogInformation(exception: exception, message: message);
    }

    /// <summary>
    /// Logs an info message.
    /// </summary>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void InfoFormat(string format, params object[] args)
    {
        mLogger.LogInformation(message: format, args: args);
    }

    /// <summary>
    /// Logs an info message.
    /// </summary>
    /// <param name="exception">Optional exception. Can be null.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters</param>
    public void InfoFormat(Exception exception, string format, params object[] args)
    {
        mLogger.LogInformation(exception: exception, message: format, args: args);
    }

    /// <summary>
    /// Logs an info message.
    /// </summary>
    /// <param name="formatProvider">Format provider.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void InfoFormat(IFormatProvider formatProvider, string format, params object[] args)
    {
        mLogger.LogInformation(message: string.Format(provider: formatProvider, format: format, args: args));
    }

    /// <summary>
    /// Logs an info message.
    /// </summary>
    /// <param name="exception">Optional exception. Can be null.</param>
    /// <param name="formatProvider">Format provider.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void InfoFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args)
    {
        mLogger.LogInformation(exception: exception, message: string.Format(provider: formatProvider, format: format, args: args));
    }

    /// <summary>
    /// Indicates whether the logger for the specified log level is active.
    /// </summary>
    /// <param name="level">Log level to be checked.</param>
    /// <returns>TRUE, if log level is active. FALSE if not.</returns>
    public bool IsLoggingEnabled(IceNet.Core.Runtime.LogLevel level)
    {
        // A level unknown to ToLogLevel is checked as Information.
        return mLogger.IsEnabled(logLevel: ToLogLevel(level: level));
    }

    /// <summary>
    /// Logs a message with specified log level.
    /// </summary>
    /// <param name="level">Log level for the log message.</param>
    /// <param name="message">Message to be logged.</param>
    public void Log(IceNet.Core.Runtime.LogLevel level, string message)
    {
        // An OFF level maps to LogLevel.None, and Microsoft loggers write nothing at that level.
        mLogger.Log(logLevel: ToLogLevel(level: level), message: message);
    }

    /// <summary>
    /// Logs a message with specified log level.
    /// </summary>
    /// <param name="level">Log level for the log message.</param>
    /// <param name="message">Message to be logged.</param>
    /// <param name="exception">Optional exception. Can be null.</param>
    public void Log(IceNet.Core.Runtime.LogLevel level, string message, Exception exception)
    {
        mLogger.Log(logLevel: ToLogLevel(level: level), exception: exception, message: message);
    }

    /// <summary>
    /// Logs a formatted message with specified log level.
    /// </summary>
    /// <param name="level">Log level for the log message.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void LogFormat(IceNet.Core.Runtime.LogLevel level, string format, params object[] args)
    {
        // Template semantics, as in the other Format methods without a provider.
        mLogger.Log(logLevel: ToLogLevel(level: level), message: format, args: args);
    }

    /// <summary>
    /// Logs a formatted message with specified log level.
    /// </summary>
    /// <param name="level">Log level for the log message.</param>
    /// <param name="exception">Optional exception. Can be null.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void LogFormat(IceNet.Core.Runtime.LogLevel level, Exception exception, string format, params object[] args)
    {
        mLogger.Log(logLevel: ToLogLevel(level: level), exception: exception, message: format, args: args);
    }

    /// <summary>
    /// Logs a formatted message with specified log level.
    /// </summary>
    /// <param name="level">Log level for the log message.</param>
    /// <param name="formatProvider">Format provider.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void LogFormat(IceNet.Core.Runtime.LogLevel level, IFormatProvider formatProvider, string format, params object[] args)
    {
        // Formatted before the logger checks whether the level is enabled.
        mLogger.Log(logLevel: ToLogLevel(level: level), message: String.Format(provider: formatProvider, format: format, args: args));
    }

    /// <summary>
    /// Logs a formatted message with specified log level.
    /// </summary>
    /// <param name="level">Log level for the log message.</param>
    /// <param name="exception">Optional exception. Can be null.</param>
    /// <param name="formatProvider">Format provider.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters</param>
    public void LogFormat(IceNet.Core.Runtime.LogLevel level, Exception exception, IFormatProvider formatProvider, string format, params object[] args)
    {
        mLogger.Log(logLevel: ToLogLevel(level: level), exception: exception, message: String.Format(provider: formatProvider, format: format, args: args));
    }

    /// <summary>
    /// Logs a warning message.
    /// </summary>
    /// <param name="message">Message to be logged.</param>
    public void Warn(string message)
    {
        mLogger.LogWarning(message: message);
    }

    /// <summary>
    /// Logs a warning message.
    /// </summary>
    /// <param name="message">Message to be logged.</param>
    /// <param name="exception">Optional exception. Can be null.</param>
    public void Warn(string message, Exception exception)
    {
        mLogger.LogWarning(exception: exception, message: message);
    }

    /// <summary>
    /// Logs a warning message.
    /// </summary>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void WarnFormat(string format, params object[] args)
    {
        // Warning messages use the same template rules as the other levels.
        mLogger.LogWarning(message: format, args: args);
    }

    /// <summary>
    /// Logs a warning message.
    /// </summary>
    /// <param name="exception">Optional exception. Can be null.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void WarnFormat(Exception exception, string format, params object[] args)
    {
        mLogger.LogWarning(exception: exception, message: format, args: args);
    }

    /// <summary>
    /// Logs a warning message.
    /// </summary>
    /// <param name="formatProvider">Format provider.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void WarnFormat(IFormatProvider formatProvider, string format, params object[] args)
    {
        mLogger.LogWarning(message: string.Format(provider: formatProvider, format: format, args: args));
    }

    /// <summary>
    /// Logs a warning message.
    /// </summary>
    /// <param name="exception">Optional exception. Can be null.</param>
    /// <param name="formatProvider">Format provider.</param>
    /// <param name="format">Format string of log message.</param>
    /// <param name="args">Format parameters.</param>
    public void WarnFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args)
    {
        mLogger.LogWarning(exception: exception, message: string.Format(provider: formatProvider, format: format, args: args));
    }
    /// <summary>
    /// Maps toolkit levels to Microsoft levels one to one; any other value falls back to
    /// Information, so it is still logged.
    /// </summary>
    LogLevel ToLogLevel(IceNet.Core.Runtime.LogLevel level)
    {
        switch (level)
        {
            // OFF becomes None, so IsLoggingEnabled(OFF) is false and messages at OFF are dropped.
            case IceNet.Core.Runtime.LogLevel.OFF:
                return LogLevel.None;
            case IceNet.Core.Runtime.LogLevel.FATAL:
                return LogLevel.Critical;
            case IceNet.Core.Runtime.LogLevel.ERROR:
                return LogLevel.Error;
            case IceNet.Core.Runtime.LogLevel.WARN:
                return LogLevel.Warning;
            case IceNet.Core.Runtime.LogLevel.INFO:
                return LogLevel.Information;
            case IceNet.Core.Runtime.LogLevel.DEBUG:
                return LogLevel.Debug;
        }
        //default, fall through
        return LogLevel.Information;
    }

}
