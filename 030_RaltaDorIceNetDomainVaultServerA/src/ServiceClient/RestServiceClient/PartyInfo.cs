
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A user, group or role. Written from the converter's members (Convert.ToWS_PartyInfo).
    /// </summary>
    public class PartyInfo
    {
        // constructors
        public PartyInfo() {}

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public PartyType PartyType { get; set; }
        public bool IsInactive { get; set; }
        public string Description { get; set; }
        public string ExternalId { get; set; }
        public System.DateTime LastActiveOn { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedOn { get; set; }
        public string ChangedBy { get; set; }
        public string ChangedOn { get; set; }
        // end of serialized member fields -------------------------------
    }
}
