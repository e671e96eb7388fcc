using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Represents one row of a job's table property.
    /// </summary>
    public class BatchJobTablePropertyRowInfo
    {
        /// <summary>
        /// The values of each field representing a property.
        /// </summary>
        [Required]
        public BatchJobPropertyInfo[] values { get; set; }
    }
}
