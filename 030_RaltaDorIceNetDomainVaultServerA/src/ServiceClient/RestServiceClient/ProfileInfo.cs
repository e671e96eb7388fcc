
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// Profile identity and description only.
    /// </summary>
    public class ProfileInfo
    {
        // constructors
        public ProfileInfo() {}

        // public member fields

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
