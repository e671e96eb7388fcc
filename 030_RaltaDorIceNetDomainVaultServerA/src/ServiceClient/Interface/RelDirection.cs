/*
 * Which way a relationship is followed: Forward 0, Reverse 1.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface
{
    public enum RelDirection 
    { 
        Forward = 0, 
        Reverse 
    }
}
