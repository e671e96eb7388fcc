using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Direction in which a relationship is traversed.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum RelDirection
  {
    /// <summary>
    /// Forward runs from the From end toward the To end.
    /// </summary>
    Forward = 0,
    Reverse = 1
  }
}
