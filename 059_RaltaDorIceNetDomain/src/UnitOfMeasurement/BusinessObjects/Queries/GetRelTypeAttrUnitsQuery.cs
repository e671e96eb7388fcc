/*
 * Runs a folder-scoped find over objects of type IceNet.UnitOfMeasurement.RelAttrUnit and returns,
 * for each, the name of the object related through RelTypeHasAttrUnits, its own name, application
 * unit and format. The structure is the same as the object-type variant: a static compiled query
 * built once under a lock on the first Execute, fixed parameters apart from folder and row limit,
 * and column-by-position mapping to a result whose string fields are never null.
 */
using System;
using System.Threading;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;


namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Queries
{
	#region Query GetRelTypeAttrUnits
	/// <summary>
	/// Four columns, in the same order as the fields added in CreateSpecification.
	/// </summary>
	public class GetRelTypeAttrUnitsQueryResult
	{
		public string RelTypeName;
		public string AttrDefName;
		public string ApplicationUnit;
		public string Format;
	}
	public class GetRelTypeAttrUnitsQuery
	{
		private IDatabaseRepository m_pRepository;
		public GetRelTypeAttrUnitsQuery(IDatabaseRepository pRepository) { m_pRepository = pRepository; }

		/// <summary>
		/// Static and shared, so the first caller's repository compiles it for all instances.
		/// </summary>
		private static ICompiledQuery s_pCompiledQuery = null;
		private static object s_pSyncObject = new object();
		/// <summary>
		/// Authorization is switched off in the specification and SkipAuthCheck and UserName are
		/// fixed, so callers can only choose folder and limit.
		/// </summary>
		public GetRelTypeAttrUnitsQueryResult[] Execute(string folderId, int maxResults)
		{
			// Double-checked locking around the one-time compile; the barrier below keeps the
			// published reference from being seen before the object is complete.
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

			FindQueryParameters pParameters = (FindQueryParameters)s_pCompiledQuery.GetParameters();
			pParameters.ObjTypeId = "";
			pParameters.FolderId = folderId;
			pParameters.MaxFolderLevel = 0;
			pParameters.SkipAuthCheck = false;
			pParameters.UserName = "";
			pParameters.MinAuthLevel = 0;
			pParameters.PagingOffset = 0;
			pParameters.MaxResults = maxResults;
			DbTable pResultTable = (DbTable)m_pRepository.ExecuteQuery(s_pCompiledQuery, pParameters);
			// Empty result gives an empty array.
			GetRelTypeAttrUnitsQueryResult[] pResult = new GetRelTypeAttrUnitsQueryResult[pResultTable.Rows.Count];
			for (int i = 0; i < pResultTable.Rows.Count; i++)
			{
				GetRelTypeAttrUnitsQueryResult pR = new GetRelTypeAttrUnitsQueryResult();
				// Null columns become empty strings; a non-string value makes the cast throw.
				if (pResultTable[i][0] != null)
				{
					pR.RelTypeName = (string)pResultTable[i][0];
				}
				else
				{
					pR.RelTypeName = "";
				}
				if (pResultTable[i][1] != null)
				{
					pR.AttrDefName = (string)pResultTable[i][1];
				}
				else
				{
					pR.AttrDefName = "";
				}
				if (pResultTable[i][2] != null)
				{
					pR.ApplicationUnit = (string)pResultTable[i][2];
				}
				else
				{
					pR.ApplicationUnit = "";
				}
				if (pResultTable[i][3] != null)
				{
					pR.Format = (string)pResultTable[i][3];
				}
				else
				{
					pR.Format = "";
				}
				pResult[i] = pR;
			}
			return pResult;
		}
		/// <summary>
		/// Creates the query specification for the query 'GetRelTypeAttrUnits'.
		/// </summary>
		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification pSpecification = IceNetSdk.CreateFindQuerySpecification();

			// set general query properties
			pSpecification.Name = ("GetRelTypeAttrUnits");
			pSpecification.IsCount = (false);
			pSpecification.IsPaged = (false);
			pSpecification.IsDistinct = (false);
			pSpecification.ObjTypeName = ("IceNet.UnitOfMeasurement.RelAttrUnit");
			pSpecification.IsExactType = (true);
			pSpecification.Range = (FindRange.Folder);

			// set query authorization parameters
			pSpecification.CheckAuthorization = (false);
			pSpecification.AuthorizationTarget = AuthorizedItemType.Object;
			pSpecification.CheckQualifications.AddRange(new string[] { });
			pSpecification.QualificationTarget = AuthorizedItemType.Object;

			// set query result properties
			pSpecification.Fields.Add(new FindField());
			// The reverse step along RelTypeHasAttrUnits makes column 0 the name of the related
			// object rather than of the RelAttrUnit itself.
			pSpecification.Fields[0].Name = ("RelTypeName");
			pSpecification.Fields[0].AddSteps = new System.Collections.Generic.List<FindAddStep>();
			pSpecification.Fields[0].AddSteps.Add(new FindAddStep());
			pSpecification.Fields[0].AddSteps[0].RelTypeName = ("IceNet.UnitOfMeasurement.RelTypeHasAttrUnits");
			pSpecification.Fields[0].AddSteps[0].RelDirection = RelDirection.Reverse;
			pSpecification.Fields[0].ItemType = FindItemType.Object;
			pSpecification.Fields[0].FieldType = FindFieldType.Name;
			pSpecification.Fields[0].AttrDefDeclTypeName = ("");
			pSpecification.Fields[0].AttrDefName = ("");
 
			pSpecification.Fields.Add(new FindField());
			// Column 1 is the found object's own Name.
			pSpecification.Fields[1].Name = ("AttrDefName");
			pSpecification.Fields[1].ItemType = FindItemType.Object;
			pSpecification.Fields[1].FieldType = FindFieldType.Name;
			pSpecification.Fields[1].AttrDefDeclTypeName = ("");
			pSpecification.Fields[1].AttrDefName = ("");
 
			pSpecification.Fields.Add(new FindField());
			// Columns 2 and 3 read attributes declared on RelAttrUnit.
			pSpecification.Fields[2].Name = ("ApplicationUnit");
			pSpecification.Fields[2].ItemType = FindItemType.Object;
			pSpecification.Fields[2].FieldType = FindFieldType.Attribute;
			pSpecification.Fields[2].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.RelAttrUnit");
			pSpecification.Fields[2].AttrDefName = ("ApplicationUnit");
 
			pSpecification.Fields.Add(new FindField());
			pSpecification.Fields[3].Name = ("Format");
			pSpecification.Fields[3].ItemType = FindItemType.Object;
			pSpecification.Fields[3].FieldType = FindFieldType.Attribute;
			pSpecification.Fields[3].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.RelAttrUnit");
			pSpecification.Fields[3].AttrDefName = ("Format");

			return pSpecification;
		}
		/// <summary>
		/// Compiles the query 'GetRelTypeAttrUnits'.
		/// </summary>
		private ICompiledQuery CompileQuery()
		{
			// Invoked only from Execute while holding the lock.
			FindQuerySpecification pSpecification = CreateSpecification();
			return m_pRepository.CompileQuery(pSpecification);
		}

	}
	#endregion
}
