using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Mode used for data synchronization.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum SyncMode
  {
    /// <summary>
    /// Sent as its name, so renaming a member breaks clients.
    /// </summary>
    AddNothing = 0,
    Complete = 1,
    AddToComplete = 2,
    Complex = 3
  }
}
