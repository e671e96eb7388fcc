
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// One content version of a file object and the stored content it refers to. Written from the converter's members (Convert.ToWS_ContentVersionInfo).
    /// </summary>
    public class ContentVersionInfo
    {
        // constructors
        public ContentVersionInfo() {}

        // serialized member fields --------------------------------------
        public long Version { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public string VaultName { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedOn { get; set; }
        public string ChangedBy { get; set; }
        public string ChangedOn { get; set; }
        public string Uuid { get; set; }
        public long Size { get; set; }
        public string Hash { get; set; }
        // end of serialized member fields -------------------------------
    }
}
