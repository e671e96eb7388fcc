/*
 * Lists, and with /delete destroys, file content records that the service reports as unreferenced
 * and older than a cut-off time. On each pass it reads the repository status to get a reference
 * time. It then requests up to 1000 unreferenced records with UUIDs after the last one processed
 * and older than the reference time minus Threshold hours, and prints each record's UUID and
 * change time. The loop ends on an empty chunk, followed by a summary count and the elapsed time.
 */
using System;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
    [Command("orphans", Description = "Detects unreferenced FileContent records in the database. This is not an inconsistency but might unneccessarily use up disk space.")]
    public class VaultOrphansCommand : ServiceCommandBase<VaultOrphansCommand.CommandLineArguments>
    {
        public class CommandLineArguments : CommandLineArgumentsBase
        {
            [Argument(ArgumentType.Required, LongName = "vaultname", ShortName = "v")]
            public string VaultName = "";

            /// <summary>
            /// Default 24 sets the cut-off 24 hours before the repository reference time; a value
            /// of 0 puts the cut-off at the reference time itself.
            /// </summary>
            [Argument(ArgumentType.Optional, LongName = "threshold", ShortName = "t", HelpText = "Time threshold in hours (h). Orphans should not be deleted below a defined age to avoid accidential deletion of data. Default is 24 h.")]
            public double Threshold = 24;

            [Argument(ArgumentType.Optional, LongName = "delete", ShortName = "d", HelpText = "Deletes the found unreferenced FileContent records if they are older than the specified threshold.")]
            public bool Delete = false;
        }

        #region Lifecycle ---------------------------------------------------------------

        public VaultOrphansCommand(string[] args) : base(args)
        { }

        #endregion

        #region Implementation ----------------------------------------------------------

        public override int Execute()
        {
            try
            {
                // Connect
                Connect();

                DateTime begin = DateTime.UtcNow;

                // Perform request
                int count = 0;
                // from is the paging position, starting empty; again is the stop flag set when no
                // records are returned.
                string from = "";
                bool again = false;
                while (!again)
                {
                    using (StudioService.AccessService())
                    {
                        // The reference time is read again on every pass, so during a long run the
                        // cut-off can move between chunks.
                        CallChecked(StudioService.Instance.RepositoryGetStatus(out _, out var threshold, out _, out _, out _));

                        // Fetch file content infos from vault.
                        var filter = new FileContentFilterInfo();

                        // Iteration parameters
                        filter.FilterUnreferenced = true;
                        filter.FilterUuidGreaterThan = true;
                        filter.UuidGreaterThan = from;

                        // Possible modifier
                        filter.FilterOlderThan = true;
                        // E.g. Threshold 24 gives OlderThan = reference time minus 24 hours; a
                        // negative threshold moves the cut-off after the reference time.
                        filter.OlderThan = threshold.AddHours(-1 * Arguments.Threshold);

                        CallChecked(StudioService.Instance.VaultGetFileContents(Arguments.VaultName, filter, 1000, out var infos));

                        if (infos.Count > 0)
                        {
                            // Process chunk.
                            foreach (FileContentInfo info in infos)
                            {
                                // Paging by UUID still works when records are deleted, because the
                                // next request starts after the last UUID seen, not at an offset.
                                from = info.Uuid;
                                Console.Write(info.Uuid + " -- " + info.ChangedOn);

                                if (Arguments.Delete)
                                {
                                    Console.Write("...deleting...");
                                    // Records are deleted one by one as they are listed; an
                                    // exception here ends the whole run through the catch below.
                                    CallChecked(StudioService.Instance.FileContentDestroy(info.Uuid));
                                    Console.Write("deleted.");
                                }

                                Console.WriteLine();
                                // The count includes every listed record, whether or not it was
                                // deleted.
                                count++;
                            }
                        }
                        else again = true;
                    }
                }

                // Print summary.
                Console.WriteLine();
                Console.WriteLine("Unreferenced: {0,8}", count);
                Console.WriteLine();
                Console.WriteLine("Elapsed time: {0:0.###} s", (DateTime.UtcNow - begin).TotalSeconds);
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
