/*
 * Provides the "index" console commands that manage the fulltext folder tree under BasePath.
 * install creates the data, error, index, queue and temp folders, optimize runs Optimize on the
 * Lucene index, cleanup drops entries of objects the repository no longer returns, rebuild
 * recreates the index from the stored .iceftitem files, search pages through query results and
 * status prints counts. Cleanup and rebuild walk the data folder depth first and check items
 * against the repository. Both use DeleteItemFromIndex to purge an object from index and data
 * store, and both remove folders left empty. Rebuild writes items that fail to the error folder as
 * task plus description files, which status counts as errors.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Globalization;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Filter;
using RaltaDor.IceNet.Domain.Fulltext.Engine.LuceneClient;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Service;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Storage;

namespace RaltaDor.IceNet.Domain.Fulltext.QueueIndexer
{
    [SubjectAttribute("index", Description = "Operations on index.")]
    public class IndexSubject
    {
        [CommandAttribute("install", Description = "Installs fulltext index folder structure.")]
        public class InstallCommand : FulltextCommandBase<InstallCommand.CommandLineArguments>
        {
            public InstallCommand(string[] args)
                : base(args)
            {
            }

            public class CommandLineArguments
            {
            }

            public override int DoExecute()
            {
                // Install takes the write mutex like the other commands that change files.
                // Directory.CreateDirectory does nothing for folders that already exist, so
                // running install again leaves an existing tree as it is.
                AcquireWriteMode();

                string basePath = BasePath;

                Console.WriteLine("Creating fulltext index structure in [BasePath={0}] folder...", basePath);

                Directory.CreateDirectory(Path.Combine(basePath, "data"));
                Directory.CreateDirectory(Path.Combine(basePath, "error"));
                Directory.CreateDirectory(Path.Combine(basePath, "index"));
                Directory.CreateDirectory(Path.Combine(basePath, "queue"));
                Directory.CreateDirectory(Path.Combine(basePath, "temp"));

                Console.WriteLine("...done.");
                return 0;
            }
        }

        [CommandAttribute("optimize", Description = "Optimizes index.")]
        public class OptimizeCommand : FulltextCommandBase<OptimizeCommand.CommandLineArguments>
        {
            public OptimizeCommand(string[] args)
                : base(args)
            {
            }

            public class CommandLineArguments
            {
            }

            public override int DoExecute()
            {
                // Optimize also needs exclusive write mode. The updater is opened on the existing
                // index folder and disposed by the using block once Optimize returns.
                AcquireWriteMode();

                string indexPath = Path.Combine(BasePath, "index");

                Console.WriteLine("Optimizing index [IndexPath={0}]...", indexPath);

                using (LuceneIndexUpdater indexer = new LuceneIndexUpdater(indexPath))
                {
                    indexer.Optimize();
                }
                return 0;
            }
        }
        /// <summary>
        /// Deletes index entries for any deleted object
        /// </summary>
        [CommandAttribute("cleanup", Description = "Deletes index entries for deleted ice objects.")]
        public class SortOutInvalidCommand : FulltextCommandBase<SortOutInvalidCommand.CommandLineArguments>
        {
            public SortOutInvalidCommand(string[] args)
                : base(args)
            {
            }

            public class CommandLineArguments
            {
                [ArgumentAttribute(ArgumentType.AtMostOnce, LongName = "targetdir", ShortName = "t", HelpText = "Target directory. If left blank, the default index will be rebuilt.")]
                public string TargetDirectory;

                [ArgumentAttribute(ArgumentType.AtMostOnce, LongName = "verbose", ShortName = "v", HelpText = "Verbose output.")]
                public bool Verbose;
            }

            public override int DoExecute()
            {
                AcquireWriteMode();

                // Items are always read from BasePath/data; -t only changes which index the
                // deletions are applied to.
                var targetDirectory = System.IO.Path.Combine(BasePath, "index");

                if (!string.IsNullOrEmpty(Arguments.TargetDirectory))
                {
                    targetDirectory = Arguments.TargetDirectory;
                }

                Console.WriteLine("Rebuilding index, target: [" + targetDirectory + "].");

                Cleanup(targetDirectory);

                Console.WriteLine("Index rebuilt successfully at [" + targetDirectory + "].");

                return 0;
            }

            /// <summary>
            /// Deletes any index items from the given index if their corresponding ice item is no longer available
            /// </summary>
            /// <param name="targetDirectory">Lucene Directory reference</param>
            public void Cleanup(string targetDirectory)
            {
                var basePath = Path.Combine(BasePath, "data");

                // The updater opens the existing index, so only entries of deleted objects are removed.
                using (LuceneIndexUpdater indexer = new LuceneIndexUpdater(targetDirectory))
                {
                    CleanupIndex(basePath, indexer);
                }
            }

            /// <summary>
            /// Recursively processes index items from data folder, called by Cleanup(string targetDirectory)
            /// </summary>
            /// <param name="dataDirectory">Current folder that we will process files read from and write index entries into</param>
            /// <param name="indexer">The Lucene update object based on the index one folder above of this one</param>
            private void CleanupIndex(string dataDirectory, LuceneIndexUpdater indexer)
            {
                // try to deal with any sub directories first
                var subfolders = Directory.GetDirectories(dataDirectory);
                // Sorting fixes the visiting order of subfolders. Recursing before this folder's
                // own files lets emptied subfolders be deleted first, so this folder can pass its
                // own emptiness check in the same pass.
                Array.Sort(subfolders);
                foreach (var folder in subfolders)
                {
                    CleanupIndex(folder, indexer);
                }

                // Repository access is held while this folder's items are checked against it and
                // while the folder is tested for removal.
                using (IceNetApplication.AccessRepository())
                {
                    // Directory.GetFiles returns a snapshot, so files removed by
                    // DeleteItemFromIndex during this loop still appear in it. That is why each
                    // entry is checked for existence before it is read.
                    foreach (var dataFile in Directory.GetFiles(dataDirectory, "*.iceftitem"))
                    {
                        // Files of a deleted object's other versions are already gone.
                        if (!File.Exists(dataFile))
                        {
                            continue;
                        }
                        s_pLog.Info("Processing " + dataFile);
                        // A file that cannot be parsed throws here. Nothing in this method catches
                        // it, so the whole cleanup ends and Execute reports -1.
                        var indexitem = FulltextIndexItem.ReadFromXml(dataFile);

                            IObject pObject;
                            
                            // An object that can no longer be fetched is treated as deleted. Its
                            // index entry and data files are removed, and the other files of this
                            // folder are still checked.
                            if (!IceNetApplication.Repository.TryGet(indexitem.ObjectId, out pObject))
                            {
                                IndexSubject.DeleteItemFromIndex(indexer, indexitem, BasePath, Arguments.Verbose);
                                continue;                                
                            }
                            else
                            {
                                // Items whose object still exists stay in the index unchanged.
                                // Verbose mode dumps each one as XML; otherwise one dot is printed
                                // per item as progress.
                                if (Arguments.Verbose)
                                {
                                    XmlSerializer serializer = new XmlSerializer(typeof(FulltextIndexItem));
                                    serializer.Serialize(Console.Out, indexitem);
                                }
                                else
                                {
                                    Console.Write(".");
                                }
                        }
                    }

                    // if data folder is empty, we can remove folder
                    if (Directory.GetFiles(dataDirectory).Length == 0 && Directory.GetDirectories(dataDirectory).Length == 0)
                    {
                        // The delete is non-recursive, and the check above ensures the folder is
                        // empty. The top data folder goes through the same check as its
                        // subfolders.
                        Directory.Delete(dataDirectory);
                    }
                }
            }
        }


        [CommandAttribute("rebuild", Description = "Rebuilds index.")]
        public class RebuildCommand : FulltextCommandBase<RebuildCommand.CommandLineArguments>
        {
            public RebuildCommand(string[] args)
                : base(args)
            {
            }

            public class CommandLineArguments
            {
                [ArgumentAttribute(ArgumentType.AtMostOnce, LongName = "targetdir", ShortName = "t", HelpText = "Target directory. If left blank, the default index will be rebuilt.")]
                public string TargetDirectory;

                [ArgumentAttribute(ArgumentType.AtMostOnce, LongName = "verbose", ShortName = "v", HelpText = "Verbose output.")]
                public bool Verbose;

                [ArgumentAttribute(ArgumentType.AtMostOnce, LongName = "reload_authorization", ShortName = "ra", HelpText = "Reload authorization from database. Default is true.")]
                public bool ReloadAuthorization = true;// Default value must be initialized explicitly.
            }

            public override int DoExecute()
            {
                AcquireWriteMode();

                // As with cleanup, -t redirects only the index that is written; items are always
                // read from BasePath/data.
                var targetDirectory = System.IO.Path.Combine(BasePath, "index");

                if (!string.IsNullOrEmpty(Arguments.TargetDirectory))
                {
                    targetDirectory = Arguments.TargetDirectory;
                }

                Console.WriteLine("Rebuilding index, target: [" + targetDirectory + "].");

                RebuildIndex(targetDirectory);

                Console.WriteLine("Index rebuilt successfully at [" + targetDirectory + "].");

                return 0;
            }

            /// <summary>
            /// Rebuilds a lucene index from thhe data folder 
            /// </summary>
            /// <param name="targetDirectory">Lucene Directory reference</param>
            public void RebuildIndex(string targetDirectory)
            {
                var basePath = Path.Combine(BasePath, "data");

                // The updater is opened with createIndex: true, and every stored item is added to it
                // again from the data folder.
                using (LuceneIndexUpdater indexer = new LuceneIndexUpdater(targetDirectory, createIndex: true))
                {
                    RebuildIndex(basePath, indexer);
                }
            }

            /// <summary>
            /// Recursively rebuilds index items from data folder, called by RebuildIndex(string targetDirectory)
            /// </summary>
            /// <param name="dataDirectory">Current folder that we will process files read from and write index entries into</param>
            /// <param name="indexer">The Lucene update object based on the index one folder above of this one</param>
            private void RebuildIndex(string dataDirectory, LuceneIndexUpdater indexer)
            {
                // try to deal with any sub directories first
                var subfolders = Directory.GetDirectories(dataDirectory);
                // Same sorted, depth-first walk as cleanup, so emptied subfolders are removed
                // before their parent is checked.
                Array.Sort(subfolders);
                foreach (var folder in subfolders)
                {
                    RebuildIndex(folder, indexer);
                }

                using (IceNetApplication.AccessRepository())
                {
                    // process index tasks in sorted date order  
                    foreach (var dataFile in Directory.GetFiles(dataDirectory, "*.iceftitem"))
                    {
                        // Files of a deleted object's other versions are already gone.
                        if (!File.Exists(dataFile))
                        {
                            continue;
                        }

                        s_pLog.Info("Processing " + dataFile);
                        // The item is read outside the try below, so an unreadable item file
                        // aborts the rebuild instead of being written to the error folder.
                        var indexitem = FulltextIndexItem.ReadFromXml(dataFile);
                        {

                            // Any failure inside this try is recorded in the error folder. A task
                            // is written for the object and file version with the item's fields
                            // and authorization settings, along with a matching .error file, and
                            // the loop goes on with the next file.
                            try
                            {
                                // Stays empty when the item has no authorization target, so such
                                // an item is added with no authorized parties.
                                List<string> authorizedParties = new List<string>();

                                if (indexitem.AuthorizationTarget != FulltextAuthorizationTarget.None)
                                {
                                    // Authorized parties are cached beside the item's data file
                                    // path with an .iceftauth suffix, one party per line.
                                    string authorizationFileName = StorageUtils.EnsureDataFilePath(BasePath, indexitem) + ".iceftauth";
                                    // With reload on, the parties are recomputed and the cache
                                    // file is rewritten; with reload off, the cached file is read
                                    // back. Only items that have an authorization target and
                                    // reload enabled are checked against the repository for
                                    // deletion; all others are re-added as stored.
                                    if (Arguments.ReloadAuthorization)
                                    {
                                        IObject pObject;

                                        // Deleted objects are purged, and the remaining files in this
                                        // folder are still added.
                                        if (!IceNetApplication.Repository.TryGet(indexitem.ObjectId, out pObject))
                                        {
                                            IndexSubject.DeleteItemFromIndex(indexer, indexitem, BasePath, Arguments.Verbose);
                                            continue;                                
                                        }

                                        // Computed from the item's stored target, profiles and
                                        // path against the current repository state.
                                        authorizedParties = ItemAuthUtils.GetAuthorizedParties(
                                            IceNetApplication.Repository,
                                            indexitem.ObjectId,
                                            indexitem.AuthorizationTarget,
                                            indexitem.AuthorizationProfiles,
                                            indexitem.AuthorizationPath);

                                        File.WriteAllLines(authorizationFileName, authorizedParties);
                                    }
                                    else
                                    {
                                        authorizedParties = File.ReadAllLines(authorizationFileName).ToList();
                                    }
                                }
                                if (Arguments.Verbose)
                                {
                                    XmlSerializer serializer = new XmlSerializer(typeof(FulltextIndexItem));
                                    serializer.Serialize(Console.Out, indexitem);
                                }
                                else
                                {
                                    Console.Write(".");
                                }

                                // The raw text comes from StorageUtils for this item under
                                // BasePath and is added with the party list built above.
                                string sRawText = StorageUtils.GetRawText(BasePath, indexitem);
                                indexer.AddItem(indexitem, sRawText, authorizedParties);
                            }
                            catch (Exception ex)
                            {
                                // something failed, write error/task to error folder
                                var task = new FulltextIndexTask(
                                    FulltextIndexTaskType.Update,
                                    FulltextIndexItemType.Object,
                                    indexitem.ObjectId,
                                    indexitem.FileVersion
                                    )
                                {
                                    AdditionalFields = indexitem.AdditionalFields,
                                    AdditionalText = indexitem.FileName,
                                    AuthorizationPath = indexitem.AuthorizationPath,
                                    AuthorizationProfiles = indexitem.AuthorizationProfiles,
                                    AuthorizationTarget = indexitem.AuthorizationTarget
                                };

                                var sErrorPath = System.IO.Path.Combine(BasePath, "error");
                                // Ticks come first and a GUID after, which gives each failure a
                                // unique id whose file names sort by time. The .icefttask and
                                // .error files share this id, so they can be paired.
                                string sRandomId = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture) + "_" + Guid.NewGuid().ToString();

                                FulltextIndexTask.WriteToXml(
                                    System.IO.Path.Combine(sErrorPath, sRandomId + ".icefttask"),
                                    new List<FulltextIndexTask>() { task });

                                // write error description along with task file
                                using (TextWriter sw = new StreamWriter(System.IO.Path.Combine(sErrorPath, sRandomId + ".error")))
                                {
                                    // The description lists the message, the inner exception (a
                                    // blank line when there is none) and the stack trace,
                                    // separated by dashed lines.
                                    sw.WriteLine("ERROR MESSAGE:");
                                    sw.WriteLine();
                                    sw.WriteLine(ex.Message);

                                    sw.WriteLine("-----------------------------------------------------------------");
                                    sw.WriteLine("ERROR DETAILS:");
                                    sw.WriteLine();
                                    sw.WriteLine(ex.InnerException != null ? ex.InnerException.ToString() : string.Empty);

                                    sw.WriteLine("-----------------------------------------------------------------");
                                    sw.WriteLine("STACK TRACE:");
                                    sw.WriteLine();
                                    sw.WriteLine(ex.StackTrace);
                                }

                            }
                        }
                    }

                    // if data folder is empty, we can remove folder
                    if (Directory.GetFiles(dataDirectory).Length == 0 && Directory.GetDirectories(dataDirectory).Length == 0)
                    {
                        // Same emptiness rule as cleanup; any file left in the folder, including
                        // .iceftauth caches, keeps it in place.
                        Directory.Delete(dataDirectory);
                    }
                }
            }
        }

        [CommandAttribute("search", Description = "Searches the fulltext index for text patterns.")]
        public class SearchCommand : FulltextCommandBase<SearchCommand.CommandLineArguments>
        {
            public SearchCommand(string[] args)
                : base(args)
            {
            }

            public class CommandLineArguments
            {
                [ArgumentAttribute(ArgumentType.Required, LongName = "searchstring", ShortName = "s")]
                public string SearchString;

                [ArgumentAttribute(ArgumentType.MultipleUnique, LongName = "memberships", ShortName = "m", HelpText = "Group/role/user memberships, relevant if authorization check is required.")]
                public string[] Memberships;

                [ArgumentAttribute(ArgumentType.MultipleUnique, LongName = "types", ShortName = "t", HelpText = "Object type names to restrict search.")]
                public string[] Types;

                [ArgumentAttribute(ArgumentType.AtMostOnce, LongName = "pagesize", ShortName = "p", HelpText = "Max results on each page")]
                public int PageSize = 20;
            }

            public override int DoExecute()
            {
                // Only negative sizes are rejected, and the value becomes MaxResults for every
                // page.
                if (Arguments.PageSize < 0)
                {
                    throw new ApplicationException("Page size must be a positive number.");
                }
                Console.WriteLine("Searching for: " + Arguments.SearchString);

                // Every page asks for previews of up to three fragments of length 100. Offset
                // starts at 0 and moves by MaxResults after each page.
                var pParameters = new FulltextSearchParameters(Arguments.SearchString)
                {
                    RequestPreview = true,
                    FragmentLength = 100,
                    FragmentsCount = 3,
                    Offset = 0,
                    MaxResults = Arguments.PageSize,
                    Memberships = Arguments.Memberships,
                    ObjTypes = Arguments.Types
                };
                Console.WriteLine("Search Parameters [RequestPreview=" + pParameters.RequestPreview.ToString() +
                    " FragmentLenght=" + pParameters.FragmentLength.ToString() +
                    " FragmentsCount=" + pParameters.FragmentsCount.ToString() + "]");

                List<FulltextSearchResult> list = null;

                Stopwatch sw = new Stopwatch();
                long count = 0;
                // Each pass fetches one page, prints it and waits for a key. With PageSize 20 and
                // 27 hits, the first page returns 20 and Offset becomes 20. The second returns 7,
                // the summary reads "Result 21 - 27", and the loop ends because 7 is less than 20.
                do
                {
                    sw.Reset();
                    sw.Start();
                    list = IceNetApplicationServiceAdapter<FulltextService>.Instance.FulltextSearch(pParameters);
                    sw.Stop();
                    // An empty page prints "Found nothing.", and continue jumps to the while test,
                    // which ends the loop. With exactly 40 hits and PageSize 20, this happens on
                    // the third call.
                    if (list.Count == 0)
                    {
                        Console.WriteLine("Found nothing.");
                        Console.ReadKey();
                        continue;
                    }

                    foreach (var result in list)
                    {
                        Console.WriteLine("----------------");
                        Console.WriteLine("Type         : " + result.Item.ObjectType);
                        Console.WriteLine("ObjectId     : " + result.Item.ObjectId);
                        Console.WriteLine("FileVersion  : " + result.Item.FileVersion.ToString());
                        Console.WriteLine("Preview      : ");
                        Console.WriteLine(PrintPreview(result));
                        Console.WriteLine();
                    }
                    // count is the running total across pages. It gives the end of the range in
                    // each summary and the figure in the final message.
                    count += list.Count;
                    Console.WriteLine();
                    Console.WriteLine("Result " + (pParameters.Offset + 1).ToString()
                        + " - " + count.ToString() + " for \"" + pParameters.QueryString + "\". "
                        + "Elapsed time : " + sw.ElapsedMilliseconds + " ms.");

                    Console.WriteLine("Press any key to continue.");
                    Console.ReadKey();

                    // next page
                    pParameters.Offset += pParameters.MaxResults;
                }
                while (list.Count != 0 && list.Count == pParameters.MaxResults);

                if (count > 0)
                {
                    Console.WriteLine(count.ToString() + " result was found.");
                }
                return 0;
            }
            /// <summary>
            /// Built once per type by an immediately invoked lambda: the XSLT is loaded from an
            /// embedded resource of this assembly and reused for every preview.
            /// </summary>
            private static readonly XslCompiledTransform s_pPreviewXsl = new Func<XslCompiledTransform>(() =>
            {
                var t = new XslCompiledTransform(false);
                using (var xsd = typeof(SearchCommand).Assembly.GetManifestResourceStream("RaltaDor.IceNet.Domain.Fulltext.QueueIndexer.FulltextPreviewText.xslt"))
                using (var xsdreader = XmlReader.Create(xsd))
                {
                    t.Load(xsdreader);
                }
                return t;

            })();

            /// <summary>
            /// Transforms the result's PreviewXml with the cached stylesheet and returns the output
            /// as plain text, passing no XSLT arguments.
            /// </summary>
            private string PrintPreview(FulltextSearchResult result)
            {
                StringBuilder sb = new StringBuilder();

                using (var sr = XmlReader.Create(new StringReader(result.PreviewXml)))
                using (var sw = new StringWriter(sb))
                {
                    s_pPreviewXsl.Transform(sr, null, sw);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Used by both cleanup and rebuild. It removes an object from the index and its data files
        /// from the store under basePath, passing -1 as the version to both calls. In verbose mode
        /// it also prints each path reported as deleted.
        /// </summary>
        private static void DeleteItemFromIndex(LuceneIndexUpdater indexer, RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexItem pItem, string basePath, bool verbose)
        {
            if (verbose)
            {
                Console.WriteLine("Object with id :[ " + pItem.ObjectId + "] is no longer available and will be deleted");                                
            }

            indexer.DeleteItem(pItem.ObjectId, -1);

            List<string> deleted;

            StorageUtils.DeleteDataFiles(basePath, pItem.ObjectId, -1, out deleted);

            if (verbose)
            {
                foreach (var s in deleted)
                {
                    Console.WriteLine(s);
                }
            }
        }
        [CommandAttribute("status", Description = "Shows status of index.")]
        public class StatusCommand : FulltextCommandBase<StatusCommand.CommandLineArguments>
        {
            public StatusCommand(string[] args)
                : base(args)
            {
            }

            public class CommandLineArguments
            {
            }

            public override int DoExecute()
            {
                var basePath = BasePath;                

                Console.WriteLine("Status [BasePath =" + basePath + "] :");                

                // Status is read-only and takes no write mutex. Counts are printed only when both
                // the index and error folders exist; otherwise the install command line to run is
                // shown.
                if (Directory.Exists(Path.Combine(basePath, "index")) &&
                    Directory.Exists(Path.Combine(basePath, "error")))
                {

                    var errorDi = new System.IO.DirectoryInfo(Path.Combine(basePath, "error"));
                    // Errors are the .icefttask files that rebuild writes on failure into the
                    // error folder; queue entries are the .icefttask files in the queue folder.
                    var errorfiles = errorDi.GetFiles("*.icefttask");

                    var queueDi = new System.IO.DirectoryInfo(Path.Combine(basePath, "queue"));
                    var queuefiles = queueDi.GetFiles("*.icefttask");

                    using (LuceneIndexUpdater indexer = new LuceneIndexUpdater(Path.Combine(basePath, "index")))
                    {
                        Console.WriteLine("Number of indexed documents = " + indexer.Count());
                        Console.WriteLine("Number of items in queue    = " + queuefiles.Length);
                        Console.WriteLine("Number of errors            = " + errorfiles.Length);
                    }
                }
                else
                {
                    Console.WriteLine("Folder structure does not exist or is not complete.");
                    Console.WriteLine("Create folder structure: icefix.exe index install /b:\"" + basePath + "\"");
                }
                return 0;
            }
        }
    }
}
