using System;
using System.ComponentModel;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.Service;

/// <summary>
///     Service class for IceNet Studio
/// </summary>
public partial class StudioService : IceNetService
{
    #region object services

    /// <summary>
    ///     Deletes a key of an object.
    /// </summary>
    /// <param name="objId">Object ID</param>
    /// <param name="key">Key</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Deletes a key of an object.")]
    public void ObjectDeleteKey([ServiceParameter("Id")] string objId, [ServiceParameter("Key")] string key)
    {
        // Open the Object to check its authorization
        IObject obj = Repository.GetObject(objId);
        // Removing a key is a write, so it uses the same level as the other write calls, while
        // reads in this class use 10.
        CheckAuthorization(obj.Folder, AuthorizationLevel.Write);

        // The removal runs in a repository transaction so it is committed or rolled back as a
        // whole.
        Transactional cmd = delegate
        {
            // Remove the key from the obj
            obj.DeleteKey(key);
        };
        // The key is removed only once this transaction has committed.
        Repository.ExecuteTransaction(cmd);
    }

    /// <summary>
    ///     Retrieves an object identified by key.
    ///     This method fails if the given key is not assigned to an object.
    /// </summary>
    /// <param name="key">Key</param>
    /// <param name="sObject">Object Information</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description(
        "Retrieves an object identified by key. This method fails if the given key is not assigned to an object.")]
    public void ObjectGetInfoByKey([ServiceParameter("Key")] string key,
        [ServiceParameter("ObjectInfo")] out ObjectInfoEx sObject)
    {
        // The result is created before the lookup because the converter fills an existing instance
        // passed by ref.
        sObject = new ObjectInfoEx();

        // Open the Object to check its authorization
        IObject obj = Repository.GetObjectByKey(key);

        // Authorization is checked only after the key has been resolved, because the folder comes
        // from the object it points to.
        CheckAuthorization(obj.Folder, AuthorizationLevel.Read);

        // Create ObjectInfo
        StudioServiceConvert.ObjectMd2Ws(ref sObject, obj);
    }

    /// <summary>
    ///     Retrieves all keys assigned to an object.
    /// </summary>
    /// <param name="objId">Object ID</param>
    /// <param name="aKeyList">Key List.</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves all keys assigned to an object.")]
    public void ObjectGetKeyList([ServiceParameter("Id")] string objId, [ServiceParameter("KeyList")] out string[] aKeyList)
    {
        // The out parameter is cleared first so it has a value on every path.
        aKeyList = null;

        // Open the Object to check its authorization
        IObject obj = Repository.GetObject(objId);
        // Reading keys needs only the read level.
        CheckAuthorization(obj.Folder, AuthorizationLevel.Read);

        // Read keys
        aKeyList = obj.GetKeys();
    }

    #endregion

    #region file service

    /// <summary>
    ///     Retrieves all content versions of a file object.
    /// </summary>
    /// <param name="fileObjId">File Object ID</param>
    /// <param name="aVersions">Content Version List</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves all content versions of a file object.")]
    public void FileGetContentVersions([ServiceParameter("Id")] string fileObjId,
        [ServiceParameter("ContentVersionList")] out ContentVersionInfo[] aVersions)
    {
        // The out parameter is cleared first; if the lookup or the authorization check throws, the
        // caller gets null.
        aVersions = null;

        // Open the File Object to check its authorization
        IFile file = Repository.Get<IFile>(fileObjId);
        // Listing versions needs only the read level.
        CheckAuthorization(file.Folder, AuthorizationLevel.Read);

        // Open ContentVersions
        ContentVersion[] versions = file.GetContentVersions();

        // Copy ContentVersions to the output arrays
        aVersions = new ContentVersionInfo[versions.Length];
        // Each version is copied field by field into the service type; the dates are converted
        // into the serialized UTC form.
        for (int i = 0; i < versions.Length; i++)
        {
            ContentVersionInfo version = new ContentVersionInfo();
            version.Version = versions[i].Version;
            version.Description = versions[i].Description;
            version.FileName = versions[i].FileName;
            version.VaultName = versions[i].VaultName;
            version.CreatedBy = versions[i].CreatedBy;
            version.CreatedOn = DateTimeUtils.SerializeUtc(versions[i].CreatedOn);
            version.ChangedBy = versions[i].ChangedBy;
            version.ChangedOn = DateTimeUtils.SerializeUtc(versions[i].ChangedOn);
            version.Size = versions[i].ContentSize;
            version.Hash = versions[i].ContentHash;
            version.Uuid = versions[i].ContentUuid;

            // Each slot is filled in the same order as the versions returned by the file.
            aVersions[i] = version;
        }
    }

    /// <summary>
    ///     Deletes a specific content version of a file object.
    /// </summary>
    /// <param name="fileObjId">File Object ID</param>
    /// <param name="version">Content Version</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Deletes a specific content version of a file object.")]
    public void FileDestroyContentVersion([ServiceParameter("Id")] string fileObjId,
        [ServiceParameter("Version")] long version)
    {
        // Open the File Object to check its authorization
        IFile file = Repository.Get<IFile>(fileObjId);
        // Destroying a version is a write and uses the same level as other write calls.
        CheckAuthorization(file.Folder, AuthorizationLevel.Write);

        Transactional cmd = delegate
        {
            // Remove the specific ContentVersion
            file.DestroyContentVersion(version);
        };
        // The removal is committed in its own transaction.
        Repository.ExecuteTransaction(cmd);
    }

    #endregion

    #region file content services

    /// <summary>
    ///     Retrieves a file content identified by UUID.
    /// </summary>
    /// <param name="uuid">File Content UUID</param>
    /// <param name="pFileContent">File Content Information</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves a file content identified by UUID.")]
    public void FileContentGetInfoByUuid([ServiceParameter("Uuid")] string uuid,
        [ServiceParameter("FileContent")] out FileContentInfo pFileContent)
    {
        // Check authorization
        CheckAuthorization("System.All", AuthorizationLevel.Read);

        // Open the file content 
        FileContent fc = Repository.GetFileContentByUuid(uuid);

        // Create file content info object
        pFileContent = StudioServiceConvert.FileContentDb2Ws(fc);
    }

    /// <summary>
    ///     Updates a file contents size and hash identified by UUID.
    /// </summary>
    /// <param name="uuid">File Content UUID</param>
    /// <param name="size">File Content Size</param>
    /// <param name="hash">File Content Hash</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Updates a file contents size and hash identified by UUID.")]
    public void FileContentUpdateByUuid([ServiceParameter("Uuid")] string uuid,
        [ServiceParameter("Size")] long size, [ServiceParameter("Hash")] string hash)
    {
        // Check authorization
        CheckAuthorization("System.All", AuthorizationLevel.Write);

        // Open the file content 
        FileContent fc = Repository.GetFileContentByUuid(uuid);

        // Size and hash are replaced together and saved in one transaction, so the row never holds
        // one new value and one old.
        Transactional cmd = delegate
        {
            // Set size and hash
            fc.Size = size;
            // The hash is stored exactly as given.
            fc.Hash = hash;

            // Save the FileContent instance
            Repository.GetVaultByName(fc.VaultName).UpdateFileContent(fc.Uuid, fc.Size, fc.Hash);
        };
        // The new size and hash are stored only once this transaction has committed.
        Repository.ExecuteTransaction(cmd);
    }

    /// <summary>
    ///     Retrieves the usages (file object and version) of a file content identified by UUID.
    /// </summary>
    /// <param name="uuid">File Content UUID</param>
    /// <param name="aUsages">List of file usages</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves the usages (file object and version) of a file content identified by UUID.")]
    public void FileContentGetUsagesByUuid([ServiceParameter("Uuid")] string uuid,
        [ServiceParameter("Usages")] out FileContentUsageInfo[] aUsages)
    {
        // Check authorization
        CheckAuthorization("System.All", AuthorizationLevel.Read);

        // Get file contents usages 
        FileContentUsage[] usages = Repository.GetFileContentUsageByUuid(uuid);

        // Create file content info object
        aUsages = new FileContentUsageInfo[usages.Length];
        // The usages array has one slot per usage, and this counter fills them in order.
        int i = 0;
        foreach (FileContentUsage usage in usages)
        {
            // The usage is copied to a local variable before its fields are read.
            FileContentUsage fcu = usage;

            var us = new FileContentUsageInfo();
            // The nested version object is created before its fields are set.
            us.Version = new ContentVersionInfo();
            us.Version.Version = fcu.Version.Version;
            us.Version.Description = fcu.Version.Description;
            us.Version.FileName = fcu.Version.FileName;
            us.Version.VaultName = fcu.Version.VaultName;
            us.Version.CreatedBy = fcu.Version.CreatedBy;
            us.Version.CreatedOn = DateTimeUtils.SerializeUtc(fcu.Version.CreatedOn);
            us.Version.ChangedBy = fcu.Version.ChangedBy;
            us.Version.ChangedOn = DateTimeUtils.SerializeUtc(fcu.Version.ChangedOn);
            us.Version.Uuid = fcu.Version.ContentUuid;
            us.Version.Size = fcu.Version.ContentSize;
            us.Version.Hash = fcu.Version.ContentHash;
            // The file object is created here because the converter fills an existing instance
            // passed by ref.
            us.File = new ObjectInfoEx();
            StudioServiceConvert.ObjectMd2Ws(ref us.File, fcu.File);

            // The counter keeps the array in the same order as the usages were returned.
            aUsages[i] = us;
            i++;
        }
    }

    /// <summary>
    ///     Retrieves all file contents by hash value.
    /// </summary>
    /// <param name="hash">Hash value</param>
    /// <param name="maxResults">Maximum number of results</param>
    /// <param name="aFileContents">List of file contents</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves all file contents by hash value.")]
    public void FileContentGetListByHash([ServiceParameter("Hash")] string hash,
        [ServiceParameter("MaxResults")] int maxResults,
        [ServiceParameter("FileContents")] out FileContentInfo[] aFileContents)
    {
        // Check authorization
        CheckAuthorization("System.All", AuthorizationLevel.Read);

        // Open the file contents 
        FileContent[] fileContents = Repository.GetFileContentList(FileContentFilter.HashEquals, "", DateTime.UtcNow, DateTime.UtcNow, "", hash, maxResults);

        // Create file content info object
        aFileContents = new FileContentInfo[fileContents.Length];
        // The results map one to one onto the repository results, which are capped at maxResults.
        for (int i = 0; i < fileContents.Length; i++)
            aFileContents[i] = StudioServiceConvert.FileContentDb2Ws(fileContents[i]);
    }

    /// <summary>
    ///     Deletes an unreferenced file content identified by UUID.
    /// </summary>
    /// <param name="uuid">File Content UUID</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Deletes an unreferenced file content identified by UUID.")]
    public void FileContentDestroy([ServiceParameter("Uuid")] string uuid)
    {
        // Check authorization of current context user
        CheckAuthorization("System.All", AuthorizationLevel.Write);

        // The lookup sits inside the delegate so that the read, the usage check and the destroy
        // all run in one transaction.
        Transactional cmd = delegate
        {
            // Get file content by UUID
            FileContent fc = Repository.GetFileContentByUuid(uuid);

            // Check usages of the file content
            FileContentUsage[] fcUsages = Repository.GetFileContentUsageByUuid(uuid);
            // The usages are read inside the same transaction as the destroy, so content that
            // still backs a version is refused. Any usage count above zero aborts the whole
            // transaction and nothing is removed.
            if (fcUsages.Length > 0)
                throw new ApplicationException(
                    string.Format("Failed destroying file content [Uuid={0}]: there are still {1} usages.",
                        fc.Uuid, fcUsages.Length));

            // Destroy persistent database object
            Repository.GetVaultByName(fc.VaultName).DestroyFileContent(fc.Uuid);
        };

        // Nothing is destroyed unless this transaction commits.
        Repository.ExecuteTransaction(cmd);
    }

    /// <summary>
    ///     Reads the binary content from a file content identified by UUID.
    /// </summary>
    /// <param name="uuid">File Content UUID</param>
    /// <param name="aContent">Binary Content</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Reads the binary content from a file content identified by UUID.")]
    public void FileContentReadContentByUuid([ServiceParameter("Uuid")] string uuid,
        [ServiceParameter("Content")] out byte[] aContent)
    {
        // Check authorization of current context user
        CheckAuthorization("System.All", AuthorizationLevel.Read);

        // Get file content by UUID
        FileContent fc = Repository.GetFileContentByUuid(uuid);
        // The content is read from the vault named on the content row, not from a vault chosen by
        // the caller.
        var vault = Repository.GetVaultByName(fc.VaultName);

        // Read content
        vault.GetProtocol().RetrieveFileContent(fc.Uuid, out aContent);
    }

    #endregion

    #region file write services

    /// <summary>
    ///     Creates an empty FileContent and retrieves an UploadId/CorrelationId pair to
    ///     enable uploads with the [FileWriteContentPartContinue] method.
    /// </summary>
    /// <param name="folderId">Folder ID of File Object</param>
    /// <param name="vaultName">VaultName of File Object</param>
    /// <param name="fileSize">File Content Size</param>
    /// <param name="fileHash">File Content Hash</param>
    /// <param name="uploadId">Upload ID</param>
    /// <param name="correlationId">Correlation ID</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Creates an empty FileContent and retrieves an UploadId/CorrelationId pair to " +
                 "enable uploads with the [FileWriteContentPartContinue] method.")]
    public void FileWriteContentPartStart([ServiceParameter("FolderId")] string folderId,
        [ServiceParameter("VaultName")] string vaultName, [ServiceParameter("FileSize")] long fileSize,
        [ServiceParameter("FileHash")] string fileHash, [ServiceParameter("UploadId")] out string uploadId,
        [ServiceParameter("CorrelationId")] out string correlationId)
    {
        // The out parameter is set up front so it has a value on every path; it receives the real
        // ID only after the transaction has committed.
        uploadId = "";

        // Open the Folder to check its authorization
        IFolder folder = Repository.GetFolder(folderId);
        // Starting an upload needs write access to the folder; the same check is repeated on every
        // later part call.
        CheckAuthorization(folder, AuthorizationLevel.Write);

        // Get the vault
        IVault vault = Repository.GetVaultByName(vaultName);

        // Open the Protocol of the vault
        IVaultProtocol proto = vault.GetProtocol();

        string newUploadId = null;
        // The new UUID is captured from inside the delegate because the transaction runs it and
        // returns nothing; the UUID is only handed out after the commit succeeds.
        Transactional cmd = delegate
        {
            // Create the database record of the content; it stays unreferenced until a file version is connected to it
            newUploadId = vault.CreateFileContent(fileSize, fileHash).Uuid;
        };

        // Execute the transaction
        Repository.ExecuteTransaction(cmd);
        // The upload ID is returned only after the row is committed.
        uploadId = newUploadId;

        // Create vault data
        correlationId = proto.CreateFileContentPartStart(newUploadId);
    }

    /// <summary>
    ///     Adds binary content to a FileContent created by the [FileWriteContentPartStart] method.
    ///     Use the UploadId/CorrelationId pair retrieved from this method.
    /// </summary>
    /// <param name="folderId">Folder ID of File Object</param>
    /// <param name="uploadId">Upload ID retrieved</param>
    /// <param name="correlationId">Correlation ID retrieved</param>
    /// <param name="partNumber">Current part number</param>
    /// <param name="offset">Offset of content (=previous size of file)</param>
    /// <param name="aContent">Binary part of file content</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Adds binary content to a FileContent created by the [FileWriteContentPartStart] method. " +
                 "Use the UploadId/CorrelationId pair retrieved from this method.")]
    public void FileWriteContentPartContinue([ServiceParameter("FolderId")] string folderId,
        [ServiceParameter("UploadId")] string uploadId, [ServiceParameter("CorrelationId")] string correlationId,
        [ServiceParameter("PartNumber")] int partNumber, [ServiceParameter("Offset")] long offset,
        [ServiceParameter("Content")] byte[] aContent)
    {
        // Open the Folder to check its authorization
        IFolder folder = Repository.GetFolder(folderId);
        // Each part repeats the folder check, because the upload ID alone does not grant write
        // access.
        CheckAuthorization(folder, AuthorizationLevel.Write);

        // Open database object
        FileContent fc = Repository.GetFileContentByUuid(uploadId);

        // Check owner flag of file content
        if (fc.CreatedBy != IceNetUserName)
            throw new ApplicationException(
                "Failed appending content: current user [" + IceNetUserName +
                "] is not owner of already uploaded file part [" + fc.CreatedBy + "].");

        // Open the vault
        IVault vault = Repository.GetVaultByName(fc.VaultName);

        // Open the Protocol of the vault
        IVaultProtocol proto = vault.GetProtocol();

        // Create vault data
        proto.CreateFileContentPartContinue(uploadId, correlationId, partNumber, offset, aContent);
    }

    /// <summary>
    ///     Completes the FileContent creation started by the [FileWriteContentPartStart]
    ///     method. Use the UploadId/CorrelationId pair retrieved from this method.
    /// </summary>
    /// <param name="folderId">Folder ID of File Object</param>
    /// <param name="uploadId">Upload ID retrieved</param>
    /// <param name="correlationId">Correlation ID retrieved</param>
    /// <param name="partCount">Overall number of parts</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Completes the FileContent creation started by the [FileWriteContentPartStart] " +
                 "method. Use the UploadId/CorrelationId pair retrieved from this method.")]
    public void FileWriteContentPartComplete([ServiceParameter("FolderId")] string folderId,
        [ServiceParameter("UploadId")] string uploadId, [ServiceParameter("CorrelationId")] string correlationId,
        [ServiceParameter("PartCount")] int partCount)
    {
        // Open the Folder to check its authorization
        IFolder folder = Repository.GetFolder(folderId);
        // Completion repeats the folder check, like every other part call.
        CheckAuthorization(folder, AuthorizationLevel.Write);

        // Open database object
        FileContent fc = Repository.GetFileContentByUuid(uploadId);

        // Check owner flag of file content
        if (fc.CreatedBy != IceNetUserName)
            throw new ApplicationException(
                "Failed appending content: current user [" + IceNetUserName +
                "] is not owner of already uploaded file part [" + fc.CreatedBy + "].");

        // Open the vault
        IVault vault = Repository.GetVaultByName(fc.VaultName);

        // Open the Protocol of the vault
        IVaultProtocol proto = vault.GetProtocol();

        // Create vault data, size -1 to not check at this point
        proto.CreateFileContentPartComplete(uploadId, correlationId, partCount, -1);
    }

    /// <summary>
    ///     Creates or updates a ContentVersion of a file object. Uses an UploadID generated by the
    ///     [FileWriteContentPartStart] method to identify the FileContent that is assigned to the ContentVersion.
    /// </summary>
    /// <param name="fileObjId">File Object ID</param>
    /// <param name="uploadId">Upload ID</param>
    /// <param name="description">Description of Content Version</param>
    /// <param name="fileName">Name of file</param>
    /// <param name="newFileVersion">Create a new file version?</param>
    /// <param name="sFileVersionInfo">File Version</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Creates or updates a ContentVersion of a file object. Uses an UploadID generated by the " +
                 "[FileWriteContentPartStart] method to identify the FileContent that is assigned to the ContentVersion.")]
    public void FileWriteVersion([ServiceParameter("Id")] string fileObjId, [ServiceParameter("UploadId")] string uploadId,
        [ServiceParameter("Description")] string description, [ServiceParameter("FileName")] string fileName,
        [ServiceParameter("NewFileVersion")] bool newFileVersion, [ServiceParameter("ContentVersionInfo")] out ContentVersionInfo sFileVersionInfo)
    {
        // The result object is created first so the out parameter is set on every path.
        sFileVersionInfo = new ContentVersionInfo();

        // Open the File Object to check its authorization
        IFile file = Repository.Get<IFile>(fileObjId);
        CheckAuthorization(file.Folder, AuthorizationLevel.Write);

        // Perform the operations within a single transaction
        ContentVersion fileVersion = default(ContentVersion);
        // The version is written in one transaction; newFileVersion decides whether a new version
        // is added or the current one is updated with this upload.
        Transactional cmd = delegate
        {
            // Add new content version
            fileVersion = file.ConnectContent(newFileVersion, description, fileName, uploadId);
        };
        // Nothing is written unless this transaction commits.
        Repository.ExecuteTransaction(cmd);

        // Create result interface
        sFileVersionInfo.Version = fileVersion.Version;
        sFileVersionInfo.Description = fileVersion.Description;
        sFileVersionInfo.FileName = fileVersion.FileName;
        sFileVersionInfo.VaultName = fileVersion.VaultName;
        sFileVersionInfo.CreatedBy = fileVersion.CreatedBy;
        sFileVersionInfo.CreatedOn = DateTimeUtils.SerializeUtc(fileVersion.CreatedOn);
        sFileVersionInfo.ChangedBy = fileVersion.ChangedBy;
        sFileVersionInfo.ChangedOn = DateTimeUtils.SerializeUtc(fileVersion.ChangedOn);
        sFileVersionInfo.Size = fileVersion.ContentSize;
        sFileVersionInfo.Hash = fileVersion.ContentHash;
        sFileVersionInfo.Uuid = fileVersion.ContentUuid;
    }

    #endregion

    #region file read services

    /// <summary>
    ///     Reads the binary content from the current (newest) ContentVersion
    ///     of a file object.
    /// </summary>
    /// <param name="fileObjId">File Object ID</param>
    /// <param name="aContent">Binary Content</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Reads the binary content from the current (newest) ContentVersion of a file object.")]
    public void FileReadContent([ServiceParameter("Id")] string fileObjId,
        [ServiceParameter("Content")] out byte[] aContent)
    {
        // The out parameter is cleared first so it has a value on every path.
        aContent = null;

        // Open the File Object to check its authorization
        IFile file = Repository.Get<IFile>(fileObjId);
        CheckAuthorization(file.Folder, AuthorizationLevel.Read);

        // Read ContentVersion
        file.ReadContent(out aContent);
    }

    /// <summary>
    ///     Reads a part of the binary content from a specific ContentVersion
    ///     of a file object. Uses PartOffset and PartSize to specify the section
    ///     of binary content to be retrieved. Returns the total size of the file
    ///     content.
    /// </summary>
    /// <param name="fileObjId">File Object ID</param>
    /// <param name="version">Content Version</param>
    /// <param name="partOffset">Part Offset</param>
    /// <param name="partSize">Part Size</param>
    /// <param name="totalContentSize">Total Content Size</param>
    /// <param name="aPartContent">Content</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Reads a part of the binary content from a specific ContentVersion " +
                 "of a file object. Uses PartOffset and PartSize to specify the section " +
                 "of binary content to be retrieved. Returns the total size of the file " +
                 "content. ")]
    public void FileReadContentPart([ServiceParameter("Id")] string fileObjId, [ServiceParameter("Version")] long version,
        [ServiceParameter("PartOffset")] long partOffset, [ServiceParameter("PartSize")] int partSize,
        [ServiceParameter("TotalContentSize")] out int totalContentSize, [ServiceParameter("PartContent")] out byte[] aPartContent)
    {
        // Both out parameters get defaults first so they are set on every path.
        aPartContent = null;
        // -1 is the size reported before the version has been read.
        totalContentSize = -1;

        // Open the File Object to check its authorization
        IFile file = (IFile) Repository.GetObject(fileObjId).QueryInterface(typeof (IFile));
        CheckAuthorization(file.Folder, AuthorizationLevel.Read);

        // Get file content size
        totalContentSize = (int) file.GetContentSize(version);

        // Read ContentVersion
        file.ReadContentPart(version, partOffset, partSize, out aPartContent);
    }

    /// <summary>
    ///     Retrieves a URL to read a file directly from the vault. 
    ///     This method fails if the valut is not an HTTP/S Vault.
    /// </summary>
    /// <param name="fileObjId">File Object ID</param>
    /// <param name="version">Content Version</param>
    /// <param name="isClientUrl">True = URL to read from client, False = URL to read from Studio server</param>
    /// <param name="url">URL to read from</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves a URL to read a file directly from the vault. " +
                 "This method fails if the valut is not an HTTP/S Vault.")]
    public void FileGetIceVaultUrlRead([ServiceParameter("Id")] string fileObjId, [ServiceParameter("Version")] long version,
        [ServiceParameter("ClientUrl")] bool isClientUrl, [ServiceParameter("Url")] out string url)
    {
        // Open the File Object to check its authorization
        IFile file = Repository.Get<IFile>(fileObjId);
        // Building a link needs only read access, the same level as reading the content directly.
        CheckAuthorization(file.Folder, AuthorizationLevel.Read);

        // Open content version 
        ContentVersion version2 = file.GetContentVersion(version);

        // Open vault
        IVault vault = Repository.GetVaultByName(version2.VaultName);

        // Retrieve URL
        var proto = vault.GetProtocol() as IVaultUrlBuilder;
        // Only vault protocols that implement IVaultUrlBuilder can build links; any other vault
        // ends the call with an error naming the vault.
        if (proto == null)
            throw new ApplicationException(
                string.Format("URLs are available for HTTP/S Vaults only. Vault [Name={0}] is not an HTTP/S Vault.",
                    vault.Name));
        // The download link expires one hour after it is built, counted in UTC. The last three
        // arguments are passed as null.
        url = proto.BuildDownloadUrl(isClientUrl, version2.ContentUuid, DateTime.UtcNow.AddHours(1), null, null, null);
    }

    #endregion

    #region relationship services

    /// <summary>
    ///     Creates a relationship between two objects and returns its ID.
    /// </summary>
    /// <param name="relTypeId">Relationship type ID</param>
    /// <param name="objFromId">Source Object ID</param>
    /// <param name="objToId">Target Object ID</param>
    /// <param name="sRelInfo">Relationship Information</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Creates a relationship between two objects and returns its ID.")]
    public void RelationshipCreate([ServiceParameter("RelTypeId")] string relTypeId,
        [ServiceParameter("ObjectFromId")] string objFromId,
        [ServiceParameter("ObjectToId")] string objToId, [ServiceParameter("RelationshipInfo")] out RelationshipInfo sRelInfo)
    {
        // The out parameter gets an empty instance up front so it is set on every path.
        sRelInfo = new RelationshipInfo();

        // Retrieve objects
        IRelType relType = Repository.GetRelTypeById(relTypeId);
        // Both end objects are loaded before authorization, since their folders are what is
        // checked.
        IObject objFrom = Repository.GetObject(objFromId);
        IObject objTo = Repository.GetObject(objToId);

        // Check authorization
        CheckAuthorization(objFrom.Folder, AuthorizationLevel.Write);
        // Both ends are checked before anything is written; write access to only one of the two
        // folders is not enough to link them.
        CheckAuthorization(objTo.Folder, AuthorizationLevel.Write);

        // This holder is replaced inside the delegate, because the transaction itself returns no
        // value.
        RelationshipInfo relInfo = new RelationshipInfo();
        // The relationship is created and wrapped inside the transaction, and the caller's result
        // is replaced only after the commit succeeds.
        Transactional cmd = delegate
        {
            // Create the relationship
            StudioServiceConvert.RelationshipMd2Ws(ref relInfo, relType.CreateRelationship(objFrom, objTo));
        };
        // The relationship exists only once this transaction has committed.
        Repository.ExecuteTransaction(cmd);
        // On failure the exception leaves the empty result set at the start.
        sRelInfo = relInfo;
    }


    /// <summary>
    ///     Deletes a specific relationship.
    /// </summary>
    /// <param name="relId">Relationship ID</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Deletes a specific relationship.")]
    public void RelationshipDestroy([ServiceParameter("Id")] string relId)
    {
        // The relationship is loaded before the check because its two end objects decide which
        // folders are checked.
        IRelationship rel = Repository.GetRelationship(relId);

        // Check authorization
        CheckAuthorization(rel.GetObject(Core.Model.Direction.From).Folder, AuthorizationLevel.Write);
        // Destroying needs write access to the folders of both the home and the visitor object,
        // matching the rule for creation.
        CheckAuthorization(rel.GetObject(Core.Model.Direction.To).Folder, AuthorizationLevel.Write);


        // The relationship is destroyed in its own transaction.
        Transactional cmd = delegate
        {
            // Destroy the relationship
            rel.Destroy();
        };
        // Nothing is removed unless this transaction commits.
        Repository.ExecuteTransaction(cmd);
    }

    /// <summary>
    ///     Updates the properties of a relationship
    /// </summary>
    /// <param name="sInfo">Relationship Information</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Updates the properties of a relationship.")]
    public void RelationshipUpdate([ServiceParameter("RelationshipInfo")] RelationshipInfo sInfo)
    {
        // The relationship is looked up by the ID inside the given info; the remaining fields are
        // applied as properties below.
        IRelationship rel = Repository.GetRelationship(sInfo.Id);

        // Check authorization
        CheckAuthorization(rel.GetObject(Core.Model.Direction.From).Folder, AuthorizationLevel.Write);
        // Updating follows the same two-folder rule as creating and destroying a relationship.
        CheckAuthorization(rel.GetObject(Core.Model.Direction.To).Folder, AuthorizationLevel.Write);


        // The properties are copied onto the relationship and saved in one transaction, so a
        // failed save leaves none of the new values stored.
        Transactional cmd = delegate
        {
            // Create or update properties
            StudioServiceConvert.RelationshipPropsWs2Md(sInfo, rel);

            // Save the relationship
            rel.Touch();
        };
        // The update is stored only once this transaction has committed.
        Repository.ExecuteTransaction(cmd);
    }

    #endregion
}
