
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// An attribute type as the Studio REST service sends it. Written from the converter's members (Convert.ToWS_AttrTypeInfo).
    /// </summary>
    public class AttrTypeInfo
    {
        // constructors
        public AttrTypeInfo() {}

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string PackageId { get; set; }
        public AttrValueType ValueType { get; set; }
        public string Uom { get; set; }
        public string RangeSpec { get; set; }
        // end of serialized member fields -------------------------------
    }
}
