/*
 * Lets expand queries run through the join-query machinery. ExpandParameterAdapter turns expand
 * parameters into a JoinParameterSet with a single anchor, and it routes SQL appending and
 * parameter binding through that set. ExpandCountCompiledQuery hands the converted parameters to
 * an inner join compiled query; when a join count comes back, it rewraps it as an expand count.
 * ExpandQueryBuilder wraps a JoinQueryBuilder created from the specification's scxewkcwnukw()
 * result and exposes its SQL and attribute map. ParameterDefinition and AttributeMap carry the
 * bind-parameter and select-column details collected while the SQL is generated.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

/// <summary>
/// Describes one bind parameter. Kind is the ParameterType given to the command factory, AttrType
/// is the model value type, and IsOutput marks parameters read back after execution.
/// </summary>
internal class ParameterDefinition
{
	public ParameterDefinition (string name, string columnName, ParameterType kind, AttrValueType attrType, bool isOutput)
    {
		Name = name;
		ColumnName = columnName;
		Kind = kind;
		AttrType = attrType;
		IsOutput = isOutput;
	}
	public string Name;
	public string ColumnName;
	public ParameterType Kind;
	public AttrValueType AttrType;
	public bool IsOutput;
}

internal class AttributeMap                                  // Collects info needed for generating the query
{
    internal struct AttributeEntry                                      // Info about one column in select list
    {
		internal AttributeEntry (string name, AttrValueType valueType)
        {
			Name = name;
			ValueType = valueType;
		}
        internal string Name;        // Column name
        internal AttrValueType ValueType;     // Column type used to decode the database value correctly
    }

    /// <summary>
    /// Column info keyed by a string, one entry per key.
    /// </summary>
    internal Dictionary<string, AttributeEntry>         Entries = new Dictionary<string, AttributeEntry>();
}

internal class ExpandCountCompiledQuery : ICompiledQueryImpl
{
	private JoinQuerySpecification specification;
	private ICompiledQueryImpl innerQuery;
    internal static readonly ILogger log = LogFactory.fcehixsksmpb ("ic.db.qy");      // Database events

	public ExpandCountCompiledQuery (JoinQuerySpecification specification, ICompiledQueryImpl innerQuery)
    {
		this.specification = specification;
		this.innerQuery = innerQuery;
	}
    /// <summary>
    /// The cast throws InvalidCastException unless the parameters are an ExpandParameterAdapter.
    /// </summary>
    public IQueryResult Execute (IDatabaseRepository repository, IDbConnection connection, ICommandFactory commandFactory, IQueryParameters parameters) 
    {
        // Convert from expand to join parameters and back
        JoinQueryParameters joinParameters = ((ExpandParameterAdapter)parameters).ToJoinParameters();		// Query execution node in the database implementation can now use the join parameters
        var result = innerQuery.Execute (repository, connection, commandFactory, joinParameters) ;
        // If result is a count, transform it back to base class type
        if (result is JoinCountQueryResult)
        {
            int count = (result as JoinCountQueryResult).Count;
            // Any result other than a join count passes through unchanged; only the count is
            // carried over into the new object.
            result = new ExpandCountQueryResult();
            (result as ExpandCountQueryResult).Count = count;
        }
        return result;
    }
	/// <summary>
	/// Delegates to the specification, not to innerQuery.
	/// </summary>
	public IQueryParameters GetParameters() 
    {
        return specification.GetParameters();
    }
}

internal class ExpandQueryBuilder : ExpandQueryBase
{
    internal IDatabaseRepository repository;
    internal JoinQuerySpecification specification;
    internal bool SkipAuthCheck;
    internal string UserName;
    internal Dictionary<string, string> SubqueryParameters;
    internal List<ParameterDefinition> Parameters;
    internal JoinQueryBuilder Builder;

	internal ExpandQueryBuilder (IDatabaseRepository repository, JoinQuerySpecification specification, bool skipAuthCheck, string userName, Dictionary<string, string> subqueryParameters, List<ParameterDefinition> parameters)
    {
		this.repository = repository;
		this.specification = specification;
		SkipAuthCheck = skipAuthCheck;
		UserName = userName;
		// Null collections become empty ones. JoinQueryBuilder receives these same instances, so
		// anything it records in them is visible through SubqueryParameters and Parameters here.
		SubqueryParameters = subqueryParameters ?? new Dictionary<string, string>();
		Parameters = parameters ?? new List<ParameterDefinition>();
		Builder = new JoinQueryBuilder (repository, specification.scxewkcwnukw(), skipAuthCheck, userName, SubqueryParameters, Parameters);
	}
    public string BuildSql()
    {
        return Builder.BuildSql();
    }
    public AttributeMap Attributes
    {
        get { return Builder.Attributes; }	
    }
}

internal class ExpandParameterAdapter : ExpandQueryParameters, IJoinParameterSource
{
    /// <summary>
    /// A new JoinParameterSet is built on every call, so AppendSql and BindParameters each work
    /// from their own fresh conversion.
    /// </summary>
    public void AppendSql (StringBuilder sql, IQuerySpecification specification, int index)
    {
        ToJoinParameters().AppendSql (sql, ((JoinQuerySpecification)specification).scxewkcwnukw(), index);
    }

    public void BindParameters (IDatabaseRepository repository, IDbCommand command, ICommandFactory commandFactory, IQuerySpecificationImpl specification, string prefix, AttributeMap attributes)
    {
        ToJoinParameters().BindParameters (repository, command, commandFactory, ((JoinQuerySpecification)specification).scxewkcwnukw(), prefix, attributes);
    }

    /// <summary>
    /// Copies the expand parameters into a new JoinParameterSet. AnchorObjectId and
    /// AnchorObjectSetIds fill the single anchor at index 0; the set ids are added element by
    /// element, so the anchor's list is not the same list object. Scalar settings are copied as
    /// they are.
    /// </summary>
    internal JoinParameterSet ToJoinParameters()
    {
        var joinParameters = new JoinParameterSet();
        joinParameters.AnchorParameters.Add (new JoinAnchorParameters());
        joinParameters.AnchorParameters[0].ObjectId = AnchorObjectId;
        joinParameters.AnchorParameters[0].ObjectSetIds.AddRange (AnchorObjectSetIds);
        joinParameters.UserName = UserName;
        joinParameters.MinAuthLevel = MinAuthLevel;
        joinParameters.SkipAuthCheck = SkipAuthCheck;
        joinParameters.MaxResults = MaxResults;
        joinParameters.PagingOffset = PagingOffset;

        // Each constraint becomes a new JoinConstraintValue carrying only Name and Value.
        foreach (var constraint in ConstraintValues)
        {
            var joinConstraint = new JoinConstraintValue();
            joinConstraint.Name = constraint.Name;
            joinConstraint.Value = constraint.Value;
            joinParameters.ConstraintValues.Add (joinConstraint);
        }

        foreach (var key in SubqueryParameters.Keys)
        {
            // Assigning through the indexer overwrites an existing key instead of throwing.
            joinParameters.SubqueryParameters[key] = SubqueryParameters[key];
        }

        return joinParameters;
    }
}
