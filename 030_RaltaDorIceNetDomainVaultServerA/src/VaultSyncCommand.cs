/*
 * Checks every file content record of a vault against a local vault directory and tries to pull a
 * copy of each missing file that is still in use. Execute reads the inventory in batches, each
 * request continuing from the last UUID of the previous batch, and stops when a batch comes back
 * empty. Present files are counted as found. Missing files with usages are fetched over HTTP
 * through a signed read URL, and missing files without usages are counted as unreferenced. A
 * summary of the four counters is printed at the end, and the exit code is 0, or -1 on any error
 * outside the per-file handling.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
    using System;
    using System.IO;
    using System.Net;
    using System.Collections.Generic;
    using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
    using RaltaDor.IceNet.Sdk.Utils.CommandLine;
    using RaltaDor.IceNet.Sdk.Utils;

    /// <summary>
    /// Synchronizes a vault location by pulling copies of replicated files.
    /// </summary>
    [Command("sync",
        Description = "Synchronizes distributed vault location by pulling copies of replicated files.")]
    public class VaultSyncCommand :
        ServiceCommandBase<VaultSyncCommand.CommandLineArguments>
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of this class.
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        public VaultSyncCommand(string[] args) : base(args)
        {
        }

        #endregion

        /// <inheritdoc cref="Command.Execute" />
        public override int Execute()
        {
            // Any exception not caught per file ends the whole command here with -1, and the
            // summary is not printed.
            try
            {
                this.Connect();

                // The key file is read once and reused for every URL built below, so a missing or
                // unreadable key file fails before any inventory is fetched.
                var rsaKey = File.ReadAllText(this.Arguments.RsaKeyFile);

                var numFound = 0;
                var numUnref = 0;
                var numPulled = 0;
                var numFail = 0;

                // An empty start value is passed for the first request; later requests get the
                // last UUID already handled, so records are not fetched twice.
                string fromUuid = "";
                var finished = false;
                while (!finished)
                {
                    // The service access scope is opened per batch and also covers the HTTP
                    // downloads of that batch.
                    using (StudioService.AccessService())
                    {
                        List<FileContentInfo> contents;
                        // A batch of 1000 records is requested; an empty list is the only
                        // condition that ends the loop.
                        CallChecked(StudioService.Instance.VaultGetFileContentInventory2(this.Arguments.VaultName, fromUuid, false, 1000, out contents));

                        if (contents.Count > 0)
                        {
                            foreach (var content in contents)
                            {
                                // Files are stored two directory levels deep by UUID prefix, for
                                // example UUID 3fa85f64 maps to root/3f/3fa8/3fa85f64. A UUID
                                // shorter than four characters makes Substring throw, which aborts
                                // the whole command.
                                fromUuid = content.Uuid;

                                //Is the file in the vault?
                                var path = PathUtils.Combine(
                                    this.Arguments.VaultRootPath,
                                    fromUuid.Substring(0, 2),
                                    fromUuid.Substring(0, 4),
                                    fromUuid);

                                if (File.Exists(path))
                                {
                                    //Found.
                                    if (this.Arguments.ShowAll)
                                        Console.WriteLine(fromUuid + " -- Found.");

                                    ++numFound;
                                }
                                else
                                {
                                    //It isn't => try to get a copy.
                                    FileContentUsageInfo[] usages;
                                    // This result is not passed to CallChecked, so a failed lookup
                                    // is not an error and the file is counted as unreferenced
                                    // below.
                                    var result = StudioService.Instance.FileContentGetUsagesByUuid(fromUuid, out usages);
                                    if (result.Success && usages.Length > 0)
                                    {
                                        var fileOk = false;
                                        try
                                        {
                                            // A new protocol object is built for each missing
                                            // file; the vault URL is given for both URL arguments.
                                            var protocol = new IceNetVaultProtocol(null, this.Arguments.VaultName, this.Arguments.VaultUrl, this.Arguments.VaultUrl, this.Arguments.AuthorizationMethod, rsaKey, 1024 * 1024);
                                            // The signed read URL expires 60 minutes after it is
                                            // built.
                                            var url = protocol.BuildUrl(fromUuid, "read", DateTime.UtcNow + TimeSpan.FromMinutes(60));

                                            Console.WriteLine("URL: " + url);

                                            var requet = WebRequest.Create(url) as HttpWebRequest;
                                            requet.Method = "GET";

                                            // GetResponse throws for HTTP error statuses, which
                                            // lands in the catch below and counts as a failure.
                                            using (var response = requet.GetResponse() as HttpWebResponse)
                                            {
                                                // A success status alone is not enough; the vault
                                                // must also report ok in its own header.
                                                if (response.Headers["ice_status"] != "ok")
                                                    throw new ApplicationException("HTTP response header [ice_status] was not ok.");

                                                using (var stream = response.GetResponseStream())
                                                {
                                                    // The body is read to the end in 1 MiB chunks and
                                                    // discarded; nothing is written to the local vault
                                                    // directory here. The file counts as replicated only
                                                    // if the full read finishes without an exception.
                                                    var buffer = new byte[1024*1024];
                                                    while (stream.Read(buffer, 0, buffer.Length) > 0)
                                                    {
                                                    }
                                                }
                                            }

                                            fileOk = true;
                                        }
                                        catch (Exception ex)
                                        {
                                            Console.WriteLine(fromUuid + " -- Failed: " + ex.Message);
                                            ++numFail;
                                        }

                                        // Exactly one of numFail and numPulled is incremented per
                                        // attempted download, because fileOk is set only after
                                        // every step succeeded.
                                        if (fileOk)
                                        {
                                            Console.WriteLine(fromUuid + " -- Replicated.");
                                            ++numPulled;
                                        }
                                    }
                                    else
                                    {
                                        if (this.Arguments.ShowAll)
                                            Console.WriteLine(fromUuid + " -- Unreferenced.");

                                        ++numUnref;
                                    }
                                }
                            }

                            continue;
                        }
                        else
                        {
                            //Finished, nothing more to check.
                            finished = true;
                        }
                    }
                }

                Console.WriteLine();
                Console.WriteLine("Found:        {0,8}", numFound);
                Console.WriteLine("Unreferenced: {0,8}", numUnref);
                Console.WriteLine("Replicated:   {0,8}", numPulled);
                Console.WriteLine("Failed:       {0,8}", numFail);
                // Each inventory record increments exactly one of the four counters, so this total
                // equals the number of records checked.
                Console.WriteLine("Total:        {0,8}", (numFound + numPulled + numUnref + numFail));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Class containing command line arguments.
        /// </summary>
        public class CommandLineArguments :
            ServiceCommandBase<VaultSyncCommand.CommandLineArguments>.CommandLineArgumentsBase
        {
            /// <summary>
            /// Gets or sets authorization method.
            /// </summary>
            /// <remarks>Optional argument. Deafult is RSA.</remarks>
            [Argument(ArgumentType.AtMostOnce,
                LongName = "authorizationmethod", ShortName = "am",
                HelpText = "Authorization method. Defaults to RSA.")]
            public IceNetVaultAuthorizationMethod AuthorizationMethod = IceNetVaultAuthorizationMethod.Rsa;

            /// <summary>
            /// Gets or sets name of the vault.
            /// </summary>
            /// <remarks>Mandatory argument.</remarks>
            [Argument(ArgumentType.Required,
                LongName = "vaultname", ShortName = "v")]
            public string VaultName = "";

            /// <summary>
            /// Gets or sets path to the vault directory.
            /// </summary>
            /// <remarks>Mandatory argument.</remarks>
            [Argument(ArgumentType.Required,
                LongName = "vaultroot", ShortName = "r")]
            public string VaultRootPath = "";

            /// <summary>
            /// Gets or sets URL of the vault.
            /// </summary>
            /// <remarks>Mandatory argument.</remarks>
            [Argument(ArgumentType.Required,
                LongName = "vaulturl", ShortName = "url")]
            public string VaultUrl = "";

            /// <summary>
            /// Gets or sets path to the file with the private RSA application server key.
            /// </summary>
            [Argument(ArgumentType.Required,
                LongName = "rsakeyfile", ShortName = "key",
                HelpText = "Private RSA application server key.")]
            public string RsaKeyFile = "";

            /// <summary>
            /// Gets or sets whether or not to report files checked ok, too.
            /// </summary>
            [Argument(ArgumentType.AtMostOnce,
                LongName = "all", ShortName = "a",
                HelpText = "Report files that are ok, too.")]
            public bool ShowAll;
        }
    }
}
