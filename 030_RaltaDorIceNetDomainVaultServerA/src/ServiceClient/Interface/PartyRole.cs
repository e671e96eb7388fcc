/*
 * Party list filter: All is 0, then Users 1 up to Sub 5.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface
{
    public enum PartyRole
    { 
        All = 0, 
        Users, 
        Roles, 
        Groups, 
        Super, 
        Sub 
    }
}
