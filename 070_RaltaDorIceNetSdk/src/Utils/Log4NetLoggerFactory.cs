/*
 * Lets IceNet log through log4net. The factory returns a log4netAdapter for each requested logger
 * name. FileAppender lets the LoggingConfig section override an appender's log file by appender
 * name, then expands special-folder placeholders and environment variables in the path.
 */
using System;

using log4net;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Sdk.Utils
{
    public class Log4NetLoggerFactory : ILoggerFactory
    {
        public Log4NetLoggerFactory()
        { }

        public ILogger CreateLogger(string name)
        {
            // A new adapter is created on every call, even when the same name is requested again.
            return new log4netAdapter(name);
        }
    }

    /// <summary>
    /// IceNet wrapper around log4net file appender: 
    /// support for the log4net File value using placeholders defined within LoggingConfig configuration section
    /// </summary>
    public class FileAppender : log4net.Appender.FileAppender
    {
        public FileAppender()
        {}

        /// <summary>
        /// The getter returns the fully expanded path stored by the setter, not the raw configured
        /// value.
        /// </summary>
        public override string File
        {
            get
            {
                return base.File;
            }
            set
            {
                var strValue = value;
                string strOverriden;
                // The override is looked up by the appender's Name as it stands when File is set,
                // and it replaces the configured value whole.
                if (LoggingConfig.Settings.AppenderFiles.TryGetValue(this.Name, out strOverriden))
                {
                    strValue = strOverriden;
                }
                // Special folders are expanded first, then environment variables; a value such as
                // %TEMP%\app.log becomes the full temporary folder path.
                strValue = PathUtils.ExpandSpecialFolders(strValue);
                strValue = System.Environment.ExpandEnvironmentVariables(strValue);
                
                base.File = strValue;
            }
        }
    }
}
