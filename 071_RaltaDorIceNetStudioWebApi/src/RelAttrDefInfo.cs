/*
 * Describes one attribute definition of a relationship type, with the same members as AttrDefInfo
 * except that relTypeId takes the place of objTypeId.
 */
namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Class holding information about a relationship attribute definition.
  /// </summary>
  public class RelAttrDefInfo
  {
    public string id { get; set; }
    public string name { get; set; }
    public string displayName { get; set; }
    public string description { get; set; }
    public AttrStorageType storageType { get; set; }
    public string relTypeId { get; set; }
    public string attrTypeId { get; set; }
    public string attrTypeName { get; set; }
    public string attrTypeDisplayName { get; set; }
    public string attrTypeUom { get; set; }
    /// <summary>
    /// Range specification of the attribute type, passed as an unparsed string.
    /// </summary>
    public string attrTypeRangeSpec { get; set; }
    /// <summary>
    /// Serialized by name, for example Integer.
    /// </summary>
    public AttrValueType attrTypeValueType { get; set; }
  }
}
