/*
 * Fills in missing content hash values for one vault. It connects and finds the vault by name in
 * the service's vault list. It then pages through the vault's file content inventory in chunks of
 * 1000, passing the last UUID seen as the starting point of the next request, until an empty chunk
 * comes back. For each record without a hash, it gets size and hash either from content read
 * through the service (database vaults) or from the file under the vault root (other vault types),
 * and writes both back. Any exception ends the run with exit code -1.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using System.Linq;
using System.IO;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
    [Command("hash", Description = "Adds missing hash values to the database.")]
    public class VaultHashCommand : ServiceCommandBase<VaultHashCommand.CommandLineArguments>
    {
        public class CommandLineArguments : CommandLineArgumentsBase
        {
            [Argument(ArgumentType.Required, LongName = "vaultname", ShortName = "v")]
            public string VaultName = "";

            /// <summary>
            /// Optional for the parser, but Execute refuses to run without it for any vault whose
            /// type is not DatabaseVault.
            /// </summary>
            [Argument(ArgumentType.Optional, LongName = "vaultroot", ShortName = "r")]
            public string VaultRootPath = "";
        }

        #region Lifecycle ---------------------------------------------------------------

        public VaultHashCommand(string[] args) : base(args)
        { }

        #endregion

        #region Implementation ----------------------------------------------------------

        public override int Execute()
        {
            try
            {
                Connect();

                VaultInfo vault;
                using (StudioService.AccessService())
                {
                    VaultInfo[] vaults;
                    CallChecked(StudioService.Instance.VaultGetList(out vaults));
                    // The match uses ==, so it is exact and case-sensitive; if two vaults share a
                    // name, the first in the list is used.
                    vault = vaults.FirstOrDefault(v => v.Name == Arguments.VaultName);
                    if (vault == null)
                        throw new ApplicationException($"Vault [Name={Arguments.VaultName}] not found.");
                }

                // This check runs before any paging, so a missing root path stops the command
                // before any record is touched.
                if (vault.VaultType != VaultType.DatabaseVault && String.IsNullOrEmpty(Arguments.VaultRootPath))
                {
                    Console.WriteLine("Missing required argument '/vaultroot' for non-database vaults.");
                    return -1;
                }

                // An empty from requests the inventory from its start. again is the stop flag: it
                // becomes true once a request returns no records.
                string from = "";
                bool again = false;
                while (!again)
                {
                    using (StudioService.AccessService())
                    {
                        List<FileContentInfo> infos;
                        CallChecked(StudioService.Instance.VaultGetFileContentInventory2(Arguments.VaultName, from, false, 1000, out infos));
                        if (infos.Count > 0)
                        {
                            foreach (FileContentInfo info in infos)
                            {
                                // from advances for every record, hashed or not, so the next
                                // request continues after the last record of this chunk.
                                from = info.Uuid;

                                if (String.IsNullOrEmpty(info.Hash))
                                {
                                    Console.WriteLine(from + " -- Hash missing.");

                                    if (vault.VaultType == VaultType.DatabaseVault)
                                    {
                                        byte[] buffer;
                                        // The result is checked here rather than through
                                        // CallChecked, so a failed read is printed and the loop
                                        // goes on with the next record.
                                        var result = StudioService.Instance.FileContentReadContentByUuid(from, out buffer);
                                        if (result.Success)
                                        {
                                            string hash = FileUtils.CalculateHash(buffer);
                                            // The stored size is the byte length of the content
                                            // actually read.
                                            CallChecked(StudioService.Instance.FileContentUpdateByUuid(from, buffer.Length, hash));
                                            Console.WriteLine($"    Size: {buffer.Length} Hash: {hash}");
                                        }
                                        else
                                        {
                                            Console.WriteLine("    !!>> " + result.ErrorMessage);
                                        }
                                    }
                                    else
                                    {
                                        // Storage layout is root/first two chars/first four
                                        // chars/UUID, e.g. UUID "abcd12" maps to
                                        // root/ab/abcd/abcd12. A UUID shorter than four characters
                                        // makes Substring throw, which the outer catch turns into
                                        // -1.
                                        string fileToDelete = PathUtils.Combine(new[] { Arguments.VaultRootPath, from.Substring(0, 2), from.Substring(0, 4), from });
                                        if (File.Exists(fileToDelete))
                                        {
                                            long size = new FileInfo(fileToDelete).Length;
                                            string hash = FileUtils.CalculateHash(fileToDelete);
                                            CallChecked(StudioService.Instance.FileContentUpdateByUuid(from, size, hash));
                                            Console.WriteLine($"    Size: {size} Hash: {hash}");
                                        }
                                        else
                                        {
                                            // The record keeps its empty hash, so a later run
                                            // lists it again.
                                            Console.WriteLine("    !!>> File missing.");
                                        }
                                    }
                                }
                            }
                        }
                        else
                            again = true;
                    }

                }

            }
            catch (Exception ex)
            {
                // The whole exception text, including stack trace, goes to the console, and no
                // further chunks are processed.
                Console.WriteLine(ex.ToString());
                return -1;
            }

            return 0;
        }

        #endregion
    }
}
