using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Type of a party.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum PartyType
  {
    /// <summary>
    /// Clients see the names User, Group and Role.
    /// </summary>
    User = 0,
    Group = 1,
    Role = 2
  }
}
