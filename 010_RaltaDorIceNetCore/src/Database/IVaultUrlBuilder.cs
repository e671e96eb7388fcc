/*
 * Extends IVaultProtocol with methods that build URL strings for a content Uuid: download, ranged
 * download, upload, multipart start, part upload, complete and cancel, delete and size queries.
 * Every builder takes an isClient flag and an expiration DateTime. VaultInterfaceType and
 * MaxRequestSize describe the URLs produced, while the older URL-info, append and command-string
 * members remain marked Obsolete.
 */
namespace RaltaDor.IceNet.Core.Database;

public interface IVaultUrlBuilder : IVaultProtocol
{
    /// <summary>
    /// Gets the type of vault interface corresponding with the URLs created by this url builder.
    /// </summary>
    string VaultInterfaceType { get; }

    long MaxRequestSize { get; }

    /// <summary>
    /// There are two download forms. The first can add a file name, MIME type and content
    /// disposition, all null by default; the second asks for a byte range given as a long offset
    /// and an int size.
    /// </summary>
    string BuildDownloadUrl(bool isClient, string contentUuid, DateTime expiration,
        string fileName = null, string mimeType = null, string contentDisposition = null);

    string BuildDownloadUrl(bool isClient, string contentUuid, long offset, int size, DateTime expiration);

    string BuildUploadUrl(bool isClient, string contentUuid, DateTime expiration);

    /// <summary>
    /// The multipart URLs follow IVaultProtocol's part upload steps. Only the part upload URL takes
    /// a correlationId and a sequenceNumber, while the start, complete and cancel URLs are
    /// addressed by content Uuid alone.
    /// </summary>
    string BuildMultipartStartUrl(bool isClient, string contentUuid, DateTime expiration);
    string BuildMultipartUploadUrl(bool isClient, string contentUuid, string correlationId, int sequenceNumber, DateTime expiration);
    string BuildMultipartCompleteUrl(bool isClient, string contentUuid, DateTime expiration);
    string BuildMultipartCancelUrl(bool isClient, string contentUuid, DateTime expiration);

    string BuildDeleteUrl(bool isClient, string contentUuid, DateTime expiration);

    string BuildGetSizeUrl(bool isClient, string contentUuid, DateTime expiration);

    /// <summary>
    /// These three obsolete members name their replacements in their messages: BuildDownloadUrl,
    /// BuildUploadUrl or BuildMultipartUploadUrl, together with VaultInterfaceType and
    /// MaxRequestSize.
    /// </summary>
    [Obsolete("Use BuildDownloadUrl method and VaultInterfaceType property instead.")]
    FileContentDownloadUrlInfo BuildDownloadUrlInfo(bool isClient, string contentUuid, DateTime expiration,
        string fileName = null, string mimeType = null, string contentDisposition = null);

    [Obsolete("Use BuildUploadUrl or BuildMultipartUploadUrl method and VaultInterfaceType and MaxRequestSize property instead.")]
    FileContentUploadUrlInfo BuildUploadUrlInfo(bool isClient, string contentUuid, long size, DateTime expiration);

    [Obsolete("Use BuildMultipartUploadUrl method instead.")]
    string BuildAppendUrl(bool isClient, string contentUuid, DateTime expiration);

    #region old methods

    /// <summary>
    /// Command-string BuildUrl overloads, with and without isClient, are all marked Obsolete; the
    /// named Build methods above replace them.
    /// </summary>
    [Obsolete] string BuildUrl(string contentUuid, string command, DateTime expiration);
    [Obsolete] string BuildUrl(string contentUuid, string command, string fileName, string mimeType, DateTime expiration);
    [Obsolete] string BuildUrl(string contentUuid, string command, string fileName, string mimeType, string contDisp, DateTime expiration);
    [Obsolete] string BuildUrl(string contentUuid, string command, long offset, int size, DateTime expiration);

    [Obsolete] string BuildUrl(bool isClient, string contentUuid, string command, DateTime expiration);
    [Obsolete] string BuildUrl(bool isClient, string contentUuid, string command, string fileName, string mimeType, DateTime expiration);
    [Obsolete] string BuildUrl(bool isClient, string contentUuid, string command, string fileName, string mimeType, string contDisp, DateTime expiration);
    [Obsolete] string BuildUrl(bool isClient, string contentUuid, string command, long offset, int size, DateTime expiration);

    #endregion
}
