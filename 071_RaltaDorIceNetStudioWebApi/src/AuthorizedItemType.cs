using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Type of an item authorizations can be granted for.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum AuthorizedItemType
  {
    /// <summary>
    /// The numeric values are stable, but JSON carries only the names.
    /// </summary>
    Object = 0,
    Folder = 1,
    Package = 2,
    Party = 3,
    Policy = 4,
    Profile = 5
  }
}
