using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Core.Model.File;

/// <summary>
/// A struct: a copy taken from a list or property is independent, so changing its fields changes
/// nothing stored.
/// </summary>
public struct ContentVersion
{
    public long Version;
    public string Description;
    public string VaultId;
    public string VaultName;
    public string VaultDisplayName;
    public VaultType VaultType;
    public string ContentId;
    public string ContentUuid;
    public long ContentSize;
    public string ContentHash;
    public string FileName;
    public string CreatedBy;
    public DateTime CreatedOn;
    public string ChangedBy;
    public DateTime ChangedOn;
}

public enum FileCheckinAction
{
    ACTION_WRITE,
    ACTION_CONNECT,
    ACTION_APPEND
}
