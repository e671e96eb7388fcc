/*
 * Runs a precompiled count query and returns the integer in the first column of the first row as a
 * FindCountQueryResult. It chooses the SQL and binds parameters the same way as FindCompiledQuery,
 * but serves SQL Server, Oracle and Postgres with one shared path, since only one value is read.
 */
using System.Data;
using System.Text;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;
namespace RaltaDor.IceNet.CoreImpl.Base.Database.Query.Sql;

internal class FindCountCompiledQuery : ICompiledQueryImpl {
    internal static readonly ILogger log = qwqhmi.semqkr ("ic.db.qy");
    internal FindQuerySpecification query;
    internal FindQuerySpecification originalQuery;
    internal string sql;
    internal string sqlSkipAuthCheck;
    internal QueryParameterMap sqlContext;
    internal FindCountCompiledQuery (FindQuerySpecification query, FindQuerySpecification originalQuery, string sql, string sqlSkipAuthCheck, QueryParameterMap sqlContext) {
        this.query = query;
        this.originalQuery = originalQuery;
        this.sql = sql;
        this.sqlSkipAuthCheck = sqlSkipAuthCheck;
        this.sqlContext = sqlContext;
    }

    /// <summary>
    /// Count stays -1 when the family is unsupported or the reader returns no row; any rows after
    /// the first are not read.
    /// </summary>
    public IQueryResult Execute (IDatabaseRepository repository, IDbConnection connection, ICommandFactory commandFactory, IQueryParameters parameters) {
        FindQueryParameters findParameters = (FindQueryParameters)parameters;
        // sqlSkipAuthCheck is used when the parameters set SkipAuthCheck.
        string commandText = findParameters.SkipAuthCheck ? sqlSkipAuthCheck : sql;
        string prefix = "q_0_";
        if (log.IsDebugEnabled) {
            StringBuilder sb = new StringBuilder();
            ((IQueryParametersImpl)parameters).Dump(sb, query, 0);
            log.Debug("FindCountCompiledQuery.Execute(...); Query: [" + query.Name + "]; SQL:\n\n" + commandText + "\nParameters:\n\n" + sb.ToString());
        }
        FindCountQueryResult findCountQueryResult = new FindCountQueryResult();
        findCountQueryResult.Count = -1;
        // A single path serves all three families.
        if (repository.Database.DatabaseFamily == DatabaseFamily.SqlServer
        || repository.Database.DatabaseFamily == DatabaseFamily.Oracle
        || repository.Database.DatabaseFamily == DatabaseFamily.Postgres) {
            IDbCommand command = commandFactory.CreateCommand(connection);
            command.CommandType = CommandType.Text;
            command.CommandText = commandText;
            ((IQueryParametersImpl)parameters).SetParameterValues(repository, command, commandFactory, query, prefix, sqlContext);
            log.DebugFormat("...executing SQL:\n\n{0}", command.CommandText);
            using (IDataReader dataReader = command.ExecuteReader()) {
                if (dataReader.Read()) {
                    findCountQueryResult.Count = (dataReader.GetInt32(0));
                }
            }
        } else {
            // Only logged; the result still comes back with Count -1.
            log.ErrorFormat("[{0}] {1}", query.Name, "Database implementation not supported by FindQuery");
        }
        return findCountQueryResult;
    }

    public IQueryParameters GetParameters () {
        return query.GetParameters();
    }
}
