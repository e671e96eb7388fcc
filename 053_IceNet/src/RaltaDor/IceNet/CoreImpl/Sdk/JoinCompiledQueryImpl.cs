/*
 * Adapts an expand query so that a wrapped join query runs it. Execute turns the incoming expand
 * parameters into join parameters, runs the wrapped compiled query with them, and converts a join
 * count result into an expand count result. Any other result is returned unchanged. GetParameters
 * reads from the stored expand specification, not from the wrapped query.
 */
using System.Data;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Sdk
{

    internal class JoinCompiledQueryImpl : ICompiledQueryImpl, ICompiledQuery
    {
        internal static readonly ILogger logger = qwqhmi.semqkr("ic.db.qy");

        private ExpandQuerySpecification specification;
        private ICompiledQueryImpl compiledQueryImpl;

        public JoinCompiledQueryImpl(ExpandQuerySpecification spec, ICompiledQueryImpl impl)
        { specification = spec; compiledQueryImpl = impl; }

        public IQueryResult Execute(IDatabaseRepository db, IDbConnection connection, ICommandFactory commandFactory, IQueryParameters parameters)
        {
            // The cast throws InvalidCastException unless the caller passes
            // JoinExpandQueryParameters.
            JoinQueryParameters joinParameters = ((JoinExpandQueryParameters)parameters).BuildJoinQueryParameters();
            IQueryResult result = compiledQueryImpl.Execute(db, connection, commandFactory, joinParameters);
            // Only the count is carried over into the new ExpandCountQueryResult.
            if (result is JoinCountQueryResult)
            {
                int count = (result as JoinCountQueryResult).Count;
                result = new ExpandCountQueryResult();
                (result as ExpandCountQueryResult).Count = count;
            }

            return result;
        }

        public IQueryParameters GetParameters()
        {
            return specification.GetParameters();
        }
    }

}
