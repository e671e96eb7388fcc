/*
 * Command-line 'queue' commands for the fulltext index. Most commands only enqueue work: they open
 * a repository scope, resolve the object and content version, and hand them to FulltextIndex. The
 * 'process' command drains the queue. It reads each *.icefttask file from the queue folder under
 * the base path, copies file content to a temp folder and extracts raw text. It then updates the
 * index through one shared IndexUpdater and writes the item XML into a data folder sharded by
 * storage id. A failed task is moved to the error folder with its raw text and an .error report,
 * and processing goes on with the next task.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.FullText.Filter;
using RaltaDor.IceNet.Domain.FullText.Interface;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.Fulltext.QueueIndexer;
using System.Diagnostics;
using RaltaDor.IceNet.Domain.FullText.QueueIndexer;

namespace RaltaDor.IceNet.Domain.FullText.QueueIndexer
{
    [Subject("queue", Description = "Operations on queue.")]
    public class QueueSubject
    {

        [Command("process", Description = "Updates fulltext index from queued items.")]
        public class ProcessQueueCommand : CommandBase<ProcessQueueCommand.CommandLineArguments>
        {
            private readonly static ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft.qi");
            /// <summary>
            /// Execute sets this first, and every helper that builds temp, data or error paths
            /// reads it, so the helpers must only run after Execute has assigned it.
            /// </summary>
            private string m_basePath;

            public class CommandLineArguments
            {
                /// <summary>
                /// When not empty, this overrides the index base path read from the fulltext
                /// service configuration.
                /// </summary>
                [Argument(ArgumentType.Required, LongName = "basedir", ShortName = "b")]
                public string BaseDirectory = null;

                /// <summary>
                /// This strategy and the profiles below reach ItemAuthUtils only when the fulltext
                /// configuration requires authorization; otherwise they have no effect.
                /// </summary>
                [Argument(ArgumentType.Optional, LongName = "acl_strategy", ShortName = "s")]
                public AuthorizationStrategy AclStrategy = AuthorizationStrategy.Folder;

                [Argument(ArgumentType.MultipleOptional, LongName = "authorized_profile", ShortName = "ap")]
                public string[] AuthorizedProfiles = null;
            }

            public ProcessQueueCommand(string[] args)
                : base(args)
            {
            }

            public override int Execute()
            {
                m_basePath = XmlConfig<FulltextServiceConfig>.Settings.Index.BasePath;
                if (!String.IsNullOrEmpty(Arguments.BaseDirectory))
                {
                    m_basePath = Arguments.BaseDirectory;
                }
                // The queue, temp, data and error folders all hang off the base path. Only the
                // data subfolders are created by this class; the temp and error folders must
                // already exist for the writes and moves into them to succeed.
                DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(m_basePath, "queue"));
                // The file list is captured once, so task files added later wait for the next run.
                // Processing follows the order GetFiles returns, which is not guaranteed to be
                // sorted.
                FileInfo[] finfos = dirInfo.GetFiles("*.icefttask");
                Console.WriteLine("Start processing folder '" + dirInfo.FullName + "'");
                Stopwatch profiler = new Stopwatch();
                profiler.Start();

                // This count feeds only the closing summary; Execute returns 0 whatever it is.
                int errorOccuredCount = 0;

                // One updater serves every task in the run and is disposed after the last one.
                using (IndexUpdater fileUpdater = new IndexUpdater(m_basePath))
                {
                    // It is declared outside the loop so the catch block can delete a temp copy
                    // left by a failing task. The create/update branch resets it to null before
                    // each download.
                    string originalFilePath = null;
                    foreach (FileInfo finfo in finfos)
                    {
                        s_pLog.Info("Processing " + finfo.Name);
                        // It stays null until GenerateRawText has written the .txt file, so the
                        // catch block moves only a raw text file that exists; File.Exists returns
                        // false for null.
                        string rawTextFilePath = null;
                        try
                        {
                            FulltextIndexTask task = FulltextIndexTask.ReadFromXml(finfo.FullName);
                            // With debug logging, the task type and the full item XML go to the
                            // console; otherwise one dot per task acts as a progress line.
                            if (s_pLog.IsDebugEnabled)
                            {
                                Console.Out.WriteLine("\nTask type = " + task.Type);
                                XmlSerializer taskSer = new XmlSerializer(typeof(FulltextIndexItem));
                                taskSer.Serialize(Console.Out, task.Item);
                            }
                            else
                            {
                                Console.Write(".");
                            }

                            if (task.Type == FulltextIndexTask.TaskType.Create ||
                                task.Type == FulltextIndexTask.TaskType.Update)
                            {
                                // A new item gets a fresh GUID as its storage id, and that id
                                // later picks its data folder. An update reuses the id the index
                                // already holds for the item, so its files land in the same folder
                                // as before.
                                if (task.Type == FulltextIndexTask.TaskType.Create)
                                {
                                    task.Item.StorageId = Guid.NewGuid().ToString();
                                }
                                else
                                {
                                    task.Item.StorageId = GetStorageId(fileUpdater, task.Item);
                                }

                                // Both checks run before any download, so an oversized or
                                // unsupported file fails fast and goes to the error folder without
                                // a repository read.
                                if (task.Item.FileContentSize > XmlConfig<FulltextServiceConfig>.Settings.MaxFileSize)
                                {
                                    string emsg = String.Format("File content is to large! [ > {0} bytes ]", XmlConfig<FulltextServiceConfig>.Settings.MaxFileSize);
                                    throw new Exception(emsg);
                                }

                                if (!FilterAdapter.CanGetRawText(Path.GetExtension(task.Item.FileName)))
                                {
                                    string emsg = String.Format("File extension is not supported! [ {0} ]", Path.GetExtension(task.Item.FileName));
                                    throw new Exception(emsg);
                                }

                                string rawText = null; ;
                                originalFilePath = null;
                                // Content is copied to a temp file only when the item names a
                                // file; with no file name, extraction gets a null path.
                                if (!String.IsNullOrEmpty(task.Item.FileName))
                                {
                                    originalFilePath = SaveFile(task.Item);
                                }

                                // The raw text is written to <task name>.txt in the item's data
                                // folder before the index is touched, so the text survives for
                                // inspection if a later step throws.
                                GenerateRawText(task.Item, originalFilePath, finfo, out rawTextFilePath, out rawText);

                                // The temp copy is needed only for extraction, so it is removed as
                                // soon as the text is out.
                                if (!String.IsNullOrEmpty(originalFilePath))
                                {
                                    File.Delete(originalFilePath);
                                }                                
                                if (XmlConfig<FulltextConfig>.Settings.AuthorizationRequired)
                                {
                                    // The repository scope covers only the ACL lookup. The
                                    // resolved user list is stored on the item, so it goes into
                                    // both the index entry and the item XML written below.
                                    using(IceNetApplication.AccessRepository())
                                    {
                                        task.Item.AuthorizedUsers = ItemAuthUtils.GetAuthorizedUsers(IceNetApplication.Repository,
                                                                                                 task.Item.ObjectId,
                                                                                                 Arguments.AclStrategy,
                                                                                                 Arguments.AuthorizedProfiles);
                                    }                                
                                }

                                // Empty text leaves the index unchanged, but the item XML below is
                                // still written.
                                if (!String.IsNullOrEmpty(rawText))
                                {
                                    if (task.Type == FulltextIndexTask.TaskType.Create)
                                        fileUpdater.AddItem(task.Item, rawText);
                                    else
                                        fileUpdater.UpdateItem(task.Item, rawText);
                                }

                                // For example, task 'abc.icefttask' yields 'abc.icetfitem', placed
                                // in the same data folder as 'abc.txt'.
                                string dataFileName = finfo.Name.Replace(".icefttask", ".icetfitem");
                                FulltextIndexItem.WriteToXml(PathUtils.Combine(GenerateDataPath(task.Item), dataFileName), task.Item);
                            }
                            else if (task.Type == FulltextIndexTask.TaskType.DeleteItem)
                            {
                                DeleteItem(fileUpdater, task.Item.ObjectId);
                            }
                            else if (task.Type == FulltextIndexTask.TaskType.DeleteFile)
                            {
                                DeleteFile(fileUpdater, task.Item.ObjectId, task.Item.FileVersion);
                            }
                            else
                            {
                                throw new Exception("Undefined type of task!");
                            }

                            // The task file is deleted only after every step has succeeded; any
                            // exception leaves it for the catch block to move into the error
                            // folder.
                            File.Delete(finfo.FullName);
                            
                        }
                        catch (Exception ex)
                        {
                            errorOccuredCount++;
                            if (File.Exists(finfo.FullName))
                            {
                                // Each artefact goes to the error folder under the base path. The
                                // task file keeps its name, the raw text keeps its .txt name, and
                                // the report is named after the task with an .error extension.
                                File.Move(finfo.FullName, PathUtils.Combine(m_basePath, "error", finfo.Name));
                            }
                            if (File.Exists(rawTextFilePath))
                            {
                                File.Move(rawTextFilePath, PathUtils.Combine(m_basePath
                                                                              , "error"
                                                                              , Path.GetFileNameWithoutExtension(rawTextFilePath) + ".txt"));
                            }
                            // A temp copy still present means a step failed before the normal
                            // delete ran; it is removed, not moved.
                            if (File.Exists(originalFilePath))
                            {
                                File.Delete(originalFilePath);
                            }
                            ErrorHandler(PathUtils.Combine(m_basePath,
                                                       "error",
                                                       Path.GetFileNameWithoutExtension(finfo.Name)) + ".error", ex);
                        }
                    }
                }
                // The stopwatch is never stopped, so the elapsed time also covers disposal of the
                // updater.
                Console.WriteLine("Done.");
                Console.WriteLine("Elapsed time : " + profiler.ElapsedMilliseconds + " ms.");
                if (errorOccuredCount > 0)
                {
                    Console.WriteLine("Some errors occurred while processing. For more details see error folder!");
                    Console.WriteLine("Number of errors  = " + errorOccuredCount);
                }
                return 0;
            }

            private string GetStorageId(IndexUpdater indexer, FulltextIndexItem fulltextIndexItem)
            {
                return indexer.GetStorageId(fulltextIndexItem);
            }

            /// <summary>
            /// Removes every index entry for the object, then deletes from each returned storage
            /// folder the files whose names start with '&lt;objectId&gt;_'. For example, object 'X'
            /// matches 'X_1_a.icetfitem' but not 'XY_1.txt'.
            /// </summary>
            private void DeleteItem(IndexUpdater indexer, string objectId)
            {
                string[] storageIds = indexer.DeleteObject(objectId);
                DeleteFilesStartWith(storageIds, objectId + "_");
            }

            /// <summary>
            /// Works like DeleteItem but is narrowed to one version. For object 'X' and version 3
            /// the prefix is 'X_3_', so 'X_3_a.txt' matches, while the trailing underscore keeps
            /// 'X_31_a.txt' out.
            /// </summary>
            private void DeleteFile(IndexUpdater indexer, string objectId, int version)
            {
                string[] storageIds = indexer.DeleteFile(objectId, version);
                DeleteFilesStartWith(storageIds, objectId + "_" + version + "_");
            }

            /// <summary>
            /// Storage ids come from the index, so each folder is recomputed with the same
            /// two-level sharding used when the files were written. GenerateDataPath creates a
            /// missing folder, so GetFiles then finds nothing instead of throwing.
            /// </summary>
            private void DeleteFilesStartWith(string[] storageIds, string name)
            {
                foreach (string storageId in storageIds)
                {
                    DirectoryInfo storageDir = new DirectoryInfo(GenerateDataPath(storageId));
                    FileInfo[] toDeleted = storageDir.GetFiles(name+ "*");
                    foreach (FileInfo fi in toDeleted)
                    {
                        fi.Delete();
                    }
                }
            }

            /// <summary>
            /// An existing report of the same name is overwritten. Only the top-level message and
            /// stack trace are written, not inner exceptions.
            /// </summary>
            private void ErrorHandler(string filename, Exception ex)
            {
                using (TextWriter writer = new StreamWriter(filename))
                {
                    writer.WriteLine("Error message:");
                    writer.WriteLine(ex.Message);
                    writer.WriteLine("-----------------------------------------------------------------");
                    writer.WriteLine("StackTrace:");
                    writer.WriteLine(ex.StackTrace);
                    writer.Close();
                }
            }

            /// <summary>
            /// Both results go back to Execute: the text for the index and the path for error
            /// handling. rawTextFilePath is assigned only after extraction succeeds, so a failed
            /// extraction leaves the caller's path null.
            /// </summary>
            private void GenerateRawText(FulltextIndexItem pItem, string originalFilePath, FileInfo pFileInfo, out string rawTextFilePath, out string rawText)
            {
                rawText = FilterAdapter.GetRawText(pItem, originalFilePath);
                rawTextFilePath = PathUtils.Combine(GenerateDataPath(pItem), Path.GetFileNameWithoutExtension(pFileInfo.Name) + ".txt");
                File.WriteAllText(rawTextFilePath, rawText);
            }

            /// <summary>
            /// Copies the requested version's content from the repository into the temp folder
            /// under a GUID name, so names from different tasks never collide. The name keeps the
            /// extension of the stored version's file name, and the caller deletes the copy.
            /// </summary>
            private string SaveFile(FulltextIndexItem pItem)
            {
                string tempFileName;

                using (RepositoryServiceScope scope = IceNetApplication.AccessRepository())
                {
                    IFile file = IceNetApplication.Repository.Get<IFile>(pItem.ObjectId);
                    ContentVersion cv = file.GetContentVersion(pItem.FileVersion);
                    byte[] bytes;
                    file.ReadContent(cv.Version, out bytes);
                    tempFileName = PathUtils.Combine(m_basePath, "temp", Guid.NewGuid().ToString() + Path.GetExtension(cv.FileName));
                    File.WriteAllBytes(tempFileName, bytes);                    
                }
                return tempFileName;
            }

            /// <summary>
            /// Shards data by the first two and the first four characters of the storage id,
            /// creating folders on demand. For example, id '3f2a9c1e-...' maps to
            /// &lt;base&gt;/data/3f/3f2a. The id needs at least four characters or Substring
            /// throws.
            /// </summary>
            private string GenerateDataPath(FulltextIndexItem pItem)
            {
                string storageId = pItem.StorageId;
                string dataPath = PathUtils.Combine(m_basePath, "data", storageId.Substring(0, 2));
                string dir = Path.Combine(dataPath, storageId.Substring(0, 4));
                if (!Directory.Exists(dataPath))
                {
                    Directory.CreateDirectory(dataPath);
                }
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return dir;
            }

            /// <summary>
            /// Builds the same layout from a bare storage id for deletion. Both overloads must stay
            /// in step, or deletion will look in the wrong folder.
            /// </summary>
            private string GenerateDataPath(string storageId)
            {
                string dataPath = PathUtils.Combine(m_basePath, "data", storageId.Substring(0, 2));
                string dir = Path.Combine(dataPath, storageId.Substring(0, 4));
                if (!Directory.Exists(dataPath))
                {
                    Directory.CreateDirectory(dataPath);
                }
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return dir;
            }
        }

        [Command("createitem", Description = "Creates 'add' item task in queue.")]
        public class CreateItemCommand : CommandBase<CreateItemCommand.CommandLineArguments>
        {
            public class CommandLineArguments
            {
                [Argument(ArgumentType.Required, LongName = "objectid", ShortName = "id")]
                public string ObjectId = null;

                [Argument(ArgumentType.Optional, LongName = "additional_text", ShortName = "a", HelpText = "Additional text.")]
                public string AdditionalText = null;

                [Argument(ArgumentType.Optional, LongName = "version", ShortName = "v", HelpText = "If version is not specified, the latest version is indexed.")]
                public int Version = -1;
            }

            public CreateItemCommand(string[] args)
                : base(args)
            {
            }

            public override int Execute()
            {
                using (RepositoryServiceScope scope = IceNetApplication.AccessRepository())
                {
                    IFile file = IceNetApplication.Repository.Get<IFile>(Arguments.ObjectId);
                    // The version argument, -1 by default, goes straight to GetContentVersion. The
                    // resolved cv.Version, not the raw argument, is what gets queued.
                    ContentVersion cv = file.GetContentVersion(Arguments.Version);
                    FulltextIndex.IndexFile(file, cv.Version, Arguments.AdditionalText);
                }
                return 0;
            }
        }

        [Command("updateitem", Description = "Creates 'update' item task in queue.")]
        public class UpdateItemCommand : CommandBase<UpdateItemCommand.CommandLineArguments>
        {
            public class CommandLineArguments
            {
                [Argument(ArgumentType.Required, LongName = "objectid", ShortName = "id")]
                public string ObjectId = null;

                [Argument(ArgumentType.Optional, LongName = "additional_text", ShortName = "a", HelpText = "Additional text.")]
                public string AdditionalText = null;

                [Argument(ArgumentType.Optional, LongName = "version", ShortName = "v", HelpText = "If version is not specified, the latest version is indexed.")]
                public int Version = -1;
            }
            public UpdateItemCommand(string[] args)
                : base(args)
            {
            }

            public override int Execute()
            {
                using (RepositoryServiceScope scope = IceNetApplication.AccessRepository())
                {
                    IObject obj = IceNetApplication.Repository.Get<IObject>(Arguments.ObjectId);
                    IFile file;
                    // A file is queued with its content version. Any other object is queued only
                    // when additional text gives it something to index; otherwise a message is
                    // printed and 0 is still returned.
                    if (obj.TryCast<IFile>(out file))
                    {
                        ContentVersion cv = file.GetContentVersion(Arguments.Version);
                        FulltextIndex.UpdateFile(file, cv.Version, Arguments.AdditionalText);
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(Arguments.AdditionalText))
                        {
                            FulltextIndex.IndexObject(obj, Arguments.AdditionalText);
                        }
                        else
                        {
                            Console.WriteLine("Error: Only IFile object does not required additional text!");
                        }
                    }
                }
                return 0;
            }

        }

        [Command("deleteitem", Description = "Creates 'delete' item task in queue.")]
        public class DeleteItemCommand : CommandBase<DeleteItemCommand.CommandLineArguments>
        {
            public class CommandLineArguments
            {
                [Argument(ArgumentType.Required, LongName = "objectid", ShortName = "id")]
                public string ObjectId = null;
            }
            public DeleteItemCommand(string[] args)
                : base(args)
            {
            }

            public override int Execute()
            {
                using (RepositoryServiceScope scope = IceNetApplication.AccessRepository())
                {
                    // The index and data files are not touched here; the process command's
                    // DeleteItem branch removes them for queued deletions.
                    FulltextIndex.DeleteObject(Arguments.ObjectId);
                }
                return 0;
            }

        }

        [Command("deleteversionitem", Description = "Creates 'delete version' task in queue.")]
        public class DeleteVersionItemCommand : CommandBase<DeleteVersionItemCommand.CommandLineArguments>
        {
            public class CommandLineArguments
            {
                [Argument(ArgumentType.Required, LongName = "objectid", ShortName = "id")]
                public string ObjectId = null;

                [Argument(ArgumentType.Required, LongName = "version", ShortName = "v")]
                public int Version = -1;
            }

            public DeleteVersionItemCommand(string[] args)
                : base(args)
            {
            }

            public override int Execute()
            {
                using (RepositoryServiceScope scope = IceNetApplication.AccessRepository())
                {
                    // Both id and version are required because the queued DeleteFile task narrows
                    // deletion to files of that one version.
                    FulltextIndex.DeleteFile(Arguments.ObjectId, Arguments.Version);
                }
                return 0;
            }

        }

        [Command("createdummyitems", Description = "Creates a queued fulltext items. Use for testing purpose only.")]
        public class CreateDummyItemsCommand : CommandBase<CreateDummyItemsCommand.CommandLineArguments>
        {
            public class CommandLineArguments
            {
                [Argument(ArgumentType.Required, LongName = "folder", ShortName = "f", HelpText = "Local folder with test data files.")]
                public string LocalFolderPath = null;

                [Argument(ArgumentType.Required, LongName="folderid", ShortName="id")]
                public string FolderId = null;

                [Argument(ArgumentType.Required, LongName="vaultname", ShortName="v")]
                public string VaultName = null;
            }

            public CreateDummyItemsCommand(string[] args)
                : base(args)
            {
            }

            public override int Execute()
            {
                DirectoryInfo dirInfo = new DirectoryInfo(Arguments.LocalFolderPath);
                FileInfo[] finfos = dirInfo.GetFiles("*");

                using (RepositoryServiceScope scope = IceNetApplication.AccessRepository())
                {
                    var Repository = IceNetApplication.Repository;
                    IFolder folder = Repository.GetFolder(Arguments.FolderId);
                    // Each local file is read fully into memory, created as a file object in the
                    // given folder and vault, and passed to FulltextIndex. All creations, content
                    // writes and indexing requests run inside one transaction scope.
                    IceNetApplication.TransactionScope.Execute(() => 
                    { 
                        foreach (FileInfo finfo in finfos)
                        {
                            IFile f = Repository. GetObjTypeByName("Core.File").Create<IFile>(folder, finfo.Name, "Test data file.");
                            f.WriteContent(true, "Test data file.", Arguments.VaultName, finfo.Name, File.ReadAllBytes(finfo.FullName));
                            FulltextIndex.IndexFile(f);
                        }
                    });
                }
                
                return 0;

            }
        }
    }
}
