/*
 * Kind of item an authorization applies to: Object 0 up to Profile 5.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum AuthorizedItemType 
    {
        Object = 0,
        Folder,
        Package,
        Party,
        Policy,
        Profile
    }
}
