/*
 * Builds an expand query that walks the CustomerBookings relation forward from an anchor object
 * and keeps a reached object only if three conditions hold: its name matches a pattern, its id is
 * in a subquery of bookings created after a given date, and its name or description equals a given
 * text. Each result row is then mapped to a result object of four strings. The first Execute
 * overload compiles the specification once into a static field shared by all instances and fills
 * new parameter values on every call. The remaining public methods let a caller build the
 * specification and parameters and run them, compiling on every call. Result columns are read by
 * position, so the order of Fields in CreateSpecification (Id, Name, Description, Type) must match
 * the indexes used in both Execute methods.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
	/// <summary>
	/// Wraps the compiled query of the IceNet repository.
	/// </summary>
	public class BookingsOfCustomerWithSqlParametersQuery
	{
		/// <summary>
		/// The repository compiles the shared query on first use and runs every query of this
		/// instance.
		/// </summary>
		public BookingsOfCustomerWithSqlParametersQuery(IDatabaseRepository pRepository)
		{
			m_pRepository = pRepository;
		}

		/// <summary>
		/// Executes the query.
		/// </summary>
		public BookingsOfCustomerWithSqlParametersQueryResult[] Execute(System.String anchorObjectId,System.String NamePattern,System.String SomeText,System.DateTime BookingsWithNewDate_OldDate,System.Int32 maxResults)
		{
			// The outer check skips the lock once the query exists. The inner check stops a thread
			// that waited on the lock from compiling a second time.
			if (s_pCompiledQuery == null)
			{
				lock(s_pMutex)
				{
					if (s_pCompiledQuery == null)
					{
						ICompiledQuery pNewQuery = this.CompileQuery();
						// The barrier makes the fully built compiled query visible to other
						// threads before the reference is published. A thread passing the unlocked
						// outer check then never sees a partly constructed object.
						System.Threading.Thread.MemoryBarrier();
						s_pCompiledQuery = pNewQuery;
					}
				}
			}

			// The cast holds because the cached query is compiled from an
			// ExpandQuerySpecification. The values set below are matched by name to the parameters
			// declared in CreateSpecification.
			ExpandQueryParameters param = (ExpandQueryParameters)s_pCompiledQuery.GetParameters();

			// initialize parameters

			param.AnchorObjectId = anchorObjectId;

			param.SkipAuthCheck = false;
			param.UserName = "";
			param.MinAuthLevel = 0;

			ExpandConstraintValue v = null;

			// This name must equal Parameter0Name of the Like constraint on step 0, or the pattern
			// is not bound.
			v = new ExpandConstraintValue();
			v.Name = "NamePattern";
			v.Value = NamePattern;
			param.ConstraintValues.Add(v);

			// SomeText is the SQL parameter that appears twice in the step's SQL constraint
			// expression, so one value is compared against both Name and Description.
			v = new ExpandConstraintValue();
			v.Name = "SomeText";
			v.Value = SomeText;
			param.ConstraintValues.Add(v);

			// Results start at offset zero, and maxResults is passed through unchanged as the row
			// limit.
			param.PagingOffset = 0;
			param.MaxResults = maxResults;

			// Subquery parameters are looked up by the subquery's Name, "BookingsWithNewDate", set
			// in CreateSpecification. Renaming either side breaks this lookup.
			FindQueryParameters pSubqueryParams0 = (FindQueryParameters)param.SubqueryParameters["BookingsWithNewDate"];
			FindConstraintValue cv = null;

			// OldDate binds to the subquery's DateTime SQL parameter in "{BookingCreatedOn} >
			// {OldDate}". Only bookings created strictly after this value enter the id set.
			cv = new FindConstraintValue();
			cv.Name = "OldDate";
			cv.Value = BookingsWithNewDate_OldDate;
			pSubqueryParams0.ConstraintValues.Add(cv);

			pSubqueryParams0.ObjTypeId = "";
			pSubqueryParams0.FolderId = "";
			pSubqueryParams0.MaxFolderLevel = 0;

			pSubqueryParams0.UserName = "";
			pSubqueryParams0.MinAuthLevel = 0;

			DbTable rs = (DbTable)m_pRepository.ExecuteQuery(s_pCompiledQuery, param);

			// The array is sized to the row count, so a query matching nothing returns an empty
			// array rather than null.
			BookingsOfCustomerWithSqlParametersQueryResult[] results = new BookingsOfCustomerWithSqlParametersQueryResult[rs.Rows.Count];

			for (int r = 0; r < rs.Rows.Count; r++)
			{
				BookingsOfCustomerWithSqlParametersQueryResult res = new BookingsOfCustomerWithSqlParametersQueryResult();
				// A null column becomes an empty string, so no field of a result is null. For
				// example, a row ("b1", null, "d", "Booking") yields Name "" and keeps the other
				// three values.
				if (rs[r][0] != null)
					res.Id = (System.String)rs[r][0];
				else
					res.Id = "";
				if (rs[r][1] != null)
					res.Name = (System.String)rs[r][1];
				else
					res.Name = "";
				if (rs[r][2] != null)
					res.Description = (System.String)rs[r][2];
				else
					res.Description = "";
				if (rs[r][3] != null)
					res.Type = (System.String)rs[r][3];
				else
					res.Type = "";

				results[r] = res;
			}

			return results;
		}

		/// <summary>
		/// Executes the query.
		/// </summary>
		/// <remarks>For backward compatibility. The query may be recompiled.</remarks>
		public BookingsOfCustomerWithSqlParametersQueryResult[] Execute(ExpandQuerySpecification pQuerySpec,ExpandQueryParameters pParams)
		{
			// The caller's specification is compiled on every call and the static cached query is
			// left untouched. Repeated calls therefore pay the compile cost each time.
			ICompiledQuery pQuery = m_pRepository.CompileQuery(pQuerySpec);

			DbTable rs = (DbTable)m_pRepository.ExecuteQuery(pQuery, pParams);

			// The caller's specification must select four string columns in the order Id, Name,
			// Description, Type. Otherwise the casts below fail or the values land in the wrong
			// properties.
			BookingsOfCustomerWithSqlParametersQueryResult[] results = new BookingsOfCustomerWithSqlParametersQueryResult[rs.Rows.Count];

			for (int r = 0; r < rs.Rows.Count; r++)
			{
				BookingsOfCustomerWithSqlParametersQueryResult res = new BookingsOfCustomerWithSqlParametersQueryResult();
				if (rs[r][0] != null)
					res.Id = (System.String)rs[r][0];
				else
					res.Id = "";
				if (rs[r][1] != null)
					res.Name = (System.String)rs[r][1];
				else
					res.Name = "";
				if (rs[r][2] != null)
					res.Description = (System.String)rs[r][2];
				else
					res.Description = "";
				if (rs[r][3] != null)
					res.Type = (System.String)rs[r][3];
				else
					res.Type = "";

				results[r] = res;
			}

			return results;
		}

		/// <summary>
		/// Initialize parameters.
		/// </summary>
		/// <remarks>For backward compatibility.</remarks>
		public ExpandQueryParameters GetParameters(ExpandQuerySpecification pQuerySpec,System.String anchorObjectId,System.String NamePattern,System.String SomeText,System.DateTime BookingsWithNewDate_OldDate,System.Int32 maxResults)
		{
			// The caller's specification must declare a subquery named "BookingsWithNewDate" that
			// yields FindQueryParameters, or the lookup and cast below fail. The values set here
			// mirror those in Execute.
			ExpandQueryParameters param = (ExpandQueryParameters)pQuerySpec.GetParameters();

			// initialize parameters

			param.AnchorObjectId = anchorObjectId;

			param.SkipAuthCheck = false;
			param.UserName = "";
			param.MinAuthLevel = 0;

			ExpandConstraintValue v = null;

			v = new ExpandConstraintValue();
			v.Name = "NamePattern";
			v.Value = NamePattern;
			param.ConstraintValues.Add(v);

			v = new ExpandConstraintValue();
			v.Name = "SomeText";
			v.Value = SomeText;
			param.ConstraintValues.Add(v);

			param.PagingOffset = 0;
			param.MaxResults = maxResults;

			FindQueryParameters pSubqueryParams0 = (FindQueryParameters)param.SubqueryParameters["BookingsWithNewDate"];
			FindConstraintValue cv = null;

			cv = new FindConstraintValue();
			cv.Name = "OldDate";
			cv.Value = BookingsWithNewDate_OldDate;
			pSubqueryParams0.ConstraintValues.Add(cv);

			pSubqueryParams0.ObjTypeId = "";
			pSubqueryParams0.FolderId = "";
			pSubqueryParams0.MaxFolderLevel = 0;

			pSubqueryParams0.UserName = "";
			pSubqueryParams0.MinAuthLevel = 0;

			return param;
		}

		/// <summary>
		/// Create the query specification
		/// </summary>
		/// <remarks>For backward compatibility.</remarks>
		public ExpandQuerySpecification CreateSpecification()
		{
			// The specification is one expand step with two constraints, one of them a find
			// subquery, four output fields and one SQL constraint. The parameter names chosen here
			// are the names that Execute and GetParameters fill in.
			ExpandQuerySpecification pSpec = IceNetSdk.CreateExpandQuerySpecification();

			pSpec.Name = "BookingsOfCustomerWithSqlParameters";
			pSpec.IsCount = false;
			pSpec.IsPaged = false;
			pSpec.IsDistinct = false;
			pSpec.AnchorType = ExpandAnchorType.Any;
			pSpec.CheckAuthorization = false;
			pSpec.AuthorizationTarget = AuthorizedItemType.Object;
			pSpec.CheckQualifications.AddRange(new string[] {  });
			pSpec.QualificationTarget = AuthorizedItemType.Object;

			// The single step follows CustomerBookings forward from the anchor. Every field below
			// refers to it through StepRefIndex 0.
			pSpec.Steps.Add(new ExpandStep());
			pSpec.Steps[0].RelTypeName = "RaltaDor.ICR.CustomerBookings";
			pSpec.Steps[0].RelDirection = RelDirection.Forward;
			pSpec.Steps[0].IsObjTypeRelevant = false;
			pSpec.Steps[0].ObjTypeName = "";
			pSpec.Steps[0].SortByPosition = false;

			// Keeps objects whose Name is Like the NamePattern parameter.
			pSpec.Steps[0].Constraints.Add(new ExpandConstraint());
			pSpec.Steps[0].Constraints[0].Name = "";
			pSpec.Steps[0].Constraints[0].ItemType = ExpandItemType.Object;
			pSpec.Steps[0].Constraints[0].FieldType = ExpandFieldType.Name;
			pSpec.Steps[0].Constraints[0].AttrDefDeclTypeName = "";
			pSpec.Steps[0].Constraints[0].AttrDefName = "";
			pSpec.Steps[0].Constraints[0].ConstraintType = ExpandConstraintType.Like;
			pSpec.Steps[0].Constraints[0].Parameter0Name = "NamePattern";
			pSpec.Steps[0].Constraints[0].Parameter1Name = "";

			// Keeps only objects whose Id is in the set produced by the subquery attached below.
			pSpec.Steps[0].Constraints.Add(new ExpandConstraint());
			pSpec.Steps[0].Constraints[1].Name = "";
			pSpec.Steps[0].Constraints[1].ItemType = ExpandItemType.Object;
			pSpec.Steps[0].Constraints[1].FieldType = ExpandFieldType.Id;
			pSpec.Steps[0].Constraints[1].AttrDefDeclTypeName = "";
			pSpec.Steps[0].Constraints[1].AttrDefName = "";
			pSpec.Steps[0].Constraints[1].ConstraintType = ExpandConstraintType.IsIncludedInSet;
			pSpec.Steps[0].Constraints[1].Parameter0Name = "";
			pSpec.Steps[0].Constraints[1].Parameter1Name = "";
			pSpec.Steps[0].Constraints[1].Subquery = IceNetSdk.CreateFindQuerySpecification();

			FindQuerySpecification pSubquerySpec0 = (FindQuerySpecification)pSpec.Steps[0].Constraints[1].Subquery;
			pSubquerySpec0.Name = "BookingsWithNewDate";
			pSubquerySpec0.IsCount = false;
			pSubquerySpec0.IsPaged = false;
			pSubquerySpec0.IsDistinct = false;
			pSubquerySpec0.ObjTypeName = "RaltaDor.ICR.Booking";
			pSubquerySpec0.IsExactType = false;
			// The subquery searches RaltaDor.ICR.Booking objects over a folder-tree range and does
			// not require the exact type.
			pSubquerySpec0.Range = FindRange.FolderTree;
			pSubquerySpec0.CheckAuthorization = false;
			pSubquerySpec0.AuthorizationTarget = AuthorizedItemType.Object;
			pSubquerySpec0.CheckQualifications.AddRange(new string[] {  });
			pSubquerySpec0.QualificationTarget = AuthorizedItemType.Object;

			// The constraint's name, BookingCreatedOn, is the placeholder that the subquery's SQL
			// expression refers to. It exposes the creation time for comparison.
			pSubquerySpec0.Constraints.Add(new FindConstraint());
			pSubquerySpec0.Constraints[0].Name = "BookingCreatedOn";
			pSubquerySpec0.Constraints[0].ItemType = FindItemType.Object;
			pSubquerySpec0.Constraints[0].FieldType = FindFieldType.CreatedOn;
			pSubquerySpec0.Constraints[0].AttrDefDeclTypeName = "";
			pSubquerySpec0.Constraints[0].AttrDefName = "";
			pSubquerySpec0.Constraints[0].Qualifications = null;
			pSubquerySpec0.Constraints[0].ConstraintType = FindConstraintType.Equal;
			pSubquerySpec0.Constraints[0].Parameter0Name = "";
			pSubquerySpec0.Constraints[0].Parameter1Name = "";

			pSubquerySpec0.SqlParameters.Add(new FindSqlParameter());
			pSubquerySpec0.SqlParameters[0].Name = "OldDate";
			pSubquerySpec0.SqlParameters[0].ValueType = AttrValueType.DateTime;

			pSubquerySpec0.SqlConstraints.Add(new FindSqlConstraint());
			pSubquerySpec0.SqlConstraints[0].SqlExpression = "{BookingCreatedOn} > {OldDate}";

			// The subquery's only field is the object Id, and that column forms the set used by
			// the IsIncludedInSet constraint.
			pSubquerySpec0.Fields.Add(new FindField());
			pSubquerySpec0.Fields[0].Name = "Id2";
			pSubquerySpec0.Fields[0].ItemType = FindItemType.Object;
			pSubquerySpec0.Fields[0].FieldType = FindFieldType.Id;
			pSubquerySpec0.Fields[0].AttrDefDeclTypeName = "";
			pSubquerySpec0.Fields[0].AttrDefName = "";
			pSubquerySpec0.Fields[0].Qualifications = null;

			// Field order fixes the column indexes 0 to 3 that Execute reads.
			pSpec.Fields.Add(new ExpandField());
			pSpec.Fields[0].Name = "Id";
			pSpec.Fields[0].StepRefIndex = 0;
			pSpec.Fields[0].ItemType = ExpandItemType.Object;
			pSpec.Fields[0].FieldType = ExpandFieldType.Id;
			pSpec.Fields[0].AttrDefDeclTypeName = "";
			pSpec.Fields[0].AttrDefName = "";

			pSpec.Fields.Add(new ExpandField());
			pSpec.Fields[1].Name = "Name";
			pSpec.Fields[1].StepRefIndex = 0;
			pSpec.Fields[1].ItemType = ExpandItemType.Object;
			pSpec.Fields[1].FieldType = ExpandFieldType.Name;
			pSpec.Fields[1].AttrDefDeclTypeName = "";
			pSpec.Fields[1].AttrDefName = "";

			pSpec.Fields.Add(new ExpandField());
			pSpec.Fields[2].Name = "Description";
			pSpec.Fields[2].StepRefIndex = 0;
			pSpec.Fields[2].ItemType = ExpandItemType.Object;
			pSpec.Fields[2].FieldType = ExpandFieldType.Description;
			pSpec.Fields[2].AttrDefDeclTypeName = "";
			pSpec.Fields[2].AttrDefName = "";

			pSpec.Fields.Add(new ExpandField());
			pSpec.Fields[3].Name = "Type";
			pSpec.Fields[3].StepRefIndex = 0;
			pSpec.Fields[3].ItemType = ExpandItemType.Object;
			pSpec.Fields[3].FieldType = ExpandFieldType.TypeName;
			pSpec.Fields[3].AttrDefDeclTypeName = "";
			pSpec.Fields[3].AttrDefName = "";

			pSpec.SqlParameters.Add(new ExpandSqlParameter());
			pSpec.SqlParameters[0].Name = "SomeText";
			pSpec.SqlParameters[0].ValueType = AttrValueType.String;

			// The placeholders {Name} and {Description} refer to the fields declared above, and
			// {SomeText} to the string parameter. A row passes when either value equals the text
			// exactly.
			pSpec.SqlConstraints.Add(new ExpandSqlConstraint());
			pSpec.SqlConstraints[0].SqlExpression = "{Name} = {SomeText} OR {Description} = {SomeText}";

			return pSpec;
		}

		/// <summary>
		/// Compile the query.
		/// </summary>
		private ICompiledQuery CompileQuery()
		{
			// Called only from the locked path of Execute.
			ExpandQuerySpecification pSpec = this.CreateSpecification();

			return m_pRepository.CompileQuery(pSpec);
		}

		/// <summary>
		/// The compiled query is shared by all instances. It is compiled with the repository of the
		/// first instance whose Execute reaches it, and later instances reuse it whatever
		/// repository they hold.
		/// </summary>
		private static ICompiledQuery s_pCompiledQuery = null;
		private static object s_pMutex = new object();
		private IDatabaseRepository m_pRepository;
	}
}
