namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about a qualification.
  /// </summary>
  public class QualificationInfo
  {
    public string id { get; set; }
    public string name { get; set; }
    public string displayName { get; set; }
    public string description { get; set; }
  }
}
