using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects.Queries
{
  /// <summary>
  /// Query Result data structure for the "GetResultIdByCorrelation" query.
  /// </summary>
  public class GetResultIdByCorrelationQueryResult
  {
    /// <summary>
    /// Holds the id of one JobResult.
    /// </summary>
    public string JobResultId;
  }

}
