using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Cloud.AwsS3
{
    /// <summary>
    /// Implements IVaultProtocol for vaults managed by AWS S3 or an S3-compatible server
    /// </summary>
    public class AwsS3VaultProtocol : RaltaDor.IceNet.Core.Database.IVaultProtocol, RaltaDor.IceNet.Core.Database.IVaultUrlBuilder
    {
        // -- Types ---------------------------------------------------------

        public enum StorageMode
        {
            /// <summary>
            /// Managed: keys are derived from the UUID, and this class writes, lists and deletes
            /// the objects.
            /// </summary>
            Managed,
            /// <summary>
            /// Mapped: keys come from the repository's tracked path. Reads are allowed, and a
            /// delete removes both the object and the tracking entry.
            /// </summary>
            Mapped,
            /// <summary>
            /// Tracked: keys come from the repository. Reads are allowed, and a delete removes only
            /// the tracking entry, never the object.
            /// </summary>
            Tracked
        }

        // -- Members -------------------------------------------------------

        private static readonly RaltaDor.IceNet.Core.Runtime.ILogger s_pLog = RaltaDor.IceNet.Sdk.Utils.LoggingUtils.GetLogger("ic.cd.s3");

        /// <summary>
        /// May be null for Managed vaults. Tracked and Mapped access throws without it
        /// (CheckRepositoryForTrackedMode).
        /// </summary>
        private RaltaDor.IceNet.Core.Database.IDatabaseRepository m_pRepository;

        private string m_vaultName;
        private string m_bucketName;
        private StorageMode m_storageMode;
        private string m_keyPrefix;
        private string m_accessKey;
        private string m_secretKey;

        // Either the region (AWS) or the service URLs (S3-compatible server) are set.
        private RegionEndpoint m_regionEndpoint;
        /// <summary>
        /// Both URLs stay null when a region is given, which makes CreateClient use the region.
        /// </summary>
        private string m_serviceUrl;
        private string m_clientServiceUrl;

        private IDictionary<string, string> m_dcParameters;

        // -- Construction --------------------------------------------------

        public AwsS3VaultProtocol(
            RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
            string vaultName,
            string bucketName,
            StorageMode storageMode,
            string keyPrefix,
            string accessKey,
            string secretKey,
            RegionEndpoint regionEndpoint,
            IDictionary<string, string> dcParameters)
        {
            m_pRepository = pRepository;

            m_vaultName = vaultName;
            m_bucketName = bucketName;
            m_storageMode = storageMode;
            m_keyPrefix = keyPrefix;
            m_accessKey = accessKey;
            m_secretKey = secretKey;
            m_regionEndpoint = regionEndpoint;
            // The service URLs stay null, so every client, including the one for client-facing
            // URLs, uses the region.
            m_dcParameters = dcParameters;
        }

        /// <summary>
        /// An S3-compatible server: serviceUrl for the server's own requests, clientServiceUrl for the
        /// pre-signed URLs handed to clients.
        /// </summary>
        public AwsS3VaultProtocol(
            RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
            string vaultName,
            string bucketName,
            StorageMode storageMode,
            string keyPrefix,
            string accessKey,
            string secretKey,
            string serviceUrl,
            string clientServiceUrl,
            IDictionary<string, string> dcParameters)
        {
            m_pRepository = pRepository;

            m_vaultName = vaultName;
            m_bucketName = bucketName;
            m_storageMode = storageMode;
            m_keyPrefix = keyPrefix;
            m_accessKey = accessKey;
            m_secretKey = secretKey;
            m_serviceUrl = serviceUrl;
            m_clientServiceUrl = clientServiceUrl;
            m_dcParameters = dcParameters;
        }


        // === IVaultProtocol Implementation =================================


        // -- Security ------------------------------------------------------

        public bool TestConnection(
          out string message)
        {
            message = string.Empty;

            try
            {
                // Uses the server's own service URL, not the client one.
                using (AmazonS3Client pClient = CreateClient(false))
                {
                    // Listing is what the vault needs anyway (ListFileContents); one key is enough.
                    Run(pClient.ListObjectsV2Async(new ListObjectsV2Request { BucketName = m_bucketName, MaxKeys = 1 }));
                }
            }
            catch (AmazonS3Exception ex) when (ex.ErrorCode == "NoSuchBucket")
            {
                message = "Vault connection failed: Bucket does not exist.";
                return false;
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

            s_pLog.DebugFormat("AwsS3VaultProtocol.CreateFileContent: [Vault={0}] [UUID={1}] Size=[{2}]",
              m_vaultName, contentUuid, aContent.Length);

            ReportTransaction();
            // The mode check stays outside the try, so its VaultProtocolException reaches the
            // caller as is instead of being wrapped a second time by the catch below.
            CheckManagedStorageMode("CreateFileContent");

            try
            {
                using (AmazonS3Client pClient = CreateClient(false))
                {
                    Run(pClient.PutObjectAsync(new PutObjectRequest
                    {
                        BucketName = m_bucketName,
                        Key = GetObjectKey(contentUuid),
                        InputStream = new MemoryStream(aContent),
                        UseChunkEncoding = false
                    }));
                }
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("CreateFileContent", ex.Message, ex);
            }
        }

        /// <summary>
        /// Bulk Write Protocol with Chunks: S3 takes parts of 5 MB to 5 GB (the last part may be smaller).
        /// </summary>
        public long PartSizeMin
        {
            // 5 MiB = 5,242,880 bytes.
            get { return 5L * 1024 * 1024; }
        }
        public long PartSizeMax
        {
            // 5 GiB = 5,368,709,120 bytes. The long literal keeps the product from overflowing
            // int.
            get { return 5L * 1024 * 1024 * 1024; }
        }


        /// <summary>
        /// Starts an S3 multipart upload; its upload id is the correlation id of the part calls.
        /// </summary>
        public string CreateFileContentPartStart(string contentUuid)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AwsS3VaultProtocol.CreateFileContentPartStart: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            ReportTransaction();
            CheckManagedStorageMode("CreateFileContentPartStart");

            // The catch always throws, so null is never returned.
            string correlationId = null;

            try
            {
                using (AmazonS3Client pClient = CreateClient(false))
                {
                    InitiateMultipartUploadResponse pResponse = Run(pClient.InitiateMultipartUploadAsync(new InitiateMultipartUploadRequest
                    {
                        BucketName = m_bucketName,
                        Key = GetObjectKey(contentUuid)
                    }));
                    correlationId = pResponse.UploadId;
                }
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
            ExceptionUtils.CheckParamNotNull("correlationId", correlationId);
            ExceptionUtils.CheckParamNotNull("aContent", aContentPart);

            s_pLog.DebugFormat("AwsS3VaultProtocol.CreateFileContentPartContinue: [Vault={0}] [UUID={1}] [CID={2}] [SNR={3}] Size=[{4}]",
              m_vaultName, contentUuid, correlationId, sequenceNumber, aContentPart.Length);

            ReportTransaction();
            CheckManagedStorageMode("CreateFileContentPartContinue");

            try
            {
                using (AmazonS3Client pClient = CreateClient(false))
                {
                    // S3 part numbers count from 1, sequence numbers from 0; the offset is not used.
                    Run(pClient.UploadPartAsync(new UploadPartRequest
                    {
                        BucketName = m_bucketName,
                        Key = GetObjectKey(contentUuid),
                        UploadId = correlationId,
                        PartNumber = sequenceNumber + 1,
                        InputStream = new MemoryStream(aContentPart),
                        UseChunkEncoding = false
                    }));
                }
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("CreateFileContentPartContinue", ex.Message, ex);
            }
        }

        /// <summary>
        /// Completes the upload with parts 1 to sequenceCount. Parts may have been uploaded by this class or by
        /// clients through pre-signed URLs, so their ETags are read from the server's part list.
        /// </summary>
        public void CreateFileContentPartComplete(
          string contentUuid,
          string correlationId,
          int sequenceCount,
          long offset = -1)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);
            ExceptionUtils.CheckParamNotNull("correlationId", correlationId);

            s_pLog.DebugFormat("AwsS3VaultProtocol.CreateFileContentPartComplete: [Vault={0}] [UUID={1}] [CID={2}] [SCNT={3}]",
              m_vaultName, contentUuid, correlationId, sequenceCount);

            ReportTransaction();
            CheckManagedStorageMode("CreateFileContentPartComplete");

            try
            {
                using (AmazonS3Client pClient = CreateClient(false))
                {
                    string key = GetObjectKey(contentUuid);
                    // A sorted map keyed by part number keeps one ETag per number and hands the
                    // parts over in ascending order, which CompleteMultipartUpload requires.
                    var dcParts = new SortedDictionary<int, PartETag>();
                    ListPartsResponse pParts = null;
                    do
                    {
                        pParts = Run(pClient.ListPartsAsync(new ListPartsRequest
                        {
                            BucketName = m_bucketName,
                            Key = key,
                            UploadId = correlationId,
                            PartNumberMarker = pParts?.NextPartNumberMarker?.ToString()
                        }));
                        foreach (PartDetail pPart in pParts.Parts ?? new List<PartDetail>())
                        {
                            // Parts outside 1..sequenceCount are not included in the object.
                            if (pPart.PartNumber.HasValue && pPart.PartNumber.Value <= sequenceCount)
                            {
                                dcParts[pPart.PartNumber.Value] = new PartETag(pPart.PartNumber.Value, pPart.ETag);
                            }
                        }
                    }
                    while (pParts.IsTruncated == true);

                    // The keys are unique, at least 1 and at most sequenceCount, so the count
                    // equals sequenceCount only when every part 1..sequenceCount is present.
                    // Example: sequenceCount 3 with parts 1 and 3 fails with "2 of 3 parts were
                    // uploaded." and the upload stays open.
                    if (dcParts.Count != sequenceCount)
                    {
                        throw new ApplicationException(string.Format("{0} of {1} parts were uploaded.", dcParts.Count, sequenceCount));
                    }

                    CompleteMultipartUploadRequest pRequest = new CompleteMultipartUploadRequest
                    {
                        BucketName = m_bucketName,
                        Key = key,
                        UploadId = correlationId
                    };
                    pRequest.AddPartETags(dcParts.Values);

                    // Nothing is readable under the key until this call.
                    Run(pClient.CompleteMultipartUploadAsync(pRequest));
                }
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
            ExceptionUtils.CheckParamNotNull("correlationId", correlationId);

            s_pLog.DebugFormat("AwsS3VaultProtocol.CreateFileContentPartCancel: [Vault={0}] [UUID={1}] [CID={2}] [SCNT={3}]",
              m_vaultName, contentUuid, correlationId, sequenceCount);

            ReportTransaction();
            CheckManagedStorageMode("CreateFileContentPartCancel");

            try
            {
                using (AmazonS3Client pClient = CreateClient(false))
                {
                    // Aborting discards every part uploaded so far.
                    Run(pClient.AbortMultipartUploadAsync(new AbortMultipartUploadRequest
                    {
                        BucketName = m_bucketName,
                        Key = GetObjectKey(contentUuid),
                        UploadId = correlationId
                    }));
                }
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("CreateFileContentPartCancel", ex.Message, ex);
            }
        }

        /// <summary>
        /// S3 objects cannot be appended to: content in parts goes through the multipart upload.
        /// NOT SUPPORTED!!!
        /// </summary>
        public bool IsAppendSupported
        {
            get { return false; }
        }

        public void AppendFileContent(string contentUuid, byte[] aContent)
        {
            // The helper returns the exception instead of throwing it, so the throw here is
            // visible to the compiler and callers.
            throw CreateNotSupportedException("AppendFileContent");
        }


        // -- File Deletion -------------------------------------------------

        public void DeleteFileContent(
          string contentUuid)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AwsS3VaultProtocol.DeleteFileContent: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            ReportTransaction();

            try
            {
                // Delete object if it is not tracked-only
                CheckRepositoryForTrackedMode();
                // Managed deletes only the object, Tracked only the tracking entry, and Mapped
                // deletes both.
                if (m_storageMode == StorageMode.Managed ||
                    m_storageMode == StorageMode.Mapped)
                {
                    using (AmazonS3Client pClient = CreateClient(false))
                    {
                        Run(pClient.DeleteObjectAsync(new DeleteObjectRequest
                        {
                            BucketName = m_bucketName,
                            Key = GetObjectKey(contentUuid)
                        }));
                    }
                }

                // Delete tracking data after the object, as the Azure Blob protocol does: if the object
                // deletion fails, the tracking entry stays.
                if (m_storageMode == StorageMode.Tracked ||
                    m_storageMode == StorageMode.Mapped)
                {
                    // For a Mapped vault the object key is read from this tracking entry by
                    // GetObjectKey, so the entry must still exist when the object is deleted
                    // above; removing it first would leave the object without a key.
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

            s_pLog.DebugFormat("AwsS3VaultProtocol.RetrieveFileContent: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            ReportTransaction();
            // Not Managed-only: reading is allowed for tracked and mapped vaults.

            aContent = null;
            // ThrowVaultProtocolException always throws, so -1 is never returned. The initial
            // value only satisfies definite assignment.
            long contentSize = -1L;

            try
            {
                using (AmazonS3Client pClient = CreateClient(false))
                using (GetObjectResponse pResponse = Run(pClient.GetObjectAsync(m_bucketName, GetObjectKey(contentUuid))))
                {
                    contentSize = pResponse.ContentLength;
                    // The content is loaded into a single byte array.
                    if (contentSize > ((long)Int32.MaxValue + 1))
                        throw new ApplicationException("Object content size too large to be downloaded to memory.");

                    aContent = ReadAll(pResponse.ResponseStream, contentSize);
                }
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

            s_pLog.DebugFormat("AwsS3VaultProtocol.RetrieveFileContentPart: [Vault={0}] [UUID={1}] Offset=[{2}] Size=[{3}]",
              m_vaultName, contentUuid, offset, size);

            ReportTransaction();

            aContent = null;
            // As above, -1 never reaches the caller. The catch always throws.
            long contentSize = -1L;

            try
            {
                using (AmazonS3Client pClient = CreateClient(false))
                {
                    string key = GetObjectKey(contentUuid);

                    // get size
                    contentSize = Run(pClient.GetObjectMetadataAsync(m_bucketName, key)).ContentLength;

                    // The range is inclusive at both ends.
                    using (GetObjectResponse pResponse = Run(pClient.GetObjectAsync(new GetObjectRequest
                    {
                        BucketName = m_bucketName,
                        Key = key,
                        ByteRange = new ByteRange(offset, offset + size - 1)
                    })))
                    {
                        aContent = ReadAll(pResponse.ResponseStream, pResponse.ContentLength);
                    }
                }
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("RetrieveFileContentPart", ex.Message, ex);
            }

            // This is the size of the whole object, not the length of aContent.
            return contentSize;
        }


        // -- File Information ----------------------------------------------

        public long GetFileContentSize(
          string contentUuid)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AwsS3VaultProtocol.GetFileContentSize: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            ReportTransaction();

            long size = -1L;

            try
            {
                using (AmazonS3Client pClient = CreateClient(false))
                {
                    size = Run(pClient.GetObjectMetadataAsync(m_bucketName, GetObjectKey(contentUuid))).ContentLength;
                }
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
                using (AmazonS3Client pClient = CreateClient(false))
                {
                    ListObjectsV2Response pResponse = Run(pClient.ListObjectsV2Async(new ListObjectsV2Request
                    {
                        BucketName = m_bucketName,
                        Prefix = m_keyPrefix,
                        MaxKeys = maxResults,
                        ContinuationToken = string.IsNullOrEmpty(continuationToken) ? null : continuationToken
                    }));

                    foreach (S3Object pObject in pResponse.S3Objects ?? new List<S3Object>())
                    {
                        // validate object key (only a-z, A-Z and digits are used for uuid)
                        string contentUuid;
                        if (TryGetContentUuidFromObjectKey(pObject.Key, m_keyPrefix, out contentUuid))
                        {
                            lstResult.Add(new FileContentListItem()
                            {
                                ContentUuid = contentUuid,
                                ContentSize = pObject.Size ?? 0L,
                            });
                        }
                        else
                        {
                            s_pLog.InfoFormat("AwsS3VaultProtocol.ListFileContents: Ignore invalid S3 object key [{0}].", pObject.Key);
                        }
                    }

                    // Invalid keys count toward maxResults too, so a page may return fewer list items.
                    isContinued = pResponse.IsTruncated == true;
                    nextContinuationToken = isContinued ? pResponse.NextContinuationToken : null;
                }
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("ListFileContents", ex.Message, ex);
            }

            return lstResult;
        }

        private static bool TryGetContentUuidFromObjectKey(string key, string keyPrefix, out string contentUuid)
        {
            contentUuid = null;

            // Same layout as the Azure Blob protocol: prefix, "xx/xxxx/", then the 36-character UUID.
            int partPrefix = keyPrefix.Length;
            int partKey = partPrefix + 8;

            // The length check comes before the index checks below so that none of them can run
            // past the end of the key. With prefix "v/" only keys of exactly 2 + 8 + 36 = 46
            // characters are accepted.
            if (key.Length != (partKey + 36))
                return false;

            // With an empty prefix any key of the right length passes this check, and only the
            // layout test below filters it.
            if (!String.IsNullOrEmpty(keyPrefix)
                && !key.StartsWith(keyPrefix))
                return false;

            // The two directory levels must repeat the UUID's own first characters. Example with
            // prefix "v/" (partPrefix 2, partKey 10):
            // "v/7b/07ac/7b07acc6-c89c-457c-ae79-966c735884e8" passes because key[2..3] equals
            // key[10..11], key[5..8] equals key[10..13], and key[4] and key[9] are '/'.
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
            get { return "AWS/S3"; }
        }
        public long MaxRequestSize
        {
            // A single request is never larger than one part.
            get { return PartSizeMax; }
        }
        // -- Download Content ----------------------------------------------

        public string BuildDownloadUrl(bool isClient, string contentUuid, DateTime expiration,
          string fileName = null, string mimeType = null, string contentDisposition = null)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AwsS3VaultProtocol.BuildDownloadUrl: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            // Not Managed-only: the URL gives no access to other data.

            string url = null;

            try
            {
                GetPreSignedUrlRequest pRequest = CreatePreSignedUrlRequest(isClient, contentUuid, HttpVerb.GET, expiration);

                if (!string.IsNullOrEmpty(fileName))
                {
                    // As for Azure Blob: the filename header only with a fileName, "attachment" when no
                    // disposition is given, the MIME type only together with a fileName.
                    contentDisposition = !string.IsNullOrEmpty(contentDisposition) ?
                        contentDisposition : "attachment";

                    pRequest.ResponseHeaderOverrides.ContentDisposition =
                        HttpUtils.GetContentDispositionHeaderValue(contentDisposition, fileName);

                    if (!string.IsNullOrEmpty(mimeType))
                    {
                        pRequest.ResponseHeaderOverrides.ContentType = mimeType;
                    }
                }

                url = GetPreSignedUrl(isClient, pRequest);
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("BuildDownloadUrl", ex.Message, ex);
            }

            return url;
        }
        public string BuildDownloadUrl(bool isClient, string contentUuid, long offset, int size, DateTime expiration)
        {
            // offset and size are ignored; the URL reads the whole object (a client sends a Range header).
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
        /// Can only be used for files up to the size of one part.
        /// </summary>
        public string BuildUploadUrl(bool isClient, string contentUuid, DateTime expiration)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AwsS3VaultProtocol.BuildUploadUrl: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            // Upload links are only for Managed vaults. The check is outside the try, so it is not
            // wrapped.
            CheckManagedStorageMode("BuildUploadUrl");

            string url = null;

            try
            {
                url = GetPreSignedUrl(isClient, CreatePreSignedUrlRequest(isClient, contentUuid, HttpVerb.PUT, expiration));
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

            s_pLog.DebugFormat("AwsS3VaultProtocol.BuildUploadUrlInfo: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            CheckManagedStorageMode("BuildUploadUrlInfo");

            // One PUT URL for the whole file. The part limits tell the client how large that
            // single request may be.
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
        // S3 signs only the part uploads of a multipart upload for clients: start, complete and cancel
        // are the server's CreateFileContentPart... calls.

        /// <summary>
        /// Step 1: not pre-signed for S3 (CreateFileContentPartStart)
        /// </summary>
        public string BuildMultipartStartUrl(bool isClient, string contentUuid, DateTime expiration)
        {
            throw CreateNotSupportedException("BuildMultipartStartUrl");
        }

        /// <summary>
        /// Step 2: Pre-Sign URL for part upload (PUT of part sequenceNumber + 1 of the upload correlationId)
        /// </summary>
        public string BuildMultipartUploadUrl(bool isClient, string contentUuid, string correlationId,
          int sequenceNumber, DateTime expiration)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);
            ExceptionUtils.CheckParamNotNull("correlationId", correlationId);

            s_pLog.DebugFormat("AwsS3VaultProtocol.BuildMultipartUploadUrl: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            CheckManagedStorageMode("BuildMultipartUploadUrl");

            string url = null;

            try
            {
                GetPreSignedUrlRequest pRequest = CreatePreSignedUrlRequest(isClient, contentUuid, HttpVerb.PUT, expiration);
                pRequest.UploadId = correlationId;
                // This must be the same +1 mapping as in CreateFileContentPartContinue, so that
                // parts uploaded by clients and by the server land on the same part numbers.
                pRequest.PartNumber = sequenceNumber + 1;
                url = GetPreSignedUrl(isClient, pRequest);
            }
            catch (Exception ex)
            {
                ThrowVaultProtocolException("BuildMultipartUploadUrl", ex.Message, ex);
            }

            return url;
        }

        /// <summary>
        /// Step 3: not pre-signed for S3 (CreateFileContentPartComplete)
        /// </summary>
        public string BuildMultipartCompleteUrl(bool isClient, string contentUuid, DateTime expiration)
        {
            throw CreateNotSupportedException("BuildMultipartCompleteUrl");
        }

        /// <summary>
        /// Step 4: not pre-signed for S3 (CreateFileContentPartCancel)
        /// </summary>
        public string BuildMultipartCancelUrl(bool isClient, string contentUuid, DateTime expiration)
        {
            throw CreateNotSupportedException("BuildMultipartCancelUrl");
        }


        // -- Delete Content ------------------------------------------------

        public string BuildDeleteUrl(bool isClient, string contentUuid, DateTime expiration)
        {
            ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid);

            s_pLog.DebugFormat("AwsS3VaultProtocol.BuildDeleteUrl: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            // A delete link is only built for Managed vaults, so tracking data never goes out of
            // step with the objects.
            CheckManagedStorageMode("BuildDeleteUrl");

            string url = null;

            try
            {
                url = GetPreSignedUrl(isClient, CreatePreSignedUrlRequest(isClient, contentUuid, HttpVerb.DELETE, expiration));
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

            s_pLog.DebugFormat("AwsS3VaultProtocol.BuildGetSizeUrl: [Vault={0}] [UUID={1}]",
              m_vaultName, contentUuid);

            // Not Managed-only: the size needs no access to the content data.

            string url = null;

            try
            {
                // A GET URL: the client asks for a range and reads the size from Content-Range.
                url = GetPreSignedUrl(isClient, CreatePreSignedUrlRequest(isClient, contentUuid, HttpVerb.GET, expiration));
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
        // The vault server's command URLs (create, read ...) have no S3 equivalent: the Build...Url methods
        // above give the pre-signed URLs.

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

        /// <summary>
        /// A client for the region, or for the service URL (the client service URL for URLs handed to clients)
        /// with path-style addressing. Payloads are signed whole and sent without trailing checksums, which
        /// S3 and S3-compatible servers both take.
        /// </summary>
        private AmazonS3Client CreateClient(bool isClient)
        {
            AmazonS3Config pConfig = new AmazonS3Config
            {
                RequestChecksumCalculation = RequestChecksumCalculation.WHEN_REQUIRED,
                ResponseChecksumValidation = ResponseChecksumValidation.WHEN_REQUIRED
            };

            if (m_regionEndpoint != null)
            {
                pConfig.RegionEndpoint = m_regionEndpoint;
            }
            else
            {
                // isClient only matters for S3-compatible servers; with a region both kinds of
                // client are the same.
                pConfig.ServiceURL = isClient ? m_clientServiceUrl : m_serviceUrl;
                // Path-style addressing puts the bucket in the URL path, so the server host needs
                // no DNS name per bucket.
                pConfig.ForcePathStyle = true;
            }

            return new AmazonS3Client(m_accessKey, m_secretKey, pConfig);
        }

        private GetPreSignedUrlRequest CreatePreSignedUrlRequest(bool isClient, string contentUuid, HttpVerb verb, DateTime expiration)
        {
            string serviceUrl = isClient ? m_clientServiceUrl : m_serviceUrl;

            return new GetPreSignedUrlRequest
            {
                BucketName = m_bucketName,
                Key = GetObjectKey(contentUuid),
                Verb = verb,
                Expires = expiration,
                // The URL scheme follows the service URL; AWS regions use HTTPS.
                Protocol = serviceUrl != null && serviceUrl.StartsWith("http:", StringComparison.OrdinalIgnoreCase) ? Protocol.HTTP : Protocol.HTTPS
            };
        }

        private string GetPreSignedUrl(bool isClient, GetPreSignedUrlRequest pRequest)
        {
            using (AmazonS3Client pClient = CreateClient(isClient))
            {
                // The host in the URL comes from the client's configuration, so a URL for clients
                // is signed against clientServiceUrl.
                return pClient.GetPreSignedURL(pRequest);
            }
        }

        private string GetObjectKey(string contentUuid)
        {
            string objectKey = "";

            if (m_storageMode == StorageMode.Managed)
            {
                // automatically build hierarchical key path based on UUID, as the Azure Blob protocol does

                // Example: UUID "7b07acc6-c89c-457c-ae79-966c735884e8" would be stored at "7b/07ac/7b07acc6-c89c-457c-ae79-966c735884e8"
                if (string.IsNullOrEmpty(contentUuid) || contentUuid.Length < 10)
                {
                    throw new VaultProtocolException(m_vaultName, "Error generating hierarchical AWS S3 key: invalid content UUID.");
                }

                // Without a trailing '/' the prefix would merge into the first directory, e.g.
                // "data" + "7b/..." gives "data7b/...", which the listing could not parse back.
                if (!string.IsNullOrEmpty(m_keyPrefix) && !m_keyPrefix.EndsWith("/"))
                {
                    throw new VaultProtocolException(m_vaultName, "Error generating hierarchical AWS S3 key: invalid KeyPrefix, must be empty or end with '/'.");
                }

                // TryGetContentUuidFromObjectKey expects exactly this shape, so both must change together.
                objectKey = m_keyPrefix + contentUuid.Substring(0, 2) + "/" + contentUuid.Substring(0, 4) + "/" + contentUuid;
            }
            else if (m_storageMode == StorageMode.Tracked ||
              m_storageMode == StorageMode.Mapped)
            {
                // look up configurable tracking information in repository
                CheckRepositoryForTrackedMode();

                string protocol, objectKey2;
                m_pRepository.GetFileContentTrackedPath(contentUuid, out protocol, out objectKey2);
                // The stored path is taken as relative to m_keyPrefix. The protocol out value is
                // not used here.
                objectKey = m_keyPrefix + objectKey2;
            }
            else
            {
                throw new VaultProtocolException(m_vaultName, "Internal error: invalid StorageMode.");
            }

            s_pLog.DebugFormat("AWS S3 Object Key: [{0}]", objectKey);
            return objectKey;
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

        /// <summary>
        /// Waits for an SDK call; the SDK has only asynchronous calls on .NET (Core).
        /// </summary>
        private static T Run<T>(Task<T> task)
        {
            // GetResult rethrows the task's own exception rather than an AggregateException, so
            // callers can filter on AmazonS3Exception, as TestConnection does for NoSuchBucket.
            return task.ConfigureAwait(false).GetAwaiter().GetResult();
        }

        private static byte[] ReadAll(Stream stream, long length)
        {
            // The length only presizes the buffer and is capped at Int32.MaxValue. A zero or
            // negative length starts empty, and the buffer grows while the stream is copied.
            // ToArray returns a copy of exactly the bytes read.
            using (MemoryStream pBuffer = new MemoryStream(length > 0 ? (int)Math.Min(length, Int32.MaxValue) : 0))
            {
                stream.CopyTo(pBuffer);
                return pBuffer.ToArray();
            }
        }

        // -- Exception Handling --------------------------------------------

        /// <summary>
        /// Log error and throw VaultProtocolException
        /// </summary>
        private void ThrowVaultProtocolException(string operation, string message, System.Exception innerException)
        {
            string msg = string.Format("Vault Protocol [Vault={0}] error processing [{1}] operation: {2}", m_vaultName, operation, message);
            s_pLog.ErrorFormat(msg);

            if (null != innerException)
            {
                s_pLog.DebugFormat(innerException, "--- Inner exception [Type={0}]: {1}", innerException.GetType().Name, innerException.Message);
            }

            // This always throws, which is why callers still need a value for the path after their
            // catch.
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
        /// (should be avoided due to unpredictable latency times of S3 operations)
        /// </summary>
        private void ReportTransaction()
        {
            // A non-null TransactionContext means the call runs inside a database transaction.
            // This only logs and never blocks the call.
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
                // Thrown before any S3 request is made.
                string msg = string.Format("Vault Protocol [Vault={0}] error: operation {1} is not supported for tracked/mapped vaults.", m_vaultName, operation);
                s_pLog.ErrorFormat(msg);
                throw new VaultProtocolException(m_vaultName, msg);
            }
        }
    }
}
