namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about a number range.
  /// </summary>
  public class NumberRangeInfo
  {
    public string id { get; set; }
    public string name { get; set; }
    public string displayName { get; set; }
    public string description { get; set; }
    public long minValue { get; set; }
    public long maxValue { get; set; }
  }
}
