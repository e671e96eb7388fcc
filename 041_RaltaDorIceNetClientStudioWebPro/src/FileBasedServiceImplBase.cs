using System;
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml;
using System.Reflection;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Core.Model.File;

namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    /// <summary>
    /// Base class for project based service clients.
    /// </summary>
    public abstract class FileBasedServiceImplBase
    {
        #region Private data members

        private Assembly[] m_aBusinessLogic;
        private string m_filePath;
        private IRepository m_pRepository = null;
        private string m_sessionVaultDirectory;
        private Dictionary<string, string> m_dcProperties = new Dictionary<string, string>();

        #endregion Private data members



        #region Constructor

        /// <summary>
        /// Default constructor.
        /// Does no extension loading.
        /// </summary>
        public FileBasedServiceImplBase() : this(new Assembly[] { } )
        {
        }

        /// <summary>
        /// Constructor using extensions.
        /// </summary>
        /// <param name="aBusinessLogic">Array that of assemblies containing extension code.</param>
        public FileBasedServiceImplBase(Assembly[] aBusinessLogic)
        {
            this.m_aBusinessLogic = aBusinessLogic;
            // Every instance starts with an empty repository, so Repository is never null after
            // construction.
            this.FileNew();
        }

        #endregion Constructor



        #region File actions

        /// <summary>
        /// Opens a new project.
        /// </summary>
        public virtual void FileNew()
        {
            m_filePath = null;
            m_sessionVaultDirectory = null;

            m_pRepository = CreateRepository();
            m_dcProperties.Clear();
        }

        /// <summary>
        /// Opens a project file.
        /// </summary>
        /// <param name="filePath">File that shall be opened.</param>
        /// <exception cref="ApplicationException">Thrown when file couldn't be found or packages&objects couldn't be read.</exception>
        public virtual void FileOpen(string filePath)
        {
            if (!File.Exists(filePath))
                throw new ApplicationException("File not found.");

            m_filePath = filePath;
            m_sessionVaultDirectory = null;

            // A new repository is built per project, and the session vault is reset so files from
            // the previous project are not reused.
            m_pRepository = CreateRepository();
            m_dcProperties.Clear();

            LoadZipProject();
        }

        /// <summary>
        /// Saves the file to last save location.
        /// </summary>
        /// <exception cref="ApplicationException">Thrown when there is no set and available file path yet.</exception>
        public virtual void FileSave()
        {
            if (String.IsNullOrEmpty(m_filePath))
                throw new ApplicationException("No file set.");

            FileSaveAs(m_filePath);
        }

        /// <summary>
        /// Save the project.
        /// If file already exists it will create a *.bak file that contains the old content.
        /// </summary>
        /// <param name="filePath">File path in which shall be saved.</param>
        public virtual void FileSaveAs(string filePath)
        {
            // Create backup file
            if (File.Exists(filePath))
            {
                // Timestamp to the second, e.g. "proj.ice.2024-05-01_13-45-09.bak"; a second save
                // within the same second overwrites that backup.
                string time = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                string backupFileName = filePath + "." + time + ".bak";
                File.Copy(filePath, backupFileName, true);
            }

            // File name has changed? -> copy original file
            if (m_filePath != null && m_filePath != filePath && File.Exists(m_filePath))
                File.Copy(m_filePath, filePath, true);

            // The path is switched before writing so SaveZipProject and later on-demand extraction
            // use the new archive.
            m_filePath = filePath;
            SaveZipProject();
        }

        /// <summary>
        /// List of saved properties from project file.
        /// </summary>
        public IDictionary<string, string> FileProperties
        {
            get { return m_dcProperties; }
        }

        /// <summary>
        /// Gets or sets the session vault directory.
        /// If the directory hasn't been set or created yet, SessionVaultDirectoryCreated is invoked.
        /// </summary>
        public string SessionVaultDirectory
        {
            get
            {
                // Created lazily with a GUID-named temp folder, so each instance gets its own
                // folder; a null or empty value set through the setter triggers a fresh one on
                // next read.
                if (String.IsNullOrEmpty(m_sessionVaultDirectory))
                {
                    m_sessionVaultDirectory =
                        Path.Combine(Path.GetTempPath(), "icesession_" + Guid.NewGuid().ToString());
                    Directory.CreateDirectory(m_sessionVaultDirectory);

                    // Raised only when this getter creates the folder, not when a path is assigned
                    // through the setter.
                    if (SessionVaultDirectoryCreated != null)
                        SessionVaultDirectoryCreated(this, new EventArgs());
                }
                return m_sessionVaultDirectory;
            }
            set
            {
                m_sessionVaultDirectory = value;
            }
        }


        /// <summary>
        /// Is called when session vault directory is queried for first time.
        /// </summary>
        public event EventHandler<EventArgs> SessionVaultDirectoryCreated;

        /// <summary>
        /// Gets the repository of the current project.
        /// </summary>
        protected IRepository Repository
        {
            get { return m_pRepository; }
        }
        #endregion File actions


        #region IO from & to Archives

        /// <summary>
        /// Class defines extracted file.
        /// </summary>
        private class ExportFileInfo
        {
            /// <summary>
            /// File object.
            /// </summary>
            public IFile File;

            /// <summary>
            /// Contnet version object containing new attributes.
            /// </summary>
            public ContentVersion ContentVersion;

            /// <summary>
            /// Constructor setting attributes.
            /// </summary>
            /// <param name="pFile"></param>
            /// <param name="sContentVersion"></param>
            public ExportFileInfo(IFile pFile, ContentVersion sContentVersion)
            {
                this.File = pFile;
                this.ContentVersion = sContentVersion;
            }
        }

        /// <summary>
        /// Load the repositories packages and objects from project file.
        /// </summary>
        /// <exception cref="ApplicationException">Thrown when loading packages or objects fails.</exception>
        private void LoadZipProject()
        {
            // The null password opens the archive unencrypted. Packages must be imported before
            // objects, since objects refer to model types; properties are optional and missing
            // info.xml leaves the dictionary empty.
            using (ZipFile zipFile = new ZipFile(m_filePath,null))
            {
                // Retrieve packages and objects from Zip archive
                byte[] packagesFileBuffer = ZipRetrieveEntry(zipFile, "packages.icemodel");
                byte[] objectsFileBuffer = ZipRetrieveEntry(zipFile, "objects.icedata");
                byte[] infoFileBuffer = ZipRetrieveEntry(zipFile, "info.xml");

                if (packagesFileBuffer == null)
                    throw new ApplicationException("No packages found in project file.");
                // Import order matters: objects can only be mapped once their package types exist
                // in the repository.
                ImportPackages(packagesFileBuffer);

                // Objects are imported as last element to avoid unexpected mapping exceptions.
                if (objectsFileBuffer == null)
                    throw new ApplicationException("No objects found in project file.");
                ImportObjects(objectsFileBuffer);

                if (infoFileBuffer != null)
                    ImportProperties(infoFileBuffer);

                // Files or file info's will be loaded on demand.
            }
        }

        /// <summary>
        /// Saves packages, objects to project file. Additionally all new files will be imported & saved.
        /// </summary>
        private void SaveZipProject()
        {
            // Decides whether the archive is patched in place or created from scratch; this also
            // controls whether AnalyzeArchive reads existing entries.
            bool updateFile = File.Exists(m_filePath);

            List<ExportFileInfo> ltExportedFiles = null;

            // Serialize packages & objects & properties
            byte[] packagesFileBuffer = ExportPackagesToBytes();
            // Collects every file content version reached by the exporter, which drives which
            // attached files are kept, inserted or refreshed in the archive.
            byte[] objectsFileBuffer = ExportObjectsToBytes(out ltExportedFiles);
            byte[] infoFileBuffer = ExportPropertiesToBytes();

            // Analyze archive & get file status
            List<string> filesToRemove = null;
            List<ExportFileInfo> filesToUpdate = null;
            List<ExportFileInfo> filesToInsert = null;
            // Must run before the archive is rewritten below, because it reads the existing entry
            // list and sizes from the file on disk.
            this.AnalyzeArchive(updateFile, ltExportedFiles, out filesToRemove, out filesToUpdate, out filesToInsert);

            // Find out which files should be loaded from session vault
            List<string> filesToLoadFromSession = null;
            this.LocateFiles(filesToUpdate, out filesToLoadFromSession);
            List<string> ltFilesToInsertLoadedFromSession = null;
            this.LocateFiles(filesToInsert, out ltFilesToInsertLoadedFromSession);

            // Package, Object & file persisting
            if (updateFile)
            {
                // The three fixed entries are replaced by delete-then-add; the attached files are
                // handled in a second update pass on the reopened archive.
                using (var archive = new ZipFile(m_filePath, null))
                {
                    archive.BeginUpdate();

                    this.ZipUpdateEntry(archive, packagesFileBuffer, "packages.icemodel");
                    this.ZipUpdateEntry(archive, objectsFileBuffer, "objects.icedata");
                    this.ZipUpdateEntry(archive, infoFileBuffer, "info.xml");

                    archive.CommitUpdate();
                }
            }
            else
            {
                // A new archive gets only the fixed entries here; attached files are added in the
                // pass below, which reopens the file just created.
                using (var archive = ZipFile.Create(m_filePath))
                {
                    archive.BeginUpdate();

                    this.ZipAddEntry(archive, packagesFileBuffer, "packages.icemodel");
                    this.ZipAddEntry(archive, objectsFileBuffer, "objects.icedata");
                    this.ZipAddEntry(archive, infoFileBuffer, "info.xml");

                    archive.CommitUpdate();
                }
            }

            // File persisting
            using (var archive = new ZipFile(m_filePath, null))
            {
                archive.BeginUpdate();

                foreach (string removingFile in filesToRemove)
                    this.ZipDeleteEntry(archive, removingFile);

                foreach (string updatingFile in filesToLoadFromSession)
                    this.ZipUpdateEntryFromSessionFile(archive, updatingFile);

                foreach (string addingFile in ltFilesToInsertLoadedFromSession)
                    this.ZipAddEntryFromSessionFile(archive, addingFile);

                archive.CommitUpdate();
            }
        }

        /// <summary>
        /// Locates related files in session folder.
        /// </summary>
        /// <param name="files"></param>
        /// <param name="filesToLoadFromSession"></param>
        private void LocateFiles(List<ExportFileInfo> files, out List<string> filesToLoadFromSession)
        {
            filesToLoadFromSession = new List<string>();
            foreach (ExportFileInfo ufi in files)
            {
                string sessionFileName = this.MakeSessionFileName(
                    ufi.ContentVersion.ContentUuid, ufi.ContentVersion.FileName);
                filesToLoadFromSession.Add(sessionFileName);
            }
        }

        /// <summary>
        /// Analyzes the archive and splits the extracted files list into the different categories.
        /// </summary>
        /// <param name="updateFile">Indicator value if archive already exists. (False will skip file list extraction from archive)</param>
        /// <param name="ltFilesToExport">List of exported files.</param>
        /// <param name="filesToRemove">List of file names that are used in archive but no longer needed.</param>
        /// <param name="filesToUpdate">List of exported files that contain already existing file indicator but have to update their file buffer.</param>
        /// <param name="filesToInsert">List of exported files that need to be inserted into archive.</param>
        private void AnalyzeArchive(bool updateFile, List<ExportFileInfo> ltFilesToExport,
            out List<string> filesToRemove,
            out List<ExportFileInfo> filesToUpdate, out List<ExportFileInfo> filesToInsert)
        {
            // Extract list of installed extracted files
            List<string> currentArchiveFiles = new List<string>();
            if (updateFile)
            {
                using (ZipFile zipFile = new ZipFile(m_filePath, null))
                {
                    var zipEntries = zipFile.GetEnumerator();
                    // Skips the three fixed entries so only attached-file entries are candidates
                    // for removal.
                    zipEntries.Reset();
                    while (zipEntries.MoveNext())
                    {
                        ZipEntry entry = (ZipEntry)zipEntries.Current;
                        // Do not delete XML files of default repositories & packages
                        if (entry.Name != "packages.icemodel" 
                            && entry.Name != "objects.icedata" && entry.Name != "info.xml")
                        {
                            currentArchiveFiles.Add(entry.Name);
                        }
                    }
                }
            }

            // Get extracted files that are no longer needed
            filesToRemove = new List<string>();
            List<ExportFileInfo> exportFilesWhichAreAlreadyInArchive = new List<ExportFileInfo>();
            if (updateFile)
            {
                foreach (string fileName in currentArchiveFiles)
                {
                    // Try to locate file in list
                    ExportFileInfo efi = ltFilesToExport.Find(
                        delegate(ExportFileInfo sefi)
                        {
                            // Matches by prefix because entry names are the content uuid plus the
                            // original extension, as built by MakeSessionFileName.
                            return fileName.StartsWith(sefi.ContentVersion.ContentUuid);
                        });

                    // Entries with no matching exported content version are deleted from the
                    // archive on save.
                    if (efi == null)
                        filesToRemove.Add(fileName);
                    else
                        exportFilesWhichAreAlreadyInArchive.Add(efi);
                }
            }

            // Extract list of new content version extracted files
            filesToInsert = new List<ExportFileInfo>();
            foreach (ExportFileInfo efi in ltFilesToExport)
            {
                // Export file not already contained?
                if (!exportFilesWhichAreAlreadyInArchive.Contains(efi))
                    filesToInsert.Add(efi);
            }

            // Find related out of date extracted files
            filesToUpdate = new List<ExportFileInfo>();
            foreach (ExportFileInfo efi in exportFilesWhichAreAlreadyInArchive)
            {
                string fileName = this.MakeSessionFileName(
                    efi.ContentVersion.ContentUuid, efi.ContentVersion.FileName);
                // Reading SessionVaultDirectory may create the temp folder and raise
                // SessionVaultDirectoryCreated.
                string filePath = Path.Combine(SessionVaultDirectory, fileName);

                // Only process file if it has been opened or changed in this session
                if (File.Exists(filePath))
                {
                    // Compare file size
                    using (ZipFile zipFile = new ZipFile(m_filePath, null))
                    {
                        FileInfo fileInfo = new FileInfo(filePath);
                        ZipEntry fileEntry = zipFile.GetEntry(fileName);

                        // A session file whose size or content differs from the stored entry is
                        // rewritten.
                        if (fileInfo.Length != fileEntry.Size
                            || !SameContent(File.ReadAllBytes(filePath), ZipRetrieveEntry(zipFile, fileName)))
                        {
                            // Update entry
                            filesToUpdate.Add(efi);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the preinstalled packages.
        /// </summary>
        protected virtual string[] PreinstalledPackages
        {
            // Packages with these names are treated as built in and never written to
            // packages.icemodel.
            get { return new String[] { "Core" }; }
        }

        /// <summary>
        /// Get all new and to study/advanced modified packages which need to bei serialized.
        /// </summary>
        /// <returns></returns>
        private IPackage[] GetEditablePackagesList()
        {
            string[] preinstalledPackages = this.PreinstalledPackages;
            IPackage[] installedPackages = this.Repository.GetPackages();

            // Restore packages that are unknown, new or modified must be serialized.
            List<IPackage> aPackages = new List<IPackage>();
            foreach (IPackage package in installedPackages)
            {
                // Name comparison is exact and case-sensitive.
                if (!Array.Exists(preinstalledPackages, delegate(string name) { return name == package.Name; }))
                    aPackages.Add(package);
            }
            return aPackages.ToArray();
        }

        /// <summary>
        /// Exports packages to binary exported xml document object.
        /// The structure has to be updatable with Xml.XmlModelUpdater.
        /// </summary>
        /// <returns></returns>
        private byte[] ExportPackagesToBytes()
        {
            IPackage[] packages = GetEditablePackagesList();

            XmlDocument xmlModelDocument = new XmlDocument();
            xmlModelDocument.AppendChild(xmlModelDocument.CreateXmlDeclaration("1.0", null, null));
            // The root element name must match what ImportPackages reads back; import expects a
            // "Model" child under it.
            XmlElement xmlModelRoot = (XmlElement)xmlModelDocument.AppendChild(xmlModelDocument.CreateElement("D5"));
            XmlFactory.CreateModelExporter(Repository).ExportModel(packages, xmlModelRoot);

            // Serialize xml model to binary byte array
            byte[] fileBuffer = null;
            using (var memoryStream = new MemoryStream())
            {
                xmlModelDocument.Save(memoryStream);
                fileBuffer = memoryStream.ToArray();
            }

            return fileBuffer;
        }

        /// <summary>
        /// Imports binary XmlStructure to repository defined by XmlModelUpdater.
        /// </summary>
        /// <param name="aBinaryXmlDocument">Byte array containing exported xml model structure.</param>
        private void ImportPackages(byte[] aBinaryXmlDocument)
        {
            XmlDocument xmlModelDocument = new XmlDocument();
            using (MemoryStream buffer = new MemoryStream(aBinaryXmlDocument))
                xmlModelDocument.Load(buffer);

            IXmlModelUpdater updater = XmlFactory.CreateModelUpdater(this.Repository);
            updater.AllowPackageSorting = true;
            updater.UseAdvancedAnalysis = true;
            updater.AllowMainTypeTravel = false;
            updater.AllowAttributeTravel = false;
            // Throws NullReferenceException-style failures inside the updater if the document has
            // no "Model" child element.
            updater.UpdateModel(new XmlElement[] { xmlModelDocument.DocumentElement["Model"] });
        }

        /// <summary>
        /// Exports objects within repository to binary exported xml document object.
        /// The structure has to be updatable with Xml.XmlModelUpdater.
        /// </summary>
        /// <param name="ltExportedFiles">Exported file list.</param>
        private byte[] ExportObjectsToBytes(out List<ExportFileInfo> ltExportedFiles)
        {
            List<ExportFileInfo> ltFilesToExport = new List<ExportFileInfo>();

            // Serialize objects to byte buffer
            byte[] fileBuffer = null;
            using (var memoryStream = new MemoryStream())
            {
                XmlWriterSettings oSettings = new XmlWriterSettings();
                oSettings.Indent = true;
                oSettings.Encoding = System.Text.UTF8Encoding.UTF8;
                using (XmlWriter writer = XmlWriter.Create(memoryStream, oSettings))
                {
                    writer.WriteStartElement("D5");

                    IXmlDataExporter exporter = XmlFactory.CreateDataExporter(this.Repository);

                    foreach (IObject rootObject in Repository.RootFolder.GetObjects())
                        exporter.Objects.Add(rootObject);

                    foreach (IFolder rootFolder in Repository.RootFolder.GetChildFolders())
                        exporter.Folders.Add(rootFolder);

                    exporter.Recursive = true;
                    exporter.IncludeFiles = true;
                    exporter.IncludeAllFileVersions = true;
                    // The handler records the file instead of writing content into the XML; the
                    // bytes travel as separate archive entries.
                    exporter.WriteFileContent += delegate(object sender, WriteFileContentEventArgs e)
                    {
                        ltFilesToExport.Add(new ExportFileInfo(e.File, e.ContentVersion));
                    };
                    exporter.Export(writer);

                    writer.WriteEndElement();

                    writer.Flush();
                }
                fileBuffer = memoryStream.ToArray();
            }

            ltExportedFiles = ltFilesToExport;
            return fileBuffer;
        }

        /// <summary>
        /// Imports binary XmlStructure to repository defined by XmlModelUpdater.
        /// </summary>
        /// <param name="xmldata">Byte array containing exported xml data structure.</param>
        private void ImportObjects(byte[] xmldata)
        {
            using (MemoryStream memoryStream = new MemoryStream(xmldata))
            {
                XmlReader reader = XmlReader.Create(memoryStream);
                if (!reader.IsStartElement())
                    throw new ApplicationException("XML error: no start tag found");
                // The reader is positioned on the "Data" element, either the root or its first
                // descendant, before import.
                if (!reader.Name.Equals("Data") && !reader.ReadToDescendant("Data"))
                    throw new ApplicationException("XML error: Data tag missing");

                IXmlDataImporter importer = XmlFactory.CreateDataImporter(this.Repository);
                // Keeps the stored ids so file keys and content uuids match the archive entries.
                importer.PreserveIds = true;
                importer.Import(reader, Repository.GetRootFolder());

                // Map global uuids with current repository partitions
                foreach (var folderKey in importer.FolderKeys)
                    Repository.GetFolder(folderKey.Value).AddKey(folderKey.Key);

                // Map global uuids with current repository partitions
                foreach (var objectKey in importer.ObjectKeys)
                    Repository.GetObject(objectKey.Value).AddKey(objectKey.Key);

                // Set additional file infos
                foreach (string fileKey in importer.Files.Keys)
                {
                    Core.Xml.ObjectInfo fileInfo = importer.Files[fileKey];
                    IFile file = this.Repository.Get<IFile>(fileKey);
                    // Files that cannot be resolved are skipped without error.
                    if (file != null)
                    {
                        foreach (Core.Xml.FileContentInfo content in fileInfo.FileContent)
                            file.ConnectContent(
                                true, content.Description, content.FileName, content.ContentUuid);
                    }
                }
            }
        }

        /// <summary>
        /// Save all properties to XML buffer.
        /// </summary>
        /// <returns>Binary XML document containing property values.</returns>
        private byte[] ExportPropertiesToBytes()
        {
            // Save all properties
            XmlDocument xmlModelDocument = new XmlDocument();
            xmlModelDocument.AppendChild(xmlModelDocument.CreateXmlDeclaration("1.0", null, null));
            XmlElement xmlModelRoot = (XmlElement)xmlModelDocument.AppendChild(xmlModelDocument.CreateElement("info"));
            foreach (var kvp in m_dcProperties)
            {
                XmlElement propertyElement = (XmlElement)xmlModelRoot.AppendChild(
                    xmlModelDocument.CreateElement("property"));
                propertyElement.SetAttribute("name", kvp.Key);
                // InnerText escapes the value, so any string survives a round trip.
                propertyElement.InnerText = kvp.Value;
            }

            byte[] fileBuffer = null;
            using (var memoryStream = new MemoryStream())
            {
                xmlModelDocument.Save(memoryStream);
                fileBuffer = memoryStream.ToArray();
            }

            return fileBuffer;
        }

        /// <summary>
        /// Loads all properties from XML buffer.
        /// </summary>
        /// <param name="aBinaryXmlDocument">Binary XML document containing property values.</param>
        private void ImportProperties(byte[] aBinaryXmlDocument)
        {
            ImportProperties(aBinaryXmlDocument, m_dcProperties);
        }

        private static void ImportProperties(byte[] aBinaryXmlDocument, IDictionary<string,string> dcProperties)
        {
            XmlDocument xmlModelDocument = new XmlDocument();
            using (MemoryStream buffer = new MemoryStream(aBinaryXmlDocument))
                xmlModelDocument.Load(buffer);

            XmlNodeList nodeProperties = xmlModelDocument.SelectNodes(@"info/property");
            foreach (XmlElement node in nodeProperties) 
            {
            	string strPropertyKey = node.GetAttribute("name");
                string strPropertyValue = node.InnerText;
                // A repeated property name keeps the last value read.
                dcProperties[strPropertyKey] = strPropertyValue;
            }
        }

        #endregion IO from & to Archives (Zip, verison1)

        protected virtual IRepository CreateRepository()
        {
            IInProcFileImplFactory fileFactory = IceNetSdk.GetInProcFileImplFactory();
            fileFactory.ResolveVaultFilePath += FileFactory_ResolveVaultFilePath;
            // Files need not exist when the repository opens them; content is extracted into the
            // session vault on demand.
            fileFactory.EnforceFileExistence = false;

            var factory = IceNetSdk.GetInProcRepositoryFactory();
            factory.EnforceDependencies = IceNetConfig.Settings.EnforceDependencies;

            factory.ImplFactories.Add(fileFactory);
            foreach (var explicitExt in m_aBusinessLogic)
                factory.ImplAssemblies.Add(explicitExt);

            return factory.CreateRepository();
        }

        private void FileFactory_ResolveVaultFilePath(object sender, ResolveVaultFilePathEventArgs e)
        {
            string fileName = MakeSessionFileName(e.ContentUuid, e.FileName);
            // Resolves to the session copy; extraction from the archive happens only if a project
            // file is set and the copy is absent.
            e.VaultFilePath = Path.Combine(SessionVaultDirectory, fileName);

            if (m_filePath != null && !File.Exists(e.VaultFilePath))
                ExtractSessionFile(fileName, SessionVaultDirectory);
        }

        /// <summary>
        /// Converts content uuid and file name into session vault file name.
        /// </summary>
        /// <param name="ContentUuid"></param>
        /// <param name="FileName"></param>
        /// <returns></returns>
        protected string MakeSessionFileName(string ContentUuid, string FileName)
        {
            // Example: uuid "abc" and file "report.pdf" give "abc.pdf"; a name without extension
            // gives just the uuid.
            return ContentUuid + Path.GetExtension(FileName);
        }

        #region ZIP helper methods

        /// <summary>
        /// Reads a file from session vault into a buffer.
        /// </summary>
        /// <param name="fileName">Session file name to be loaded.</param>
        /// <returns>Loaded buffer.</returns>
        private byte[] readSessionFile(string fileName)
        {
            return File.ReadAllBytes(Path.Combine(this.SessionVaultDirectory, fileName));
        }

        /// <summary>
        /// Implements memory based source to be read by the archive API.
        /// </summary>
        private class MemoryDataSource : IStaticDataSource
        {
            private byte[] m_data;
            /// <summary>
            /// Constructor stores the memory buffer.
            /// </summary>
            /// <param name="data">Buffer containing entry data.</param>
            public MemoryDataSource(byte[] data)
            {
                m_data = data;
            }
            /// <summary>
            /// Each requester gets his own stream.
            /// </summary>
            /// <returns></returns>
            public Stream GetSource()
            {
                // A fresh stream per call, since the archive may read the source more than once
                // during commit.
                return new MemoryStream(m_data);
            }
        }

        /// <summary>
        /// Adds a memory based entry into archive.
        /// </summary>
        /// <param name="ZipFile">Archive that should be changed.</param>
        /// <param name="data">Byte buffer that contains the entry data.</param>
        /// <param name="fileName">Entry file name.</param>
        private void ZipAddEntry(ZipFile ZipFile, byte[] data, string fileName)
        {
            MemoryDataSource memSource = new MemoryDataSource(data);
            ZipFile.Add(memSource, fileName);
        }

        /// <summary>
        /// Adds a file entry from session vault into archive.
        /// </summary>
        /// <param name="ZipFile">Archive that should be changed.</param>
        /// <param name="fileName">Session file that shall be added.</param>
        private void ZipAddEntryFromSessionFile(ZipFile ZipFile, string fileName)
        {
            byte[] data = this.readSessionFile(fileName);
            this.ZipAddEntry(ZipFile, data, fileName);
        }

        /// <summary>
        /// Removes an entry from archive.
        /// </summary>
        /// <param name="ZipFile">Archive that should be changed.</param>
        /// <param name="fileName">File name that should be removed.</param>
        private void ZipDeleteEntry(ZipFile ZipFile, string fileName)
        {
            var entry = ZipFile.GetEntry(fileName);
            if (entry != null)
                ZipFile.Delete(entry);
        }

        /// <summary>
        /// Updates an entry within archive.
        /// </summary>
        /// <param name="ZipFile">Archive that should be changed.</param>
        /// <param name="data">Byte buffer that contains the entry data.</param>
        /// <param name="fileName">Entry file name.</param>
        private void ZipUpdateEntry(ZipFile ZipFile, byte[] data, string fileName)
        {
            // Deleting first avoids a duplicate entry name; a missing entry is ignored.
            this.ZipDeleteEntry(ZipFile, fileName);
            this.ZipAddEntry(ZipFile, data, fileName);
        }

        /// <summary>
        /// Updates an entry from session file within archive.
        /// </summary>
        /// <param name="ZipFile">Archive that should be changed.</param>
        /// <param name="fileName">Session file name.</param>
        private void ZipUpdateEntryFromSessionFile(ZipFile ZipFile, string fileName)
        {
            byte[] data = this.readSessionFile(fileName);
            this.ZipUpdateEntry(ZipFile, data, fileName);
        }

        /// <summary>
        /// Loads file content to byte array.
        /// </summary>
        /// <param name="zipFile">Zip archive file.</param>
        /// <param name="fileName">File name that should be extracted.</param>
        /// <returns>File buffer.</returns>
        private static byte[] ZipRetrieveEntry(ZipFile zipFile, string fileName)
        {
            byte[] fileBuffer = null;
            ZipEntry zipEntry = zipFile.GetEntry(fileName);
            if (zipEntry != null)
            {
                using (Stream zipStream = zipFile.GetInputStream(zipEntry))
                using (BinaryReader reader = new BinaryReader(zipStream))
                    fileBuffer = reader.ReadBytes((int)zipEntry.Size);
            }

            return fileBuffer;
        }

        /// <summary>
        /// Compares two buffers byte by byte.
        /// </summary>
        private static bool SameContent(byte[] a, byte[] b)
        {
            if (a == null || b == null || a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }

        #endregion ZIP helper methods

        #region Helper methods

        /// <summary>
        /// Extract session file.
        /// </summary>
        /// <param name="fileName">File to be extracted.</param>
        /// <param name="toPath">Path to extracted file.</param>
        private void ExtractSessionFile(string fileName, string toPath)
        {
            using (ZipFile zipFile = new ZipFile(m_filePath))
            {
                // Extract the session file
                byte[] buffer = ZipRetrieveEntry(zipFile, fileName);
                // A missing entry leaves no session file, so the resolved vault path may point to
                // nothing.
                if (buffer != null)
                    File.WriteAllBytes(Path.Combine(toPath, fileName), buffer);
            }
        }
        /// <summary>
        /// Returns project file description from project file.
        /// </summary>
        /// <param name="filePath">Project file path.</param>
        /// <returns>File description.</returns>
        public static IDictionary<string, string> GetFileProperties(string filePath)
        {
            Dictionary<string, string> dcProperties = new Dictionary<string, string>();
            // Reads properties without creating a repository; an archive without info.xml yields
            // an empty dictionary.
            using (ZipFile zipFile = new ZipFile(filePath))
            {
                // Extract info.xml
                byte[] infoFileBuffer = ZipRetrieveEntry(zipFile, "info.xml");
                if (infoFileBuffer != null)
                    ImportProperties(infoFileBuffer, dcProperties);
            }
            return dcProperties;
        }
        #endregion Helper methods
    }
}
