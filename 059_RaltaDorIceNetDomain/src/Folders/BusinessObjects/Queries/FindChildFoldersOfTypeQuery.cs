/*
 * Lists the child folders of one folder whose object type matches a given type id and maps each
 * returned row into a result object. Unlike the type-name searches, the specification has no
 * constraints and an empty ObjTypeName, so the type filter arrives only through the ObjTypeId
 * parameter. Execute compiles the specification once per process through CreateCompiledQuery,
 * caches it in a static field under a lock, then sets the parameters and runs the query. The
 * column positions that the mapping loop reads come from the Fields order in CreateSpecification.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects.Queries
{
	/// <summary>
	/// The mapping loop stores an empty string wherever the table holds null, so these fields are
	/// never null.
	/// </summary>
	public class FindChildFoldersOfTypeQueryResult
	{
		public String FolderId;
		public String FolderName;
		public String FolderTypeName;
		public String FolderTypeDisplayName;
	}
	
	public class FindChildFoldersOfTypeQuery
	{
		/// <summary>
		/// Static and shared across instances, so whichever instance calls Execute first compiles
		/// it with its own repository.
		/// </summary>
		private static ICompiledQuery _rawQueryTemplate = null;
		private static object _queryLock = new object();
		
		private IDatabaseRepository _repository;
		
		public FindChildFoldersOfTypeQuery(IDatabaseRepository pRepository)
		{
			_repository = pRepository;
		}
		
		/// <summary>
		/// Returns an empty array when nothing matches.
		/// </summary>
		public FindChildFoldersOfTypeQueryResult[] Execute(String objTypeId, String folderId, Int32 maxResults)
		{
			if (_rawQueryTemplate == null)
			{
				lock (_queryLock)
				{
					// The repeat check under the lock keeps two racing threads from both
					// compiling.
					if (_rawQueryTemplate == null)
					{
						ICompiledQuery compiledQuery = CreateCompiledQuery();
						// Makes sure the compiled query is fully built before the field is
						// assigned, because other threads read the field without locking.
						System.Threading.Thread.MemoryBarrier();
						_rawQueryTemplate = compiledQuery;
					}
				}
			}

			FindQueryParameters parameters = (FindQueryParameters)_rawQueryTemplate.GetParameters();
			// No constraint values are added because the specification defines no constraints; the
			// object type is chosen by objTypeId instead.
			parameters.ObjTypeId = objTypeId;
			parameters.FolderId = folderId;
			parameters.MaxFolderLevel = 0;
			// Authorization inputs stay at fixed values because CheckAuthorization is false in the
			// specification.
			parameters.SkipAuthCheck = false;
			parameters.UserName = "";
			parameters.MinAuthLevel = 0;
			parameters.PagingOffset = 0;
			parameters.MaxResults = maxResults;

			DbTable table = (DbTable)_repository.ExecuteQuery(_rawQueryTemplate, parameters);
			FindChildFoldersOfTypeQueryResult[] result = new FindChildFoldersOfTypeQueryResult[table.Rows.Count];
			for (int i = 0; i < table.Rows.Count; i++)
			{
				FindChildFoldersOfTypeQueryResult item = new FindChildFoldersOfTypeQueryResult();
				// Positions 0 to 3 are id, name, type name and type display name, as ordered in
				// Fields.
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
		/// ObjTypeName is left empty here, which leaves the type to the ObjTypeId parameter set in
		/// Execute.
		/// </summary>
		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
			spec.Name = "FindChildFoldersOfType";
			spec.IsCount = false;
			spec.IsPaged = false;
			spec.IsDistinct = false;
			spec.ObjTypeName = "";
			spec.IsExactType = false;
			spec.Range = FindRange.ChildFolders;
			spec.CheckAuthorization = false;
			spec.AuthorizationTarget = AuthorizedItemType.Folder;
			spec.CheckQualifications.AddRange(new String[] {});
			spec.QualificationTarget = AuthorizedItemType.Folder;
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
		/// Reached only inside the lock in Execute; a failed compile leaves the cache null for a
		/// retry on the next call.
		/// </summary>
		private ICompiledQuery CreateCompiledQuery()
		{
			FindQuerySpecification spec = CreateSpecification();
			return _repository.CompileQuery(spec);
		}
	}
}
