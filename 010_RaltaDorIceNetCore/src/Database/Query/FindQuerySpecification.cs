using System.Collections.Generic;

using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Core.Database.Query {

    /// <summary>
    /// Class for a step when a find constraint follows a relationship.
    /// </summary>
    public class FindAddStep {

        /// <summary>
        /// The name of the relationship type to be followed.
        /// </summary>
        public string RelTypeName;

        /// <summary>
        /// The direction of the relationship type relevant in the step.
        /// </summary>
        public RelDirection RelDirection;
    }

    /// <summary>
    /// Class for constraints in objects expressions in a find query specification.
    /// </summary>
    public class FindConstraint {
        /// <summary>
        /// The name of the parameter to be matched in the step's evaluating object,
        /// or null if none has been specified.
        /// </summary>
        public string Name;

        /// <summary>
        /// Relationship hops from the evaluating object before the constraint applies. This stays
        /// null unless set.
        /// </summary>
        public List<FindAddStep> AddSteps;

        public FindItemType ItemType;

        public FindFieldType FieldType;

        /// <summary>
        /// If FieldType is Attr, the name of the attribute declaring type or null if not applicable.
        /// </summary>
        public string AttrDefDeclTypeName;

        /// <summary>
        /// If FieldType is Attr, the name of the attribute definition or null if not applicable.
        /// </summary>
        public string AttrDefName;

        /// <summary>
        /// If FindField is Qualification:
        /// The object type name and qualification names for the checked objects in resulting objects.
        /// Used for constraints, that are handled in memory - in particular, by access to interfaces
        /// like IObject.QualificationTest.
        /// </summary>
        public string[] Qualifications;

        /// <summary>
        /// Selects which Parameter*, Subquery and Qualifications members apply.
        /// </summary>
        public FindConstraintType ConstraintType;

        /// <summary>
        /// If ConstraintType is Value:
        /// - If ValueIsMultivalued: For array values: The value names, or null if none has been specified for the constraint value.
        /// - Otherwise: The value name, or null if none has been specified for the constraint value.
        /// If ItemType is Param: The parameter value name.
        /// If ConstraintType is Exists or DoesNotExist:
        ///     The subquery parameter name for a specification or null if none has been specified.
        /// </summary>
        public string Parameter0Name;

        /// <summary>
        /// If ConstraintType is Like: The value name for the string to search in, or null if none has been specified for the constraint value.
        /// If ConstraintType is Null (for ItemType Param):
        /// true for an is null constraint; false for an is not null constraint.
        /// </summary>
        public string Parameter1Name;
        
        /// <summary>
        /// If ConstraintType is Exists or DoesNotExist: The subquery criterion.
        /// </summary>
        public IQuerySpecification Subquery;

        /// <summary>
        /// If ConstraintType is Exists or DoesNotExist:
        /// true if and only if for each instance of the reachable object of the step's parameter fulfilling the subquery restriction,
        /// the field of the evaluating object of the step has the same value as the single returned field of the reachable object.
        /// </summary>
        public bool MatchFirstSubqueryField;
    }

    /// <summary>
    /// Named value bound to a find constraint parameter. Name and Value are null after the
    /// parameterless constructor.
    /// </summary>
    public class FindConstraintValue {

        public string Name;
        public object Value;

        public FindConstraintValue() { }
        public FindConstraintValue(string name, object value) {
            Name = name; Value = value;
        }
    }

    /// <summary>
    /// Same lookup rules as the expand collection: a linear scan by name, where the last duplicate
    /// wins.
    /// </summary>
    public class FindConstraintValueCollection : List<FindConstraintValue> {

        /// <summary>
        /// Null for both a missing name and a stored null value. Matching uses ordinal string
        /// equality.
        /// </summary>
        public object this[string name] {
            get {
                object value = null;
                foreach (FindConstraintValue cv in this)
                    if (cv.Name == name) value = cv.Value;
                return value;
            }
            // Updates the last entry with this name in place, or appends a new one. Example:
            // [x=1]; this["y"]=2 gives [x=1, y=2].
            set {
                FindConstraintValue cv = null;
                foreach (FindConstraintValue cv0 in this)
                    if (cv0.Name == name) cv = cv0;
                if (cv == null) { Add(new FindConstraintValue(name, value)); }
                else cv.Value = value;
            }
        }
    }

    /// <summary>
    /// The result of executing a find count query.
    /// </summary>
    public class FindCountQueryResult : IQueryResult {

        /// <summary>
        /// The number of results of the find count query.
        /// </summary>
        public int Count;
    }

    /// <summary>
    /// Class for an expression field in a find query specification.
    /// </summary>
    public class FindField {

        /// <summary>
        /// The name of the field - for access from the query results.
        /// </summary>
        public string Name;

        /// <summary>
        /// This stays null unless set; steps lead from the found object to the object the field is
        /// read from.
        /// </summary>
        public List<FindAddStep> AddSteps;

        public FindItemType ItemType;

        public FindFieldType FieldType;

        /// <summary>
        /// If FieldType is Attr, the name of the attribute declaring type or null if not applicable.
        /// </summary>
        public string AttrDefDeclTypeName;

        /// <summary>
        /// If FieldType is Attr, the name of the attribute definition or null if not applicable.
        /// </summary>
        public string AttrDefName;

        /// <summary>
        /// If FindField is Qualification:
        /// The object type name and qualification names for the checked objects in resulting objects.
        /// Used for fields, that are handled in memory - in particular, by access to interfaces
        /// like IObject.QualificationTest.
        /// </summary>
        public string[] Qualifications;

        /// <summary>
        /// For sorting and grouping:
        /// The relative priority of the field, or -1 if priority is not relevant.
        /// </summary>
        public int SortPriority = -1;

        /// <summary>
        /// For grouping:
        /// The relative priority of the field for grouping, or -1 if grouping is not relevant.
        /// </summary>
        public int GroupPriority = -1;

        /// <summary>
        /// Used only together with a SortPriority other than -1.
        /// </summary>
        public SortOrder SortOrder;

        /// <summary>
        /// For grouping: The function for the grouping or AggregationType.None for no grouping.
        /// </summary>
        public Aggregation Aggregation;
    }

    /// <summary>
    /// Parameterization of the execution of a find query.
    /// </summary>
    public abstract class FindQueryParameters : IQueryParameters {

        /// <summary>
        /// If the FIND range is OBJTYPE: The id of the object type to limit the search to,
        /// or null if the value has not been specified.
        /// 
        /// If the FIND range is FOLDER: The id of the folder to limit the search to,
        /// or null if the value has not been specified.
        /// </summary>
        public string ObjTypeId;
        /// <summary>
        /// Folder limit used by folder-ranged finds. Null leaves it unspecified, as with ObjTypeId.
        /// </summary>
        public string FolderId;

        /// <summary>
        /// Maximum folder levels to search for objects in non-recursively browsed folders.
        /// </summary>
        public int MaxFolderLevel;

        /// <summary>
        /// The name of the user whose authorization is to be checked, or null for the current user.
        /// </summary>
        public string UserName;

        /// <summary>
        /// The minimum authorization level that the user is required to have.
        /// </summary>
        public int MinAuthLevel;
        
        /// <summary>
        /// If true, authorization checks for this query are omitted. To not be used.
        /// </summary>
        public bool SkipAuthCheck;
        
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
        public FindConstraintValueCollection ConstraintValues = new FindConstraintValueCollection();

        /// <summary>
        /// For subqueries of the query specification (if any): parameterization of the subquery.
        /// </summary>
        public IDictionary<string, IQueryParameters> SubqueryParameters = new Dictionary<string, IQueryParameters>();
    }

    /// <summary>
    /// Class for specifying find queries to be used with repository remote or local
    /// distribution proxies, database systems or repositories.
    /// </summary>
    public abstract class FindQuerySpecification : IQuerySpecificationImpl {

        /// <summary>
        /// A unique entry in this query specification's collection of query specifications.
        /// </summary>
        public string Name;

        /// <summary>
        /// Specifies whether and how a find query is to be evaluated recursively with respect to folders.
        /// </summary>
        public FindRange Range;

        /// <summary>
        /// true if and only if authorization checking is to be performed as part of
        /// the find constraint evaluation.
        /// </summary>
        public bool CheckAuthorization;

        /// <summary>
        /// Specifies the target for the check of the authorization of objects found by the query.
        /// </summary>
        public AuthorizedItemType AuthorizationTarget = AuthorizedItemType.Folder;

        /// <summary>
        /// Object type name for the default object type which is used as the starting
        /// point for query expressions, information to be returned or sorted.
        /// </summary>
        public string ObjTypeName;

        /// <summary>
        /// If ObjTypeName is specified, true if and only if the default object type to be
        /// used in queries requires an exact match instead of an instance-of match.
        /// </summary>
        public bool IsExactType;

        /// <summary>
        /// Specifies for the check of the qualifications of found objects in which manner information about the qualification of the user is held.
        /// </summary>
        public AuthorizedItemType QualificationTarget = AuthorizedItemType.Folder;

        /// <summary>
        /// An empty list disables the qualification check on found objects.
        /// </summary>
        public List<string> CheckQualifications = new List<string>();

        /// <summary>
        /// Constraints on found objects. An empty list means every object in the range qualifies,
        /// subject to authorization.
        /// </summary>
        public List<FindConstraint> Constraints = new List<FindConstraint>();

        /// <summary>
        /// With IsCount, the result is a FindCountQueryResult; with IsPaged, PagingOffset and
        /// MaxResults apply.
        /// </summary>
        public bool IsPaged;
        public bool IsCount;
        public bool IsDistinct;

        /// <summary>
        /// Typed parameters referenced by name from SqlConstraints.
        /// </summary>
        public List<FindSqlParameter> SqlParameters = new List<FindSqlParameter>();

        /// <summary>
        /// SQL text added to the where clause as is. Bind values through SqlParameters rather than
        /// by splicing strings.
        /// </summary>
        public List<FindSqlConstraint> SqlConstraints = new List<FindSqlConstraint>();

        /// <summary>
        /// Returned fields, each with optional sort and group priorities (-1 when unused).
        /// </summary>
        public List<FindField> Fields = new List<FindField>();

        /// <summary>
        /// Compiled once, then executed with separate FindQueryParameters carrying constraint
        /// values and paging.
        /// </summary>
        public abstract ICompiledQuery Compile(IDatabaseRepository pRepository);
        public abstract IQueryParameters GetParameters();
    }

    /// <summary>
    /// Class for a find constraint where the query operates using a SQL database as underlying implementation.
    /// </summary>
    public class FindSqlConstraint {

        /// <summary>
        /// SQL expression to be added to the terms of the where clause
        /// of the database query underlying the find query.
        /// </summary>
        public string SqlExpression;
    }

    /// <summary>
    /// Class for a SQL parameter, where the query operates using a SQL database as underlying implementation.
    /// </summary>
    public class FindSqlParameter {

        /// <summary>
        /// Name to be used by single SQL constraints referring to the SQL parameter.
        /// </summary>
        public string Name;

        /// <summary>
        /// Type used to bind this parameter's value.
        /// </summary>
        public AttrValueType ValueType;
    }
}
