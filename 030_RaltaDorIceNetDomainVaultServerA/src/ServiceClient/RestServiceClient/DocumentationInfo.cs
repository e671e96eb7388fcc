
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A development documentation and the folder that holds it. Written from the converter's members (Convert.ToWS_DocumentationInfo).
    /// </summary>
    public class DocumentationInfo
    {
        // constructors
        public DocumentationInfo() {}

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string FolderId { get; set; }
        public string FolderName { get; set; }
        // end of serialized member fields -------------------------------
    }
}
