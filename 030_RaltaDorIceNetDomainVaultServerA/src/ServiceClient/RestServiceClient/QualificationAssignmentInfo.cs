
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// Gives a qualification to a party. Name and display name are included for showing it in
    /// lists.
    /// </summary>
    public class QualificationAssignmentInfo
    {
        // constructors
        public QualificationAssignmentInfo() { }

        // public member fields

        // serialized member fields --------------------------------------
        public PartyType PartyType { get; set; }
        public string PartyId { get; set; }
        public string PartyName { get; set; }
        public string QualificationId { get; set; }
        public string QualificationName { get; set; }
        public string QualificationDisplayName { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
