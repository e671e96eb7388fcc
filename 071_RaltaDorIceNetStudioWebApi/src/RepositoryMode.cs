using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Operating mode of the repository.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum RepositoryMode
  {
    /// <summary>
    /// Sent as its name, Design or Runtime.
    /// </summary>
    Design = 0,
    Runtime = 1
  }
}
