/*
 * Error kinds of a service call: None 0, ConnectionError 1, up to Other 4.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface
{
    public enum ServiceErrorCategory 
    { 
        None = 0, 
        ConnectionError, 
        NotAuthenticated, 
        NotAuthorized, 
        Other 
    }
}
