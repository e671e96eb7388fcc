namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding the set of attribute values that make up one row of a table attribute.
  /// </summary>
  public class TableAttrValueRowInfo
  {
    /// <summary>
    /// One row holds one value for each column attribute of a table attribute.
    /// </summary>
    public AttrValueInfo[] attrValues { get; set; }
  }
}
