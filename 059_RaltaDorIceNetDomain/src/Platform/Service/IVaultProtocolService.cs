
/*
 * Declares vault content transfer in two styles: members that build a URL string for an upload,
 * append, part upload, download, size query or delete, and members that move bytes directly.
 * VaultProtocolVaultGetInfo takes the options and a vault name. Every other member takes a token
 * and a VaultProtocolServiceOptionsInfo, and names the content by a uuid string. The multipart
 * members share a correlationId and number their parts.
 */
namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>
    /// Definition of IVaultProtocolService.
    /// </summary>
    public partial interface IVaultProtocolService
    {
        /// <summary>
        /// The offset is a long while part sizes here are int, so a position can lie beyond the int
        /// range that one byte array can hold.
        /// </summary>
        string VaultProtocolBuildAppendUrl(string token, VaultProtocolServiceOptionsInfo options, string uuid, long offset);

        string VaultProtocolBuildDeleteUrl(string token, VaultProtocolServiceOptionsInfo options, string uuid);

        string VaultProtocolBuildDownloadPartUrl(string token, VaultProtocolServiceOptionsInfo options, string uuid, long offset, int size);

        string VaultProtocolBuildDownloadUrl(string token, VaultProtocolServiceOptionsInfo options, string uuid, string fileName, string mimeType, string contentDisposition);

        string VaultProtocolBuildGetSizeUrl(string token, VaultProtocolServiceOptionsInfo options, string uuid);

        /// <summary>
        /// Takes the same correlationId, sequenceNumber and offset as
        /// VaultProtocolFileContentCreatePartContinue, but returns a URL for the part instead of
        /// taking its bytes.
        /// </summary>
        string VaultProtocolBuildMultipartUploadUrl(string token, VaultProtocolServiceOptionsInfo options, string uuid, string correlationId, int sequenceNumber, long offset);

        string VaultProtocolBuildUploadUrl(string token, VaultProtocolServiceOptionsInfo options, string uuid);

        void VaultProtocolFileContentCreate(string token, VaultProtocolServiceOptionsInfo options, string uuid, byte[] aContent);

        void VaultProtocolFileContentCreatePartCancel(string token, VaultProtocolServiceOptionsInfo options, string uuid, string correlationId, int sequenceCount);

        /// <summary>
        /// Complete and Cancel take a sequenceCount where Continue takes a per-call sequenceNumber.
        /// </summary>
        void VaultProtocolFileContentCreatePartComplete(string token, VaultProtocolServiceOptionsInfo options, string uuid, string correlationId, int sequenceCount);

        void VaultProtocolFileContentCreatePartContinue(string token, VaultProtocolServiceOptionsInfo options, string uuid, string correlationId, int sequenceNumber, long offset, byte[] aContent);

        /// <summary>
        /// This is the only part method that takes no correlationId and returns a string. Continue,
        /// Complete and Cancel each need a correlationId, so a multipart transfer begins here.
        /// </summary>
        string VaultProtocolFileContentCreatePartStart(string token, VaultProtocolServiceOptionsInfo options, string uuid);

        void VaultProtocolFileContentDelete(string token, VaultProtocolServiceOptionsInfo options, string uuid);

        long VaultProtocolFileContentGetSize(string token, VaultProtocolServiceOptionsInfo options, string uuid);

        byte[] VaultProtocolFileContentRead(string token, VaultProtocolServiceOptionsInfo options, string uuid);

        /// <summary>
        /// Size is an int, which matches the length limit of the returned byte array.
        /// </summary>
        byte[] VaultProtocolFileContentReadPart(string token, VaultProtocolServiceOptionsInfo options, string uuid, long offset, int size);

        /// <summary>
        /// Get the vault information. This method provides a unified interface for retrieving vault information,
        /// regardless of the vault type or protocol. The information includes details such as vault ID, name, 
        /// interface type, and part size limits for transfers.
        /// </summary>
        VaultProtocolVaultInfo VaultProtocolVaultGetInfo(VaultProtocolServiceOptionsInfo options, string vaultName);
    }
}
