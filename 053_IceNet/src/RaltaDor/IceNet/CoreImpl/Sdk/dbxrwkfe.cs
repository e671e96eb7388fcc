using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Sdk;
using RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;



namespace RaltaDor.IceNet.CoreImpl.Sdk;


/// <summary>
/// Describes query-specific information used as input by <see cref="QEJoin"/>.
/// </summary>
public class bbxesg 
	: JoinQuerySpecification
	, ICopyableQuerySpecification
{
	#region Constructors.

	/// <summary>
	/// Initializes a new instance.
	/// </summary>
	public bbxesg()
		: base()
	{
	}

	#endregion


	#region Implementation of ICopyableQuerySpecification.

	/// <inheritdoc/>
	public override ICompiledQuery Compile(RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository)
	{
		// Both compilations use the same alias tag, so the two query strings share table aliases.
		const string tableAliasTag = "q_0_";

		if (IsCount)
		{
			// Compiling works on a copy, so nothing the query builder does touches this instance.
			bbxesg subspec = (bbxesg) Copy();
			QEJoin subsql = new QEJoin(pRepository, subspec, false, tableAliasTag);
			string query1 = subsql.GenerateSql();
			bbxesg subspec2 = subspec;
			string query2 = query1;
			// When this check is false, the second spec and query are the very same objects as the
			// first, not copies.
			if (QueryImplUtils.HasDatabaseAccess(subspec))
			{
				// RemoveDatabaseAccess changes its argument, so it gets its own fresh copy; running it on
				// subspec would also change the first query.
				subspec2 = (bbxesg) Copy();
				QueryImplUtils.RemoveDatabaseAccess(subspec2);
				QEJoin subsql2 = new QEJoin(pRepository, subspec2, false, tableAliasTag);
				query2 = subsql2.GenerateSql();
			}

			// The count result takes only ParameterMap from the first builder, while the non-count
			// result below also takes FieldTypes.
			return (
				new JoinCountCompiledQuery(subspec, subspec2, query1, query2, subsql.ParameterMap));
		}

		// Same pattern as the count branch: copy, build, then optionally build a second variant
		// from a separate copy.
		bbxesg spec = (bbxesg) Copy();
		QEJoin sql = new QEJoin(pRepository, spec, false, tableAliasTag);
		string query = sql.GenerateSql();
		bbxesg spec2 = spec;
		string query3 = query;
		if (QueryImplUtils.HasDatabaseAccess(spec))
		{
			spec2 = (bbxesg) Copy();
			QueryImplUtils.RemoveDatabaseAccess(spec2);
			QEJoin sql2 = new QEJoin(pRepository, spec2, false, tableAliasTag);
			query3 = sql2.GenerateSql();
		}

		// The outputs of sql2 other than its query string are not passed on; only sql's are.
		return (
			new JoinCompiledQuery(spec, spec2, query, query3, sql.ParameterMap, sql.FieldTypes));
	}



	/// <inheritdoc />
	public override IQueryParameters GetParameters()
	{
		JoinQueryParametersImpl qp = new JoinQueryParametersImpl();

		// create parameters for subqueries

		foreach (JoinPath path in Paths)
		{
			foreach (JoinStep step in path.Steps)
			{
				foreach (JoinConstraint constraint in step.Constraints)
				{
					// Only constraints that pass IsSetConstraint add an entry; others contribute no
					// parameters.
					if (QueryImplUtils.IsSetConstraint(constraint))
					{
						// Each entry is keyed by GetName of the subquery and holds that subquery's
						// own parameters, so nesting repeats through its GetParameters.
						string pkey = QueryImplUtils.GetName(constraint.Subquery);
						qp.SubqueryParameters.Add(pkey, constraint.Subquery.GetParameters());
					}
				}
			}
		}

		return (qp);
	}



	/// <inheritdoc cref="ICopyableQuerySpecification.Copy" />
	public ICopyableQuerySpecification Copy()
	{
		// create a copy

		bbxesg cp = new bbxesg();
		cp.IsCount = this.IsCount;
		cp.IsDistinct = this.IsDistinct;
		cp.IsPaged = this.IsPaged;
		cp.Name = this.Name;
		cp.CheckAuthorization = this.CheckAuthorization;
		cp.AuthorizationTarget = this.AuthorizationTarget;
		// Only the list is new; its elements are shared with this instance.
		cp.CheckQualifications.AddRange(this.CheckQualifications);
		cp.QualificationTarget = this.QualificationTarget;

		// copy paths and the structure thereof

		foreach (JoinPath pth in this.Paths)
		{
			JoinPath cppth = new JoinPath();

			// Every path, step, constraint and field is rebuilt rather than shared, so changing
			// the copy's structure leaves this instance unchanged.
			cppth.AnchorType = pth.AnchorType;

			foreach (JoinStep stp in pth.Steps)
			{
				JoinStep cpstp = new JoinStep();

				cpstp.IsObjTypeRelevant = stp.IsObjTypeRelevant;
				cpstp.ObjTypeName = stp.ObjTypeName;
				cpstp.RelDirection = stp.RelDirection;
				cpstp.RelTypeName = stp.RelTypeName;
				cpstp.SortByPosition = stp.SortByPosition;

				foreach (JoinConstraint cns in stp.Constraints)
				{
					JoinConstraint cpcns = new JoinConstraint();

					cpcns.AttrDefDeclTypeName = cns.AttrDefDeclTypeName;
					cpcns.AttrDefName = cns.AttrDefName;
					cpcns.ConstraintType = cns.ConstraintType;
					cpcns.FieldType = cns.FieldType;
					cpcns.ItemType = cns.ItemType;
					cpcns.Name = cns.Name;
					cpcns.Parameter0Name = cns.Parameter0Name;
					cpcns.Parameter1Name = cns.Parameter1Name;
					cpcns.MatchFirstSubqueryField = cns.MatchFirstSubqueryField;

					// NOTE: do not copy the symbol map!

					if (cns.AddSteps != null)
					{
						// Capacity is preset to the source count because exactly that many items
						// are added.
						cpcns.AddSteps = new List<JoinAddStep>(cns.AddSteps.Count);
						foreach (JoinAddStep cnsstp in cns.AddSteps)
						{
							JoinAddStep cpcnsstp = new JoinAddStep();
							cpcnsstp.RelDirection = cnsstp.RelDirection;
							cpcnsstp.RelTypeName = cnsstp.RelTypeName;
							cpcns.AddSteps.Add(cpcnsstp);
						}
					}

					// Nested subqueries are copied recursively through ICopyableQuerySpecification; the cast throws if
					// a subquery does not implement it.
					if (cns.Subquery != null)
						cpcns.Subquery = ((ICopyableQuerySpecification) cns.Subquery).Copy();

					cpstp.Constraints.Add(cpcns);
				}

				cppth.Steps.Add(cpstp);
			}

			cp.Paths.Add(cppth);
		}

		// copy fields

		foreach (JoinField fld in this.Fields)
		{
			JoinField cpfld = new JoinField();

			cpfld.AttrDefDeclTypeName = fld.AttrDefDeclTypeName;
			cpfld.AttrDefName = fld.AttrDefName;
			cpfld.FieldType = fld.FieldType;
			cpfld.FieldType = fld.FieldType;
			cpfld.ItemType = fld.ItemType;
			cpfld.Name = fld.Name;
			cpfld.PathRefIndex = fld.PathRefIndex;
			cpfld.SortOrder = fld.SortOrder;
			cpfld.SortPriority = fld.SortPriority;
			cpfld.StepRefIndex = fld.StepRefIndex;
			cpfld.Aggregation = fld.Aggregation;
			cpfld.GroupPriority = fld.GroupPriority;

			// NOTE: do not copy the symbol map!

			if (fld.AddSteps != null)
			{
				cpfld.AddSteps = new List<JoinAddStep>(fld.AddSteps.Count);
				foreach (JoinAddStep fldstp in fld.AddSteps)
				{
					JoinAddStep cpfldstp = new JoinAddStep();
					cpfldstp.RelDirection = fldstp.RelDirection;
					cpfldstp.RelTypeName = fldstp.RelTypeName;
					cpfld.AddSteps.Add(cpfldstp);
				}
			}

			cp.Fields.Add(cpfld);
		}

		// copy sql params and constraints

		foreach (JoinSqlParameter fld in this.SqlParameters)
		{
			JoinSqlParameter cpsqlprm = new JoinSqlParameter();

			cpsqlprm.Name = fld.Name;
			cpsqlprm.ValueType = fld.ValueType;

			cp.SqlParameters.Add(cpsqlprm);
		}

		foreach (JoinSqlConstraint fld in this.SqlConstraints)
		{
			JoinSqlConstraint cpsqlcnt = new JoinSqlConstraint();

			cpsqlcnt.SqlExpression = fld.SqlExpression;

			cp.SqlConstraints.Add(cpsqlcnt);
		}

		return (cp);
	}
	#endregion
}

