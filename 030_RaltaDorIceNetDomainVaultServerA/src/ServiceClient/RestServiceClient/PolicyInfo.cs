
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A policy together with its policy class.
    /// </summary>
    public class PolicyInfo
    {
        // constructors
        public PolicyInfo() {}

        // public member fields

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public PolicyClassInfo PolicyClass { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
