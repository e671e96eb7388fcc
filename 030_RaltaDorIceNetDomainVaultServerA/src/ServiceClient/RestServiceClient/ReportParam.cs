
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A named report parameter carried as text.
    /// </summary>
    public class ReportParam
    {
        // constructors
        public ReportParam() { }

        // public member fields

        // serialized member fields --------------------------------------
        public string Name { get; set; }
        public string Value { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
