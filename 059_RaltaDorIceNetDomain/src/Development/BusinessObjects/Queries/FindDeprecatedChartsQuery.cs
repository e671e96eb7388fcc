using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Queries
{
	// Name: FindDeprecatedChartsQueryResult
	// Description: Result of the FindDeprecatedCharts query.
	// Modification History
	// Date			Description
	// 13.01.2020	created
	public class FindDeprecatedChartsQueryResult
	{
		// query result fields
		public String Id;
		/// <summary>
		/// Every field is non-null after Execute: database nulls become empty strings.
		/// </summary>
		public String Name;
		public String TypeId;
		public String TypeName;
	}	// class FindDeprecatedChartsQueryResult


	// Name: FindDeprecatedChartsQuery
	// Description: Compiled query that returns charts that are based on a type that has been deprecated.
	// Modification History
	// Date			Description
	// 06.12.2020	created from template
	public class FindDeprecatedChartsQuery
	{
		/// <summary>
		/// Compiles and runs the query; the static compiled query is tied to the first repository
		/// that compiles it.
		/// </summary>
		private IDatabaseRepository repository;
		
		
		public FindDeprecatedChartsQuery(IDatabaseRepository pRepository)
		{
			repository = pRepository;
		}   // constructor


		// this static variable holds the compiled query
		// for reusing in the Execute() method
		static ICompiledQuery compiledQuery = null;

		// this object is used for locking the Execute() 
		// method to make it thread-safe
		static private Object compileLock = new Object();


		// Name: FindDeprecatedChartsQuery.Execute
		// Description: Executes the query.
		// Modification History
		// Date			Description
		// 13.01.2020	created
		public FindDeprecatedChartsQueryResult[] Execute(
			Int32 		maxResults)
		{
			// Double-checked lock: compiled once and then reused without locking.
			if (compiledQuery == null)
			{
				lock (compileLock)
				{
					if (compiledQuery == null)
					{
						// the query has not been compiled before,
						// so we compile it now:
					
						ICompiledQuery tmpQuery = Compile();

						// Publishes the compiled query only after it is fully constructed, for
						// threads that read it without the lock.
						System.Threading.Thread.MemoryBarrier();
						
						compiledQuery = tmpQuery;
					}                
				}
			}
			
			// get the parameter values object of the
			// statically compiled query and set the
			// parameter values:
			FindQueryParameters queryParam = (FindQueryParameters) compiledQuery.GetParameters();
			queryParam.ObjTypeId = "";
			queryParam.FolderId = "";
			queryParam.MaxFolderLevel = 0;
			// No user context: the authorization fields are neutral values, and the specification
			// turns the check off.
			queryParam.SkipAuthCheck = false;
			queryParam.UserName = "";
			queryParam.MinAuthLevel = 0;
			queryParam.PagingOffset = 0;
			// Only a row cap; there is no paging.
			queryParam.MaxResults = maxResults;
			
			// execute query:
			DbTable queryResult = (DbTable) repository.ExecuteQuery(compiledQuery, queryParam);
			
			// get query result field values:
			
			FindDeprecatedChartsQueryResult[] methodResult = new FindDeprecatedChartsQueryResult[queryResult.Rows.Count]; 
			// Indexes 0 to 3 follow the field order of CreateSpecification.
			for (Int32 queryRow = 0; queryRow < queryResult.Rows.Count; queryRow++)
			{
				FindDeprecatedChartsQueryResult resultRow = new FindDeprecatedChartsQueryResult(); 
				
				// query field 0: Id
				if ((queryResult[queryRow][0] != null))
				{
					resultRow.Id = (System.String) queryResult[queryRow][0];
				}
				else
				{
					resultRow.Id = "";
				}

				// query field 1: Name
				if ((queryResult[queryRow][1] != null))
				{
					resultRow.Name = (System.String) queryResult[queryRow][1];
				}
				else
				{
					resultRow.Name = "";
				}

				// query field 2: TypeId
				if ((queryResult[queryRow][2] != null))
				{
					resultRow.TypeId = (System.String) queryResult[queryRow][2];
				}
				else
				{
					resultRow.TypeId = "";
				}

				// query field 3: TypeName
				if ((queryResult[queryRow][3] != null))
				{
					resultRow.TypeName = (System.String) queryResult[queryRow][3];
				}
				else
				{
					resultRow.TypeName = "";
				}


				methodResult[queryRow] = resultRow;
			}
			
			// Empty array when no charts match.
			return methodResult;
		}   // Execute


		// Name: FindDeprecatedChartsQuery.CreateSpecification
		// Description: Builds a query specification from
		//				static query and column definitions.
		// Modification History
		// Date			Description
		// 13.01.2020	created
		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification result = IceNetSdk.CreateFindQuerySpecification();
			result.Name = "FindDeprecatedCharts";
			result.IsCount = false;
			result.IsPaged = false;
			result.IsDistinct = false;
			// Searches the core chart type and, because IsExactType is false, all of its subtypes.
			result.ObjTypeName = "Core.Chart";
			result.IsExactType = false;
			result.Range = FindRange.Global;
			// Authorization is off, so every matching chart is returned regardless of user, which
			// is why Execute takes no user.
			result.CheckAuthorization = false;
			result.AuthorizationTarget = AuthorizedItemType.Object;
			result.CheckQualifications.AddRange (new string[] {
				
			});
			result.QualificationTarget = AuthorizedItemType.Object;
			result.Fields.Add(new FindField());
			result.Fields[0].Name = "Id";
			result.Fields[0].ItemType = FindItemType.Object;
			result.Fields[0].FieldType = FindFieldType.Id;
			result.Fields[0].AttrDefDeclTypeName = "";
			result.Fields[0].AttrDefName = "";
			result.Fields.Add(new FindField());
			result.Fields[1].Name = "Name";
			result.Fields[1].ItemType = FindItemType.Object;
			result.Fields[1].FieldType = FindFieldType.Name;
			result.Fields[1].AttrDefDeclTypeName = "";
			result.Fields[1].AttrDefName = "";
			result.Fields.Add(new FindField());
			result.Fields[2].Name = "TypeId";
			result.Fields[2].ItemType = FindItemType.Object;
			// TypeId and TypeName identify the base type of each chart.
			result.Fields[2].FieldType = FindFieldType.TypeId;
			result.Fields[2].AttrDefDeclTypeName = "";
			result.Fields[2].AttrDefName = "";
			result.Fields.Add(new FindField());
			result.Fields[3].Name = "TypeName";
			result.Fields[3].ItemType = FindItemType.Object;
			result.Fields[3].FieldType = FindFieldType.TypeName;
			result.Fields[3].AttrDefDeclTypeName = "";
			result.Fields[3].AttrDefName = "";
				
			return result;
		}   // CreateSpecification


		// Name: FindDeprecatedChartsQuery.Compile
		// Description: Compiles the query.
		// Modification History
		// Date			Description
		// 13.01.2020	created
		private ICompiledQuery Compile()
		{
			// Runs once per process under the lock in Execute.
			FindQuerySpecification querySpec = CreateSpecification();
			ICompiledQuery result = repository.CompileQuery(querySpec);
			return result;
		}   // Compile
	}   // class FindDeprecatedChartsQuery 
}   // namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Queries
