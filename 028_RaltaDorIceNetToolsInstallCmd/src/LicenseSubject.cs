using System;
using System.IO;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    /// <summary>
    /// The subject of commands that manage licensing.
    /// </summary>
    [Subject("license", Description = "License management.")]
    public class LicenseSubject
    {
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.to.in");

        /// <summary>
        /// Defines a command that generates the server ID and writes it to a file.
        /// </summary>
        [Command("genserverid", Description = "Generates the server ID and writes it to a file.")]
        public class GenerateServerIdCommand : InstallCommandBase<GenerateServerIdCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the GenerateServerIdCommand's class.
            /// </summary>
            public GenerateServerIdCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                string sServerKey = SecurityUtils.GetLicenseServerKey();
                string sOutput = "";
                // The key is split into lines of at most 30 characters, each ending in CRLF; a
                // 70-character key gives lines of 30, 30 and 10. An empty key writes an empty
                // file.
                while (sServerKey != "")
                {
                    sOutput += sServerKey.Substring(0, Math.Min(30, sServerKey.Length)) + "\r\n";
                    sServerKey = sServerKey.Remove(0, Math.Min(30, sServerKey.Length));
                }
                // Any existing file at the output path is overwritten.
                File.WriteAllText(Arguments.Output, sOutput);

                return 0;
            }

            /// <summary>
            /// Defines the command line arguments.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                // Defines the argument setting the Output property
                [Argument(ArgumentType.Required, LongName = "output", ShortName = "o",
                    HelpText = "The file to write the server ID to.")]
                public string Output;
            }
        }
    }
}
