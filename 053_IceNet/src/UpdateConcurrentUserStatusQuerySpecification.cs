/*
 * Marks a user as active by writing the current UTC time into that user's t_aspsid row. When the
 * user has no row yet, a new one is inserted with an empty c_sid. This writes the c_timestamp
 * values that the concurrent-user queries compare against their lookback window. Each database
 * family gets its own update-or-insert: Oracle uses a PL/SQL block that checks SQL%ROWCOUNT,
 * Postgres runs an UPDATE with RETURNING and then a conditional INSERT, and SQL Server uses IF
 * EXISTS. The returned result object carries no data.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

public class UpdateConcurrentUserStatusQuerySpecification : IQuerySpecificationImpl
{
    public IQueryParameters GetParameters()
    {
        return new UpdateStatusParameters();
    }

    public ICompiledQuery Compile(IDatabaseRepository pRepository)
    {
        return new UpdateStatusCompiledQuery();
    }

    public class UpdateStatusParameters : IQueryParameters
    {
        /// <summary>
        /// Held as a string but bound as an int; int.Parse throws on null, non-numeric or
        /// out-of-range text.
        /// </summary>
        public string UserId;     // User ID
    }

    public class UpdateStatusResult : IQueryResult
    {
    }

    public class UpdateStatusCompiledQuery : ICompiledQueryImpl
    {
        public IQueryParameters GetParameters()
        {
            return new UpdateStatusParameters();
        }

        public IQueryResult Execute(IDatabaseRepository pRepository, System.Data.IDbConnection pOpenConnection, 
                                     ICommandFactory pCommandFactory, IQueryParameters pParameters)
        {
            var statusResult = new UpdateConcurrentUserStatusQuerySpecification.UpdateStatusResult();

            string uid = ((UpdateConcurrentUserStatusQuerySpecification.UpdateStatusParameters)pParameters).UserId;
            // Taken once so that the update and insert paths write the same value.
            DateTime ts = DateTime.UtcNow;   // Current UTC timestamp

            if(pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle) 
            {
                // SQL%ROWCOUNT is 0 when the UPDATE matched no row for this c_uid, and only then
                // is a row inserted. Both steps run inside one block sent in a single call.
                string query = "BEGIN\n    UPDATE t_aspsid SET c_timestamp = :ts WHERE c_uid = :uid;\n    IF SQL%ROWCOUNT = 0 THEN\n        INSERT INTO t_aspsid (c_uid, c_sid, c_timestamp) VALUES (:uid, '', :ts);\n    END IF;\nEND;";  
                var command = pCommandFactory.CreateCommand(pOpenConnection);
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = query;
                pCommandFactory.AddInputParameter(command, ":uid", ParameterType.Int, 4, int.Parse(uid));
                pCommandFactory.AddInputParameter(command, ":ts", ParameterType.Timestamp, 0, ts);
                command.ExecuteNonQuery();
            }
            else if(pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres) 
            {
                string query1 = @"UPDATE t_aspsid SET c_timestamp = @ts WHERE c_uid = @uid RETURNING 1";
                var command1 = pCommandFactory.CreateCommand(pOpenConnection);
                command1.CommandType = System.Data.CommandType.Text;
                command1.CommandText = query1;
                pCommandFactory.AddInputParameter(command1, "@uid", ParameterType.Int, 4, int.Parse(uid));
                pCommandFactory.AddInputParameter(command1, "@ts", ParameterType.Timestamp, 0, ts);
                // RETURNING 1 makes ExecuteScalar yield 1 when the update touched a row and null
                // when it touched none.
                object result = command1.ExecuteScalar();                
                // The (int) unboxing relies on the literal 1 coming back as an Int32; any other
                // outcome falls through to the insert.
                if(result == null || (int)result != 1)
                {
                    string query2 = @"INSERT INTO t_aspsid (c_uid, c_sid, c_timestamp) VALUES (@uid, '', @ts)";  
                    var command2 = pCommandFactory.CreateCommand(pOpenConnection);
                    command2.CommandType = System.Data.CommandType.Text;
                    command2.CommandText = query2;
                    // The second command needs its own parameters, so uid is parsed and bound
                    // again.
                    pCommandFactory.AddInputParameter(command2, "@uid", ParameterType.Int, 4, int.Parse(uid));
                    pCommandFactory.AddInputParameter(command2, "@ts", ParameterType.Timestamp, 0, ts);
                    command2.ExecuteNonQuery();
                }
            }
            else if(pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer) 
            {
                // The existence check and the chosen UPDATE or INSERT run as one batch in a single
                // call.
                string query = "IF EXISTS ( SELECT\t* FROM t_aspsid WHERE c_uid = @uid ) BEGIN\n    UPDATE t_aspsid SET c_timestamp = @ts WHERE c_uid = @uid\nEND ELSE BEGIN\n    INSERT INTO t_aspsid (c_uid, c_sid, c_timestamp) VALUES (@uid, '', @ts)\nEND";  
                var command = pCommandFactory.CreateCommand(pOpenConnection);
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = query;
                pCommandFactory.AddInputParameter(command, "@uid", ParameterType.Int, 4, int.Parse(uid));
                pCommandFactory.AddInputParameter(command, "@ts", ParameterType.Timestamp, 0, ts);
                command.ExecuteNonQuery();
            }
            else
            {
                // Reached for families other than Oracle, Postgres and SQL Server.
                ErrorReporter.vtjaissytmcc(null, "Database implementation not supported by UpdateConcurrentUserStatusQuerySpecification");
            }

            return statusResult;
        }
    }
}
