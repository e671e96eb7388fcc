/*
 * Runs a fixed expand query that starts at an anchor object and follows the
 * Test.CAD.AssemblyStructure relation forward one step. It keeps only reached objects whose
 * Test.CAD.AssemblyRevisions target has a file content size at most SmallerThan. Each row gives
 * three values of the reached object and five of its revision's file, mapped into a
 * ComponentFilesQueryResult. The first Execute compiles CreateSpecification once into a static
 * field shared across instances and then binds the anchor, size limit and row cap. GetParameters
 * and the second Execute let a caller supply its own specification and parameters, compiling on
 * each call.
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
	// *       ComponentFilesQuery        *
	// *********************************  

	public class ComponentFilesQuery {

		/// <summary>
		/// The repository compiles and runs the query. The first instance to reach Execute is the
		/// one whose repository compiles the shared static query.
		/// </summary>
		public ComponentFilesQuery(IDatabaseRepository pRepository) {
			m_pRepository = pRepository;
		}

		/// <summary>
		/// anchorObjectId is the expand start point, SmallerThan is the inclusive file-size limit,
		/// and maxResults caps the row count.
		/// </summary>
		public ComponentFilesQueryResult[] Execute(
		string anchorObjectId, 
		long SmallerThan, 
		int maxResults)
		{

			// Double-checked locking: the outer test avoids the lock once compiled, and the inner
			// test keeps two racing threads from both compiling.
			if (s_pCompiledQuery == null) {
				lock (syncRoot) {
					if (s_pCompiledQuery == null) {
						ICompiledQuery compiledQuery = CreateCompiledQuery();
						// The barrier orders the compiled object's construction before its
						// publication, so an unlocked reader never sees a half-built query.
						Thread.MemoryBarrier();
						s_pCompiledQuery = compiledQuery;
					}
				}
			}

			// The cast holds because the specification is an expand query, whose parameters carry
			// the anchor and constraint values directly rather than per subquery.
			ExpandQueryParameters pParams = (ExpandQueryParameters) s_pCompiledQuery.GetParameters();

			pParams.AnchorObjectId = anchorObjectId;
			pParams.SkipAuthCheck = false;
			pParams.UserName = "";
			pParams.MinAuthLevel = 0;

			// "SmallerThan" matches the step constraint's Parameter0Name. That constraint is
			// LessThanOrEqual, so with SmallerThan = 1000 a revision file of 1000 bytes is kept
			// and one of 1001 is dropped.
			ExpandConstraintValue constraintValue_1 = new ExpandConstraintValue();
			constraintValue_1.Name = "SmallerThan";
			constraintValue_1.Value = SmallerThan;
			pParams.ConstraintValues.Add(constraintValue_1);

			// The offset stays 0 because the specification sets IsPaged false.
			pParams.PagingOffset = 0;
			pParams.MaxResults = maxResults;

			// The table columns follow the eight spec fields in order, from MasterId at 0 to
			// RevisionFileHash at 7.
			DbTable table = (DbTable) m_pRepository.ExecuteQuery(s_pCompiledQuery, pParams);

			ComponentFilesQueryResult[] results = new ComponentFilesQueryResult[table.Rows.Count];

			for (int i = 0; i < table.Rows.Count; i++) {
				ComponentFilesQueryResult result = new ComponentFilesQueryResult();

				if (table[i][0]!=null)
					result.MasterId = (String) table[i][0];
				else
					result.MasterId = "";
				if (table[i][1]!=null)
					result.MasterName = (String) table[i][1];
				else
					result.MasterName = "";
				if (table[i][2]!=null)
					result.MasterType = (String) table[i][2];
				else
					result.MasterType = "";
				if (table[i][3]!=null)
					result.RevisionName = (String) table[i][3];
				else
					result.RevisionName = "";
				// Columns 4 and 6 are cast to long. A null in them becomes 0, so a missing value
				// and a real 0 read the same.
				if (table[i][4]!=null)
					result.RevisionFileVersion = (long) table[i][4];
				else
					result.RevisionFileVersion = 0;
				if (table[i][5]!=null)
					result.RevisionFileName = (String) table[i][5];
				else
					result.RevisionFileName = "";
				if (table[i][6]!=null)
					result.RevisionFileSize = (long) table[i][6];
				else
					result.RevisionFileSize = 0;
				if (table[i][7]!=null)
					result.RevisionFileHash = (String) table[i][7];
				else
					result.RevisionFileHash = "";

				results[i] = result;
			}

			return results;
		}

		/// <summary>
		/// Compiles pQuerySpec on every call with no caching. The mapping assumes the eight columns
		/// have CreateSpecification's order and types: strings, except longs at 4 and 6.
		/// </summary>
		public ComponentFilesQueryResult[] Execute(
		ExpandQuerySpecification pQuerySpec, 
		ExpandQueryParameters pParams)
		{
			ICompiledQuery compiledQuery = m_pRepository.CompileQuery(pQuerySpec);

			DbTable table = (DbTable) m_pRepository.ExecuteQuery(compiledQuery, pParams);

			ComponentFilesQueryResult[] results = new ComponentFilesQueryResult[table.Rows.Count];

			for (int i = 0; i < table.Rows.Count; i++) {
				ComponentFilesQueryResult result = new ComponentFilesQueryResult();

				if (table[i][0]!=null)
					result.MasterId = (String) table[i][0];
				else
					result.MasterId = "";
				if (table[i][1]!=null)
					result.MasterName = (String) table[i][1];
				else
					result.MasterName = "";
				if (table[i][2]!=null)
					result.MasterType = (String) table[i][2];
				else
					result.MasterType = "";
				if (table[i][3]!=null)
					result.RevisionName = (String) table[i][3];
				else
					result.RevisionName = "";
				if (table[i][4]!=null)
					result.RevisionFileVersion = (long) table[i][4];
				else
					result.RevisionFileVersion = 0;
				if (table[i][5]!=null)
					result.RevisionFileName = (String) table[i][5];
				else
					result.RevisionFileName = "";
				if (table[i][6]!=null)
					result.RevisionFileSize = (long) table[i][6];
				else
					result.RevisionFileSize = 0;
				if (table[i][7]!=null)
					result.RevisionFileHash = (String) table[i][7];
				else
					result.RevisionFileHash = "";

				results[i] = result;
			}

			return results;
		}

		// CreateParameters :: ExpandQueryParameters
		public ExpandQueryParameters GetParameters (
		ExpandQuerySpecification pQuerySpec, 
		string anchorObjectId, 
		long SmallerThan, 
		int maxResults)
		{
			// Fills the specification's own parameter object the same way as the first Execute,
			// for passing to the second Execute.
			ExpandQueryParameters pParams = (ExpandQueryParameters) pQuerySpec.GetParameters();

			pParams.AnchorObjectId = anchorObjectId;
			pParams.SkipAuthCheck = false;
			pParams.UserName = "";
			pParams.MinAuthLevel = 0;

			ExpandConstraintValue constraintValue_1 = new ExpandConstraintValue();
			constraintValue_1.Name = "SmallerThan";
			constraintValue_1.Value = SmallerThan;
			pParams.ConstraintValues.Add(constraintValue_1);

			pParams.PagingOffset = 0;
			pParams.MaxResults = maxResults;

			return pParams;
		}

		// CreateSpecification :: QuerySpecification
		public ExpandQuerySpecification CreateSpecification () {
			// Builds a new specification on each call, with no authorization check and one expand
			// step.
			ExpandQuerySpecification spec = IceNetSdk.CreateExpandQuerySpecification();

			spec.Name = "ComponentFiles";
			spec.IsCount = false;
			spec.IsPaged = false;
			spec.IsDistinct = false;
			// Any lets the anchor be an object of any type.
			spec.AnchorType = ExpandAnchorType.Any;
			spec.CheckAuthorization = false;
			spec.AuthorizationTarget = AuthorizedItemType.Object;
			spec.CheckQualifications.AddRange(new string[] {});
			spec.QualificationTarget = AuthorizedItemType.Object;

			// The single step follows Test.CAD.AssemblyStructure forward from the anchor. Object
			// type is not filtered, and results are not sorted by position.
			spec.Steps.Add(new ExpandStep());
			spec.Steps[0].RelTypeName = "Test.CAD.AssemblyStructure";
			spec.Steps[0].RelDirection = RelDirection.Forward;
			spec.Steps[0].IsObjTypeRelevant = false;
			spec.Steps[0].ObjTypeName = "";
			spec.Steps[0].SortByPosition = false;

			// The constraint is not tested on the step object itself. It first follows
			// Test.CAD.AssemblyRevisions forward, then compares that object's file content size to
			// the SmallerThan parameter.
			spec.Steps[0].Constraints.Add(new ExpandConstraint());
			spec.Steps[0].Constraints[0].Name = "";
			spec.Steps[0].Constraints[0].AddSteps = new List<ExpandAddStep>();
			spec.Steps[0].Constraints[0].AddSteps.Add(new ExpandAddStep());
			spec.Steps[0].Constraints[0].AddSteps[0].RelTypeName = "Test.CAD.AssemblyRevisions";
			spec.Steps[0].Constraints[0].AddSteps[0].RelDirection = RelDirection.Forward;
			spec.Steps[0].Constraints[0].ItemType = ExpandItemType.Object;
			spec.Steps[0].Constraints[0].FieldType = ExpandFieldType.FileContentSize;
			spec.Steps[0].Constraints[0].AttrDefDeclTypeName = "";
			spec.Steps[0].Constraints[0].AttrDefName = "";
			spec.Steps[0].Constraints[0].ConstraintType = ExpandConstraintType.LessThanOrEqual;
			spec.Steps[0].Constraints[0].Parameter0Name = "SmallerThan";
			spec.Steps[0].Constraints[0].Parameter1Name = "";

			// Fields 0 to 2 have StepRefIndex 0 and no add steps, so they read the Id, Name and
			// type name of the object reached by step 0.
			spec.Fields.Add(new ExpandField());
			spec.Fields[0].Name = "MasterId";
			spec.Fields[0].StepRefIndex = 0;
			spec.Fields[0].ItemType = ExpandItemType.Object;
			spec.Fields[0].FieldType = ExpandFieldType.Id;
			spec.Fields[0].AttrDefDeclTypeName = "";
			spec.Fields[0].AttrDefName = "";

			spec.Fields.Add(new ExpandField());
			spec.Fields[1].Name = "MasterName";
			spec.Fields[1].StepRefIndex = 0;
			spec.Fields[1].ItemType = ExpandItemType.Object;
			spec.Fields[1].FieldType = ExpandFieldType.Name;
			spec.Fields[1].AttrDefDeclTypeName = "";
			spec.Fields[1].AttrDefName = "";

			spec.Fields.Add(new ExpandField());
			spec.Fields[2].Name = "MasterType";
			spec.Fields[2].StepRefIndex = 0;
			spec.Fields[2].ItemType = ExpandItemType.Object;
			spec.Fields[2].FieldType = ExpandFieldType.TypeName;
			spec.Fields[2].AttrDefDeclTypeName = "";
			spec.Fields[2].AttrDefName = "";

			spec.Fields.Add(new ExpandField());
			spec.Fields[3].Name = "RevisionName";
			// Fields 3 to 7 each add the same forward Test.CAD.AssemblyRevisions hop from the step
			// 0 object. They read the name, file version, file name, content size and content hash
			// of the object reached.
			spec.Fields[3].AddSteps = new List<ExpandAddStep>();
			spec.Fields[3].AddSteps.Add(new ExpandAddStep());
			spec.Fields[3].AddSteps[0].RelTypeName = "Test.CAD.AssemblyRevisions";
			spec.Fields[3].AddSteps[0].RelDirection = RelDirection.Forward;
			spec.Fields[3].StepRefIndex = 0;
			spec.Fields[3].ItemType = ExpandItemType.Object;
			spec.Fields[3].FieldType = ExpandFieldType.Name;
			spec.Fields[3].AttrDefDeclTypeName = "";
			spec.Fields[3].AttrDefName = "";

			spec.Fields.Add(new ExpandField());
			spec.Fields[4].Name = "RevisionFileVersion";
			spec.Fields[4].AddSteps = new List<ExpandAddStep>();
			spec.Fields[4].AddSteps.Add(new ExpandAddStep());
			spec.Fields[4].AddSteps[0].RelTypeName = "Test.CAD.AssemblyRevisions";
			spec.Fields[4].AddSteps[0].RelDirection = RelDirection.Forward;
			spec.Fields[4].StepRefIndex = 0;
			spec.Fields[4].ItemType = ExpandItemType.Object;
			spec.Fields[4].FieldType = ExpandFieldType.FileVersion;
			spec.Fields[4].AttrDefDeclTypeName = "";
			spec.Fields[4].AttrDefName = "";

			spec.Fields.Add(new ExpandField());
			spec.Fields[5].Name = "RevisionFileName";
			spec.Fields[5].AddSteps = new List<ExpandAddStep>();
			spec.Fields[5].AddSteps.Add(new ExpandAddStep());
			spec.Fields[5].AddSteps[0].RelTypeName = "Test.CAD.AssemblyRevisions";
			spec.Fields[5].AddSteps[0].RelDirection = RelDirection.Forward;
			spec.Fields[5].StepRefIndex = 0;
			spec.Fields[5].ItemType = ExpandItemType.Object;
			spec.Fields[5].FieldType = ExpandFieldType.FileName;
			spec.Fields[5].AttrDefDeclTypeName = "";
			spec.Fields[5].AttrDefName = "";

			spec.Fields.Add(new ExpandField());
			spec.Fields[6].Name = "RevisionFileSize";
			spec.Fields[6].AddSteps = new List<ExpandAddStep>();
			spec.Fields[6].AddSteps.Add(new ExpandAddStep());
			spec.Fields[6].AddSteps[0].RelTypeName = "Test.CAD.AssemblyRevisions";
			spec.Fields[6].AddSteps[0].RelDirection = RelDirection.Forward;
			spec.Fields[6].StepRefIndex = 0;
			spec.Fields[6].ItemType = ExpandItemType.Object;
			spec.Fields[6].FieldType = ExpandFieldType.FileContentSize;
			spec.Fields[6].AttrDefDeclTypeName = "";
			spec.Fields[6].AttrDefName = "";

			spec.Fields.Add(new ExpandField());
			spec.Fields[7].Name = "RevisionFileHash";
			spec.Fields[7].AddSteps = new List<ExpandAddStep>();
			spec.Fields[7].AddSteps.Add(new ExpandAddStep());
			spec.Fields[7].AddSteps[0].RelTypeName = "Test.CAD.AssemblyRevisions";
			spec.Fields[7].AddSteps[0].RelDirection = RelDirection.Forward;
			spec.Fields[7].StepRefIndex = 0;
			spec.Fields[7].ItemType = ExpandItemType.Object;
			spec.Fields[7].FieldType = ExpandFieldType.FileContentHash;
			spec.Fields[7].AttrDefDeclTypeName = "";
			spec.Fields[7].AttrDefName = "";


			return spec;
		}

		// CreateCompiledQuery :: CompiledQuery
		private ICompiledQuery CreateCompiledQuery () {

			// Only called from inside the lock in the first Execute.
			ExpandQuerySpecification spec = CreateSpecification();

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
