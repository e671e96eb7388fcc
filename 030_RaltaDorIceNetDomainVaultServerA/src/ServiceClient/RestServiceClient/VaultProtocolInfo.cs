using RestSharp;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// Transfer limits and interface details of a vault.
    /// </summary>
    public class VaultProtocolInfo
    {
        // constructors
        public VaultProtocolInfo() {}

        // public member fields

        // serialized member fields --------------------------------------
        public long PartSizeMin { get; set; }
        public long PartSizeMax { get; set; }
        public bool IsHttpVault { get; set; }
        /// <summary>
        /// Only relevant when IsHttpVault is true.
        /// </summary>
        public string HttpInterfaceType { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
