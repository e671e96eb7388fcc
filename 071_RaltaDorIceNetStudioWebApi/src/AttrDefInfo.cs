/*
 * Describes one attribute definition owned by an object type, with its attribute type's id, names,
 * unit, range and value type carried alongside.
 */
namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Class holding information about an attribute definition.
  /// </summary>
  public class AttrDefInfo
  {
    public string id { get; set; }
    public string name { get; set; }
    public string displayName { get; set; }
    public string description { get; set; }
    /// <summary>
    /// Standard, Bulk or Table; serialized by name.
    /// </summary>
    public AttrStorageType storageType { get; set; }
    public string objTypeId { get; set; }
    public string attrTypeId { get; set; }
    public string attrTypeName { get; set; }
    public string attrTypeDisplayName { get; set; }
    public string attrTypeUom { get; set; }
    public string attrTypeRangeSpec { get; set; }
    public AttrValueType attrTypeValueType { get; set; }
  }
}
