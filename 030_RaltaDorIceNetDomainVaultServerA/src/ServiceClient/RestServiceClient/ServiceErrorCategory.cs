/*
 * Has no ConnectionError, so NotAuthenticated is 1 here, not 2 as in the Interface enum.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum ServiceErrorCategory 
    { 
        None = 0, 
        NotAuthenticated, 
        NotAuthorized, 
        Other 
    }
}
