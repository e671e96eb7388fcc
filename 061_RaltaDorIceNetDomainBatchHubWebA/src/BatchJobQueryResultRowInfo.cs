using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Represents one row of a resulting batch job query.
    /// </summary>
    public class BatchJobQueryResultRowInfo
    {
        /// <summary>
        /// The values of each field requested by the query. The number of strings and their order
        /// must be identical to BatchJobQueryResultInfo.fields. Since the number of columns is known
        /// in advance, this member is a normal array of fixed size.
        /// </summary>
        [Required]
        public string[] values { get; set; }
    }
}
