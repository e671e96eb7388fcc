/*
 * Output format for documentation generation: Html 0, XslFo 1.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum DocumentionFormat 
    { 
        Html = 0, 
        XslFo 
    }
}
