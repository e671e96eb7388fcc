using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Queries
{
	// Name: FindDocumentationsQueryResult
	// Description: Result of the FindDocumentations query.
	// Modification History
	// Date			Description
	// 13.01.2020	created
	// 06.11.2020	updated to new design
	public class FindDocumentationsQueryResult
	{
		// query result fields
		public String Id;
		/// <summary>
		/// Every field is non-null after Execute: database nulls become empty strings.
		/// </summary>
		public String Name;
		public String Description;
		public String FolderId;
		public String FolderName;
	}	// class FindDocumentationsQueryResult


	// Name: FindDocumentationsQuery
	// Description: Compiled query that returns documentations.
	// Modification History
	// Date			Description
	// 11.01.2021	created from template
	public class FindDocumentationsQuery
	{
		/// <summary>
		/// The repository both compiles and runs the query. The compiled form is static and shared,
		/// so every instance uses whichever repository compiled it first.
		/// </summary>
		private IDatabaseRepository repository;
		
		
		public FindDocumentationsQuery(IDatabaseRepository pRepository)
		{
			repository = pRepository;
		}   // constructor


		// this static variable holds the compiled query
		// for reusing in the Execute() method
		static ICompiledQuery compiledQuery = null;

		// this object is used for locking the Execute() 
		// method to make it thread-safe
		static private Object compileLock = new Object();


		// Name: FindDocumentationsQuery.Execute
		// Description: Executes the query.
		// Modification History
		// Date			Description
		// 13.01.2020	created
		public FindDocumentationsQueryResult[] Execute(
			Boolean 	skipAuthCheck,
			String 		userName,
			Int32 		minAuthLevel,
			Int32 		maxResults)
		{
			// Double-checked locking: the cheap unlocked check skips the lock once the query has
			// been compiled, and the second check inside the lock stops two threads compiling it
			// twice.
			if (compiledQuery == null)
			{
				lock (compileLock)
				{
					if (compiledQuery == null)
					{
						// the query has not been compiled before,
						// so we compile it now:
					
						ICompiledQuery tmpQuery = Compile();

						// The barrier stops the store to compiledQuery from becoming visible
						// before the compiled object is fully built, so a thread that passes the
						// unlocked check never uses a half-built query.
						System.Threading.Thread.MemoryBarrier();
						
						compiledQuery = tmpQuery;
					}                
				}
			}
			
			// get the parameter values object of the
			// statically compiled query and set the
			// parameter values:
			FindQueryParameters queryParam = (FindQueryParameters) compiledQuery.GetParameters();
			// Empty type and folder ids plus folder level 0 leave the search unrestricted beyond
			// the specification: all documentations, without folders.
			queryParam.ObjTypeId = "";
			queryParam.FolderId = "";
			queryParam.MaxFolderLevel = 0;
			// The authorization fields are passed through as given. When skipAuthCheck is false,
			// userName and minAuthLevel decide which rows come back.
			queryParam.SkipAuthCheck = skipAuthCheck;
			queryParam.UserName = userName;
			queryParam.MinAuthLevel = minAuthLevel;
			// Offset 0 with an unpaged specification: maxResults only caps the row count and never
			// pages.
			queryParam.PagingOffset = 0;
			queryParam.MaxResults = maxResults;
			
			// execute query:
			DbTable queryResult = (DbTable) repository.ExecuteQuery(compiledQuery, queryParam);
			
			// get query result field values:
			
			FindDocumentationsQueryResult[] methodResult = new FindDocumentationsQueryResult[queryResult.Rows.Count]; 
			// Column indexes match the field order in CreateSpecification (0 Id to 4 FolderName).
			// Reordering fields there requires the same change here.
			for (Int32 queryRow = 0; queryRow < queryResult.Rows.Count; queryRow++)
			{
				FindDocumentationsQueryResult resultRow = new FindDocumentationsQueryResult(); 
				
				// query field 0: Id
				if ((queryResult[queryRow][0] != null))
				{
					// Casting a non-null value to string assumes the column holds strings; any
					// other type throws InvalidCastException.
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

				// query field 2: Description
				if ((queryResult[queryRow][2] != null))
				{
					resultRow.Description = (System.String) queryResult[queryRow][2];
				}
				else
				{
					resultRow.Description = "";
				}

				// query field 3: FolderId
				if ((queryResult[queryRow][3] != null))
				{
					resultRow.FolderId = (System.String) queryResult[queryRow][3];
				}
				else
				{
					resultRow.FolderId = "";
				}

				// query field 4: FolderName
				if ((queryResult[queryRow][4] != null))
				{
					resultRow.FolderName = (System.String) queryResult[queryRow][4];
				}
				else
				{
					resultRow.FolderName = "";
				}


				methodResult[queryRow] = resultRow;
			}
			
			// No matching rows give an empty array, not null.
			return methodResult;
		}   // Execute


		// Name: FindDocumentationsQuery.CreateSpecification
		// Description: Builds a query specification from
		//				static query and column definitions.
		// Modification History
		// Date			Description
		// 13.01.2020	created
		public FindQuerySpecification CreateSpecification()
		{
			// Field order defines the column indexes that Execute reads, so fields must be added
			// in the same order they are read.
			FindQuerySpecification result = IceNetSdk.CreateFindQuerySpecification();
			result.Name = "FindDocumentations";
			result.IsCount = false;
			result.IsPaged = false;
			result.IsDistinct = false;
			// IsExactType true matches only this type, not subtypes of documentation.
			result.ObjTypeName = "IceNet.Development.Documentation";
			result.IsExactType = true;
			result.Range = FindRange.Global;
			result.CheckAuthorization = true;
			result.AuthorizationTarget = AuthorizedItemType.Object;
			// Empty list: no qualification checks are applied beyond authorization.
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
			result.Fields[2].Name = "Description";
			result.Fields[2].ItemType = FindItemType.Object;
			result.Fields[2].FieldType = FindFieldType.Description;
			result.Fields[2].AttrDefDeclTypeName = "";
			result.Fields[2].AttrDefName = "";
			result.Fields.Add(new FindField());
			result.Fields[3].Name = "FolderId";
			result.Fields[3].ItemType = FindItemType.Object;
			// The folder id and name come from the object's folder even though the range excludes
			// folder objects themselves.
			result.Fields[3].FieldType = FindFieldType.FolderId;
			result.Fields[3].AttrDefDeclTypeName = "";
			result.Fields[3].AttrDefName = "";
			result.Fields.Add(new FindField());
			result.Fields[4].Name = "FolderName";
			result.Fields[4].ItemType = FindItemType.Object;
			result.Fields[4].FieldType = FindFieldType.FolderName;
			result.Fields[4].AttrDefDeclTypeName = "";
			result.Fields[4].AttrDefName = "";
				
			return result;
		}   // CreateSpecification


		// Name: FindDocumentationsQuery.Compile
		// Description: Compiles the query.
		// Modification History
		// Date			Description
		// 13.01.2020	created
		private ICompiledQuery Compile()
		{
			// Runs once per process, under the lock in Execute.
			FindQuerySpecification querySpec = CreateSpecification();
			ICompiledQuery result = repository.CompileQuery(querySpec);
			return result;
		}   // Compile
	}   // class FindDocumentationsQuery 
}   // namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Queries
