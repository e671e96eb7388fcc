
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A relationship between two objects. Written from the converter's members (Convert.ToWS_RelationshipInfo).
    /// </summary>
    public class RelationshipInfo
    {
        // constructors
        public RelationshipInfo() {}

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Description { get; set; }
        public string RelTypeId { get; set; }
        public string RelTypeName { get; set; }
        public string RelTypeDisplayName { get; set; }
        public ObjectInfoEx ObjFrom { get; set; }
        public ObjectInfoEx ObjTo { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedOn { get; set; }
        public string ChangedBy { get; set; }
        public string ChangedOn { get; set; }
        // end of serialized member fields -------------------------------
    }
}
