/*
 * Model items that can carry documentation markup: Package 0 up to RelAttrDef 5.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum DocumentableItemType 
    { 
        Package = 0, 
        AttrType, 
        ObjType, 
        RelType, 
        ObjAttrDef, 
        RelAttrDef
    }
}
