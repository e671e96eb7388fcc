using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Specifies the order of the sorted columns for a job query.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SortOrder
    {
        /// <summary>
        /// JSON carries the name. Ascending is 0 and is used when a request omits it.
        /// </summary>
        Ascending = 0,
        Descending = 1
    }
}
