using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Value type of an attribute.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum AttrValueType
  {
    /// <summary>
    /// Tells how the string in AttrValueInfo.value should be read.
    /// </summary>
    String = 0,
    Enum = 1,
    Bool = 2,
    Integer = 3,
    Real = 4,
    DateTime = 5
  }
}
