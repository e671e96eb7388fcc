using Microsoft.Extensions.Logging;
using RaltaDor.IceNet.NetCoreApp.Logging;
using ILogger = RaltaDor.IceNet.Core.Runtime.ILogger;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace RaltaDor.IceNet.NetCoreApp.Logging;

/// <summary>
/// Logger implementation for IceNet.
/// </summary>
public class IceNetCoreLogger : ILogger
{
    /// <summary>
    /// Every call below forwards to this wrapped logger, so it must be non-null; the constructor
    /// accepts it as given and does not check it.
    /// </summary>
    private Microsoft.Extensions.Logging.ILogger logger;

    /// <summary>
    /// Initializes a new instance of the <see cref="IceNetCoreLogger"/> class.
    /// </summary>
    /// <param name="logger">The logger.</param>
    public IceNetCoreLogger(Microsoft.Extensions.Logging.ILogger logger)
    {
        // A null logger is not rejected here and only fails later, on the first level check or log
        // call.
        this.logger = logger;
    }

    /// <summary>
    /// Gets a value indicating whether debug log level is enabled.
    /// </summary>
    public bool IsDebugEnabled
    {
        get { return logger.IsEnabled(LogLevel.Debug); }
    }

    /// <summary>
    /// Gets a value indicating whether error log level is enabled.
    /// </summary>
    public bool IsErrorEnabled
    {
        get { return logger.IsEnabled(LogLevel.Error); }
    }

    /// <summary>
    /// Gets a value indicating whether fatal log level is enabled.
    /// </summary>
    public bool IsFatalEnabled
    {
        // The IceNet fatal level has no direct counterpart, so it is reported as Critical,
        // matching ConvertLogLevel and the Fatal methods.
        get { return logger.IsEnabled(LogLevel.Critical); }
    }

    /// <summary>
    /// Gets a value indicating whether info log level is enabled.
    /// </summary>
    public bool IsInfoEnabled
    {
        get { return logger.IsEnabled(LogLevel.Information); }
    }

    /// <summary>
    /// Gets a value indicating whether warn log level is enabled.
    /// </summary>
    public bool IsWarnEnabled
    {
        get { return logger.IsEnabled(LogLevel.Warning); }
    }

