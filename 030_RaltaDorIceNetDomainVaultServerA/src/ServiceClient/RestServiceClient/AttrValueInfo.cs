
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// One attribute value carried as text. AttrValueType tells how to interpret Value.
    /// </summary>
    public class AttrValueInfo
    {
        // constructors
        public AttrValueInfo() {}

        // public member fields

        // serialized member fields --------------------------------------
        public string AttrDefId { get; set; }
        public string AttrTypeId { get; set; }
        public AttrValueType AttrValueType { get; set; }
        /// <summary>
        /// Separates an unassigned value from an empty string, because Value alone cannot show the
        /// difference.
        /// </summary>
        public bool IsValueAssigned { get; set; }
        public string Value { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
