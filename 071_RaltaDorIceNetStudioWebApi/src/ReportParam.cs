namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Generic structure representing a report parameter.
  /// </summary>
  public class ReportParam
  {
    /// <summary>
    /// Both name and value are strings, so any typing is left to the receiver.
    /// </summary>
    public string name { get; set; }
    public string value { get; set; }
  }
}
