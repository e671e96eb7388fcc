/*
 * Runs a folder-scoped find over objects of type IceNet.UnitOfMeasurement.ObjAttrUnit and returns,
 * for each, the name of the object linked to it by the ObjTypeHasAttrUnits relationship, its own
 * name and three of its attributes. The compiled query is built once, on the first Execute, and
 * kept in a static field shared by all instances, with the same double-checked locking as the
 * other find queries. Execute maps result columns by position, so the field order in
 * CreateSpecification fixes the column order.
 */
using System;
using System.Threading;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;


namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Queries
{
	#region Query GetObjTypeAttrUnits
	/// <summary>
	/// Result row: Execute replaces every null column with an empty string, so none of these fields
	/// is left null.
	/// </summary>
	public class GetObjTypeAttrUnitsQueryResult
	{
		public string ObjTypeName;
		public string AttrDefName;
		public string DeclTypeName;
		public string ApplicationUnit;
		public string Format;
	}
	public class GetObjTypeAttrUnitsQuery
	{
		private IDatabaseRepository m_pRepository;
		public GetObjTypeAttrUnitsQuery(IDatabaseRepository pRepository) { m_pRepository = pRepository; }

		/// <summary>
		/// Shared across instances and compiled with the repository of the first instance that
		/// calls Execute.
		/// </summary>
		private static ICompiledQuery s_pCompiledQuery = null;
		private static object s_pSyncObject = new object();
		/// <summary>
		/// Only folderId and maxResults vary per call; paging, authorization and type filters are
		/// fixed.
		/// </summary>
		public GetObjTypeAttrUnitsQueryResult[] Execute(string folderId, int maxResults)
		{
			// Outer check avoids locking after compilation; inner check prevents a second compile
			// by a thread that was waiting.
			if (s_pCompiledQuery == null)
			{
				lock (s_pSyncObject)
				{
					if (s_pCompiledQuery == null)
					{
						ICompiledQuery pCompiled = CompileQuery();
						// Orders the construction writes before publication so unlocked readers
						// never see a partly built query.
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
			// Zero rows produce an empty array.
			GetObjTypeAttrUnitsQueryResult[] pResult = new GetObjTypeAttrUnitsQueryResult[pResultTable.Rows.Count];
			for (int i = 0; i < pResultTable.Rows.Count; i++)
			{
				GetObjTypeAttrUnitsQueryResult pR = new GetObjTypeAttrUnitsQueryResult();
				// Casts throw InvalidCastException if a column holds a non-string value.
				if (pResultTable[i][0] != null)
				{
					pR.ObjTypeName = (string)pResultTable[i][0];
				}
				else
				{
					pR.ObjTypeName = "";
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
					pR.DeclTypeName = (string)pResultTable[i][2];
				}
				else
				{
					pR.DeclTypeName = "";
				}
				if (pResultTable[i][3] != null)
				{
					pR.ApplicationUnit = (string)pResultTable[i][3];
				}
				else
				{
					pR.ApplicationUnit = "";
				}
				if (pResultTable[i][4] != null)
				{
					pR.Format = (string)pResultTable[i][4];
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
		/// Creates the query specification for the query 'GetObjTypeAttrUnits'.
		/// </summary>
		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification pSpecification = IceNetSdk.CreateFindQuerySpecification();

			// set general query properties
			pSpecification.Name = ("GetObjTypeAttrUnits");
			pSpecification.IsCount = (false);
			pSpecification.IsPaged = (false);
			pSpecification.IsDistinct = (false);
			pSpecification.ObjTypeName = ("IceNet.UnitOfMeasurement.ObjAttrUnit");
			pSpecification.IsExactType = (true);
			pSpecification.Range = (FindRange.Folder);

			// set query authorization parameters
			pSpecification.CheckAuthorization = (false);
			pSpecification.AuthorizationTarget = AuthorizedItemType.Object;
			pSpecification.CheckQualifications.AddRange(new string[] { });
			pSpecification.QualificationTarget = AuthorizedItemType.Object;

			// set query result properties
			pSpecification.Fields.Add(new FindField());
			// Field 0 adds a step along ObjTypeHasAttrUnits in the reverse direction, so this Name
			// comes from the related object at the other end, not from the ObjAttrUnit found.
			pSpecification.Fields[0].Name = ("ObjTypeName");
			pSpecification.Fields[0].AddSteps = new System.Collections.Generic.List<FindAddStep>();
			pSpecification.Fields[0].AddSteps.Add(new FindAddStep());
			pSpecification.Fields[0].AddSteps[0].RelTypeName = ("IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits");
			pSpecification.Fields[0].AddSteps[0].RelDirection = RelDirection.Reverse;
			pSpecification.Fields[0].ItemType = FindItemType.Object;
			pSpecification.Fields[0].FieldType = FindFieldType.Name;
			pSpecification.Fields[0].AttrDefDeclTypeName = ("");
			pSpecification.Fields[0].AttrDefName = ("");
 
			pSpecification.Fields.Add(new FindField());
			// Despite its label, this column is the found object's own Name, not an attribute
			// read.
			pSpecification.Fields[1].Name = ("AttrDefName");
			pSpecification.Fields[1].ItemType = FindItemType.Object;
			pSpecification.Fields[1].FieldType = FindFieldType.Name;
			pSpecification.Fields[1].AttrDefDeclTypeName = ("");
			pSpecification.Fields[1].AttrDefName = ("");
 
			pSpecification.Fields.Add(new FindField());
			// Fields 2 to 4 read attributes declared on ObjAttrUnit and become columns 2 to 4 in
			// Execute.
			pSpecification.Fields[2].Name = ("DeclTypeName");
			pSpecification.Fields[2].ItemType = FindItemType.Object;
			pSpecification.Fields[2].FieldType = FindFieldType.Attribute;
			pSpecification.Fields[2].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.ObjAttrUnit");
			pSpecification.Fields[2].AttrDefName = ("DeclTypeName");
 
			pSpecification.Fields.Add(new FindField());
			pSpecification.Fields[3].Name = ("ApplicationUnit");
			pSpecification.Fields[3].ItemType = FindItemType.Object;
			pSpecification.Fields[3].FieldType = FindFieldType.Attribute;
			pSpecification.Fields[3].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.ObjAttrUnit");
			pSpecification.Fields[3].AttrDefName = ("ApplicationUnit");
 
			pSpecification.Fields.Add(new FindField());
			pSpecification.Fields[4].Name = ("Format");
			pSpecification.Fields[4].ItemType = FindItemType.Object;
			pSpecification.Fields[4].FieldType = FindFieldType.Attribute;
			pSpecification.Fields[4].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.ObjAttrUnit");
			pSpecification.Fields[4].AttrDefName = ("Format");

			return pSpecification;
		}
		/// <summary>
		/// Compiles the query 'GetObjTypeAttrUnits'.
		/// </summary>
		private ICompiledQuery CompileQuery()
		{
			// Reached only from Execute under the lock.
			FindQuerySpecification pSpecification = CreateSpecification();
			return m_pRepository.CompileQuery(pSpecification);
		}

	}
	#endregion
}
