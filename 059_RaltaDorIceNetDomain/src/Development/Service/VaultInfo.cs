/*
 * Describes a vault and its kind, plus protocol data giving minimum and maximum part sizes and
 * whether it is an HTTP vault with a named interface type.
 */
namespace RaltaDor.IceNet.Domain.Development.Service
{
    public struct VaultInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public VaultType VaultType;
    }

    public struct VaultProtocolInfo
    {
        public long PartSizeMin;
        public long PartSizeMax;
        public bool IsHttpVault;
        public string HttpInterfaceType;
    }

    public enum VaultType
    {
        DatabaseVault,
        FileVault,
        CryptoVault
    }
}
