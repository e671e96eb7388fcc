namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about an authorization level.
  /// </summary>
  public class AuthLevelInfo
  {
    public string name { get; set; }
    /// <summary>
    /// The numeric level that this name labels.
    /// </summary>
    public int authorization { get; set; }
  }
}
