using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Output format of a generated documentation.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum DocumentionFormat
  {
    /// <summary>
    /// The member name is spelled DocumentionFormat and is used as it stands.
    /// </summary>
    Html = 0,
    XslFo = 1
  }
}
