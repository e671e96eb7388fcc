
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A policy class. Written from the converter's members (Convert.ToWS_PolicyClassInfo).
    /// </summary>
    public class PolicyClassInfo
    {
        // constructors
        public PolicyClassInfo() {}

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        // end of serialized member fields -------------------------------
    }
}
