using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// Each Filter flag switches on the value field that goes with it. A value whose flag is false
    /// is not used as a filter.
    /// </summary>
    public class AnnotationSearchOptions
    {
        // constructors
        public AnnotationSearchOptions()
        {
        }

        // public member fields

        // serialized member fields --------------------------------------
        public bool FilterByAnnotationType { get; set; }
        public bool FilterByContainerPackage { get; set; }
        public bool FilterByAnnotationTargetType { get; set; }
        public bool FilterByTargetItemPackage { get; set; }

        public string AnnotationTypeId { get; set; }
        public string ContainerPackageId { get; set; }
        /// <summary>
        /// With FilterByAnnotationTargetType set, an empty or null list gives no target type to
        /// match.
        /// </summary>
        public List<AnnotationTargetType> TargetTypes { get; set; }
        public string TargetItemPackage { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
