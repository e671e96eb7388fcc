using Newtonsoft.Json;

namespace RaltaDor.IceNet.Web.Rest
{
    /// <summary />
    public class ServiceResult
    {
        /// <summary />
        [JsonProperty(PropertyName = "success")]
        public bool Success = true;

        /// <summary />
        [JsonProperty(PropertyName = "errorCategory")]
        public ServiceErrorCategory ErrorCategory;


        /// <summary />
        [JsonProperty(PropertyName = "platformErrorCode")]
        public int PlatformErrorCode = -1;

        /// <summary />
        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage;

        /// <summary />
        [JsonProperty(PropertyName = "developerDetails")]
        public string DeveloperDetails;

        /// <summary />
        [JsonProperty(PropertyName = "platformErrorValues")]
        public string[] PlatformErrorValues;
    }
}
