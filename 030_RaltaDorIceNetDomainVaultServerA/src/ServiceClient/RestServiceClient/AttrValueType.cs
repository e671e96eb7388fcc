/*
 * Value kind of an attribute type: String 0 up to DateTime 5.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum AttrValueType 
    { 
        String = 0,
        Enum, 
        Bool, 
        Integer, 
        Real, 
        DateTime
    }
}
