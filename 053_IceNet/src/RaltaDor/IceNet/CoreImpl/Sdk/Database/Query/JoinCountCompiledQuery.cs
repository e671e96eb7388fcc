/*
 * Runs a precompiled join count query and returns its count in a JoinCountQueryResult. Execute
 * chooses one of the two SQL strings stored at construction and binds parameter values onto a
 * command from the command factory. It then reads one integer from the reader. GetParameters
 * returns the parameter object from the same join specification, which callers fill and pass back
 * to Execute.
 */
using System;
using System.Data;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;

internal class JoinCountCompiledQuery : ICompiledQueryImpl, ICompiledQuery
{
    internal JoinQuerySpecification QueryDefinition;
    internal JoinQuerySpecification SelectAllDefinition;
    internal String SQL;
    internal String AuthorizedSQL;
    internal QueryParameterMap DatabaseExecutor;

    internal JoinCountCompiledQuery(JoinQuerySpecification joinQuery, JoinQuerySpecification selectAllDefinition, String sql, String sqlAuthorized, QueryParameterMap databaseExecutor)
    {
        QueryDefinition = joinQuery;
        SelectAllDefinition = selectAllDefinition;
        SQL = sql;
        AuthorizedSQL = sqlAuthorized;
        DatabaseExecutor = databaseExecutor;
    }

    public IQueryResult Execute(IDatabaseRepository dbRepository, IDbConnection dbConnection, ICommandFactory commandFactory, IQueryParameters queryParameters)
    {
        // The object passed in must be both JoinQueryParameters and IQueryParametersImpl, or these
        // casts throw InvalidCastException.
        JoinQueryParameters parameters = (JoinQueryParameters)queryParameters;
        // When SkipAuthCheck is set, the AuthorizedSQL text runs; otherwise the SQL text runs.
        String sql = parameters.SkipAuthCheck ? AuthorizedSQL : SQL;
        String paramBase = "q_0_";

        if (_log.IsDebugEnabled)
        {
            StringBuilder stringBuilder = new StringBuilder();
            ((IQueryParametersImpl)queryParameters).Dump(
                stringBuilder, QueryDefinition, 0);
            _log.Debug(
                "JoinCountCompiledQuery.Execute(...); Query: [" + QueryDefinition.Name + "]; SQL:\n\n" + sql + "\nParameters:\n\n" +
                    stringBuilder.ToString());
        }

        JoinCountQueryResult result = new JoinCountQueryResult();
        // Count stays -1 when the reader returns no row, which is different from a real count of
        // zero.
        result.Count = -1;

        // Only the Oracle, SQL Server and Postgres families run the query. Any other family goes
        // to ThrowDatabaseError4701 with the query name.
        if (dbRepository.Database.DatabaseFamily == DatabaseFamily.Oracle ||
            dbRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer ||
            dbRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
        {
            IDbCommand command = commandFactory.CreateCommand(dbConnection);
            command.CommandType = System.Data.CommandType.Text;
            command.CommandText = sql;
                
            ((IQueryParametersImpl)queryParameters).SetParameterValues(dbRepository, command, commandFactory, 
                QueryDefinition, paramBase, DatabaseExecutor);

            _log.DebugFormat("...executing SQL:\n\n{0}", command.CommandText);

            using (IDataReader reader = command.ExecuteReader())
            {
                if (reader.Read())
                {
                    // Only column 0 of the first row is read, as an Int32, and any further rows
                    // are ignored.
                    result.Count = reader.GetInt32(0);
                }
            }
        }
        else
        {
            ExceptionHelper.ThrowDatabaseError4701(null,
                QueryDefinition.Name,
                "Database implementation not supported by JoinQuery");
        }

        return result;
    }

    public IQueryParameters GetParameters()
    {
        return QueryDefinition.GetParameters();
    }

    internal static readonly ILogger 
        _log = qwqhmi.semqkr("ic.db.qy");
}
