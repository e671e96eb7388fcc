
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// Grants a party an authorization level.
    /// </summary>
    public class AuthAssignmentInfo
    {
        // constructors
        public AuthAssignmentInfo() {}

        // public member fields

        // serialized member fields --------------------------------------
        public string PartyId { get; set; }
        public string PartyName { get; set; }
        public PartyType PartyType { get; set; }
        /// <summary>
        /// A numeric level. AuthLevelInfo gives the name for each number.
        /// </summary>
        public int Authorization { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
