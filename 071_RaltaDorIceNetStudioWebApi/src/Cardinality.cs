using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Cardinality of a relationship end.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum Cardinality
  {
    /// <summary>
    /// Names starting with C spell out bounds, so C0_n means zero to many.
    /// </summary>
    Aggregation = 0,
    C1 = 1,
    C0_1 = 2,
    C0_n = 3,
    C1_n = 4
  }
}
