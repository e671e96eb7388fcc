
/*
 * Describes one attribute definition on a relationship type as plain settable properties. Its
 * members match AttrDefInfo one for one, except that RelTypeId stands where AttrDefInfo has
 * ObjTypeId. RelTypeDetails.RelAttrDefsInfo holds a list of these.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public class RelAttrDefInfo
    {
        // constructors
        public RelAttrDefInfo () { }

        // public member fields

        // Ice.RelAttrDefInfo serialized member fields -------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// StorageType and AttrTypeValueType are enums, so when unset they hold their zero value,
        /// not null.
        /// </summary>
        public AttrStorageType StorageType { get; set; }
        public string RelTypeId { get; set; }
        public string AttrTypeId { get; set; }
        public string AttrTypeName { get; set; }
        public string AttrTypeDisplayName { get; set; }
        public string AttrTypeUom { get; set; }
        public string AttrTypeRangeSpec { get; set; }
        public AttrValueType AttrTypeValueType { get; set; }
        // end of Ice.RelAttrDefInfo member fields -------------------------------

        // public member methods

        // private member methods
    }
}
