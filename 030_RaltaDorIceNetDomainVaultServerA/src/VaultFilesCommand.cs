/*
 * Lists the file contents stored in one vault, optionally filtered by age, either on the console
 * or in a CSV file. After Connect, the age filters are anchored to the repository's last-change
 * time from RepositoryGetStatus rather than to the current clock. Results are fetched in pages of
 * up to 1000 entries keyed by UUID, each page in its own service scope, until an empty page
 * arrives. A count and the elapsed time are printed at the end, and the base class's NewLine and
 * Dot keep progress dots and messages on separate lines.
 */
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;
using System;
using System.Globalization;
using System.IO;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
    [Command("files", Description = "Lists vault files.")]
    public class VaultFilesCommand : ServiceCommandBase<VaultFilesCommand.CommandLineArguments>
    {
        public class CommandLineArguments : CommandLineArgumentsBase
        {
            [Argument(ArgumentType.Optional, LongName = "output", ShortName = "o", HelpText = "Path of output file.")]
            public string OutputPath = null;
            [Argument(ArgumentType.Optional, LongName = "progressindicator", ShortName = "pi", HelpText = "Show a progress indicator.")]
            public bool ProgressIndicator = false;
            [Argument(ArgumentType.Required, LongName = "vaultname", ShortName = "v")]
            public string VaultName = "";
            /// <summary>
            /// Values of zero or below, including the default -1, switch the age filter off.
            /// </summary>
            [Argument(ArgumentType.Optional, LongName = "minage", ShortName = "", HelpText = "Lists only files with a minimum age in hours (h).")]
            public double MinAge = -1;
            [Argument(ArgumentType.Optional, LongName = "maxage", ShortName = "", HelpText = "Lists only files with a maximum age in hours (h).")]
            public double MaxAge = -1;
        }

        public VaultFilesCommand(string[] args)
            : base(args)
        {
        }

        public override int Execute()
        {
            try
            {
                this.Connect();

                DateTime dtChanged = DateTimeUtils.MinValueUtc;
                // The repository status is queried only when an age filter is active; otherwise
                // dtChanged stays at its minimum value and is not used.
                if ((this.Arguments.MinAge > 0) || (this.Arguments.MaxAge > 0))
                {
                    using (var db = StudioService.AccessService())
                    {
                        this.CallChecked(StudioService.Instance.RepositoryGetStatus(out var mode, out dtChanged, out var dtPreparing, out var dtFreezing, out var dtDeleting));
                    }
                }

                // initialize temp vars for file item processing
                DateTime startedOn = DateTime.UtcNow;
                int total = 0;

                // A null writer is allowed in using and is simply not disposed; with no output
                // path the rows go to the console instead.
                using (var osw = (!string.IsNullOrEmpty(this.Arguments.OutputPath)
                        ? new CsvWriter(File.CreateText(this.Arguments.OutputPath))
                        : null))
                {
                    // Keyset paging: each request asks for UUIDs greater than the last one seen,
                    // so every request continues after the previous page.
                    string lastUuid = "";
                    bool finished = false;
                    while (!finished)
                    {
                        using (var db = StudioService.AccessService())
                        {
                            var fcfi = new FileContentFilterInfo();
                            fcfi.FilterUuidGreaterThan = true;
                            fcfi.UuidGreaterThan = lastUuid;
                            if (this.Arguments.MinAge > 0)
                            {
                                fcfi.FilterOlderThan = true;
                                // MinAge keeps files changed before the reference time minus
                                // MinAge hours; for example dtChanged 12:00 and minage 2 give
                                // OlderThan 10:00.
                                fcfi.OlderThan = dtChanged.AddHours(-1 * this.Arguments.MinAge);
                            }
                            if (this.Arguments.MaxAge > 0)
                            {
                                fcfi.FilterNewerThan = true;
                                // MaxAge keeps files changed after the reference time minus MaxAge
                                // hours; with maxage 24 and the same dtChanged, NewerThan is 12:00
                                // on the previous day.
                                fcfi.NewerThan = dtChanged.AddHours(-1 * this.Arguments.MaxAge);
                            }

                            this.CallChecked(StudioService.Instance.VaultGetFileContents(this.Arguments.VaultName, fcfi, 1000, out var fileContents));
                            // Only an empty page ends the loop, so a page shorter than 1000
                            // entries still triggers one more request.
                            if (fileContents.Count > 0)
                            {
                                foreach (var fileContentInfo in fileContents)
                                {
                                    lastUuid = fileContentInfo.Uuid;
                                    if (osw != null)
                                    {
                                        // The CSV size uses invariant culture, while the console
                                        // line below uses current-culture formatting.
                                        osw.WriteLine(fileContentInfo.Uuid
                                            , fileContentInfo.Hash
                                            , fileContentInfo.ChangedOn
                                            , fileContentInfo.Size.ToString(CultureInfo.InvariantCulture)
                                            );
                                    }
                                    else
                                    {
                                        Console.WriteLine(this.NewLine + fileContentInfo.Uuid + ","
                                            + fileContentInfo.Hash + ","
                                            + fileContentInfo.ChangedOn + ","
                                            + fileContentInfo.Size.ToString());
                                    }

                                    total++;
                                }
                            }
                            else
                            {
                                finished = true;
                            }
                        }
                        // One dot is printed per request, including the final empty one.
                        if (this.Arguments.ProgressIndicator)
                        {
                            Console.Write(this.Dot);
                        }
                    }
                }

                // The first NewLine read ends a pending line of dots, and later reads return an
                // empty string.
                Console.WriteLine(this.NewLine);

                Console.WriteLine(this.NewLine + "Total:   {0,8}", total);

                Console.WriteLine(this.NewLine);

                Console.WriteLine(this.NewLine + "Elapsed time: {0:0.###} s", ( DateTime.UtcNow - startedOn ).TotalSeconds);

            }
            catch (Exception ex)
            {
                Console.WriteLine(this.NewLine + ex.ToString());
                return -1;
            }

            return 0;
        }
    }
}
