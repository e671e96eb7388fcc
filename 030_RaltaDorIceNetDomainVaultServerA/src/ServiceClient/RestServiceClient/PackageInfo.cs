
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A model package and its version. Written from the converter's members (Convert.ToWS_PackageInfo).
    /// </summary>
    public class PackageInfo
    {
        // constructors
        public PackageInfo() {}

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        // end of serialized member fields -------------------------------
    }
}