    /// <summary>
    /// Creates the child logger.
    /// </summary>
    /// <param name="loggerName">
    /// The child logger name.
    /// </param>
    /// <returns>
    /// New logger instance.
    /// </returns>
    public ILogger CreateChildLogger(string loggerName)
    {
        // Child loggers are not supported here; callers should ask IceNetCoreLoggerFactory for a
        // logger by name instead.
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Writes the diagnostic message at the debug level.
    /// </summary>
    /// <param name="message">
    /// Debug message
    /// </param>
    public void Debug(string message)
    {
        // The message goes through as the message template, so braces in plain text are read as
        // placeholders rather than printed literally.
        logger.LogDebug(message);
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the debug level.
    /// </summary>
    /// <param name="message">
    /// Debug message
    /// </param>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    public void Debug(string message, System.Exception exception)
    {
        logger.LogDebug(exception, message);
    }

    /// <summary>
    /// Writes the diagnostic message at the debug level.
    /// </summary>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void DebugFormat(string format, params object[] args)
    {
        // Format and args go through as a structured message template with its arguments, not
        // through string.Format. Named holes such as "{User}" are filled in order from args, so
        // "{0} of {1}" with 3 and 5 gives "3 of 5".
        logger.LogDebug(format, args);
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the debug level.
    /// </summary>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    /// <param name="message">
    /// Debug message
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void DebugFormat(System.Exception exception, string message, params object[] args)
    {
        // The exception argument comes first, which selects the overload that attaches it to the
        // log entry instead of treating it as a format argument.
        logger.LogDebug(exception, message, args);
    }

    /// <summary>
    /// Writes the diagnostic message at the debug level.
    /// </summary>
    /// <param name="formatProvider">
    /// The IFormatProvider that supplies culture-specific formatting information.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void DebugFormat(System.IFormatProvider formatProvider, string format, params object[] args)
    {
        // This overload formats eagerly with the given culture and then passes the result on as
        // the template. Formatting therefore happens even when Debug is disabled, and braces left
        // in the output are read as placeholders.
        logger.LogDebug(string.Format(formatProvider, format, args));
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the debug level.
    /// </summary>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    /// <param name="formatProvider">
    /// The IFormatProvider that supplies culture-specific formatting information.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void DebugFormat(System.Exception exception, System.IFormatProvider formatProvider, string format, params object[] args)
    {
        // The pre-formatted text is treated as a template just like the exception-less overload;
        // only the exception is carried separately.
        logger.LogDebug(exception, string.Format(formatProvider, format, args));
    }

    /// <summary>
    /// Writes the diagnostic message at the error level.
    /// </summary>
    /// <param name="message">
    /// Error message
    /// </param>
    public void Error(string message)
    {
        logger.LogError(message);
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the error level.
    /// </summary>
    /// <param name="message">
    /// Error message
    /// </param>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    public void Error(string message, System.Exception exception)
    {
        logger.LogError(exception, message);
    }

    /// <summary>
    /// Writes the diagnostic message at the error level.
    /// </summary>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void ErrorFormat(string format, params object[] args)
    {
        // This is the same structured-template forwarding as DebugFormat, but at Error level.
        logger.LogError(format, args);
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the error level.
    /// </summary>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void ErrorFormat(System.Exception exception, string format, params object[] args)
    {
        logger.LogError(exception, format, args);
    }

    /// <summary>
    /// Writes the diagnostic message at the error level.
    /// </summary>
    /// <param name="formatProvider">
    /// The IFormatProvider that supplies culture-specific formatting information.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void ErrorFormat(System.IFormatProvider formatProvider, string format, params object[] args)
    {
        // The text is formatted with the supplied culture before the level check runs, so bad
        // formats throw FormatException even when Error is disabled.
        logger.LogError(string.Format(formatProvider, format, args));
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the error level.
    /// </summary>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    /// <param name="formatProvider">
    /// The IFormatProvider that supplies culture-specific formatting information.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void ErrorFormat(System.Exception exception, System.IFormatProvider formatProvider, string format, params object[] args)
    {
        logger.LogError(exception, string.Format(formatProvider, format, args));
    }

    /// <summary>
    /// Writes the diagnostic message at the fatal error level.
    /// </summary>
    /// <param name="message">
    /// Fatal error message
    /// </param>
    public void Fatal(string message)
    {
        // Fatal maps to Critical, the highest level in Microsoft.Extensions.Logging.
        logger.LogCritical(message);
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the fatal error level.
    /// </summary>
    /// <param name="message">
    /// Fatal error message
    /// </param>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    public void Fatal(string message, System.Exception exception)
    {
        logger.LogCritical(exception, message);
    }

    /// <summary>
    /// Writes the diagnostic message at the fatal error level.
    /// </summary>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void FatalFormat(string format, params object[] args)
    {
        logger.LogCritical(format, args);
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the fatal error level.
    /// </summary>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void FatalFormat(System.Exception exception, string format, params object[] args)
    {
        logger.LogCritical(exception, format, args);
    }

    /// <summary>
    /// Writes the diagnostic message at the fatal error level.
    /// </summary>
    /// <param name="formatProvider">
    /// The IFormatProvider that supplies culture-specific formatting information.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void FatalFormat(System.IFormatProvider formatProvider, string format, params object[] args)
    {
        // Eager culture formatting here works the same way as in DebugFormat with a provider.
        logger.LogCritical(string.Format(formatProvider, format, args));
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the fatal error level.
    /// </summary>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    /// <param name="formatProvider">
    /// The IFormatProvider that supplies culture-specific formatting information.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void FatalFormat(System.Exception exception, System.IFormatProvider formatProvider, string format, params object[] args)
    {
        logger.LogCritical(exception, string.Format(formatProvider, format, args));
    }

    /// <summary>
    /// Writes the diagnostic message at the info level.
    /// </summary>
    /// <param name="message">
    /// Info message.
    /// </param>
    public void Info(string message)
    {
        logger.LogInformation(message);
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the info level.
    /// </summary>
    /// <param name="message">
    /// Info message.
    /// </param>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    public void Info(string message, System.Exception exception)
    {
        logger.LogInformation(exception, message);
    }

    /// <summary>
    /// Writes the diagnostic message at the info level.
    /// </summary>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void InfoFormat(string format, params object[] args)
    {
        // This is structured-template forwarding at Information level, the level that IceNet Info
        // maps to.
        logger.LogInformation(format, args);
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the info level.
    /// </summary>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void InfoFormat(System.Exception exception, string format, params object[] args)
    {
        logger.LogInformation(exception, format, args);
    }

    /// <summary>
    /// Writes the diagnostic message at the info level.
    /// </summary>
    /// <param name="formatProvider">
    /// The IFormatProvider that supplies culture-specific formatting information.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void InfoFormat(System.IFormatProvider formatProvider, string format, params object[] args)
    {
        // Eager culture formatting here works the same way as in DebugFormat with a provider.
        logger.LogInformation(string.Format(formatProvider, format, args));
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the info level.
    /// </summary>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    /// <param name="formatProvider">
    /// The IFormatProvider that supplies culture-specific formatting information.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void InfoFormat(System.Exception exception, System.IFormatProvider formatProvider, string format, params object[] args)
    {
        logger.LogInformation(exception, string.Format(formatProvider, format, args));
    }

    /// <summary>
    /// Determines whether the specified log level is enabled.
    /// </summary>
    /// <param name="level">
    /// The log level to test.
    /// </param>
    /// <returns>
    /// True if the specified log level is enabled; otherwise, false.
    /// </returns>
    public bool IsLoggingEnabled(RaltaDor.IceNet.Core.Runtime.LogLevel level)
    {
        // The level passes through ConvertLogLevel, so unknown IceNet levels are checked as
        // Information.
        return logger.IsEnabled(ConvertLogLevel(level));
    }

    /// <summary>
    /// Writes the diagnostic message at the specified log level.
    /// </summary>
    /// <param name="level">
    /// The log level.
    /// </param>
    /// <param name="message">
    /// Log message.
    /// </param>
    public void Log(RaltaDor.IceNet.Core.Runtime.LogLevel level, string message)
    {
        // The message is passed as a template after the level is converted; None usually means
        // nothing gets written.
        logger.Log(ConvertLogLevel(level), message);
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the specified log level.
    /// </summary>
    /// <param name="level">
    /// The log level.
    /// </param>
    /// <param name="message">
    /// Log message.
    /// </param>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    public void Log(RaltaDor.IceNet.Core.Runtime.LogLevel level, string message, System.Exception exception)
    {
        logger.Log(ConvertLogLevel(level), exception, message);
    }

    /// <summary>
    /// Writes the diagnostic message at the specified log level.
    /// </summary>
    /// <param name="level">
    /// The log level.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void LogFormat(RaltaDor.IceNet.Core.Runtime.LogLevel level, string format, params object[] args)
    {
        // This is structured-template forwarding at the converted level.
        logger.Log(ConvertLogLevel(level), format, args);
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the specified log level.
    /// </summary>
    /// <param name="level">
    /// The log level.
    /// </param>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void LogFormat(RaltaDor.IceNet.Core.Runtime.LogLevel level, System.Exception exception, string format, params object[] args)
    {
        logger.Log(ConvertLogLevel(level), exception, format, args);
    }

    /// <summary>
    /// Writes the diagnostic message at the specified log level.
    /// </summary>
    /// <param name="level">
    /// The log level.
    /// </param>
    /// <param name="formatProvider">
    /// The IFormatProvider that supplies culture-specific formatting information.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void LogFormat(RaltaDor.IceNet.Core.Runtime.LogLevel level, System.IFormatProvider formatProvider, string format, params object[] args)
    {
        // The message is formatted with the supplied culture first, then logged at the converted
        // level.
        logger.Log(ConvertLogLevel(level), string.Format(formatProvider, format, args));
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the specified log level.
    /// </summary>
    /// <param name="level">
    /// The log level.
    /// </param>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    /// <param name="formatProvider">
    /// The IFormatProvider that supplies culture-specific formatting information.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void LogFormat(RaltaDor.IceNet.Core.Runtime.LogLevel level, System.Exception exception, System.IFormatProvider formatProvider, string format, params object[] args)
    {
        logger.Log(ConvertLogLevel(level), exception, string.Format(formatProvider, format, args));
    }

    /// <summary>
    /// Writes the diagnostic message at the warn level.
    /// </summary>
    /// <param name="message">
    /// Warn message.
    /// </param>
    public void Warn(string message)
    {
        logger.LogWarning(message);
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the warn level.
    /// </summary>
    /// <param name="message">
    /// Warn message.
    /// </param>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    public void Warn(string message, System.Exception exception)
    {
        logger.LogWarning(exception, message);
    }

    /// <summary>
    /// Writes the diagnostic message at the warn level.
    /// </summary>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void WarnFormat(string format, params object[] args)
    {
        // This is structured-template forwarding at Warning level.
        logger.LogWarning(format, args);
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the warn level.
    /// </summary>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void WarnFormat(System.Exception exception, string format, params object[] args)
    {
        logger.LogWarning(exception, format, args);
    }

    /// <summary>
    /// Writes the diagnostic message at the warn level.
    /// </summary>
    /// <param name="formatProvider">
    /// The IFormatProvider that supplies culture-specific formatting information.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void WarnFormat(System.IFormatProvider formatProvider, string format, params object[] args)
    {
        // Eager culture formatting here works the same way as in DebugFormat with a provider.
        logger.LogWarning(string.Format(formatProvider, format, args));
    }

    /// <summary>
    /// Writes the diagnostic message and exception at the warn level.
    /// </summary>
    /// <param name="exception">
    /// Exception to log.
    /// </param>
    /// <param name="formatProvider">
    /// The IFormatProvider that supplies culture-specific formatting information.
    /// </param>
    /// <param name="format">
    /// Message format.
    /// </param>
    /// <param name="args">
    /// Arguments to format.
    /// </param>
    public void WarnFormat(System.Exception exception, System.IFormatProvider formatProvider, string format, params object[] args)
    {
        logger.LogWarning(exception, string.Format(formatProvider, format, args));
    }

    /// <summary>
    /// Maps IceNet levels onto Microsoft.Extensions.Logging levels one to one, naming Fatal as
    /// Critical and Warn as Warning, so the level checks and the Log methods agree.
    /// </summary>
    private LogLevel ConvertLogLevel(RaltaDor.IceNet.Core.Runtime.LogLevel level)
    {
        switch(level)
        {
            case RaltaDor.IceNet.Core.Runtime.LogLevel.NoLogging:
                return LogLevel.None;

            case RaltaDor.IceNet.Core.Runtime.LogLevel.Fatal:
                return LogLevel.Critical;

            case RaltaDor.IceNet.Core.Runtime.LogLevel.Error:
                return LogLevel.Error;

            case RaltaDor.IceNet.Core.Runtime.LogLevel.Warning:
                return LogLevel.Warning;

            case RaltaDor.IceNet.Core.Runtime.LogLevel.Info:
                return LogLevel.Information;

            case RaltaDor.IceNet.Core.Runtime.LogLevel.Debug:
                return LogLevel.Debug;

            // Any value without a case above, such as a level added later, is logged as
            // Information instead of throwing.
            default:
                return LogLevel.Information;
        }
    }
}
