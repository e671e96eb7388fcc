/*
 * Abstracts a vault's content store keyed by content Uuid: whole-content create, append, delete,
 * retrieve and size queries, plus multipart upload and paged listing. TestConnection returns
 * success as a bool, with a message in an out parameter. The retrieve methods return a long and
 * hand the bytes back through an out parameter.
 */
namespace RaltaDor.IceNet.Core.Database;

public interface IVaultProtocol
{
    bool TestConnection(out string message);

    void CreateFileContent(string contentUuid, byte[] aContent);

    long PartSizeMin { get; }
    long PartSizeMax { get; }

    /// <summary>
    /// Multipart upload starts with a call that returns a string. Continue, Complete and Cancel
    /// then take the same contentUuid plus a correlationId; each part carries a sequenceNumber and
    /// an offset, and Complete's offset is -1 when omitted.
    /// </summary>
    string CreateFileContentPartStart(string contentUuid);
    void CreateFileContentPartContinue(string contentUuid, string correlationId, int sequenceNumber, long offset, byte[] aContentPart);
    void CreateFileContentPartComplete(string contentUuid, string correlationId, int sequenceCount, long offset = -1);
    void CreateFileContentPartCancel(string contentUuid, string correlationId, int sequenceCount);

    bool IsAppendSupported { get; }
    void AppendFileContent(string contentUuid, byte[] aContent);

    void DeleteFileContent(string contentUuid);

    long RetrieveFileContent(string contentUuid, out byte[] aContent);
    long RetrieveFileContentPart(string contentUuid, long offset, int size, out byte[] aContent);

    long GetFileContentSize(string contentUuid);

    /// <summary>
    /// Paging: the caller passes a continuationToken and a cap, then feeds nextContinuationToken
    /// back in while isContinued is true.
    /// </summary>
    List<FileContentListItem> ListFileContents(
        string continuationToken, int maxResults, out bool isContinued, out string nextContinuationToken);
}
