
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A vault of the repository. Written from the converter's members (Convert.ToWS_VaultInfo).
    /// </summary>
    public class VaultInfo
    {
        // constructors
        public VaultInfo() {}

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public VaultType VaultType { get; set; }
        // end of serialized member fields -------------------------------
    }
}
