/*
 * Repository state read and set by the service: Design 0, Runtime 1.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface
{
    public enum RepositoryMode 
    { 
        Design = 0, 
        Runtime 
    }
}
