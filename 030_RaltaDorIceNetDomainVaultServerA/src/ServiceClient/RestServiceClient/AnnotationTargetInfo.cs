
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// TargetType tells which kind of item Id and Name refer to.
    /// </summary>
    public class AnnotationTargetInfo
    {
        // constructors
        public AnnotationTargetInfo() {}
        
        // public member fields

        // serialized member fields --------------------------------------
        public AnnotationTargetType TargetType { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
