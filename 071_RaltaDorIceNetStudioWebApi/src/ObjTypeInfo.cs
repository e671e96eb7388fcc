namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about an object type.
  /// </summary>
  public class ObjTypeInfo
  {
    public string id { get; set; }
    public string name { get; set; }
    public string displayName { get; set; }
    public string description { get; set; }
    public bool isAbstract { get; set; }
    public bool isBulk { get; set; }
    public string packageId { get; set; }
  }
}
