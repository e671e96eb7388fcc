/*
 * Runs a fixed join query that starts at one given object, follows
 * IceNet.UnitOfMeasurement.RelTypeHasAttrUnits forward one step and returns, for each reached
 * object, its name and its ApplicationUnit attribute. CreateSpecification describes the query, and
 * CompileQuery compiles it through the repository. Execute compiles it once, keeps the result in a
 * static field shared by all instances, fills the parameters and maps the result table into
 * YQueryResult values.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Queries
{
	// this file contains C# code corresponding to the following query:
	// PATH FOR root | TYPE (->) "IceNet.UnitOfMeasurement.RelTypeHasAttrUnits"
	// RESULT AttrDefName, @ApplicationUnit = @@
	public class YQuery
	{
		private IDatabaseRepository m_pRepository;
		
		public YQuery(IDatabaseRepository pRepository)
		{
			m_pRepository = pRepository;
		}
		
		/// <summary>
		/// Shared by every instance: the first instance to run Execute compiles through its own
		/// repository, and all later instances reuse that compiled query.
		/// </summary>
		private static ICompiledQuery s_pCompiledQuery = null;
		private static object s_pSyncObject = new object();
		
		public YQueryResult[] Execute(string relTypeUnitsId, int maxResults)
		{
			// Double-checked locking: the outer test skips the lock once a compiled query is
			// present, and the inner test stops two threads that both saw null from compiling it
			// twice.
			if (s_pCompiledQuery == null)
			{
				lock(s_pSyncObject)
				{
					if (s_pCompiledQuery == null)
					{
						ICompiledQuery pCompiledQuery = CompileQuery();
						// The barrier keeps the stores that build the compiled query from being
						// reordered after the publishing store, so a thread reading the field
						// outside the lock does not see a partly built object.
						System.Threading.Thread.MemoryBarrier();
						s_pCompiledQuery = pCompiledQuery;
					}
				}
			}
			JoinQueryParameters pParameters = (JoinQueryParameters)s_pCompiledQuery.GetParameters();
			pParameters.AnchorParameters.Add(new JoinAnchorParameters());
			// The single anchor object is where the path starts; maxResults is passed through
			// unchanged.
			pParameters.AnchorParameters[0].ObjectId = relTypeUnitsId;
			pParameters.SkipAuthCheck = false;
			pParameters.UserName = "";
			pParameters.MinAuthLevel = 0;
			pParameters.PagingOffset = 0;
			pParameters.MaxResults = maxResults;
			DbTable pResults = (DbTable) m_pRepository.ExecuteQuery(s_pCompiledQuery, pParameters);
			// Column order follows the Fields order in CreateSpecification: column 0 is
			// AttrDefName and column 1 is ApplicationUnit. A null cell becomes an empty string
			// rather than null.
			YQueryResult[] arResults = new YQueryResult[pResults.Rows.Count];
			for (int i = 0; i < pResults.Rows.Count; ++i)
			{
				YQueryResult pResult = new YQueryResult();
				if (pResults[i][0]!=null)
					pResult.AttrDefName = (String)pResults[i][0];
				else
					pResult.AttrDefName = "";
				if (pResults[i][1]!=null)
					pResult.ApplicationUnit = (String)pResults[i][1];
				else
					pResult.ApplicationUnit = "";
				arResults[i] = pResult;
			}
			return arResults;
		}
		
		/// <summary>
		/// Both fields refer to step 0 of path 0, the object reached by the single forward step.
		/// The first field takes that object's name, and the second takes its ApplicationUnit
		/// attribute declared by IceNet.UnitOfMeasurement.RelAttrUnit.
		/// </summary>
		public JoinQuerySpecification CreateSpecification()
		{
			JoinQuerySpecification pSpecification = IceNetSdk.CreateJoinQuerySpecification();
			pSpecification.Name = "Y";
			pSpecification.IsCount = false;
			pSpecification.IsPaged = false;
			pSpecification.IsDistinct = false;
			pSpecification.CheckAuthorization = false;
			pSpecification.AuthorizationTarget = AuthorizedItemType.Folder;
			pSpecification.CheckQualifications.AddRange(new String[]{});
			pSpecification.QualificationTarget = AuthorizedItemType.Folder;
			pSpecification.Paths.Add(new JoinPath());
			pSpecification.Paths[0].AnchorType = JoinAnchorType.OneObject;
			pSpecification.Paths[0].Steps.Add(new JoinStep());
			pSpecification.Paths[0].Steps[0].RelTypeName = "IceNet.UnitOfMeasurement.RelTypeHasAttrUnits";
			pSpecification.Paths[0].Steps[0].RelDirection = RelDirection.Forward;
			pSpecification.Paths[0].Steps[0].IsObjTypeRelevant = false;
			pSpecification.Paths[0].Steps[0].ObjTypeName = "";
			pSpecification.Paths[0].Steps[0].SortByPosition = false;
			pSpecification.Fields.Add(new JoinField());
			pSpecification.Fields[0].Name = "AttrDefName";
			pSpecification.Fields[0].PathRefIndex = 0;
			pSpecification.Fields[0].StepRefIndex = 0;
			pSpecification.Fields[0].ItemType = JoinItemType.Object;
			pSpecification.Fields[0].FieldType = JoinFieldType.Name;
			pSpecification.Fields[0].AttrDefDeclTypeName = "";
			pSpecification.Fields[0].AttrDefName = "";
			pSpecification.Fields.Add(new JoinField());
			pSpecification.Fields[1].Name = "ApplicationUnit";
			pSpecification.Fields[1].PathRefIndex = 0;
			pSpecification.Fields[1].StepRefIndex = 0;
			pSpecification.Fields[1].ItemType = JoinItemType.Object;
			pSpecification.Fields[1].FieldType = JoinFieldType.Attribute;
			pSpecification.Fields[1].AttrDefDeclTypeName = "IceNet.UnitOfMeasurement.RelAttrUnit";
			pSpecification.Fields[1].AttrDefName = "ApplicationUnit";
			return pSpecification;
		}
		
		private ICompiledQuery CompileQuery()
		{
			JoinQuerySpecification pSpecification = CreateSpecification();
			return (m_pRepository.CompileQuery(pSpecification));
		}
	}
}
