using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.Subscription.Notify {
    /// <summary>
    ///  The base input parameters class used by the command
    ///  line parser to transfer the data from the command line.
    /// </summary>
    public abstract class NotificationCommandLineArgumentsBase {
        /// <summary>
        ///  Show help.
        /// </summary>
        [Argument( ArgumentType.AtMostOnce, LongName = "help", ShortName = "h" )]
        public bool Help = false;

        /// <summary>
        /// The flag that Execute checks before printing stack traces.
        /// </summary>
        [Argument(ArgumentType.AtMostOnce, LongName = "verbose", ShortName = "v", HelpText ="Verbose output. Defaults to false.")]
        public bool Verbose = false;

        /// <summary>
        /// Main checks for "/nologo" or "-nologo" in the raw arguments itself, before any parsing,
        /// so this field only documents the option.
        /// </summary>
        [Argument(ArgumentType.AtMostOnce, LongName = "nologo", HelpText ="Skip displaying the program and version info.")]
        public bool Nologo = false;

        protected NotificationCommandLineArgumentsBase() {
        }
    }
}
