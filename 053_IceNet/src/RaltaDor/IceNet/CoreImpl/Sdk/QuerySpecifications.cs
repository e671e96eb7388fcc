/*
 * Turns a find-query specification into compiled SQL and makes independent deep copies of it.
 * Compile copies the specification and generates SQL through FindQueryImpl. When the copy carries
 * authorization or qualification checks, Compile also compiles a second copy with those checks
 * removed, and packs both into a count or list compiled query. Copy rebuilds constraints, add
 * steps, fields, SQL parameters and SQL constraints as new objects and recurses into subqueries,
 * so Compile can change its copies without touching the caller's specification. JoinGroup holds
 * one relation step's type and direction, together with lists and flags for join and constraint
 * details.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Base.Database.Query.Sql;
using RaltaDor.IceNet.CoreImpl.Model;
using RaltaDor.IceNet.CoreImpl.Model.Database;
using RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaltaDor.IceNet.CoreImpl.Sdk;

/// <summary>
/// A find specification that can compile itself, report its subquery parameters and deep-copy
/// itself.
/// </summary>
public class QuerySpecification : FindQuerySpecification, ICopyableQuerySpecification, IQuerySpecificationImpl, IQuerySpecification
{
    public QuerySpecification(){}

    /// <summary>
    /// Compiles either a count or a result list, each as a primary SQL statement plus a variant
    /// without authorization and qualification checks (run when SkipAuthCheck is set).
    /// </summary>
    public override ICompiledQuery Compile(IDatabaseRepository pRepository)
    {
        // Every compiler here gets the same alias prefix, so the primary and check-free SQL use the
        // same alias naming.
        string vbvujc = "q_0_";

        // IsCount alone picks the branch. A count yields a FindCountCompiledQuery, anything else a
        // FindCompiledQuery that also carries field value types.
        if (this.IsCount)
        {
            // Compiling a copy means the compiled query keeps a snapshot, so later edits to this
            // specification do not reach it.
            QuerySpecification countSpec = (QuerySpecification)this.Copy();
            FindQueryImpl countCompiler = new FindQueryImpl(pRepository, countSpec, false, vbvujc, null, null);
            string countSql = countCompiler.GenerateSql();

            // Both slots start as the primary specification and SQL. If no checks are found, the
            // compiled query receives the same object and the same string twice.
            QuerySpecification countSpec2 = countSpec;
            string countSql2 = countSql;
            // The check-free variant is built only when checks exist. Otherwise both slots of the
            // compiled query hold the same specification and SQL.
            if (QueryImplUtils.HasDatabaseAccess(countSpec))
            {
                // A second copy is needed because RemoveDatabaseAccess changes the specification it
                // is given. Stripping checks from countSpec would corrupt the primary query.
                countSpec2 = (QuerySpecification)this.Copy();
                QueryImplUtils.RemoveDatabaseAccess(countSpec2);
                FindQueryImpl countCompiler2 = new FindQueryImpl(pRepository, countSpec2, false, vbvujc, null, null);
                countSql2 = countCompiler2.GenerateSql();
            }

            // Only the primary compiler's ParameterMap is passed on. The map from the check-free
            // compiler is not kept.
            return new FindCountCompiledQuery(countSpec, countSpec2, countSql, countSql2, countCompiler.ParameterMap);
        }
        else
        {
            QuerySpecification querySpec = (QuerySpecification)this.Copy();
            FindQueryImpl queryCompiler = new FindQueryImpl(pRepository, querySpec, false, vbvujc, null, null);
            string querySql = queryCompiler.GenerateSql();

            QuerySpecification querySpec2 = querySpec;
            string querySql2 = querySql;
            if (QueryImplUtils.HasDatabaseAccess(querySpec))
            {
                // The same rule as for counts applies here: strip checks from a separate copy so
                // that querySpec keeps its checks.
                querySpec2 = (QuerySpecification)this.Copy();
                QueryImplUtils.RemoveDatabaseAccess(querySpec2);
                FindQueryImpl queryCompiler2 = new FindQueryImpl(pRepository, querySpec2, false, vbvujc, null, null);
                querySql2 = queryCompiler2.GenerateSql();
            }

            // The parameter map and the field value types both come from the primary compiler, not
            // from the check-free one.
            return new FindCompiledQuery(querySpec, querySpec2, querySql, querySql2, queryCompiler.ParameterMap, queryCompiler._fieldValueTypes);
        }
    }

    public override IQueryParameters GetParameters()
    {
        FindQueryParametersImpl lqueryParameters = new FindQueryParametersImpl();
        // Only set constraints contribute, and each adds one entry keyed by its subquery's name.
        // Nesting is handled because the subquery's own GetParameters builds that entry's
        // contents.
        foreach (FindConstraint lconstraint in this.Constraints)
        {
            if (QueryImplUtils.IsSetConstraint(lconstraint))
            {
                // Subquery verarbeiten
                string lsubqueryKey = QueryImplUtils.GetName(lconstraint.Subquery);
                lqueryParameters.SubqueryParameters.Add(lsubqueryKey, lconstraint.Subquery.GetParameters());
            }
        }
        return lqueryParameters;
    }

    public ICopyableQuerySpecification Copy()
    {
        QuerySpecification lnewSpec = new QuerySpecification();

        // Authorization and qualification settings are copied so that HasDatabaseAccess gives the
        // same answer for the copy as for the original.
        lnewSpec.CheckAuthorization = this.CheckAuthorization;
        lnewSpec.AuthorizationTarget = this.AuthorizationTarget;
        // The entries are appended to the new specification's own collection rather than sharing
        // this one's. The entry objects themselves are the same.
        lnewSpec.CheckQualifications.AddRange(this.CheckQualifications);
        lnewSpec.QualificationTarget = this.QualificationTarget;

        lnewSpec.IsCount = this.IsCount;
        lnewSpec.IsDistinct = this.IsDistinct;
        lnewSpec.IsExactType = this.IsExactType;
        lnewSpec.IsPaged = this.IsPaged;
        lnewSpec.Name = this.Name;
        lnewSpec.ObjTypeName = this.ObjTypeName;
        // Range is assigned as it stands, together with the other scalar settings above.
        lnewSpec.Range = this.Range;

        // Each constraint is rebuilt as a new FindConstraint, so edits to the copy's constraints
        // leave this specification's constraints unchanged.
        foreach (FindConstraint lfindConstraint in this.Constraints)
        {
            FindConstraint lnewConstraint = new FindConstraint();

            lnewConstraint.AttrDefDeclTypeName = lfindConstraint.AttrDefDeclTypeName;
            lnewConstraint.AttrDefName = lfindConstraint.AttrDefName;
            lnewConstraint.Qualifications = lfindConstraint.Qualifications;
            lnewConstraint.ConstraintType = lfindConstraint.ConstraintType;
            lnewConstraint.FieldType = lfindConstraint.FieldType;
            lnewConstraint.ItemType = lfindConstraint.ItemType;
            lnewConstraint.Name = lfindConstraint.Name;
            lnewConstraint.Parameter0Name = lfindConstraint.Parameter0Name;
            lnewConstraint.Parameter1Name = lfindConstraint.Parameter1Name;
            lnewConstraint.MatchFirstSubqueryField = lfindConstraint.MatchFirstSubqueryField;

            // A null AddSteps stays null on the copy, and an empty list becomes a new empty list.
            // Each step is recreated with only its direction and relation type name.
            if (lfindConstraint.AddSteps != null)
            {
                // The capacity is preset to the source count, since exactly that many steps are
                // added.
                lnewConstraint.AddSteps = new List<FindAddStep>(lfindConstraint.AddSteps.Count);
                foreach (FindAddStep lsuppliedBoClassStep in lfindConstraint.AddSteps)
                {
                    FindAddStep lnewStep = new FindAddStep();
                    {
                        lnewStep.RelDirection = lsuppliedBoClassStep.RelDirection;
                        lnewStep.RelTypeName = lsuppliedBoClassStep.RelTypeName;
                    }
                    lnewConstraint.AddSteps.Add(lnewStep);
                }
            }

            if (lfindConstraint.Subquery != null)
            {
                // The subquery must implement ICopyableQuerySpecification, otherwise the cast
                // throws InvalidCastException. For a QuerySpecification subquery, this call
                // repeats the whole copy at the next level down.
                lnewConstraint.Subquery = ((ICopyableQuerySpecification)lfindConstraint.Subquery).Copy();
            }
            lnewSpec.Constraints.Add(lnewConstraint);
        }
        // Fields are rebuilt the same way as constraints, including sort, aggregation and grouping
        // settings and a fresh list of add steps.
        foreach (FindField lfindField in this.Fields)
        {
            FindField lnewField = new FindField();

            lnewField.AttrDefDeclTypeName = lfindField.AttrDefDeclTypeName;
            lnewField.AttrDefName = lfindField.AttrDefName;
            lnewField.Qualifications = lfindField.Qualifications;
            lnewField.FieldType = lfindField.FieldType;
            lnewField.FieldType = lfindField.FieldType;
            lnewField.ItemType = lfindField.ItemType;
            lnewField.Name = lfindField.Name;
            lnewField.SortOrder = lfindField.SortOrder;
            lnewField.SortPriority = lfindField.SortPriority;
            lnewField.Aggregation = lfindField.Aggregation;
            lnewField.GroupPriority = lfindField.GroupPriority;

            if (lfindField.AddSteps != null)
            {
                lnewField.AddSteps = new List<FindAddStep>(lfindField.AddSteps.Count);
                foreach (FindAddStep lsuppliedBoClassStep in lfindField.AddSteps)
                {
                    FindAddStep lnewStep = new FindAddStep();
                    {
                        lnewStep.RelDirection = lsuppliedBoClassStep.RelDirection;
                        lnewStep.RelTypeName = lsuppliedBoClassStep.RelTypeName;
                    }
                    lnewField.AddSteps.Add(lnewStep);
                }
            }

            lnewSpec.Fields.Add(lnewField);
        }
        // Each SQL parameter is recreated with only its name and value type.
        foreach (FindSqlParameter lsqlParam in this.SqlParameters)
        {
            FindSqlParameter lnewSqlParam = new FindSqlParameter();

            lnewSqlParam.Name = lsqlParam.Name;
            lnewSqlParam.ValueType = lsqlParam.ValueType;

            lnewSpec.SqlParameters.Add(lnewSqlParam);
        }
        // Each raw SQL constraint is recreated holding the same expression string.
        foreach (FindSqlConstraint lsqlConstraint in this.SqlConstraints)
        {
            FindSqlConstraint lnewSqlConstraint = new FindSqlConstraint();

            lnewSqlConstraint.SqlExpression = lsqlConstraint.SqlExpression;

            lnewSpec.SqlConstraints.Add(lnewSqlConstraint);
        }

        return lnewSpec;
    }
}

/// <summary>
/// Describes one relation step of a join: the relation type and direction, name lists for join and
/// constraint classes, object types and overlaps, and boolean flags recording which field and
/// constraint features apply.
/// </summary>
internal class JoinGroup
{
    public string RelTypeName;
    public RelDirection RelDirection;
    public List<string> JoinClasses = new List<string>();
    public List<string> JoinObjTypes = new List<string>();
    public List<string> JoinOverlaps = new List<string>();
    public List<string> ConstraintClasses = new List<string>();
    public List<string> ConstraintObjTypes = new List<string>();
    public List<string> ConstraintOverlaps = new List<string>();
    public bool Required;
    public bool HasField;
    public bool HasFieldClass;
    public bool HasFieldObjType;
    public bool HasFieldValues;
    public bool HasFieldMatch;
    public bool HasFieldOverlaps;
    public bool HasFieldInclusionType;
    public bool HasFieldExclusionType;
    public bool HasFieldOverlapsType;
    public bool HasFieldClassType;
    public bool HasFieldObjTypeType;
    public bool HasFieldMatchType;
    public bool ConditionRequired;
    public bool HasCondition;
    public bool HasConstraintClass;
    public bool HasConstraintObjType;
    public bool HasConstraintValues;
    public bool HasConstraintMatch;
    public bool HasConstraintOverlaps;
    public bool HasConstraintInclusionType;
    public bool HasConstraintExclusionType;
    public bool HasConstraintOverlapsType;
    public bool HasConstraintClassType;
    public bool HasConstraintObjTypeType;
    public bool HasConstraintMatchType;

    /// <summary>
    /// Only the relation type name and direction are taken from the step. Every list starts empty
    /// and every flag starts false.
    /// </summary>
    public JoinGroup(JoinAddStep joinStep)
    {
        this.RelTypeName = joinStep.RelTypeName;
        this.RelDirection = joinStep.RelDirection;
    }

}
