/*
 * Looks up user objects under a folder and returns each one's key, first name, last name and email
 * address as flat records. The specification is built and compiled by the repository only once,
 * then cached in a static field shared by all instances. After that, Execute only fills parameters
 * and runs the query. Each row of the returned table is copied into a result, with null cells
 * turned into empty strings.
 */
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Model;
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries {
	public class FindUserDataQuery {
		private IDatabaseRepository m_pRepository;

		public FindUserDataQuery(IDatabaseRepository pRepository) {
			m_pRepository = pRepository;
		}

		/// <summary>
		/// Shared by every instance, it is compiled with the repository of whichever instance first
		/// calls Execute.
		/// </summary>
		private static ICompiledQuery s_pCompiledQuery = null;
		private static Object s_pSyncObject = new Object();

		public FindUserDataQueryResult[] Execute(string folderId, int maxResults) {

			// Double-checked locking means only the first caller pays for compilation, and threads
			// that find the field set skip the lock.
			if (s_pCompiledQuery == null) {
				lock (s_pSyncObject) {
					if (s_pCompiledQuery == null) {
						var cq = CompileQuery();
						// The barrier orders the compile before the reference is published, so a
						// thread reading outside the lock sees either null or a complete query.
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
			// Column positions follow the Fields order in CreateSpecification: 0 Key, 1 FirstName,
			// 2 LastName, 3 EmailAddress. Reordering the fields means changing these indices. An
			// empty table yields an empty array.
			var results = new FindUserDataQueryResult[pTable.Rows.Count];
			for (int i = 0; i < pTable.Rows.Count; i++) {
				var item = new FindUserDataQueryResult();
				item.Key = pTable[i][0] != null ? (string)pTable[i][0] : "";
				item.FirstName = pTable[i][1] != null ? (string)pTable[i][1] : "";
				item.LastName = pTable[i][2] != null ? (string)pTable[i][2] : "";
				item.EmailAddress = pTable[i][3] != null ? (string)pTable[i][3] : "";
				results[i] = item;
			}
			return results;
		}

		/// <summary>
		/// Creates the FindQuerySpecification, which is in essence a query
		/// creation DSL (domain specific language).
		/// </summary>
		public FindQuerySpecification CreateSpecification() {
			// The order in which fields are added here defines the column order Execute reads.
			// Authorization checking is switched off in this spec.
			FindQuerySpecification pFindQuerySpec = IceNetSdk.CreateFindQuerySpecification();

			pFindQuerySpec.Name = "FindUserData";
			pFindQuerySpec.IsCount = false;
			pFindQuerySpec.IsPaged = false;
			pFindQuerySpec.IsDistinct = false;
			pFindQuerySpec.ObjTypeName = "IceNet.UserManagement.User";
			pFindQuerySpec.IsExactType = false;
			pFindQuerySpec.Range = FindRange.FolderTree;
			pFindQuerySpec.CheckAuthorization = false;
			pFindQuerySpec.AuthorizationTarget = AuthorizedItemType.Object;
			pFindQuerySpec.CheckQualifications.AddRange(new string[] { });
			pFindQuerySpec.QualificationTarget = AuthorizedItemType.Object;
			pFindQuerySpec.Fields.Add(new FindField());
			pFindQuerySpec.Fields[0].Name = "Key";
			pFindQuerySpec.Fields[0].ItemType = FindItemType.Object;
			pFindQuerySpec.Fields[0].FieldType = FindFieldType.Key;
			pFindQuerySpec.Fields[0].AttrDefDeclTypeName = "";
			pFindQuerySpec.Fields[0].AttrDefName = "";

			pFindQuerySpec.Fields.Add(new FindField());
			pFindQuerySpec.Fields[1].Name = "FirstName";
			pFindQuerySpec.Fields[1].ItemType = FindItemType.Object;
			pFindQuerySpec.Fields[1].FieldType = FindFieldType.Attribute;
			pFindQuerySpec.Fields[1].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			pFindQuerySpec.Fields[1].AttrDefName = "FirstName";

			pFindQuerySpec.Fields.Add(new FindField());
			pFindQuerySpec.Fields[2].Name = "LastName";
			pFindQuerySpec.Fields[2].ItemType = FindItemType.Object;
			pFindQuerySpec.Fields[2].FieldType = FindFieldType.Attribute;
			pFindQuerySpec.Fields[2].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			pFindQuerySpec.Fields[2].AttrDefName = "LastName";

			pFindQuerySpec.Fields.Add(new FindField());
			pFindQuerySpec.Fields[3].Name = "EmailAddress";
			pFindQuerySpec.Fields[3].ItemType = FindItemType.Object;
			pFindQuerySpec.Fields[3].FieldType = FindFieldType.Attribute;
			pFindQuerySpec.Fields[3].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			pFindQuerySpec.Fields[3].AttrDefName = "EmailAddress";

			return pFindQuerySpec;
		}

		private ICompiledQuery CompileQuery() {
			FindQuerySpecification pFindQuerySpec = CreateSpecification();
			return m_pRepository.CompileQuery(pFindQuerySpec);
		}
	}
}
