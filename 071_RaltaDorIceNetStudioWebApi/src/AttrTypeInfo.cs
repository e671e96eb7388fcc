namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about an attribute type.
  /// </summary>
  public class AttrTypeInfo
  {
    public string id { get; set; }
    public string name { get; set; }
    public string displayName { get; set; }
    public string description { get; set; }
    public string packageId { get; set; }
    public AttrValueType valueType { get; set; }
    public string uom { get; set; }
    public string rangeSpec { get; set; }
  }
}
