/*
 * Finds the users counted as logged on: each t_aspsid row whose c_timestamp is newer than the
 * current UTC time minus a lookback, joined to t_partyinfo for the user name. The specification
 * hands out an empty parameters object for the caller to fill, and a compiled query whose Execute
 * runs on a connection that is already open. Rows come back as a name-to-timestamp dictionary.
 * Oracle gets colon-prefixed bind names, SQL Server and Postgres share the at-sign form, and any
 * other database family reaches the runtime error call.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

public class ConcurrentUsersQuerySpecification : IQuerySpecificationImpl
{
    public IQueryParameters GetParameters()
    {
        return new ConcurrentUsersParameters();
    }

    public ICompiledQuery Compile(IDatabaseRepository pRepository)
    {
        return new ConcurrentUsersCompiledQuery();
    }

    public class ConcurrentUsersParameters : IQueryParameters
    {
        /// <summary>
        /// Width of the activity window, subtracted from DateTime.UtcNow at execution time.
        /// </summary>
        public TimeSpan Lookback;
    }

    public class ConcurrentUsersResult : IQueryResult
    {
        /// <summary>
        /// Keyed by c_name; each value is the row's c_timestamp after it has passed through
        /// qwqhkk.pypmtc.
        /// </summary>
        public Dictionary<string, DateTime> LastSeenByUser = new Dictionary<string, DateTime>();
    }

    public class ConcurrentUsersCompiledQuery : ICompiledQueryImpl
    {
        public IQueryParameters GetParameters()
        {
            return new ConcurrentUsersParameters();
        }

        public IQueryResult Execute(IDatabaseRepository pRepository, System.Data.IDbConnection pOpenConnection, 
                                     ICommandFactory pCommandFactory, IQueryParameters pParameters)
        {
            var result = new ConcurrentUsersQuerySpecification.ConcurrentUsersResult();
            // The cast throws InvalidCastException unless the caller passed a
            // ConcurrentUsersParameters. Example: with a Lookback of 15 minutes at 12:00 UTC,
            // rel_ts is 11:45. The comparison is strict, so a row stamped 11:50 is returned and a
            // row stamped exactly 11:45 is not.
            var rel_ts = DateTime.UtcNow - ((ConcurrentUsersQuerySpecification.ConcurrentUsersParameters)pParameters).Lookback;   // Users with login timestamp newer than this timestamp is regarded as logged on
            if(pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle) 
            {
                string query = @"SELECT p.c_name, s.c_timestamp FROM t_aspsid s INNER JOIN t_partyinfo p ON s.c_uid = p.c_id WHERE s.c_timestamp > :rel_ts";  
                var command = pCommandFactory.CreateCommand(pOpenConnection);
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = query;
                pCommandFactory.AddInputParameter(command, ":rel_ts", ParameterType.Timestamp, 0, rel_ts);
                using(var reader = command.ExecuteReader())
                {
                    while(reader.Read())
                    {
                        // Dictionary.Add throws ArgumentException if the join yields the same
                        // c_name twice. Each row's name and timestamp land in the dictionary.
                        result.LastSeenByUser.Add(reader.GetString(0), qwqhkk.pypmtc(reader.GetDateTime(1)));
                    }
                }
            }
            else if(pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer || 
                    pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres) 
            {
                // Same SQL as the Oracle branch, with only the placeholder prefix changed for
                // these providers.
                string query = @"SELECT p.c_name, s.c_timestamp FROM t_aspsid s INNER JOIN t_partyinfo p ON s.c_uid = p.c_id WHERE s.c_timestamp > @rel_ts";  
                var command = pCommandFactory.CreateCommand(pOpenConnection);
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = query;
                pCommandFactory.AddInputParameter(command, "@rel_ts", ParameterType.Timestamp, 0, rel_ts);
                using(var reader = command.ExecuteReader())
                {
                    while(reader.Read())
                    {
                        result.LastSeenByUser.Add(reader.GetString(0), qwqhkk.pypmtc(reader.GetDateTime(1)));
                    }
                }
            }
            else
            {
                ExceptionHelper.ThrowRuntimeError1001(null, "Database implementation not supported by GetConcurrentUsersQuerySpecification");
            }

            return result;
        }
    }
}
