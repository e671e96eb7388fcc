/*
 * Builds named loggers from an XML-configured logging setup and supplies an NLog-backed default
 * logger. On first use, a lazily created singleton reads the config file located by
 * ConfigPathUtils. From the logging element under configuration/ice.net or ice.net it takes the
 * factory class name and the listener initializeData entries, then follows any chain of
 * "overwrite" files, where later files replace earlier values. A configured factory class is
 * created by reflection; if there is none, or that yields null, the default factory is used, which
 * wraps NLog loggers. qwqhmj forwards each ILogger call to the NLog logger of the same name.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;
using System.Xml;
using System.Threading;
using RaltaDor.IceNet.Core.Runtime;

public static class qwqhmi
{
    /// <summary>
    /// Every call goes through the singleton's current factory, so the first call also triggers
    /// reading the configuration; with the default factory a new wrapper is built per call around
    /// the NLog logger for that name.
    /// </summary>
    public static ILogger semqkr(String name)
    {
        return LoggingConfiguration.Instance.LoggerFactory.CreateLogger(name);
    }
    
    /// <summary>
    /// TryGetValue leaves the out value at null when no listener with that exact name (default
    /// ordinal comparison) was configured, so unknown names return null rather than throwing.
    /// </summary>
    public static string semqks(string listenerName)
    {
        string sinitializeData;
        LoggingConfiguration.Instance.ListenerData.TryGetValue(listenerName, out sinitializeData);
        return sinitializeData;
    }
    
    /// <summary>
    /// Used only when no factory class name is configured or when reflection did not produce an
    /// instance.
    /// </summary>
    internal class DefaultLoggerFactory : ILoggerFactory
    {
        #region Public Implemented Methods
        
        public ILogger CreateLogger(string name)
        {
            return new qwqhmj(name);
        }
        #endregion
    }
    
    /// <summary>
    /// Holds the parsed logging settings; the constructor does all reading, so an instance is fully
    /// populated before Instance publishes it.
    /// </summary>
    internal class LoggingConfiguration
    {
        #region Constructors
        
        /// <summary>
        /// A null or empty path, or a file that does not exist, skips all XML reading and leaves
        /// the listener map empty and the default factory in place.
        /// </summary>
        internal LoggingConfiguration()
        {
            string configFilePath = ConfigPathUtils.GetConfigFilePath();
            if (!string.IsNullOrEmpty(configFilePath) && File.Exists(configFilePath))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(configFilePath);
                // The element nested under configuration is preferred; a document with ice.net as
                // its root element is accepted as a fallback.
                XmlElement rootNode = (XmlElement)doc.SelectSingleNode("configuration/ice.net");
                if (rootNode == null)
                {
                    rootNode = (XmlElement)doc.SelectSingleNode("ice.net");
                }
                if (rootNode != null)
                {
                    XmlElement logNode = (XmlElement)rootNode.SelectSingleNode("logging");
                    if (logNode != null)
                    {
                        string factoryClass = logNode.GetAttribute("factory");
                        if (!string.IsNullOrEmpty(factoryClass))
                        {
                    // An empty or absent factory attribute keeps whatever name was set before, so
                    // the name is only ever replaced, never cleared.
                    _factoryClassName = factoryClass;
                        }
                        foreach (XmlElement listenerNode in logNode.SelectNodes("listener"))
                        {
                            // Indexer assignment rather than Add means a repeated listener name
                            // replaces the earlier entry instead of throwing.
                            _listenerData[listenerNode.GetAttribute("name")] = listenerNode.GetAttribute("initializeData");
                        }
                    }
                    // Overwrites are applied only after the base file has been read and only when
                    // a root node was found, so their values win over the base file's values.
                    ApplyOverwrites(rootNode, configFilePath);
                }
            }
            // Example: the base file names factory A and its overwrite file names B;
            // _factoryClassName ends as B, and only B is loaded.
            if (!string.IsNullOrEmpty(_factoryClassName))
            {
                // Loading happens once, after the whole overwrite chain is applied, so
                // intermediate factory names are never instantiated.
                _loggerFactory = RaltaDor.IceNet.CoreImpl.Base.ReflectionHelper.LoadClassAndCreateInstance<ILoggerFactory>(_factoryClassName);
            }
            // Covers both a missing class name and a reflection call that returned null.
            if (_loggerFactory == null)
            {
                _loggerFactory = new DefaultLoggerFactory();
            }

        }
        #endregion
        
        #region Private support methods
        /// <summary>
        /// Recursive: each overwrite file is read exactly like the base file and then checked for
        /// its own overwrite attribute, so a chain a → b → c applies b and then c. If the path
        /// cannot be resolved, the chain stops silently at that point.
        /// </summary>
        private void ApplyOverwrites(XmlElement rootNode, string configFile)
        {
            string overwriteFile = rootNode.GetAttribute("overwrite");
            if (!string.IsNullOrEmpty(overwriteFile))
            {
                // The counter is an instance field shared across the whole recursion, so it counts
                // every overwrite in the chain; with MaxOverCount at 10, the eleventh reaches
                // qwqhkm.gpnwhz, and code here continues only if that call returns.
                if (++_overwriteCount > MaxOverCount)
                {
                    qwqhkm.gpnwhz(null, "Maximum number of config overwriting rounds exceeded.");
                }
                string configFile2;
                // The overwrite path is resolved against the file that named it, so relative paths
                // in a nested overwrite are taken from that nested file's location.
                if (RaltaDor.IceNet.CoreImpl.Internal.FileUtils.ResolveFilePath(configFile, overwriteFile, out configFile2))
                {
                    XmlDocument doc = new XmlDocument();
                    // A missing or malformed overwrite file makes Load throw; the exception leaves
                    // the constructor and is caught in Create.
                    doc.Load(configFile2);
                    XmlElement rootNode2 = (XmlElement)doc.SelectSingleNode("configuration/ice.net");
                    if (rootNode2 == null)
                    {
                        rootNode2 = (XmlElement)doc.SelectSingleNode("ice.net");
                    }
                    if (rootNode2 != null)
                    {
                        XmlElement logNode = (XmlElement)rootNode2.SelectSingleNode("logging");
                        if (logNode != null)
                        {
                            string factoryClass = logNode.GetAttribute("factory");
                            if (!string.IsNullOrEmpty(factoryClass))
                            {
                        _factoryClassName = factoryClass;
                            }
                            foreach (XmlElement listenerNode in logNode.SelectNodes("listener"))
                            {
                                _listenerData[listenerNode.GetAttribute("name")] = listenerNode.GetAttribute("initializeData");
                            }
                        }
                        // Passing configFile2 makes the next level resolve relative to this file,
                        // not the original one.
                        ApplyOverwrites(rootNode2, configFile2);
                    }
                }
            }
        }
        #endregion
        
        #region Properties
        
        /// <summary>
        /// Never null after construction, because the constructor always ends by assigning a
        /// factory.
        /// </summary>
        public ILoggerFactory LoggerFactory { get { return _loggerFactory; } }
        /// <summary>
        /// Exposes the live dictionary, not a copy, so changes made through it are seen by every
        /// later semqks call.
        /// </summary>
        public IDictionary<string, string> ListenerData { get { return _listenerData; } }
        #endregion
        
        /// <summary>
        /// Double-checked locking: only the first caller builds the configuration and others wait
        /// on the lock. If Create returns null, _instance stays null and the next access tries the
        /// whole construction again.
        /// </summary>
        public static LoggingConfiguration Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            LoggingConfiguration configuration = Create();
                            // The barrier keeps the writes made by the constructor from becoming
                            // visible after the reference itself, so a thread taking the unlocked
                            // fast path never sees a partly built object.
                            Thread.MemoryBarrier();
                            _instance = configuration;
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Any exception from reading or parsing is reported with its message, and null is returned
        /// instead of a configuration.
        /// </summary>
        internal static LoggingConfiguration Create()
        {
            LoggingConfiguration value = null;
            try
            {
                value = new LoggingConfiguration();
            }
            catch (Exception ex)
            {
                qwqhkm.gpnwhz(ex, "Error initializing Logging configuration: " + ex.Message);
            }
            return value;
        }
        
        #region Static Members
        private static LoggingConfiguration _instance = null;
        private static Object _syncRoot = new Object();
        #endregion
        
        #region Instance Members
        private ILoggerFactory _loggerFactory;
        private readonly IDictionary<string, string> _listenerData = new Dictionary<string, string>();
        private string _factoryClassName;
        
        /// <summary>
        /// Upper bound on overwrite rounds per configuration instance; it guards against overwrite
        /// files that refer back to each other.
        /// </summary>
        private readonly int MaxOverCount = 10;
        private int _overwriteCount;

        #endregion
    }
}

/// <summary>
/// Adapter from the ILogger interface onto an NLog logger; most members forward one to one, and the
/// level-generic Log members map LogLevel onto NLog's level methods.
/// </summary>
public class qwqhmj : ILogger
{
    #region Constructors
    
    /// <summary>
    /// The NLog logger is looked up once here by name, so later changes to the name have no effect
    /// on an existing wrapper.
    /// </summary>
    public qwqhmj(string loggerName)
    {
        _logger = NLog.LogManager.GetLogger(loggerName);
    }
    #endregion
    
    #region Public Implemented Methods
    #region ILogger Members
    
    public bool IsDebugEnabled
    {
        get { return _logger.IsDebugEnabled; }
    }

    public bool IsErrorEnabled
    {
        get { return _logger.IsErrorEnabled; }
    }

    public bool IsFatalEnabled
    {
        get { return _logger.IsFatalEnabled; }
    }

    public bool IsInfoEnabled
    {
        get { return _logger.IsInfoEnabled; }
    }

    public bool IsWarnEnabled
    {
        get { return _logger.IsWarnEnabled; }
    }

    /// <summary>
    /// NoLogging returns true on purpose: it lets the Log methods pass their guard and reach their
    /// NoLogging case, which writes nothing. Unmapped values are reported through qwqhkm.gpnvzf and
    /// treated as disabled.
    /// </summary>
    public bool IsLoggingEnabled(LogLevel level)
    {
        switch (level)
        {
            case LogLevel.Debug:
                return _logger.IsDebugEnabled;

            case LogLevel.Error:
                return _logger.IsErrorEnabled;

            case LogLevel.Fatal:
                return _logger.IsFatalEnabled;

            case LogLevel.Info:
                return _logger.IsInfoEnabled;

            case LogLevel.Warning:
                return _logger.IsWarnEnabled;

            case LogLevel.NoLogging:
                return true;

            default:
                qwqhkm.gpnvzf(null, "LoggerLevel [" + level + "] cannot be correctly mapped.");
                return false;
        }
    }

    /// <summary>
    /// Child loggers are not supported; every call throws, whatever the name.
    /// </summary>
    public ILogger CreateChildLogger(string loggerName)
    {
        throw new NotSupportedException();
    }

    public void Debug(string message)
    {
        _logger.Debug(message);
    }

    public void Debug(string message, Exception exception)
    {
        // NLog takes the exception before the message, so the arguments are swapped here and in
        // every overload that carries an exception.
        _logger.Debug(exception, message);
    }

    public void DebugFormat(string format, params object[] args)
    {
        // Format and args go to NLog unformatted, so NLog applies its own level check and builds
        // the message only if it will be written.
        _logger.Debug(format, args);
    }

    public void DebugFormat(Exception exception, string format, params object[] args)
    {
        // The explicit level check avoids running string.Format, which formats with the current
        // culture, when debug output is off.
        if (IsDebugEnabled)
            _logger.Debug(exception, string.Format(format, args));
    }

    public void DebugFormat(IFormatProvider formatProvider, string format, params object[] args)
    {
        // The caller's provider controls culture-specific formatting of numbers and dates in args.
        if (IsDebugEnabled)
            _logger.Debug(string.Format(formatProvider, format, args));
    }

    public void DebugFormat(Exception exception, IFormatProvider formatProvider, string format,  params object[] args)
    {
        if (IsDebugEnabled)
            _logger.Debug(exception, string.Format(formatProvider, format, args));
    }

    public void Error(string message)
    {
        _logger.Error(message);
    }

    public void Error(string message, Exception exception)
    {
        _logger.Error(exception, message);
    }

    public void ErrorFormat(string format, params object[] args)
    {
        // Same pass-through as DebugFormat: NLog formats lazily at the Error level.
        _logger.Error(format, args);
    }

    public void ErrorFormat(Exception exception, string format, params object[] args)
    {
        // The Error, Fatal, Info and Warn overloads below repeat the Debug pattern: those with an
        // exception or a provider check the level first and format here, and plain ones defer to
        // NLog.
        if (IsErrorEnabled)
            _logger.Error(exception, string.Format(format, args));
    }

    public void ErrorFormat(IFormatProvider formatProvider, string format,  params object[] args)
    {
        if (IsErrorEnabled)
            _logger.Error(string.Format(formatProvider, format, args));
    }

    public void ErrorFormat(Exception exception, IFormatProvider formatProvider, string format,  params object[] args)
    {
        if (IsErrorEnabled)
            _logger.Error(exception, string.Format(formatProvider, format, args));
    }

    public void Fatal(string message)
    {
        _logger.Fatal(message);
    }

    public void Fatal(string message, Exception exception)
    {
        _logger.Fatal(exception, message);
    }

    public void FatalFormat(string format, params object[] args)
    {
        // Fatal output is passed through unformatted in the same way.
        _logger.Fatal(format, args);
    }

    public void FatalFormat(Exception exception, string format, params object[] args)
    {
        if (IsFatalEnabled)
            _logger.Fatal(exception, string.Format(format, args));
    }

    public void FatalFormat(IFormatProvider formatProvider, string format, params object[] args)
    {
        if (IsFatalEnabled)
            _logger.Fatal(string.Format(formatProvider, format, args));
    }

    public void FatalFormat(Exception exception, IFormatProvider formatProvider, string format,  params object[] args)
    {
        if (IsFatalEnabled)
            _logger.Fatal(exception, string.Format(formatProvider, format, args));
    }

    public void Info(string message)
    {
        _logger.Info(message);
    }

    public void Info(string message, Exception exception)
    {
        _logger.Info(exception, message);
    }

    public void InfoFormat(string format, params object[] args)
    {
        // Info format strings are passed through unformatted for NLog to build.
        _logger.Info(format, args);
    }

    public void InfoFormat(Exception exception, string format, params object[] args)
    {
        if (IsInfoEnabled)
            _logger.Info(exception, string.Format(format, args));
    }

    public void InfoFormat(IFormatProvider formatProvider, string format, params object[] args)
    {
        if (IsInfoEnabled)
            _logger.Info(string.Format(formatProvider, format, args));
    }

    public void InfoFormat(Exception exception, IFormatProvider formatProvider, string format,  params object[] args)
    {
        if (IsInfoEnabled)
            _logger.Info(exception, string.Format(formatProvider, format, args));
    }

    public void Warn(string message)
    {
        _logger.Warn(message);
    }

    public void Warn(string message, Exception exception)
    {
        _logger.Warn(exception, message);
    }

    public void WarnFormat(string format, params object[] args)
    {
        // Warn format strings are passed through unformatted for NLog to build.
        _logger.Warn(format, args);
    }

    public void WarnFormat(Exception exception, string format, params object[] args)
    {
        if (IsWarnEnabled)
            _logger.Warn(exception, string.Format(format, args));
    }

    public void WarnFormat(IFormatProvider formatProvider, string format,  params object[] args)
    {
        if (IsWarnEnabled)
            _logger.Warn(string.Format(formatProvider, format, args));
    }

    public void WarnFormat(Exception exception, IFormatProvider formatProvider, string format,  params object[] args)
    {
        if (IsWarnEnabled)
            _logger.Warn(exception, string.Format(formatProvider, format, args));
    }

    /// <summary>
    /// The guard runs IsLoggingEnabled first, so a disabled level returns before the switch, and an
    /// unmapped level is reported there and also returns.
    /// </summary>
    public void Log(LogLevel level, string message)
    {
        if (!IsLoggingEnabled(level))
            return;
                
        switch (level)
        {
            case LogLevel.Debug:
                _logger.Debug(message);
                break;

            case LogLevel.Error:
                _logger.Error(message);
                break;

            case LogLevel.Fatal:
                _logger.Fatal(message);
                break;

            case LogLevel.Info:
                _logger.Info(message);
                break;

            case LogLevel.Warning:
                _logger.Warn(message);
                break;

            case LogLevel.NoLogging:
                break;

            default:
                qwqhkm.gpnvzf(null, "LoggerLevel [" + level + "] cannot be correctly mapped.");
                break;
        }
    }

    /// <summary>
    /// Same dispatch as Log, with the exception placed first for NLog.
    /// </summary>
    public void Log(LogLevel level, string message, Exception exception)
    {
        if (!IsLoggingEnabled(level))
            return;
                
        switch (level)
        {
            case LogLevel.Debug:
                _logger.Debug(exception, message);
                break;

            case LogLevel.Error:
                _logger.Error(exception, message);
                break;

            case LogLevel.Fatal:
                _logger.Fatal(exception, message);
                break;

            case LogLevel.Info:
                _logger.Info(exception, message);
                break;

            case LogLevel.Warning:
                _logger.Warn(exception, message);
                break;

            case LogLevel.NoLogging:
                break;

            default:
                qwqhkm.gpnvzf(null, "LoggerLevel [" + level + "] cannot be correctly mapped.");
                break;
        }
    }

    /// <summary>
    /// After the guard, the format and args go unformatted to NLog's method for the chosen level.
    /// </summary>
    public void LogFormat(LogLevel level, string format, params object[] args)
    {
        if (!IsLoggingEnabled(level))
            return;
                
        switch (level)
        {
            case LogLevel.Debug:
                _logger.Debug(format, args);
                break;

            case LogLevel.Error:
                _logger.Error(format, args);
                break;

            case LogLevel.Fatal:
                _logger.Fatal(format, args);
                break;

            case LogLevel.Info:
                _logger.Info(format, args);
                break;

            case LogLevel.Warning:
                _logger.Warn(format, args);
                break;

            case LogLevel.NoLogging:
                break;

            default:
                qwqhkm.gpnvzf(null, "LoggerLevel [" + level + "] cannot be correctly mapped.");
                break;
        }
    }

    /// <summary>
    /// Formatting happens here with string.Format only after the level guard passes, since this
    /// NLog overload takes a finished message with the exception.
    /// </summary>
    public void LogFormat(LogLevel level, Exception exception, string format,  params object[] args)
    {
        if (!IsLoggingEnabled(level))
            return;
                
        switch (level)
        {
            case LogLevel.Debug:
                _logger.Debug(exception, string.Format(format, args));
                break;

            case LogLevel.Error:
                _logger.Error(exception, string.Format(format, args));
                break;

            case LogLevel.Fatal:
                _logger.Fatal(exception, string.Format(format, args));
                break;

            case LogLevel.Info:
                _logger.Info(exception, string.Format(format, args));
                break;

            case LogLevel.Warning:
                _logger.Warn(exception, string.Format(format, args));
                break;

            case LogLevel.NoLogging:
                break;

            default:
                qwqhkm.gpnvzf(null, "LoggerLevel [" + level + "] cannot be correctly mapped.");
                break;
        }
    }

    /// <summary>
    /// The provider is applied here, so NLog receives an already formatted message.
    /// </summary>
    public void LogFormat(LogLevel level, IFormatProvider formatProvider, string format,  params object[] args)
    {
        if (!IsLoggingEnabled(level))
            return;
                
        switch (level)
        {
            case LogLevel.Debug:
                _logger.Debug(string.Format(formatProvider, format, args));
                break;

            case LogLevel.Error:
                _logger.Error(string.Format(formatProvider, format, args));
                break;

            case LogLevel.Fatal:
                _logger.Fatal(string.Format(formatProvider, format, args));
                break;

            case LogLevel.Info:
                _logger.Info(string.Format(formatProvider, format, args));
                break;

            case LogLevel.Warning:
                _logger.Warn(string.Format(formatProvider, format, args));
                break;

            case LogLevel.NoLogging:
                break;

            default:
                qwqhkm.gpnvzf(null, "LoggerLevel [" + level + "] cannot be correctly mapped.");
                break;
        }
    }

    /// <summary>
    /// Combines both previous cases: guarded, formatted here with the given provider, and passed
    /// with the exception first.
    /// </summary>
    public void LogFormat(LogLevel level, Exception exception, IFormatProvider formatProvider, string format,  params object[] args)
    {
        if (!IsLoggingEnabled(level))
            return;
                
        switch (level)
        {
            case LogLevel.Debug:
                _logger.Debug(exception, string.Format(formatProvider, format, args));
                break;

            case LogLevel.Error:
                _logger.Error(exception, string.Format(formatProvider, format, args));
                break;

            case LogLevel.Fatal:
                _logger.Fatal(exception, string.Format(formatProvider, format, args));
                break;

            case LogLevel.Info:
                _logger.Info(exception, string.Format(formatProvider, format, args));
                break;

            case LogLevel.Warning:
                _logger.Warn(exception, string.Format(formatProvider, format, args));
                break;

            case LogLevel.NoLogging:
                break;

            default:
                qwqhkm.gpnvzf(null, "LoggerLevel [" + level + "] cannot be correctly mapped.");
                break;
        }
    }
    #endregion
    #endregion
    
    #region Private Members
    /// <summary>
    /// The NLog Logger
    /// </summary>
    private NLog.ILogger _logger;
    #endregion
}
