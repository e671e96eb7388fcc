/*
 * Groups a party's id, name, type and an integer authorization into one value type.
 */
namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// AuthInfo
    /// </summary>
    public struct AuthInfo
    {
        public string PartyId;
        public string PartyName;
        public PartyType PartyType;
        public int Authorization;
    }
    
}
