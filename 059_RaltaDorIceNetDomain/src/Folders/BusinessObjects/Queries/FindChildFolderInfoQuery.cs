/*
 * Lists FolderInfo objects in the ChildFolders range of one folder, without any authorization
 * check, and returns each row as a FindChildFolderInfoQueryResult. CreateSpecification lays out
 * the query's flags and eight output fields. CreateFindChildFolderInfoQuery compiles that layout
 * through the repository. Execute compiles it lazily, fills the parameters from just a folder id
 * and a row limit, runs it, and copies each cell into a record by position. The compiled query is
 * static and shared by every instance of the class.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects.Queries
{
	public class FindChildFolderInfoQuery
	{
		/// <summary>
		/// The repository both compiles the specification and executes the compiled query.
		/// </summary>
		private IDatabaseRepository mRepository;
		public FindChildFolderInfoQuery(IDatabaseRepository pRepository)
		{
			mRepository = pRepository;
		}
		/// <summary>
		/// The caller chooses only the folder and the row limit; authorization, user, level, object
		/// type and paging are fixed. A table with 3 rows gives an array of 3 records, and an empty
		/// table gives an empty array.
		/// </summary>
		public FindChildFolderInfoQueryResult[] Execute(string folderId, int maxResults)
		{
			// Double-checked locking: after the first compile the unlocked null test returns at
			// once, and the repeated test under the lock stops a second thread from compiling
			// again. The first instance to get here compiles with its own repository, and all
			// instances use that query afterwards.
			if (mFindChildFolderInfoQuery == null)
				lock (mFindChildFolderInfoQuerySyncRoot)
					if (mFindChildFolderInfoQuery == null)
					{
						ICompiledQuery lQuery = CreateFindChildFolderInfoQuery();
						// Orders the compile's writes before the publishing store, so a reader
						// that skips the lock never sees a half-built query.
						System.Threading.Thread.MemoryBarrier();
						mFindChildFolderInfoQuery = lQuery;
					}
			// The cast requires the compiled query's parameters to be a FindQueryParameters;
			// anything else throws InvalidCastException.
			FindQueryParameters lQueryParameters = (FindQueryParameters)mFindChildFolderInfoQuery.GetParameters();
			lQueryParameters.ObjTypeId = "";
			lQueryParameters.FolderId = folderId;
			lQueryParameters.MaxFolderLevel = 0;
			// Skip flag false, empty user name and level 0 are fixed, in line with the
			// specification turning authorization off.
			lQueryParameters.SkipAuthCheck = false;
			lQueryParameters.UserName = "";
			lQueryParameters.MinAuthLevel = 0;
			lQueryParameters.PagingOffset = 0;
			lQueryParameters.MaxResults = maxResults;
			// Cells are read below by index 0 to 7, matching the order in which
			// CreateSpecification adds its fields.
			DbTable lDbTable = (DbTable)mRepository.ExecuteQuery(mFindChildFolderInfoQuery, lQueryParameters);
			FindChildFolderInfoQueryResult[] lResult = new FindChildFolderInfoQueryResult[lDbTable.Rows.Count];
			for (int i=0; i<lDbTable.Rows.Count; i++)
			{
				FindChildFolderInfoQueryResult lRecord = new FindChildFolderInfoQueryResult();
				// Null cells are replaced by empty strings so callers get no null fields; a
				// non-string cell throws InvalidCastException at the cast.
				if(lDbTable[i][0] != null)
					lRecord.FolderId = (string)lDbTable[i][0];
				else
					lRecord.FolderId = "";
				if(lDbTable[i][1] != null)
					lRecord.FolderName = (string)lDbTable[i][1];
				else
					lRecord.FolderName = "";
				if(lDbTable[i][2] != null)
					lRecord.FolderInfoId = (string)lDbTable[i][2];
				else
					lRecord.FolderInfoId = "";
				if(lDbTable[i][3] != null)
					lRecord.FolderInfoName = (string)lDbTable[i][3];
				else
					lRecord.FolderInfoName = "";
				if(lDbTable[i][4] != null)
					lRecord.FolderInfoDescription = (string)lDbTable[i][4];
				else
					lRecord.FolderInfoDescription = "";
				if(lDbTable[i][5] != null)
					lRecord.FolderInfoTypeId = (string)lDbTable[i][5];
				else
					lRecord.FolderInfoTypeId = "";
				if(lDbTable[i][6] != null)
					lRecord.FolderInfoTypeName = (string)lDbTable[i][6];
				else
					lRecord.FolderInfoTypeName = "";
				// For example, a row with a null last cell yields FolderInfoTypeDisplayName "" and
				// keeps the other seven values.
				if(lDbTable[i][7] != null)
					lRecord.FolderInfoTypeDisplayName = (string)lDbTable[i][7];
				else
					lRecord.FolderInfoTypeDisplayName = "";
				lResult[i] = lRecord;
			}
			return lResult;
		}
		/// <summary>
		/// Static compiled query, assigned once through the locked check in Execute and shared by
		/// all instances.
		/// </summary>
		private static ICompiledQuery mFindChildFolderInfoQuery = null;
		/// <summary>
		/// Guards only the first compile; later calls never take this lock.
		/// </summary>
		private static object mFindChildFolderInfoQuerySyncRoot = new object();
		/// <summary>
		/// Builds a fresh specification on every call; Execute reaches it only when the query is
		/// first compiled.
		/// </summary>
		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification lSpecification = IceNetSdk.CreateFindQuerySpecification();
			lSpecification.Name = "FindChildFolderInfo";
			lSpecification.IsCount = false;
			lSpecification.IsPaged = false;
			lSpecification.IsDistinct = false;
			lSpecification.ObjTypeName = "IceNet.Folders.FolderInfo";
			lSpecification.IsExactType = false;
			lSpecification.Range = FindRange.ChildFolders;
			// Authorization is off, so the query returns rows without regard to any user.
			lSpecification.CheckAuthorization = false;
			lSpecification.AuthorizationTarget = AuthorizedItemType.Object;
			// An empty array, so no qualifications are added.
			lSpecification.CheckQualifications.AddRange(new string[]{
			});
			lSpecification.QualificationTarget = AuthorizedItemType.Object;
			// Fields are added one at a time and configured by index 0 to 7; Execute maps cells by
			// the same indices, so any change to this list must be matched in the loop there.
			lSpecification.Fields.Add(new FindField());
			lSpecification.Fields[0].Name = "FolderId";
			lSpecification.Fields[0].ItemType = FindItemType.Object;
			lSpecification.Fields[0].FieldType = FindFieldType.FolderId;
			lSpecification.Fields[0].AttrDefDeclTypeName = "";
			lSpecification.Fields[0].AttrDefName = "";
			lSpecification.Fields.Add(new FindField());
			lSpecification.Fields[1].Name = "FolderName";
			lSpecification.Fields[1].ItemType = FindItemType.Object;
			lSpecification.Fields[1].FieldType = FindFieldType.FolderName;
			lSpecification.Fields[1].AttrDefDeclTypeName = "";
			lSpecification.Fields[1].AttrDefName = "";
			lSpecification.Fields.Add(new FindField());
			lSpecification.Fields[2].Name = "FolderInfoId";
			lSpecification.Fields[2].ItemType = FindItemType.Object;
			lSpecification.Fields[2].FieldType = FindFieldType.Id;
			lSpecification.Fields[2].AttrDefDeclTypeName = "";
			lSpecification.Fields[2].AttrDefName = "";
			lSpecification.Fields.Add(new FindField());
			lSpecification.Fields[3].Name = "FolderInfoName";
			lSpecification.Fields[3].ItemType = FindItemType.Object;
			lSpecification.Fields[3].FieldType = FindFieldType.Name;
			lSpecification.Fields[3].AttrDefDeclTypeName = "";
			lSpecification.Fields[3].AttrDefName = "";
			lSpecification.Fields.Add(new FindField());
			lSpecification.Fields[4].Name = "FolderInfoDescription";
			lSpecification.Fields[4].ItemType = FindItemType.Object;
			lSpecification.Fields[4].FieldType = FindFieldType.Description;
			lSpecification.Fields[4].AttrDefDeclTypeName = "";
			lSpecification.Fields[4].AttrDefName = "";
			lSpecification.Fields.Add(new FindField());
			lSpecification.Fields[5].Name = "FolderInfoTypeId";
			lSpecification.Fields[5].ItemType = FindItemType.Object;
			lSpecification.Fields[5].FieldType = FindFieldType.TypeId;
			lSpecification.Fields[5].AttrDefDeclTypeName = "";
			lSpecification.Fields[5].AttrDefName = "";
			lSpecification.Fields.Add(new FindField());
			lSpecification.Fields[6].Name = "FolderInfoTypeName";
			lSpecification.Fields[6].ItemType = FindItemType.Object;
			lSpecification.Fields[6].FieldType = FindFieldType.TypeName;
			lSpecification.Fields[6].AttrDefDeclTypeName = "";
			lSpecification.Fields[6].AttrDefName = "";
			lSpecification.Fields.Add(new FindField());
			lSpecification.Fields[7].Name = "FolderInfoTypeDisplayName";
			lSpecification.Fields[7].ItemType = FindItemType.Object;
			lSpecification.Fields[7].FieldType = FindFieldType.TypeDisplayName;
			lSpecification.Fields[7].AttrDefDeclTypeName = "";
			lSpecification.Fields[7].AttrDefName = "";
			return lSpecification;
		}
		/// <summary>
		/// Reached only inside the lock in Execute, so compilation happens once per process.
		/// </summary>
		private ICompiledQuery CreateFindChildFolderInfoQuery()
		{
			FindQuerySpecification lSpecification = CreateSpecification();
			return mRepository.CompileQuery(lSpecification);
		}
	}
}
