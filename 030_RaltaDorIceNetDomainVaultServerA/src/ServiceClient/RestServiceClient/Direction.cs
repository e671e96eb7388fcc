/*
 * End of a relationship type an object type joins: From 0, To 1.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum Direction 
    { 
        From = 0, 
        To 
    }
}
