using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// Outcome of one web service call. The property names are lower camel case, unlike the other
    /// records here, so they map to the wire names as written; renaming them would change the
    /// serialized field names. When success is false, errorCategory, errorMessage and the platform
    /// error fields describe the failure, and platformErrorValues may be empty.
    /// </summary>
    public class ServiceResult
    {
        /// <summary>
        /// Indicates whether the web service call was successful.
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// The error category of the error that occurred, or Unknown if no error occurred.
        /// </summary>
        public ServiceErrorCategory errorCategory { get; set; }

        /// <summary>
        /// Describes the error that occurred that will be thrown. This is the detailed version of the ErrorMessage
        /// that is embedded in the exception message of the thrown exception. Returns null if no error occurred.
        /// </summary>
        public string errorMessage { get; set; }

        /// <summary>
        /// Describes additional details about the error that are relevant to the application developer, for informational only and
        /// not to be shown to an end user.
        /// </summary>
        public string developerDetails { get; set; }

        /// <summary>
        /// The error code of the platform error that occurred or 0 if the error is not a platform error.
        /// </summary>
        public int platformErrorCode { get; set; }

        /// <summary>
        /// The error values of the platform error that occurred or an empty array if the error is not a platform error.
        /// The error values are output values that the platform outputs as its error context.
        /// The number of values and their meanings depends on the platform error code.
        /// </summary>
        public List<string> platformErrorValues { get; set; }
    }
}
