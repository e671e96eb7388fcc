namespace RaltaDor.IceNet.Core.Model.File;

public interface IFile : IObject
{
    string Extension { get; set; }
    /// <summary>
    /// UUID of the content behind the latest version, or null when the file has no version.
    /// </summary>
    string ContentUuid { get; }
    /// <summary>
    /// File name of the latest version, or null when the file has no version.
    /// </summary>
    string FileName { get; }
    ContentVersion[] GetContentVersions();
    ContentVersion GetContentVersion(long version);
    bool TryGetContentVersion(long version, out ContentVersion sVersion);
    ContentVersion WriteContent(bool newVersion, string description, string vaultName, string filename, byte[] aContent);
    ContentVersion ConnectContent(bool newVersion, string description, string filename, string contentUuid);
    ContentVersion AppendContent(byte[] aContent);
    void ReadContent(out byte[] aContent);
    void ReadContent(long version, out byte[] aContent);
    void ReadContentPart(long offset, int size, out byte[] aPartContent);
    void ReadContentPart(long version, long partOffset, int partSize, out byte[] aPartContent);
    ContentVersion UpdateContentVersion(long version, string description, string filename);
    void DestroyContentVersion(long version);
    long GetContentSize();
    long GetContentSize(long version);
}
