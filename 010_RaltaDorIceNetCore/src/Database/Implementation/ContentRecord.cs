/*
 * Plain struct for stored file content: id, Uuid, size and hash; the vault's id, names and type;
 * CryptoKey; and created and changed audit fields.
 */
namespace RaltaDor.IceNet.Core.Database.Implementation;

public struct ContentRecord
{
    public string Id;
    public string Uuid;
    public long Size;
    public string Hash;
    public string VaultId;
    public string VaultName;
    public string VaultDisplayName;
    public VaultType VaultType;
    public string CryptoKey;
    public string CreatedBy;
    public DateTime CreatedOn;
    public string ChangedBy;
    public DateTime ChangedOn;
}
