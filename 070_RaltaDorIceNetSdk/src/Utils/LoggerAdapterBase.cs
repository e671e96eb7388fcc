using System;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// ILogger on two members: whether a level is on, and writing one message of a level.
    /// </summary>
    public abstract class LoggerAdapterBase : ILogger
    {
        protected abstract bool IsEnabled(LogLevel level);
        protected abstract void Write(LogLevel level, string message, Exception exception);

        public bool IsDebugEnabled => IsEnabled(LogLevel.Debug);
        public bool IsErrorEnabled => IsEnabled(LogLevel.Error);
        public bool IsFatalEnabled => IsEnabled(LogLevel.Fatal);
        public bool IsInfoEnabled => IsEnabled(LogLevel.Info);
        public bool IsWarnEnabled => IsEnabled(LogLevel.Warning);
        public bool IsLoggingEnabled(LogLevel level) { return level == LogLevel.NoLogging || IsEnabled(level); }
        public ILogger CreateChildLogger(string loggerName) { throw new NotSupportedException(); }

        private void Log(LogLevel level, Exception ex, IFormatProvider fp, string format, object[] args)
        {
            if (level != LogLevel.NoLogging && IsEnabled(level)) Write(level, args == null ? format : string.Format(fp, format, args), ex);
        }

        public void Log(LogLevel level, string message) { Log(level, null, null, message, null); }
        public void Log(LogLevel level, string message, Exception exception) { Log(level, exception, null, message, null); }
        public void Debug(string message) { Log(LogLevel.Debug, null, null, message, null); }
        public void Debug(string message, Exception exception) { Log(LogLevel.Debug, exception, null, message, null); }
        public void DebugFormat(string format, params object[] args) { Log(LogLevel.Debug, null, null, format, args); }
        public void DebugFormat(Exception exception, string format, params object[] args) { Log(LogLevel.Debug, exception, null, format, args); }
        public void DebugFormat(IFormatProvider formatProvider, string format, params object[] args) { Log(LogLevel.Debug, null, formatProvider, format, args); }
        public void DebugFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args) { Log(LogLevel.Debug, exception, formatProvider, format, args); }
        public void Error(string message) { Log(LogLevel.Error, null, null, message, null); }
        public void Error(string message, Exception exception) { Log(LogLevel.Error, exception, null, message, null); }
        public void ErrorFormat(string format, params object[] args) { Log(LogLevel.Error, null, null, format, args); }
        public void ErrorFormat(Exception exception, string format, params object[] args) { Log(LogLevel.Error, exception, null, format, args); }
        public void ErrorFormat(IFormatProvider formatProvider, string format, params object[] args) { Log(LogLevel.Error, null, formatProvider, format, args); }
        public void ErrorFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args) { Log(LogLevel.Error, exception, formatProvider, format, args); }
        public void Fatal(string message) { Log(LogLevel.Fatal, null, null, message, null); }
        public void Fatal(string message, Exception exception) { Log(LogLevel.Fatal, exception, null, message, null); }
        public void FatalFormat(string format, params object[] args) { Log(LogLevel.Fatal, null, null, format, args); }
        public void FatalFormat(Exception exception, string format, params object[] args) { Log(LogLevel.Fatal, exception, null, format, args); }
        public void FatalFormat(IFormatProvider formatProvider, string format, params object[] args) { Log(LogLevel.Fatal, null, formatProvider, format, args); }
        public void FatalFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args) { Log(LogLevel.Fatal, exception, formatProvider, format, args); }
        public void Info(string message) { Log(LogLevel.Info, null, null, message, null); }
        public void Info(string message, Exception exception) { Log(LogLevel.Info, exception, null, message, null); }
        public void InfoFormat(string format, params object[] args) { Log(LogLevel.Info, null, null, format, args); }
        public void InfoFormat(Exception exception, string format, params object[] args) { Log(LogLevel.Info, exception, null, format, args); }
        public void InfoFormat(IFormatProvider formatProvider, string format, params object[] args) { Log(LogLevel.Info, null, formatProvider, format, args); }
        public void InfoFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args) { Log(LogLevel.Info, exception, formatProvider, format, args); }
        public void Warn(string message) { Log(LogLevel.Warning, null, null, message, null); }
        public void Warn(string message, Exception exception) { Log(LogLevel.Warning, exception, null, message, null); }
        public void WarnFormat(string format, params object[] args) { Log(LogLevel.Warning, null, null, format, args); }
        public void WarnFormat(Exception exception, string format, params object[] args) { Log(LogLevel.Warning, exception, null, format, args); }
        public void WarnFormat(IFormatProvider formatProvider, string format, params object[] args) { Log(LogLevel.Warning, null, formatProvider, format, args); }
        public void WarnFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args) { Log(LogLevel.Warning, exception, formatProvider, format, args); }
    }

    /// <summary>
    /// Logger writing through log4net (configured by the program's log4net section).
    /// </summary>
    public class log4netAdapter : LoggerAdapterBase
    {
        private readonly log4net.ILog _log;

        public log4netAdapter(string name) { _log = log4net.LogManager.GetLogger(typeof(log4netAdapter).Assembly, name); }

        protected override bool IsEnabled(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Debug: return _log.IsDebugEnabled;
                case LogLevel.Info: return _log.IsInfoEnabled;
                case LogLevel.Warning: return _log.IsWarnEnabled;
                case LogLevel.Error: return _log.IsErrorEnabled;
                default: return _log.IsFatalEnabled;
            }
        }

        protected override void Write(LogLevel level, string message, Exception exception)
        {
            switch (level)
            {
                case LogLevel.Debug: _log.Debug(message, exception); break;
                case LogLevel.Info: _log.Info(message, exception); break;
                case LogLevel.Warning: _log.Warn(message, exception); break;
                case LogLevel.Error: _log.Error(message, exception); break;
                default: _log.Fatal(message, exception); break;
            }
        }
    }

    /// <summary>
    /// Logger writing to System.Diagnostics.Trace (the configured trace listeners), every level on.
    /// </summary>
    public class TraceLogger : LoggerAdapterBase
    {
        private readonly string _name;

        public TraceLogger(string name) { _name = name; }

        protected override bool IsEnabled(LogLevel level) { return true; }

        protected override void Write(LogLevel level, string message, Exception exception)
        {
            System.Diagnostics.Trace.WriteLine(level + " " + _name + ": " + message + (exception == null ? "" : " " + exception));
        }
    }
}
