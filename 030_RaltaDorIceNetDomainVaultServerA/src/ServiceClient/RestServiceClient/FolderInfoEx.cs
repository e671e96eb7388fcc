
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A folder with its creation and change stamps. Written from the converter's members (Convert.ToWS_FolderInfoEx).
    /// </summary>
    public class FolderInfoEx
    {
        // constructors
        public FolderInfoEx() {}

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedOn { get; set; }
        public string ChangedBy { get; set; }
        public string ChangedOn { get; set; }
        // end of serialized member fields -------------------------------
    }
}
