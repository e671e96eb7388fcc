using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Azure;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Blobs.Specialized;
using Azure.Storage.Sas;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Cloud.AzureBlob
{
    /// <summary>
    /// Implements IVaultProtocol for vaults managed by Azure Blob Storage
    /// </summary>
    public class AzureBlobVaultProtocol : RaltaDor.IceNet.Core.Database.IVaultProtocol, RaltaDor.IceNet.Core.Database.IVaultUrlBuilder
    {
        // -- Types ---------------------------------------------------------

        public enum StorageMode
        {
            Managed,
            Mapped,
            Tracked
        }

        // -- Members -------------------------------------------------------

        private static readonly RaltaDor.IceNet.Core.Runtime.ILogger s_pLog = RaltaDor.IceNet.Sdk.Utils.LoggingUtils.GetLogger("ic.cd.ab");

        private RaltaDor.IceNet.Core.Database.IDatabaseRepository m_pRepository;

        private string m_vaultName;
        private string m_storageConnectionString;
        private string m_containerName;
        private StorageMode m_storageMode;
        private string m_keyPrefix;

        // -- Construction --------------------------------------------------

        public AzureBlobVaultProtocol(
            RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
            string vaultName,
            string connectionString,
            string containerName,
            StorageMode storageMode,
            string keyPrefix)
        {
            m_pRepository = pRepository;

            m_vaultName = vaultName;
            m_storageConnectionString = connectionString;
            m_containerName = containerName;
            m_storageMode = storageMode;
            m_keyPrefix = keyPrefix;
        }


        // === IVaultProtocol Implementation =================================


        // -- Security ------------------------------------------------------

        public bool TestConnection(
          out string message)
        {
            message = string.Empty;

            try
            {
                // Create a BlobServiceClient using the connection string
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Create a BlobContainerClient that represents the container
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);
                if (!pBlobContainerClient.Exists())
                {
                    message = "Vault connection failed: Container does not exist.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                message = "Vault connection failed: " + ex.Message;
                return false;
            }

            return true;
        }

        // -- File Content --------------------------------------------------

        public void CreateFileContent(
          string contentUuid,
          byte[] aContent)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);
            ExceptionUtils.CheckParamNotNull("aContent", aContent);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.CreateFileContent: [Vault={0}] [UUID={1}] Size=[{2}]",
              m_vaultName, contentUuid, aContent.Length);

            ReportTransaction();
            CheckManagedStorageMode("CreateFileContent");

            try
            {
                // Create a BlobServiceClient using the connection string
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Create a BlobContainerClient that represents the container
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);

                // Upload the blob to the specified container
                var pBlobClient = pBlobContainerClient.GetBlobClient(GetBlobName(contentUuid));

                pBlobClient.Upload(new BinaryData(aContent));
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("CreateFileContent", ex.Message, ex);
            }
        }

        /// <summary>
        /// Bulk Write Protocol with Chunks
        /// </summary>
        public long PartSizeMin
        {
            // Zero means parts have no lower size limit.
            get { return 0; }
        }
        // 100 MB = 100 * 1024 * 1024
        public long PartSizeMax
        {
            // 100 MB = 104,857,600 bytes; this is also the largest request size reported through
            // MaxRequestSize.
            get { return (long)(100 * 1024 * 1024); }
            // No 4GB limit for single block size in Block Blob API.
        }


        public string CreateFileContentPartStart(string contentUuid)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.CreateFileContentPartStart: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            ReportTransaction();
            CheckManagedStorageMode("CreateFileContentPartStart");

            // The correlation id is just the content UUID, so no per-upload state is kept between
            // the part calls; two uploads to the same UUID share block ids.
            string correlationId = (contentUuid ?? "") + "";

            try
            {
                // Create BlobServiceClient.
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Retrieve container object.
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);

                // Create BlobClient object.
                pBlobContainerClient.GetBlobClient(GetBlobName(contentUuid));
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("CreateFileContentPartStart", ex.Message, ex);
            }

            return correlationId;

        }

        public void CreateFileContentPartContinue(
          string contentUuid,
          string correlationId,
          int sequenceNumber,
          long offset,
          byte[] aContentPart)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);
            ExceptionUtils.CheckParamNotNull("aContent", aContentPart);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.CreateFileContentPartContinue: [Vault={0}] [UUID={1}] [CID={2}] [SNR={3}] Size=[{4}]",
              m_vaultName, contentUuid, correlationId, sequenceNumber, aContentPart.Length);

            ReportTransaction();
            CheckManagedStorageMode("CreateFileContentPartContinue");

            try
            {
                // Create BlobServiceClient.
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Retrieve container object.
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);

                // Create BlockBlobClient object.
                BlockBlobClient pBlobClient = pBlobContainerClient.GetBlockBlobClient(GetBlobName(contentUuid));

                // Create an HTTP request to stage a block for a block blob.
                // Ensure that each BlockId is the same length.
                byte[] toEncodeAsBytes = System.Text.Encoding.ASCII.GetBytes(contentUuid + "_" + sequenceNumber.ToString("0000000"));
                string blockIdDescription = Convert.ToBase64String(toEncodeAsBytes);

                // StageBlock uploads the block uncommitted; the offset argument is not used, so
                // order is set only by sequenceNumber.
                pBlobClient.StageBlock(blockIdDescription, new MemoryStream(aContentPart));
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("CreateFileContentPartContinue", ex.Message, ex);
            }
        }

        public void CreateFileContentPartComplete(
          string contentUuid,
          string correlationId,
          int sequenceCount,
          long offset = -1)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.CreateFileContentPartComplete: [Vault={0}] [UUID={1}] [CID={2}] [SCNT={3}]",
              m_vaultName, contentUuid, correlationId, sequenceCount);

            ReportTransaction();
            CheckManagedStorageMode("CreateFileContentPartComplete");

            try
            {
                // Create BlobServiceClient.
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Retrieve container object.
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);

                // Create BlockBlobClient object.
                BlockBlobClient pBlobClient = pBlobContainerClient.GetBlockBlobClient(GetBlobName(contentUuid));

                // Base64-encode the Block IDs and store them in an array.
                string[] blockIds = new string[sequenceCount];
                for (int sequenceNumber = 0; sequenceNumber < sequenceCount; sequenceNumber++)
                {
                    // Same format as in CreateFileContentPartContinue. Blocks are committed in
                    // sequence order 0 to sequenceCount-1, so parts must be numbered from 0
                    // without gaps. A missing block makes the commit fail, and staged blocks
                    // outside this list are not included in the blob.
                    string blockIdDescription = contentUuid + "_" + sequenceNumber.ToString("0000000");
                    blockIds[sequenceNumber] = Convert.ToBase64String(
                      System.Text.Encoding.ASCII.GetBytes(blockIdDescription));
                }

                // Nothing is readable under the blob name until this commit; staged blocks alone
                // do not create the blob.
                pBlobClient.CommitBlockList(blockIds);
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("CreateFileContentPartComplete", ex.Message, ex);
            }
        }

        public void CreateFileContentPartCancel(
          string contentUuid,
          string correlationId,
          int sequenceCount)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.CreateFileContentPartCancel: [Vault={0}] [UUID={1}] [CID={2}] [SCNT={3}]",
              m_vaultName, contentUuid, correlationId, sequenceCount);

            ReportTransaction();
            CheckManagedStorageMode("CreateFileContentPartCancel");

            try
            {
                // Create BlobServiceClient.
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Retrieve container object.
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);

                // Delete uploaded blocks
                BlobClient pBlobClient = pBlobContainerClient.GetBlobClient(GetBlobName(contentUuid));
                // Deleting the blob removes a committed blob if one exists. If it does not exist,
                // DeleteIfExists returns without error.
                pBlobClient.DeleteIfExists();
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("CreateFileContentPartCancel", ex.Message, ex);
            }
        }

        /// <summary>
        /// File Content APPEND-Write Protocol with Chunks
        /// Appending content in parts is not useful given the restrictions from Azure:
        /// - only one part can be appended within one call
        /// - a part cannot exceed 100MB in size
        /// - blocks cannot be deleted
        /// - only 50,0000 blocks are allowed per blob
        /// So an AppendBlob can have at most a size of 4.77TB - but we can't append blobs,
        /// only one blocks at one time, which needs to be sent complete to Azure!
        /// NOT SUPPORTED!!!
        /// </summary>
        public bool IsAppendSupported
        {
            get { return false; }
        }

        public void AppendFileContent(string contentUuid, byte[] aContent)
        {
            throw CreateNotSupportedException("AppendFileContent");
        }


        // -- File Deletion -------------------------------------------------

        public void DeleteFileContent(
          string contentUuid)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.DeleteFileContent: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            ReportTransaction();

            try
            {
                // Create BlobServiceClient.
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Retrieve container object.
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);

                // Delete blob if it is not tracked-only
                CheckRepositoryForTrackedMode();
                if (m_storageMode == StorageMode.Managed ||
                    m_storageMode == StorageMode.Mapped)
                {
                    // Delete, unlike DeleteIfExists, throws if the blob is missing. The tracking
                    // record below is then left in place, which keeps the ordering described in
                    // the next comment.
                    pBlobContainerClient.GetBlobClient(GetBlobName(contentUuid)).Delete();
                }

                // Delete tracking data after blob, blob deletion mustn't fail for this to work,
                // or in case of failure we can query the vaults for GUIDs not found in the tracking
                // data to find the GUIDs to delete
                if (m_storageMode == StorageMode.Tracked ||
                    m_storageMode == StorageMode.Mapped)
                {
                    // The tracked path is deleted inside its own repository transaction and only
                    // after the blob is gone. In Tracked mode only the tracking entry is removed;
                    // the blob itself stays.
                    m_pRepository.ExecuteTransaction(
                      new Transactional(delegate
                      {
                          m_pRepository.DeleteFileContentTrackedPath(contentUuid);
                      })
                    );
                }
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("DeleteFileContent", ex.Message, ex);
            }
        }

        // -- File Retrieval ------------------------------------------------

        public long RetrieveFileContent(
          string contentUuid,
          out byte[] aContent)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.RetrieveFileContent: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            ReportTransaction();
            // Not checking for Managed-only StorageMode here as it is also used by OpenFileContentPart for Tracked
            // as we decided to allow partial read-only access to other vaults but not to create/write other vaults.

            aContent = null;
            long contentSize = -1L;

            try
            {
                // Create BlobServiceClient.
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Retrieve container object.
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);

                // get size
                BlobClient pBlobClient = pBlobContainerClient.GetBlobClient(GetBlobName(contentUuid));
                // The size comes from a separate properties request before the download, so a blob
                // changed in between can give a size that differs from the returned bytes.
                contentSize = pBlobClient.GetProperties().Value.ContentLength;
                // The limit is Int32.MaxValue + 1 bytes, because the content is loaded into a
                // single byte array by ToArray below.
                if (contentSize > ((long)Int32.MaxValue + 1))
                    throw new ApplicationException("Blob content size too large to be downloaded to memory.");

                // Download the blob's content and save it to a byte[]
                var pDownloadResult = pBlobClient.DownloadContent();
                aContent = pDownloadResult.Value.Content.ToArray();
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("RetrieveFileContent", ex.Message, ex);
            }

            return contentSize;
        }

        /// <summary>
        /// File Content Partial Download Interface
        /// Return file content len
        /// </summary>
        public long RetrieveFileContentPart(
          string contentUuid,
          long offset,
          int size,
          out byte[] aContent)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.RetrieveFileContentPart: [Vault={0}] [UUID={1}] Offset=[{2}] Size=[{3}]",
              m_vaultName, contentUuid, offset, size);

            ReportTransaction();

            aContent = null;
            long contentSize = -1L;

            try
            {
                // Create BlobServiceClient.
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Retrieve container object.
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);

                // get size
                BlobClient pBlobClient = pBlobContainerClient.GetBlobClient(GetBlobName(contentUuid));
                contentSize = pBlobClient.GetProperties().Value.ContentLength;

                // Download the blob's content and save it to a byte[]
                BlobDownloadOptions pDownloadOptions = new BlobDownloadOptions
                {
                    Range = new HttpRange(offset, size)
                };
                var pDownloadResult = pBlobClient.DownloadContent(pDownloadOptions);
                aContent = pDownloadResult.Value.Content.ToArray();
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("RetrieveFileContentPart", ex.Message, ex);
            }

            return contentSize;
        }


        // -- File Information ----------------------------------------------

        public long GetFileContentSize(
          string contentUuid)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.GetFileContentSize: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            ReportTransaction();

            long size = -1L;

            try
            {
                // Create BlobServiceClient.
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Retrieve container object.
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);

                // get size
                BlobClient pBlobClient = pBlobContainerClient.GetBlobClient(GetBlobName(contentUuid));
                size = pBlobClient.GetProperties().Value.ContentLength;
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("GetFileContentSize", ex.Message, ex);
            }

            return size;
        }

        // -- List Content --------------------------------------------------

        public List<FileContentListItem> ListFileContents(string continuationToken, int maxResults,
          out bool isContinued, out string nextContinuationToken)
        {
            isContinued = false;
            nextContinuationToken = null;

            List<FileContentListItem> lstResult = new List<FileContentListItem>();

            // StorageMode check
            if (m_storageMode != StorageMode.Managed)
                ThrowVaultProtocolException("list", "Listing contents is available for StorageMode [Managed] only.", null);

            try
            {
                // Create BlobServiceClient.
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Retrieve container object.
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);

                string continuationTokenAzure = null;
                if (!string.IsNullOrEmpty(continuationToken))
                {
                    continuationTokenAzure = continuationToken;
                }

                int countResults = 0;
                // List blobs that match prefix
                var pBlobPages = pBlobContainerClient.GetBlobs(
                  traits: BlobTraits.Metadata,
                  states: BlobStates.None,
                  prefix: m_keyPrefix)
                  .AsPages(continuationTokenAzure, maxResults);

                foreach (Azure.Page<BlobItem> page in pBlobPages)
                {
                    foreach (Azure.Storage.Blobs.Models.BlobItem blobItem in page.Values)
                    {
                        // validate blob name (only a-z, A-Z and digits are used for uuid)
                        string contentUuid;
                        if (TryGetContentUuidFromBlobKey(blobItem.Name, m_keyPrefix, out contentUuid))
                        {
                            lstResult.Add(new FileContentListItem()
                            {
                                ContentUuid = contentUuid,
                                ContentSize = blobItem.Properties.ContentLength.Value,
                            });
                        }
                        else
                        {
                            s_pLog.InfoFormat("AzureVaultProtocol.ListFileContents: Ignore invalid Azure Blob key [{0}].", blobItem.Name);
                        }

                        // Invalid keys are counted too, so a page of ignored blobs still counts
                        // toward maxResults and returns fewer list items.
                        countResults++;
                    }

                    // Resuming with this token continues after the last page read, so no blob is
                    // skipped or returned twice across calls.
                    nextContinuationToken = page.ContinuationToken;

                    if (countResults >= maxResults)
                        break;
                }

                // An empty or null token from Azure means the listing is complete.
                isContinued = !string.IsNullOrEmpty(nextContinuationToken);
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("ListFileContents", ex.Message, ex);
            }

            return lstResult;
        }

        private static bool TryGetContentUuidFromBlobKey(string key, string keyPrefix, out string contentUuid)
        {
            contentUuid = null;

            int partPrefix = keyPrefix.Length;
            // partKey is where the full UUID starts: the prefix plus the 8 characters "xx/xxxx/".
            // The total length must then be prefix + 8 + 36, so only 36-character UUIDs are
            // listed.
            int partKey = partPrefix + 8;

            // The length check runs before any indexing, so the character comparisons below can
            // never go out of range.
            if (key.Length != (partKey + 36))
                return false;

            // Null prefix would already fail at keyPrefix.Length above; an empty prefix skips the
            // StartsWith test.
            if (!String.IsNullOrEmpty(keyPrefix)
                && !key.StartsWith(keyPrefix))
                return false;

            // Rebuilds the Managed layout in reverse: the two-char folder and the four-char folder
            // must both match the leading characters of the UUID that follows, with '/' at offsets
            // 2 and 7.
            if (key[partPrefix] != key[partKey] || key[partPrefix + 1] != key[partKey + 1] || key[partPrefix + 2] != '/'
                || key[partPrefix + 3] != key[partKey] || key[partPrefix + 4] != key[partKey + 1]
                || key[partPrefix + 5] != key[partKey + 2] || key[partPrefix + 6] != key[partKey + 3] || key[partPrefix + 7] != '/')
                return false;

            contentUuid = key.Substring(partKey);
            return true;
        }


        // === IVaultUrlBuilder Implementation ===============================

        // -- General -------------------------------------------------------

        public string VaultInterfaceType
        {
            get { return "Azure/Blob"; }
        }
        public long MaxRequestSize
        {
            get { return PartSizeMax; }
        }
        // -- Download Content ----------------------------------------------

        public string BuildDownloadUrl(bool isClient, string contentUuid, DateTime expiration,
          string fileName = null, string mimeType = null, string contentDisposition = null)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.BuildDownloadUrl: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            // We don't need to restrict to Managed-Only because we don't need to access the data!

            string url = null;

            try
            {
                // Create BlobServiceClient.
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Retrieve container object.
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);
                BlobClient pBlobClient = pBlobContainerClient.GetBlobClient(GetBlobName(contentUuid));

                BlobSasBuilder sasBuilder = new BlobSasBuilder()
                {
                    BlobContainerName = m_containerName,
                    BlobName = pBlobClient.Name,
                    Resource = "b", // "b" if the SAS is a service SAS that grants access to a blob
                    ExpiresOn = expiration
                };

                sasBuilder.SetPermissions(BlobSasPermissions.Read);

                if (!string.IsNullOrEmpty(fileName))
                {
                    // The filename header is set only when a fileName is given, and "attachment"
                    // is used when no disposition is given. The MIME type is applied only together
                    // with a fileName.
                    contentDisposition = !string.IsNullOrEmpty(contentDisposition) ?
                        contentDisposition : "attachment";

                    sasBuilder.ContentDisposition =
                        HttpUtils.GetContentDispositionHeaderValue(contentDisposition, fileName);

                    if (!string.IsNullOrEmpty(mimeType))
                    {
                        sasBuilder.ContentType = mimeType;
                    }
                }

                // Create a SAS token that's valid.
                url = pBlobClient.GenerateSasUri(sasBuilder).ToString();
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("BuildDownloadUrl", ex.Message, ex);
            }

            return url;
        }
        public string BuildDownloadUrl(bool isClient, string contentUuid, long offset, int size, DateTime expiration)
        {
            // offset and size are ignored; the link grants read access to the whole blob.
            return BuildDownloadUrl(isClient, contentUuid, expiration, null, null, null);
        }
        public FileContentDownloadUrlInfo BuildDownloadUrlInfo(bool isClient, string contentUuid, DateTime expiration,
          string fileName = null, string mimeType = null, string contentDisposition = null)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            return new FileContentDownloadUrlInfo()
            {
                VaultName = m_vaultName,
                VaultInterfaceType = this.VaultInterfaceType,

                ContentUuid = contentUuid,
                DownloadUrl = BuildDownloadUrl(isClient, contentUuid, expiration, fileName, mimeType, contentDisposition)
            };
        }


        // -- Single-Part Upload ------------------------------------------

        /// <summary>
        /// Build a pre-signed URL to upload a file to the Vault in a single PUT request.
        /// Can only be used for small files of a certain size.
        /// </summary>
        public string BuildUploadUrl(bool isClient, string contentUuid, DateTime expiration)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.BuildUploadUrl: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            CheckManagedStorageMode("BuildUploadUrl");

            string url = null;

            try
            {
                // Create BlobServiceClient.
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Retrieve container object.
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);
                BlobClient pBlobClient = pBlobContainerClient.GetBlobClient(GetBlobName(contentUuid));

                BlobSasBuilder sasBuilder = new BlobSasBuilder()
                {
                    BlobContainerName = m_containerName,
                    BlobName = pBlobClient.Name,
                    Resource = "b", // "b" if the SAS is a service SAS that grants access to a blob
                    ExpiresOn = expiration
                };

                // Create plus Write lets the client PUT the whole blob or its blocks with this one
                // link, which is why the multipart step methods below all return this same URL.
                sasBuilder.SetPermissions(
                    BlobSasPermissions.Create |
                    BlobSasPermissions.Write);

                // Create a SAS token that's valid
                url = pBlobClient.GenerateSasUri(sasBuilder).ToString();
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("BuildUploadUrl", ex.Message, ex);
            }

            return url;
        }
        public FileContentUploadUrlInfo BuildUploadUrlInfo(bool isClient, string contentUuid, long size, DateTime expiration)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.BuildUploadUrlInfo: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            CheckManagedStorageMode("BuildUploadUrlInfo");

            return new FileContentUploadUrlInfo()
            {
                VaultName = m_vaultName,
                VaultInterfaceType = this.VaultInterfaceType,

                ContentUuid = contentUuid,
                PartSizeMin = PartSizeMin,
                PartSizeMax = PartSizeMax,

                UploadUrls = new string[] { BuildUploadUrl(isClient, contentUuid, expiration) },
            };
        }


        // -- Multipart upload --------------------------------------------

        /// <summary>
        /// Step 1: Pre-Sign URL to start the multi-part upload
        /// </summary>
        public string BuildMultipartStartUrl(bool isClient, string contentUuid, DateTime expiration)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.BuildMultipartStartUrl: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            CheckManagedStorageMode("BuildMultipartStartUrl");

            // no specific pre-signing needed here for Azure, Blob upload takes place with separate calls to block upload, only use general upload URL
            return BuildUploadUrl(isClient, contentUuid, expiration);
        }

        /// <summary>
        /// Step 2: Pre-Sign URL for part upload
        /// </summary>
        public string BuildMultipartUploadUrl(bool isClient, string contentUuid, string correlationId,
          int sequenceNumber, DateTime expiration)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);
            ExceptionUtils.CheckParamNotNull("correlationId", correlationId);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.BuildMultipartUploadUrl: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            CheckManagedStorageMode("BuildMultipartUploadUrl");

            // no specific pre-signing needed here for Azure, Blob upload takes place with separate calls to block upload, only use general upload URL
            return BuildUploadUrl(isClient, contentUuid, expiration);
        }

        /// <summary>
        /// Step 3: Pre-Sign URL to complete the multi-part upload
        /// </summary>
        public string BuildMultipartCompleteUrl(bool isClient, string contentUuid, DateTime expiration)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.BuildMultipartCompleteUrl: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            CheckManagedStorageMode("BuildMultipartCompleteUrl");

            // no specific pre-signing needed here for Azure, Blob upload takes place with separate calls to block upload, only use general upload URL
            return BuildUploadUrl(isClient, contentUuid, expiration);
        }

        /// <summary>
        /// Step 4: Pre-Sign URL to cancel the multi-part upload
        /// </summary>
        public string BuildMultipartCancelUrl(bool isClient, string contentUuid, DateTime expiration)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.BuildMultipartCancelUrl: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            CheckManagedStorageMode("BuildMultipartCancelUrl");

            // no specific pre-signing needed here for Azure, Blob upload takes place with separate calls to block upload, only use general upload URL
            return BuildUploadUrl(isClient, contentUuid, expiration);
        }


        // -- Delete Content ------------------------------------------------

        public string BuildDeleteUrl(bool isClient, string contentUuid, DateTime expiration)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.BuildDeleteUrl: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            CheckManagedStorageMode("BuildDeleteUrl");

            string url = null;

            try
            {
                // Create BlobServiceClient.
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Retrieve container object.
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);
                BlobClient pBlobClient = pBlobContainerClient.GetBlobClient(GetBlobName(contentUuid));

                BlobSasBuilder sasBuilder = new BlobSasBuilder()
                {
                    BlobContainerName = m_containerName,
                    BlobName = pBlobClient.Name,
                    Resource = "b", // "b" if the SAS is a service SAS that grants access to a blob
                    ExpiresOn = expiration
                };

                sasBuilder.SetPermissions(
                    BlobSasPermissions.Delete);

                // Create a SAS token that's valid
                url = pBlobClient.GenerateSasUri(sasBuilder).ToString();
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("BuildDeleteUrl", ex.Message, ex);
            }

            return url;
        }


        // -- Get Content Size ------------------------------------------------

        public string BuildGetSizeUrl(bool isClient, string contentUuid, DateTime expiration)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AzureBlobVaultProtocol.BuildGetSizeUrl: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            // we don't need to restrict to Managed-Only here, as access to the content data is not needed

            string url = null;

            try
            {
                // Create BlobServiceClient.
                var pBlobServiceClient = new BlobServiceClient(m_storageConnectionString);

                // Retrieve container object.
                var pBlobContainerClient = pBlobServiceClient.GetBlobContainerClient(m_containerName);
                BlobClient pBlobClient = pBlobContainerClient.GetBlobClient(GetBlobName(contentUuid));

                BlobSasBuilder sasBuilder = new BlobSasBuilder()
                {
                    BlobContainerName = m_containerName,
                    BlobName = pBlobClient.Name,
                    Resource = "b", // "b" if the SAS is a service SAS that grants access to a blob
                    ExpiresOn = expiration
                };

                // Just read for GetSize
                sasBuilder.SetPermissions(
                    BlobSasPermissions.Read);

                // Create a SAS token that's valid
                url = pBlobClient.GenerateSasUri(sasBuilder).ToString();
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("BuildGetSizeUrl", ex.Message, ex);
            }

            return url;
        }

        // -- Build append URL -----------------------------------------------
        public string BuildAppendUrl(bool isClient, string contentUuid, DateTime expiration)
        {
            throw CreateNotSupportedException("BuildAppendUrl");
        }

        // -- Old command URLs ------------------------------------------------
        // The vault server's command URLs (create, read ...) have no Azure Blob equivalent: the Build...Url
        // methods above give the SAS URLs.

        public string BuildUrl(string contentUuid, string command, DateTime expiration)
        {
            throw CreateNotSupportedException("BuildUrl");
        }
        public string BuildUrl(string contentUuid, string command, string fileName, string mimeType, DateTime expiration)
        {
            throw CreateNotSupportedException("BuildUrl");
        }
        public string BuildUrl(string contentUuid, string command, string fileName, string mimeType, string contDisp, DateTime expiration)
        {
            throw CreateNotSupportedException("BuildUrl");
        }
        public string BuildUrl(string contentUuid, string command, long offset, int size, DateTime expiration)
        {
            throw CreateNotSupportedException("BuildUrl");
        }
        public string BuildUrl(bool isClient, string contentUuid, string command, DateTime expiration)
        {
            throw CreateNotSupportedException("BuildUrl");
        }
        public string BuildUrl(bool isClient, string contentUuid, string command, string fileName, string mimeType, DateTime expiration)
        {
            throw CreateNotSupportedException("BuildUrl");
        }
        public string BuildUrl(bool isClient, string contentUuid, string command, string fileName, string mimeType, string contDisp, DateTime expiration)
        {
            throw CreateNotSupportedException("BuildUrl");
        }
        public string BuildUrl(bool isClient, string contentUuid, string command, long offset, int size, DateTime expiration)
        {
            throw CreateNotSupportedException("BuildUrl");
        }


        // === Private methods ===============================================


        private string GetBlobName(string contentUuid)
        {
            string blobName = "";

            if (m_storageMode == StorageMode.Managed)
            {
                // automatically build hierarchical key path based on UUID

                // Example: UUID "7b07acc6-c89c-457c-ae79-966c735884e8" would be stored at "7b/07ac/7b07acc6-c89c-457c-ae79-966c735884e8"
                if (string.IsNullOrEmpty(contentUuid) || contentUuid.Length < 10)
                {
                    throw new VaultProtocolException(m_vaultName, "Error generating hierarchical Azure Blob key: invalid content UUID.");
                }

                // The prefix is joined directly with the folder names, so it must end in '/' to
                // form a separate path segment.
                if (!string.IsNullOrEmpty(m_keyPrefix) && !m_keyPrefix.EndsWith("/"))
                {
                    throw new VaultProtocolException(m_vaultName, "Error generating hierarchical Azure Blob key: invalid KeyPrefix, must be empty or end with '/'.");
                }

                // Managed layout: prefix, first two UUID chars, first four chars, then the full
                // UUID. With an empty prefix, "7b07acc6-c89c-457c-ae79-966c735884e8" becomes
                // "7b/07ac/7b07acc6-c89c-457c-ae79-966c735884e8". TryGetContentUuidFromBlobKey
                // expects exactly this shape, so both must change together.
                blobName = m_keyPrefix + contentUuid.Substring(0, 2) + "/" + contentUuid.Substring(0, 4) + "/" + contentUuid;
            }
            else if (m_storageMode == StorageMode.Tracked ||
              m_storageMode == StorageMode.Mapped)
            {
                // look up configurable tracking information in repository
                CheckRepositoryForTrackedMode();

                string protocol, blobName2;
                m_pRepository.GetFileContentTrackedPath(contentUuid, out protocol, out blobName2);
                // The prefix is prepended to the stored path, so the repository holds paths
                // relative to the prefix. The returned protocol value is not used.
                blobName = m_keyPrefix + blobName2;
            }
            else
            {
                throw new VaultProtocolException(m_vaultName, "Internal error: invalid StorageMode.");
            }

            s_pLog.DebugFormat("Azure Blob Name: [{0}]", blobName);
            return blobName;
        }

        private void CheckRepositoryForTrackedMode()
        {
            if (m_storageMode == StorageMode.Tracked ||
              m_storageMode == StorageMode.Mapped)
            {
                if (null == m_pRepository)
                {
                    string msg = string.Format("Vault Protocol [Vault={0}] error: tracked/mapped vault access without repository reference.", m_vaultName);
                    s_pLog.ErrorFormat(msg);
                    throw new VaultProtocolException(m_vaultName, msg);
                }
            }
        }

        // -- Exception Handling --------------------------------------------

        /// <summary>
        /// Log error and throw VaultProtocolException
        /// </summary>
        /// <param name="message"></param>
        private void ThrowVaultProtocolException(string operation, string message, System.Exception innerException)
        {
            string msg = string.Format("Vault Protocol [Vault={0}] error processing [{1}] operation: {2}", m_vaultName, operation, message);
            s_pLog.ErrorFormat(msg);

            if (null != innerException)
            {
                // The full inner exception is logged only at debug level; the error line holds
                // just its message.
                s_pLog.DebugFormat(innerException, "--- Inner exception [Type={0}]: {1}", innerException.GetType().Name, innerException.Message);
            }

            // Every failure leaves as a VaultProtocolException with the original as inner
            // exception, so callers catch a single type.
            throw new VaultProtocolException(m_vaultName, msg, innerException);
        }

        private VaultProtocolException CreateNotSupportedException(string operation)
        {
            string msg = string.Format("Vault Protocol [Vault={0}] error: operation {1} is not supported.", m_vaultName, operation);
            s_pLog.ErrorFormat(msg);
            return new VaultProtocolException(m_vaultName, msg);
        }


        // -- Misc ----------------------------------------------------------

        /// <summary>
        /// Report to log if this action is performed inside a transaction 
        /// (should be avoided due to unpredictable latency times of Azure Blob operations)
        /// </summary>
        private void ReportTransaction()
        {
            // This only logs; the operation still runs inside the transaction.
            if (null != m_pRepository &&
                null != m_pRepository.TransactionContext)
            {
                s_pLog.WarnFormat("Accessing Vault [Name={0}] inside database transaction.", m_vaultName);
            }
        }

        private void CheckManagedStorageMode(string operation)
        {
            // Writes and upload links are limited to Managed vaults; reads, sizes and download
            // links also work for Tracked and Mapped.
            if (m_storageMode != StorageMode.Managed)
            {
                string msg = string.Format("Vault Protocol [Vault={0}] error: operation {1} is not supported for tracked/mapped vaults.", m_vaultName, operation);
                s_pLog.ErrorFormat(msg);
                throw new VaultProtocolException(m_vaultName, msg);
            }
        }
    }
}
