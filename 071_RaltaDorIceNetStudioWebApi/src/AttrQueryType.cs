using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Query operator applied to an attribute value.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum AttrQueryType
  {
    /// <summary>
    /// Between takes two attribute values, while the other operators take one.
    /// </summary>
    None = 0,
    Equal = 1,
    Like = 2,
    Between = 3,
    Less = 4,
    LessEqual = 5,
    Greater = 6,
    GreaterEqual = 7
  }
}
