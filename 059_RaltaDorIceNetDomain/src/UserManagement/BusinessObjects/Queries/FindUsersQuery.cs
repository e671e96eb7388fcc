/*
 * Finds user objects under a folder and returns each one's id, name and email address. Execute
 * compiles the specification from CreateSpecification once and caches it in this class's own
 * static field. It then sets the folder and result limit on the parameters. Each table row is
 * copied into a FindUsersQueryResult, with null cells mapped to empty strings.
 */
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Model;
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries {
	/// <summary>
	/// One result row, filled by Execute from columns 0 to 2.
	/// </summary>
	public class FindUsersQueryResult {
		public string Id;
		public string Name;
		/// <summary>
		/// Email Adresse
		/// </summary>
		public string EmailAddress;
	}

	public class FindUsersQuery {
		private IDatabaseRepository m_pRepository;

		public FindUsersQuery(IDatabaseRepository pRepository) {
			m_pRepository = pRepository;
		}

		private static ICompiledQuery s_pCompiledQuery = null;
		private static Object s_pSyncObject = new Object();

		public FindUsersQueryResult[] Execute(string folderId, int maxResults) {

			if (s_pCompiledQuery == null) {
				lock (s_pSyncObject) {
					if (s_pCompiledQuery == null) {
						var cq = CompileQuery();
						// Publishing the reference only after the barrier ensures no thread
						// outside the lock can see a partly compiled query.
						System.Threading.Thread.MemoryBarrier();
						s_pCompiledQuery = cq;
					}
				}
			}

			FindQueryParameters pParams = (FindQueryParameters)s_pCompiledQuery.GetParameters();
			pParams.ObjTypeId = ""; // ignored, since defined in query spec
			pParams.FolderId = folderId;
			pParams.MaxFolderLevel = 0;
			pParams.SkipAuthCheck = false;
			pParams.UserName = "";
			pParams.MinAuthLevel = 0;
			pParams.PagingOffset = 0;
			pParams.MaxResults = maxResults;

			DbTable pTable = (DbTable)m_pRepository.ExecuteQuery(s_pCompiledQuery, pParams);
			var results = new FindUsersQueryResult[pTable.Rows.Count];
			// Indices 0, 1 and 2 must match the Id, Name and EmailAddress fields in
			// CreateSpecification's order.
			for (int i = 0; i < pTable.Rows.Count; i++) {
				var item = new FindUsersQueryResult();
				item.Id = pTable[i][0] != null ? (string)pTable[i][0] : "";
				item.Name = pTable[i][1] != null ? (string)pTable[i][1] : "";
				item.EmailAddress = pTable[i][2] != null ? (string)pTable[i][2] : "";
				results[i] = item;
			}
			return results;
		}

		/// <summary>
		/// Creates the FindQuerySpecification, which is in essence a query
		/// creation DSL (domain specific language).
		/// </summary>
		public FindQuerySpecification CreateSpecification() {
			FindQuerySpecification pFindQuerySpec = IceNetSdk.CreateFindQuerySpecification();

			pFindQuerySpec.Name = "FindUsers";
			pFindQuerySpec.IsCount = false;
			pFindQuerySpec.IsPaged = false;
			pFindQuerySpec.IsDistinct = false;
			pFindQuerySpec.ObjTypeName = "IceNet.UserManagement.User";
			pFindQuerySpec.IsExactType = false;
			pFindQuerySpec.Range = FindRange.FolderTree;
			pFindQuerySpec.CheckAuthorization = false;
			pFindQuerySpec.AuthorizationTarget = AuthorizedItemType.Object;
			pFindQuerySpec.CheckQualifications.AddRange(new string[] {});
			pFindQuerySpec.QualificationTarget = AuthorizedItemType.Object;
			pFindQuerySpec.Fields.Add(new FindField());
			pFindQuerySpec.Fields[0].Name = "Id";
			pFindQuerySpec.Fields[0].ItemType = FindItemType.Object;
			// Id and Name are object fields rather than attributes, so their attribute definition
			// names stay empty. Only EmailAddress reads an attribute of the User type.
			pFindQuerySpec.Fields[0].FieldType = FindFieldType.Id;
			pFindQuerySpec.Fields[0].AttrDefDeclTypeName = "";
			pFindQuerySpec.Fields[0].AttrDefName = "";

			pFindQuerySpec.Fields.Add(new FindField());
			pFindQuerySpec.Fields[1].Name = "Name";
			pFindQuerySpec.Fields[1].ItemType = FindItemType.Object;
			pFindQuerySpec.Fields[1].FieldType = FindFieldType.Name;
			pFindQuerySpec.Fields[1].AttrDefDeclTypeName = "";
			pFindQuerySpec.Fields[1].AttrDefName = "";

			pFindQuerySpec.Fields.Add(new FindField());
			pFindQuerySpec.Fields[2].Name = "EmailAddress";
			pFindQuerySpec.Fields[2].ItemType = FindItemType.Object;
			pFindQuerySpec.Fields[2].FieldType = FindFieldType.Attribute;
			pFindQuerySpec.Fields[2].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			pFindQuerySpec.Fields[2].AttrDefName = "EmailAddress";

			return pFindQuerySpec;
		}

		private ICompiledQuery CompileQuery() {
			FindQuerySpecification pFindQuerySpec = CreateSpecification();
			return m_pRepository.CompileQuery(pFindQuerySpec);
		}
	}
}
