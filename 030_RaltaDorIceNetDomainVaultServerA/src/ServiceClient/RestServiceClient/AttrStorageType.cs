/*
 * Where attribute values are kept: Standard 0, Bulk 1, Table 2.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum AttrStorageType 
    { 
        Standard = 0, 
        Bulk,
        Table
    }
}
