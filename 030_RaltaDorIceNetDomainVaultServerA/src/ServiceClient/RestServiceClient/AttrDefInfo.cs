
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// Definition of an attribute on an object type. The AttrType members repeat the type it uses
    /// so a single response describes it in full.
    /// </summary>
    public class AttrDefInfo
    {
        // constructors
        public AttrDefInfo () { }

        // public member fields

        // Ice.AttrDef serialized member fields -------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public AttrStorageType StorageType { get; set; }
        public string ObjTypeId { get; set; }
        public string AttrTypeId { get; set; }
        public string AttrTypeName { get; set; }
        public string AttrTypeDisplayName { get; set; }
        public string AttrTypeUom { get; set; }
        /// <summary>
        /// A text range specification. Its format is set by the server.
        /// </summary>
        public string AttrTypeRangeSpec { get; set; }
        public AttrValueType AttrTypeValueType { get; set; }
        // end of Ice.AttrDef member fields -------------------------------

        // public member methods

        // private member methods
    }
}
