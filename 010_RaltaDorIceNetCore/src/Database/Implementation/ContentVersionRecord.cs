/*
 * Plain struct for one content version of an object: the long Version and its description, the
 * vault holding it, the content's id, Uuid, size, hash and file name, and created and changed
 * audit fields.
 */
namespace RaltaDor.IceNet.Core.Database.Implementation;

public struct ContentVersionRecord
{
    public string ObjectId;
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
