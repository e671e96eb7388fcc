/*
 * Groups one find constraint with the node and field it belongs to, its joins, a start and end
 * index, and a Handled flag.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database.Query;
namespace RaltaDor.IceNet.CoreImpl.Base.Database.Query.Sql;

internal class FindSqlConstraintInfo {
    public FindSqlNode Node;
    public List<FindSqlJoin> Joins = new List<FindSqlJoin>();
    public FindConstraint Constraint;
    public FindField Field;
    public int StartIndex;
    public int EndIndex;
    public bool Handled;
}
