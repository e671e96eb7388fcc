using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>
    /// Represents a vault type.
    /// </summary>
    [Description("Represents a vault type.")]
    public enum VaultAdminVaultType
    {
        /// <summary>
        /// Values are explicit, so a stored vault type keeps its meaning if members are added or
        /// reordered.
        /// </summary>
        DatabaseVault = 0,
        FileVault = 1,
        CryptoVault = 2,
    }
}
