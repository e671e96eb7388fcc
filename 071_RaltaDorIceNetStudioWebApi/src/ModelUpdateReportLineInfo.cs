namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// A summary of performed updates is provided as a list of these model update report line objects.
  /// </summary>
  public class ModelUpdateReportLineInfo
  {
    /// <summary>
    /// The nesting depth of the report line.
    /// </summary>
    public int level { get; set; }
    public bool isHighlighted { get; set; }
    public string text { get; set; }
  }
}
