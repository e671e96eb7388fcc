using Newtonsoft.Json;

namespace RaltaDor.IceNet.Web.Rest
{
    /// <summary />
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum ServiceErrorCategory
    {
        /// <summary />
        None,
        /// <summary />
        NotAuthenticated,
        /// <summary />
        NotAuthorized,
        /// <summary />
        Other
    }
}
