using System;
using System.Threading;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries
{
    /// <summary>
    /// A query to find User objects.<br />
    /// </summary>
    public class FindUserSessionDataQuery
    {
        // Cache for compiled query
        private static ICompiledQuery sCompiledQuery = null;
        /// <summary>
        /// Guards the one-time creation of the shared compiled query; every instance and thread
        /// uses this single lock object.
        /// </summary>
        private static object sLockObject = new object();

        private IDatabaseRepository mRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="FindUserSessionDataQuery" /> class.
        /// </summary>
        /// <param name="pRepository">The repository to run the query against.</param>
        public FindUserSessionDataQuery(IDatabaseRepository pRepository)
        {
            mRepository = pRepository;
        }

        /// <summary>
        /// Execute the query and return a result set.<br />
        /// </summary>
        /// <param name="folderId">Find objects in this folder.</param>
        /// <param name="maxResults">Maximum number of results to return.</param>
        public FindUserSessionDataQueryResult[] Execute(string folderId, int maxResults)
        {
            // Retrieve a compiled copy of the query specification
            if (sCompiledQuery == null)
            {
                lock (sLockObject)
                {
                    // Checked again inside the lock because another thread may have finished
                    // compiling while this one waited.
                    if (sCompiledQuery == null)
                    {
                        // Compiled with this instance's repository, yet the result is then shared
                        // by all instances and reused with whatever repository later calls
                        // Execute.
                        ICompiledQuery compiledQuery = CreateCompiledQuery();
                        // Keeps the fully built query from being published before its construction
                        // is visible, so a thread skipping the lock never sees a half-built
                        // object.
                        Thread.MemoryBarrier();
                        sCompiledQuery = compiledQuery;
                    }
                }
            }

            // Set the query parameters
            FindQueryParameters queryParameters = (FindQueryParameters) sCompiledQuery.GetParameters();
            // Every parameter is set on each call, so no value from an earlier call carries over
            // into this one.
            queryParameters.ObjTypeId = "";
            queryParameters.FolderId = folderId;
            // Zero folder levels restricts the search to the given folder itself, matching the
            // folder range set in the specification.
            queryParameters.MaxFolderLevel = 0;
            queryParameters.SkipAuthCheck = false;
            queryParameters.UserName = "";
            queryParameters.MinAuthLevel = 0;
            queryParameters.PagingOffset = 0;
            queryParameters.MaxResults = maxResults;

            // Execute the query and copy the result into the return structure
            DbTable table = (DbTable) mRepository.ExecuteQuery(sCompiledQuery, queryParameters);
            // The array is sized from the row count, so an empty folder yields an empty array, not
            // null.
            FindUserSessionDataQueryResult[] result = new FindUserSessionDataQueryResult[table.Rows.Count];
            for (int i = 0; i < table.Rows.Count; i++)
            {
                FindUserSessionDataQueryResult row = new FindUserSessionDataQueryResult();
                // Column positions 0 to 3 follow the order fields are added in
                // CreateSpecification; reordering those fields breaks this mapping. Null cells
                // become empty strings.
                row.Name = ((table[i][0] != null) ? (string) table[i][0] : "");
                row.Key = ((table[i][1] != null) ? (string) table[i][1] : "");
                row.Timezone = ((table[i][2] != null) ? (string) table[i][2] : "");
                row.Language = ((table[i][3] != null) ? (string) table[i][3] : "");
                result[i] = row;
            }

            return result;
        }

        /// <summary>
        /// Creates the query specification.
        /// </summary>
        /// <returns>The new FindQuerySpecification object.</returns>
        public FindQuerySpecification CreateSpecification()
        {
            FindQuerySpecification q = IceNetSdk.CreateFindQuerySpecification();
            q.Name = "FindUserSessionData";
            q.IsCount = false;
            q.IsPaged = false;
            q.IsDistinct = false;
            q.ObjTypeName = "IceNet.UserManagement.User";
            q.IsExactType = true;
            q.Range = FindRange.Folder;
            q.CheckAuthorization = false;
            q.AuthorizationTarget = AuthorizedItemType.Object;
            // Adds no qualifications; authorization checking is also turned off for this query.
            q.CheckQualifications.AddRange(new string[] { });
            q.QualificationTarget = AuthorizedItemType.Object;

            // Each field is appended and then configured by index, so the index must equal the
            // count of fields added before it.
            q.Fields.Add(new FindField());
            q.Fields[0].Name = "Name";
            q.Fields[0].ItemType = FindItemType.Object;
            q.Fields[0].FieldType = FindFieldType.Name;
            q.Fields[0].AttrDefDeclTypeName = "";
            q.Fields[0].AttrDefName = "";
            q.Fields[0].Qualifications = null;

            q.Fields.Add(new FindField());
            q.Fields[1].Name = "Key";
            q.Fields[1].ItemType = FindItemType.Object;
            q.Fields[1].FieldType = FindFieldType.Key;
            q.Fields[1].AttrDefDeclTypeName = "";
            q.Fields[1].AttrDefName = "";
            q.Fields[1].Qualifications = null;

            q.Fields.Add(new FindField());
            q.Fields[2].Name = "Timezone";
            q.Fields[2].ItemType = FindItemType.Object;
            // Timezone and Language are read as attributes declared on the user type, unlike Name
            // and Key, which are built-in object fields.
            q.Fields[2].FieldType = FindFieldType.Attribute;
            q.Fields[2].AttrDefDeclTypeName = "IceNet.UserManagement.User";
            q.Fields[2].AttrDefName = "Timezone";
            q.Fields[2].Qualifications = null;

            q.Fields.Add(new FindField());
            q.Fields[3].Name = "Language";
            q.Fields[3].ItemType = FindItemType.Object;
            q.Fields[3].FieldType = FindFieldType.Attribute;
            q.Fields[3].AttrDefDeclTypeName = "IceNet.UserManagement.User";
            q.Fields[3].AttrDefName = "Language";
            q.Fields[3].Qualifications = null;

            return q;
        }

        /// <summary>
        /// Creates a new <see cref="ICompiledQuery" /> by interpreting
        /// the query specification.
        /// </summary>
        /// <returns>The new compiled query object.</returns>
        private ICompiledQuery CreateCompiledQuery()
        {
            FindQuerySpecification q = this.CreateSpecification();

            // Compile the query
            return mRepository.CompileQuery(q);
        }
    }
}
