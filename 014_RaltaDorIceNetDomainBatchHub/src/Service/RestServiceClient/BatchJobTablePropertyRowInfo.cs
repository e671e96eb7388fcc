using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// A single Row of the property table.
    /// </summary>
    public class BatchJobTablePropertyRowInfo
    {
        /// <summary>
        /// A list of all defined properties that are returned in this row of the table.
        /// </summary>
        public List<BatchJobPropertyInfo> Values { get; set; }
    }
}
