/*
 * Reads subscriber objects under a folder tree, together with attributes of their related messages
 * object, and returns one typed row per result. CreateSpecification describes eight output
 * columns, and CompileQuery turns that model into a compiled query through the repository. Execute
 * compiles the query once, lazily, then fills the search parameters, runs the query and copies
 * each table row into a FindUsersQueryResult. The compiled query is static, so all instances share
 * it, while each instance runs it against its own repository.
 */
using System;
using System.Threading;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Queries
{
	/// <summary>
	/// One result row; its field order mirrors the eight columns declared in CreateSpecification,
	/// and a missing value arrives as "", false or DateTimeUtils.MinValueUtc.
	/// </summary>
	public class FindUsersQueryResult
	{
		public string Id;
		public string Name;
		public string EmailAddress;
		public string SendEmailFrequency;
		public System.DateTime CreatedOn;
		public bool SendImmediately;
		public System.DateTime LastSendDate;
		public System.DateTime LastWriteDate;
	}

	public class FindUsersQuery
	{
		private IDatabaseRepository m_pRepository;

		public FindUsersQuery(IDatabaseRepository pRepository)
		{
			m_pRepository = pRepository;
		}

		/// <summary>
		/// Compiled once per process by whichever instance calls Execute first, then reused by
		/// every instance; s_pSyncObject guards that first compilation.
		/// </summary>
		private static ICompiledQuery s_pCompiledQuery = null;
		private static System.Object s_pSyncObject = new System.Object();

		/// <summary>
		/// Returns one item per row found under folderId, and maxResults is passed through as the
		/// query's MaxResults.
		/// </summary>
		public FindUsersQueryResult[] Execute(string folderId, int maxResults)
		{
			// Double-checked locking: the unlocked test skips the lock once the query is compiled,
			// and the second test inside the lock stops two racing threads from both compiling it.
			if (s_pCompiledQuery == null)
			{
				lock (s_pSyncObject)
				{
					if (s_pCompiledQuery == null)
					{
						ICompiledQuery pCompiledQuery = CompileQuery();
						// The barrier keeps the writes made while compiling from being reordered
						// after the publish, so a thread that passes the unlocked check never sees
						// a half-built query.
						Thread.MemoryBarrier();
						s_pCompiledQuery = pCompiledQuery;
					}
				}
			}

			// The parameters come from the compiled query and are cast to FindQueryParameters, so
			// the query must be a find query built from a FindQuerySpecification.
			FindQueryParameters pParameters = (FindQueryParameters) s_pCompiledQuery.GetParameters();
			pParameters.ObjTypeId = "";
			pParameters.FolderId = folderId; // base folder of the search
			pParameters.MaxFolderLevel = 0;
			pParameters.SkipAuthCheck = false;
			pParameters.UserName = "";
			pParameters.MinAuthLevel = 0;
			pParameters.PagingOffset = 0;
			pParameters.MaxResults = maxResults;

			// The result of ExecuteQuery is cast to DbTable, and the column indices read below
			// rely on the field order set in CreateSpecification.
			DbTable pResult = (DbTable)m_pRepository.ExecuteQuery(s_pCompiledQuery, pParameters);

			// The array is sized to the row count, so zero rows give an empty array, not null.
			FindUsersQueryResult[] aResults = new FindUsersQueryResult[pResult.Rows.Count];
			for (int idx = 0; idx < pResult.Rows.Count; idx++)
			{
				FindUsersQueryResult item = new FindUsersQueryResult();
				// Each null column gets a fallback instead of a null or an exception: strings
				// become "", the bool becomes false and dates become DateTimeUtils.MinValueUtc. A
				// non-null value of another type makes the cast throw InvalidCastException.
				if (pResult[idx][0] != null)
					item.Id = (string)pResult[idx][0];
				else
					item.Id = "";

				if (pResult[idx][1] != null)
					item.Name = (string)pResult[idx][1];
				else
					item.Name = "";

				if (pResult[idx][2] != null)
					item.EmailAddress = (string)pResult[idx][2];
				else
					item.EmailAddress = "";

				if (pResult[idx][3] != null)
					item.SendEmailFrequency = (string)pResult[idx][3];
				else
					item.SendEmailFrequency = "";

				if (pResult[idx][4] != null)
					item.CreatedOn = (System.DateTime)pResult[idx][4];
				else
					item.CreatedOn = DateTimeUtils.MinValueUtc;

				if (pResult[idx][5] != null)
					item.SendImmediately = (bool)pResult[idx][5];
				else
					item.SendImmediately = false;

				// For example, a row whose column 6 is null leaves LastSendDate at
				// DateTimeUtils.MinValueUtc rather than at default(DateTime).
				if (pResult[idx][6] != null)
					item.LastSendDate = (DateTime)pResult[idx][6];
				else
					item.LastSendDate = DateTimeUtils.MinValueUtc;

				if (pResult[idx][7] != null)
					item.LastWriteDate = (DateTime)pResult[idx][7];
				else
					item.LastWriteDate = DateTimeUtils.MinValueUtc;

				aResults[idx] = item;
			}

			return aResults;
		}

		/// <summary>
		/// Builds the query model: subscriber objects, derived types included because IsExactType
		/// is false, anywhere in the folder tree, with no authorization check. Its eight fields, at
		/// positions 0 to 7, become the column indices that Execute reads.
		/// </summary>
		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification pModel = IceNetSdk.CreateFindQuerySpecification();
			pModel.Name = "FindUsers";
			pModel.IsCount = false;
			pModel.IsPaged = false;
			pModel.IsDistinct = false;
			pModel.ObjTypeName = "IceNet.Subscription.Subscriber";
			pModel.IsExactType = false;
			pModel.Range = FindRange.FolderTree;
			pModel.CheckAuthorization = false;
			pModel.AuthorizationTarget = AuthorizedItemType.Object;
			pModel.CheckQualifications.AddRange(new string[] { });
			pModel.QualificationTarget = AuthorizedItemType.Object;
			// Each field is appended and then set through its index, so every Add must stay in
			// step with the index that follows it; reordering them shifts the columns Execute
			// reads.
			pModel.Fields.Add(new FindField());
			pModel.Fields[0].Name = "Id";
			pModel.Fields[0].ItemType = FindItemType.Object;
			pModel.Fields[0].FieldType = FindFieldType.Id;
			pModel.Fields[0].AttrDefDeclTypeName = "";
			pModel.Fields[0].AttrDefName = "";
			pModel.Fields.Add(new FindField());
			pModel.Fields[1].Name = "Name";
			pModel.Fields[1].ItemType = FindItemType.Object;
			pModel.Fields[1].FieldType = FindFieldType.Name;
			pModel.Fields[1].AttrDefDeclTypeName = "";
			pModel.Fields[1].AttrDefName = "";
			pModel.Fields.Add(new FindField());
			pModel.Fields[2].Name = "EmailAddress";
			pModel.Fields[2].ItemType = FindItemType.Object;
			// EmailAddress is read from an attribute declared on the user type, while
			// SendEmailFrequency is declared on the subscriber type.
			pModel.Fields[2].FieldType = FindFieldType.Attribute;
			pModel.Fields[2].AttrDefDeclTypeName = "IceNet.UserManagement.User";
			pModel.Fields[2].AttrDefName = "EmailAddress";
			pModel.Fields.Add(new FindField());
			pModel.Fields[3].Name = "SendEmailFrequency";
			pModel.Fields[3].ItemType = FindItemType.Object;
			pModel.Fields[3].FieldType = FindFieldType.Attribute;
			pModel.Fields[3].AttrDefDeclTypeName = "IceNet.Subscription.Subscriber";
			pModel.Fields[3].AttrDefName = "SendEmailFrequency";
			pModel.Fields.Add(new FindField());
			pModel.Fields[4].Name = "CreatedOn";
			pModel.Fields[4].ItemType = FindItemType.Object;
			pModel.Fields[4].FieldType = FindFieldType.CreatedOn;
			pModel.Fields[4].AttrDefDeclTypeName = "";
			pModel.Fields[4].AttrDefName = "";
			pModel.Fields.Add(new FindField());
			pModel.Fields[5].Name = "SendImmediately";
			// Fields 5 to 7 first follow the AllMessages relation forward from the subscriber,
			// then read attributes declared on the messages type.
			pModel.Fields[5].AddSteps = new System.Collections.Generic.List<FindAddStep>();
			pModel.Fields[5].AddSteps.Add(new FindAddStep());
			pModel.Fields[5].AddSteps[0].RelTypeName = "IceNet.Subscription.AllMessages";
			pModel.Fields[5].AddSteps[0].RelDirection = RaltaDor.IceNet.Core.Model.RelDirection.Forward;
			pModel.Fields[5].ItemType = FindItemType.Object;
			pModel.Fields[5].FieldType = FindFieldType.Attribute;
			pModel.Fields[5].AttrDefDeclTypeName = "IceNet.Subscription.Messages";
			pModel.Fields[5].AttrDefName = "SendImmediately";
			pModel.Fields.Add(new FindField());
			pModel.Fields[6].Name = "LastSendDate";
			pModel.Fields[6].AddSteps = new System.Collections.Generic.List<FindAddStep>();
			pModel.Fields[6].AddSteps.Add(new FindAddStep());
			pModel.Fields[6].AddSteps[0].RelTypeName = "IceNet.Subscription.AllMessages";
			pModel.Fields[6].AddSteps[0].RelDirection = RaltaDor.IceNet.Core.Model.RelDirection.Forward;
			pModel.Fields[6].ItemType = FindItemType.Object;
			pModel.Fields[6].FieldType = FindFieldType.Attribute;
			pModel.Fields[6].AttrDefDeclTypeName = "IceNet.Subscription.Messages";
			pModel.Fields[6].AttrDefName = "LastSendDate";
			pModel.Fields.Add(new FindField());
			pModel.Fields[7].Name = "LastWriteDate";
			pModel.Fields[7].AddSteps = new System.Collections.Generic.List<FindAddStep>();
			pModel.Fields[7].AddSteps.Add(new FindAddStep());
			pModel.Fields[7].AddSteps[0].RelTypeName = "IceNet.Subscription.AllMessages";
			pModel.Fields[7].AddSteps[0].RelDirection = RaltaDor.IceNet.Core.Model.RelDirection.Forward;
			pModel.Fields[7].ItemType = FindItemType.Object;
			pModel.Fields[7].FieldType = FindFieldType.Attribute;
			pModel.Fields[7].AttrDefDeclTypeName = "IceNet.Subscription.Messages";
			pModel.Fields[7].AttrDefName = "LastWriteDate";

			return pModel;
		}

		/// <summary>
		/// Called only inside the lock in Execute, and it compiles through this instance's
		/// repository.
		/// </summary>
		private ICompiledQuery CompileQuery()
		{
			FindQuerySpecification pModel = CreateSpecification();
			return m_pRepository.CompileQuery(pModel);
		}
	}
}
