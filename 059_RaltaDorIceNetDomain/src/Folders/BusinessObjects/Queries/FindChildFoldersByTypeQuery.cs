/*
 * Searches the child folders of one folder for those whose type name equals a given value, without
 * any authorization check, and maps each returned row into a result object. Execute builds the
 * query once per process: CreateCompiledQuery turns the specification from CreateSpecification
 * into a compiled query, which is cached in a static field under double-checked locking. Each call
 * then fills the parameters and runs the compiled query on the repository. The order of Fields in
 * the specification fixes the column positions that the mapping loop reads, so both must change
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
	/// A null cell in the table becomes an empty string here, so callers never see a null field.
	/// </summary>
	public class FindChildFoldersByTypeQueryResult
	{
		public String FolderId;
		public String FolderName;
		public String FolderTypeName;
		public String FolderTypeDisplayName;
	}
	
	public class FindChildFoldersByTypeQuery
	{
		/// <summary>
		/// Shared by all instances of the class, so the repository of the first caller compiles it
		/// and every later instance reuses that compiled query.
		/// </summary>
		private static ICompiledQuery _rawQueryTemplate = null;
		private static object _queryLock = new object();
		
		private IDatabaseRepository _repository;
		
		public FindChildFoldersByTypeQuery(IDatabaseRepository pRepository)
		{
			_repository = pRepository;
		}
		
		/// <summary>
		/// An empty table yields an empty array rather than null.
		/// </summary>
		public FindChildFoldersByTypeQueryResult[] Execute(String folderId, String folderTypeName, Int32 maxResults)
		{
			if (_rawQueryTemplate == null)
			{
				lock (_queryLock)
				{
					// Checked again after taking the lock so a thread that waited on the lock does
					// not compile a second time.
					if (_rawQueryTemplate == null)
					{
						ICompiledQuery compiledQuery = CreateCompiledQuery();
						// Stops the compiled query's construction from being reordered after its
						// publication, which the unlocked read above relies on.
						System.Threading.Thread.MemoryBarrier();
						_rawQueryTemplate = compiledQuery;
					}
				}
			}

			FindQueryParameters parameters = (FindQueryParameters)_rawQueryTemplate.GetParameters();
			FindConstraintValue value1 = new FindConstraintValue();
			// Must match Parameter0Name of the constraint in CreateSpecification, since that name
			// binds this value to the type-name equality test.
			value1.Name = "folderTypeName";
			value1.Value = folderTypeName; 
			parameters.ConstraintValues.Add(value1);
			parameters.ObjTypeId = "";
			parameters.FolderId = folderId;
			parameters.MaxFolderLevel = 0;
			// The authorization inputs are fixed to neutral values because the specification sets
			// CheckAuthorization to false.
			parameters.SkipAuthCheck = false;
			parameters.UserName = "";
			parameters.MinAuthLevel = 0;
			parameters.PagingOffset = 0;
			parameters.MaxResults = maxResults;

			DbTable table = (DbTable)_repository.ExecuteQuery(_rawQueryTemplate, parameters);
			FindChildFoldersByTypeQueryResult[] result = new FindChildFoldersByTypeQueryResult[table.Rows.Count];
			for (int i = 0; i < table.Rows.Count; i++)
			{
				FindChildFoldersByTypeQueryResult item = new FindChildFoldersByTypeQueryResult();
				// Index 0 to 3 follow the Fields order in CreateSpecification; a null cell maps to
				// an empty string.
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
		/// Lists folder objects in the child-folder range, with one equality constraint on type
		/// name and four returned columns; authorization is switched off.
		/// </summary>
		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
			spec.Name = "FindChildFoldersByType";
			spec.IsCount = false;
			spec.IsPaged = false;
			spec.IsDistinct = false;
			spec.ObjTypeName = "IceNet.Folders.FolderInfo";
			spec.IsExactType = false;
			spec.Range = FindRange.ChildFolders;
			spec.CheckAuthorization = false;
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
		/// Called only within the lock in Execute; a throw leaves the cache null, so a later call
		/// will compile again.
		/// </summary>
		private ICompiledQuery CreateCompiledQuery()
		{
			FindQuerySpecification spec = CreateSpecification();
			return _repository.CompileQuery(spec);
		}
	}
}
