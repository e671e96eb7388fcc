using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Storage type of an attribute.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum AttrStorageType
  {
    /// <summary>
    /// Table storage pairs with TableAttrValueRowInfo.
    /// </summary>
    Standard = 0,
    Bulk = 1,
    Table = 2
  }
}
