/*
 * Carries the state needed to build join SQL: the repository, the join specification, a subquery
 * flag, a table alias, the subquery parameters and the aliases. The constructor replaces null
 * parameters or aliases with empty collections. It then builds an inner context from the
 * specification's join specification and hands it those same collections. The class id and the
 * macros are both read from that inner context.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.CoreImpl.Sdk
{

    internal class JoinSqlContext : SqlContextBase
    {

        internal IDatabaseRepository db;
        internal JoinQuerySpecification specification;
        internal bool inSubquery;
        internal string alias;
        internal Dictionary<string, string> subqueryParameters;
        internal List<JoinAlias> joinaliases;
        internal JoinInnerSqlContext innerContext;

        internal JoinSqlContext(IDatabaseRepository database, JoinQuerySpecification spec, bool subquery, string tableAlias, Dictionary<string, string> parameters, List<JoinAlias> aliases)
        {
            db = database;
            specification = spec;
            inSubquery = subquery;
            alias = tableAlias;
            subqueryParameters = parameters != null ? parameters : new Dictionary<string, string>();
            joinaliases = aliases != null ? aliases : new List<JoinAlias>();
            // The normalized collections are passed here instead of the raw arguments, so both
            // contexts share the same non-null instances.
            innerContext = new JoinInnerSqlContext(database, spec.GetJoinSpecification(), subquery, tableAlias, subqueryParameters, joinaliases);
        }

        public string GetClassId()
        {
            return innerContext.GetClassId();
        }

        public JoinSqlMacro Macros
        {
            get
            {
                return innerContext.Macros;
            }
        }
    }

}
