/*
 * Cardinality of a relationship end: Aggregation 0, then C1 to C1_n as 1 to 4.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum Cardinality
    {
        Aggregation = 0,
        C1,
        C0_1,
        C0_n,
        C1_n
    }
}
