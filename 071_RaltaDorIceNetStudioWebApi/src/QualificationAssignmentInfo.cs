namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about a qualification assignment.
  /// </summary>
  public class QualificationAssignmentInfo
  {
    /// <summary>
    /// Links a party of the given type to one qualification.
    /// </summary>
    public PartyType partyType { get; set; }
    public string partyId { get; set; }
    public string partyName { get; set; }
    public string qualificationId { get; set; }
    public string qualificationName { get; set; }
    public string qualificationDisplayName { get; set; }
  }
}
