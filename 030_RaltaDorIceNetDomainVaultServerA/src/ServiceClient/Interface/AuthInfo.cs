/*
 * Plain data holder for a party's identifier, name, type and integer authorization value, with no
 * validation.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface
{
    public class AuthInfo
    {
        public string PartyId { get; set; }
        public string PartyName { get; set; }

        public PartyType PartyType { get; set; }

        public int Authorization { get; set; }
    }
}
