using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Utils;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// Configuration of the model structure implementation.
    /// </summary>
    public class CModelStructureImpl : ModelRegistryBase
    {
        private static readonly ILogger logger = qwqhmi.semqkr("ic.md.ir");

        /// <summary>
        /// Creates a new instance of this implementation.
        /// </summary>
        /// <param name="aImplAssemblies">List of the implementation assemblies.</param>
        /// <param name="aImplFactories">List of the object implementation factories.</param>
        /// <param name="pDatabase">The database.</param>
        /// <param name="modelTimestamp">Time when the model was generated.</param>
        public CModelStructureImpl(Assembly[] aImplAssemblies, IObjectImplFactory[] aImplFactories,
            IDatabase pDatabase, System.DateTime modelTimestamp)
            : base(aImplAssemblies, aImplFactories,
                GetObjTypeProjection(pDatabase), GetInheritProjection(pDatabase), modelTimestamp)
        {
        }

        /// <summary>
        /// Returns a dictionary that contains all registered (concrete) type names.
        /// </summary>
        private static IDictionary<string, string> GetObjTypeProjection(IDatabase Database)
        {
            // Maps type id to type name; a duplicate id keeps the name of the last record.
            Database.ObjTypeGetList(ObjTypeRole.All, "", out ObjTypeRecord[] aObjTypes);

            IDictionary<string, string> oObjTypes = new Dictionary<string, string>(aObjTypes.Length);
            foreach (ObjTypeRecord objType in aObjTypes)
                oObjTypes[objType.Id] = objType.Name;

            return oObjTypes;
        }

        /// <summary>
        /// Returns a dictionary that contains the immediate super-types of all registered (concrete) types.
        /// </summary>
        private static IDictionary<string, string[]> GetInheritProjection(IDatabase Database)
        {
            // Key "0" is the root with no supertypes; an inherit record with subtype "0" would
            // replace this empty entry.
            IDictionary<string, string[]> oMap = new Dictionary<string, string[]>();

            // register the root (base of all objects) ...
            oMap["0"] = new string[] { };

            // register all other objects ...
            Database.InheritGetlist(ObjTypeRole.Sub, out InheritRecord[] aInheritList);

            // The first record's subtype seeds the running key, so an empty inherit list fails
            // here; records must arrive grouped by SubtypeId or a subtype split across groups
            // keeps only its last group.
            string sPrecedingSubtypeId = aInheritList[0].SubtypeId;
            // Sized to the whole list because one subtype can never have more supertypes than
            // there are records; the buffer is reused for every group.
            string[] aSupertypeIds = new string[aInheritList.Length];
            int nSupertypeCount = 0;

            foreach (InheritRecord inherit in aInheritList)
            {
                // A change of subtype closes the previous group: its collected supertypes are
                // copied out at their exact count before the counter restarts.
                if (inherit.SubtypeId != sPrecedingSubtypeId)
                {
                    string[] aSups = new string[nSupertypeCount];
                    System.Array.Copy(aSupertypeIds, aSups, nSupertypeCount);
                    oMap[sPrecedingSubtypeId] = aSups;

                    sPrecedingSubtypeId = inherit.SubtypeId;
                    nSupertypeCount = 0;
                }

                aSupertypeIds[nSupertypeCount] = inherit.SupertypeId;
                nSupertypeCount++;
            }

            // The loop only flushes a group when the next one starts, so the final group is
            // written here. For records (A,x),(A,y),(B,z) the map gets A→[x,y] and B→[z].
            string[] aLastSups = new string[nSupertypeCount];
            System.Array.Copy(aSupertypeIds, aLastSups, nSupertypeCount);
            oMap[sPrecedingSubtypeId] = aLastSups;

            return oMap;
        }
    }

    /// <summary>
    /// Data type that represents a direction of an object relation.
    /// </summary>
    public struct StructDirectedRelType : aqdjth
    {
        IRelType aqdjth.RelType => pRelType;
        Direction aqdjth.Direction => direction;
        /// <summary>
        /// Relation type definition.
        /// </summary>
        public IRelType pRelType;

        /// <summary>
        /// Relation direction.
        /// </summary>
        public Direction direction;

        /// <summary>
        /// Creates a new directed relation type.
        /// </summary>
        /// <param name="pRelType">Relation type definition.</param>
        /// <param name="direction">Relation direction.</param>
        public StructDirectedRelType(IRelType pRelType, Direction direction)
        {
            this.pRelType = pRelType;
            this.direction = direction;
        }
    }

    /// <summary>
    /// Single file.
    /// </summary>
    public class CFileImpl : RaltaDor.IceNet.CoreImpl.Model.Base.ObjectDecorator,
        IFile, IContentStorage, IFileAdmin, IObjectEventDestroyImpl, IObjectEventCopyImpl
    {
        private static readonly ILogger logger = qwqhmi.semqkr("ic.md.fi");

        /// <summary>
        /// Creates an instance of <see cref="CFileImpl"/>.
        /// </summary>
        /// <param name="pRepository">Model context instance.</param>
        /// <param name="pBaseImpl">Overridden behavior; null if we override the root class.</param>
        public CFileImpl(IRepository pRepository, IObjectImpl pBaseImpl)
            : base(pRepository, pBaseImpl)
        {
        }

        private IDatabaseRepository dbRepository => (IDatabaseRepository)Repository;
        private IDatabase db => dbRepository.Database;

        /// <summary>
        /// Event handler, called just before the object would be destroyed.
        /// </summary>
        public void BeforeDestroy()
        {
            db.FileGetVersions(Id, out ContentVersionRecord[] aVersions);
            // The file rows are deleted before the share check, so the check below only counts
            // versions owned by other files.
            db.FileDelete(Id);

            // Several versions can point at the same content, so one record per ContentUuid is
            // kept to avoid destroying the same vault content twice.
            ContentVersionRecord[] aContentVersions = aVersions
                .GroupBy(v => v.ContentUuid)
                .Select(g => g.First())
                .ToArray();

            foreach (ContentVersionRecord version in aContentVersions)
            {
                // Content still referenced by another file's version is left in place; only
                // content left with no version is destroyed.
                db.FileContentHasVersions(version.ContentId, out bool bHasVersions);

                if (!bHasVersions)
                {
                    dbRepository.GetVaultById(version.VaultId).DestroyFileContent(version.ContentUuid);
                }
                else
                    logger.DebugFormat("BeforeDestroy {0} [{1}/{2}]: not deleting shared content [{3}/{4}].",
                        ObjType.Name, Id, Name, version.ContentId, version.ContentUuid);
            }
        }

        /// <summary>
        /// Event handler, called after the object is copied.
        /// </summary>
        /// <param name="pOriginal">Copied object.</param>
        public void AfterCopy(IObject pOriginal)
        {
            try
            {
                // check if this is not a version of the original (create a reference to the original file)
                if (Cast<IFile>().GetContentVersions().Length == 0)
                {
                    // reference content version
                    db.FileClone(pOriginal.Id, Id);
                }
            }
            catch (System.Exception e)
            {
                // Any failure is rethrown wrapped so callers see the repository's error type.
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        #region IFile implementations

        /// <summary>
        /// File extension.
        /// </summary>
        public string Extension
        {
            get => (string)GetAttrValue("Core.File", "Extension");
            set => SetAttrValue("Core.File", "Extension", value);
        }

        /// <summary>
        /// Content UUID of the latest version, or null without versions.
        /// </summary>
        public string ContentUuid => TryGetContentVersion(-1, out ContentVersion sVersion) ? sVersion.ContentUuid : null;

        /// <summary>
        /// File name of the latest version, or null without versions.
        /// </summary>
        public string FileName => TryGetContentVersion(-1, out ContentVersion sVersion) ? sVersion.FileName : null;

        /// <summary>
        /// Content of the latest version, or null without versions.
        /// </summary>
        public byte[] Content
        {
            get
            {
                if (!TryGetContentVersion(-1, out ContentVersion _))
                    return null;
                ReadContent(out byte[] aContent);
                return aContent;
            }
        }

        /// <summary>
        /// Connects the latest version to other stored content, keeping its description and file
        /// name.
        /// </summary>
        /// <param name="contentUuid">UUID of the stored content.</param>
        public void SetContent(string contentUuid)
        {
            ContentVersion sVersion = GetContentVersion(-1);
            ConnectContent(false, sVersion.Description ?? "", sVersion.FileName, contentUuid);
        }

        /// <summary>
        /// Returns a list of all versions of this file.
        /// </summary>
        /// <returns>List of file versions.</returns>
        public ContentVersion[] GetContentVersions()
        {
            db.FileGetVersions(Id, out ContentVersionRecord[] aVersions);
            ContentVersion[] aRelVersions = new ContentVersion[aVersions.Length];
            for (int i = 0; i < aVersions.Length; i++)
            {
                ContentVersion relVersion = new ContentVersion();
                relVersion.Version = aVersions[i].Version;
                relVersion.Description = aVersions[i].Description;
                relVersion.VaultId = aVersions[i].VaultId;
                relVersion.VaultName = aVersions[i].VaultName;
                relVersion.VaultDisplayName = aVersions[i].VaultDisplayName;
                relVersion.ContentUuid = aVersions[i].ContentUuid;
                relVersion.FileName = aVersions[i].FileName;
                relVersion.ContentSize = aVersions[i].ContentSize;
                relVersion.ContentHash = aVersions[i].ContentHash;
                relVersion.CreatedBy = aVersions[i].CreatedBy;
                relVersion.CreatedOn = aVersions[i].CreatedOn;
                relVersion.ChangedBy = aVersions[i].ChangedBy;
                relVersion.ChangedOn = aVersions[i].ChangedOn;
                aRelVersions[i] = relVersion;
            }
            return aRelVersions;
        }

        /// <summary>
        /// Returns the specified file version.
        /// </summary>
        /// <param name="version">Version to retrieve, -1 is current version.</param>
        /// <returns>File version description.</returns>
        public ContentVersion GetContentVersion(long version)
        {
            if (!TryGetContentVersion(version, out ContentVersion sVersion))
                ExceptionHelper.ThrowModelError3120(null, Id, version);

            return sVersion;
        }

        /// <summary>
        /// Attempts to return the specified file version.
        /// </summary>
        /// <param name="version">Version to retrieve, -1 is current version.</param>
        /// <param name="sVersion">File version description.</param>
        /// <returns>File version description.</returns>
        public bool TryGetContentVersion(long version, out ContentVersion sVersion)
        {
            // Returned unchanged when no version matches, so callers must check the result before
            // using it.
            sVersion = new ContentVersion();

            ContentVersion[] versions = GetContentVersions();
            // Any negative number selects the latest version, which is the last entry; with no
            // versions it falls through and finds nothing.
            if (version < 0 && versions.Length != 0)
            {
                sVersion = versions[versions.Length - 1];
                return true;
            }

            int index = System.Array.FindIndex(versions, v => v.Version == version);
            if (index >= 0)
            {
                sVersion = versions[index];
                return true;
            }

            return false;
        }

        private ContentVersion CreateOrUpdateVersion(
            bool newVersion, string description, string id, string filename)
        {
            ContentVersion sVersion = new ContentVersion();

            if (!newVersion)
            {
                ContentVersion[] aVersions = GetContentVersions();
                if (aVersions.Length != 0)
                {
                    // Without a new version, the latest version is overwritten in place; its
                    // ContentUuid is then non-empty, which skips the create step below.
                    sVersion = aVersions[aVersions.Length - 1];

                    // get the content record behind the version that will be updated
                    string deleteVaultName = null;
                    string deleteContentUuid = null;
                    db.FileGetVersion(Id, sVersion.Version, out bool found, out ContentVersionRecord extVersion);
                    if (!found) ExceptionHelper.ThrowModelError3120(null, Id, sVersion.Version);

                    // check if the underlying file content record does not share any other version
                    db.FileContentGetVersions(extVersion.ContentId, out ContentVersionRecord[] aContentVersions);
                    // Old content is destroyed only when this version is its sole user and the new
                    // content is a different record; re-connecting the same content keeps it.
                    if (aContentVersions.Length == 1 && extVersion.ContentId != id)
                    {
                        // the file content that will be updated does not share any version
                        deleteVaultName = extVersion.VaultName;
                        deleteContentUuid = extVersion.ContentUuid;
                    }
                    else
                        logger.DebugFormat("CreateOrUpdateVersion {0} [{1}/{2}]: not deleting shared content [{3}/{4}].",
                            ObjType.Name, Id, Name, extVersion.ContentId, extVersion.ContentUuid);

                    // update version
                    db.FileUpdate(Id, sVersion.Version, description, id, filename);

                    // delete file content in vault
                    if (!string.IsNullOrEmpty(deleteContentUuid))
                    {
                        dbRepository.GetVaultByName(deleteVaultName).DestroyFileContent(deleteContentUuid);
                    }
                }
            }

            // create new version
            if (string.IsNullOrEmpty(sVersion.ContentUuid))
                db.FileCreate(Id, description, id, filename, out long _);

            // The result is re-read so the returned version reflects what the database now stores,
            // taking the last entry as the newest.
            ContentVersion[] version = GetContentVersions();
            sVersion = version[version.Length - 1];
            return sVersion;
        }

        /// <summary>
        /// File content written.
        /// </summary>
        /// <param name="newVersion">True if this write should create a new version.</param>
        /// <param name="description">Version description.</param>
        /// <param name="vaultName">Virtual vault for file content.</param>
        /// <param name="filename">File name.</param>
        /// <param name="aContent">File content.</param>
        /// <returns>The new version.</returns>
        public ContentVersion WriteContent(
            bool newVersion, string description, string vaultName, string filename, byte[] aContent)
        {
            CCheckImpl.CheckParamNotNull(nameof(description), description, false);
            CCheckImpl.CheckParamNotNull(nameof(filename), filename, true);
            CCheckImpl.CheckParamNotNull(nameof(vaultName), vaultName, true);
            CCheckImpl.CheckParamNotNull(nameof(aContent), aContent);

            // compute the checksum of the written data (SHA-1, lower-case hexadecimal, as FileUtils.CalculateHash of the SDK)
            IVault pVault = dbRepository.GetVaultByName(vaultName);
            // The vault content record is created with size and checksum first, then its database
            // id is looked up by UUID for linking.
            FileContent pFileContent = pVault.CreateFileContent(
                aContent.Length, RaltaDor.IceNet.CoreImpl.Base.StringUtil.ConvertBinaryToHexString(RaltaDor.IceNet.Base.Basics.SecurityUtils.Sha1Compute(aContent)).ToLowerInvariant());
            string sId = GetNewlyCreatedFileContentId(pFileContent.Uuid);

            // Database vaults keep the bytes as a blob by content id; file and crypto vaults receive
            // them through the vault protocol by UUID.
            if (pVault.VaultType == VaultType.DatabaseVault)
                db.FileContentWriteBlob(sId, aContent);
            else if (pVault.VaultType == VaultType.FileVault || pVault.VaultType == VaultType.CryptoVault)
                dbRepository.GetVaultByName(vaultName).GetProtocol().CreateFileContent(pFileContent.Uuid, aContent);
            else
                ExceptionHelper.ThrowRuntimeError1001(null, "CFileImpl.WriteContent: Unknown vault type");


            // The version is linked only after the bytes are stored, so a failed store leaves the
            // version list unchanged.
            ContentVersion sVersion = CreateOrUpdateVersion(newVersion, description, sId, filename);
            qwqhkg.jmevbd("DCL-1000: File [ID={0}, Name={1}]: written {2:0,#} bytes to version [{3}] by user [Name={4}].",
                Id, Name, aContent.Length, sVersion.Version, dbRepository.UpdateContext.UserName);

            // update access info
            SetAttrValue("Core.File", "Extension", Path.GetExtension(filename));
            Touch();

            // notify listeners
            TriggerEvent<IFileCheckinEventImpl, FileCheckinEventArgs>(
                new FileCheckinEventArgs(FileCheckinAction.ACTION_WRITE, sVersion), ObjectEventOrder.FifoOrder);

            return sVersion;
        }

        /// <summary>
        /// File content connected.
        /// </summary>
        /// <param name="newVersion">True if this connect should create a new version.</param>
        /// <param name="description">Version description.</param>
        /// <param name="filename">File name.</param>
        /// <param name="contentUuid">File content UUID.</param>
        /// <returns>The new version.</returns>
        public ContentVersion ConnectContent(bool newVersion, string description, string filename, string contentUuid)
        {
            CCheckImpl.CheckParamNotNull(nameof(description), description, false);
            CCheckImpl.CheckParamNotNull(nameof(filename), filename, true);
            CCheckImpl.CheckParamNotNull(nameof(contentUuid), contentUuid, true);

            // The content must already exist under this UUID; it is only linked here, nothing is
            // uploaded.
            ContentRecord rContent = CVaultImpl.GetContentRecordFromUuidHelper(db, contentUuid);

            ContentVersion sVersion =
                CreateOrUpdateVersion(newVersion, description, rContent.Id, filename);
            qwqhkg.jmevbd("DCL-1000: File [ID={0}, Name={1}]: connected content [UUID={2}] to version [{3}] by user [Name={4}].",
                Id, Name, contentUuid, sVersion.Version, dbRepository.UpdateContext.UserName);

            // update access info
            SetAttrValue("Core.File", "Extension", Path.GetExtension(filename));
            Touch();

            // notify listeners
            TriggerEvent<IFileCheckinEventImpl, FileCheckinEventArgs>(
                new FileCheckinEventArgs(FileCheckinAction.ACTION_CONNECT, sVersion), ObjectEventOrder.FifoOrder);

            return sVersion;
        }

        /// <summary>
        /// Appends content to the file. If the file is versioned, ensures that the
        /// version not shared with other versions. Always updates the latest version.
        /// </summary>
        /// <param name="aContent">File content.</param>
        /// <returns>The new version.</returns>
        public ContentVersion AppendContent(byte[] aContent)
        {
            CCheckImpl.CheckParamNotNull(nameof(aContent), aContent);

            // get version to append
            db.FileGetVersion(Id, -1, out bool found, out ContentVersionRecord sVersion);
            if (!found) ExceptionHelper.ThrowModelError3120(null, Id, -1);
            long version = sVersion.Version;
            string fileContentId = sVersion.ContentId;

            IVault vault = dbRepository.GetVaultByName(sVersion.VaultName);

            // check if the version can just be updated
            string newContentId = null;
            string newContentUuid = null;
            db.FileContentGetVersions(fileContentId, out ContentVersionRecord[] aExtContentVersions);
            // More than one version uses this content, so appending in place would change every
            // one of them; a private copy is made first.
            if (aExtContentVersions.Length > 1)
            {
                // version is shared, clone version
                if (sVersion.VaultType == VaultType.DatabaseVault)
                {
                    // create a new file content
                    FileContent newFileContent = vault.CreateFileContent(sVersion.ContentSize, "");
                    newContentId = GetNewlyCreatedFileContentId(newFileContent.Uuid);
                    newContentUuid = newFileContent.Uuid;

                    // ... and copy the content
                    db.FileContentWriteBlobClone(newContentId, fileContentId);

                    // connect file to new file version
                    ConnectContent(false, sVersion.Description, sVersion.FileName, newContentUuid);

                    // since we have created a new version, the current content will not be deleted (it would cause
                    // the version to have no content behind)
                }
                else
                    ExceptionHelper.ThrowModelError3121(null, Id, version);
            }
            else
            {
                newContentId = fileContentId;
                newContentUuid = sVersion.ContentUuid;
            }

            // append content to file content
            if (sVersion.VaultType == VaultType.DatabaseVault)
            {
                db.FileContentWriteBlobAppend(newContentId, aContent);
                // New size is old size plus appended bytes, e.g. 1000 + 24 = 1024; the checksum is
                // passed empty.
                vault.UpdateFileContent(newContentUuid, sVersion.ContentSize + aContent.Length, "");
                db.FileTouch(Id, version);
            }
            else if (sVersion.VaultType == VaultType.FileVault || vault.VaultType == VaultType.CryptoVault)
            {
                vault.GetProtocol().AppendFileContent(newContentUuid, aContent);
                vault.UpdateFileContent(newContentUuid, sVersion.ContentSize + aContent.Length, "");
                db.FileTouch(Id, version);
            }
            else
                ExceptionHelper.ThrowRuntimeError1001(null, "CFileImpl.AppendContent: Unknown vault type");

            qwqhkg.jmevbd("DCL-1000: File [ID={0}, Name={1}]: appended {2:0,#} bytes to version [{3}] by user [Name={4}].",
                Id, Name, aContent.Length, version, dbRepository.UpdateContext.UserName);
            Touch();


            // notify listeners
            ContentVersion[] aVersions = GetContentVersions();
            ContentVersion sNewVersion = aVersions[aVersions.Length - 1];
            TriggerEvent<IFileCheckinEventImpl, FileCheckinEventArgs>(
                new FileCheckinEventArgs(FileCheckinAction.ACTION_APPEND, sNewVersion), ObjectEventOrder.FifoOrder);

            return sNewVersion;
        }

        /// <summary>
        /// File content read.
        /// </summary>
        /// <param name="aContent">File content.</param>
        public void ReadContent(out byte[] aContent)
        {
            ReadContent(-1, out aContent);
        }

        /// <summary>
        /// File content read.
        /// </summary>
        /// <param name="version">Version number, -1 is latest version.</param>
        /// <param name="aContent">File content.</param>
        public void ReadContent(long version, out byte[] aContent)
        {
            db.FileGetVersion(Id, version, out bool found, out ContentVersionRecord sVersion);
            if (!found) ExceptionHelper.ThrowModelError3120(null, Id, version);

            aContent = null;
            if (sVersion.VaultType == VaultType.DatabaseVault)
                db.FileContentReadBlob(sVersion.ContentId, out aContent);
            else if (sVersion.VaultType == VaultType.FileVault || sVersion.VaultType == VaultType.CryptoVault)
                dbRepository.GetVaultByName(sVersion.VaultName).GetProtocol()
                    .RetrieveFileContent(sVersion.ContentUuid, out aContent);
            else
                ExceptionHelper.ThrowRuntimeError1001(null, "CFileImpl.ReadContent: Unknown vault type");
        }

        /// <summary>
        /// File content part is read.
        /// </summary>
        /// <param name="offset">Read offset.</param>
        /// <param name="size">Read size.</param>
        /// <param name="aPartContent">Read file content part.</param>
        public void ReadContentPart(long offset, int size, out byte[] aPartContent)
        {
            ReadContentPart(-1, offset, size, out aPartContent); // reads current version
        }

        /// <summary>
        /// File content part is read.
        /// </summary>
        /// <param name="version">Version to retrieve, -1 is latest version.</param>
        /// <param name="partOffset">Read offset.</param>
        /// <param name="partSize">Read size.</param>
        /// <param name="aPartContent">Read file content part.</param>
        public void ReadContentPart(long version, long partOffset, int partSize, out byte[] aPartContent)
        {
            db.FileGetVersion(Id, version, out bool found, out ContentVersionRecord sVersion);
            if (!found) ExceptionHelper.ThrowModelError3120(null, Id, version);

            long contentSize = GetContentSize(sVersion.Version);
            // An offset equal to the size is allowed and yields an empty part.
            if (partOffset > contentSize)
                ExceptionHelper.ThrowRuntimeError1302(null, nameof(partOffset), $"{partOffset} > {contentSize}");
            if (partOffset < 0)
                ExceptionHelper.ThrowRuntimeError1302(null, nameof(partOffset), partOffset.ToString());
            if (partSize < 0)
                ExceptionHelper.ThrowRuntimeError1302(null, nameof(partSize), partSize.ToString());

            // The length is clipped to the bytes left, e.g. size 100, offset 90, request 50 reads
            // 10. Only the database branch uses this clipped length.
            int size = (int)System.Math.Min(partSize, contentSize - partOffset);

            aPartContent = null;
            if (sVersion.VaultType == VaultType.DatabaseVault)
                db.FileContentReadBlobPart(sVersion.ContentId, partOffset, size, out aPartContent);
            else if (sVersion.VaultType == VaultType.FileVault || sVersion.VaultType == VaultType.CryptoVault)
                dbRepository.GetVaultByName(sVersion.VaultName).GetProtocol()
                    .RetrieveFileContentPart(sVersion.ContentUuid, partOffset, partSize, out aPartContent);
            else
                ExceptionHelper.ThrowRuntimeError1001(null, "CFileImpl.ReadContentPart: Unknown vault type");
        }

        /// <summary>
        /// File content version updated.
        /// </summary>
        /// <param name="version">File version.</param>
        /// <param name="description">Version description.</param>
        /// <param name="filename">Name of the file when checked in as this version.</param>
        /// <returns>Version updated.</returns>
        public ContentVersion UpdateContentVersion(long version, string description, string filename)
        {
            // Raises the not-found error early for a missing version, including resolving -1 to
            // the latest.
            GetContentVersion(version);

            db.FileGetVersion(Id, version, out bool found, out ContentVersionRecord sVersion);
            if (!found) ExceptionHelper.ThrowModelError3120(null, Id, version);

            // Only the description and file name change; the content id is passed back as it was.
            db.FileUpdate(Id, sVersion.Version, description, sVersion.ContentId, filename);

            Touch();
            return GetContentVersion(sVersion.Version);
        }

        /// <summary>
        /// File version content is marked as invalidated.
        /// </summary>
        /// <param name="version">File version.</param>
        public void DestroyContentVersion(long version)
        {
            // collect post-commit actions
            List<UsefulPair<string, string>> aPostCommitActions = new List<UsefulPair<string, string>>();

            // check if the version has any other parent
            db.FileGetVersion(Id, version, out bool found, out ContentVersionRecord sVersion);
            if (!found) ExceptionHelper.ThrowModelError3120(null, Id, version);

            // Content is scheduled for removal only when this version is its sole user.
            db.FileContentGetVersions(sVersion.ContentId, out ContentVersionRecord[] aVersions);
            if (aVersions.Length == 1)
                aPostCommitActions.Add(new UsefulPair<string, string>(sVersion.VaultName, sVersion.ContentUuid));
            else
                logger.DebugFormat("DestroyContentVersion {0} [{1}/{2}]: not deleting shared content [{3}/{4}].",
                    ObjType.Name, Id, Name, sVersion.ContentId, sVersion.ContentUuid);

            // delete version(s)
            db.FileDeleteVersion(Id, sVersion.Version);

            // delete file content in vault
            foreach (UsefulPair<string, string> action in aPostCommitActions)
                dbRepository.GetVaultByName(action.First).DestroyFileContent(action.Second);

            // update info
            Touch();
        }

        /// <summary>
        /// File content size.
        /// </summary>
        /// <returns>Size in bytes.</returns>
        public long GetContentSize()
        {
            return GetContentSize(-1);
        }

        /// <summary>
        /// File content size.
        /// </summary>
        /// <param name="version">File version.</param>
        /// <returns>Returns file content size.</returns>
        public long GetContentSize(long version)
        {
            // Stays -1 only if the vault type is unknown and the error call returns.
            long lSize = -1;

            db.FileGetVersion(Id, version, out bool found, out ContentVersionRecord sVersion);
            if (!found) ExceptionHelper.ThrowModelError3120(null, Id, version);

            if (sVersion.VaultType == VaultType.DatabaseVault)
                db.FileContentGetBlobSize(sVersion.ContentId, out lSize);
            else if (sVersion.VaultType == VaultType.FileVault || sVersion.VaultType == VaultType.CryptoVault)
                lSize = dbRepository.GetVaultByName(sVersion.VaultName).GetProtocol()
                    .GetFileContentSize(sVersion.ContentUuid);
            else
                ExceptionHelper.ThrowRuntimeError1001(null, "CFileImpl.GetContentSize: Unknown vault type");

            return lSize;
        }
        #endregion

        // helper
        private string GetNewlyCreatedFileContentId(string uuid)
        {
            // Newly created vault content must already have a database record; its absence means
            // the store is inconsistent.
            db.FileContentGetDetailsByUuid(uuid, out bool bFound, out ContentRecord pContentRecord);
            if (!bFound)
                ExceptionHelper.ThrowRuntimeError1001(null, string.Format(
                    "CFileImpl.GetNewlyCreatedFileContentId: record not found for file content [UUID={0}]", uuid));

            return pContentRecord.Id;
        }
    }


    /// <summary>
    /// Configures the single file implementation.
    /// </summary>
    [ObjectImpl(ObjTypeName = "Core.File", Interface = typeof(IFile))]
    [ObjectImpl(ObjTypeName = "Core.File", Interface = typeof(IObjectEventDestroyImpl))]
    [ObjectImpl(ObjTypeName = "Core.File", Interface = typeof(IObjectEventCopyImpl))]
    public class CFileImplFactory : IObjectImplFactory
    {
        /// <summary>
        /// Returns a new instance of object.
        /// </summary>
        /// <param name="pRepository">Model context instance.</param>
        /// <param name="pBaseImpl">Overridden behavior; null if this is the root class.</param>
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            return new CFileImpl(pRepository, pBaseImpl);
        }
    }


    /// <summary>
    /// Object impl, that is registered by the object impl on commit.
    /// </summary>
    internal class CDeleteFileContentPostCommitAction : IPostCommitAction
    {
        private static readonly ILogger logger = qwqhmi.semqkr("ic.md.fi");

        private IDatabaseRepository repository;
        private string sVaultName;
        private string sContentUuid;

        public CDeleteFileContentPostCommitAction(IDatabaseRepository repository, string sVaultName, string sContentUuid)
        {
            this.repository = repository;
            this.sVaultName = sVaultName;
            this.sContentUuid = sContentUuid;
        }

        /// <summary>
        /// Called after transaction has completed successfully.
        /// </summary>
        public void Execute()
        {
            logger.DebugFormat("Executing DeleteFileContentPostCommitAction for file content [UUID={0}] in vault [Name={1}]...",
                sContentUuid, sVaultName);
            // Failure is logged and not rethrown, because the transaction has already committed
            // and cannot be undone; the content is then left in the vault.
            try
            {
                repository.GetVaultByName(sVaultName).GetProtocol().DeleteFileContent(sContentUuid);
            }
            catch (System.Exception ex)
            {
                logger.ErrorFormat(ex,
                    "Error deleting file content [UUID={0}] during DeleteFileContentPostCommitAction.Execute: {1}",
                    sContentUuid, ex.Message);
            }
        }
    }
}
