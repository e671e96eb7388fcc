/*
 * Writes the value of a named command-line option into NLog output under the layout name
 * "cmdline". It accepts the /name:, -name: and --name: forms and writes "default" when no argument
 * matches.
 */
using System.Text;
using NLog;
using NLog.Config;
using NLog.LayoutRenderers;

namespace RaltaDor.IceNet.Sdk.Utils
{
    [LayoutRenderer("cmdline")]
    [ThreadAgnostic]
    public class NLogCmdLineArgLayoutRenderer : LayoutRenderer
    {
        [NLog.Config.DefaultParameter]
        [RequiredParameter]
        public string Argument { get; set; }

        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            string CommandLineArgument()
            {
                string[] args = System.Environment.GetCommandLineArgs();

                string[] prefixes = new[] { $"/{Argument}:", $"-{Argument}:", $"--{Argument}:" };

                // Starts at 1 because GetCommandLineArgs puts the program path at index 0.
                for (int i = 1; i < args.Length; i++)
                {
                    foreach (string prefix in prefixes)
                    {
                        // The strict length check skips options with an empty value, so "-env:"
                        // alone is ignored. The first match wins: with Argument "env",
                        // "--env:prod" yields "prod".
                        if (args[i].Length > prefix.Length && args[i].StartsWith(prefix))
                        {
                            return args[i].Substring(prefix.Length);
                        }
                    }
                }

                return "default";
            }

            builder.Append(CommandLineArgument());
        }
    }
}
