/*
 * Finds objects of a type chosen at run time across the folder tree below a folder, down to a
 * given folder depth, and returns for each a folder id, folder name and object id. The
 * specification leaves ObjTypeName empty, and Execute supplies the type as the ObjTypeId parameter
 * on every call. As in the other queries here, the compiled query is built lazily under a lock,
 * stored statically, and shared by all instances, and cells are mapped to the result by position.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects.Queries
{
	/// <summary>
	/// Holds one row with three columns; after Execute none of its fields is null.
	/// </summary>
	public class FindDescendantFolderInfoOfTypeQueryResult
	{
		public string FolderId;
		public string FolderName;
		public string FolderInfoId;
	}

	public class FindDescendantFolderInfoOfTypeQuery
	{
		/// <summary>
		/// The repository compiles the specification and runs the compiled query.
		/// </summary>
		private IDatabaseRepository mRepository;
		public FindDescendantFolderInfoOfTypeQuery(IDatabaseRepository pRepository)
		{
			mRepository = pRepository;
		}
		/// <summary>
		/// objTypeId, folderId, maxFolderLevel and maxResults are passed straight to the
		/// parameters; authorization and paging are fixed. An empty table gives an empty array.
		/// </summary>
		public FindDescendantFolderInfoOfTypeQueryResult[] Execute(string objTypeId, string folderId, int maxFolderLevel, int maxResults)
		{
			// Double-checked lazy compile: the inner test under the lock stops a second compile,
			// and the static field makes the first instance's repository the one used for
			// compiling.
			if (mFindDescendantFolderInfoOfTypeQuery == null)
				lock (mFindDescendantFolderInfoOfTypeQuerySyncRoot)
					if (mFindDescendantFolderInfoOfTypeQuery == null)
					{
						ICompiledQuery lQuery = CreateFindDescendantFolderInfoOfTypeQuery();
						// Makes the compiled query's contents visible before its reference, for
						// threads that read the field without the lock.
						System.Threading.Thread.MemoryBarrier();
						mFindDescendantFolderInfoOfTypeQuery = lQuery;
					}
			// The cast requires a FindQueryParameters; any other type throws InvalidCastException.
			FindQueryParameters lQueryParameters = (FindQueryParameters)mFindDescendantFolderInfoOfTypeQuery.GetParameters();
			// The object type is chosen here for each call, because the specification itself names
			// no type.
			lQueryParameters.ObjTypeId = objTypeId;
			lQueryParameters.FolderId = folderId;
			lQueryParameters.MaxFolderLevel = maxFolderLevel;
			lQueryParameters.SkipAuthCheck = false;
			lQueryParameters.UserName = "";
			lQueryParameters.MinAuthLevel = 0;
			lQueryParameters.PagingOffset = 0;
			lQueryParameters.MaxResults = maxResults;
			// Cells 0 to 2 are read below in the order of Fields in CreateSpecification.
			DbTable lDbTable = (DbTable)mRepository.ExecuteQuery(mFindDescendantFolderInfoOfTypeQuery, lQueryParameters);
			FindDescendantFolderInfoOfTypeQueryResult[] lResult = new FindDescendantFolderInfoOfTypeQueryResult[lDbTable.Rows.Count];
			for (int i=0; i<lDbTable.Rows.Count; i++)
			{
				FindDescendantFolderInfoOfTypeQueryResult lRecord = new FindDescendantFolderInfoOfTypeQueryResult();
				// Nulls become empty strings; a non-string cell throws at the cast. A row of (id,
				// null, id) gives FolderName "".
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
				lResult[i] = lRecord;
			}
			return lResult;
		}
		/// <summary>
		/// Static and set once through the lock in Execute, then reused by every instance.
		/// </summary>
		private static ICompiledQuery mFindDescendantFolderInfoOfTypeQuery = null;
		private static object mFindDescendantFolderInfoOfTypeQuerySyncRoot = new object();
		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification lSpecification = IceNetSdk.CreateFindQuerySpecification();
			lSpecification.Name = "FindDescendantFolderInfoOfType";
			lSpecification.IsCount = false;
			lSpecification.IsPaged = false;
			lSpecification.IsDistinct = false;
			lSpecification.ObjTypeName = "";
			lSpecification.IsExactType = false;
			// FolderTree range, with the depth taken from the MaxFolderLevel parameter that
			// Execute sets.
			lSpecification.Range = FindRange.FolderTree;
			lSpecification.CheckAuthorization = false;
			lSpecification.AuthorizationTarget = AuthorizedItemType.Object;
			lSpecification.CheckQualifications.AddRange(new string[]{
			});
			lSpecification.QualificationTarget = AuthorizedItemType.Object;
			// Three fields, configured by index 0 to 2; the mapping loop in Execute relies on
			// these positions.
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
			return lSpecification;
		}
		/// <summary>
		/// Called only inside the lock in Execute.
		/// </summary>
		private ICompiledQuery CreateFindDescendantFolderInfoOfTypeQuery()
		{
			FindQuerySpecification lSpecification = CreateSpecification();
			return mRepository.CompileQuery(lSpecification);
		}
	}
}
