using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Type of a file vault.
  /// </summary>
  [JsonConverter(typeof(StringEnumConverter))]
  public enum VaultType
  {
    /// <summary>
    /// Clients receive the names, so renaming a member breaks them.
    /// </summary>
    DatabaseVault = 0,
    FileVault = 1,
    CryptoVault = 2
  }
}
