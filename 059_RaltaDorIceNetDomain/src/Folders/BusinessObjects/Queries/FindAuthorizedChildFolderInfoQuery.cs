/*
 * Lists FolderInfo objects in the ChildFolders range of one folder, with authorization switched
 * on, and turns each returned row into a FindChildFolderInfoQueryResult. CreateSpecification
 * describes the query as flags plus eight output fields. CreateFindAuthorizedChildFolderInfoQuery
 * gives that description to the repository to compile. Execute compiles it on first use, fills the
 * parameters from its arguments, runs the query and maps the table to records by column position.
 * The compiled query is held in a static field, so every instance in the process shares it.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects.Queries
{
	public class FindAuthorizedChildFolderInfoQuery
	{
		/// <summary>
		/// The repository is used both to compile the specification and to run the compiled query.
		/// </summary>
		private IDatabaseRepository mRepository;
		public FindAuthorizedChildFolderInfoQuery(IDatabaseRepository pRepository)
		{
			mRepository = pRepository;
		}
		/// <summary>
		/// Returns one record per table row, in table order; an empty table gives an empty array,
		/// not null. skipAuthCheck, userName, minAuthLevel and maxResults are passed through
		/// unchanged, while object type, folder level and paging offset are fixed.
		/// </summary>
		public FindChildFolderInfoQueryResult[] Execute(string folderId, bool skipAuthCheck, string userName, int minAuthLevel, int maxResults)
		{
			// Double-checked lazy initialisation: the unlocked test skips the lock once the query
			// exists, and the test inside the lock stops two threads that both saw null from
			// compiling twice. Because the field is static, the first instance to reach this point
			// compiles with its own repository, and every later instance reuses that result.
			if (mFindAuthorizedChildFolderInfoQuery == null)
				lock (mFindAuthorizedChildFolderInfoQuerySyncRoot)
					if (mFindAuthorizedChildFolderInfoQuery == null)
					{
						ICompiledQuery lQuery = CreateFindAuthorizedChildFolderInfoQuery();
						// Makes the writes done while compiling visible before the reference is
						// published, so a thread passing the unlocked null check sees a fully
						// built query.
						System.Threading.Thread.MemoryBarrier();
						mFindAuthorizedChildFolderInfoQuery = lQuery;
					}
			// The cast assumes the compiled query's parameter object is a FindQueryParameters; any
			// other type throws InvalidCastException.
			FindQueryParameters lQueryParameters = (FindQueryParameters)mFindAuthorizedChildFolderInfoQuery.GetParameters();
			lQueryParameters.ObjTypeId = "";
			lQueryParameters.FolderId = folderId;
			// A folder level of 0 and a paging offset of 0 are fixed here, in line with the
			// specification being marked as not paged.
			lQueryParameters.MaxFolderLevel = 0;
			lQueryParameters.SkipAuthCheck = skipAuthCheck;
			lQueryParameters.UserName = userName;
			lQueryParameters.MinAuthLevel = minAuthLevel;
			lQueryParameters.PagingOffset = 0;
			lQueryParameters.MaxResults = maxResults;
			// The cells are read below by position 0 to 7, in the same order as Fields in
			// CreateSpecification.
			DbTable lDbTable = (DbTable)mRepository.ExecuteQuery(mFindAuthorizedChildFolderInfoQuery, lQueryParameters);
			FindChildFolderInfoQueryResult[] lResult = new FindChildFolderInfoQueryResult[lDbTable.Rows.Count];
			for (int i=0; i<lDbTable.Rows.Count; i++)
			{
				FindChildFolderInfoQueryResult lRecord = new FindChildFolderInfoQueryResult();
				// A null cell becomes an empty string, so no field of a record is left null; a
				// non-null cell that is not a string throws InvalidCastException.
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
				// For example, a row whose description cell is null yields FolderInfoDescription
				// "", while its other seven values are copied as they are.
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
				if(lDbTable[i][7] != null)
					lRecord.FolderInfoTypeDisplayName = (string)lDbTable[i][7];
				else
					lRecord.FolderInfoTypeDisplayName = "";
				lResult[i] = lRecord;
			}
			return lResult;
		}
		/// <summary>
		/// Static, so it is set at most once per process through the locked check in Execute and
		/// then shared by all instances.
		/// </summary>
		private static ICompiledQuery mFindAuthorizedChildFolderInfoQuery = null;
		/// <summary>
		/// Lock object that guards only the first compile.
		/// </summary>
		private static object mFindAuthorizedChildFolderInfoQuerySyncRoot = new object();
		/// <summary>
		/// Builds a new specification on each call; Execute reaches it, through
		/// CreateFindAuthorizedChildFolderInfoQuery, only when the query is first compiled.
		/// </summary>
		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification lSpecification = IceNetSdk.CreateFindQuerySpecification();
			lSpecification.Name = "FindAuthorizedChildFolderInfo";
			lSpecification.IsCount = false;
			lSpecification.IsPaged = false;
			lSpecification.IsDistinct = false;
			lSpecification.ObjTypeName = "IceNet.Folders.FolderInfo";
			lSpecification.IsExactType = false;
			lSpecification.Range = FindRange.ChildFolders;
			// Authorization is checked against the object; Execute supplies the user name, minimum
			// level and skip flag for each call.
			lSpecification.CheckAuthorization = true;
			lSpecification.AuthorizationTarget = AuthorizedItemType.Object;
			// The empty array adds no qualifications to check.
			lSpecification.CheckQualifications.AddRange(new string[]{
			});
			lSpecification.QualificationTarget = AuthorizedItemType.Object;
			// Each field is added and then set up by its index, 0 through 7; the mapping loop in
			// Execute reads cells by these same positions, so adding, removing or reordering a
			// field here needs the matching change there.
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
		/// Called only inside the lock in Execute, so the repository compiles this specification
		/// once per process.
		/// </summary>
		private ICompiledQuery CreateFindAuthorizedChildFolderInfoQuery()
		{
			FindQuerySpecification lSpecification = CreateSpecification();
			return mRepository.CompileQuery(lSpecification);
		}
	}
}
