using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// Values are positional and line up with the query fields by index, so cell n belongs to field
    /// n.
    /// </summary>
    public class BatchJobQueryResultRowInfo
    {
        /// <summary>
        /// The array of values shall exactly match the fields of the QueryResult. Each element
        /// identifies one cell value in the table.
        /// </summary>
        public List<string> Values { get; set; }
    }
}
