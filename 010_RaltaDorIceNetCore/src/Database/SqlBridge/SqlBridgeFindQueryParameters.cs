using System;

namespace RaltaDor.IceNet.Core.Database.SqlBridge {

    /// <summary>
    /// Parameterization of the execution of a find query on a SQL bridge data store.
    /// </summary>
    public class SqlBridgeFindQueryParameters : Query.IQueryParameters {

        /// <summary>
        /// For list queries (that have been configured to be paged):
        /// Index of the first result to be returned.
        /// </summary>
        public int PagingOffset;

        /// <summary>
        /// Maximum number of results to be returned.
        /// </summary>
        public int MaxResults;

        /// <summary>
        /// The constraint values to be used for parameterizing the query specification.
        /// </summary>
        public System.Collections.Generic.List<SqlBridgeFindConstraintValue> ConstraintValues = new System.Collections.Generic.List<SqlBridgeFindConstraintValue>();
    }
}
