using System.Collections.Generic;

using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Core.Database.Query {
    /// <summary>
    /// One relationship hop taken from a path step before a constraint or field is evaluated.
    /// </summary>
    public class JoinAddStep {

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
    /// Class for specifying anchor objects to the execution of
    /// a join query in a repository.
    /// It contains an id of an explicitly given single object or set of object ids.
    /// </summary>
    public class JoinAnchorParameters {

        /// <summary>
        /// The id of explicitly given anchor object to be used for evaluating the join query, or null.
        /// </summary>
        public string ObjectId;

        /// <summary>
        /// The ids of explicitly given anchor objects to be used for evaluating the allocation path, or empty list.
        /// </summary>
        public List<string> ObjectSetIds = new List<string>();

        /// <summary>
        /// Leaves ObjectId null, with an empty id set.
        /// </summary>
        public JoinAnchorParameters() { }
        /// <summary>
        /// Single-anchor form; ObjectSetIds remains empty.
        /// </summary>
        public JoinAnchorParameters(string objectId) { ObjectId = objectId; }
    }

    /// <summary>
    /// Class for constraints in object exressions in a join query specification.
    /// </summary>
    public class JoinConstraint {
        /// <summary>
        /// The name of the parameter to be matched in the step's evaluating object,
        /// or null if none has been specified.
        /// </summary>
        public string Name;

        /// <summary>
        /// This stays null unless set.
        /// </summary>
        public List<JoinAddStep> AddSteps;

        /// <summary>
        /// Together with FieldType, selects what the constraint compares against.
        /// </summary>
        public JoinItemType ItemType;

        /// <summary>
        /// When set to Attr, AttrDefDeclTypeName and AttrDefName name the attribute.
        /// </summary>
        public JoinFieldType FieldType;

        /// <summary>
        /// If FieldType is Attr, the name of the attribute declaring type or null if not applicable.
        /// </summary>
        public string AttrDefDeclTypeName;

        /// <summary>
        /// If FieldType is Attr, the name of the attribute definition or null if not applicable.
        /// </summary>
        public string AttrDefName;

        /// <summary>
        /// Selects which Parameter*, Subquery and MatchFirstSubqueryField members apply.
        /// </summary>
        public JoinConstraintType ConstraintType;

        /// <summary>
        /// If ConstraintType is Value:
        /// - If ValueIsMultivalued: For array values: The value names, or null if none has been specified for the constraint value.
        /// - Otherwise: The value name, or null if none has been specified for the constraint value.
        /// If ItemType is Param (also for ConstraintType Null): The parameter value name.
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
    /// Named value bound to a join constraint parameter. Both members are null after the
    /// parameterless constructor.
    /// </summary>
    public class JoinConstraintValue {
        public string Name;
        public object Value;

        public JoinConstraintValue() { }
        public JoinConstraintValue(string name, object value) {
            Name = name; Value = value;
        }
    }

    /// <summary>
    /// Lookup by name through a linear scan. Duplicate names may exist through List.Add, and the
    /// indexer acts on the last one.
    /// </summary>
    public class JoinConstraintValueCollection : List<JoinConstraintValue> {

        /// <summary>
        /// Returns null both when the name is absent and when its value is null.
        /// </summary>
        public object this[string name] {
            get {
                object value = null;
                foreach (JoinConstraintValue cv in this)
                    if (cv.Name == name) value = cv.Value;
                return value;
            }
            // Updates the last matching entry or appends a new one. Earlier duplicates keep their
            // old values.
            set {
                JoinConstraintValue cv = null;
                foreach (JoinConstraintValue cv0 in this)
                    if (cv0.Name == name) cv = cv0;
                if (cv == null) { Add(new JoinConstraintValue(name, value)); }
                else cv.Value = value;
            }
        }
    }

    /// <summary>
    /// The result of executing a join count query.
    /// </summary>
    public class JoinCountQueryResult : IQueryResult {

        /// <summary>
        /// The number of results of the join count query.
        /// </summary>
        public int Count;
    }

    /// <summary>
    /// Class for an expression field in a join query specification.
    /// </summary>
    public class JoinField {

        /// <summary>
        /// The name of the field - for access from the query results.
        /// </summary>
        public string Name;

        /// <summary>
        /// Index of the one allocation path used for field value evaluation.
        /// </summary>
        public int PathRefIndex;

        /// <summary>
        /// Index of allocation path step that expression field value evaluation is done on.
        /// </summary>
        public int StepRefIndex;

        /// <summary>
        /// Hops applied after the step chosen by PathRefIndex and StepRefIndex. This stays null
        /// unless set.
        /// </summary>
        public List<JoinAddStep> AddSteps;

        /// <summary>
        /// Together with FieldType, selects what is read from the reached object.
        /// </summary>
        public JoinItemType ItemType;

        /// <summary>
        /// When set to Attr, the two AttrDef names identify the attribute.
        /// </summary>
        public JoinFieldType FieldType;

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
        /// Applies only when SortPriority is not -1.
        /// </summary>
        public SortOrder SortOrder;

        /// <summary>
        /// For grouping: The function for the grouping or AggregationType.None for no grouping.
        /// </summary>
        public Aggregation Aggregation;
    }

    /// <summary>
    /// Class for allocation paths in a join query specification.
    /// </summary>
    public class JoinPath {

        /// <summary>
        /// The type of anchor to be evaluated on, or Noanchor if the allocation path is fixed.
        /// However, currently, join queries do not support parameterized anchor objects.
        /// </summary>
        public JoinAnchorType AnchorType;

        /// <summary>
        /// The sequence of expressions of which each refines the value of its preceding expression additional to the anchor objects specified as parameter.
        /// </summary>
        public List<JoinStep> Steps = new List<JoinStep>();
    }

    /// <summary>
    /// Parameterization of the execution of a join query.
    /// </summary>
    public abstract class JoinQueryParameters : IQueryParameters {

        /// <summary>
        /// The anchor object id collections to be used for evaluating the 'Allocation Pather' of '!Allocation paths!',
        /// or null/empty if no 'Allocation Paths' have been defined for the query.
        /// A propert anchors specification has to define a complete set of path anchors
        /// and is only depending on the query grammar - i.e. bijection between defined path anchors and specified ids
        /// is guaranteed outside the executed (i.e. given as a parameter to the query evaluation) allowed query.
        /// </summary>
        public List<JoinAnchorParameters> AnchorParameters = new List<JoinAnchorParameters>();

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
        public JoinConstraintValueCollection ConstraintValues = new JoinConstraintValueCollection();

        /// <summary>
        /// For subqueries of the query specification (if any): parameterization of the subquery.
        /// </summary>
        public IDictionary<string, IQueryParameters> SubqueryParameters = new Dictionary<string, IQueryParameters>();
    }

    /// <summary>
    /// Class for specifying join queries to be used with repository remote or local
    /// database systems or repositories.
    /// </summary>
    public abstract class JoinQuerySpecification : IQuerySpecificationImpl {

        /// <summary>
        /// A unique entry in this query specification's collection of query specifications.
        /// </summary>
        public string Name;

        /// <summary>
        /// true if and only if authorization checking is to be performed as part of
        /// the join constraint evaluation.
        /// </summary>
        public bool CheckAuthorization;

        /// <summary>
        /// Specifies for the check of the authorization of evaluated objects in which manner information about the authorization of the user is held.
        /// </summary>
        public AuthorizedItemType AuthorizationTarget = AuthorizedItemType.Folder;

        /// <summary>
        /// Specifies for the check of the qualifications of resulting objects in which manner information about the qualification of the user is held.
        /// </summary>
        public AuthorizedItemType QualificationTarget = AuthorizedItemType.Folder;

        /// <summary>
        /// An empty list disables the qualification check on resulting objects.
        /// </summary>
        public List<string> CheckQualifications = new List<string>();

        /// <summary>
        /// The collection of allocation paths the join query is based on.
        /// </summary>
        public List<JoinPath> Paths = new List<JoinPath>();

        /// <summary>
        /// With IsCount, the result is a JoinCountQueryResult instead of a DbTable.
        /// </summary>
        public bool IsPaged;
        public bool IsCount;
        public bool IsDistinct;

        /// <summary>
        /// Each field becomes one DbTable column, in list order.
        /// </summary>
        public List<JoinField> Fields = new List<JoinField>();

        /// <summary>
        /// Typed parameters named by SqlConstraints.
        /// </summary>
        public List<JoinSqlParameter> SqlParameters = new List<JoinSqlParameter>();

        /// <summary>
        /// Where-clause fragments passed through as written. Values belong in SqlParameters.
        /// </summary>
        public List<JoinSqlConstraint> SqlConstraints = new List<JoinSqlConstraint>();

        /// <summary>
        /// Compiled separately from JoinQueryParameters, so one compiled query can serve many
        /// executions.
        /// </summary>
        public abstract ICompiledQuery Compile(IDatabaseRepository pRepository);
        public abstract IQueryParameters GetParameters();
    }

    /// <summary>
    /// Class for a join constraint where the query operates using a SQL database as underlying implementation.
    /// </summary>
    public class JoinSqlConstraint {

        /// <summary>
        /// SQL expression to be added to the terms of the where clause
        /// of the database query underlying the join query.
        /// </summary>
        public string SqlExpression;
    }

    /// <summary>
    /// Class for a SQL parameter, where the query operates using a SQL database as underlying implementation.
    /// </summary>
    public class JoinSqlParameter {

        /// <summary>
        /// Name to be used by single SQL constraints referring to the SQL parameter.
        /// </summary>
        public string Name;

        /// <summary>
        /// Type used to bind the parameter value.
        /// </summary>
        public AttrValueType ValueType;
    }

    /// <summary>
    /// Class for steps of expression paths.
    /// </summary>
    public class JoinStep {

        /// <summary>
        /// Name of relationship type to be expanded along.
        /// </summary>
        public string RelTypeName;

        /// <summary>
        /// The direction of the relationship type relevant in the step.
        /// </summary>
        public RelDirection RelDirection;

        /// <summary>
        /// When true, ObjTypeName restricts the objects reached by the step.
        /// </summary>
        public bool IsObjTypeRelevant;
        public string ObjTypeName;

        /// <summary>
        /// Orders by relationship position rather than by field sort settings.
        /// </summary>
        public bool SortByPosition;

        /// <summary>
        /// An empty list keeps every object the step reaches.
        /// </summary>
        public List<JoinConstraint> Constraints = new List<JoinConstraint>();
    }
}
