/*
 * Runs a folder-scoped find query over objects of type IceNet.UnitOfMeasurement.Unit and turns
 * each result row into a GetAllUnitsQueryResult holding name, description, catalog symbol,
 * base-unit flag, base unit and the coefficients A to D. The first Execute call builds the
 * specification, compiles it through the repository and stores the compiled query in a static
 * field that every instance then shares. Each call after that fills the parameters for that
 * compiled query, runs it and maps the columns by position. Column indexes in Execute follow the
 * order in which CreateSpecification adds fields, so the two must change together.
 */
using System;
using System.Threading;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;


namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Queries
{
	#region Query GetAllUnits
	public class GetAllUnitsQuery
	{
		/// <summary>
		/// Used both to compile the query on first use and to execute it on every call.
		/// </summary>
		private IDatabaseRepository m_pRepository;
		public GetAllUnitsQuery(IDatabaseRepository pRepository) { m_pRepository = pRepository; }

		/// <summary>
		/// Shared by all instances and built with the repository of whichever instance first
		/// reaches Execute; later instances reuse it even if they were given a different
		/// repository.
		/// </summary>
		private static ICompiledQuery s_pCompiledQuery = null;
		private static object s_pSyncObject = new object();
		/// <summary>
		/// folderId is the only per-call filter, matching the specification's Folder range;
		/// maxResults is passed through as the row limit.
		/// </summary>
		public GetAllUnitsQueryResult[] Execute(string folderId, int maxResults)
		{
			// Double-checked locking: the outer check skips the lock once compiled, and the inner
			// check stops a thread that waited on the lock from compiling a second time.
			if (s_pCompiledQuery == null)
			{
				lock (s_pSyncObject)
				{
					if (s_pCompiledQuery == null)
					{
						ICompiledQuery pCompiled = CompileQuery();
						// Keeps the writes that build the compiled query from moving after its
						// publication, so a thread passing the unlocked check never sees a
						// half-built object.
						Thread.MemoryBarrier();
						s_pCompiledQuery = pCompiled;
					}
				}
			}

			// Only FolderId and MaxResults depend on the arguments; every other parameter is set
			// to the same constant on each call.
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
			// Sized from the row count, so a query with no matches returns an empty array rather
			// than null.
			GetAllUnitsQueryResult[] pResult = new GetAllUnitsQueryResult[pResultTable.Rows.Count];
			for (int i = 0; i < pResultTable.Rows.Count; i++)
			{
				GetAllUnitsQueryResult pR = new GetAllUnitsQueryResult();
				// Every column falls back to a default when null (empty string, false or 0), so no
				// field of a returned result is ever null; a non-null value of the wrong type
				// makes the cast throw InvalidCastException.
				if (pResultTable[i][0] != null)
				{
					pR.Name = (string)pResultTable[i][0];
				}
				else
				{
					pR.Name = "";
				}
				if (pResultTable[i][1] != null)
				{
					pR.Description = (string)pResultTable[i][1];
				}
				else
				{
					pR.Description = "";
				}
				if (pResultTable[i][2] != null)
				{
					pR.CatalogSymbol = (string)pResultTable[i][2];
				}
				else
				{
					pR.CatalogSymbol = "";
				}
				if (pResultTable[i][3] != null)
				{
					pR.IsBaseUnit = (bool)pResultTable[i][3];
				}
				else
				{
					pR.IsBaseUnit = false;
				}
				if (pResultTable[i][4] != null)
				{
					pR.BaseUnit = (string)pResultTable[i][4];
				}
				else
				{
					pR.BaseUnit = "";
				}
				if (pResultTable[i][5] != null)
				{
					// Unboxing to double needs a boxed double exactly; a boxed float such as 1.0f
					// or a decimal throws instead of converting.
					pR.A = (double)pResultTable[i][5];
				}
				else
				{
					pR.A = 0;
				}
				if (pResultTable[i][6] != null)
				{
					pR.B = (double)pResultTable[i][6];
				}
				else
				{
					pR.B = 0;
				}
				if (pResultTable[i][7] != null)
				{
					pR.C = (double)pResultTable[i][7];
				}
				else
				{
					pR.C = 0;
				}
				if (pResultTable[i][8] != null)
				{
					pR.D = (double)pResultTable[i][8];
				}
				else
				{
					pR.D = 0;
				}
				pResult[i] = pR;
			}
			return pResult;
		}
		/// <summary>
		/// Creates the query specification for the query 'GetAllUnits'.
		/// </summary>
		public FindQuerySpecification CreateSpecification()
		{
			// Builds a new specification on each call, and CompileQuery relies on that.
			FindQuerySpecification pSpecification = IceNetSdk.CreateFindQuerySpecification();

			// set general query properties
			pSpecification.Name = ("GetAllUnits");
			pSpecification.IsCount = (false);
			pSpecification.IsPaged = (false);
			pSpecification.IsDistinct = (false);
			pSpecification.ObjTypeName = ("IceNet.UnitOfMeasurement.Unit");
			pSpecification.IsExactType = (true);
			// Folder range is what makes the FolderId parameter in Execute meaningful.
			pSpecification.Range = (FindRange.Folder);

			// set query authorization parameters
			pSpecification.CheckAuthorization = (false);
			pSpecification.AuthorizationTarget = AuthorizedItemType.Object;
			pSpecification.CheckQualifications.AddRange(new string[] { });
			pSpecification.QualificationTarget = AuthorizedItemType.Object;

			// set query result properties
			pSpecification.Fields.Add(new FindField());
			pSpecification.Fields[0].Name = ("Name");
			pSpecification.Fields[0].ItemType = FindItemType.Object;
			pSpecification.Fields[0].FieldType = FindFieldType.Name;
			pSpecification.Fields[0].AttrDefDeclTypeName = ("");
			pSpecification.Fields[0].AttrDefName = ("");
 
			pSpecification.Fields.Add(new FindField());
			pSpecification.Fields[1].Name = ("Description");
			pSpecification.Fields[1].ItemType = FindItemType.Object;
			pSpecification.Fields[1].FieldType = FindFieldType.Description;
			pSpecification.Fields[1].AttrDefDeclTypeName = ("");
			pSpecification.Fields[1].AttrDefName = ("");
 
			// Fields 2 to 8 read attributes declared on the Unit type by name, giving result
			// columns 2 to 8 in the order Execute reads them.
			pSpecification.Fields.Add(new FindField());
			pSpecification.Fields[2].Name = ("CatalogSymbol");
			pSpecification.Fields[2].ItemType = FindItemType.Object;
			pSpecification.Fields[2].FieldType = FindFieldType.Attribute;
			pSpecification.Fields[2].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.Unit");
			pSpecification.Fields[2].AttrDefName = ("CatalogSymbol");
 
			pSpecification.Fields.Add(new FindField());
			pSpecification.Fields[3].Name = ("IsBaseUnit");
			pSpecification.Fields[3].ItemType = FindItemType.Object;
			pSpecification.Fields[3].FieldType = FindFieldType.Attribute;
			pSpecification.Fields[3].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.Unit");
			pSpecification.Fields[3].AttrDefName = ("IsBaseUnit");
 
			pSpecification.Fields.Add(new FindField());
			pSpecification.Fields[4].Name = ("BaseUnit");
			pSpecification.Fields[4].ItemType = FindItemType.Object;
			pSpecification.Fields[4].FieldType = FindFieldType.Attribute;
			pSpecification.Fields[4].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.Unit");
			pSpecification.Fields[4].AttrDefName = ("BaseUnit");
 
			pSpecification.Fields.Add(new FindField());
			pSpecification.Fields[5].Name = ("A");
			pSpecification.Fields[5].ItemType = FindItemType.Object;
			pSpecification.Fields[5].FieldType = FindFieldType.Attribute;
			pSpecification.Fields[5].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.Unit");
			pSpecification.Fields[5].AttrDefName = ("A");

			pSpecification.Fields.Add(new FindField());
			pSpecification.Fields[6].Name = ("B");
			pSpecification.Fields[6].ItemType = FindItemType.Object;
			pSpecification.Fields[6].FieldType = FindFieldType.Attribute;
			pSpecification.Fields[6].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.Unit");
			pSpecification.Fields[6].AttrDefName = ("B");

			pSpecification.Fields.Add(new FindField());
			pSpecification.Fields[7].Name = ("C");
			pSpecification.Fields[7].ItemType = FindItemType.Object;
			pSpecification.Fields[7].FieldType = FindFieldType.Attribute;
			pSpecification.Fields[7].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.Unit");
			pSpecification.Fields[7].AttrDefName = ("C");

			pSpecification.Fields.Add(new FindField());
			pSpecification.Fields[8].Name = ("D");
			pSpecification.Fields[8].ItemType = FindItemType.Object;
			pSpecification.Fields[8].FieldType = FindFieldType.Attribute;
			pSpecification.Fields[8].AttrDefDeclTypeName = ("IceNet.UnitOfMeasurement.Unit");
			pSpecification.Fields[8].AttrDefName = ("D");

			return pSpecification;
		}
		/// <summary>
		/// Compiles the query 'GetAllUnits'.
		/// </summary>
		private ICompiledQuery CompileQuery()
		{
			// Called only from Execute inside the lock, so the specification is normally compiled
			// once for the type.
			FindQuerySpecification pSpecification = CreateSpecification();
			return m_pRepository.CompileQuery(pSpecification);
		}

	}
	#endregion
}
