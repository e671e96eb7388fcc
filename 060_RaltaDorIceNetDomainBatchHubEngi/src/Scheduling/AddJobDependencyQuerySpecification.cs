/*
 * Records a dependency edge between two batch jobs by inserting a (from, to) pair of job IDs into
 * t_batch_jobdep, using SQL written for each database family. The specification hands out a fresh
 * Parameters object and a CompiledQuery. The caller fills the two ID strings and passes them to
 * Execute with an open connection and a command factory. Execute parses both IDs to Int32, then
 * runs one command for the detected family. The insert is a SELECT over t_batch_job, so a row is
 * written only when the target job exists and its c_status is not 3.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using static RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling.CompiledQueryImplBase;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling
{
    public class AddJobDependencyQuerySpecification : IQuerySpecificationImpl, IQuerySpecification
    {
        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        /// <summary>
        /// Ignores pRepository and returns a new CompiledQuery on each call; the SQL dialect is
        /// chosen later, in Execute, from the repository passed to it then.
        /// </summary>
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }

        /// <summary>
        /// Both IDs arrive as strings and must parse as plain decimal Int32 values with at most a
        /// leading sign, otherwise Execute throws before any command is built.
        /// </summary>
        public class Parameters : IQueryParameters
        {
            public string FromObjectId;
            public string ToObjectId;
        }

        public class Result : IQueryResult
        {
        }

        public class CompiledQuery : CompiledQueryImplBase
        {
            public override IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                // The cast expects this class's Parameters, such as one obtained from
                // GetParameters; any other IQueryParameters type raises InvalidCastException.
                Parameters p = (Parameters) pParameters;
                // The callback throws, so a malformed ID never reaches the SQL;
                // CheckedConvertIdToInt passes it a null exception, so the ApplicationException
                // has no inner exception.
                int fromObjectId = CheckedConvertIdToInt(p.FromObjectId, (ex, id) =>
                {
                    throw new ApplicationException("ID not found.", ex);
                });
                int toObjectId = CheckedConvertIdToInt(p.ToObjectId, (ex, id) =>
                {
                    throw new ApplicationException("ID not found.", ex);
                });

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    // The PL/SQL block first locks the target job row with SELECT ... INTO ... FOR
                    // UPDATE, so a concurrent change to that row waits until this transaction ends
                    // while the status test runs. If the target row is absent, SELECT INTO raises
                    // NO_DATA_FOUND, so on Oracle a missing target job is an error rather than a
                    // silent no-op.
                    string cmdText =
                        "DECLARE\n" +
                        "    l_dummy NUMBER;\n" +
                        "BEGIN\n" +
                        "    SELECT j.c_objid\n" +
                        "    INTO l_dummy\n" +
                        "    FROM t_batch_job j\n" +
                        "    WHERE j.c_objid = :tojobid\n" +
                        "    FOR UPDATE;\n" +
                        "\n" +
                        "    INSERT INTO t_batch_jobdep (c_fromjobid, c_tojobid)\n" +
                        "    SELECT :fromjobid, :tojobid\n" +
                        "    FROM t_batch_job j \n" +
                        "    WHERE j.c_objid = :tojobid \n" +
                        "    AND j.c_status != 3;\n" +
                        "END;\n";


                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = cmdText;
                        // The block refers to :tojobid three times while one parameter is added
                        // for it.
                        pCommandFactory.AddInputParameter(command, ":fromjobid", ParameterType.Int, 4, fromObjectId);
                        pCommandFactory.AddInputParameter(command, ":tojobid", ParameterType.Int, 4, toObjectId);

                        command.ExecuteNonQuery();
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    // Without a row lock, a missing target job or one whose c_status is 3 simply
                    // yields zero inserted rows and no error, since the affected-row count is
                    // discarded.
                    string cmdText =
                        "INSERT INTO t_batch_jobdep (c_fromjobid, c_tojobid)\n" +
                        "SELECT @fromjobid, @tojobid\n" +
                        "FROM t_batch_job j\n" +
                        "WHERE j.c_objid = @tojobid \n" +
                        "AND j.c_status != 3;\n";


                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = cmdText;
                        pCommandFactory.AddInputParameter(command, "@fromjobid", ParameterType.Int, 4, fromObjectId);
                        pCommandFactory.AddInputParameter(command, "@tojobid", ParameterType.Int, 4, toObjectId);

                        command.ExecuteNonQuery();
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    // Same statement as the Postgres branch, without the trailing semicolon.
                    string cmdText =
                        "INSERT INTO t_batch_jobdep (c_fromjobid, c_tojobid)\n" +
                        "SELECT @fromjobid, @tojobid\n" +
                        "FROM t_batch_job j\n" +
                        "WHERE j.c_objid = @tojobid \n" +
                        "AND j.c_status != 3\n";

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = cmdText;
                        pCommandFactory.AddInputParameter(command, "@fromjobid", ParameterType.Int, 4, fromObjectId);
                        pCommandFactory.AddInputParameter(command, "@tojobid", ParameterType.Int, 4, toObjectId);

                        command.ExecuteNonQuery();
                    }
                }
                else
                {
                    // Any other database family goes to ThrowInternalError after the IDs are
                    // parsed, with no command run.
                    BatchHubEngineExceptionUtils.ThrowInternalError(null, "Unsupported Database Provider");
                }


                // Result has no members, so success is signalled only by returning without an
                // exception.
                return new Result();
            }

            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }
        }
    }
}
