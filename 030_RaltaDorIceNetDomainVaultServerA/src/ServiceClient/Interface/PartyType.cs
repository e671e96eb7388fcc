/*
 * Kind of party for PartyCreate: User 0, Group 1, Role 2.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface
{
    public enum PartyType  
    { 
        User = 0, 
        Group, 
        Role 
    }
}
