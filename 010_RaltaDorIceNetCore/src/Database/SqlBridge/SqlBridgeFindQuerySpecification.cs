using RaltaDor.IceNet.Core.Database.Query;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Database.SqlBridge {
    /// <summary>
    /// Class for specifying find queries on a SQL bridge data store.
    /// They are formulated in a user-friendly way, similar to the query specification language
    /// of the IceNet API for general IceNet repositories.
    /// It is, however, not suitable for expressing general relationship-centric queries,
    /// as e.g. the IceNet API query specification language would allow.
    /// 
    /// It is also not to be confused with the proprietary command language of the SQL gateway
    /// component of SQL bridge: Instead, it is the lingua franca between SQL bridge and client
    /// components such as IceNet TE, IceNet WebClient, or IceNet.NET API applications.
    /// So, an IceNet component executes queries by passing find query specifications to SQL bridge,
    /// which in turn accepts them by passing them to the database using the proprietary interface
    /// as documented by the SQL gateway component.
    /// 
    /// The specification of such a query comprises a set of constraints which correspond to search
    /// terms in a find query represented using IceNet API specification, and output fields which
    /// correspond to the selected (or unselected) fields and sorting options.
    /// </summary>
    public abstract class SqlBridgeFindQuerySpecification : IQuerySpecificationImpl {

        /// <summary>
        /// Identifier of this specification. Nothing in this class checks that it is unique or
        /// non-null.
        /// </summary>
        public string Name;

        /// <summary>
        /// The name of the object type to search on.
        /// </summary>
        public string ObjTypeName;
        
        /// <summary>
        /// Flags shaping the query's result. Compile implementations read them; a count query
        /// yields a count, while a paged query uses PagingOffset and MaxResults from the
        /// parameters.
        /// </summary>
        public bool IsPaged;
        public bool IsCount;
        public bool IsDistinct;

        /// <summary>
        /// Filled in place by callers. The list starts empty, so an unconstrained specification has
        /// zero constraints rather than a null list.
        /// </summary>
        public List<SqlBridgeFindConstraint> Constraints = new List<SqlBridgeFindConstraint>();

        /// <summary>
        /// Output fields and their sort settings. The list is never null by default, but it may be
        /// empty.
        /// </summary>
        public List<SqlBridgeFindField> Fields = new List<SqlBridgeFindField>();

        /// <summary>
        /// Each concrete bridge specification translates itself against the given repository.
        /// Parameter values arrive separately, through GetParameters, so one compiled query can be
        /// run with different values.
        /// </summary>
        public abstract Query.ICompiledQuery Compile(IDatabaseRepository pRepository);
        public abstract Query.IQueryParameters GetParameters();
    }
}
