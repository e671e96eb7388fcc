using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Type of the item an annotation is attached to.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum AnnotationTargetType
  {
    /// <summary>
    /// The numbers match DocumentableItemType, but on the wire the names are sent.
    /// </summary>
    Package = 0,
    AttrType = 1,
    ObjType = 2,
    RelType = 3,
    ObjAttrDef = 4,
    RelAttrDef = 5
  }
}
