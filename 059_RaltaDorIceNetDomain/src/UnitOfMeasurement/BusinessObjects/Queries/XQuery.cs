/*
 * Runs a join query that starts at one given object, follows its ObjTypeHasAttrUnits relationships
 * forward and returns, for each object reached, its name and its DeclTypeName and ApplicationUnit
 * attributes. As with the find queries, the compiled query is built once under a lock on the first
 * Execute and shared through a static field. Unlike them, authorization checking is on and the
 * caller supplies the skip flag, user name and minimum level used for it.
 */
using System;
using System.Threading;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;


namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Queries
{
	#region Query X
	/// <summary>
	/// Each field is an empty string, never null, when the column is null.
	/// </summary>
	public class XQueryResult
	{
		public string AttrDefName;
		public string DeclTypeName;
		public string ApplicationUnit;
	}
	public class XQuery
	{
		private IDatabaseRepository m_pRepository;
		public XQuery(IDatabaseRepository pRepository) { m_pRepository = pRepository; }

		/// <summary>
		/// Compiled once for the type using the repository of the first instance to call Execute.
		/// </summary>
		private static ICompiledQuery s_pCompiledQuery = null;
		private static object s_pSyncObject = new object();
		/// <summary>
		/// objTypeUnitsId is the anchor object the join starts from; skipAuthCheck, userName and
		/// minAuthLevel are passed straight to the authorization check enabled in the
		/// specification.
		/// </summary>
		public XQueryResult[] Execute(string objTypeUnitsId, bool skipAuthCheck, string userName, int minAuthLevel, int maxResults)
		{
			// Double-checked locking: compile at most once, and the barrier keeps the published
			// reference from being seen before the object is fully built.
			if (s_pCompiledQuery == null)
			{
				lock (s_pSyncObject)
				{
					if (s_pCompiledQuery == null)
					{
						ICompiledQuery pCompiled = CompileQuery();
						Thread.MemoryBarrier();
						s_pCompiledQuery = pCompiled;
					}
				}
			}

			// One anchor entry is supplied for the single path, whose anchor type is OneObject.
			JoinQueryParameters pParameters = (JoinQueryParameters)s_pCompiledQuery.GetParameters();
			pParameters.AnchorParameters.Add(new JoinAnchorParameters());
			pParameters.AnchorParameters[0].ObjectId = objTypeUnitsId;
			pParameters.SkipAuthCheck = skipAuthCheck;
			pParameters.UserName = userName;
			pParameters.MinAuthLevel = minAuthLevel;
			pParameters.PagingOffset = 0;
			pParameters.MaxResults = maxResults;
			DbTable pResultTable = (DbTable)m_pRepository.ExecuteQuery(s_pCompiledQuery, pParameters);
			// Zero rows give an empty array.
			XQueryResult[] pResult = new XQueryResult[pResultTable.Rows.Count];
			for (int i = 0; i < pResultTable.Rows.Count; i++)
			{
				XQueryResult pR = new XQueryResult();
				// Null columns become empty strings; non-string values make the cast throw.
				if (pResultTable[i][0] != null)
				{
					pR.AttrDefName = (string)pResultTable[i][0];
				}
				else
				{
					pR.AttrDefName = "";
				}
				if (pResultTable[i][1] != null)
				{
					pR.DeclTypeName = (string)pResultTable[i][1];
				}
				else
				{
					pR.DeclTypeName = "";
				}
				if (pResultTable[i][2] != null)
				{
					pR.ApplicationUnit = (string)pResultTable[i][2];
				}
				else
				{
					pR.ApplicationUnit = "";
				}
				pResult[i] = pR;
			}
			return pResult;
		}
		/// <summary>
		/// Creates the query specification for the query 'X'.
		/// </summary>
		public JoinQuerySpecification CreateSpecification()
		{
			JoinQuerySpecification pSpecification = IceNetSdk.CreateJoinQuerySpecification();

			// set general query properties
			pSpecification.Name = ("X");
			pSpecification.IsCount = (false);
			pSpecification.IsPaged = (false);
			pSpecification.IsDistinct = (false);

			// set query authorization parameters
			pSpecification.CheckAuthorization = (true);
			pSpecification.AuthorizationTarget = AuthorizedItemType.Object;
			pSpecification.CheckQualifications.AddRange(new string[] { });
			pSpecification.QualificationTarget = AuthorizedItemType.Object;

			// set query result properties
			pSpecification.Paths.Add(new JoinPath());
			// The path starts at exactly one object, supplied as objTypeUnitsId in Execute.
			pSpecification.Paths[0].AnchorType = JoinAnchorType.OneObject;
			pSpecification.Paths[0].Steps.Add(new JoinStep());
			// Follows ObjTypeHasAttrUnits forward from the anchor, the opposite direction to the
			// reverse step used in the ObjAttrUnit find query.
			pSpecification.Paths[0].Steps[0].RelTypeName = ("IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits");
			pSpecification.Paths[0].Steps[0].RelDirection = RelDirection.Forward;
			pSpecification.Paths[0].Steps[0].IsObjTypeRelevant = false;
			pSpecification.Paths[0].Steps[0].ObjTypeName = ("");
			pSpecification.Paths[0].Steps[0].SortByPosition = false;

			pSpecification.Fields.Add(new JoinField());
			pSpecification.Fields[0].Name = ("AttrDefName");
			// Path 0, step 0 means each field is read from the objects reached by that single
			// step.
			pSpecification.Fields[0].PathRefIndex = 0;
			pSpecification.Fields[0].StepRefIndex = 0;

			pSpecification.Fields[0].ItemType = JoinItemType.Object;
			pSpecification.Fields[0].FieldType = JoinFieldType.Name;
			pSpecification.Fields[0].AttrDefDeclTypeName = ("");
			pSpecification.Fields[0].AttrDefName = ("");
 
			pSpecification.Fields.Add(new JoinField());
			pSpecification.Fields[1].Name = ("DeclTypeName");
			pSpecification.Fields[1].PathRefIndex = 0;
			pSpecification.Fields[1].StepRefIndex = 0;

			pSpecification.Fields[1].ItemType = JoinItemType.Object;
			pSpecification.Fields[1].FieldType = JoinFieldType.Attribute;
			// Columns 1 and 2 read attributes declared on ObjAttrUnit from each reached object.
			pSpecification.Fields[1].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.ObjAttrUnit");
			pSpecification.Fields[1].AttrDefName = ("DeclTypeName");
 
			pSpecification.Fields.Add(new JoinField());
			pSpecification.Fields[2].Name = ("ApplicationUnit");
			pSpecification.Fields[2].PathRefIndex = 0;
			pSpecification.Fields[2].StepRefIndex = 0;

			pSpecification.Fields[2].ItemType = JoinItemType.Object;
			pSpecification.Fields[2].FieldType = JoinFieldType.Attribute;
			pSpecification.Fields[2].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.ObjAttrUnit");
			pSpecification.Fields[2].AttrDefName = ("ApplicationUnit");

			return pSpecification;
		}
		/// <summary>
		/// Compiles the query 'X'.
		/// </summary>
		private ICompiledQuery CompileQuery()
		{
			// Called only from Execute while holding the lock.
			JoinQuerySpecification pSpecification = CreateSpecification();
			return m_pRepository.CompileQuery(pSpecification);
		}

	}
	#endregion
}
