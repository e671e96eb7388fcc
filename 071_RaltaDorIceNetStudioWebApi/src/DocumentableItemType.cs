using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Type of an item that can be documented.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum DocumentableItemType
  {
    /// <summary>
    /// Kept in the same order as AnnotationTargetType.
    /// </summary>
    Package = 0,
    AttrType = 1,
    ObjType = 2,
    RelType = 3,
    ObjAttrDef = 4,
    RelAttrDef = 5
  }
}
