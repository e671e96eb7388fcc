/*
 * Query result carrying only the integer count of a find.
 */
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Core.Database.SqlBridge;

public class SqlBridgeFindCountQueryResult : IQueryResult
{
  public int Count;
}
