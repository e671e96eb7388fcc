/*
 * Uploads, downloads and sizes file content in one of three vault kinds, chosen once in the
 * constructor from a protocol string. Each public operation checks its arguments and then branches
 * on the stored protocol type. Azure Blob work goes through Azure SDK clients built from a
 * presigned URL. S3 work uses a static HttpClient, and for uploads larger than one chunk it drives
 * a caller-supplied IMultipartCreateSupport through start, per-part URL signing, and complete or
 * cancel. IceVault work is handed to a new IceVaultClient that is given the configured client
 * certificates, and each synchronous method blocks on its async counterpart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using RaltaDor.PowerTools.Logging;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Blobs.Specialized;

namespace RaltaDor.PowerTools.VaultClient
{
    public class VaultClient
    {
        /// <summary>
        /// Shared logger that records exceptions on the S3 paths and on the Azure download and size
        /// paths before they are wrapped and rethrown.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.vc");
        /// <summary>
        /// One HttpClient shared by every instance and used for all S3 requests, so connections are
        /// pooled across clients rather than opened per call.
        /// </summary>
        private static HttpClient s_pHttpClient = new HttpClient();

        /// <summary>
        /// Only read when an IceVaultClient is created, so certificates added here affect the
        /// IceVault paths and not the S3 or Azure paths.
        /// </summary>
        private readonly List<X509Certificate2> m_ltSslClientCertificates = new List<X509Certificate2>();
        /// <summary>
        /// Assigned only in the constructor, so every call on an instance uses the same protocol
        /// branch.
        /// </summary>
        private VaultProtocolType m_vaultProtocolType;

        /// <summary>
        /// Returns the live list, so callers add certificates through it before starting transfers.
        /// </summary>
        public IList<X509Certificate2> SslClientCertificates
        {
            get { return m_ltSslClientCertificates; }
        }


        /// <summary>
        /// Read only by S3 uploads whose stream length exceeds chunkSize; the other paths ignore
        /// it.
        /// </summary>
        public IMultipartCreateSupport MultipartCreateSupport { get; set; }

        /// <summary>
        /// An unrecognized protocol string makes ToVaultType throw ArgumentException, so no
        /// instance exists with an unknown type.
        /// </summary>
        public VaultClient(string vaultProtocolType)
        {
            m_vaultProtocolType = ToVaultType(vaultProtocolType);
        }
        /// <summary>
        /// Blocking wrapper with no progress reporting and no cancellation.
        /// </summary>
        public void CreateFileContent(string contentUuid, string[] urls, int chunkSize, Stream inputStream)
        {
            CreateFileContentAsync(contentUuid, urls, chunkSize, inputStream).ConfigureAwait(false).GetAwaiter().GetResult();
        }
        /// <summary>
        /// urls[0] is the Azure presigned blob URL, the S3 single-PUT URL or the IceVault progress
        /// URL, and urls[1], if present, is the IceVault create URL; progress receives cumulative
        /// byte counts.
        /// </summary>
        public async Task CreateFileContentAsync(string contentUuid, string[] urls, int chunkSize, Stream inputStream, IProgress<long> progress = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckParamNotNullOrEmpty("contentUuid", contentUuid);
            CheckParamNotNull("urls", urls);
            CheckParamNotNull("inputStream", inputStream);

            // A zero chunk size would give an empty buffer, so no bytes could ever be read or
            // staged.
            if (chunkSize == 0)
            {
                throw new ArgumentException("Invalid chunkSize. ChunkSize must be larger than 0");
            }

            // Azure uploads stage the stream as numbered blocks and then commit them in order to
            // form the blob.
            if (m_vaultProtocolType == VaultProtocolType.AzureBlobVault)
            {
                int sequenceNumber = 0;
                Uri uri = new Uri(urls[0]);
                BlockBlobClient blob;

                try
                {
                    blob = new BlockBlobClient(uri);
                }
                catch (Exception ex)
                {
                    throw new IceVaultClientException("Error uploading to azure blob vault: cannot resolve presigned URL: " + ex.Message, "", ex);
                }

                // Running total over all chunks, used only for progress reports.
                int bytesRead = 0;
                // One buffer is reused for every block; this is valid because each StageBlockAsync
                // is awaited before the next read overwrites it.
                byte[] buffer = new byte[chunkSize];
                bool isFinished = false;

                try
                {
                    // Create the entire block upload for the specified file content
                    while (!isFinished)
                    {
                        // A single Read may return fewer bytes than requested, so the inner loop
                        // keeps reading until the buffer is full or the stream ends.
                        int rdLen = 0;
                        int offset = 0;

                        // read the requested chunk of bytes from the input stream
                        while (offset < buffer.Length && (rdLen = inputStream.Read(buffer, offset, buffer.Length - offset)) > 0)
                        {
                            offset = offset + rdLen;
                            bytesRead = bytesRead + rdLen;

                        }

                        // Finished only when the last Read returned 0. When the buffer fills
                        // exactly, rdLen stays positive and one more pass runs. For chunkSize 4
                        // and an 8-byte stream, passes one and two stage 4 bytes each, and pass
                        // three reads 0 and stops.
                        isFinished = rdLen == 0;

                        // Skips the empty final pass, so an empty stream stages no blocks and
                        // commits an empty list.
                        if (offset > 0)
                        {

                            // And upload the chunk as a block as azure block
                            string blockId = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(contentUuid + "_" + sequenceNumber.ToString("0000000")));
                            // Block ids are the content UUID plus a seven-digit, zero-padded
                            // sequence number, encoded as ASCII and then Base64. Sequence 3
                            // becomes "<uuid>_0000003", and the padding keeps every id in the blob
                            // the same length. The MemoryStream covers only the offset bytes
                            // actually read.
                            await blob.StageBlockAsync(blockId, new MemoryStream(buffer, 0, offset), null, cancellationToken).ConfigureAwait(false);
                            sequenceNumber++;
                        }

                        // Reports cumulative bytes after every pass, including the final empty
                        // one.
                        if (progress != null)
                        {
                            progress.Report(bytesRead);
                        }

                        // Cancellation is checked between chunks. The blob is deleted
                        // synchronously first, and the resulting OperationCanceledException is
                        // then wrapped by the catch below.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            // remove any uploaded block
                            blob.DeleteIfExists();
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }

                    // and commit the block as s binary large object
                    string[] ltBlockIds = new string[sequenceNumber];
                    // Rebuilds the staged ids in the same format and order; the order of this list
                    // fixes the order of the data in the committed blob.
                    for (int seq = 0; seq < sequenceNumber; seq++)
                    {
                        string blockId = contentUuid + "_" + seq.ToString("0000000");
                        ltBlockIds[seq] = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(blockId));
                    }

                    // The commit is passed a default token, so it is not cancelled by the caller's
                    // token.
                    await blob.CommitBlockListAsync(ltBlockIds, null, null, null, null, default(CancellationToken)).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    throw new IceVaultClientException("Error uploading to azure blob vault: cannot upload data: " + ex.Message, "", ex);
                }

            }
            else if (m_vaultProtocolType == VaultProtocolType.AmazonS3Vault)
            {
                try
                {

                    // Check if we use the multipart protocol (size > chunk size) or the
                    // simple single create with PUT request ( size <= chunk size)
                    long contentSize = inputStream.Length;
                    // Reading Length needs a seekable stream. With a 5 MB chunkSize, a 3 MB stream
                    // goes up in one PUT, and a 12 MB stream goes up as three parts of 5, 5 and 2
                    // MB.
                    if (contentSize <= chunkSize)
                    {
                        // Create a single file entry
                        using (StreamContent content = new StreamContent(inputStream))
                        {
                            content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                            // StreamContent sends the stream from its current position to its end.
                            HttpResponseMessage response = await s_pHttpClient.PutAsync(urls[0], content, cancellationToken).ConfigureAwait(false);
                            response.EnsureSuccessStatusCode();
                        }
                    }
                    else
                    {
                        // Create a multi part file entry
                        string correlationId = MultipartCreateSupport.CreateFileContentPartStart(contentUuid);

                        // Despite its name, this counts parts, not bytes: it is the zero-based
                        // sequence number for each signed URL and, at the end, the number of parts
                        // passed to complete or cancel.
                        int bytesRead = 0;
                        long bytesTransferred = 0;
                        // The loop ends once the bytes sent equal the Length read before the loop.
                        while (bytesTransferred < contentSize)
                        {
                            // Checked before each part; cancel receives the number of parts
                            // already uploaded.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                MultipartCreateSupport.CreateFileContentPartCancel(contentUuid, correlationId, bytesRead);
                                cancellationToken.ThrowIfCancellationRequested();
                            }

                            // Process the next chunk
                            byte[] buffer = new byte[Math.Min(contentSize - bytesTransferred, chunkSize)];

                            int offset = 0;
                            // Fills the part buffer completely, because the PUT below sends the
                            // whole array.
                            while (offset < buffer.Length)
                            {
                                int rcLength = await inputStream.ReadAsync(buffer, offset, buffer.Length - offset);
                                offset = offset + rcLength;
                            }

                            // Create presigned putobject request url for the given chunk
                            String signedUrl = MultipartCreateSupport.BuildMultipartUploadUrl(contentUuid, correlationId, bytesRead, DateTime.UtcNow.AddHours(1));

                            // And put the chunk to the stream
                            using (ByteArrayContent content = new ByteArrayContent(buffer))
                            {
                                // Each part gets its own presigned URL, valid for one hour from
                                // when it is built, and it fails through EnsureSuccessStatusCode
                                // on any non-success status.
                                HttpResponseMessage response = await s_pHttpClient.PutAsync(signedUrl, content, cancellationToken).ConfigureAwait(false);
                                response.EnsureSuccessStatusCode();
                            }

                            // Adjust all references
                            bytesTransferred += offset;
                            // Incremented only after a successful PUT, so its value always matches
                            // the number of uploaded parts.
                            bytesRead++;

                            if (progress != null)
                            {
                                progress.Report(bytesTransferred);
                            }
                        }

                        // finish the whole transfer
                        MultipartCreateSupport.CreateFileContentPartComplete(contentUuid, correlationId, bytesRead);
                    }
                }
                catch (HttpRequestException ex)
                {
                    // HTTP failures, including non-success status codes, are reported as transfer
                    // errors.
                    s_pLog.Error("VaultClientException", ex);
                    throw new IceVaultClientException("Error uploading to s3 vault: cannot properly transfer data: " + ex.Message, "", ex);
                }
                catch (Exception ex)
                {
                    // Any other failure, such as a stream read or an exception from the multipart
                    // support, gets this message.
                    s_pLog.Error("VaultClientException", ex);
                    throw new IceVaultClientException("Error uploading to s3 vault: cannot properly access the request stream: " + ex.Message, "", ex);
                }
            }
            else if (m_vaultProtocolType == VaultProtocolType.IceVault)
            {
                // IceVault takes the progress URL first and an optional create URL second.
                string multipartProgressUrl = urls[0];
                string multipartCreateUrl = urls.Length >= 2 ? urls[1] : null;

                await CreateIceVaultClient().CreateFileContentAsync(multipartProgressUrl, multipartCreateUrl, chunkSize, inputStream, cancellationToken, progress).ConfigureAwait(false);
            }
            else
            {
                throw new IceVaultClientException("Error processing vaulttype.", $"Could not determine matching vault type for {m_vaultProtocolType}.");
            }
        }

        /// <summary>
        /// Blocking wrapper with no progress reporting and no cancellation.
        /// </summary>
        public void ReadFileContent(string url, Stream outputStream)
        {
            ReadFileContentAsync(url, outputStream, null).GetAwaiter().GetResult();
        }
        /// <summary>
        /// Streams the content at url into outputStream, reporting cumulative bytes written.
        /// </summary>
        public async Task ReadFileContentAsync(string url, Stream outputStream, IProgress<long> progress, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckParamNotNullOrEmpty("url", url);
            CheckParamNotNull("outputStream", outputStream);

            if (m_vaultProtocolType == VaultProtocolType.AzureBlobVault)
            {
                // Create client for blob
                BlobClient blobClient;

                try
                {
                    blobClient = new BlobClient(new Uri(url));
                }
                catch (Exception ex)
                {
                    s_pLog.Error("VaultClientException", ex);
                    throw new IceVaultClientException("Error downloading from azure blob vault: cannot resolve presigned URL: " + ex.Message, "", ex);
                }

                // And retrieve the data from the provided URL. 
                try
                {
                    // Writes the whole blob into outputStream through the SDK.
                    await blobClient.DownloadToAsync(outputStream).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    s_pLog.Error("VaultClientException", ex);
                    throw new IceVaultClientException("Error downloading from azure blob vault: could not access download stream: " + ex.Message, "", ex);
                }
            }
            else if (m_vaultProtocolType == VaultProtocolType.AmazonS3Vault)
            {
                long bytesTransferred = 0;

                try
                {
                    // The request blocks synchronously, and the status and S3 header are checked
                    // before any body bytes are copied.
                    HttpResponseMessage response = s_pHttpClient.GetAsync(url).GetAwaiter().GetResult();
                    response.EnsureSuccessStatusCode();

                    CheckS3Header(response.Headers);

                    using (Stream inputStream = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                    {
                        int rdLen;

                        // Copy data from the response to the output stream
                        byte[] buffer = new byte[65536]; // 64k buffer
                        // Copies in 64 KiB reads. Cancellation is checked after each write, so
                        // outputStream may already hold partial data when it throws.
                        while ((rdLen = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            outputStream.Write(buffer, 0, rdLen);
                            bytesTransferred += rdLen;

                            if (progress != null)
                            {
                                progress.Report(bytesTransferred);
                            }

                            if (cancellationToken.IsCancellationRequested)
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                            }
                        }
                    }
                }
                catch (HttpRequestException ex)
                {
                    s_pLog.Error("VaultClientException", ex);
                    throw new IceVaultClientException("Error downloading from s3 vault: cannot access remote file: " + ex.Message, "", ex);
                }
                catch (Exception ex)
                {
                    s_pLog.Error("VaultClientException", ex);
                    throw new IceVaultClientException("Error downloading from s3 vault: cannot properly access the request stream: " + ex.Message, "", ex);
                }
            }
            else if (m_vaultProtocolType == VaultProtocolType.IceVault)
            {
                // The IceVault client receives its arguments in its own order: cancellation token
                // before progress.
                await CreateIceVaultClient().ReadFileContentAsync(url, outputStream, cancellationToken, progress);
            }
            else
            {
                throw new IceVaultClientException("Error processing vaulttype.", $"Could not determine matching vault type for {m_vaultProtocolType}.");
            }
        }

        public long GetFileContentSize(string url)
        {
            return GetFileContentSizeAsync(url).GetAwaiter().GetResult();
        }
        /// <summary>
        /// Returns the total content length in bytes, or -1 on the S3 path when the response
        /// carries no byte range.
        /// </summary>
        public async Task<long> GetFileContentSizeAsync(string url)
        {

            CheckParamNotNullOrEmpty("url", url);

            if (m_vaultProtocolType == VaultProtocolType.AzureBlobVault)
            {

                BlobClient blobClient;

                try
                {
                    blobClient = new BlobClient(new Uri(url));
                }
                catch (Exception ex)
                {
                    s_pLog.Error("VaultClientException", ex);
                    throw new IceVaultClientException("Error getting size from azure blob vault: cannot resolve presigned URL: " + ex.Message, "", ex);
                }

                // And retrieve the properties from the provided URL. 
                try
                {
                    // The blob's ContentLength property is the size; no content is downloaded.
                    return (await blobClient.GetPropertiesAsync().ConfigureAwait(false)).Value.ContentLength;
                }
                catch (Exception ex)
                {
                    s_pLog.Error("VaultClientException", ex);
                    throw new IceVaultClientException("Error getting size from azure blob vault: could not access download stream: " + ex.Message, "", ex);
                }
            }
            else if (m_vaultProtocolType == VaultProtocolType.AmazonS3Vault)
            {
                try
                {
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
                    // Asks only for bytes 0 to 1. A ranged reply such as "Content-Range: bytes
                    // 0-1/12345" carries the full size, so Length yields 12345 without downloading
                    // the object.
                    request.Headers.Range = new RangeHeaderValue(0, 1);

                    HttpResponseMessage response = await s_pHttpClient.SendAsync(request).ConfigureAwait(false);
                    response.EnsureSuccessStatusCode();

                    CheckS3Header(response.Headers);

                    if (response.Content.Headers.ContentRange.HasRange)
                    {
                        return response.Content.Headers.ContentRange.Length.Value;
                    }
                    else
                    {
                        return -1;
                    }
                }
                catch (HttpRequestException ex)
                {
                    s_pLog.Error("VaultClientException", ex);
                    throw new IceVaultClientException("Error getting size from s3 vault: cannot access remote file: " + ex.Message, "", ex);
                }
                catch (Exception ex)
                {
                    s_pLog.Error("VaultClientException", ex);
                    throw new IceVaultClientException("Error getting size from s3 vault: cannot properly access the request stream: " + ex.Message, "", ex);
                }

            }
            else if (m_vaultProtocolType == VaultProtocolType.IceVault)
            {
                // IceVault sizing is a synchronous call inside this async method.
                return CreateIceVaultClient().GetFileContentSize(url);
            }
            else
            {
                throw new IceVaultClientException("Error processing vaulttype.", $"Could not determine matching vault type for {m_vaultProtocolType}.");
            }
        }

        /// <summary>
        /// A response without an x-amz-request-id header is treated as not coming from S3 and is
        /// rejected with IceVaultClientException.
        /// </summary>
        static void CheckS3Header(HttpResponseHeaders headers)
        {
            if (!headers.Contains("x-amz-request-id"))
            {
                throw new IceVaultClientException("Error processing s3 vault request: Response did not contain the [x-amz-request-id] header field.", "Response did not contain an amazon s3 request id.");
            }
        }

        /// <summary>
        /// Argument failures throw IceVaultClientException, not ArgumentException, so callers catch
        /// one exception type.
        /// </summary>
        private static void CheckParamNotNull(string paramName, object pParam)
        {
            if (pParam == null)
            {
                throw new IceVaultClientException("Parameter [" + paramName + "] is null or empty.", "The parameter [" + paramName + "] must not be null.");
            }
        }

        /// <summary>
        /// Rejects both null and "" with the same exception type as CheckParamNotNull.
        /// </summary>
        private static void CheckParamNotNullOrEmpty(string paramName, string pParam)
        {
            if (string.IsNullOrEmpty(pParam))
            {
                throw new IceVaultClientException("Parameter [" + paramName + "] is null or empty.", "The parameter [" + paramName + "] must not be null or empty.");
            }
        }

        /// <summary>
        /// Matches "IceVault", "AWS/S3" or "Azure/Blob" ignoring case; null or any other string
        /// throws ArgumentException.
        /// </summary>
        private static VaultProtocolType ToVaultType(string vaultProtocolType)
        {
            VaultProtocolType retVal = VaultProtocolType.IceVault;

            if (string.Equals(vaultProtocolType, "IceVault", System.StringComparison.OrdinalIgnoreCase))
            {
                retVal = VaultProtocolType.IceVault;
            }
            else if (string.Equals(vaultProtocolType, "AWS/S3", System.StringComparison.OrdinalIgnoreCase))
            {
                retVal = VaultProtocolType.AmazonS3Vault;
            }
            else if (string.Equals(vaultProtocolType, "Azure/Blob", System.StringComparison.OrdinalIgnoreCase))
            {
                retVal = VaultProtocolType.AzureBlobVault;
            }
            else
            {
                throw new ArgumentException("Invalid vault type.", "vaultProtocolType");
            }

            return retVal;
        }

        /// <summary>
        /// Builds a new IceVaultClient for each call and adds every configured certificate to it,
        /// so certificates added later affect only later calls.
        /// </summary>
        private IceVaultClient CreateIceVaultClient()
        {
            IceVaultClient pVc = new IceVaultClient();
            foreach (X509Certificate2 pCert in SslClientCertificates)
            {
                pVc.SslClientCertificates.Add(pCert);
            }

            return pVc;
        }
    }

    /// <summary>
    /// Contract as used by the S3 multipart upload: start returns a correlation id, a URL is built
    /// for each zero-based part number, and complete or cancel receive the count of uploaded parts.
    /// </summary>
    public interface IMultipartCreateSupport
    {
        string CreateFileContentPartStart(string contentUuid);

        string BuildMultipartUploadUrl(string contentUuid, string correlationId, int sequenceNumber, DateTime expiration);

        void CreateFileContentPartComplete(string contentUuid, string correlationId, int sequenceCount);

        void CreateFileContentPartCancel(string contentUuid, string correlationId, int sequenceCount);
    }

    /// <summary>
    /// Values produced by ToVaultType from the protocol strings passed to the VaultClient
    /// constructor.
    /// </summary>
    public enum VaultProtocolType
    {
        IceVault,
        AmazonS3Vault,
        AzureBlobVault
    }
}
