using System.Collections.Generic;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Database;
using System.Reflection;

namespace RaltaDor.IceNet.Tools.AdminCmd.Queries
{
    /// <summary>
    /// Query specification for file name search.
    /// </summary>
    public class SearchFileNameQuerySpecification : IQuerySpecificationImpl
    {
        /// <summary>
        /// Maximum search results.
        /// </summary>
        internal int m_maxResults;
        /// <inheritdoc />
        public int MaxResults
        {
            get { return m_maxResults; }
            set { m_maxResults = value; }
        }

        /// <inheritdoc />
        public IQueryParameters GetParameters()
        {
            // Defaults come from the Parameters field initialisers; callers fill in the folder and
            // the file name.
            return new Parameters();
        }

        /// <inheritdoc />
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            // The MaxResults set on the specification goes into the compiled query, but the SQL
            // limit comes from Parameters.MaxResults.
            return new CompiledQuery(pRepository.Database.DatabaseFamily, MaxResults);
        }

        /// <summary>
        /// Create query parameters.
        /// </summary>
        public class Parameters : IQueryParameters
        {
            /// <summary>
            /// "0" is used as the user id when the caller does not set one.
            /// </summary>
            public string UserId = "0";
            public string FolderId;
            public string FileName;
            /// <summary>
            /// This value is bound to max_results in the SQL and defaults to 9999.
            /// </summary>
            public int MaxResults = 9999;
            public bool CheckAuthorization;
            public int RequiredAuthorization;
        }

        /// <summary>
        /// Compiled query instance for file name search support.
        /// </summary>
        public class CompiledQuery : CCompiledQueryImplBase
        {
            /// <summary>
            /// Database family instance.
            /// </summary>
            internal DatabaseFamily m_databaseFamily;
            /// <summary>
            /// Maximum search results.
            /// </summary>
            internal int m_maxResults;
            /// <summary>
            /// Standard constructor.
            /// </summary>
            /// <param name="databaseService">Database service instance.</param>
            /// <param name="maxResults">Search results to limit resultset to.</param>
            public CompiledQuery(DatabaseFamily databaseService, int maxResults)
            {
                m_databaseFamily = databaseService;
                m_maxResults = maxResults;
            }

            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            protected override string Sql
            {
                get
                {
                    // The SQL is read from an embedded resource named after the database family;
                    // every family other than Oracle and PostgreSQL uses the MSSQL file, so the
                    // three resources must exist with these exact names.
                    var sqlText = ReflectionUtils.GetTextResource(typeof(SearchFileNameQuerySpecification).GetTypeInfo().Assembly,
                                      "RaltaDor.IceNet.Tools.AdminCmd.Queries.SearchFileNameQuerySpecification_" + 
                                      (m_databaseFamily == DatabaseFamily.Oracle ? "Oracle" : (m_databaseFamily == DatabaseFamily.Postgres ? "Postgres" : "MSSQL")) + ".sql");
                    // Windows line endings are changed to "\n" so the SQL text is the same
                    // whichever way the resource file was saved.
                    return sqlText.Replace(System.Environment.NewLine, "\n");
                }
            }

            protected override ICollection<Parameter> GetDatabaseParameters(IQueryParameters pParameters)
            {
                var parameters = (Parameters)pParameters;
                // Names must match the placeholders in the SQL resources; the booleans are passed
                // as 0 or 1 integers, and integers as long, as the SDK's parameter binding takes them.
                return new List<Parameter>() { new Parameter("rootfolderid", AttrValueType.String, true, parameters.FolderId),
                                                    new Parameter("filename", AttrValueType.String, false, parameters.FileName),
                                                    new Parameter("check_auth", AttrValueType.Integer, false, parameters.CheckAuthorization ? 1L : 0L), 
                                                    new Parameter("userid", AttrValueType.String, true, parameters.UserId),
                                                    new Parameter("min_auth", AttrValueType.Integer, false, (long)parameters.RequiredAuthorization),
                                                    new Parameter("max_results", AttrValueType.Integer, false, (long)parameters.MaxResults)
                                             }.ToArray();
            }

            protected override DbTableColumn[] GetDbTableSchema()
            {
                // Column order and types must match the select list of both SQL resources.
                return new DbTableColumn[] { new DbTableColumn("ObjectId", AttrValueType.String),
                                              new DbTableColumn("ObjectName", AttrValueType.String),
                                              new DbTableColumn("TypeDisplayName", AttrValueType.String),
                                              new DbTableColumn("Version", AttrValueType.Integer)
                };
            }
        }
    }
}
