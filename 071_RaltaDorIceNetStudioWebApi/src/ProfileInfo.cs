namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about a profile.
  /// </summary>
  public class ProfileInfo
  {
    /// <summary>
    /// Plain id, name and description of a profile.
    /// </summary>
    public string id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
  }
}
