/*
 * Party kind, User 0, Group 1, Role 2, matching the Interface enum.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum PartyType  
    { 
        User = 0, 
        Group, 
        Role 
    }
}
