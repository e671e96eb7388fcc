/*
 * Records that a user is active by writing the current UTC time into `t_aspsid` for that user id,
 * inserting a row with an empty `c_sid` when none exists. The compiled query picks SQL for Oracle,
 * Postgres or SQL Server from the repository's database family and throws for any other family.
 * Oracle and SQL Server do the update-or-insert in one statement; Postgres runs an update and then
 * an insert only when no row was updated. The query specification and its compiled query keep no
 * state, and each call builds fresh parameters.
 */
using System;
using System.Data;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;

#pragma warning disable

namespace RaltaDor.IceNet.CoreImpl.Sdk
{
  public class UpdateConcurrentUserStatusQuerySpecification : IQuerySpecificationImpl
  {
    public class Parameters : IQueryParameters
    {
      public string UserId;    
    }

    public class Result : IQueryResult
    {    
    }

    public IQueryParameters GetParameters()
    {
      return new Parameters();
    }

    /// <summary>
    /// Nothing is prepared ahead of time; all SQL is chosen and built inside `Execute`.
    /// </summary>
    public ICompiledQuery Compile(IDatabaseRepository pRepository)
    {
      return new CompiledQuery();
    }

    public class CompiledQuery : ICompiledQueryImpl
    {
      public IQueryParameters GetParameters()
      {
        return new Parameters();
      }

      public IQueryResult Execute(
        IDatabaseRepository pRepository,
        IDbConnection pOpenConnection,
        ICommandFactory pCommandFactory,
        IQueryParameters pParameters)
      {
        var lResult = new Result();

        // `UserId` is held as a string but bound as an integer, so a null or non-numeric value
        // makes `Int32.Parse` throw before any command runs.
        var lUserId = ((Parameters)pParameters).UserId;
        // One timestamp is taken up front so that the update and a possible later insert write the
        // same value.
        var lDateTime = DateTime.UtcNow;
        
        if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
        {
          // A PL/SQL block updates first and inserts only when `SQL%ROWCOUNT` reports that no row
          // changed, all in one round trip.
          string lStatement_Og = @"BEGIN
    UPDATE t_aspsid SET c_timestamp = :ts WHERE c_uid = :uid;
    IF SQL%ROWCOUNT = 0 THEN
        INSERT INTO t_aspsid (c_uid, c_sid, c_timestamp) VALUES (:uid, '', :ts);
    END IF;
END;";

          IDbCommand lCommand = pCommandFactory.CreateCommand(pOpenConnection);

          lCommand.CommandType = CommandType.Text;
          lCommand.CommandText = lStatement_Og;

          pCommandFactory.AddInputParameter(lCommand, ":uid", ParameterType.Int, 4, Int32.Parse(lUserId));
          pCommandFactory.AddInputParameter(lCommand, ":ts", ParameterType.Timestamp, 0, lDateTime);

          lCommand.ExecuteNonQuery();

          return lResult;
        }

        if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
        {
          // `RETURNING 1` makes `ExecuteScalar` yield 1 when a row was updated and null when none
          // matched, which tells the code whether an insert is needed.
          string lStatement_Og = "UPDATE t_aspsid SET c_timestamp = @ts WHERE c_uid = @uid RETURNING 1";

          IDbCommand lUpdateCommand = pCommandFactory.CreateCommand(pOpenConnection);

          lUpdateCommand.CommandType = CommandType.Text;
          lUpdateCommand.CommandText = lStatement_Og;

          pCommandFactory.AddInputParameter(lUpdateCommand, "@uid", ParameterType.Int, 4, Int32.Parse(lUserId));
          pCommandFactory.AddInputParameter(lUpdateCommand, "@ts", ParameterType.Timestamp, 0, lDateTime);

          object lValue = lUpdateCommand.ExecuteScalar();

          // When no row matched, a second command inserts the row, binding the same user id and
          // timestamp again because it is a separate command.
          if (lValue == null || (int)lValue != 1)
          {
            string lInsertStatement = "INSERT INTO t_aspsid (c_uid, c_sid, c_timestamp) VALUES (@uid, '', @ts)";

            IDbCommand lInsertCommand = pCommandFactory.CreateCommand(pOpenConnection);

            lInsertCommand.CommandType = CommandType.Text;
            lInsertCommand.CommandText = lInsertStatement;

            pCommandFactory.AddInputParameter(lInsertCommand, "@uid", ParameterType.Int, 4, Int32.Parse(lUserId));
            pCommandFactory.AddInputParameter(lInsertCommand, "@ts", ParameterType.Timestamp, 0, lDateTime);

            lInsertCommand.ExecuteNonQuery();

            return lResult;
          }
        }

        else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
        {
          // `IF EXISTS` chooses between update and insert on the server, so a single
          // `ExecuteNonQuery` covers both cases.
          string lStatement_ISE = "IF EXISTS ( SELECT\t* FROM t_aspsid WHERE c_uid = @uid ) " +
                                  "BEGIN\n" +
                                  "    UPDATE t_aspsid SET c_timestamp = @ts WHERE c_uid = @uid\n" +
                                  "END " +
                                  "ELSE " +
                                  "BEGIN\n" +
                                  "    INSERT INTO t_aspsid (c_uid, c_sid, c_timestamp) VALUES (@uid, '', @ts)\n" +
                                  "END";

          IDbCommand lCommand = pCommandFactory.CreateCommand(pOpenConnection);

          lCommand.CommandType = CommandType.Text;
          lCommand.CommandText = lStatement_ISE;

          pCommandFactory.AddInputParameter(lCommand, "@uid", ParameterType.Int, 4, Int32.Parse(lUserId));
          pCommandFactory.AddInputParameter(lCommand, "@ts", ParameterType.Timestamp, 0, lDateTime);

          lCommand.ExecuteNonQuery();

          return lResult;
        }
        else
        {
          // Any database family other than these three is rejected with a runtime error instead of
          // running SQL.
          throw ExceptionHelper.CreateRuntimeError1001(null, "Database implementation not supported by UpdateConcurrentUserStatusQuerySpecification");
        }

        return lResult;
      }
    }
  }
}
