using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Queries
{
	// Name: FindPackageChartsQueryResult
	// Description: Result of the FindPackageCharts query.
	// Modification History
	// Date			Description
	// 13.01.2020	created
	// 06.11.2020	updated to new design
	public class FindPackageChartsQueryResult
	{
		// query result fields
		public String Id;
		/// <summary>
		/// Execute leaves every field non-null, turning database nulls into empty strings.
		/// </summary>
		public String Name;
		public String Description;
		public String TypeId;
		public String TypeName;
		public String TypeDisplayName;
		public String FolderId;
	}	// class FindPackageChartsQueryResult


	// Name: FindPackageChartsQuery
	// Description: Compiled query that returns charts which are associated with a specified package.
	// Modification History
	// Date			Description
	// 11.01.2021	created from template
	public class FindPackageChartsQuery
	{
		/// <summary>
		/// Used for compiling and executing. The compiled query is static, so it is bound to the
		/// repository of the first instance that calls Execute.
		/// </summary>
		private IDatabaseRepository repository;
		
		
		public FindPackageChartsQuery(IDatabaseRepository pRepository)
		{
			repository = pRepository;
		}   // constructor


		// this static variable holds the compiled query
		// for reusing in the Execute() method
		static ICompiledQuery compiledQuery = null;

		// this object is used for locking the Execute() 
		// method to make it thread-safe
		static private Object compileLock = new Object();


		// Name: FindPackageChartsQuery.Execute
		// Description: Executes the query.
		// Modification History
		// Date			Description
		// 13.01.2020	created
		public FindPackageChartsQueryResult[] Execute(
			Boolean 	skipAuthCheck,
			String 		userName,
			Int32 		minAuthLevel,
			String 		packageName,
			Int32 		maxResults)
		{
			// Double-checked locking so that only one thread compiles; later calls skip the lock.
			if (compiledQuery == null)
			{
				lock (compileLock)
				{
					if (compiledQuery == null)
					{
						// the query has not been compiled before,
						// so we compile it now:
					
						ICompiledQuery tmpQuery = Compile();

						// The barrier makes the compiled object fully visible before its reference
						// is published to other threads.
						System.Threading.Thread.MemoryBarrier();
						
						compiledQuery = tmpQuery;
					}                
				}
			}
			
			// get the parameter values object of the
			// statically compiled query and set the
			// parameter values:
			FindQueryParameters queryParam = (FindQueryParameters) compiledQuery.GetParameters();
			// The name "packageName" must equal Parameter0Name of constraint 0 in
			// CreateSpecification, or the value is not bound to the constraint.
			FindConstraintValue constraintValue0 = new FindConstraintValue();
			constraintValue0.Name = "packageName";
			constraintValue0.Value = packageName;
			// The value is added to the ConstraintValues of the object returned by GetParameters.
			queryParam.ConstraintValues.Add(constraintValue0);
			queryParam.ObjTypeId = "";
			queryParam.FolderId = "";
			queryParam.MaxFolderLevel = 0;
			// When skipAuthCheck is false, results are filtered for userName at minAuthLevel or
			// above.
			queryParam.SkipAuthCheck = skipAuthCheck;
			queryParam.UserName = userName;
			queryParam.MinAuthLevel = minAuthLevel;
			queryParam.PagingOffset = 0;
			// Caps the number of rows; the offset stays 0 because the specification is not paged.
			queryParam.MaxResults = maxResults;
			
			// execute query:
			DbTable queryResult = (DbTable) repository.ExecuteQuery(compiledQuery, queryParam);
			
			// get query result field values:
			
			FindPackageChartsQueryResult[] methodResult = new FindPackageChartsQueryResult[queryResult.Rows.Count]; 
			// Indexes 0 to 6 follow the field order of CreateSpecification: Id, Name, Description,
			// TypeId, TypeName, TypeDisplayName, FolderId.
			for (Int32 queryRow = 0; queryRow < queryResult.Rows.Count; queryRow++)
			{
				FindPackageChartsQueryResult resultRow = new FindPackageChartsQueryResult(); 
				
				// query field 0: Id
				if ((queryResult[queryRow][0] != null))
				{
					// A non-string value in a column throws InvalidCastException; only null is
					// mapped to an empty string.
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

				// query field 3: TypeId
				if ((queryResult[queryRow][3] != null))
				{
					resultRow.TypeId = (System.String) queryResult[queryRow][3];
				}
				else
				{
					resultRow.TypeId = "";
				}

				// query field 4: TypeName
				if ((queryResult[queryRow][4] != null))
				{
					resultRow.TypeName = (System.String) queryResult[queryRow][4];
				}
				else
				{
					resultRow.TypeName = "";
				}

				// query field 5: TypeDisplayName
				if ((queryResult[queryRow][5] != null))
				{
					resultRow.TypeDisplayName = (System.String) queryResult[queryRow][5];
				}
				else
				{
					resultRow.TypeDisplayName = "";
				}

				// query field 6: FolderId
				if ((queryResult[queryRow][6] != null))
				{
					resultRow.FolderId = (System.String) queryResult[queryRow][6];
				}
				else
				{
					resultRow.FolderId = "";
				}


				methodResult[queryRow] = resultRow;
			}
			
			// Empty array when the package has no charts.
			return methodResult;
		}   // Execute


		// Name: FindPackageChartsQuery.CreateSpecification
		// Description: Builds a query specification from
		//				static query and column definitions.
		// Modification History
		// Date			Description
		// 13.01.2020	created
		public FindQuerySpecification CreateSpecification()
		{
			// The field list order fixes the column indexes used in Execute.
			FindQuerySpecification result = IceNetSdk.CreateFindQuerySpecification();
			result.Name = "FindPackageCharts";
			result.IsCount = false;
			result.IsPaged = false;
			result.IsDistinct = false;
			result.ObjTypeName = "IceNet.Development.Chart";
			// IsExactType false includes charts of subtypes, so every chart kind in the package is
			// returned.
			result.IsExactType = false;
			result.Range = FindRange.Global;
			result.CheckAuthorization = true;
			result.AuthorizationTarget = AuthorizedItemType.Object;
			result.CheckQualifications.AddRange (new string[] {
				
			});
			result.QualificationTarget = AuthorizedItemType.Object;
			// The single constraint keeps objects whose PackageName string attribute, declared on
			// the chart type, equals the runtime parameter.
			result.Constraints.Add(new FindConstraint());
			result.Constraints[0].Name = "";
			result.Constraints[0].ItemType = FindItemType.Object;
			// AttrStrValAny compares against the attribute's string value.
			result.Constraints[0].FieldType = FindFieldType.Attribute;
			result.Constraints[0].AttrDefDeclTypeName = "IceNet.Development.Chart";
			result.Constraints[0].AttrDefName = "PackageName";
			result.Constraints[0].ConstraintType = FindConstraintType.Equal;
			// Bound by name from Execute. Parameter1Name stays empty because EqualsParams here
			// uses one value.
			result.Constraints[0].Parameter0Name = "packageName";
			result.Constraints[0].Parameter1Name = "";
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
			result.Fields[3].Name = "TypeId";
			result.Fields[3].ItemType = FindItemType.Object;
			// BaseType supplies the type id and the next two fields its name and display name, so
			// one chart row carries its type.
			result.Fields[3].FieldType = FindFieldType.TypeId;
			result.Fields[3].AttrDefDeclTypeName = "";
			result.Fields[3].AttrDefName = "";
			result.Fields.Add(new FindField());
			result.Fields[4].Name = "TypeName";
			result.Fields[4].ItemType = FindItemType.Object;
			result.Fields[4].FieldType = FindFieldType.TypeName;
			result.Fields[4].AttrDefDeclTypeName = "";
			result.Fields[4].AttrDefName = "";
			result.Fields.Add(new FindField());
			result.Fields[5].Name = "TypeDisplayName";
			result.Fields[5].ItemType = FindItemType.Object;
			result.Fields[5].FieldType = FindFieldType.TypeDisplayName;
			result.Fields[5].AttrDefDeclTypeName = "";
			result.Fields[5].AttrDefName = "";
			result.Fields.Add(new FindField());
			result.Fields[6].Name = "FolderId";
			result.Fields[6].ItemType = FindItemType.Object;
			result.Fields[6].FieldType = FindFieldType.FolderId;
			result.Fields[6].AttrDefDeclTypeName = "";
			result.Fields[6].AttrDefName = "";
				
			return result;
		}   // CreateSpecification


		// Name: FindPackageChartsQuery.Compile
		// Description: Compiles the query.
		// Modification History
		// Date			Description
		// 13.01.2020	created
		private ICompiledQuery Compile()
		{
			// Called once, inside the lock in Execute.
			FindQuerySpecification querySpec = CreateSpecification();
			ICompiledQuery result = repository.CompileQuery(querySpec);
			return result;
		}   // Compile
	}   // class FindPackageChartsQuery 
}   // namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Queries
