/*
 * Runs a compiled find query over objects of the exact type IceNet.Development.Documentation, with
 * authorization checking off, and returns each object's id, name, description, folder id and
 * folder name. CreateSpecification builds the query description and CompileQuery hands it to the
 * repository. Execute compiles the query once, under a lock, into a static field shared by all
 * instances. It then fills the parameters and maps the returned table into result objects.
 */
using System;
using System.Runtime;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Domain.Subscription;



namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Queries
{
	/// <summary>
	/// FindDocumentationsWithoutAuthorization result.
	/// </summary>

	public class FindDocumentationsWithoutAuthorizationQueryResult
	{
		/// <summary>
		/// Execute sets every field, using an empty string where the query returned null.
		/// </summary>
		public string Id;
		public string Name;
		public string Description;
		public string FolderId;
		public string FolderName;
	}

	/// <summary>
	/// Query wrapper class for FindDocumentationsWithoutAuthorization.
	/// </summary>

	public class FindDocumentationsWithoutAuthorizationQuery
	{
		IDatabaseRepository m_pRepository;

		public FindDocumentationsWithoutAuthorizationQuery(IDatabaseRepository pRepository)
		{
			this.m_pRepository = pRepository;
		}


		/// <summary>
		/// Shared by all instances and never reset, so every instance reuses the query compiled
		/// through the repository of the first caller.
		/// </summary>
		static ICompiledQuery s_pCompiledQuery = null;
		static object s_pSyncObject = new object();

		public FindDocumentationsWithoutAuthorizationQueryResult[] Execute(int maxResults)
		{
			// This unlocked check lets every call after the first skip the lock; the check is
			// repeated inside because another thread may have compiled the query while this one
			// waited.
			if (s_pCompiledQuery == null)
			{
				bool lockTaken = false;
				try
				{
					// lockTaken tells the finally block whether Enter actually took the lock, so
					// Exit runs only when this thread holds it.
					System.Threading.Monitor.Enter(s_pSyncObject, ref lockTaken);
					if (s_pCompiledQuery == null)
					{
						// Only one thread will compile the query. This thread 
						// will see null in s_pCompiledQuery the first time it tests in
						// this if statement. All subsequence times it will see the compiled query 
						// because of the memory barrier.

						ICompiledQuery compiledQuery = CompileQuery();
						System.Threading.Thread.MemoryBarrier();
						s_pCompiledQuery = compiledQuery;
					}
				}
				finally
				{
					if (lockTaken)
					{
						System.Threading.Monitor.Exit(s_pSyncObject);
					}
				}
			}
	
			// Every parameter is set on each call; only MaxResults comes from the caller.
			FindQueryParameters parameters = (FindQueryParameters) 
				s_pCompiledQuery.GetParameters();
			parameters.ObjTypeId = "";
			parameters.FolderId = "";
			parameters.UserName = "";
			parameters.MinAuthLevel = 0;
			parameters.PagingOffset = 0;
			parameters.MaxResults = maxResults;


			DbTable table = (DbTable) this.m_pRepository.ExecuteQuery(s_pCompiledQuery, parameters);
			FindDocumentationsWithoutAuthorizationQueryResult[] result;
			result = new FindDocumentationsWithoutAuthorizationQueryResult[table.Rows.Count];

			for (int i = 0; i < table.Rows.Count; i++)
			{
				FindDocumentationsWithoutAuthorizationQueryResult r1 = 
					new FindDocumentationsWithoutAuthorizationQueryResult();

				// Columns are read by position, 0 to 4, in the order that CreateSpecification adds
				// the fields, so changing one order means changing the other; each non-null value
				// must be a string or the cast throws.
				if (table[i][0] != null) r1.Id = (string) table[i][0]; else r1.Id = "";
				if (table[i][1] != null) r1.Name = (string) table[i][1]; else r1.Name = "";
				if (table[i][2] != null) r1.Description = (string) table[i][2]; else r1.Description = "";
				if (table[i][3] != null) r1.FolderId = (string) table[i][3]; else r1.FolderId = "";
				if (table[i][4] != null) r1.FolderName = (string) table[i][4]; else r1.FolderName = "";

				result[i] = r1;
			}

			return result;
		}

		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification fqs = IceNetSdk.CreateFindQuerySpecification();
			fqs.Name = "FindDocumentationsWithoutAuthorization";
			fqs.IsCount = false;
			fqs.IsPaged = false;
			fqs.IsDistinct = false;
			fqs.ObjTypeName = "IceNet.Development.Documentation";
			fqs.IsExactType = true;
			fqs.Range = Core.Database.Query.FindRange.Folder;
			fqs.CheckAuthorization = false;
			fqs.AuthorizationTarget = Core.Database.AuthorizedItemType.Object;
			fqs.CheckQualifications.AddRange(new string[]
				{
					});

			fqs.QualificationTarget = Core.Database.AuthorizedItemType.Object;
			// Each field is added and then set up through its index, so that index must equal the
			// number of fields added before it.
			fqs.Fields.Add(new FindField());
			fqs.Fields[0].Name = "Id";
			fqs.Fields[0].ItemType = Core.Database.Query.FindItemType.Object;
			fqs.Fields[0].FieldType = Core.Database.Query.FindFieldType.Id;
			fqs.Fields[0].AttrDefDeclTypeName = "";
			fqs.Fields[0].AttrDefName = "";
			fqs.Fields.Add(new FindField());
			fqs.Fields[1].Name = "Name";
			fqs.Fields[1].ItemType = Core.Database.Query.FindItemType.Object;
			fqs.Fields[1].FieldType = Core.Database.Query.FindFieldType.Name;
			fqs.Fields[1].AttrDefDeclTypeName = "";
			fqs.Fields[1].AttrDefName = "";
			fqs.Fields.Add(new FindField());
			fqs.Fields[2].Name = "Description";
			fqs.Fields[2].ItemType = Core.Database.Query.FindItemType.Object;
			fqs.Fields[2].FieldType = Core.Database.Query.FindFieldType.Description;
			fqs.Fields[2].AttrDefDeclTypeName = "";
			fqs.Fields[2].AttrDefName = "";
			fqs.Fields.Add(new FindField());
			fqs.Fields[3].Name = "FolderId";
			fqs.Fields[3].ItemType = Core.Database.Query.FindItemType.Object;
			fqs.Fields[3].FieldType = Core.Database.Query.FindFieldType.FolderId;
			fqs.Fields[3].AttrDefDeclTypeName = "";
			fqs.Fields[3].AttrDefName = "";
			fqs.Fields.Add(new FindField());
			fqs.Fields[4].Name = "FolderName";
			fqs.Fields[4].ItemType = Core.Database.Query.FindItemType.Object;
			fqs.Fields[4].FieldType = Core.Database.Query.FindFieldType.FolderName;
			fqs.Fields[4].AttrDefDeclTypeName = "";
			fqs.Fields[4].AttrDefName = "";
			return fqs;
		}

		/// <summary>
		/// Called only from Execute while the lock is held; if compilation throws, the static field
		/// stays null and the next call tries again.
		/// </summary>
		ICompiledQuery CompileQuery()
		{
			FindQuerySpecification fqs = this.CreateSpecification();
			ICompiledQuery compiledQuery = m_pRepository.CompileQuery(fqs);
			return compiledQuery;
		}
	}

}
