/*
 * Runs one fixed find query over Test.CAD.CADRevision objects and turns each returned row into an
 * AllObjectsWithQualifiedPartiesQueryResult. CreateSpecification builds a top-level query whose Id
 * must be In the ObjectId set of a nested subquery named QualifiedObjects. That subquery matches
 * objects whose effective qualified party id equals a UserId parameter under the qualifications
 * PEP.Owner and CAD.PartOwner. The first Execute compiles this specification once into a static
 * field, fills the parameters and maps the rows. GetParameters and the second Execute let a caller
 * compile a specification itself and supply parameters on each call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Test.Base.Database.Query {

	// *********************************
	// *    Compiled Query Executor    *
	// * AllObjectsWithQualifiedParties *
	// *********************************  

	public class AllObjectsWithQualifiedPartiesQueryResult {
		/// <summary>
		/// Row column 0, from spec field "Id"; Name takes column 1 and Master takes column 2,
		/// matching the order of the fields added in CreateSpecification.
		/// </summary>
		public string Id;
		public string Name;
		public string Master;
	}

	public class AllObjectsWithQualifiedPartiesQuery {

		/// <summary>
		/// The repository both compiles and runs queries. Because the compiled query is static, the
		/// repository of whichever instance first reaches Execute is the one that compiles it for
		/// every instance.
		/// </summary>
		public AllObjectsWithQualifiedPartiesQuery(IDatabaseRepository pRepository) {
			m_pRepository = pRepository;
		}

		public AllObjectsWithQualifiedPartiesQueryResult[] Execute(
		string QualifiedObjects_UserId, 
		int maxResults)
		{

			// Double-checked locking: once the query is compiled, the outer test skips the lock.
			// The inner test stops a second thread that waited on the lock from compiling again.
			if (s_pCompiledQuery == null) {
				lock (syncRoot) {
					if (s_pCompiledQuery == null) {
						ICompiledQuery compiledQuery = CreateCompiledQuery();
						// The barrier keeps the compiled object's construction writes ahead of the
						// publishing write, so a thread that sees a non-null value on the unlocked
						// check sees a complete object.
						Thread.MemoryBarrier();
						s_pCompiledQuery = compiledQuery;
					}
				}
			}

			// The compiled query hands out a parameter object shaped like its specification,
			// including a SubqueryParameters entry per subquery. The cast holds because the
			// specification is a find query.
			FindQueryParameters pParams = (FindQueryParameters) s_pCompiledQuery.GetParameters();

			// Every top-level setting is written explicitly. Only MaxResults comes from the
			// caller.
			pParams.ObjTypeId = "";
			pParams.FolderId = "";
			pParams.MaxFolderLevel = 0;
			pParams.SkipAuthCheck = false;
			pParams.UserName = "";
			pParams.MinAuthLevel = 0;
			pParams.PagingOffset = 0;
			pParams.MaxResults = maxResults;

			// The key must equal the subquery Name "QualifiedObjects" set in CreateSpecification,
			// or no subquery parameters are found.
			FindQueryParameters pSubParams_QualifiedObjects = (FindQueryParameters) pParams.SubqueryParameters["QualifiedObjects"];

			// The Name "UserId" binds this value to the subquery constraint whose Parameter0Name
			// is "UserId", feeding its Equal test on the qualified party id.
			FindConstraintValue constraintValue_1 = new FindConstraintValue();
			constraintValue_1.Name = "UserId";
			constraintValue_1.Value = QualifiedObjects_UserId;
			pSubParams_QualifiedObjects.ConstraintValues.Add(constraintValue_1);

			pSubParams_QualifiedObjects.ObjTypeId = "";
			pSubParams_QualifiedObjects.FolderId = "";
			pSubParams_QualifiedObjects.MaxFolderLevel = 0;
			pSubParams_QualifiedObjects.UserName = "";
			pSubParams_QualifiedObjects.MinAuthLevel = 0;

			// The returned table has one column per spec field, in the order Id, Name, Master.
			DbTable table = (DbTable) m_pRepository.ExecuteQuery(s_pCompiledQuery, pParams);

			AllObjectsWithQualifiedPartiesQueryResult[] results = new AllObjectsWithQualifiedPartiesQueryResult[table.Rows.Count];

			// An empty table yields a zero-length array. A null column becomes "", so a row (x, y,
			// null) gives Master = "". A non-null, non-string value throws on the cast.
			for (int i = 0; i < table.Rows.Count; i++) {
				AllObjectsWithQualifiedPartiesQueryResult result = new AllObjectsWithQualifiedPartiesQueryResult();

				if (table[i][0]!=null)
					result.Id = (String) table[i][0];
				else
					result.Id = "";
				if (table[i][1]!=null)
					result.Name = (String) table[i][1];
				else
					result.Name = "";
				if (table[i][2]!=null)
					result.Master = (String) table[i][2];
				else
					result.Master = "";

				results[i] = result;
			}

			return results;
		}

		/// <summary>
		/// Compiles pQuerySpec on every call with no caching. The row mapping assumes the first
		/// three columns are strings laid out like CreateSpecification's fields.
		/// </summary>
		public AllObjectsWithQualifiedPartiesQueryResult[] Execute(
		FindQuerySpecification pQuerySpec, 
		FindQueryParameters pParams)
		{
			ICompiledQuery compiledQuery = m_pRepository.CompileQuery(pQuerySpec);

			DbTable table = (DbTable) m_pRepository.ExecuteQuery(compiledQuery, pParams);

			AllObjectsWithQualifiedPartiesQueryResult[] results = new AllObjectsWithQualifiedPartiesQueryResult[table.Rows.Count];

			for (int i = 0; i < table.Rows.Count; i++) {
				AllObjectsWithQualifiedPartiesQueryResult result = new AllObjectsWithQualifiedPartiesQueryResult();

				if (table[i][0]!=null)
					result.Id = (String) table[i][0];
				else
					result.Id = "";
				if (table[i][1]!=null)
					result.Name = (String) table[i][1];
				else
					result.Name = "";
				if (table[i][2]!=null)
					result.Master = (String) table[i][2];
				else
					result.Master = "";

				results[i] = result;
			}

			return results;
		}

		// CreateParameters :: FindQueryParameters
		public FindQueryParameters GetParameters (
		FindQuerySpecification pQuerySpec, 
		string QualifiedObjects_UserId, 
		int maxResults)
		{
			// Repeats the parameter filling of the first Execute, but on the specification's own
			// parameter object, for use with the second Execute. pQuerySpec must contain a
			// subquery named QualifiedObjects.
			FindQueryParameters pParams = (FindQueryParameters) pQuerySpec.GetParameters();

			pParams.ObjTypeId = "";
			pParams.FolderId = "";
			pParams.MaxFolderLevel = 0;
			pParams.SkipAuthCheck = false;
			pParams.UserName = "";
			pParams.MinAuthLevel = 0;
			pParams.PagingOffset = 0;
			pParams.MaxResults = maxResults;

			FindQueryParameters pSubParams_QualifiedObjects = (FindQueryParameters) pParams.SubqueryParameters["QualifiedObjects"];

			FindConstraintValue constraintValue_1 = new FindConstraintValue();
			constraintValue_1.Name = "UserId";
			constraintValue_1.Value = QualifiedObjects_UserId;
			pSubParams_QualifiedObjects.ConstraintValues.Add(constraintValue_1);

			pSubParams_QualifiedObjects.ObjTypeId = "";
			pSubParams_QualifiedObjects.FolderId = "";
			pSubParams_QualifiedObjects.MaxFolderLevel = 0;
			pSubParams_QualifiedObjects.UserName = "";
			pSubParams_QualifiedObjects.MinAuthLevel = 0;

			return pParams;
		}

		// CreateSpecification :: QuerySpecification
		public FindQuerySpecification CreateSpecification () {
			// Builds the query from scratch on each call. It has global range, no authorization
			// check, one In constraint and three output fields.
			FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();

			spec.Name = "AllObjectsWithQualifiedParties";
			spec.IsCount = false;
			spec.IsPaged = false;
			spec.IsDistinct = false;
			spec.ObjTypeName = "Test.CAD.CADRevision";
			spec.IsExactType = false;
			spec.Range = FindRange.Global;
			spec.CheckAuthorization = false;
			spec.AuthorizationTarget = AuthorizedItemType.Object;
			spec.CheckQualifications.AddRange(new string[] {});
			spec.QualificationTarget = AuthorizedItemType.Object;

			spec.Constraints.Add(new FindConstraint());
			spec.Constraints[0].Name = "";
			spec.Constraints[0].ItemType = FindItemType.Object;
			spec.Constraints[0].FieldType = FindFieldType.Id;
			spec.Constraints[0].AttrDefDeclTypeName = "";
			spec.Constraints[0].AttrDefName = "";
			spec.Constraints[0].Qualifications = null;
			// The In test compares each candidate's Id (FieldType Id) with the values the subquery
			// returns.
			spec.Constraints[0].ConstraintType = FindConstraintType.In;
			spec.Constraints[0].Parameter0Name = "";
			spec.Constraints[0].Parameter1Name = "";
			spec.Constraints[0].Subquery = IceNetSdk.CreateFindQuerySpecification();
			FindQuerySpecification spec_sub_QualifiedObjects = (FindQuerySpecification) spec.Constraints[0].Subquery;
			spec_sub_QualifiedObjects.Name = "QualifiedObjects";
			spec_sub_QualifiedObjects.IsCount = false;
			spec_sub_QualifiedObjects.IsPaged = false;
			spec_sub_QualifiedObjects.IsDistinct = false;
			spec_sub_QualifiedObjects.ObjTypeName = "Core.Object";
			spec_sub_QualifiedObjects.IsExactType = false;
			spec_sub_QualifiedObjects.Range = FindRange.Global;
			spec_sub_QualifiedObjects.CheckAuthorization = false;
			spec_sub_QualifiedObjects.AuthorizationTarget = AuthorizedItemType.Object;
			spec_sub_QualifiedObjects.CheckQualifications.AddRange(new string[] {});
			spec_sub_QualifiedObjects.QualificationTarget = AuthorizedItemType.Object;

			spec_sub_QualifiedObjects.Constraints.Add(new FindConstraint());
			spec_sub_QualifiedObjects.Constraints[0].Name = "";
			spec_sub_QualifiedObjects.Constraints[0].ItemType = FindItemType.Object;
			// The subquery keeps objects whose effective qualified party id, under the listed
			// qualifications, equals the UserId parameter.
			spec_sub_QualifiedObjects.Constraints[0].FieldType = FindFieldType.EffectiveObjectQualifiedPartyId;
			spec_sub_QualifiedObjects.Constraints[0].AttrDefDeclTypeName = "";
			spec_sub_QualifiedObjects.Constraints[0].AttrDefName = "";
			spec_sub_QualifiedObjects.Constraints[0].Qualifications = new string[] {"PEP.Owner", "CAD.PartOwner"};
			spec_sub_QualifiedObjects.Constraints[0].ConstraintType = FindConstraintType.Equal;
			spec_sub_QualifiedObjects.Constraints[0].Parameter0Name = "UserId";
			spec_sub_QualifiedObjects.Constraints[0].Parameter1Name = "";

			// The subquery's single output field, ObjectId, is the value set that the outer In
			// constraint tests against.
			spec_sub_QualifiedObjects.Fields.Add(new FindField());
			spec_sub_QualifiedObjects.Fields[0].Name = "ObjectId";
			spec_sub_QualifiedObjects.Fields[0].ItemType = FindItemType.Object;
			spec_sub_QualifiedObjects.Fields[0].FieldType = FindFieldType.Id;
			spec_sub_QualifiedObjects.Fields[0].AttrDefDeclTypeName = "";
			spec_sub_QualifiedObjects.Fields[0].AttrDefName = "";
			spec_sub_QualifiedObjects.Fields[0].Qualifications = null;


			spec.Fields.Add(new FindField());
			spec.Fields[0].Name = "Id";
			spec.Fields[0].ItemType = FindItemType.Object;
			spec.Fields[0].FieldType = FindFieldType.Id;
			spec.Fields[0].AttrDefDeclTypeName = "";
			spec.Fields[0].AttrDefName = "";
			spec.Fields[0].Qualifications = null;

			spec.Fields.Add(new FindField());
			spec.Fields[1].Name = "Name";
			spec.Fields[1].ItemType = FindItemType.Object;
			spec.Fields[1].FieldType = FindFieldType.Name;
			spec.Fields[1].AttrDefDeclTypeName = "";
			spec.Fields[1].AttrDefName = "";
			spec.Fields[1].Qualifications = null;

			spec.Fields.Add(new FindField());
			spec.Fields[2].Name = "Master";
			// Master is read by stepping from the revision along Test.CAD.AssemblyRevisions in
			// reverse and taking the Name of the object reached.
			spec.Fields[2].AddSteps = new List<FindAddStep>();
			spec.Fields[2].AddSteps.Add(new FindAddStep());
			spec.Fields[2].AddSteps[0].RelTypeName = "Test.CAD.AssemblyRevisions";
			spec.Fields[2].AddSteps[0].RelDirection = RelDirection.Reverse;
			spec.Fields[2].ItemType = FindItemType.Object;
			spec.Fields[2].FieldType = FindFieldType.Name;
			spec.Fields[2].AttrDefDeclTypeName = "";
			spec.Fields[2].AttrDefName = "";
			spec.Fields[2].Qualifications = null;


			return spec;
		}

		// CreateCompiledQuery :: CompiledQuery
		private ICompiledQuery CreateCompiledQuery () {

			// Only called from inside the lock in the first Execute.
			FindQuerySpecification spec = CreateSpecification();

			ICompiledQuery compiledQuery = m_pRepository.CompileQuery (spec);
			return compiledQuery;
		}

		/// <summary>
		/// Static, so it is shared by all instances. It is null until the first Execute compiles
		/// it.
		/// </summary>
		private static ICompiledQuery s_pCompiledQuery = null;
		private IDatabaseRepository m_pRepository;
		private static object syncRoot = new object();
	}
}
