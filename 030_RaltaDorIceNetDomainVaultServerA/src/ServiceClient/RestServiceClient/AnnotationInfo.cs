
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// Describes one annotation. The Id, Name and DisplayName triples repeat the type and package
    /// so callers need no second lookup.
    /// </summary>
    public class AnnotationInfo
    {
        // constructors
        public AnnotationInfo() {}

        // public member fields

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ObjTypeId { get; set; }
        public string ObjTypeName { get; set; }
        public string ObjTypeDisplayName { get; set; }

        /// <summary>
        /// Names the item the annotation is attached to.
        /// </summary>
        public AnnotationTargetInfo Target { get; set; }

        public string PackageId { get; set; }
        public string PackageName { get; set; }
        public string PackageDisplayName { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
