/*
 * Sync mode, AddNothing 0 up to Complex 3, matching the Interface enum.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum SyncMode 
    { 
        AddNothing = 0, 
        Complete, 
        AddToComplete, 
        Complex
    }
}
