using System.Collections.Generic;

using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Core.Database.Query {

    /// <summary>
    /// Class for a step when an expand constraint follows a relationship.
    /// </summary>
    public class ExpandAddStep {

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
    /// Class for constraints in objects expressions in an expand query specification.
    /// </summary>
    public class ExpandConstraint {
        /// <summary>
        /// The name of the parameter to be matched in the step's evaluating object,
        /// or null if none has been specified.
        /// </summary>
        public string Name;

        /// <summary>
        /// Relationship hops taken from the step's evaluating object before the constraint applies.
        /// No list is allocated here, so this stays null unless set.
        /// </summary>
        public List<ExpandAddStep> AddSteps;

        public ExpandItemType ItemType;

        public ExpandFieldType FieldType;

        /// <summary>
        /// If FieldType is Attr, the name of the attribute declaring type or null if not applicable.
        /// </summary>
        public string AttrDefDeclTypeName;

        /// <summary>
        /// If FieldType is Attr, the name of the attribute definition or null if not applicable.
        /// </summary>
        public string AttrDefName;

        /// <summary>
        /// Selects which of the Parameter0Name, Parameter1Name, Subquery and
        /// MatchFirstSubqueryField members are meaningful.
        /// </summary>
        public ExpandConstraintType ConstraintType;

        /// <summary>
        /// If ItemType is Param (also for ConstraintType Null): The parameter value name.
        /// If ConstraintType is Exists or DoesNotExist:
        ///     The subquery parameter name for a specification or null if none has been specified.
        /// </summary>
        public string Parameter0Name;

        /// <summary>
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
    /// One named value bound to a constraint parameter at execution time. The parameterless
    /// constructor leaves Name and Value null.
    /// </summary>
    public class ExpandConstraintValue {

        public string Name;
        public object Value;

        public ExpandConstraintValue() { }
        public ExpandConstraintValue(string name, object value) {
            Name = name; Value = value;
        }
    }

    /// <summary>
    /// List keyed by name through a linear scan, so each lookup or assignment costs O(n). Entries
    /// added with List.Add may share a name; the indexer then always acts on the last one.
    /// </summary>
    public class ExpandConstraintValueCollection : List<ExpandConstraintValue> {

        /// <summary>
        /// Returns the value of the last entry whose Name matches, using ordinal string equality.
        /// It returns null when no entry matches, which cannot be told apart from an entry whose
        /// stored value is null.
        /// </summary>
        public object this[string name] {
            get {
                object value = null;
                foreach (ExpandConstraintValue cv in this)
                    if (cv.Name == name) value = cv.Value;
                return value;
            }
            // Overwrites the last matching entry, or appends a new one when none exists. Earlier
            // duplicates are left unchanged. Example: entries [a=1, a=2]; setting this["a"]=5
            // gives [a=1, a=5], and the getter returns 5.
            set {
                ExpandConstraintValue cv = null;
                foreach (ExpandConstraintValue cv0 in this)
                    if (cv0.Name == name) cv = cv0;
                if (cv == null) { Add(new ExpandConstraintValue(name, value)); }
                else cv.Value = value;
            }
        }
    }

    /// <summary>
    /// The result of executing an expand count query.
    /// </summary>
    public class ExpandCountQueryResult : IQueryResult {

        /// <summary>
        /// The number of results of the expand count query.
        /// </summary>
        public int Count;
    }

    /// <summary>
    /// Class for an expression field in an expand query specification.
    /// </summary>
    public class ExpandField {

        /// <summary>
        /// The name of the field - for access from the query results.
        /// </summary>
        public string Name;

        /// <summary>
        /// Index into the specification's Steps that the field is evaluated on. AddSteps then
        /// continue from that step.
        /// </summary>
        public int StepRefIndex;
        /// <summary>
        /// Null unless set, like the constraint's AddSteps.
        /// </summary>
        public List<ExpandAddStep> AddSteps;

        public ExpandItemType ItemType;

        public ExpandFieldType FieldType;

        /// <summary>
        /// If FieldType is Attr, the name of the attribute declaring type or null if not applicable.
        /// </summary>
        public string AttrDefDeclTypeName;

        /// <summary>
        /// If FieldType is Attr, the name of the attribute definition or null if not applicable.
        /// </summary>
        public string AttrDefName;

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
        /// Only meaningful when SortPriority is not -1.
        /// </summary>
        public SortOrder SortOrder;

        /// <summary>
        /// For grouping: The function for the grouping or AggregationType.None for no grouping.
        /// </summary>
        public Aggregation Aggregation;
    }

    /// <summary>
    /// Parameterization of the execution of an expand query.
    /// </summary>
    public abstract class ExpandQueryParameters : IQueryParameters {

        /// <summary>
        /// When the anchor type is Object or Package:
        /// The id of the anchor object.
        /// </summary>
        public string AnchorObjectId;

        /// <summary>
        /// When the anchor type is ObjectSetMember:
        /// The ids of the anchor objects.
        /// </summary>
        public List<string> AnchorObjectSetIds = new List<string>();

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
        public ExpandConstraintValueCollection ConstraintValues = new ExpandConstraintValueCollection();

        /// <summary>
        /// For subqueries of the query specification (if any): parameterization of the subquery.
        /// </summary>
        public IDictionary<string, IQueryParameters> SubqueryParameters = new Dictionary<string, IQueryParameters>();
    }

    /// <summary>
    /// Class for specifying expand queries to be used with repository remote or local
    /// database systems or repositories.
    /// These queries work on a single anchor object available at execution time.
    /// </summary>
    public abstract class ExpandQuerySpecification : IQuerySpecificationImpl {

        /// <summary>
        /// A unique entry in this query specification's collection of query specifications.
        /// </summary>
        public string Name;

        /// <summary>
        /// true if and only if authorization checking is to be performed as part of
        /// the expand constraint evaluation.
        /// </summary>
        public bool CheckAuthorization;

        /// <summary>
        /// Specifies for authorization checking in which manner information about the authorization of the user is held.
        /// </summary>
        public AuthorizedItemType AuthorizationTarget = AuthorizedItemType.Folder;

        /// <summary>
        /// Specifies for the check of the qualifications of returned objects in which manner information about the qualification of the user is held.
        /// </summary>
        public AuthorizedItemType QualificationTarget = AuthorizedItemType.Folder;

        /// <summary>
        /// Qualification names checked against returned objects. An empty list means no
        /// qualification check.
        /// </summary>
        public List<string> CheckQualifications = new List<string>();

        /// <summary>
        /// Determines which ExpandQueryParameters anchor member is read: AnchorObjectId or
        /// AnchorObjectSetIds.
        /// </summary>
        public ExpandAnchorType AnchorType;

        /// <summary>
        /// The sequence of steps of which the expression refines the specified collection of anchor objects.
        /// Each step adds an expression to the preceding step via a relationship type.
        /// Variables for the steps are implicitly defined by the associated anchor or step number.
        /// </summary>
        public List<ExpandStep> Steps = new List<ExpandStep>();

        /// <summary>
        /// Result shape flags. With IsCount, an ExpandCountQueryResult carries only the number of
        /// results.
        /// </summary>
        public bool IsPaged;
        public bool IsCount;
        public bool IsDistinct;

        /// <summary>
        /// Output fields of the expanded objects. SortPriority and GroupPriority default to -1
        /// (unused).
        /// </summary>
        public List<ExpandField> Fields = new List<ExpandField>();

        /// <summary>
        /// Declares the typed parameters that SqlConstraints expressions may refer to by name.
        /// </summary>
        public List<ExpandSqlParameter> SqlParameters = new List<ExpandSqlParameter>();

        /// <summary>
        /// Raw SQL fragments added to the where clause. Their text reaches the database as written,
        /// so values should come from SqlParameters rather than being concatenated in.
        /// </summary>
        public List<ExpandSqlConstraint> SqlConstraints = new List<ExpandSqlConstraint>();

        /// <summary>
        /// Compilation is separate from parameter binding, so one compiled query can run with many
        /// ExpandQueryParameters instances.
        /// </summary>
        public abstract ICompiledQuery Compile(IDatabaseRepository pRepository);
        public abstract IQueryParameters GetParameters();
    }

    /// <summary>
    /// Class for an expand constraint where the query operates using a SQL database as underlying implementation.
    /// </summary>
    public class ExpandSqlConstraint {

        /// <summary>
        /// SQL expression to be used in the where clause
        /// of the database query underlying the expand query.
        /// </summary>
        public string SqlExpression;
    }

    /// <summary>
    /// Class for a SQL parameter, where the query operates using a SQL database as underlying implementation.
    /// </summary>
    public class ExpandSqlParameter {

        /// <summary>
        /// Name to be used by single SQL constraints referring to the SQL parameter.
        /// </summary>
        public string Name;

        /// <summary>
        /// Declared value type, used when the parameter is bound to the database.
        /// </summary>
        public AttrValueType ValueType;
    }

    /// <summary>
    /// Class for steps of expression Objects.
    /// </summary>
    public class ExpandStep {

        /// <summary>
        /// Name of relationship type to be expanded along.
        /// </summary>
        public string RelTypeName;

        /// <summary>
        /// The direction of the relationship type relevant in the step.
        /// </summary>
        public RelDirection RelDirection;

        /// <summary>
        /// When true, ObjTypeName restricts the objects reached by this step; when false,
        /// ObjTypeName is not relevant.
        /// </summary>
        public bool IsObjTypeRelevant;
        public string ObjTypeName;

        /// <summary>
        /// Orders results by relationship position instead of by field sort settings.
        /// </summary>
        public bool SortByPosition;

        /// <summary>
        /// Conditions on the objects reached by this step. An empty list keeps every reached
        /// object.
        /// </summary>
        public List<ExpandConstraint> Constraints = new List<ExpandConstraint>();
    }
}
