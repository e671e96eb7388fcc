
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A stored file content: its uuid in a vault, size and hash. Written from the converter's members (Convert.ToWS_FileContentInfo).
    /// </summary>
    public class FileContentInfo
    {
        // constructors
        public FileContentInfo() {}

        // serialized member fields --------------------------------------
        public string Uuid { get; set; }
        public string VaultName { get; set; }
        public long Size { get; set; }
        public string Hash { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedOn { get; set; }
        public string ChangedBy { get; set; }
        public string ChangedOn { get; set; }
        // end of serialized member fields -------------------------------
    }
}
