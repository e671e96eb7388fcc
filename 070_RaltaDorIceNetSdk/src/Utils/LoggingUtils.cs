using System.Text.RegularExpressions;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Loggers of the SDK, made by the core's configured logger factory (ice.net/logging).
    /// </summary>
    public static class LoggingUtils
    {
        public static ILogger GetLogger(string name)
        {
            return qwqhmi.semqkr(name);
        }

        /// <summary>
        /// Replaces each "#(Name)" with the value of the command-line option /Name:value (or -Name:,
        /// --Name:); a placeholder without such an option stays as it is.
        /// </summary>
        public static string ReplaceCmdlineParam(string text)
        {
            string[] args = System.Environment.GetCommandLineArgs();
            return Regex.Replace(text, @"#\((\w+)\)", m =>
            {
                for (int i = 1; i < args.Length; i++)
                {
                    foreach (string prefix in new[] { "/", "-", "--" })
                    {
                        string option = prefix + m.Groups[1].Value + ":";
                        if (args[i].Length > option.Length && args[i].StartsWith(option))
                        {
                            return args[i].Substring(option.Length);
                        }
                    }
                }
                return m.Value;
            });
        }
    }
}
