
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A vault setting as a name and value pair. VaultSetParametersRequest sends a list of these.
    /// </summary>
    public class VaultParameter
    {
        // constructors
        public VaultParameter() { }

        // public member fields

        // serialized member fields --------------------------------------
        public string Name { get; set; }
        public string Value { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
