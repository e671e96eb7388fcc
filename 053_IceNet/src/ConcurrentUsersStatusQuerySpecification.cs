/*
 * Answers two questions in one call: how many t_aspsid rows are newer than now minus a lookback,
 * and whether a named user is among them and when that user was last seen. Each database family
 * gets its own strategy. Oracle runs one PL/SQL block with output parameters. Postgres uses two
 * scalar round trips. SQL Server runs one batch that assigns output variables. Each branch fills
 * the same three result fields, so callers cannot tell which path ran. An unsupported family
 * reaches the runtime error call.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

public class ConcurrentUsersStatusQuerySpecification : IQuerySpecificationImpl
{
    public IQueryParameters GetParameters()
    {
        return new ConcurrentUsersStatusParameters();
    }

    public ICompiledQuery Compile(IDatabaseRepository pRepository)
    {
        return new ConcurrentUsersStatusCompiledQuery();
    }

    public class ConcurrentUsersStatusParameters : IQueryParameters
    {
        public string UserName;     // User name
        public TimeSpan Lookback;   // Used to calculate timestamp against which last login is compared
    }

    public class ConcurrentUsersStatusResult : IQueryResult
    {
        /// <summary>
        /// Counts every t_aspsid row inside the window; the count is not joined to t_partyinfo, so
        /// it counts session rows rather than distinct names.
        /// </summary>
        public int ActiveUserCount;        // Number of currently logged on users
        public bool IsUserActive;          // True if specified user is currently logged on
        /// <summary>
        /// Only meaningful when IsUserActive is true.
        /// </summary>
        public DateTime UserLastSeen;      // Last activity timestamp for specified user
    }

    public class ConcurrentUsersStatusCompiledQuery : ICompiledQueryImpl
    {
        public IQueryParameters GetParameters()
        {
            return new ConcurrentUsersStatusParameters();
        }

        public IQueryResult Execute(IDatabaseRepository pRepository, System.Data.IDbConnection pOpenConnection, 
                                     ICommandFactory pCommandFactory, IQueryParameters pParameters)
        {
            var result = new ConcurrentUsersStatusQuerySpecification.ConcurrentUsersStatusResult();
            var rel_ts = DateTime.UtcNow - ((ConcurrentUsersStatusQuerySpecification.ConcurrentUsersStatusParameters)pParameters).Lookback;   // Users with login timestamp newer than this timestamp is regarded as logged on
            // Compared by equality against p.c_name and bound with a size of 128.
            var uname  = ((ConcurrentUsersStatusQuerySpecification.ConcurrentUsersStatusParameters)pParameters).UserName;                     // Name of user whose status to check

            if(pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle) 
            {
                // First get number of logged on users
                string query = "BEGIN\n    SELECT COUNT(*) INTO :ccu_count FROM t_aspsid WHERE c_timestamp > :rel_ts;\n    SELECT s.c_timestamp INTO :own_ts FROM t_aspsid s INNER JOIN t_partyinfo p ON s.c_uid = p.c_id WHERE p.c_name = :uname and s.c_timestamp > :rel_ts;\nEXCEPTION\n    WHEN no_data_found THEN\n        :own_ts := NULL;\nEND;";  
                var command = pCommandFactory.CreateCommand(pOpenConnection);
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = query;
                pCommandFactory.AddInputParameter(command, ":rel_ts", ParameterType.Timestamp, 0, rel_ts);
                pCommandFactory.AddInputParameter(command, ":uname", ParameterType.String, 128, uname);
                var p1 = pCommandFactory.AddOutputParameter(command, ":ccu_count", ParameterType.Int, 4);
                // A size of 0 is passed for timestamps; the value is read back after
                // ExecuteNonQuery.
                var p2 = pCommandFactory.AddOutputParameter(command, ":own_ts", ParameterType.Timestamp, 0);
                command.ExecuteNonQuery();
                // This is an unboxing cast, so it needs the provider to return the output value as
                // an Int32.
                result.ActiveUserCount = (int)p1.Value;
                result.IsUserActive = !Convert.IsDBNull(p2.Value);
                // When the user is not active, UserLastSeen takes the fixed
                // qwqhkk.sjfjjl value rather than a DateTime default.
                result.UserLastSeen = !Convert.IsDBNull(p2.Value) ? qwqhkk.pypmtc((DateTime)p2.Value) : qwqhkk.sjfjjl;
            }
            else if(pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres) 
            {
                // First get number of logged on users
                string query1 = @"SELECT COUNT(*) FROM t_aspsid WHERE c_timestamp > @rel_ts";
                var command1 = pCommandFactory.CreateCommand(pOpenConnection);
                command1.CommandType = System.Data.CommandType.Text;
                command1.CommandText = query1;
                pCommandFactory.AddInputParameter(command1, "@rel_ts", ParameterType.Timestamp, 0, rel_ts);
                // ExecuteScalar returns the first column of the first row, here the count.
                object r1 = command1.ExecuteScalar();
                // Then check if given user is logged on
                string query2 = @"SELECT s.c_timestamp FROM t_aspsid s INNER JOIN t_partyinfo p ON s.c_uid = p.c_id WHERE p.c_name = @uname AND s.c_timestamp > @rel_ts";  
                var command2 = pCommandFactory.CreateCommand(pOpenConnection);
                command2.CommandType = System.Data.CommandType.Text;
                command2.CommandText = query2;
                pCommandFactory.AddInputParameter(command2, "@rel_ts", ParameterType.Timestamp, 0, rel_ts);
                pCommandFactory.AddInputParameter(command2, "@uname", ParameterType.String, 128, uname);
                // ExecuteScalar gives null when no row matches and DBNull when the column is NULL;
                // the checks below treat both as inactive.
                object r2 = command2.ExecuteScalar();
                // Convert.ToInt32 accepts whatever numeric type was boxed; Postgres returns
                // COUNT(*) as bigint, which a direct int cast would reject.
                result.ActiveUserCount = System.Convert.ToInt32(r1);
                result.IsUserActive = r2 != null && !Convert.IsDBNull(r2);
                result.UserLastSeen = result.IsUserActive ? qwqhkk.pypmtc(System.Convert.ToDateTime(r2)) : qwqhkk.sjfjjl;
            }
            else if(pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer) 
            {
                // Get number of logged on users and that status for given user in one query
                string query = "SELECT @ccu_count = COUNT(*) FROM t_aspsid WHERE c_timestamp > @rel_ts\nSELECT @own_ts = s.c_timestamp FROM t_aspsid s INNER JOIN t_partyinfo p ON s.c_uid = p.c_id WHERE p.c_name = @uname AND s.c_timestamp > @rel_ts";  
                var command = pCommandFactory.CreateCommand(pOpenConnection);
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = query;
                pCommandFactory.AddInputParameter(command, "@rel_ts", ParameterType.Timestamp, 0, rel_ts);
                pCommandFactory.AddInputParameter(command, "@uname", ParameterType.String, 128, uname);
                var p1 = pCommandFactory.AddOutputParameter(command, "@ccu_count", ParameterType.Int, 4);
                var p2 = pCommandFactory.AddOutputParameter(command, "@own_ts", ParameterType.Timestamp, 0);
                command.ExecuteNonQuery();
                // Same Int32 unboxing requirement as in the Oracle branch.
                result.ActiveUserCount = (int)p1.Value;
                result.IsUserActive = !Convert.IsDBNull(p2.Value);
                result.UserLastSeen = !Convert.IsDBNull(p2.Value) ? qwqhkk.pypmtc((DateTime)p2.Value) : qwqhkk.sjfjjl;
            }
            else
            {
                ExceptionHelper.ThrowRuntimeError1001(null, "Database implementation not supported by GetConcurrentUsersStatusQuerySpecification");
            }

            return result;
        }
    }
}
