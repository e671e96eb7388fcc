/*
 * Searches the child folders of one folder for those whose type name equals a given value,
 * checking authorization for a named user, and maps each returned row into a small result object.
 * Execute compiles the specification from CreateSpecification once per process through
 * CreateCompiledQuery and caches it in a static field behind a lock. It then fills fresh parameter
 * values on every call and runs the compiled query on the repository. The column positions read
 * back from the table follow the order of Fields in the specification, so the two must change
 * together.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects.Queries
{
	/// <summary>
	/// Execute never leaves a field of this row null, because a null cell is turned into an empty
	/// string.
	/// </summary>
	public class FindAuthorizedChildFoldersByTypeQueryResult
	{
		public String FolderId;
		public String FolderName;
		public String FolderTypeName;
		public String FolderTypeDisplayName;
	}
	
	public class FindAuthorizedChildFoldersByTypeQuery
	{
		/// <summary>
		/// Static, so it is shared by every instance: the query is compiled against the repository
		/// of whichever instance first calls Execute, then reused by all later instances.
		/// </summary>
		private static ICompiledQuery _rawQueryTemplate = null;
		private static object _queryLock = new object();
		
		private IDatabaseRepository _repository;
		
		public FindAuthorizedChildFoldersByTypeQuery(IDatabaseRepository pRepository)
		{
			_repository = pRepository;
		}
		
		/// <summary>
		/// Returns an empty array, not null, when the table has no rows; maxResults is copied
		/// unchanged into MaxResults.
		/// </summary>
		public FindAuthorizedChildFoldersByTypeQueryResult[] Execute(String folderId, Boolean skipAuthCheck, String userName, Int32 minAuthLevel, String folderTypeName, Int32 maxResults)
		{
			if (_rawQueryTemplate == null)
			{
				lock (_queryLock)
				{
					// The second check inside the lock stops two threads that both saw null from
					// compiling the query twice.
					if (_rawQueryTemplate == null)
					{
						ICompiledQuery compiledQuery = CreateCompiledQuery();
						// The barrier keeps the writes that build the compiled query from moving
						// after the publish below, so a thread reading the field without the lock
						// never sees a partly built object.
						System.Threading.Thread.MemoryBarrier();
						_rawQueryTemplate = compiledQuery;
					}
				}
			}

			FindQueryParameters parameters = (FindQueryParameters)_rawQueryTemplate.GetParameters();
			FindConstraintValue value1 = new FindConstraintValue();
			// The value is tied to the constraint by this name, which must stay equal to
			// Parameter0Name in CreateSpecification.
			value1.Name = "folderTypeName";
			value1.Value = folderTypeName; 
			parameters.ConstraintValues.Add(value1);
			parameters.ObjTypeId = "";
			parameters.FolderId = folderId;
			parameters.MaxFolderLevel = 0;
			// These three inputs feed the authorization check that CheckAuthorization turns on in
			// the specification.
			parameters.SkipAuthCheck = skipAuthCheck;
			parameters.UserName = userName;
			parameters.MinAuthLevel = minAuthLevel;
			parameters.PagingOffset = 0;
			parameters.MaxResults = maxResults;

			DbTable table = (DbTable)_repository.ExecuteQuery(_rawQueryTemplate, parameters);
			FindAuthorizedChildFoldersByTypeQueryResult[] result = new FindAuthorizedChildFoldersByTypeQueryResult[table.Rows.Count];
			for (int i = 0; i < table.Rows.Count; i++)
			{
				FindAuthorizedChildFoldersByTypeQueryResult item = new FindAuthorizedChildFoldersByTypeQueryResult();
				// Cells are read by position, matching the Fields order: 0 id, 1 name, 2 type
				// name, 3 type display name.
				if (table[i][0] != null) 
				{ 
					item.FolderId = (String)table[i][0]; 
				}
				else
				{
					item.FolderId = "";
				}
				if (table[i][1] != null) 
				{ 
					item.FolderName = (String)table[i][1]; 
				}
				else
				{
					item.FolderName = "";
				}
				if (table[i][2] != null) 
				{ 
					item.FolderTypeName = (String)table[i][2]; 
				}
				else
				{
					item.FolderTypeName = "";
				}
				if (table[i][3] != null) 
				{ 
					item.FolderTypeDisplayName = (String)table[i][3]; 
				}
				else
				{
					item.FolderTypeDisplayName = "";
				}
				result[i] = item;
			}
			return result;
		}
		
		/// <summary>
		/// Describes folder objects in the child-folder range of FolderId, filtered by an equality
		/// test on type name and checked for authorization on folders, returning four columns.
		/// </summary>
		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
			spec.Name = "FindAuthorizedChildFoldersByType";
			spec.IsCount = false;
			spec.IsPaged = false;
			spec.IsDistinct = false;
			spec.ObjTypeName = "IceNet.Folders.FolderInfo";
			spec.IsExactType = false;
			spec.Range = FindRange.ChildFolders;
			spec.CheckAuthorization = true;
			spec.AuthorizationTarget = AuthorizedItemType.Folder;
			spec.CheckQualifications.AddRange(new String[] {});
			spec.QualificationTarget = AuthorizedItemType.Folder;
			spec.Constraints.Add(new FindConstraint());
			spec.Constraints[0].Name = "";
			spec.Constraints[0].ItemType = FindItemType.Object;
			spec.Constraints[0].FieldType = FindFieldType.TypeName;
			spec.Constraints[0].AttrDefDeclTypeName = "";
			spec.Constraints[0].AttrDefName = "";
			spec.Constraints[0].ConstraintType = FindConstraintType.Equal;
			spec.Constraints[0].Parameter0Name = "folderTypeName";
			spec.Constraints[0].Parameter1Name = "";
			spec.Fields.Add(new FindField());
			spec.Fields[0].Name = "FolderId";
			spec.Fields[0].ItemType = FindItemType.Object;
			spec.Fields[0].FieldType = FindFieldType.Id;
			spec.Fields[0].AttrDefDeclTypeName = "";
			spec.Fields[0].AttrDefName = "";
			spec.Fields.Add(new FindField());
			spec.Fields[1].Name = "FolderName";
			spec.Fields[1].ItemType = FindItemType.Object;
			spec.Fields[1].FieldType = FindFieldType.Name;
			spec.Fields[1].AttrDefDeclTypeName = "";
			spec.Fields[1].AttrDefName = "";
			spec.Fields.Add(new FindField());
			spec.Fields[2].Name = "FolderTypeName";
			spec.Fields[2].ItemType = FindItemType.Object;
			spec.Fields[2].FieldType = FindFieldType.TypeName;
			spec.Fields[2].AttrDefDeclTypeName = "";
			spec.Fields[2].AttrDefName = "";
			spec.Fields.Add(new FindField());
			spec.Fields[3].Name = "FolderTypeDisplayName";
			spec.Fields[3].ItemType = FindItemType.Object;
			spec.Fields[3].FieldType = FindFieldType.TypeDisplayName;
			spec.Fields[3].AttrDefDeclTypeName = "";
			spec.Fields[3].AttrDefName = "";
			return spec;
		}
		
		/// <summary>
		/// Runs only inside the lock in Execute; if CompileQuery throws, the static field stays
		/// null and the next call tries again.
		/// </summary>
		private ICompiledQuery CreateCompiledQuery()
		{
			FindQuerySpecification spec = CreateSpecification();
			return _repository.CompileQuery(spec);
		}
	}
}
