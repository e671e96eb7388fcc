/*
 * Loads records of the exact object type "IceNet.UserManagement.User" for a folder and turns each
 * database row into a FindUserDataQueryResult. CreateSpecification describes the query as fifteen
 * output fields. CompileFindQuery hands that description to the repository. Execute compiles it
 * once into a static cache, fills the run-time parameters, runs it and maps the returned table by
 * column position. The compiled query is shared by every instance of the class, so it is built
 * with the repository of whichever instance first calls Execute and is reused for all later calls.
 * Column indices in Execute must stay in step with the order of Fields in CreateSpecification.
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
	/// Instances are cheap because each one only holds a repository; the costly compiled query
	/// lives in static fields.
	/// </summary>
	public class FindAllUserDataQuery
	{
		/// <summary>
		/// The repository is kept for both compiling and running the query. It is not checked for
		/// null here, so a null repository only shows up once Execute uses it.
		/// </summary>
		public FindAllUserDataQuery(IDatabaseRepository pRepository)
		{
			this.pRepository = pRepository;
		}

		/// <summary>
		/// Returns one result per table row, in the order the repository returns them; zero rows
		/// give an empty array, not null. maxResults is copied into the parameters without any
		/// check, so how zero or negative values behave is left to the repository.
		/// </summary>
		public FindUserDataQueryResult[] Execute(string folderId, int maxResults)
		{
			// Double-checked locking: the unlocked test keeps later calls away from the lock, and
			// the second test inside the lock stops two threads that both saw null from compiling
			// twice.
			if (findAllUserDataQuery == null)
			{
				lock(lock_findAllUserDataQuery) {
					if (findAllUserDataQuery == null)
					{
						ICompiledQuery compiledQuery = CompileFindQuery();
						// The barrier keeps the writes that build the compiled query from moving
						// after the store of its reference, so a thread reading the field without
						// the lock never sees a half-built object.
						System.Threading.Thread.MemoryBarrier();
						findAllUserDataQuery = compiledQuery;
					}
				}
			}
			// The parameter object comes from the compiled query on every call; the cast throws
			// InvalidCastException if it is not a FindQueryParameters.
			RaltaDor.IceNet.Core.Database.Query.FindQueryParameters queryParameters = 
				(RaltaDor.IceNet.Core.Database.Query.FindQueryParameters) findAllUserDataQuery.GetParameters();
			// Every parameter this query does not take from the caller is set to an empty string,
			// zero or false, so only FolderId and MaxResults vary between calls.
			queryParameters.ObjTypeId = "";
			queryParameters.FolderId = folderId;
			queryParameters.MaxFolderLevel = 0;
			queryParameters.SkipAuthCheck = false;
			queryParameters.UserName = "";
			queryParameters.MinAuthLevel = 0;
			queryParameters.PagingOffset = 0;
			queryParameters.MaxResults = maxResults;
			// The repository result is cast to DbTable, and each row is then read by column
			// position rather than by name.
			RaltaDor.IceNet.Core.Database.Query.DbTable queryResult = 
				(RaltaDor.IceNet.Core.Database.Query.DbTable) pRepository.ExecuteQuery(findAllUserDataQuery, queryParameters);
			var result = new FindUserDataQueryResult[queryResult.Rows.Count];
			// Every column follows the same rule. A null cell becomes a neutral value: an empty
			// string, DateTimeUtils.MinValueUtc or 0L. Any other cell is cast to the field's type,
			// and because the casts unbox exactly, a cell holding another type throws
			// InvalidCastException.
			for(int C = 0; C < queryResult.Rows.Count; C++) {
				FindUserDataQueryResult row2 = new FindUserDataQueryResult();
				// Column 0 is Id, the first field added in CreateSpecification; each index below
				// matches its position in that list.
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
				// Only a non-null ActiveUntil sets IsActiveUntilAssigned, which lets callers tell
				// a stored date from the MinValueUtc default. For a null cell the flag keeps
				// whatever value the new result object starts with.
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
				// Unboxing to long needs a boxed Int64. A cell holding a boxed int 3 throws
				// instead of converting, while a boxed 3L gives FailedLogonAttempts = 3.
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
		/// Builds a new specification on each call and does not touch the cached compiled query.
		/// </summary>
		public RaltaDor.IceNet.Core.Database.Query.FindQuerySpecification CreateSpecification() {
			// Each field is addressed by index right after its Add. This assumes the SDK returns a
			// specification whose Fields list starts empty; otherwise Fields[0] would be an entry
			// that already existed.
			RaltaDor.IceNet.Core.Database.Query.FindQuerySpecification specification = IceNetSdk.CreateFindQuerySpecification();
			specification.Name = "FindAllUserData";
			specification.IsCount = false;
			specification.IsPaged = false;
			specification.IsDistinct = false;
			specification.ObjTypeName = "IceNet.UserManagement.User";
			specification.IsExactType = true;
			specification.Range = RaltaDor.IceNet.Core.Database.Query.FindRange.FolderTree;
			specification.CheckAuthorization = false;
			specification.AuthorizationTarget = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Object;
			// An empty array is added, so the qualification list stays as it was created.
			specification.CheckQualifications.AddRange(new string[] {});
			specification.QualificationTarget = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Object;
			// Fields 0 to 2 use their own FieldType values (Id, Name, Key) rather than Attribute,
			// so they name no attribute definition and leave AttrDefDeclTypeName and AttrDefName
			// empty.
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
			// From here on, each field is of FieldType Attribute and names an attribute definition
			// declared on "IceNet.UserManagement.User"; each field's Name matches its AttrDefName.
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
		/// Runs only inside the lock in Execute. If CompileQuery throws, the cache stays null and
		/// the next Execute tries again.
		/// </summary>
		ICompiledQuery CompileFindQuery() {
			var specification = CreateSpecification();
			return pRepository.CompileQuery(specification);
		}

		/// <summary>
		/// Static, so it is shared by all instances; it stays null until the first Execute finishes
		/// compiling.
		/// </summary>
		static ICompiledQuery findAllUserDataQuery = null;
		/// <summary>
		/// Guards only the first compilation; later reads of the cache do not take it.
		/// </summary>
		private static object lock_findAllUserDataQuery = new object();
		/// <summary>
		/// Set once in the constructor and used for both CompileQuery and ExecuteQuery.
		/// </summary>
		IDatabaseRepository pRepository;
	}
}
