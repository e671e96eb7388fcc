
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A qualification. Written from the converter's members (Convert.ToWS_QualificationInfo).
    /// </summary>
    public class QualificationInfo
    {
        // constructors
        public QualificationInfo() {}

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        // end of serialized member fields -------------------------------
    }
}
