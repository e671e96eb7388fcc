
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// Maps an authorization number to its display name.
    /// </summary>
    public class AuthLevelInfo
    {
        // constructors
        public AuthLevelInfo() {}

        // public member fields

        // serialized member fields --------------------------------------
        public string Name { get; set; }
        public int Authorization { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
