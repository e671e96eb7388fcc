/*
 * Checks that each file content record of a vault has its file on disk under the vault root, and
 * reports missing files and, with /verifyhash, files whose content hash differs from the recorded
 * one. Records come either from a CSV file given with /filelist, read in a single pass, or from
 * the service in chunks of 1000 selected by UUID position and an optional age window. Each file is
 * expected at root/first two chars/first four chars/UUID. With /moverootfiles, a file lying
 * directly in the root is first moved there through EnsureDirectory. Missing and corrupt records
 * are printed with their usages, and a summary of counts and elapsed time ends the run.
 */
using System;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;
using System.IO;
using System.Collections.Generic;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using System.Linq;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
    [Command("inventory", Description = "Reports dangling file references (i.e. missing vault files).")]
    public class VaultInventoryCommand : ServiceCommandBase<VaultInventoryCommand.CommandLineArguments>
    {
        public class CommandLineArguments : CommandLineArgumentsBase
        {
            [Argument(ArgumentType.Required, LongName = "vaultname", ShortName = "v")]
            public string VaultName = "";

            [Argument(ArgumentType.Required, LongName = "vaultroot", ShortName = "r")]
            public string VaultRootPath = "";

            /// <summary>
            /// Column one holds the UUID and the optional column two the expected hash. Cells are
            /// trimmed, and rows whose first cell is empty are skipped.
            /// </summary>
            [Argument(ArgumentType.Optional, LongName = "filelist", ShortName = "fl", HelpText = "Verify only files with UUID and optional hash included in this list. Overwrites all other filters.")]
            public string? FileListPath;

            /// <summary>
            /// Both ages default to -1, and only values greater than zero turn a filter on, so zero
            /// also means no limit.
            /// </summary>
            [Argument(ArgumentType.Optional, LongName = "minage", ShortName = "", HelpText = "Verify only files with a minimum age in hours (h).")]
            public double MinAge = -1;

            [Argument(ArgumentType.Optional, LongName = "maxage", ShortName = "", HelpText = "Verify only files with a maximum age in hours (h).")]
            public double MaxAge = -1;

            [Argument(ArgumentType.Optional, LongName = "verifyhash", ShortName = "vh", HelpText = "Verify file content against hash value.")]
            public bool VerifyHash;

            [Argument(ArgumentType.Optional, LongName = "moverootfiles", ShortName = "mrf", HelpText = "Detects and moves files that are directly stored in the vault root directory (legacy vault directories).")]
            public bool MoveRootFiles;

            [Argument(ArgumentType.Optional, LongName = "orphans", ShortName = "or", HelpText = "Report and count missing and corrupt files for orphans, too.")]
            public bool ShowOrphans;

            [Argument(ArgumentType.Optional, LongName = "all", ShortName = "a", HelpText = "Report files that are ok, too.")]
            public bool ShowAll;

            [Argument(ArgumentType.Optional, LongName = "progressindicator", ShortName = "pi", HelpText = "Show a progress indicator.")]
            public bool ProgressIndicator;
        }


        #region Lifecycle ---------------------------------------------------------------

        public VaultInventoryCommand(string[] args) : base(args)
        { }

        #endregion

        #region Implementation ----------------------------------------------------------

        /// <summary>
        /// None means no file was found at the expected path and no legacy file was moved there.
        /// Corrupt is only set for a found file whose hash differs.
        /// </summary>
        private enum Status
        {
            None,
            Found,
            Corrupt
        }


        public override int Execute()
        {
            try
            {
                // Connect
                Connect();

                // The reference time comes from the repository status and is queried only when an
                // age filter is active; otherwise it stays at MinValueUtc and is never used.
                DateTime threshold = DateTimeUtils.MinValueUtc;
                if (Arguments.MinAge > 0 || Arguments.MaxAge > 0)
                    using (StudioService.AccessService())
                        CallChecked(StudioService.Instance.RepositoryGetStatus(out _, out threshold, out _, out _, out _));

                DateTime begin = DateTime.UtcNow;


                // Iterate through all database file contents.
                // The data is requested from the database in chunks.
                int found = 0;
                // These counters only include reported records: an unreferenced missing or corrupt
                // record counts only with /orphans.
                int corrupt = 0;
                int missing = 0;
                string from = "";
                // again is the stop flag; it is set after the file list has been read, or when the
                // service returns an empty chunk.
                bool again = false;
                while (!again)
                {
                    // Read information in chunks.
                    using (StudioService.AccessService())
                    {
                        // A new list is created on every pass, so records from an earlier chunk
                        // are never processed twice.
                        var infos = new List<FileContentInfo>();

                        // In file-list mode the whole list is read at once and again is set right
                        // after, so the loop body runs exactly once and the age filters and UUID
                        // paging are not applied.
                        if (!String.IsNullOrEmpty(Arguments.FileListPath))
                        {
                            using (var reader = new CsvReader(File.OpenText(Arguments.FileListPath)))
                            {
                                reader.TrimCells = true;
                                foreach (var row in reader)
                                {
                                    if (row.Count > 0 && !string.IsNullOrEmpty(row[0]))
                                    {
                                        var info = new FileContentInfo();
                                        info.Uuid = row[0];

                                        // Without a second column, Hash keeps its default, and the
                                        // hash check below skips that record.
                                        if (row.Count > 1 && !string.IsNullOrEmpty(row[1]))
                                            info.Hash = row[1];

                                        infos.Add(info);
                                    }
                                }
                            }
                            again = true;
                        }
                        else
                        {
                            // Fetch file content infos from vault.
                            var filter = new FileContentFilterInfo();

                            // Iteration parameters
                            filter.FilterUuidGreaterThan = true;
                            // Paging position: each request asks for UUIDs after the last one
                            // processed in the previous chunk.
                            filter.UuidGreaterThan = from;

                            // Possible modifier
                            if (Arguments.MinAge > 0)
                            {
                                filter.FilterOlderThan = true;
                                // The cut-off is the reference time minus MinAge hours; e.g.
                                // MinAge 48 gives a cut-off 48 hours before the repository
                                // reference time, and MaxAge 72 below gives one 72 hours before
                                // it.
                                filter.OlderThan = threshold.AddHours(-1 * Arguments.MinAge);
                            }
                            if (Arguments.MaxAge > 0)
                            {
                                filter.FilterNewerThan = true;
                                filter.NewerThan = threshold.AddHours(-1 * Arguments.MaxAge);
                            }

                            CallChecked(StudioService.Instance.VaultGetFileContents(Arguments.VaultName, filter, 1000, out infos));
                            // An empty chunk stops the loop; the foreach below then has nothing to
                            // process.
                            if (infos.Count == 0)
                                again = true;
                        }

                        // Process chunk.
                        foreach (FileContentInfo info in infos)
                        {
                            from = info.Uuid;
                            // E.g. UUID "abcd12" gives root/ab/abcd/abcd12. A UUID shorter than
                            // four characters makes Substring throw and ends the run through the
                            // outer catch.
                            string fn = PathUtils.Combine(new[] { Arguments.VaultRootPath, from.Substring(0, 2), from.Substring(0, 4), from });

                            Status status = Status.None;

                            // Verify whether file exists.
                            if (File.Exists(fn))
                                status = Status.Found;

                            // Move legacy file.
                            else if (Arguments.MoveRootFiles)
                            {
                                // Legacy location: the file stored directly in the vault root
                                // under its UUID.
                                var legacy = PathUtils.Combine(new[] { Arguments.VaultRootPath, from });
                                if (File.Exists(legacy))
                                {
                                    // EnsureDirectory creates the two directory levels if needed
                                    // and returns the target path; File.Move then puts the file in
                                    // the hierarchical layout.
                                    var target = EnsureDirectory(Arguments.VaultRootPath, from);
                                    File.Move(legacy, target);
                                    Console.WriteLine(NewLine + from + " -- Moved legacy file.");
                                    status = Status.Found;
                                }
                            }

                            // Verify hash
                            if (Arguments.VerifyHash && (status == Status.Found) && !String.IsNullOrEmpty(info.Hash) && (FileUtils.CalculateHash(fn) != info.Hash))
                                status = Status.Corrupt;

                            // indicate status
                            if (status == Status.Found)
                            {
                                if (Arguments.ShowAll)
                                    Console.WriteLine(NewLine + from + " -- Ok.");
                                // Found files are counted whether or not /all prints them.
                                found++;
                            }
                            else
                            {
                                // Query vault for further usage information for reporting.
                                CallChecked(StudioService.Instance.FileContentGetUsagesByUuid(from, out var usages));

                                // Only report missing or corrupt files with references, or all of them if requested with "/orphans".
                                if (usages.Any() || Arguments.ShowOrphans)
                                {
                                    // Print file header and increment appropriate counter
                                    if (status == Status.None)
                                    {
                                        Console.WriteLine(NewLine + from + " -- File missing.");
                                        // Missing is incremented only inside the usage check, so
                                        // unreferenced missing files are neither printed nor
                                        // counted without /orphans.
                                        missing++;
                                    }
                                    else if (status == Status.Corrupt)
                                    {
                                        Console.WriteLine(NewLine + from + " -- Different hash value. File content possibly corrupt.");
                                        corrupt++;
                                    }

                                    // List all uses.
                                    foreach (var usage in usages)
                                    {
                                        // One line per usage, giving the referencing object's
                                        // type, ID and name plus the version number and file name.
                                        Console.WriteLine(NewLine + $"    Usage: {usage.File.ObjTypeName} [ID={usage.File.Id}] {usage.File.Name}, Version: {usage.Version.Version}, Filename: {usage.Version.FileName}");
                                    }
                                    if (!usages.Any())
                                    {
                                        // Marks records reported only because /orphans was given.
                                        Console.WriteLine(NewLine + "    <Unreferenced>");
                                    }
                                }
                            }
                        }
                    }

                    // One dot per pass of the loop, i.e. per chunk; in file-list mode exactly one
                    // dot is written.
                    if (Arguments.ProgressIndicator)
                        Console.Write(Dot);
                }

                // Print summary.
                Console.WriteLine(NewLine);
                Console.WriteLine(NewLine + "Ok:      {0,8}", found);
                Console.WriteLine(NewLine + "Missing: {0,8}", missing);
                // The corrupt count is printed only with /verifyhash, because it can only be
                // non-zero then.
                if (Arguments.VerifyHash)
                    Console.WriteLine(NewLine + "Corrupt: {0,8}", corrupt);
                // The total is the sum of the reported counts, so it can be lower than the number
                // of records checked when unreferenced problems are not reported.
                Console.WriteLine(NewLine + "Total:   {0,8}", missing + found + corrupt);
                Console.WriteLine(NewLine);
                // Elapsed time is measured from begin, which is taken after the repository status
                // query.
                Console.WriteLine(NewLine + "Elapsed time: {0:0.###} s", (DateTime.UtcNow - begin).TotalSeconds);
            }
            catch (Exception ex)
            {
                // The exception text is printed and the summary is skipped.
                Console.WriteLine(NewLine + ex.ToString());
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Builds level1 = root/ab and level2 = root/ab/abcd for a storage ID "abcd12", creates
        /// each directory that is absent, and returns root/ab/abcd/abcd12 without creating the file
        /// itself. IDs shorter than four characters make Substring throw.
        /// </summary>
        internal string EnsureDirectory(string vaultRootPath, string storageId)
        {
            string level1 = Path.Combine(vaultRootPath, storageId.Substring(0, 2));
            string level2 = Path.Combine(level1, storageId.Substring(0, 4));

            if (!Directory.Exists(level1))
            {
                Directory.CreateDirectory(level1);
            }

            if (!Directory.Exists(level2))
            {
                Directory.CreateDirectory(level2);
            }

            return Path.Combine(level2, storageId);
        }


        #endregion
    }

}
