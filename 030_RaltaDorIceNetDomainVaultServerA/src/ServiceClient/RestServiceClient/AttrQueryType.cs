/*
 * Comparison used by an attribute query: None 0, Equal 1, up to GreaterEqual 7.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum AttrQueryType
    {
        None = 0,
        Equal,
        Like,
        Between,
        Less,
        LessEqual,
        Greater,
        GreaterEqual
    }
}
