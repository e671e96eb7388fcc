
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// An object type as the Studio REST service sends it. Written from the converter's members (Convert.ToWS_ObjTypeInfo).
    /// </summary>
    public class ObjTypeInfo
    {
        // constructors
        public ObjTypeInfo() {}

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public bool IsAbstract { get; set; }
        public bool IsBulk { get; set; }
        public string PackageId { get; set; }
        // end of serialized member fields -------------------------------
    }
}
