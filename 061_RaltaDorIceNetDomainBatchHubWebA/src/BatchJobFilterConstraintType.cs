using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Determines how the interface user has to specify constraints, for instance,
    /// while defining a query in the front-end, e.g., the values of a job property should be
    /// between 10 and 50.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BatchJobFilterConstraintType
    {
        /// <summary>
        /// Sent and received as member names in JSON, so renaming one breaks clients. Equal is 0,
        /// so it is the default when a request leaves the type out.
        /// </summary>
        Equal        = 0,
        NotEqual     = 1,
        Like         = 2,
        Between      = 3,
        Less         = 4,
        LessEqual    = 5,
        Greater      = 6,
        GreaterEqual = 7
    }
}
