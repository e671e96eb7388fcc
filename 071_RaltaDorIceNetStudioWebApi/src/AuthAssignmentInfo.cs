namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about an authorization ticket granted to a party.
  /// </summary>
  public class AuthAssignmentInfo
  {
    public string partyId { get; set; }
    public string partyName { get; set; }
    public PartyType partyType { get; set; }
    /// <summary>
    /// An integer level, matching the authorization numbers in AuthLevelInfo.
    /// </summary>
    public int authorization { get; set; }
  }
}
