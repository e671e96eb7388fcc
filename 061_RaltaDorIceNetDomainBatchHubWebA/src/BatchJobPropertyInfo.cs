using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RaltaDor.IceNet.Domain.BatchHub.Engine;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Represents job properties to be consumed by the REST application.
    /// </summary>
    public class BatchJobPropertyInfo
    {
        /// <summary>
        /// The internal name of the property.
        /// </summary>
        [Required]
        public string name { get; set; }

        /// <summary>
        /// The human-readable name of the property.
        /// </summary>
        [Required]
        public string displayName { get; set; }

        /// <summary>
        /// Specifies the type of the property.
        /// </summary>
        [Required]
        public AttrValueType valueType { get; set; }

        /// <summary>
        /// This is the value of the property. The string has to been interpreted depending on
        /// the type specified in valueType.
        /// </summary>
        public string value { get; set; }

        /// <summary>
        /// Indicates if the property has a valid value assigned.
        /// </summary>
        [Required]
        public bool isValueAssigned { get; set; }
    }
}
