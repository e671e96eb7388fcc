/*
 * Defines the vault subject with a list command that fetches all vaults from the batch hub service
 * and prints one pipe-separated line per vault. The WriteLine helper sends debug messages only to
 * the log, and other messages to both the log and the console.
 */
using System;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.BatchHub.Service.Interface;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    /// <summary>
    /// Operations on vaults.
    /// </summary>
    [Subject("vault", Description = "Operations on vaults.")]
    public class VaultSubject
    {
        internal static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt.cm");

        internal static void WriteLine( string message, bool debug = false)
        {
            if (debug)
            {
                s_pLog.Debug(message);
            }
            else
            {
                s_pLog.Info(message);
                Console.WriteLine(message);
            }
        }

        /// <summary>
        /// List all vaults.
        /// </summary>
        [Command("list", Description = "Lists all vaults.")]
        public class ListCommand : ServiceCommandBase<ListCommand.CommandLineArguments>
        {
            public ListCommand(string[] args)
                : base(args)
            {
            }

            protected override int DoExecute()
            {
                using (var bh = BatchHub.AccessService())
                {
                    // A failed call throws through CheckResult before the loop, so nothing is
                    // printed and Execute returns -1.
                    bh.Service.BatchHubGetVaults(out BatchHubVaultInfo[] vaults).CheckResult();

                    foreach (var v in vaults)
                    {
                        // Prints name, display name, description, vault type, HTTP or -/- for HTTP
                        // support, and maximum request size with digit grouping. For example,
                        // 1048576 prints as 1,048,576 under a culture that groups digits with
                        // commas.
                        Console.WriteLine(v.Name + "|"+
                                          v.DisplayName + "|"+
                                          v.Description + "|"+
                                          v.VaultType.ToString() + "|"+
                                          (v.IsHttpSupported ? "HTTP" : "-/-") + "|"+
                                          v.MaxRequestSize.ToString("#,0"));
                    }
                }

                return 0;
            }

            // Defines the command line arguments.
            public class CommandLineArguments : ServiceCommandLineArgumentsBase
            {
            }
        }
    }
}
