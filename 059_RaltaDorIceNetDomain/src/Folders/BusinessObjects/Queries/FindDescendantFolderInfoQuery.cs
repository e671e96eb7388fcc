/*
 * Lists FolderInfo objects across the folder tree below a folder, to a caller-chosen folder depth
 * and with no authorization check, and returns eight string columns per row.
 * FindDescendantFolderInfoQueryResult holds one row. CreateSpecification defines the flags and the
 * eight fields, and CreateFindDescendantFolderInfoQuery compiles them through the repository.
 * Execute compiles once under a lock, sets the parameters, runs the query and copies each cell
 * into a result by position. The compiled query is static, so all instances share it.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects.Queries
{
	/// <summary>
	/// One returned row, with fields in the same order as the query's columns; Execute never leaves
	/// a field null.
	/// </summary>
	public class FindDescendantFolderInfoQueryResult
	{
		public string FolderId;
		public string FolderName;
		public string FolderInfoId;
		public string FolderInfoName;
		public string FolderInfoDescription;
		public string FolderInfoTypeId;
		public string FolderInfoTypeName;
		public string FolderInfoTypeDisplayName;
	}

	public class FindDescendantFolderInfoQuery
	{
		/// <summary>
		/// The repository compiles the specification and runs the compiled query.
		/// </summary>
		private IDatabaseRepository mRepository;
		public FindDescendantFolderInfoQuery(IDatabaseRepository pRepository)
		{
			mRepository = pRepository;
		}
		/// <summary>
		/// The caller picks the folder, the depth and the row limit; object type, authorization and
		/// paging offset are fixed. A 5-row table gives an array of 5 records, and an empty table
		/// gives an empty array.
		/// </summary>
		public FindDescendantFolderInfoQueryResult[] Execute(string folderId, int maxFolderLevel, int maxResults)
		{
			// Double-checked locking: the unlocked test skips the lock once the query exists, and
			// the test inside the lock stops a second compile when two threads both saw null. The
			// first instance through compiles with its own repository, and all instances reuse
			// that query.
			if (mFindDescendantFolderInfoQuery == null)
				lock (mFindDescendantFolderInfoQuerySyncRoot)
					if (mFindDescendantFolderInfoQuery == null)
					{
						ICompiledQuery lQuery = CreateFindDescendantFolderInfoQuery();
						// Keeps the compile's writes ahead of the publishing store, so a reader
						// that skips the lock sees a complete query.
						System.Threading.Thread.MemoryBarrier();
						mFindDescendantFolderInfoQuery = lQuery;
					}
			// The cast requires the parameters to be a FindQueryParameters; any other type throws
			// InvalidCastException.
			FindQueryParameters lQueryParameters = (FindQueryParameters)mFindDescendantFolderInfoQuery.GetParameters();
			lQueryParameters.ObjTypeId = "";
			lQueryParameters.FolderId = folderId;
			// Only the depth varies per call; with FolderTree as the range, this is the setting
			// that separates this query from the child-folder ones.
			lQueryParameters.MaxFolderLevel = maxFolderLevel;
			// Authorization is fixed off, matching CheckAuthorization false in the specification.
			lQueryParameters.SkipAuthCheck = false;
			lQueryParameters.UserName = "";
			lQueryParameters.MinAuthLevel = 0;
			lQueryParameters.PagingOffset = 0;
			lQueryParameters.MaxResults = maxResults;
			// Cells are read below by position 0 to 7, in the order CreateSpecification adds its
			// fields.
			DbTable lDbTable = (DbTable)mRepository.ExecuteQuery(mFindDescendantFolderInfoQuery, lQueryParameters);
			FindDescendantFolderInfoQueryResult[] lResult = new FindDescendantFolderInfoQueryResult[lDbTable.Rows.Count];
			for (int i=0; i<lDbTable.Rows.Count; i++)
			{
				FindDescendantFolderInfoQueryResult lRecord = new FindDescendantFolderInfoQueryResult();
				// Each null cell becomes an empty string; a non-null, non-string cell throws
				// InvalidCastException at the cast.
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
				// For example, a row whose type-name cell is null yields FolderInfoTypeName "",
				// while its other values are copied as they are.
				if(lDbTable[i][6] != null)
					lRecord.FolderInfoTypeName = (string)lDbTable[i][6];
				else
					lRecord.FolderInfoTypeName = "";
				if(lDbTable[i][7] != null)
					lRecord.FolderInfoTypeDisplayName = (string)lDbTable[i][7];
				else
					lRecord.FolderInfoTypeDisplayName = "";
				lResult[i] = lRecord;
			}
			return lResult;
		}
		/// <summary>
		/// Static, assigned once through the lock in Execute and shared by every instance.
		/// </summary>
		private static ICompiledQuery mFindDescendantFolderInfoQuery = null;
		/// <summary>
		/// Lock object used only for the first compile.
		/// </summary>
		private static object mFindDescendantFolderInfoQuerySyncRoot = new object();
		/// <summary>
		/// Returns a new specification on each call; Execute reaches it only on the first compile.
		/// </summary>
		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification lSpecification = IceNetSdk.CreateFindQuerySpecification();
			lSpecification.Name = "FindDescendantFolderInfo";
			lSpecification.IsCount = false;
			lSpecification.IsPaged = false;
			lSpecification.IsDistinct = false;
			lSpecification.ObjTypeName = "IceNet.Folders.FolderInfo";
			lSpecification.IsExactType = false;
			// FolderTree range; the depth limit comes from the MaxFolderLevel parameter set in
			// Execute.
			lSpecification.Range = FindRange.FolderTree;
			lSpecification.CheckAuthorization = false;
			lSpecification.AuthorizationTarget = AuthorizedItemType.Object;
			// An empty array, so no qualifications are added.
			lSpecification.CheckQualifications.AddRange(new string[]{
			});
			lSpecification.QualificationTarget = AuthorizedItemType.Object;
			// Eight fields are added and configured by index 0 to 7; the mapping loop in Execute
			// depends on these positions, so any change to this list must be mirrored there.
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
		/// Reached only inside the lock in Execute, so the repository compiles this specification
		/// once per process.
		/// </summary>
		private ICompiledQuery CreateFindDescendantFolderInfoQuery()
		{
			FindQuerySpecification lSpecification = CreateSpecification();
			return mRepository.CompileQuery(lSpecification);
		}
	}
}