internal class bbxesh
{
	public List<JoinSubpath> rxygjo = new List<JoinSubpath>();
	public int rxygjn;
	public bool rxygjp;
	public bool rxygjq;
	public bool rxygjr;
	public bool rxygjs;
	public bool rxygjt;
	public bool rxygju;
	public bool rxygjv;
	public bool rxygjw;
	public bool rxygjx;
	public bool rxygjy;
	public bool rxygjz;
	public bool rxygka;
	public bool rxygkb;
	public List<string> rxygkc = new List<string>();
	public List<string> rxygkd = new List<string>();
	public List<string> rxygke = new List<string>();
	public bool rxygkf;
	public bool rxygkg;
	public bool rxygkh;
	public bool rxygki;
	public bool rxygkj;
	public bool rxygkk;
	public bool rxygkl;
	public bool rxygkm;
	public bool rxygkn;
	public bool rxygko;
	public bool rxygkp;
	public bool rxygkq;
	public bool rxygkr;
	public List<string> rxygks = new List<string>();
	public List<string> rxygkt = new List<string>();
	public List<string> rxygku = new List<string>();
}

internal class bbxesi
{
	public string[] ulkaix;
	public bool ulkaiy;
	public bool ulkaiz;
	public string ulkaja;
	public string ulkajb;
}
