using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Selection of parties by their role.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum PartyRole
  {
    /// <summary>
    /// All chooses every party, while Super and Sub select by hierarchy position.
    /// </summary>
    All = 0,
    Users = 1,
    Roles = 2,
    Groups = 3,
    Super = 4,
    Sub = 5
  }
}
