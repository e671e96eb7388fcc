/*
 * Loads records of the exact type "IceNet.UserManagement.User" whose Key is in a set supplied by
 * the caller, and maps each row into a FindUserDataQueryResult. It matches FindAllUserDataQuery
 * except for one InSet constraint on the object key, which is bound at run time through a
 * parameter named "userKeys". CreateSpecification describes the constraint and fifteen output
 * fields, and CompileFindQuery compiles that description through the repository. Execute compiles
 * it once into a static cache, binds the key set and the folder, runs the query and maps the table
 * by column position. The cache is shared by all instances and is built with the repository of the
 * first instance that calls Execute.
 */
using System;
using System.Collections.Generic;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries
{
	/// <summary>
	/// Instances only hold a repository; the compiled query is static and shared between them.
	/// </summary>
	public class FindSelectedUserDataQuery
	{
		/// <summary>
		/// The repository is used for both compiling and running the query, and it is not checked
		/// for null here.
		/// </summary>
		public FindSelectedUserDataQuery(IDatabaseRepository pRepository)
		{
			this.pRepository = pRepository;
		}

		/// <summary>
		/// Returns one result per row, in repository order, and an empty array when nothing
		/// matches. userKeys and maxResults are passed on without any null, empty or range check,
		/// so how an empty set or a zero limit is treated is up to the repository.
		/// </summary>
		public FindUserDataQueryResult[] Execute(string folderId, string[] userKeys, int maxResults)
		{
			// Double-checked locking: the outer test skips the lock once the query is cached, and
			// the inner test stops two threads that both saw null from compiling twice.
			if (findSelectedUserDataQuery == null)
			{
				lock(lock_findSelectedUserDataQuery) {
					if (findSelectedUserDataQuery == null)
					{
						ICompiledQuery compiledQuery = CompileFindQuery();
						// The barrier stops the store of the reference from moving ahead of the
						// writes that build the compiled query, so readers outside the lock never
						// see a partly built object.
						System.Threading.Thread.MemoryBarrier();
						findSelectedUserDataQuery = compiledQuery;
					}
				}
			}
			// The cast throws InvalidCastException if the compiled query hands back a different
			// parameter type.
			RaltaDor.IceNet.Core.Database.Query.FindQueryParameters queryParameters = 
				(RaltaDor.IceNet.Core.Database.Query.FindQueryParameters) findSelectedUserDataQuery.GetParameters();
			// A new constraint value is built on each call. Its Name must stay identical to
			// Parameter0Name of Constraints[0] in CreateSpecification, since that shared string is
			// what ties the key set to the constraint.
			RaltaDor.IceNet.Core.Database.Query.FindConstraintValue queryParameterConstraintValue0 = 
				new RaltaDor.IceNet.Core.Database.Query.FindConstraintValue();
			queryParameterConstraintValue0.Name = "userKeys";
			queryParameterConstraintValue0.Value = userKeys;
			queryParameters.ConstraintValues.Add(queryParameterConstraintValue0);
			// Parameters the query does not take from the caller are fixed at empty strings, zeros
			// and false; only the key set, FolderId and MaxResults change between calls.
			queryParameters.ObjTypeId = "";
			queryParameters.FolderId = folderId;
			queryParameters.MaxFolderLevel = 0;
			queryParameters.SkipAuthCheck = false;
			queryParameters.UserName = "";
			queryParameters.MinAuthLevel = 0;
			queryParameters.PagingOffset = 0;
			queryParameters.MaxResults = maxResults;
			// The result is cast to DbTable, and its rows are read by column index.
			RaltaDor.IceNet.Core.Database.Query.DbTable queryResult = 
				(RaltaDor.IceNet.Core.Database.Query.DbTable) pRepository.ExecuteQuery(findSelectedUserDataQuery, queryParameters);
			var result = new FindUserDataQueryResult[queryResult.Rows.Count];
			// Each column is handled the same way. A null cell becomes an empty string,
			// DateTimeUtils.MinValueUtc or 0L; otherwise it is cast to the field's type, and a
			// cell of any other type throws InvalidCastException.
			for(int C = 0; C < queryResult.Rows.Count; C++) {
				FindUserDataQueryResult row2 = new FindUserDataQueryResult();
				// Column indices follow the order of Fields in CreateSpecification, where Id is
				// added first; the one constraint adds no column.
				if (queryResult[C][0] != null) {
					row2.Id = (string) queryResult[C][0];
				} else { 
					row2.Id = "";
				}
				if (queryResult[C][1] != null) {
					row2.Name = (string) queryResult[C][1];
				} else { 
					row2.Name = "";
				}
				if (queryResult[C][2] != null) {
					row2.Key = (string) queryResult[C][2];
				} else { 
					row2.Key = "";
				}
				if (queryResult[C][3] != null) {
					row2.FirstName = (string) queryResult[C][3];
				} else { 
					row2.FirstName = "";
				}
				if (queryResult[C][4] != null) {
					row2.LastName = (string) queryResult[C][4];
				} else { 
					row2.LastName = "";
				}
				if (queryResult[C][5] != null) {
					row2.EmailAddress = (string) queryResult[C][5];
				} else { 
					row2.EmailAddress = "";
				}
				if (queryResult[C][6] != null) {
					row2.PhoneNumber = (string) queryResult[C][6];
				} else { 
					row2.PhoneNumber = "";
				}
				if (queryResult[C][7] != null) {
					row2.MobilePhoneNumber = (string) queryResult[C][7];
				} else { 
					row2.MobilePhoneNumber = "";
				}
				if (queryResult[C][8] != null) {
					row2.Department = (string) queryResult[C][8];
				} else { 
					row2.Department = "";
				}
				if (queryResult[C][9] != null) {
					row2.Company = (string) queryResult[C][9];
				} else { 
					row2.Company = "";
				}
				// IsActiveUntilAssigned is set only for a non-null ActiveUntil, so callers can
				// tell a stored date from the MinValueUtc default. A null cell leaves the flag at
				// the result object's initial value.
				if (queryResult[C][10] != null) {
					row2.ActiveUntil = (DateTime) queryResult[C][10];
					row2.IsActiveUntilAssigned = true;
				} else {
					row2.ActiveUntil = DateTimeUtils.MinValueUtc;
				}
				if (queryResult[C][11] != null) {
					row2.LastLogonAttempt = (DateTime) queryResult[C][11];
				} else {
					row2.LastLogonAttempt = DateTimeUtils.MinValueUtc;
				}
				// The unbox requires a boxed Int64. For example, a cell holding 5L yields
				// FailedLogonAttempts = 5, while a boxed int 5 throws.
				if (queryResult[C][12] != null) {
					row2.FailedLogonAttempts = (long) queryResult[C][12];
				} else {
					row2.FailedLogonAttempts = 0L;
				}
				if (queryResult[C][13] != null) {
					row2.Timezone = (string) queryResult[C][13];
				} else { 
					row2.Timezone = "";
				}
				if (queryResult[C][14] != null) {
					row2.Language = (string) queryResult[C][14];
				} else { 
					row2.Language = "";
				}
				result[C] = row2;
			}
			return result;
		}
		
		/// <summary>
		/// Builds a new specification on each call and leaves the cached compiled query untouched.
		/// </summary>
		public RaltaDor.IceNet.Core.Database.Query.FindQuerySpecification CreateSpecification() {
			// Constraints[0] and Fields[n] are read right after each Add. This assumes both lists
			// start empty on the specification the SDK returns.
			RaltaDor.IceNet.Core.Database.Query.FindQuerySpecification specification = IceNetSdk.CreateFindQuerySpecification();
			specification.Name = "FindSelectedUserData";
			specification.IsCount = false;
			specification.IsPaged = false;
			specification.IsDistinct = false;
			specification.ObjTypeName = "IceNet.UserManagement.User";
			specification.IsExactType = true;
			specification.Range = RaltaDor.IceNet.Core.Database.Query.FindRange.FolderTree;
			specification.CheckAuthorization = false;
			specification.AuthorizationTarget = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Object;
			// Adding an empty array leaves the qualification list unchanged.
			specification.CheckQualifications.AddRange(new string[] {});
			specification.QualificationTarget = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Object;
			// The only constraint tests the object's Key, a FieldType with no attribute
			// definition, using InSet against the values bound under Parameter0Name;
			// Parameter1Name stays empty.
			specification.Constraints.Add(new RaltaDor.IceNet.Core.Database.Query.FindConstraint());
			specification.Constraints[0].Name = "";
			specification.Constraints[0].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Constraints[0].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Key;
			specification.Constraints[0].AttrDefDeclTypeName = "";
			specification.Constraints[0].AttrDefName = "";
			specification.Constraints[0].Qualifications = null;
			specification.Constraints[0].ConstraintType = RaltaDor.IceNet.Core.Database.Query.FindConstraintType.InSet;
			specification.Constraints[0].Parameter0Name = "userKeys";
			specification.Constraints[0].Parameter1Name = "";
			// Fields 0 to 2 read Id, Name and Key through their own FieldType values, so their
			// attribute definition names are empty.
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[0].Name = "Id";
			specification.Fields[0].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[0].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Id;
			specification.Fields[0].AttrDefDeclTypeName = "";
			specification.Fields[0].AttrDefName = "";
			specification.Fields[0].Qualifications = null;
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[1].Name = "Name";
			specification.Fields[1].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[1].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Name;
			specification.Fields[1].AttrDefDeclTypeName = "";
			specification.Fields[1].AttrDefName = "";
			specification.Fields[1].Qualifications = null;
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[2].Name = "Key";
			specification.Fields[2].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[2].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Key;
			specification.Fields[2].AttrDefDeclTypeName = "";
			specification.Fields[2].AttrDefName = "";
			specification.Fields[2].Qualifications = null;
			// From here on, each field is an Attribute field tied to an attribute definition on
			// "IceNet.UserManagement.User", and each field's Name matches its AttrDefName.
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[3].Name = "FirstName";
			specification.Fields[3].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[3].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Attribute;
			specification.Fields[3].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			specification.Fields[3].AttrDefName = "FirstName";
			specification.Fields[3].Qualifications = null;
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[4].Name = "LastName";
			specification.Fields[4].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[4].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Attribute;
			specification.Fields[4].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			specification.Fields[4].AttrDefName = "LastName";
			specification.Fields[4].Qualifications = null;
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[5].Name = "EmailAddress";
			specification.Fields[5].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[5].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Attribute;
			specification.Fields[5].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			specification.Fields[5].AttrDefName = "EmailAddress";
			specification.Fields[5].Qualifications = null;
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[6].Name = "PhoneNumber";
			specification.Fields[6].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[6].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Attribute;
			specification.Fields[6].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			specification.Fields[6].AttrDefName = "PhoneNumber";
			specification.Fields[6].Qualifications = null;
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[7].Name = "MobilePhoneNumber";
			specification.Fields[7].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[7].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Attribute;
			specification.Fields[7].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			specification.Fields[7].AttrDefName = "MobilePhoneNumber";
			specification.Fields[7].Qualifications = null;
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[8].Name = "Department";
			specification.Fields[8].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[8].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Attribute;
			specification.Fields[8].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			specification.Fields[8].AttrDefName = "Department";
			specification.Fields[8].Qualifications = null;
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[9].Name = "Company";
			specification.Fields[9].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[9].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Attribute;
			specification.Fields[9].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			specification.Fields[9].AttrDefName = "Company";
			specification.Fields[9].Qualifications = null;
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[10].Name = "ActiveUntil";
			specification.Fields[10].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[10].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Attribute;
			specification.Fields[10].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			specification.Fields[10].AttrDefName = "ActiveUntil";
			specification.Fields[10].Qualifications = null;
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[11].Name = "LastLogonAttempt";
			specification.Fields[11].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[11].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Attribute;
			specification.Fields[11].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			specification.Fields[11].AttrDefName = "LastLogonAttempt";
			specification.Fields[11].Qualifications = null;
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[12].Name = "FailedLogonAttempts";
			specification.Fields[12].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[12].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Attribute;
			specification.Fields[12].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			specification.Fields[12].AttrDefName = "FailedLogonAttempts";
			specification.Fields[12].Qualifications = null;
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[13].Name = "Timezone";
			specification.Fields[13].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[13].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Attribute;
			specification.Fields[13].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			specification.Fields[13].AttrDefName = "Timezone";
			specification.Fields[13].Qualifications = null;
			specification.Fields.Add(new RaltaDor.IceNet.Core.Database.Query.FindField());
			specification.Fields[14].Name = "Language";
			specification.Fields[14].ItemType = RaltaDor.IceNet.Core.Database.Query.FindItemType.Object;
			specification.Fields[14].FieldType = RaltaDor.IceNet.Core.Database.Query.FindFieldType.Attribute;
			specification.Fields[14].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			specification.Fields[14].AttrDefName = "Language";
			specification.Fields[14].Qualifications = null;
			return specification;
		}
	
		/// <summary>
		/// Runs only under the lock in Execute. If CompileQuery throws, the cache stays null and
		/// the next call retries.
		/// </summary>
		ICompiledQuery CompileFindQuery() {
			var specification = CreateSpecification();
			return pRepository.CompileQuery(specification);
		}

		/// <summary>
		/// Static and shared by every instance; it stays null until the first successful
		/// compilation.
		/// </summary>
		static ICompiledQuery findSelectedUserDataQuery = null;
		/// <summary>
		/// Taken only while the cache is still null.
		/// </summary>
		private static object lock_findSelectedUserDataQuery = new object();
		/// <summary>
		/// Assigned once in the constructor and used for compiling and for running the query.
		/// </summary>
		IDatabaseRepository pRepository;
	}
}
