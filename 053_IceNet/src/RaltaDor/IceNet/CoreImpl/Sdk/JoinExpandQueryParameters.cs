/*
 * Lets expand query parameters stand in for join query parameters. Dump and SetParameterValues
 * each build a fresh set of join parameters and forward the call to it, together with the join
 * specification taken from the expand specification. BuildJoinQueryParameters copies the anchor,
 * the user and authorization settings, the paging limits, the constraint values and the subquery
 * parameters into a new object on every call. That object has its own lists and map, so nothing
 * built earlier is reused.
 */
using System.Data;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Sdk;
using RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Sdk
{

    internal class JoinExpandQueryParameters : ExpandQueryParameters, IQueryParametersImpl, IQueryParameters
    {
        public void Dump(StringBuilder sql, IQuerySpecification specification, int index)
        {
            // The parameters are rebuilt on every call, and the cast throws unless the
            // specification is an ExpandQuerySpecification.
            BuildJoinQueryParameters().Dump(sql, ((ExpandQuerySpecification)specification).GetJoinQuerySpecification(), index);
        }

        public void SetParameterValues(IDatabaseRepository db, IDbCommand command, ICommandFactory commandFactory, IQuerySpecificationImpl specification, string prefix, QueryParameterMap macros)
        {
            BuildJoinQueryParameters().SetParameterValues(db, command, commandFactory, ((ExpandQuerySpecification)specification).GetJoinQuerySpecification(), prefix, macros);
        }

        internal JoinQueryParametersImpl BuildJoinQueryParameters()
        {
            JoinQueryParametersImpl joinQueryParameters = new JoinQueryParametersImpl();
            // Exactly one anchor entry is added, so index 0 on the next lines always refers to it.
            joinQueryParameters.AnchorParameters.Add(new JoinAnchorParameters());
            joinQueryParameters.AnchorParameters[0].ObjectId = this.AnchorObjectId;
            joinQueryParameters.AnchorParameters[0].ObjectSetIds.AddRange(this.AnchorObjectSetIds);
            joinQueryParameters.UserName = this.UserName;
            joinQueryParameters.MinAuthLevel = this.MinAuthLevel;
            joinQueryParameters.SkipAuthCheck = this.SkipAuthCheck;
            joinQueryParameters.MaxResults = this.MaxResults;
            joinQueryParameters.PagingOffset = this.PagingOffset;
            // Each expand constraint becomes a join constraint with the same name and value, in
            // the same order.
            foreach (ExpandConstraintValue constraintValue in this.ConstraintValues)
            {
                JoinConstraintValue joinConstraintValue = new JoinConstraintValue();
                joinConstraintValue.Name = constraintValue.Name;
                joinConstraintValue.Value = constraintValue.Value;
                joinQueryParameters.ConstraintValues.Add(joinConstraintValue);
            }

            // Entries are assigned through the indexer, so a key that is already present is
            // overwritten rather than causing an exception.
            foreach (string key in this.SubqueryParameters.Keys)
            {
                joinQueryParameters.SubqueryParameters[key] = this.SubqueryParameters[key];
            }

            return joinQueryParameters;
        }
    }

}
