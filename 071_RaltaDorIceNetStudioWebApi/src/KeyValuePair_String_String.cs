namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding a key and its value, both given as strings.
  /// </summary>
  public class KeyValuePair_String_String
  {
    /// <summary>
    /// A named class is used so that the JSON gives plain key and value fields.
    /// </summary>
    public string key { get; set; }
    public string value { get; set; }
  }
}
