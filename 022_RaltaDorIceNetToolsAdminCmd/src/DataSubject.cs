/*
 * Provides the command-line "data" commands for moving repository folders between installations,
 * checking relationship cardinalities and updating database statistics. Export writes a folder
 * tree as XML, either as a plain .icedata file or as a zip whose "folder.icedata" entry is
 * followed by one entry per distinct file content, named by content UUID. Import reverses this in
 * two passes over the zip: first every content entry is streamed into a vault and its new UUID
 * recorded, then each XML entry is imported in a transaction that links files to those recorded
 * UUIDs. Both transfers end by printing a throughput line through a shared helper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Tools.AdminCmd.Data;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
    /// <summary>
    /// Groups the data commands as nested command classes; the only code they share is the
    /// throughput logger below.
    /// </summary>
    [Subject("data", Description = "Operations on ice.NET data.")]
    public class DataSubject
    {
        /// <summary>
        /// Prints the elapsed time since transferStart and the rate, for example 1500 objects in
        /// 0.5 s gives 3000 objects/s; a zero duration, possible when the clock does not advance,
        /// takes the second branch so the rate is never divided by zero.
        /// </summary>
        private static void LogTransferPerformance(DateTime transferStart, int objectsCount)
        {
            var transferDuration = (DateTime.UtcNow - transferStart).TotalSeconds;
            if (transferDuration > 0)
            {
                var objectsPerSecond = objectsCount/transferDuration;
                Console.WriteLine("--> processed {0:#,0} objects in {1:0.###} s: {2:0.###} objects/s.", objectsCount,
                    transferDuration, objectsPerSecond);
            }
            else
            {
                Console.WriteLine("--> transferred {0:#,0} objects in not measurable time.", objectsCount);
            }
        }

        /// <summary>
        /// Export command.
        /// </summary>
        [Command("export", Description = "Exports selected data.")]
        public class ExportCommand : ServiceCommandBase<ExportCommand.CommandLineArguments>
        {
            /// <summary>
            /// Filled by the content callback while the XML is being written, one file ID with
            /// content version per file whose bytes go into separate zip entries; read back
            /// afterwards to write those entries, so it is only complete once ExportXml has
            /// returned.
            /// </summary>
            private List<Sdk.Utils.Pair<string, ContentVersion>> m_ltFiles = new List<Sdk.Utils.Pair<string, ContentVersion>>();
            /// <summary>
            /// Export command arguments/parameters.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                /// <summary>
                /// Export filename. Extension should be .icedata (uncompressed) or .zip (compressed).
                /// </summary>
                [Argument(ArgumentType.Required, LongName = "file", ShortName = "f", HelpText = "Export filename. Extension should be .icedata (uncompressed) or .zip (compressed).")]
                public string FileName;

                /// <summary>
                /// Folder ID. Overrides /folderkey.
                /// </summary>
                [Argument(LongName = "folderid", ShortName = "fid", HelpText = "Folder ID. Overrides /folderkey.")]
                public string FolderId;

                /// <summary>
                /// Folder Key. Is overwritten by /folderid.
                /// </summary>
                [Argument(LongName = "folderkey", ShortName = "fk", HelpText = "Folder Key. Is overwritten by /folderid.")]
                public string FolderKey;

                /// <summary>
                /// Export file content (most current version).
                /// </summary>
                [Argument(LongName = "filecontent", ShortName = "fc", HelpText="Export file content (most current version).")]
                public bool IncludeContent = true;

                /// <summary>
                /// Export objects and subfolders of the folder, not the folder itself.
                /// </summary>
                [Argument(LongName = "skipbasefolder", ShortName = "sbf", HelpText = "Export objects and subfolders of the folder, not the folder itself. Default is false.")]
                public bool SkipBaseFolder;

                /// <summary>
                /// Use Zip64 format. This is incompatible with Windows XP and older versions of WinZip but enables
                /// compressed content > 4 GB.
                /// </summary>
                [Argument(LongName = "zip64", ShortName = "z64", HelpText = "Use Zip64 format. This is incompatible with Windows XP and older versions of WinZip but enables compressed content > 4 GB.")]
                public bool UseZip64;

                /// <summary>
                /// Continue on failure. File content export errors are reported (and result in damaged/incomplete file content
                /// in the export result) but do not cancel the export process.
                /// </summary>
                [Argument(LongName = "cof", HelpText = "Continue on failure. File content export errors are reported (and result in damaged/incomplete file content in the export result) but do not cancel the export process.")]
                public bool ContinueOnFailure;
            }

            /// <summary>
            /// Export command.
            /// </summary>
            public ExportCommand(string[] args) : base(args) { }

            /// <summary>
            /// Chooses the output format from the file name alone: a ".zip" suffix in any letter
            /// case gives the zip layout, any other name gives plain XML without file content
            /// bytes.
            /// </summary>
            protected override int DoExecute()
            {
                var transferStart = DateTime.UtcNow;
                int objectsCount = 0;

                // The target file is created, replacing any existing one, before the folder
                // arguments are checked in ExportXml.
                bool compressedFormat = Arguments.FileName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase);
                using (var fileStream = File.Create(Arguments.FileName))
                {
                    if (compressedFormat)
                    {
                        using (var zipStream = Sdk.Utils.ZipUtils.CreateCompatibleZipOutputStream(fileStream))
                        {
                            // Zip64 is switched on only when requested; otherwise the library's
                            // default setting from the compatible stream helper applies.
                            if (Arguments.UseZip64)
                                zipStream.UseZip64 = UseZip64.On;

                            // this is the XML
                            var xmlEntry = new ZipEntry("folder.icedata");
                            xmlEntry.DateTime = DateTime.Now;
                            zipStream.PutNextEntry(xmlEntry);

                            // The XML has to be written before the content loop, because writing
                            // it is what fills m_ltFiles through the WriteFileContent callback.
                            ExportXml(zipStream, out objectsCount);

                            zipStream.CloseEntry();

                            // streaming access to file contents

                            Dictionary<string, object> deviceIds = new Dictionary<string, object>();

                            // Several files or versions can share one content UUID; the dictionary
                            // acts as a set so each UUID becomes exactly one zip entry, for
                            // example three files pointing at the same content produce one entry.
                            foreach (var pair in m_ltFiles)
                            {
                                if (!deviceIds.ContainsKey(pair.Second.ContentUuid))
                                {
                                    deviceIds.Add(pair.Second.ContentUuid, null);

                                    // this is the file content
                                    var contentEntry = new ZipEntry(pair.Second.ContentUuid);
                                    contentEntry.DateTime = DateTime.Now;
                                    zipStream.PutNextEntry(contentEntry);

                                    // The entry is closed even when ExportFile swallowed an error
                                    // under /cof, so the zip then holds a partial entry for that
                                    // UUID.
                                    ExportFile(zipStream, pair.First, pair.Second);

                                    zipStream.CloseEntry();
                                }
                            }
                        }
                    }
                    else
                    {
                        // uncompressed format: XML only
                        ExportXml(fileStream, out objectsCount);
                    }
                }

                LogTransferPerformance(transferStart, objectsCount);

                return 0;
            }

            /// <summary>
            /// Wraps the exporter output in a single root element, chooses the start folder from
            /// /folderid or else /folderkey, and reports an object count taken from the repository
            /// afterwards rather than from the exporter.
            /// </summary>
            private void ExportXml(Stream pStream, out int objectsCount)
            {
                var settings = new System.Xml.XmlWriterSettings();
                // Keeps the underlying stream open when the writer closes, which the zip path
                // needs so it can close the entry and append content entries after this method
                // returns.
                settings.CloseOutput = false;
                settings.OmitXmlDeclaration = false;
                settings.Indent = true;

                using (var xmlWriter = System.Xml.XmlWriter.Create(pStream, settings))
                {
                    xmlWriter.WriteStartElement("D5");

                    IXmlDataExporter exporter = XmlFactory.CreateDataExporter(Sdk.IceNetApplication.Repository);
                    IFolder folder;
                    // A non-empty folder ID wins over the folder key; when both are empty the
                    // method throws before anything but the root start tag has been written.
                    if (!string.IsNullOrEmpty(Arguments.FolderId))
                    {
                        folder = Repository.GetFolder(Arguments.FolderId);
                    }
                    else if (!string.IsNullOrEmpty(Arguments.FolderKey))
                    {
                        folder = Repository.GetFolderByKey(Arguments.FolderKey);
                    }
                    else
                    {
                        throw new ApplicationException("Parameter error: /folderid or /folderkey has to be set");
                    }

                    // With /skipbasefolder the direct child folders and direct objects are queued
                    // individually, so the base folder itself does not appear in the XML while its
                    // children are still exported recursively.
                    if (Arguments.SkipBaseFolder)
                    {
                        foreach (var subFolder in folder.GetChildFolders())
                            exporter.Folders.Add(subFolder);
                        foreach (var obj in folder.GetObjects())
                            exporter.Objects.Add(obj);
                    }
                    else
                    {
                        exporter.Folders.Add(folder);
                    }

                    exporter.Recursive = true;
                    exporter.IncludeFiles = true;
                    // Without /filecontent no callback is attached, so m_ltFiles stays empty and
                    // the zip gets only the XML entry.
                    if (Arguments.IncludeContent)
                        exporter.WriteFileContent += Exporter_WriteFileContent;
                    exporter.Export(xmlWriter);
                    
                    xmlWriter.WriteEndElement();
                    xmlWriter.Flush();
                    xmlWriter.Close();

                    // Counts objects of the root object type across the folder tree under the
                    // chosen folder; with /skipbasefolder this is still the tree of the base
                    // folder.
                    objectsCount = Sdk.Utils.ModelUtils.GetObjectsOfType(Repository, Repository.RootObjType, true, FindRange.FolderTree, folder, 0).Length;
                }
            }

            /// <summary>
            /// Called by the exporter for each file content version; a content either goes inline
            /// into the XML at the writer's current position or is queued for a later zip entry,
            /// never both.
            /// </summary>
            private void Exporter_WriteFileContent(object sender, RaltaDor.IceNet.Core.Xml.WriteFileContentEventArgs e)
            {
                // The type name is checked for existence first so GetObjTypeByName is only asked
                // for a type the repository has; repositories without that type queue every
                // content.
                if (Sdk.Utils.ModelUtils.ExistsObjTypeName(Repository, "IceNet.Development.Chart") &&
                    e.File.IsOf(Repository.GetObjTypeByName("IceNet.Development.Chart")))
                {
                    // chart content is written inline into the XML
                    byte[] biContent;
                    // The whole version is read into memory at once, unlike the chunked copy used
                    // for queued contents.
                    e.File.ReadContent(e.ContentVersion.Version, out biContent);
                    e.XmlWriter.WriteElementString("Content", Convert.ToBase64String(biContent));
                }
                else
                {
                    m_ltFiles.Add(Sdk.Utils.Pair.Make(e.File.Id, e.ContentVersion));
                }
            }

            /// <summary>
            /// Copies one content version into the current zip entry in chunks of at most 8 MB,
            /// printing one dot per chunk, for example a 20 MB content is read as 8, 8 and 4 MB.
            /// </summary>
            private void ExportFile(Stream pStream, string objectId, ContentVersion contentVersion)
            {
                Console.Write("Exporting content [UUID=" + contentVersion.ContentUuid + "]");

                try
                {
                    IFile file = Repository.Get<IFile>(objectId);
                    long length = file.GetContentSize(contentVersion.Version);
                    byte[] aBuffer = new byte[1024 * 1024 * 8]; // using an 8 MB buffer should be fine, even for super computers

                    long index = 0;
                    while (index < length)
                    {
                        Console.Write(".");
                        // The minimum is never larger than the buffer length, so the cast to int
                        // cannot overflow even for contents over 2 GB.
                        int partSize = (int)Math.Min(aBuffer.Length, length - index);
                        // The read hands back a buffer through the out parameter, and only its
                        // first partSize bytes are written.
                        file.ReadContentPart(contentVersion.Version, index, partSize, out aBuffer);
                        pStream.Write(aBuffer, 0, partSize);
                        index += partSize;
                    }
                }
                catch (Exception e)
                {
                    // Ends the line of progress dots before the error text; with /cof the bytes
                    // already written stay in the entry, otherwise the exception propagates and
                    // aborts the whole export.
                    Console.WriteLine();
                    Console.WriteLine("Error exporting file content [UUID=" + contentVersion.ContentUuid + "]: " + e.Message);
                    if (Arguments.ContinueOnFailure)
                        Console.WriteLine("Export process continues.");
                    else
                        throw;
                }
                
                Console.WriteLine();
            }
        }

        /// <summary>
        /// Import command.
        /// </summary>
        [Command("import", Description = "Imports data from file.")]
        public class ImportCommand : ServiceCommandBase<ImportCommand.CommandLineArguments>
        {
            /// <summary>
            /// Maps a zip entry name, which the export sets to the source content UUID, to the UUID
            /// of the content created in the target vault; filled by the first zip pass and read by
            /// ImportXml in the second, so content entries must be imported before any XML. A
            /// repeated entry name makes Add throw.
            /// </summary>
            private Dictionary<string, string> m_dcImportUuid2ContentUuid = new Dictionary<string, string>();

            /// <summary>
            /// Import command arguments/parameters.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                /// <summary>
                /// Export filename. Extension should be .icedata (uncompressed) or .zip (compressed).
                /// </summary>
                [Argument(LongName = "file", ShortName = "f", HelpText = "Export filename. Extension should be .icedata (uncompressed) or .zip (compressed).")]
                public string FileName;

                /// <summary>
                /// Folder ID. Overrides /folderkey.
                /// </summary>
                [Argument(LongName = "folderid", ShortName = "fid", HelpText = "Folder ID. Overrides /folderkey.")]
                public string FolderId;

                /// <summary>
                /// Folder Key. Is overwritten by /folderid.
                /// </summary>
                [Argument(LongName = "folderkey", ShortName = "fk", HelpText = "Folder Key. Is overwritten by /folderid.")]
                public string FolderKey;

                /// <summary>
                /// Continue on failure. File content import errors are reported (and result in damaged/incomplete file content
                /// in the import result) but do not cancel the import process.
                /// </summary>
                [Argument(LongName = "cof", HelpText = "Continue on failure. File content import errors are reported (and result in damaged/incomplete file content in the import result) but do not cancel the import process.")]
                public bool ContinueOnFailure;

                /// <summary>
                /// Import keys from file. This option can cause the import to fail because of duplicate keys.
                /// </summary>
                [Argument(LongName = "impkeys", ShortName = "ik", HelpText = "Import keys from file. This option can cause the import to fail because of duplicate keys.")]
                public bool ImportKeys;

                /// <summary>
                /// Import permissions from file.
                /// </summary>
                [Argument(LongName = "impperm", HelpText="Import permissions from file.")]
                public bool ImportPermissions;

                /// <summary>
                /// Sets ACLs inherited from the target folder for imported folders.
                /// </summary>
                [Argument(LongName = "acl", HelpText = "Sets default ACLs for imported folders.")]
                public bool SetAcl;

                /// <summary>
                /// Vault to import file content.
                /// </summary>
                [Argument(LongName = "vaultname", ShortName = "v", HelpText = "Vault to import file content. Default is System.Database.")]
                public string VaultName = "System.Database";
            }

            /// <summary>
            /// Parses the command line into the import arguments through the shared base.
            /// </summary>
            public ImportCommand(string[] args) : base(args) { }

            /// <summary>
            /// Detects the format from the file's first two bytes instead of its extension, then
            /// imports content entries before XML documents so that every content UUID mapping
            /// exists when files are linked.
            /// </summary>
            protected override int DoExecute()
            {
                var transferStart = DateTime.UtcNow;
                int objectsCount = 0;

                // determine the format type (.icedata = uncompressed, .zip = compressed)
                bool compressedFormat = false;
                using (var fileStream = File.OpenRead(Arguments.FileName))
                {
                    var aBuffer = new byte[2];
                    // A file shorter than two bytes leaves the buffer zeroed, so it is treated as
                    // uncompressed XML.
                    fileStream.Read(aBuffer, 0, 2);
                    // "PK" is the signature that starts a zip local file header.
                    if (aBuffer[0] == (byte)'P' && aBuffer[1] == (byte)'K')
                        compressedFormat = true;
                }

                if (compressedFormat)
                {
                    using (var fileStream = File.OpenRead(Arguments.FileName))
                    using (var zipStream = new ZipInputStream(fileStream))
                    {
                        var entry = zipStream.GetNextEntry();
                        while (entry != null)
                        {
                            // Directory entries are skipped; only the last path segment of an
                            // entry name is used, so folders inside the zip do not affect
                            // matching.
                            if (entry.IsFile)
                            {
                                string entryName = Path.GetFileName(entry.Name);
                                long entrySize = entry.Size;
                                switch (entryName)
                                {
                                    case "folder.icedata":
                                        // support multiple XML documents, processed at the end
                                        break;
                                    default:
                                        // Every file entry other than the XML is treated as file
                                        // content and streamed straight from the zip input, which
                                        // at that point reads only the current entry.
                                        ImportFile(zipStream, entryName, entrySize);
                                        break;
                                }
                            }

                            entry = zipStream.GetNextEntry();
                        }
                    }

                    // Dear reader, there may or may not have been piped several documents into the stream, all these documents are
                    // imported in one atomic operation.
                    // It is assumed that UUIDs in all documents are unique!
                    // It is *NOT POSSIBLE* to restart the import process if an exception occured in the middle of
                    // importing multiple XML documents.
                    // You have been warned.

                    using (var fileStream = File.OpenRead(Arguments.FileName))
                    using (var zipStream = new ZipInputStream(fileStream))
                    {
                        var entry = zipStream.GetNextEntry();
                        while (entry != null)
                        {
                            // The zip is reopened for a second pass because the forward-only input
                            // stream cannot rewind; each XML entry gets its own import transaction
                            // and the count from the last one is reported.
                            if (entry.IsFile && Path.GetFileName(entry.Name) == "folder.icedata")
                                ImportXml(zipStream, out objectsCount);
                            entry = zipStream.GetNextEntry();
                        }
                    }
                }
                else
                {
                    // uncompressed format: XML only
                    using (var fileStream = File.OpenRead(Arguments.FileName))
                    {
                        ImportXml(fileStream, out objectsCount);
                    }
                }

                LogTransferPerformance(transferStart, objectsCount);

                return 0;
            }

            /// <summary>
            /// Positions the reader on the first Data element and imports it into the chosen folder
            /// inside one repository transaction, then applies keys, file contents, permissions and
            /// ACLs in that same transaction.
            /// </summary>
            private void ImportXml(Stream pStream, out int objectsCount)
            {
                // The reader is not disposed here; the caller's using block closes the underlying
                // stream.
                System.Xml.XmlReader pXmlReader = System.Xml.XmlReader.Create(pStream);
                if (!pXmlReader.IsStartElement())
                    throw new ApplicationException("XML error: no start tag found");

                // ReadToDescendant searches below the root start element found above, so a Data
                // element elsewhere in the document is not found.
                if (!pXmlReader.ReadToDescendant("Data"))
                    throw new ApplicationException("XML error: Data tag missing");

                // Needed because C# does not let an anonymous method assign an out parameter; the
                // value is copied out after the transaction returns.
                int objectsCountTemp = 0;

                Repository.ExecuteTransaction(delegate {
                    IXmlDataImporter importer = XmlFactory.CreateDataImporter(Repository);
                    IFolder folder;
                    if (!string.IsNullOrEmpty(Arguments.FolderId))
                    {
                        folder = Repository.GetFolder(Arguments.FolderId);
                    }
                    else if (!string.IsNullOrEmpty(Arguments.FolderKey))
                    {
                        folder = Repository.GetFolderByKey(Arguments.FolderKey);
                    }
                    else
                    {
                        throw new ApplicationException("Parameter error: /folderid or /folderkey has to be set");
                    }

                    importer.Import(pXmlReader, folder);
                    // The reported count is the number of object IDs the importer created for this
                    // document.
                    objectsCountTemp = importer.ObjectIds.Count;

                    if (Arguments.ImportKeys)
                    {
                        // install keys after all objects have been added successfully
                        foreach (var pair in importer.FolderKeys)
                            Repository.GetFolder(pair.Value).AddKey(pair.Key);
                        // Keys are taken from the importer's dictionaries as key to ID, so each
                        // lookup is by the ID assigned during this import; a key that already
                        // exists elsewhere can make the transaction fail, as the /impkeys help
                        // warns.
                        foreach (var pair in importer.ObjectKeys)
                            Repository.GetObject(pair.Value).AddKey(pair.Key);
                    }

                    // write file content
                    foreach (string fileId in importer.Files.Keys)
                    {
                        ObjectInfo entry = importer.Files[fileId];

                        // File IDs the repository cannot return are skipped silently instead of
                        // failing the import.
                        var file = Repository.Get<IFile>(fileId);
                        if (file == null)
                            continue; // this seems to happen in weird versions...

                        foreach (var content in entry.FileContent)
                        {
                            if (content.Content != null)
                            {
                                // Content whose bytes the importer already holds is written as a
                                // new content into the vault named by /vaultname.
                                file.WriteContent(true, content.Description, Arguments.VaultName, content.FileName, content.Content);
                            }
                            else
                            {
                                string mappedUuid;
                                // Other contents are linked to the content created in the first
                                // zip pass; for a plain .icedata file the map is empty, so every
                                // such content only produces the message below.
                                if (m_dcImportUuid2ContentUuid.TryGetValue(content.ContentUuid, out mappedUuid))
                                {
                                    file.ConnectContent(true, content.Description, content.FileName, mappedUuid);
                                }
                                else
                                {
                                    // primary files, often generated by reports, may be empty and are not exported/imported
                                    Console.WriteLine("File content [UUID=" + content.ContentUuid + "] is missing from import file.");
                                }
                            }
                        }
                    }

                    if (Arguments.ImportPermissions)
                        Sdk.Utils.XmlUtils.ImportAuthorization(Repository, importer);

                    // The target folder's authorizations are read once, then every imported folder
                    // gets Administration for the tool's user followed by a copy of each target
                    // folder entry, for example a target with two entries adds three
                    // authorizations per imported folder.
                    if (Arguments.SetAcl)
                    {
                        AuthorizationEntry[] rlAuthorization = Repository.GetAuthorizations(folder);
                        foreach (var fid in importer.FolderIds)
                        {
                            Repository.AddAuthorization(AuthorizedItemType.Object, fid, Sdk.IceNetApplication.IceNetUserName,
                                                        AuthorizationLevel.Administration);
                            foreach (var entry in rlAuthorization)
                            {
                                Repository.AddAuthorization(AuthorizedItemType.Object, fid, entry.PartyName,
                                                            entry.Authorization);
                            }
                        }
                    }
                });

                objectsCount = objectsCountTemp;
            }

            /// <summary>
            /// Database vaults get the whole content copy inside one repository transaction; other
            /// vault types run without an outer one, leaving only the inner transaction around
            /// content creation.
            /// </summary>
            private void ImportFile(Stream pStream, string fileName, long fileSize)
            {
                Console.Write("Importing content [UUID=" + fileName + "]");

                // The vault is looked up by name for each entry.
                IVault pVault = Repository.GetVaultByName(Arguments.VaultName);
                if (pVault.VaultType == VaultType.DatabaseVault)
                {
                    Repository.ExecuteTransaction(delegate {
                        DoImportFile(pStream, pVault, fileName, fileSize);
                    });
                }
                else
                {
                    DoImportFile(pStream, pVault, fileName, fileSize);
                }

                Console.WriteLine();
            }
            
            /// <summary>
            /// Creates a content record sized from the zip entry, streams the entry through the
            /// vault protocol and records the old-to-new UUID mapping that ImportXml later uses to
            /// link files.
            /// </summary>
            private void DoImportFile(Stream pStream, IVault pVault, string fileName, long fileSize)
            {
                // create the content here to be in a transaction if required
                FileContent content = default(FileContent);
                Repository.ExecuteTransaction(delegate
                {
                    content = pVault.CreateFileContent(fileSize);
                });

                IVaultProtocol pVaultProtocol = pVault.GetProtocol();
                byte[] aBuffer = new byte[1024 * 1024 * 8]; // using an 8 MB buffer should be fine, even for super computers

                bool first = true;
                int read;
                // The zip input stream returns zero at the end of the current entry, so the loop
                // copies exactly one entry.
                while ((read = pStream.Read(aBuffer, 0, aBuffer.Length)) > 0)
                {
                    Console.Write(".");
                    // The first chunk creates the stored content and every later chunk is
                    // appended, for example 20 MB arrives as create 8 MB, append 8 MB, append 4
                    // MB.
                    if (first)
                    {
                        pVaultProtocol.CreateFileContent(content.Uuid, Trim(aBuffer, read));
                        first = false;
                    }
                    else
                    {
                        pVaultProtocol.AppendFileContent(content.Uuid, Trim(aBuffer, read));
                    }
                }
                
                // Recorded even for an empty entry, where the loop never ran and the protocol
                // received no call.
                m_dcImportUuid2ContentUuid.Add(fileName, content.Uuid);
            }

            // trim a byte array
            private byte[] Trim(byte[] aBuffer, int size)
            {
                // A full buffer is passed unchanged; a partial read is copied into a new array of
                // exactly the read size, for example 3 MB read into the 8 MB buffer yields a 3 MB
                // array, so the protocol never sees stale bytes.
                if (aBuffer.Length == size)
                    return aBuffer;
                byte[] aTemp = new byte[size];
                Array.Copy(aBuffer, aTemp, size);
                return aTemp;
            }
        }

        /// <summary>
        /// Check cardinality command.
        /// </summary>
        [Command("checkcard", Description = "Checks relationship cardinalities.")]
        public class CheckCardinalityCommand : ServiceCommandBase<CheckCardinalityCommand.CommandLineArguments>
        {
            /// <summary>
            /// Check cardinality command arguments/parameters.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                /// <summary>
                /// Checks relationships of a specific object type.
                /// </summary>
                [Argument(LongName = "objtype", ShortName = "ot", HelpText = "Object type name.")]
                public string ObjTypeName = "";

                /// <summary>
                /// Checks a specific relationship type.
                /// </summary>
                [Argument(LongName = "reltype", ShortName = "rt", HelpText = "Relation type name.")]
                public string RelTypeName = "";

                /// <summary>
                /// Relationship direction.
                /// </summary>
                [Argument(LongName = "direction", ShortName = "dir", HelpText = "Relationship direction. Default is 'Forward'.")]
                public RaltaDor.IceNet.Core.Model.RelDirection Direction;

                /// <summary>
                /// Minimum cardinality.
                /// </summary>
                [Argument(LongName = "minimum", ShortName = "min", HelpText = "Minimum cardinality.")]
                public int Min = -1;

                /// <summary>
                /// Maximum cardinality.
                /// </summary>
                [Argument(LongName = "maximum", ShortName = "max", HelpText = "Maximum cardinality.")]
                public int Max = -1;

                /// <summary>
                /// Treat Aggregation as cardinality 1. Other entering relationships/aggregations are reported as errors.
                /// </summary>
                [Argument(LongName = "aggregation", ShortName = "agg", HelpText = "Treat Aggregation as cardinality 1. Default is: Aggregation is treated as cardinality 0..1.")]
                public bool Aggregation;

                /// <summary>
                /// Processing chunk size.
                /// </summary>
                [Argument(LongName = "chunksize", ShortName = "cs", HelpText = "Processing chunk size, default is 1000.")]
                public int ChunkSize = 1000;
            }

            /// <summary>
            /// Parses the command line into the cardinality check arguments through the shared
            /// base.
            /// </summary>
            public CheckCardinalityCommand(string[] args) : base(args) { }

            /// <summary>
            /// Runs a single-rule check when any of object type, relationship type, minimum or
            /// maximum is set, otherwise a check over the whole repository.
            /// </summary>
            protected override int DoExecute()
            {
                // -1 is the "not given" marker for both bounds and an empty string for both names;
                // /direction cannot be detected this way because its default is indistinguishable
                // from an explicit value.
                if (!String.IsNullOrEmpty(Arguments.ObjTypeName) ||
                    !String.IsNullOrEmpty(Arguments.RelTypeName) ||
                    Arguments.Min != -1 ||
                    Arguments.Max != -1)
                {
                    // A partial rule is rejected with usage text and exit code -1, for example
                    // giving only /min 1 without /objtype and /reltype.
                    if (String.IsNullOrEmpty(Arguments.ObjTypeName) ||
                        String.IsNullOrEmpty(Arguments.RelTypeName) ||
                        (Arguments.Min == -1 && Arguments.Max == -1)
                        )
                    {
                        Console.WriteLine("Arguments error: if one of /objtype, /reltype, /direction, /minimum or /maximum is provided all of /objtype, /reltype, /direction and at least one of /minimum or /maximum must be provided.");
                        Console.WriteLine();
                        Console.WriteLine("Arguments:");
                        Console.WriteLine();
                        Console.WriteLine(Parser.ArgumentsUsage(typeof(CommandLineArguments)));
                        return -1;
                    }
                    IObjType objType = Repository.GetObjTypeByName(Arguments.ObjTypeName);
                    IRelType relType = Repository.GetRelTypeByName(Arguments.RelTypeName);
                    // A missing bound becomes open-ended, for example /min 1 alone checks the
                    // range 1 to Int32.MaxValue and /max 3 alone checks 0 to 3.
                    int minimum = Arguments.Min != -1 ? Arguments.Min : 0;
                    int maximum = Arguments.Max != -1 ? Arguments.Max : Int32.MaxValue;
                    // The /aggregation flag is passed only to the repository-wide check, so it has
                    // no effect on a single-rule check.
                    new CardinalityChecker(Repository) { ChunkSize = Arguments.ChunkSize }.Check(objType, relType, Arguments.Direction, minimum, maximum);
                }
                else
                {
                    new CardinalityChecker(Repository) { Aggregation = Arguments.Aggregation, ChunkSize = Arguments.ChunkSize }.Check();
                }
                return 0;
            }
        }

        /// <summary>
        /// Statistics command.
        /// </summary>
        [Command("upstat", Description = "Updates database statistics.")]
        public class UpdateStatisticsCommand : ServiceCommandBase<UpdateStatisticsCommand.CommandLineArguments>
        {
            /// <summary>
            /// Statistics command arguments/parameters.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase { }

            public UpdateStatisticsCommand(string[] args) : base(args) { }

            /// <summary>
            /// Hands the whole statistics update to the repository statistics helper and always
            /// returns 0 unless it throws.
            /// </summary>
            protected override int DoExecute()
            {
                var statisticsUpdater = new Data.DataVolumeStatistics(Repository);
                statisticsUpdater.Update();
                return 0;
            }
        }
    }
}
