namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
    using RaltaDor.IceNet.Sdk.Utils.CommandLine;

    /// <summary>
    /// Cleans vault directory from unreferenced files. Moves unreferenced files to alternative location.
    /// </summary>
    [Command("tidy",
        Description = "Cleans vault directory from unreferenced files. Moves unreferenced files to alternative location.")]
    public class VaultTidyCommand :
        ServiceCommandBase<VaultTidyCommand.CommandLineArguments>
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of this class.
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        public VaultTidyCommand(string[] args) : base(args)
        {
        }

        #endregion

        /// <inheritdoc cref="Command.Execute" />
        public override int Execute()
        {
            try
            {
                // Moving needs a target, so force without moveroot is refused before connecting
                // and before any file is touched.
                if (this.Arguments.Force && string.IsNullOrEmpty(this.Arguments.MoveRootPath))
                {
                    Console.WriteLine("Arguments error: if /force option is set, /moveroot must be provided.");
                    Console.WriteLine();
                    Console.WriteLine("Arguments:");
                    Console.WriteLine();
                    Console.WriteLine(Sdk.Utils.CommandLine.Parser.ArgumentsUsage(typeof(CommandLineArguments)));
                    return -1;
                }

                this.Connect();

                var started = DateTime.UtcNow;
                var numOk = 0;
                var numMismatch = 0;
                var numUnref = 0;
                long unrefTotalSize = 0;

                var vaultRootDirectory = new DirectoryInfo(this.Arguments.VaultRootPath);
                // Directory order is made deterministic: both levels are sorted with the same
                // ordinal, case-insensitive comparison used for the matching below.
                var vaultSubdirs = this.GetSubdirectoriesEmptyOnFailure(vaultRootDirectory);
                Array.Sort(vaultSubdirs, delegate (DirectoryInfo x, DirectoryInfo y) { return String.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase); });
                foreach (var topUuidSubdir in vaultSubdirs)
                {
                    var bottonUuidSubdirs = this.GetSubdirectoriesEmptyOnFailure(topUuidSubdir);
                    Array.Sort(bottonUuidSubdirs, delegate (DirectoryInfo x, DirectoryInfo y) { return String.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase); });
                    foreach (var bottonUuidSubdir in bottonUuidSubdirs)
                    {
                        // One service access scope covers each bottom-level directory, so the
                        // database query and the merge for that directory run inside it.
                        using (StudioService.AccessService())
                        {
                            //Get vault files that match the partial UUID of subdir.
                            FileContentFilterInfo contentInfoFilter = new FileContentFilterInfo();
                            // Only records whose UUID starts with this directory's name are
                            // fetched, so every database UUID that can sit in this directory is
                            // included.
                            contentInfoFilter.FilterUuidUuidStartsWith = true;
                            contentInfoFilter.UuidStartsWith = bottonUuidSubdir.Name;
                            List<FileContentInfo> contentInfos;
                            // An empty vault name is passed, so records from every vault come
                            // back; this is what lets vault mismatches be detected below.
                            CallChecked(StudioService.Instance.VaultGetFileContents("", contentInfoFilter, 0, out contentInfos));
                            //Get vault UUIDs that match the partial UUID of subdir.
                            var fileContentUuids = contentInfos.ToArray();
                            //Get files under current subdir.
                            var currentDirFiles = this.GetFilesEmptyOnFailure(bottonUuidSubdir);
                            //Sort arrays for matching.
                            Array.Sort(fileContentUuids, delegate (FileContentInfo x, FileContentInfo y) { return String.Compare(x.Uuid, y.Uuid, StringComparison.OrdinalIgnoreCase); });
                            // The merge below is only correct if both arrays use exactly this
                            // comparison; a different ordering would report referenced files as
                            // unreferenced.
                            Array.Sort(currentDirFiles, delegate (FileInfo x, FileInfo y) { return String.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase); });
                            //Match sorted arrays.
                            var vUuidIx = 0;
                            var fsUuidIx = 0;
                            // Sorted merge: each step advances the smaller side, or both sides on
                            // equal names. An empty side is handled by the length checks, so all
                            // remaining items of the other side are drained.
                            while (vUuidIx < fileContentUuids.Length || fsUuidIx < currentDirFiles.Length)
                            {
                                // A database record with no file is skipped silently here;
                                // restoring it is the job of the sync command.
                                if ((fsUuidIx == currentDirFiles.Length) ||
                                    (vUuidIx < fileContentUuids.Length && String.Compare(fileContentUuids[vUuidIx].Uuid, currentDirFiles[fsUuidIx].Name, StringComparison.OrdinalIgnoreCase) < 0))
                                {
                                    //Vault file not up in file system => check the next vault file.
                                    ++vUuidIx;
                                }
                                else if ((vUuidIx == fileContentUuids.Length) ||
                                    (fsUuidIx < currentDirFiles.Length && String.Compare(currentDirFiles[fsUuidIx].Name, fileContentUuids[vUuidIx].Uuid, StringComparison.OrdinalIgnoreCase) < 0))
                                {
                                    //File system file not in the vault => => unreferenced.
                                    ++numUnref;

                                    // Sizes are only read when requested, which avoids a
                                    // file-system query per file.
                                    string fileSizeStr = "";
                                    if (this.Arguments.AnalyzeSize)
                                    {
                                        var fileSize = currentDirFiles[fsUuidIx].Length;
                                        unrefTotalSize += fileSize;
                                        fileSizeStr = string.Format(" {0,15:#,0} bytes", fileSize);
                                    }

                                    // Unreferenced files are reported whether or not force is set,
                                    // so a run without force is a dry run.
                                    Console.WriteLine(NewLine + currentDirFiles[fsUuidIx].Name + " -- Unreferenced file" + fileSizeStr + ".");

                                    // MoveFile swallows its own errors, so "Moved." is printed
                                    // even when the move failed; check the error lines.
                                    if (this.Arguments.Force)
                                    {
                                        //Move the file to safer locaction
                                        this.MoveFile(topUuidSubdir.Name, bottonUuidSubdir.Name, currentDirFiles[fsUuidIx].Name);
                                        Console.WriteLine(NewLine + currentDirFiles[fsUuidIx].Name + " -- Moved.");
                                    }

                                    //Check the next file system file.
                                    ++fsUuidIx;
                                }
                                else
                                {
                                    //File represented by the vault is found from file system => ok.
                                    if (fileContentUuids[vUuidIx].VaultName != this.Arguments.VaultName)
                                    {
                                        // The file exists, but its record belongs to another
                                        // vault. It is counted but never moved.
                                        ++numMismatch;
                                        Console.WriteLine(NewLine + currentDirFiles[fsUuidIx].Name + " -- Vault mismatch, stored in vault [Name=" + fileContentUuids[vUuidIx].VaultName + "].");
                                    }
                                    else
                                    {
                                        ++numOk;

                                        if (this.Arguments.ShowAll)
                                            Console.WriteLine(NewLine + currentDirFiles[fsUuidIx].Name + " -- Ok.");
                                    }

                                    //Let's check the next file in DB and the next file in file system.
                                    ++vUuidIx;
                                    ++fsUuidIx;
                                }
                            }

                            // Directories are deleted only after all of their files have been
                            // processed, and only when force is set and they are empty.
                            if (this.Arguments.Force)
                            {
                                //Remove the directory if it doesn't contain files anymore.
                                this.TryDeleteDirectory(bottonUuidSubdir);
                            }

                            if (this.Arguments.ProgressIndicator)
                                Console.Write(Dot);
                        }
                    }

                    // The top-level directory is tried after its subdirectories, so it becomes
                    // deletable once they have all been removed.
                    if (this.Arguments.Force)
                    {
                        //Remove the directory if it doesn't contain files anymore.
                        this.TryDeleteDirectory(topUuidSubdir);
                    }
                }

                Console.WriteLine(NewLine);
                Console.WriteLine(NewLine + "Unreferenced:   {0,8}", numUnref);
                Console.WriteLine(NewLine + "Vault mismatch: {0,8}", numMismatch);
                Console.WriteLine(NewLine + "Ok:             {0,8}", numOk);
                // Database records with no file are not counted, so Total equals the files found
                // on disk.
                Console.WriteLine(NewLine + "Total:          {0,8}", (numUnref + numMismatch + numOk));

                if (this.Arguments.AnalyzeSize)
                {
                    Console.WriteLine(NewLine);
                    Console.WriteLine(NewLine + "Unref'd size: {0:#,0} bytes", unrefTotalSize);
                }

                Console.WriteLine(NewLine);
                Console.WriteLine(NewLine + "Elapsed time: {0:0.###} s", (DateTime.UtcNow - started).TotalSeconds);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Returns subdirectories of a <see cref="DirectoryInfo"/> and swallows the exceptions.
        /// </summary>
        /// <param name="directory">Directory to retrieve subdirectories from.</param>
        /// <returns><see cref="DirectoryInfo"/> array of subdirectories.</returns>
        private DirectoryInfo[] GetSubdirectoriesEmptyOnFailure(DirectoryInfo directory)
        {
            try
            {
                // On failure an empty array is returned, so a directory that cannot be read is
                // skipped without stopping the run.
                return directory.GetDirectories();
            }
            catch (Exception ex)
            {
                Console.WriteLine(NewLine + "=== Error retrieving subdirectories from directory [" + directory + "]: " + ex.Message + " Continue...");
                return new DirectoryInfo[] { };
            }
        }

        /// <summary>
        /// Returns files of a <see cref="DirectoryInfo"/> and swallows the exceptions.
        /// </summary>
        /// <param name="directory">Directory to retrieve files from.</param>
        /// <returns><see cref="FileInfo"/> array of files.</returns>
        private FileInfo[] GetFilesEmptyOnFailure(DirectoryInfo directory)
        {
            try
            {
                return directory.GetFiles();
            }
            catch (Exception ex)
            {
                Console.WriteLine(NewLine + "=== Error retrieving files from directory [" + directory + "]: " + ex.Message + " Continue...");
                return new FileInfo[] { };
            }
        }

        /// <summary>
        /// Moves an unfereced file to 'MoveRootPath' directory, preserving vault storage location hierarchy.
        /// </summary>
        /// <param name="level1Subdir">Level 1 vault storage subdir.</param>
        /// <param name="level2Subdir">Level 2 vault storage subdir.</param>
        /// <param name="fileName">Name of the file in vault storage.</param>
        private void MoveFile(string level1Subdir, string level2Subdir, string fileName)
        {
            try
            {
                // The moveroot tree mirrors the vault's two-level layout, so a moved file keeps
                // the same relative path under the move root.
                if (!Directory.Exists(Sdk.Utils.PathUtils.Combine(this.Arguments.MoveRootPath, level1Subdir)))
                    Directory.CreateDirectory(Sdk.Utils.PathUtils.Combine(this.Arguments.MoveRootPath, level1Subdir));

                if (!Directory.Exists(Sdk.Utils.PathUtils.Combine(this.Arguments.MoveRootPath, level1Subdir, level2Subdir)))
                    Directory.CreateDirectory(Sdk.Utils.PathUtils.Combine(this.Arguments.MoveRootPath, level1Subdir, level2Subdir));

                // The source path is rebuilt from VaultRootPath and the directory names, which
                // matches where the file was listed because both levels are direct children of the
                // vault root.
                File.Move(
                    Sdk.Utils.PathUtils.Combine(this.Arguments.VaultRootPath, level1Subdir, level2Subdir, fileName),
                    Sdk.Utils.PathUtils.Combine(this.Arguments.MoveRootPath, level1Subdir, level2Subdir, fileName));
            }
            catch (Exception ex)
            {
                // Errors are only logged; the caller cannot tell that the move failed.
                Console.WriteLine(NewLine + "=== Error moving file [" + fileName + "]: " + ex.Message + " Continue...");
            }
        }

        /// <summary>
        /// Deletes a <see cref="DirectoryInfo"/> and swallows the exceptions.
        /// </summary>
        /// <param name="directory">Directory to delete.</param>
        private void TryDeleteDirectory(DirectoryInfo directory)
        {
            // Both files and subdirectories must be absent; Delete without recursion would throw
            // anyway on a non-empty directory, which would be logged here.
            try
            {
                //Delete only if empty.
                if (directory.GetFiles().Length == 0 &&
                        directory.GetDirectories().Length == 0)
                    directory.Delete();
            }
            catch (Exception ex)
            {
                // A failed delete leaves the directory in place and the run continues.
                Console.WriteLine(NewLine + "=== Error cleaning directory [" + directory + "]: " + ex.Message + " Continue...");
            }
        }

        /// <summary>
        /// Class containing command line arguments.
        /// </summary>
        public class CommandLineArguments :
            ServiceCommandBase<VaultTidyCommand.CommandLineArguments>.CommandLineArgumentsBase
        {
            /// <summary>
            /// Gets or sets whether or not to actually move unreferenced files.
            /// </summary>
            /// <remarks>Optional argument. Default is false.</remarks>
            [Argument(ArgumentType.AtMostOnce,
                LongName = "force", ShortName = "f",
                HelpText = "Actually move unreferenced files.")]
            public bool Force;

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
            /// Path to directory to move unreferenced files to.
            /// </summary>
            /// <remarks>Only required if <see cref="CommandLineArguments.Force"/> is set, optional otherwise.</remarks>
            [Argument(ArgumentType.AtMostOnce,
                LongName = "moveroot", ShortName = "m",
                HelpText = "The unreferenced files will be moved to this directory.")]
            public string MoveRootPath = "";

            /// <summary>
            /// Gets or sets whether or not to compute size of unreferenced files.
            /// </summary>
            /// <remarks>Optional argument. Default is false.</remarks>
            [Argument(ArgumentType.AtMostOnce,
                LongName = "analyzesize", ShortName = "as",
                HelpText = "Analyze size of unreferenced files.")]
            public bool AnalyzeSize;

            /// <summary>
            /// Gets or sets whether or not to report files checked ok, too.
            /// </summary>
            [Argument(ArgumentType.AtMostOnce,
                LongName = "all", ShortName = "a",
                HelpText = "Report referenced (ok) vault files, too.")]
            public bool ShowAll;

            /// <summary>
            /// Gets or sets whether or not to show a progress indicator
            /// </summary>
            [Argument(ArgumentType.AtMostOnce,
                LongName = "progressindicator", ShortName = "pi",
                HelpText = "Show a progress indicator.")]
            public bool ProgressIndicator;
        }
    }
}
