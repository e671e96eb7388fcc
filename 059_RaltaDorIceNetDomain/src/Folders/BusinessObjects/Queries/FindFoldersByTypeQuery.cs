/*
 * Searches folders across the whole store (Global range) for those whose type name equals a given
 * value, checking authorization for a named user, and maps each row into a result object. Execute
 * compiles the specification from CreateSpecification once per process through CreateCompiledQuery
 * and caches it in a static field guarded by double-checked locking. Each call then sets the
 * constraint value and parameters and runs the compiled query on the repository. Column positions
 * in the mapping loop follow the Fields order of the specification.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects.Queries
{
	public class FindFoldersByTypeQuery
	{
		/// <summary>
		/// Static, so it is shared by every instance and compiled against the repository of the
		/// first instance to call Execute.
		/// </summary>
		private static ICompiledQuery _rawQueryTemplate = null;
		private static object _queryLock = new object();
		
		private IDatabaseRepository _repository;
		
		public FindFoldersByTypeQuery(IDatabaseRepository pRepository)
		{
			_repository = pRepository;
		}
		
		/// <summary>
		/// No folder id is taken because the range is global; an empty table gives an empty array,
		/// not null.
		/// </summary>
		public FindFoldersByTypeQueryResult[] Execute(Boolean skipAuthCheck, String userName, Int32 minAuthLevel, String folderTypeName, Int32 maxResults)
		{
			if (_rawQueryTemplate == null)
			{
				lock (_queryLock)
				{
					// Rechecked under the lock so a thread that waited does not compile again.
					if (_rawQueryTemplate == null)
					{
						ICompiledQuery compiledQuery = CreateCompiledQuery();
						// Prevents the compiled query's setup from being reordered after the
						// assignment, which lock-free readers of the field depend on.
						System.Threading.Thread.MemoryBarrier();
						_rawQueryTemplate = compiledQuery;
					}
				}
			}

			FindQueryParameters parameters = (FindQueryParameters)_rawQueryTemplate.GetParameters();
			FindConstraintValue value1 = new FindConstraintValue();
			// This name must equal Parameter0Name in CreateSpecification, which links the value to
			// the type-name equality test.
			value1.Name = "folderTypeName";
			value1.Value = folderTypeName; 
			parameters.ConstraintValues.Add(value1);
			parameters.ObjTypeId = "";
			// FolderId stays empty since the Global range does not start from one folder.
			parameters.FolderId = "";
			parameters.MaxFolderLevel = 0;
			// These feed the authorization check enabled by CheckAuthorization in the
			// specification.
			parameters.SkipAuthCheck = skipAuthCheck;
			parameters.UserName = userName;
			parameters.MinAuthLevel = minAuthLevel;
			parameters.PagingOffset = 0;
			parameters.MaxResults = maxResults;

			DbTable table = (DbTable)_repository.ExecuteQuery(_rawQueryTemplate, parameters);
			FindFoldersByTypeQueryResult[] result = new FindFoldersByTypeQueryResult[table.Rows.Count];
			for (int i = 0; i < table.Rows.Count; i++)
			{
				FindFoldersByTypeQueryResult item = new FindFoldersByTypeQueryResult();
				// Index 0 to 3 match the Fields order in CreateSpecification, and a null cell
				// becomes an empty string.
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
		/// Same columns and type-name constraint as the child-folder searches, but with Global
		/// range and authorization on folders.
		/// </summary>
		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
			spec.Name = "FindFoldersByType";
			spec.IsCount = false;
			spec.IsPaged = false;
			spec.IsDistinct = false;
			spec.ObjTypeName = "IceNet.Folders.FolderInfo";
			spec.IsExactType = false;
			spec.Range = FindRange.Global;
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
		/// Called only under the lock in Execute; if CompileQuery throws, the cache stays null and
		/// the next call compiles again.
		/// </summary>
		private ICompiledQuery CreateCompiledQuery()
		{
			FindQuerySpecification spec = CreateSpecification();
			return _repository.CompileQuery(spec);
		}
	}
}
