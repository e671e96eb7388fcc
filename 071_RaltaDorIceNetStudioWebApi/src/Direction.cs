using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Side of a relationship.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum Direction
  {
    /// <summary>
    /// Names the From or To end of a relationship.
    /// </summary>
    From = 0,
    To = 1
  }
}
