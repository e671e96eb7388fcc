using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Specifies different types of vaults that are relevant for an end-user application.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum VaultType
    {
        /// <summary>
        /// Serialized as names in JSON. DatabaseVault is 0 and is the default value.
        /// </summary>
        DatabaseVault      = 0,
        FileVault          = 1,
        CryptoVault        = 2
    }
}
