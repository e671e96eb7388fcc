/*
 * Keeps the content versions of a file object in an in-memory list, while the bytes live in disk
 * files found through the injected VaultFilePathResolver from each version's content UUID and file
 * name. Content writes go through WriteContentVersion, which either adds a version numbered one
 * above the highest or overwrites the highest one; the public method then writes, links or appends
 * the bytes. Several versions, on this or other file objects, can share a UUID and so share one
 * disk file, and connectedContentExists scans every Core.File object in the repository to find
 * such sharing before content is copied or deleted. The two constructor flags decide whether
 * linked content must already exist on disk and whether disk files are deleted along with their
 * versions.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using System.IO;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Base.Basics;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

public class CInProcFile : ObjectDecorator, IFile, IContentStorage, IFileAdmin, IObject, IObjectEventDestroyImpl, IObjectEventImpl, IObjectEventCopyImpl
{
    private static readonly RaltaDor.IceNet.Core.Runtime.ILogger logger = qwqhmi.semqkr("ic.md.fi");
    /// <summary>
    /// Maps a content UUID and file name to a disk path; every read, write, size query and
    /// existence check of content goes through it.
    /// </summary>
    private VaultFilePathResolver filePathResolver;
    /// <summary>
    /// When set, ConnectContent requires the vault file for the linked UUID to exist before the
    /// version is recorded.
    /// </summary>
    private bool mustFileExist;
    /// <summary>
    /// When set, destroying a version or the whole object also deletes disk files that no other
    /// version still references.
    /// </summary>
    private bool cleanContentOnDelete;
    /// <summary>
    /// Entries are appended with ascending numbers, and an overwritten highest entry is removed and
    /// re-added at the end, so a negative lookup, which takes the last entry, gets the highest
    /// version.
    /// </summary>
    private readonly List<ContentVersion> versions = new List<ContentVersion>();
    /// <summary>
    /// These vault values are stamped onto every version that WriteContentVersion writes.
    /// </summary>
    internal const string DefaultVaultId = "0";
    internal const string InProcVaultName = "System.InProcVault";
    internal const string InProcVaultDisplayName = "In-process Vault";

    public CInProcFile(IRepository pRepository, IObjectImpl pBaseImpl, VaultFilePathResolver dResolveVaultFilePath, bool enforceFileExistence, bool cleanDeletedFileContent)
        : base(pRepository, pBaseImpl)
    {
        filePathResolver = dResolveVaultFilePath;
        mustFileExist = enforceFileExistence;
        cleanContentOnDelete = cleanDeletedFileContent;
    }

    public void BeforeDestroy()
    {
        if (cleanContentOnDelete)
        {
            // GetContentVersions returns a copied array, so DestroyContentVersion can remove
            // entries from the list while this loop runs.
            foreach (ContentVersion version in GetContentVersions())
            {
                DestroyContentVersion(version.Version);
            }
        }
    }

    /// <summary>
    /// Acts only when the copy has no versions yet; it links the original's last version rather
    /// than duplicating its bytes, so both objects then share that UUID and disk file.
    /// </summary>
    public void AfterCopy(IObject pOriginal)
    {
        try
        {
            IFile thisFile = Cast<IFile>();

            if (thisFile.GetContentVersions().Length == 0)
            {
                ContentVersion[] aTargetVersions = pOriginal.Cast<IFile>().GetContentVersions();
                if (aTargetVersions.Length > 0)
                {
                    ContentVersion lastTargetVersion = aTargetVersions[aTargetVersions.Length - 1];
                    thisFile.ConnectContent(true, lastTargetVersion.Description, lastTargetVersion.FileName, lastTargetVersion.ContentUuid);
                }
            }
        }
        catch (Exception ex)
        {
            // The exception is logged and rethrown with its original stack, so a failed link still
            // fails the copy.
            ModelErrors.LogException(ex);
            throw;
        }
    }

    /// <summary>
    /// Writes one debug line per update, giving the attribute name with its old and new values.
    /// </summary>
    public void LogAttrValueUpdates(AttrValueUpdate[] aUpdates)
    {
        foreach (AttrValueUpdate updateEntry in aUpdates)
        {
            logger.Debug("Updated attibute [" + updateEntry.AttrDef.Name + "]: [" + updateEntry.OldValue + "] to [" + updateEntry.NewValue + "]");
        }
    }

    #region IFile Members

    public String Extension
    {
        get
        {
            return (String)GetAttrValue("Core.File", "Extension");
        }

        set
        {
            SetAttrValue("Core.File", "Extension", value);
        }
    }

    /// <summary>
    /// Returns a new array, so changes to the array do not reach the list and the list may change
    /// while callers iterate the array.
    /// </summary>
    public ContentVersion[] GetContentVersions()
    {
        return versions.ToArray();
    }

    /// <summary>
    /// Content UUID of the latest version, or null without versions.
    /// </summary>
    public String ContentUuid
    {
        get { ContentVersion sVersion; return TryGetContentVersion(-1, out sVersion) ? sVersion.ContentUuid : null; }
    }

    /// <summary>
    /// File name of the latest version, or null without versions.
    /// </summary>
    public String FileName
    {
        get { ContentVersion sVersion; return TryGetContentVersion(-1, out sVersion) ? sVersion.FileName : null; }
    }

    /// <summary>
    /// Content of the latest version, or null without versions.
    /// </summary>
    public byte[] Content
    {
        get
        {
            // Checked first because ReadContent goes through GetContentVersion, which fails when
            // there are no versions.
            if (versions.Count == 0)
                return null;
            byte[] aContent;
            ReadContent(out aContent);
            return aContent;
        }
    }

    /// <summary>
    /// Connects the latest version to other stored content, keeping its description and file name.
    /// </summary>
    public void SetContent(string contentUuid)
    {
        // Fails through GetContentVersion when there are no versions; a null description becomes
        // an empty string because ConnectContent rejects null, and passing false overwrites the
        // highest version.
        ContentVersion sVersion = GetContentVersion(-1);
        ConnectContent(false, sVersion.Description ?? "", sVersion.FileName, contentUuid);
    }

    public ContentVersion GetContentVersion(long version)
    {
        ContentVersion result;
        if (!TryGetContentVersion(version, out result))
            ModelErrors.ThrowGetContentVersion(null, Id, version);

        return result;
    }

    public bool TryGetContentVersion(long version, out ContentVersion sVersion)
    {
        // A default value is assigned so the out parameter is set even when false is returned.
        sVersion = new ContentVersion();

        // Any negative number selects the last entry; with an empty list it falls through to the
        // search, which matches nothing because version numbers start at 0.
        if (version < 0 && versions.Count > 0)
        {
            sVersion = versions[versions.Count - 1];
            return true;
        }

        int vIndex = versions.FindIndex(vOther => (vOther.Version == version));
        if (vIndex >= 0)
        {
            sVersion = versions[vIndex];
            return true;
        }

        return false;
    }

    public ContentVersion WriteContent(Boolean newVersion, String description, String vaultName, String filename, byte[] aContent)
    {
        // The description may be empty but not null, while the file name and vault name must be
        // non-empty.
        ArgumentGuard.RequireValidString("description", description, false);
        ArgumentGuard.RequireValidString("filename", filename, true);
        ArgumentGuard.RequireValidString("vaultName", vaultName, true);
        ArgumentGuard.RequireNotNull("aContent", aContent);

        // Path.GetExtension keeps the leading dot, so "report.pdf" gives ".pdf", and it gives an
        // empty string when the name has no extension.
        String extension = Path.GetExtension(filename);
        long contentSize = aContent.Length;
        // Content hashes are lower-case hexadecimal, as the SDK's FileUtils.CalculateHash gives them.
        String contentHash = StringUtil.ConvertBinaryToHexString(SecurityUtils.Sha1Compute(aContent)).ToLowerInvariant();

        // The version record is written before the bytes because the disk path is derived from the
        // record's UUID and file name; passing null as the UUID makes WriteContentVersion generate
        // a fresh one.
        ContentVersion created = WriteContentVersion(newVersion, description, filename, contentSize, contentHash, null);
        Extension = extension;

        // FileMode.Create creates the file, or truncates it if it already exists at that path.
        using (FileStream stream = new FileStream(getFileNameForVersion(created.Version), FileMode.Create))
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(aContent);
            }
        }

        Touch();
        return created;
    }

    public ContentVersion ConnectContent(bool newVersion, string description, string filename, string contentUuid)
    {
        ArgumentGuard.RequireValidString("description", description, false);
        ArgumentGuard.RequireValidString("filename", filename, true);
        ArgumentGuard.RequireValidString("contentUuid", contentUuid, true);

        // Size -1 and an empty hash stay in place when no version anywhere in the repository
        // already carries this UUID.
        long contentSize = -1;
        String contentHash = "";

        IFile connectedFile;
        ContentVersion connectedVersion;
        if (connectedContentExists(contentUuid, out connectedFile, out connectedVersion))
        {
            contentSize = connectedVersion.ContentSize;
            contentHash = connectedVersion.ContentHash;
        }

        // This check runs before the version list is changed.
        if (mustFileExist)
        {
            string vaultFileName = getFileNameForContentUuid(contentUuid, filename);
            if (!File.Exists(vaultFileName))
            {
                logger.Error("CFileImpl.ConnectContent: File in Vault not found, file name:" + vaultFileName);
                ModelErrors.ThrowContentVersionFileMissing(null, contentUuid);
            }
        }

        ContentVersion created = WriteContentVersion(newVersion, description, filename, contentSize, contentHash, contentUuid);
        Extension = Path.GetExtension(filename);

        Touch();
        return created;
    }

    /// <summary>
    /// Example: with versions 0 and 1, newVersion true adds version 2, and newVersion false
    /// rewrites version 1. With no versions, version 0 is always created, whatever newVersion says.
    /// </summary>
    private ContentVersion WriteContentVersion(Boolean newVersion, String description, String filename, long contentSize, string contentHash, string contentUuid)
    {
        long maxVersion = -1;
        // Linear scan for the highest number; it stays -1 on an empty list, which forces the
        // create branch.
        versions.ForEach(delegate (ContentVersion existing) { maxVersion = Math.Max(maxVersion, existing.Version); });

        ContentVersion version;

        if (maxVersion < 0 || newVersion)
        {
            version = new ContentVersion();
            version.Description = description;
            // Only the last path segment is stored, so "docs/a.txt" becomes "a.txt".
            version.FileName = Path.GetFileName(filename);
            // A null or empty UUID means there is no existing content to link, so a new GUID in
            // its default hyphenated form names a new disk file.
            version.ContentUuid = String.IsNullOrEmpty(contentUuid) ? Guid.NewGuid().ToString() : contentUuid;
            version.VaultId = DefaultVaultId;
            version.VaultName = InProcVaultName;
            version.VaultDisplayName = InProcVaultDisplayName;
            version.Version = maxVersion + 1;
            version.CreatedBy = "N/N";
            version.CreatedOn = DateDefaults.MinimumUtcDate;
            version.ChangedBy = "N/N";
            version.ChangedOn = DateDefaults.MinimumUtcDate;
            version.ContentSize = contentSize;
            version.ContentHash = contentHash;
            versions.Add(version);
        }
        else
        {
            // Overwriting keeps the number and the creation and change stamps but replaces the
            // UUID, size and hash; the entry is removed and re-added so the list holds the changed
            // record, at its end.
            version = GetContentVersion(maxVersion);
            version.Description = description;
            version.FileName = Path.GetFileName(filename);
            version.ContentUuid = String.IsNullOrEmpty(contentUuid) ? Guid.NewGuid().ToString() : contentUuid;
            version.VaultId = DefaultVaultId;
            version.VaultName = InProcVaultName;
            version.VaultDisplayName = InProcVaultDisplayName;
            version.ContentSize = contentSize;
            version.ContentHash = contentHash;
            versions.RemoveAll(vOther => vOther.Version == version.Version);
            versions.Add(version);
        }

        return version;
    }

    /// <summary>
    /// When another version shares the current UUID, appending must not alter that shared file. The
    /// highest version then gets a new UUID, the old file is copied to the new path and the bytes
    /// are appended to the copy. Otherwise the size is read from the existing file and the bytes
    /// are appended to it in place.
    /// </summary>
    public ContentVersion AppendContent(byte[] aContent)
    {
        ArgumentGuard.RequireNotNull("aContent", aContent);

        ContentVersion crtVersion = GetContentVersion(-1L);

        if (connectedContentExists(crtVersion.Version, crtVersion.ContentUuid))
        {
            // The source path is taken before WriteContentVersion because, once the version has
            // its new UUID, the path resolves to the new file.
            String sourceFileName = getFileNameForVersion(crtVersion.Version);
            // Overwrites the highest version rather than adding one; the hash is set empty because
            // the appended bytes are not hashed.
            crtVersion = WriteContentVersion(false, crtVersion.Description, crtVersion.FileName, crtVersion.ContentSize + aContent.Length, "", null);
            System.IO.File.Copy(sourceFileName, getFileNameForVersion(crtVersion.Version));
        }
        else
        {
            crtVersion = WriteContentVersion(false, crtVersion.Description, crtVersion.FileName, GetContentSize(crtVersion.Version) + aContent.Length, "", crtVersion.ContentUuid);
        }

        // FileMode.Append creates the file if it is missing and starts writing at its end.
        using (FileStream stream = new FileStream(getFileNameForVersion(crtVersion.Version), FileMode.Append))
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(aContent);
            }
        }

        return crtVersion;
    }

    public void ReadContent(out byte[] aContent)
    {
        ReadContent(-1L, out aContent);
    }

    public void ReadContent(long version, out byte[] aContent)
    {
        ContentVersion rVersion = GetContentVersion(version);

        using (FileStream stream = new FileStream(getFileNameForVersion(rVersion.Version), FileMode.Open, FileAccess.Read))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                aContent = reader.ReadBytes((int)stream.Length);
            }
        }
    }

    public void ReadContentPart(long offset, int size, out byte[] aPartContent)
    {
        ReadContentPart(-1L, offset, size, out aPartContent);
    }

    /// <summary>
    /// Example: for a 10-byte file, offset 8 and size 5 give a 2-byte array, offset 10 gives an
    /// empty array, and offset 11 is rejected.
    /// </summary>
    public void ReadContentPart(long version, long partOffset, int partSize, out byte[] aPartContent)
    {
        ContentVersion rVersion = GetContentVersion(version);
        long fileSize = GetContentSize(rVersion.Version);

        if (partOffset > fileSize)
            ModelErrors.ThrowInvalidOperation(null, "partOffset", CoreTexts.E_Param_FileReadContentPartOffsetTooBig(partOffset, fileSize));
        if (partOffset < 0)
            ModelErrors.ThrowInvalidOperation(null, "partOffset", CoreTexts.E_Param_FileReadContentPartOffsetNegative(partOffset));
        if (partSize < 0)
            ModelErrors.ThrowInvalidOperation(null, "partSize", CoreTexts.E_Param_FileReadContentPartSizeNegative(partSize));

        int size = (int)Math.Min(partSize, fileSize - partOffset);
        aPartContent = new byte[size];
        using (FileStream stream = new FileStream(getFileNameForVersion(rVersion.Version), FileMode.Open, FileAccess.Read))
        {
            stream.Seek(partOffset, SeekOrigin.Begin);
            stream.Read(aPartContent, 0, size);
        }
    }

    /// <summary>
    /// Changes only the description and file name, keeping the UUID and number. The file name is
    /// stored as given, without the Path.GetFileName reduction used in WriteContentVersion, and
    /// later path resolution uses it as stored.
    /// </summary>
    public ContentVersion UpdateContentVersion(long version, String description, String filename)
    {
        ContentVersion target = GetContentVersion(version);
        int nIndex = versions.FindIndex(vOther => (vOther.Version == target.Version));
        if (nIndex < 0)
            ModelErrors.ThrowNotFound(null, "ContentVersion not found with m_ltVersions.FindIndex method.");

        target.Description = description;
        target.FileName = filename;
        // The record is written back into the list, so the change holds even if ContentVersion is
        // copied on assignment.
        versions[nIndex] = target;
        return target;
    }

    /// <summary>
    /// The disk file is deleted only when cleanup is enabled and no other version, on this or any
    /// other file object, shares its UUID; the record itself is removed either way.
    /// </summary>
    public void DestroyContentVersion(long version)
    {
        ContentVersion crtVersion = GetContentVersion(version);

        if (cleanContentOnDelete)
        {
            if (!connectedContentExists(crtVersion.Version, crtVersion.ContentUuid))
            {
                System.IO.File.Delete(getFileNameForVersion(crtVersion.Version));
            }
        }

        versions.RemoveAll(vOther => (vOther.Version == crtVersion.Version));
    }

    public long GetContentSize()
    {
        return GetContentSize(-1L);
    }

    /// <summary>
    /// The size comes from the disk file rather than the stored ContentSize, so it includes
    /// appended bytes; if the file is missing, FileInfo.Length throws FileNotFoundException.
    /// </summary>
    public long GetContentSize(long version)
    {
        FileInfo fileInfo = new FileInfo(getFileNameForVersion(version));
        return fileInfo.Length;
    }
    #endregion

    private String getFileNameForVersion(long version)
    {
        ContentVersion contentVersion = GetContentVersion(version);

        return getFileNameForContentUuid(contentVersion.ContentUuid, contentVersion.FileName);
    }

    private String getFileNameForContentUuid(String contentUuid, String fileName)
    {
        return filePathResolver.Invoke(contentUuid, fileName);
    }

    /// <summary>
    /// True when any version other than this object's given version, across all Core.File objects,
    /// carries the same UUID. The repository must be a CInProcRepository, or the cast throws.
    /// </summary>
    private Boolean connectedContentExists(long version, String contentUuid)
    {
        IObjType fileType = Repository.GetObjTypeByName("Core.File");
        foreach (IObject obj in ((CInProcRepository)Repository).ObjectsById.Values)
        {
            if (obj.IsOf(fileType))
            {
                foreach (ContentVersion contentVersion in obj.Cast<IFile>().GetContentVersions())
                {
                    // Only the exact object and version pair is skipped, so other versions of this
                    // same object still count as sharing.
                    if (Id != obj.Id || version != contentVersion.Version)
                    {
                        if (contentUuid == contentVersion.ContentUuid)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike the overload above, this one skips nothing, so it also finds this object's own
    /// versions; the first match in the repository's enumeration order is returned.
    /// </summary>
    private Boolean connectedContentExists(String contentUuid, out IFile connectedFile, out ContentVersion connectedVersion)
    {
        connectedFile = null;
        connectedVersion = new ContentVersion();
        IObjType fileType = Repository.GetObjTypeByName("Core.File");
        foreach (IObject obj in ((CInProcRepository)Repository).ObjectsById.Values)
        {
            if (obj.IsOf(fileType))
            {
                IFile file = obj.Cast<IFile>();
                foreach (ContentVersion contentVersion in file.GetContentVersions())
                {
                    if (contentUuid == contentVersion.ContentUuid)
                    {
                        connectedFile = file;
                        connectedVersion = contentVersion;
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
