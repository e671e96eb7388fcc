namespace RaltaDor.IceNet.Domain.VaultServer
{
    /// <summary>
    /// Authorization methods of the vault.
    /// </summary>
    public enum IceNetVaultAuthorizationMethod
    {
        /// <summary>
        /// Values are explicit because the method is passed by number.
        /// </summary>
        Rsa = 0,
        RsaPss = 1,
    }
}
