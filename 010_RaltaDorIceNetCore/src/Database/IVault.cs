namespace RaltaDor.IceNet.Core.Database;

/// <summary>
/// Storage location for file content; records are kept in the database, bytes go through the
/// protocol.
/// </summary>
public interface IVault
{
    string Id { get; }
    string Name { get; set; }
    string DisplayName { get; set; }
    string Description { get; set; }
    VaultType VaultType { get; }

    void Destroy();

    void SetParameter(string name, string value);
    VaultParameter[] GetParameters();
    /// <summary>
    /// Sets all given parameters and removes the parameters that are not in the list.
    /// </summary>
    void SetParameters(VaultParameter[] aParameters);

    [Obsolete("Use CreateFileContent(long size, string hash) instead.")]
    FileContent CreateFileContent(long size);
    /// <summary>
    /// Size and hash are recorded up front; UpdateFileContent changes them after the bytes change.
    /// </summary>
    FileContent CreateFileContent(long size, string hash);
    void DestroyFileContent(string uuid);
    void UpdateFileContent(string uuid, long size, string hash);

    /// <summary>
    /// The protocol moves the actual bytes; this interface manages the records.
    /// </summary>
    IVaultProtocol GetProtocol();
}
