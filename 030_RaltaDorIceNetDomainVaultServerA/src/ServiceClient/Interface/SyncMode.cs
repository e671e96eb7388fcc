/*
 * Mode passed to GuiServiceSyncModel: AddNothing 0 up to Complex 3.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface
{
    public enum SyncMode 
    { 
        AddNothing = 0, 
        Complete, 
        AddToComplete, 
        Complex
    }
}
