
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// An object with its type, folder, change and lock stamps. Written from the converter's members (Convert.ToWS_ObjectInfoEx).
    /// </summary>
    public class ObjectInfoEx
    {
        // constructors
        public ObjectInfoEx() {}

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ObjTypeId { get; set; }
        public string ObjTypeName { get; set; }
        public string ObjTypeDisplayName { get; set; }
        public string FolderId { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedOn { get; set; }
        public string ChangedBy { get; set; }
        public string ChangedOn { get; set; }
        public string LockedBy { get; set; }
        public string LockedOn { get; set; }
        public bool IsFile { get; set; }
        // end of serialized member fields -------------------------------
    }
}
