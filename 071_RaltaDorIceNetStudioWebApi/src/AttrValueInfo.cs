namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Class holding the name of an attribute and the value of the attribute. The value is stored
  /// in a string.
  /// </summary>
  public class AttrValueInfo
  {
    /// <summary>
    /// The value is always a string, whatever attrValueType says.
    /// </summary>
    public string attrDefId { get; set; }
    public string attrTypeId { get; set; }
    public AttrValueType attrValueType { get; set; }
    /// <summary>
    /// Tells an unassigned attribute apart from one that holds an empty string.
    /// </summary>
    public bool isValueAssigned { get; set; }
    public string value { get; set; }
  }
}
