/*
 * Kind of model item an annotation targets: Package 0 up to RelAttrDef 5.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum AnnotationTargetType 
    { 
        Package = 0, 
        AttrType, 
        ObjType,
        RelType,
        ObjAttrDef,
        RelAttrDef
    }
}
