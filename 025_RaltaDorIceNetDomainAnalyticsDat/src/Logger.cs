/*
 * Sends warehouse messages to two places: the console, where they are filtered and indented by a
 * verbosity level, and the shared "ic.dw" runtime logger, which receives every Info, Warn and
 * Error message whatever its level. All the helper methods funnel through the three-argument Log,
 * which does the filtering, the prefixing and the mapping to a runtime log level. The format
 * overloads run string.Format first. The Console variants write only to the console, with no
 * newline or prefix. ConsoleClearLine blanks the current console line so that text written with
 * Console can be overwritten.
 */
using System;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse
{
    public class Logger
    {
        static RaltaDor.IceNet.Core.Runtime.ILogger m_logger =
            RaltaDor.IceNet.Sdk.Utils.LoggingUtils.GetLogger("ic.dw");


        public static void Log(LogType logType, int level, string message)
        {
            // A message reaches the console only when its level is at most Config.VerboseLevel;
            // with the default 0, only level-0 messages appear and level-1 detail stays hidden.
            if (level <= Config.VerboseLevel)
            {
                if (logType == LogType.ConsoleOnly)
                {
                    System.Console.Write(message);
                }
                else
                {
                    // The indent marks depth: level 1 gets "> ", level 2 gets ">> " and 3 or more
                    // gets ">>> ". A negative level matches none of these tests, so nothing is
                    // printed for it.
                    if (level == 0) System.Console.WriteLine(message);
                    if (level == 1) System.Console.WriteLine("> " + message);
                    if (level == 2) System.Console.WriteLine(">> " + message);
                    if (level > 2) System.Console.WriteLine(">>> " + message);
                }
            }

            var logLevel = RaltaDor.IceNet.Core.Runtime.LogLevel.NoLogging;
            switch (logType)
            {
                case LogType.Info:
                    logLevel = RaltaDor.IceNet.Core.Runtime.LogLevel.Info;
                    break;
                case LogType.Warn:
                    logLevel = RaltaDor.IceNet.Core.Runtime.LogLevel.Warning;
                    break;
                case LogType.Error:
                    logLevel = RaltaDor.IceNet.Core.Runtime.LogLevel.Error;
                    break;
                case LogType.ConsoleOnly:
                default:
                    break;
            }

            // This call ignores the verbosity filter above, so a level-1 error still reaches the
            // runtime logger when the console shows nothing.
            if (logType != LogType.ConsoleOnly)
            {
                m_logger.Log(logLevel, message);
            }
        }

        /// <summary>
        /// string.Format parses the format even when args is empty, so a literal brace in a plain
        /// message makes this overload throw FormatException.
        /// </summary>
        public static void Log(LogType logType, int level, string format, params object[] args)
        {
            Log(logType, level, string.Format(format, args));
        }

        public static void Info(int level, string format, params object[] args)
        {
            Log(LogType.Info, level, format, args);
        }

        public static void Info(string format, params object[] args)
        {
            Log(LogType.Info, 0, format, args);
        }

        public static void Warn(string format, params object[] args)
        {
            Log(LogType.Warn, 0, format, args);
        }

        public static void Error(int level, string format, params object[] args)
        {
            Log(LogType.Error, level, format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Log(LogType.Error, 0, format, args);
        }

        public static void Console(int level, string format, params object[] args)
        {
            Log(LogType.ConsoleOnly, level, format, args);
        }

        /// <summary>
        /// The message is formatted here and passed on as finished text, so braces in the
        /// arguments are not parsed again.
        /// </summary>
        public static void Console(string format, params object[] args)
        {
            Log(LogType.ConsoleOnly, 0, string.Format(format, args));
        }

        public static void ConsoleClearLine()
        {
            // A carriage return, then spaces one short of the window width, then another carriage
            // return leave the cursor at the start of a blank line.
            System.Console.Write("\r" + new string(' ', System.Console.WindowWidth - 1) + "\r");
        }
    }
}
