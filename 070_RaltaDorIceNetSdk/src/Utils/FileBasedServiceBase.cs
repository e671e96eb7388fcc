using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;
using System.Xml;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// This abstract base class provides all functionality for
    /// model services that work on .ice model files.
    /// Especially, it provides a <see cref="Repository"/>, that
    /// is either created from an existing file or a new, empty
    /// <see cref="IRepository"/>.
    /// </summary>
    public abstract class FileBasedServiceBase
    {
        /// <summary>
        /// Supplied once at construction and reused by every CreateRepository call, so the same
        /// implementation assemblies apply after each FileNew or FileOpen.
        /// </summary>
        private Assembly[] logicAssemblies;
        private string filePath;
        private IRepository repository;
        private string sessionVaultDirectory;
        private EventHandler<EventArgs> mSessionVaultDirectoryCreated; 
        private Dictionary<string, string> fileProperties = new Dictionary<string, string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="FileBasedServiceBase"/> class.
        /// </summary>
        public FileBasedServiceBase()
            : this(new Assembly[0])
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="FileBasedServiceBase"/> class.
        /// </summary>
        public FileBasedServiceBase(Assembly[] aBusinessLogic)
        {
            logicAssemblies = aBusinessLogic;
            FileNew();
        }


        /// <summary>
        /// Re-initializes the <see cref="Repository"/> to an empty <see cref="IRepository"/>.
        /// </summary>
        public virtual void FileNew()
        {
            // Clearing filePath stops OnResolveFile from trying to pull session files out of an
            // archive that no longer belongs to this repository.
            filePath = null;
            // A fresh vault directory is created on the next read, so session files of the
            // previous repository are never resolved for the new one.
            sessionVaultDirectory = null;
            repository = CreateRepository();
            fileProperties.Clear();
        }


        /// <summary>
        /// Loads an <see cref="Repository"/> from a given file and initializes the service with it.
        /// </summary>
        /// <param name="filePath">The .ice model file to use.</param>
        public virtual void FileOpen(string filePath)
        {
            // Checked before any state is reset, so a missing file leaves the currently loaded
            // repository untouched.
            if (!System.IO.File.Exists(filePath))
            {
                throw new ApplicationException("File not found.");
            }

            // The path must be set before LoadFile, which opens the archive through this field,
            // and before any lazy session file retrieval.
            this.filePath = filePath;
            sessionVaultDirectory = null;
            repository = CreateRepository();
            fileProperties.Clear();
            LoadFile();
        }


        /// <summary>
        /// Saves the current <see cref="Repository"/> to the
        /// current file. Throws an exception if no file is set.
        /// </summary>
        public virtual void FileSave()
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ApplicationException("No file set.");
            }

            FileSaveAs(filePath);
        }


        /// <summary>
        /// Saves the current <see cref="Repository"/> in the given file and reuses this file in the future.
        /// </summary>
        /// <param name="filePath">The path to save the repository to.</param>
        public virtual void FileSaveAs(string filePath)
        {
            // the session variables are still mapped to the backup file, so we need
            // to copy the backup file to the new saveas-file first and connect to it

            string newFilePath = filePath + "." + Guid.NewGuid().ToString().Substring(0, 8) + ".tmp";
          
            // When nothing was saved yet, no copy is made and SaveFile creates a new archive at
            // the temporary path instead of updating one.
            if (this.filePath != null)
            {
                if (System.IO.File.Exists(this.filePath))
                {
                  // Session files are resolved lazily from the archive at filePath, and SaveFile
                  // updates the archive in place. Copying first keeps all entries that are not
                  // rewritten, such as unchanged file contents and AppData_ entries, and lets lazy
                  // retrieval during the save read from the copy.
                  System.IO.File.Copy(this.filePath, newFilePath);
                }
            }

            // SaveFile and everything it calls work on filePath, so the temporary copy becomes the
            // current file for the duration of the save.
            this.filePath = newFilePath;
            SaveFile();

            // create backup file and override current file
            if (System.IO.File.Exists(filePath))
            {
                // The previous file is kept beside the target, e.g. "model.ice" becomes
                // "model.ice.yyyy-MM-dd_HH-mm-ss.bak"; when that name is already taken, a short
                // random part is added before ".bak".
                string timestamp = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                string backupFilePath = filePath + "." + timestamp + ".bak";
                if (System.IO.File.Exists(backupFilePath))
                    backupFilePath = filePath + "." + timestamp + "." + Guid.NewGuid().ToString().Substring(0, 8) + ".bak";
                System.IO.File.Move(filePath, backupFilePath);
            }
            if (System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
            }
            // The target is replaced only after SaveFile has finished writing the temporary file,
            // e.g. "model.ice.1a2b3c4d.tmp", whose 8 characters are the first hex digits of a new
            // GUID.
            System.IO.File.Move(newFilePath, filePath);
            
            // set the saved file path as the current file
            this.filePath = filePath;
        }


        /// <summary>
        /// Gets the file properties that are stored in the file.
        /// </summary>
        public IDictionary<string, string> FileProperties
        {
            get { return fileProperties; }
        }


        /// <summary>
        /// Gets the directory used for session versions of files attached to the <see cref="Repository"/>.
        /// Initially, the session vault directory is <c>null</c>, and the first "read" access to this property
        /// creates a new, randomly-named directory under 
        /// <see cref="System.IO.Path.GetTempPath">Path.GetTempPath</see>, which is used subsequently
        /// until <see cref="FileOpen"/> or <see cref="FileNew"/> is called. When this happens, the used session
        /// vault directory is reset to <c>null</c>, and new session file versions are handled
        /// in the new session vault directory, when being created.
        /// </summary>
        public string SessionVaultDirectory
        {
            get
            {
                // An empty string counts as unset, so assigning null or "" through the setter
                // makes the next read create a new directory.
                if (string.IsNullOrEmpty(sessionVaultDirectory))
                {
                    sessionVaultDirectory = Path.Combine(Path.GetTempPath(), "icesession_" + Guid.NewGuid().ToString());
                    Directory.CreateDirectory(sessionVaultDirectory);
                    // Raised only when a directory is actually created, not on every read, and not
                    // when a value is assigned through the setter.
                    if (mSessionVaultDirectoryCreated != null)
                        mSessionVaultDirectoryCreated(this, new EventArgs());
                }

                return sessionVaultDirectory;
            }
            // Assigning a directory skips creation and the SessionVaultDirectoryCreated event; the
            // caller has to make sure the directory exists.
            set { sessionVaultDirectory = value; }
        }

        public event EventHandler<EventArgs> SessionVaultDirectoryCreated
        {
            add { mSessionVaultDirectoryCreated += value; }
            remove { mSessionVaultDirectoryCreated -= value; }
        }

        /// <summary>
        /// Gets the <see cref="IRepository"/> of the service.
        /// </summary>
        public IRepository Repository
        {
            get { return repository; }
        }
        
        
        /// <summary>
        /// Called when creating a new <see cref="Repository"/>.
        /// This base method creates a new empty in-process
        /// repository <see cref="IRepository"/>.<br/>
        /// You can override this method to add additional packages
        /// or to use project-specific queries or packages. This creation is called on every (re-)construction
        /// of the <see cref="FileBasedServiceBase"/> instance and every time <see cref="FileNew"/>
        /// or <see cref="FileOpen"/> is called.<br/>
        /// If you only need to override additional packages for one
        /// use case of your program, consider overriding the
        /// <see cref="LoadFile"/> and <see cref="SaveFile"/> methods instead.
        /// </summary>
        /// <returns>An <see cref="IRepository"/> set up to be used with this <see cref="FileBasedServiceBase"/>.</returns>
        protected virtual IRepository CreateRepository()
        {
            IInProcRepositoryFactory lInProcFactory = IceNetSdk.GetInProcRepositoryFactory();

            // Read from configuration on every call, so a changed setting takes effect at the next
            // FileNew or FileOpen.
            lInProcFactory.EnforceDependencies = IceNetConfig.Settings.EnforceDependencies;

            IInProcFileImplFactory lInProcFileFactory = IceNetSdk.GetInProcFileImplFactory();
            // Every file content is mapped to a path in the session vault; the bytes are extracted
            // from the archive only when a content is first resolved.
            lInProcFileFactory.ResolveVaultFilePath += OnResolveFile;
            // Vault paths may point to files that do not exist yet, because retrieval happens
            // inside the resolve handler and may find no entry at all.
            lInProcFileFactory.EnforceFileExistence = false;
            lInProcFactory.ImplFactories.Add(lInProcFileFactory);

            foreach (Assembly assembly in logicAssemblies)
            {
                lInProcFactory.ImplAssemblies.Add(assembly);
            }

            return lInProcFactory.CreateRepository();
        }

        /// <summary>
        /// Produces the vault path for a content and, for a saved repository, extracts the archived
        /// bytes there if they are not already on disk. A vault file that already exists is never
        /// overwritten from the archive, so local changes made during the session are kept.
        /// </summary>
        private void OnResolveFile(object sender, ResolveVaultFilePathEventArgs e)
        {
            string fileName = MakeSessionFileName(e.ContentUuid, e.FileName);
            e.VaultFilePath = CombineInDirectory(SessionVaultDirectory, fileName);

            if (filePath != null && !System.IO.File.Exists(e.VaultFilePath))
            {
                RetrieveSessionFile(fileName, SessionVaultDirectory);
            }
        }

        protected string MakeSessionFileName(string ContentUuid, string FileName)
        {
            // Archive entry names and vault file names share this form, e.g. content "abc" with
            // file name "report.pdf" gives "abc.pdf". Entries are therefore matched back to
            // contents by the ContentUuid prefix.
            return ContentUuid + Path.GetExtension(FileName);
        }

        /// <summary>
        /// Rejects any file name whose full path falls outside the directory, e.g. "..\x.pdf". The
        /// separator appended to the base path keeps a sibling like "vault2" from passing as being
        /// inside "vault".
        /// </summary>
        private static string CombineInDirectory(string directory, string fileName)
        {
            string combined = Path.Combine(directory, fileName);
            string baseDir = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                             + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(combined).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ApplicationException("Invalid session file name.");
            }
            return combined;
        }

        private byte[] GetExistingSessionFileContent(string sessionFileName)
        {
            return System.IO.File.ReadAllBytes(CombineInDirectory(SessionVaultDirectory, sessionFileName));
        }

        /// <summary>
        /// The content is only read when CommitUpdate runs, so the byte array must not be changed
        /// before the commit.
        /// </summary>
        private void AddArchiveFile(ZipFile zip, byte[] content, string sessionFileName)
        {
            StaticDataSource dataSource = new StaticDataSource(content);
            zip.Add(dataSource, sessionFileName);
        }

        private void AddArchiveFileFromDisk(ZipFile zip, string sessionFileName)
        {
            byte[] bytesContent = GetExistingSessionFileContent(sessionFileName);
            AddArchiveFile(zip, bytesContent, sessionFileName);
        }

        /// <summary>
        /// Removing a missing entry does nothing, which lets UpdArchiveFile act as an add for
        /// entries that are new.
        /// </summary>
        private void RemArchiveFile(ZipFile zip, string sessionFileName)
        {
            ZipEntry entry = zip.GetEntry(sessionFileName);
            if (entry != null)
            {
                zip.Delete(entry);
            }
        }

        private void UpdArchiveFile(ZipFile zip, byte[] content, string sessionFileName)
        {
            RemArchiveFile(zip, sessionFileName);
            AddArchiveFile(zip, content, sessionFileName);
        }

        private void UpdArchiveFileFromDisk(ZipFile zip, string sessionFileName)
        {
            byte[] bytesContent = GetExistingSessionFileContent(sessionFileName);
            UpdArchiveFile(zip, bytesContent, sessionFileName);
        }

        /// <summary>
        /// Returns null when the entry does not exist; callers treat null as "entry missing", not
        /// as empty content.
        /// </summary>
        private static byte[] GetZippedBytes(ZipFile zip, string sessionFileName)
        {
            byte[] readBuffer = null;

            ZipEntry entry = zip.GetEntry(sessionFileName);
            if (entry != null)
            {
                using (Stream fileReader = zip.GetInputStream(entry))
                {
                    using (BinaryReader zipBinaryReader = new BinaryReader(fileReader))
                    {
                        readBuffer = zipBinaryReader.ReadBytes((int)entry.Size);
                    }
                }

            }
            return readBuffer;
        }

        /// <summary>
        /// Does nothing when the archive has no entry of that name, so the content stays unresolved
        /// in the vault.
        /// </summary>
        private void RetrieveSessionFile(string srcSessionFileName, string dstDirectory)
        {
            using (ZipFile zipFile = new ZipFile(filePath))
            {
                byte[] bytes = GetZippedBytes(zipFile, srcSessionFileName);
                if (bytes != null)
                {
                    System.IO.File.WriteAllBytes(CombineInDirectory(dstDirectory, srcSessionFileName), bytes);
                }
            }
        }

        /// <summary>
        /// This base method loads the <see cref="Repository"/> and
        /// property values from within the file (which is a ZIP file).
        /// Session file vault contents are retrieved from the file on demand.
        /// You can override this method to add additional behavior when the repository file is read, e.g.,
        /// to load additional, project-specific files from the ZIP archive.
        /// When overriding, call the base implementation
        /// to ensure consistency of the loaded repository.
        /// </summary>
        protected virtual void LoadFile()
        {
            // The archive stays open for the whole load, but only the three base entries are read
            // here; file contents are extracted later through OnResolveFile.
            using (ZipFile zipFile = new ZipFile(filePath))
            {
                // read zipped entries

                byte[] packagesXml = GetZippedBytes(zipFile, "packages.icemodel");
                byte[] objectsXml = GetZippedBytes(zipFile, "objects.icedata");
                byte[] infoXml = GetZippedBytes(zipFile, "info.xml");

                // apply zipped entries

                if (packagesXml == null)
                {
                    throw new ApplicationException("No packages found in project file.");
                }

                // Packages are applied before objects, because the object data is imported into
                // the model that the packages define.
                UpdatePackages(packagesXml);

                if (objectsXml == null)
                {
                    throw new ApplicationException("No objects found in project file.");
                }

                UpdateObjects(objectsXml);
                // info.xml is optional; without it the properties stay empty, since FileOpen
                // cleared them.
                if (infoXml != null)
                {
                    UpdateInfo(infoXml);
                }
            }
        }        
        

        /// <summary>
        /// This base method saves the <see cref="Repository"/>, session file vault contents, and
        /// property values to within the file (which is a ZIP file).
        /// You can override this method to add additional behavior when the repository file is saved, e.g.,
        /// to save additional, project-specific files into the ZIP archive.
        /// Calling the base implementation is optional but
        /// recommended in order to keep data consistency. For details, see <see cref="LoadFile"/>.
        /// </summary>
        protected virtual void SaveFile()
        {
            // Decides whether an existing archive (the copy made by FileSaveAs) is updated in
            // place or a new one is created.
            bool update = System.IO.File.Exists(filePath);

            // prepare zipped entries

            byte[] packagesXml = GetPackagesXml();

            List<ObjectVersion> contentVersions;
            byte[] objectsXml = GetObjectsXml(out contentVersions);
            byte[] infoXml = GetInfoXml();

            List<string> obsoleteCvInArchive = null;
            List<ObjectVersion> addedCv;
            List<ObjectVersion> updatedCv;
            // All change lists are computed from the archive contents before anything is written,
            // so the session-entry pass below works against the state of the previous save.
            GetFileVersionUpdates(update, contentVersions, out obsoleteCvInArchive, out addedCv, out updatedCv);

            List<string> addedSessionFiles;
            GetFileArchiveVersions(addedCv, out addedSessionFiles);
            List<string> updatedSessionFiles;
            GetFileArchiveVersions(updatedCv, out updatedSessionFiles);

            // apply zipped entries

            if (update)
            {
                // Base entries are always rewritten as a whole; only file contents are updated
                // incrementally in the second pass.
                using (ZipFile zipFile = new ZipFile(filePath))
                {
                    zipFile.BeginUpdate();

                    // update base entries

                    UpdArchiveFile(zipFile, packagesXml, "packages.icemodel");
                    UpdArchiveFile(zipFile, objectsXml, "objects.icedata");
                    UpdArchiveFile(zipFile, infoXml, "info.xml");

                    zipFile.CommitUpdate();
                }
            }
            else
            {
                using (ZipFile zipFile = ZipFile.Create(filePath))
                {
                    zipFile.BeginUpdate();

                    // update base entries

                    AddArchiveFile(zipFile, packagesXml, "packages.icemodel");
                    AddArchiveFile(zipFile, objectsXml, "objects.icedata");
                    AddArchiveFile(zipFile, infoXml, "info.xml");

                    zipFile.CommitUpdate();
                }
            }

            // Reopened as a separate update so that the session entries are applied to the archive
            // that already holds the new base entries.
            using (ZipFile zipFile = new ZipFile(filePath))
            {
                zipFile.BeginUpdate();

                // delete session file entries

                foreach (string sessionFileName in obsoleteCvInArchive)
                {
                    // Deletions run first, so an entry name that is also being rewritten is never
                    // removed after it has been written.
                    RemArchiveFile(zipFile, sessionFileName);
                }

                // update session file entries

                foreach (string sessionFileName in updatedSessionFiles)
                {
                    UpdArchiveFileFromDisk(zipFile, sessionFileName);
                }

                // add session file entries

                foreach (string sessionFileName in addedSessionFiles)
                {
                    AddArchiveFileFromDisk(zipFile, sessionFileName);
                }

                zipFile.CommitUpdate();
            }


        }

        private void GetFileArchiveVersions(List<ObjectVersion> aCv, out List<string> aSessionFileNames)
        {
            aSessionFileNames = new List<string>();
            foreach (ObjectVersion ov in aCv)
            {
                string sessionFileName = MakeSessionFileName(ov.ContentVersion.ContentUuid,
                                                             ov.ContentVersion.FileName);
                aSessionFileNames.Add(sessionFileName);
            }
        }

        /// <summary>
        /// Splits the current file content versions into added ones (no archive entry), candidates
        /// already in the archive, and names of archive entries that no longer belong to any
        /// current version. For a new archive every version counts as added and nothing is
        /// obsolete.
        /// </summary>
        private void GetFileVersionUpdates(bool aUpdate, 
                                           List<ObjectVersion> aCurrentCv,
                                           out List<string> aObsoleteCvInArchive,
                                           out List<ObjectVersion> aAddedCv,
                                           out List<ObjectVersion> aUpdatedCv)
        {
            List<string> archiveEntriesBeforeUpdate = new List<string>();
            
            if (aUpdate)
            {
                using (ZipFile zipFile = new ZipFile(filePath))
                {
                    System.Collections.IEnumerator enu = zipFile.GetEnumerator();
                    enu.Reset();
                    while (enu.MoveNext())
                    {
                        ZipEntry entry = (ZipEntry) enu.Current;
                        // Base entries and AppData_ entries are never treated as session files, so
                        // entries written by derived classes under that prefix survive every save.
                        if (entry.Name != "packages.icemodel" &&
                            entry.Name != "objects.icedata" &&
                            entry.Name != "info.xml" &&
                            !entry.Name.StartsWith("AppData_"))
                        {
                            archiveEntriesBeforeUpdate.Add(entry.Name);
                        }
                    }
                }
            }

            aObsoleteCvInArchive = new List<string>();
            List<ObjectVersion> unchangedCvInArchive = new List<ObjectVersion>();
            if (aUpdate)
            {
                foreach (string sessionFileName in archiveEntriesBeforeUpdate)
                {
                    string sessionUuid = sessionFileName;
                    // Archive entries are named ContentUuid plus extension, so the owning version
                    // is found by prefix match.
                    ObjectVersion ov = aCurrentCv.Find(item => sessionUuid.StartsWith(item.ContentVersion.ContentUuid));
                    if (ov == null)
                    {
                        aObsoleteCvInArchive.Add(sessionUuid);
                    }
                    else
                    {
                        unchangedCvInArchive.Add(ov);
                    }
                }
            }

            aAddedCv = new List<ObjectVersion>();
            foreach (ObjectVersion ov in aCurrentCv)
            {
                // Uses reference equality, which works because unchangedCvInArchive holds the same
                // instances found in aCurrentCv.
                if (!unchangedCvInArchive.Contains(ov))
                {
                    aAddedCv.Add(ov);
                }
            }

            aUpdatedCv = new List<ObjectVersion>();
            foreach (ObjectVersion unchanged in unchangedCvInArchive)
            {
                string sessionVaultFileName =
                    MakeSessionFileName(unchanged.ContentVersion.ContentUuid, unchanged.ContentVersion.FileName);
                string sessionVaultFilePath = CombineInDirectory(SessionVaultDirectory, sessionVaultFileName);

                // Only contents that were resolved into the vault during this session can differ
                // from the archive; contents that were never resolved keep their archived entry as
                // it is.
                if (System.IO.File.Exists(sessionVaultFilePath))
                {
                    using (ZipFile zipFile = new ZipFile(filePath))
                    {
                        FileInfo sessionFile = new FileInfo(sessionVaultFilePath);
                        ZipEntry archiveEntry = zipFile.GetEntry(sessionVaultFileName);

                        if (sessionFile.Length != archiveEntry.Size ||
                            !GetZippedBytes(zipFile, sessionVaultFileName).SequenceEqual(System.IO.File.ReadAllBytes(sessionVaultFilePath)))
                        {
                            aUpdatedCv.Add(unchanged);
                        }
                    }
                }
            }
            
        }
            


        /// <summary>
        /// Gets the preinstalled packages.
        /// By default, this is just the Core package.
        /// </summary>
        protected virtual string[] PreinstalledPackages
        {
            // Packages listed here are treated as always present and are never written to
            // packages.icemodel. Overrides must return the exact, case-sensitive package names.
            get { return new string[] {"Core"}; }
        }

        /// <summary>
        /// Gets the logic packages.
        /// A logic package is every package that is not preinstalled
        /// and therefore is part of the model files.
        /// </summary>
        private IPackage[] GetLogicPackages()
        {
            string[] preinstalledPackages = PreinstalledPackages;

            IPackage[] allPackages = Repository.GetPackages();

            List<IPackage> logicPackages = new List<IPackage>();
            foreach (IPackage package in allPackages)
            {
                if (!Array.Exists(preinstalledPackages, item => item == package.Name))
                {
                    logicPackages.Add(package);
                }
            }

            return logicPackages.ToArray();
        }

        private byte[] GetPackagesXml()
        {
            IPackage[] packages = GetLogicPackages();

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", null, null));
            // Root element of the packages document; UpdatePackages reads its "Model" child when
            // loading.
            XmlElement documentElement = (XmlElement)xmlDocument.AppendChild(xmlDocument.CreateElement("D5"));

            // Only logic packages are exported; preinstalled ones are expected to exist in every
            // repository created by CreateRepository.
            XmlFactory.CreateModelExporter(Repository).ExportModel(packages, documentElement);

            byte[] packagesXml = null;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                xmlDocument.Save(memoryStream);
                packagesXml = memoryStream.ToArray();
            }

            return packagesXml;
        }

        private void UpdatePackages(byte[] aPackagesXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            using (MemoryStream memoryStream = new MemoryStream(aPackagesXml))
            {
                xmlDocument.Load(memoryStream);
            }

            IXmlModelUpdater xmlUpdater = XmlFactory.CreateModelUpdater(Repository);
            xmlUpdater.AllowPackageSorting = true;
            xmlUpdater.UseAdvancedAnalysis = true;
            // Turns off type and attribute travel, so loading a file cannot move existing main
            // types or attributes between packages.
            xmlUpdater.AllowMainTypeTravel = false;
            xmlUpdater.AllowAttributeTravel = false;

            xmlUpdater.UpdateModel(
                new XmlElement[] {(XmlElement) xmlDocument.DocumentElement["Model"]});
        }

        private byte[] GetObjectsXml(out List<ObjectVersion> aContentVersions)
        {
            List<ObjectVersion> contentVersions = new List<ObjectVersion>();
            byte[] objectsXml = null;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                xmlWriterSettings.Encoding = Encoding.UTF8;
                using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings))
                {
                    xmlWriter.WriteStartElement("D5");

                    IXmlDataExporter xmlExporter = XmlFactory.CreateDataExporter(Repository);

                    // Starting from the root folder's direct objects and child folders plus
                    // Recursive exports the whole repository tree.
                    foreach (var obj in Repository.RootFolder.GetObjects())
                    {
                        xmlExporter.Objects.Add(obj);
                    }
                    foreach (var fol in Repository.RootFolder.GetChildFolders())
                    {
                        xmlExporter.Folders.Add(fol);
                    }
                    xmlExporter.Recursive = true;
                    xmlExporter.IncludeFiles = true;
                    // Every content version, not only the latest, is collected, so older versions
                    // keep their archive entries and are not deleted as obsolete.
                    xmlExporter.IncludeAllFileVersions = true;
                    xmlExporter.WriteFileContent += delegate(object sender, WriteFileContentEventArgs e)
                                                        {
                                                            // The handler only records which contents exist;
                                                            // their bytes are added to the archive from the
                                                            // session vault, not written into the XML.
                                                            contentVersions.Add(new ObjectVersion(e.File, e.ContentVersion));
                                                        };
                    xmlExporter.Export(xmlWriter);


                    xmlWriter.WriteEndElement();
                    xmlWriter.Flush();
                }
                objectsXml = memoryStream.ToArray();
            }

            aContentVersions = contentVersions;
            return objectsXml;
        }

        private void UpdateObjects(byte[] aObjectsXml)
        {
            using (MemoryStream memoryStream = new MemoryStream(aObjectsXml))
            {
                XmlReader xmlReader = XmlReader.Create(memoryStream);

                // The document element is either the "Data" element
                // or contains it as a descendant.
                if (!xmlReader.IsStartElement())
                {
                    // The reader has to be positioned on a Data element before Import; a document
                    // of any other shape is rejected.
                    throw new ApplicationException("XML error: no start tag found");
                }
                if (!xmlReader.Name.Equals("Data") && !xmlReader.ReadToDescendant("Data"))
                {
                    throw new ApplicationException("XML error: Data tag missing");
                }

                IXmlDataImporter xmlImporter = XmlFactory.CreateDataImporter(Repository);
                // Ids from the file are kept, which the key and file lookups below depend on,
                // because they look up objects by the imported ids.
                xmlImporter.PreserveIds = true;
                xmlImporter.Import(xmlReader, Repository.GetRootFolder());

                foreach (KeyValuePair<string, string> folderKey in xmlImporter.FolderKeys)
                {
                    Repository.GetFolder(folderKey.Value).AddKey(folderKey.Key);
                }
                foreach (KeyValuePair<string, string> objectKey in xmlImporter.ObjectKeys)
                {
                    Repository.GetObject(objectKey.Value).AddKey(objectKey.Key);
                }
                foreach (string fileId in xmlImporter.Files.Keys)
                {
                    ObjectInfo fileInfo = xmlImporter.Files[fileId];
                    IFile file = Repository.Get<IFile>(fileId);
                    // File entries whose object was not created by the import are skipped without
                    // error.
                    if (file != null)
                    {
                        foreach (FileContentInfo contentInfo in fileInfo.FileContent)
                        {
                            // Only links each content to its ContentUuid; the bytes stay in the
                            // archive until OnResolveFile extracts them.
                            file.ConnectContent(true, contentInfo.Description, contentInfo.FileName, contentInfo.ContentUuid);
                        }
                    }
                }
            }
        }

        private byte[] GetInfoXml()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", null, null));
            XmlElement propertiesElement = (XmlElement) xmlDoc.AppendChild(xmlDoc.CreateElement("info"));

            // common properties

            foreach (KeyValuePair<string, string> kvp in fileProperties)
            {
                XmlElement propertyElement = (XmlElement)propertiesElement.AppendChild(xmlDoc.CreateElement("property"));
                propertyElement.SetAttribute("name", kvp.Key);
                propertyElement.InnerText = kvp.Value;
            }

            // write to memory stream

            byte[] propertiesXml = null;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                xmlDoc.Save(memoryStream);
                propertiesXml = memoryStream.ToArray();
            }

            return propertiesXml;
        }


        private void UpdateInfo(byte[] aPropertiesXml)
        {
            UpdateInfo(aPropertiesXml, fileProperties);
        }

        /// <summary>
        /// Merges into the given dictionary instead of replacing it; when a name occurs twice, the
        /// later property element wins.
        /// </summary>
        private static void UpdateInfo(byte[] aPropertiesXml, IDictionary<string, string> aDictProperties)
        {
            XmlDocument xmlDoc = new XmlDocument();
            using (MemoryStream memoryStream = new MemoryStream(aPropertiesXml))
            {
                xmlDoc.Load(memoryStream);
            }

            // common properties
            XmlNodeList propertyNodeList = xmlDoc.SelectNodes("info/property");
            foreach (XmlElement propertyElement in propertyNodeList)
            {
                string propertyName = propertyElement.GetAttribute("name");
                string propertyValue = propertyElement.InnerText;

                aDictProperties[propertyName] = propertyValue;
            }            
        }

        /// <summary>
        /// Gets all immediately available properties that are included in one IceNet file.
        /// </summary>
        /// <param name="filePath">The .ice model file to read the properties from.</param>
        /// <returns>The properties stored in the file.</returns>
        public static IDictionary<string, string> GetFileProperties(string filePath)
        {
            // Reads only info.xml and builds no repository; an archive without info.xml gives an
            // empty dictionary.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            using (ZipFile zipFile = new ZipFile(filePath))
            {
                byte[] infoXml = GetZippedBytes(zipFile, "info.xml");
                if (infoXml != null)
                {
                    UpdateInfo(infoXml, dictionary);
                }
            }

            return dictionary;
        }

        private class StaticDataSource : IStaticDataSource
        {
            private byte[] content;

            public StaticDataSource(byte[] content)
            {
                this.content = content;
            }

            public Stream GetSource()
            {
                // A new stream is returned on every call, so the archive can read the same content
                // more than once during a commit.
                return new MemoryStream(content);
            }
        }

        /// <summary>
        /// Has no Equals override, so comparisons and Contains checks are by instance.
        /// </summary>
        private class ObjectVersion
        {
            public IFile File;
            public ContentVersion ContentVersion;

            public ObjectVersion(IFile file, ContentVersion contentVersion)
            {
                File = file;
                ContentVersion = contentVersion;
            }
        }
    }
}
