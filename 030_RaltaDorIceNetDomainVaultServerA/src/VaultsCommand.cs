/*
 * Connects, fetches the vault list through the service and prints each vault's name and type,
 * followed by the number of vaults. Any exception is printed and the command returns -1.
 */
using System;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
    [Command("vaults", Description = "Lists all vaults.")]
    public class VaultsCommand : ServiceCommandBase<VaultsCommand.CommandLineArguments>
    {
        public class CommandLineArguments : CommandLineArgumentsBase
        {
        }

        #region Lifecycle ---------------------------------------------------------------

        public VaultsCommand(string[] args) : base(args)
        { }

        #endregion

        #region Implementation ----------------------------------------------------------

        public override int Execute()
        {
            // Assigned inside the using block by VaultGetList and only read after that call has
            // returned.
            VaultInfo[] vaults;
            try
            {
                Connect();

                using (StudioService.AccessService())
                    CallChecked(StudioService.Instance.VaultGetList(out vaults));

                foreach (VaultInfo vault in vaults)
                {
                    // The name is left-aligned in 40 characters and the type in 20; longer names
                    // shift the type column.
                    Console.WriteLine("{0,-40} {1,-20} ", vault.Name, vault.VaultType);
                }
                Console.WriteLine();
                // The total is the array length, so it matches the number of lines printed above.
                Console.WriteLine("Total: {0,8}", vaults.Length);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return -1;
            }

            return 0;
        }

        #endregion

    }
}
