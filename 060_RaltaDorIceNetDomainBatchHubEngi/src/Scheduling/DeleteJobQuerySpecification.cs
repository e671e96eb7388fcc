/*
 * Deletes one batch job together with every dependency row that names it, using SQL written
 * separately for Oracle, PostgreSQL and SQL Server. The repository gets a CompiledQuery through
 * Compile and fills the Parameters from GetParameters with the job id as a string. It then calls
 * Execute on an already open connection. Execute converts the id, picks the SQL text by the
 * repository's database family, runs it as one command and returns an empty Result.
 */
using System;
using System.Data;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling
{
    /// <summary>
    /// Holds no state: GetParameters and Compile build new objects on each call, so one instance
    /// can serve any number of deletions.
    /// </summary>
    public class DeleteJobQuerySpecification : IQuerySpecificationImpl
    {
        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }

        #region --- NESTED CLASSES -------------------------------------------------

        public class Parameters : IQueryParameters
        {
            /// <summary>
            /// Job id as a string; Execute converts it to an int and raises an ApplicationException
            /// when that conversion fails.
            /// </summary>
            public String ObjectId;
        }

        /// <summary>
        /// Carries no data; a normal return only means the statements ran, which is also the case
        /// when no row matched the id.
        /// </summary>
        public class Result : IQueryResult
        {
        }

        public class CompiledQuery : CompiledQueryImplBase
        {
            public override IQueryResult Execute(
                IDatabaseRepository pRepository,
                IDbConnection pOpenConnection,
                ICommandFactory pCommandFactory,
                IQueryParameters pParameters)
            {

                // The cast throws InvalidCastException if the caller passes the parameters object
                // of a different query specification.
                Parameters parameters = (Parameters) pParameters;
                // The callback turns a conversion failure into an ApplicationException and keeps
                // the conversion error as its inner exception.
                int objectId = CheckedConvertIdToInt(parameters.ObjectId,
                    (pException, pId) => throw new ApplicationException("ID not found.", pException));

                // Every variant deletes the dependency rows where the job is the source, then
                // those where it is the target, and only then the job row itself. This order
                // leaves no t_batch_jobdep row naming the removed id.
                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    // Oracle runs the three DELETE statements inside one anonymous PL/SQL block,
                    // because a single command text there holds one statement. Each :objid in the
                    // block binds to the one parameter added below.
                    String sql =
                        "DECLARE\n" +
                        "BEGIN\n" +
                        "    DELETE\n" +
                        "    FROM t_batch_jobdep\n" +
                        "    WHERE c_fromjobid = :objid;\n" +
                        "\n" +
                        "    DELETE\n" +
                        "    FROM t_batch_jobdep\n" +
                        "    WHERE c_tojobid = :objid;\n" +
                        "\n" +
                        "    DELETE\n" +
                        "    FROM t_batch_job\n" +
                        "    WHERE c_objid = :objid;\n" +
                        "END;\n";

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = sql;
                        pCommandFactory.AddInputParameter(command, ":objid", ParameterType.Int, 4, objectId);
                        command.ExecuteNonQuery();
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    // PostgreSQL accepts the three semicolon-separated statements in one command
                    // text, all sharing @objid.
                    String sql =
                        "DELETE\n" +
                        "FROM t_batch_jobdep\n" +
                        "WHERE c_fromjobid = @objid;\n" +
                        "\n" +
                        "DELETE\n" +
                        "FROM t_batch_jobdep\n" +
                        "WHERE c_tojobid = @objid;\n" +
                        "\n" +
                        "DELETE\n" +
                        "FROM t_batch_job\n" +
                        "WHERE c_objid = @objid;\n";

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = sql;
                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);
                        command.ExecuteNonQuery();
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    // SQL Server runs the newline-separated statements as one batch; @objid is
                    // bound once and used three times.
                    String sql =
                        "DELETE\n" +
                        "FROM t_batch_jobdep\n" +
                        "WHERE c_fromjobid = @objid\n" +
                        "\n" +
                        "DELETE\n" +
                        "FROM t_batch_jobdep\n" +
                        "WHERE c_tojobid = @objid\n" +
                        "\n" +
                        "DELETE\n" +
                        "FROM t_batch_job\n" +
                        "WHERE c_objid = @objid\n";

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = sql;
                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);
                        command.ExecuteNonQuery();
                    }
                }
                else
                {
                    // Any other database family runs no SQL and is reported as an internal error.
                    BatchHubEngineExceptionUtils.ThrowInternalError(null, "Unsupported Database Provider");
                }
                return new Result();
            }


            /// <summary>
            /// Returns a fresh, empty Parameters instance of the type that Execute casts to.
            /// </summary>
            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }
        }

        #endregion
    }
}
