namespace RaltaDor.IceNet.Core.Database;

/// <summary>
/// Fixed when a vault is created; values are stored, so keep them.
/// </summary>
public enum VaultType
{
    DatabaseVault = 0,
    FileVault = 1,
    CryptoVault = 2,
    None = -1,
    Database = DatabaseVault,
    VAULT_DATABASE = DatabaseVault,
    ENCRYPTED = CryptoVault,
    RelationalDatabase = DatabaseVault,
    // spellings of the Oracle driver (047): database codes 1 and 2
    Metadocument = FileVault,
    Standard = CryptoVault,
    // spellings of the web base (075)
    Removed = DatabaseVault,
    Vaultserver = FileVault,
    CryptoVaultserver = CryptoVault,
    IceVault = FileVault,
    // spellings of the Studio site (073)
    NotSet = None,
    Crypto = CryptoVault,
    FileStorage = FileVault,
    CommonVault = DatabaseVault,
    LocalVault = FileVault,
    DocumentVault = CryptoVault,
    // iceadm's (022) spellings: the plain file vault, and the database vault whose content is
    // written in the caller's transaction
    Vault = FileVault,
    DataTx = DatabaseVault,
    // spellings of the product's tests (074)
    Default = DatabaseVault,
    FileSystem = FileVault,
    IceNet = FileVault,
    BadgedInOut = FileVault,
    // spellings of the BatchHub engine (060)
    Local = DatabaseVault,
    General = DatabaseVault
}
