/*
 * Transport types for vaults. VaultInfo and VaultParameter are copied field by field by their
 * converters, VaultParameter to a Db type.
 */
namespace RaltaDor.IceNet.Studio.Web.Service {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    
    
    /// <remarks/>
    public class VaultInfo {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public VaultType VaultType;
    }
    
    /// <remarks/>
    public class VaultParameter {
        public string Name;
        public string Value;
    }
    
    /// <remarks/>
    public enum VaultType {
        /// <summary>
        /// DatabaseVault = 0, FileVault = 1, CryptoVault = 2.
        /// </summary>
        DatabaseVault,
        FileVault,
        CryptoVault,
    }
}
