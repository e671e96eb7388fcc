/*
 * Repository mode, Design 0, Runtime 1, matching the Interface enum.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum RepositoryMode 
    { 
        Design = 0, 
        Runtime 
    }
}
