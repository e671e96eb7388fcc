/*
 * Marks a batch job as finished in t_batch_job, with c_status 2 when Parameters.IsFailed is set
 * and 3 otherwise. For a job that did not fail, the same command also deletes every t_batch_jobdep
 * row whose c_tojobid is that job. The SQL is assembled for each database family, with the delete
 * part left out for a failed job, and both statements go to the server as one command. The
 * AddJobDependency query in turn inserts no edge whose target job has c_status 3.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling
{
    public class CompleteJobQuerySpecification : IQuerySpecificationImpl, IQuerySpecification
    {
        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }

        public class Parameters : IQueryParameters
        {
            public string ObjectId;
            /// <summary>
            /// This flag chooses both the stored status (true gives 2, false gives 3) and whether
            /// the job's incoming dependency rows are removed.
            /// </summary>
            public bool IsFailed;
        }

        public class Result : IQueryResult
        {
        }

        public class CompiledQuery : CompiledQueryImplBase
        {
            public override IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Parameters p = (Parameters) pParameters;
                int objectId = CheckedConvertIdToInt(p.ObjectId, (ex, id) =>
                {
                    throw new ApplicationException("ID not found.", ex);
                });

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    // The UPDATE and the optional DELETE sit in one anonymous PL/SQL block so they
                    // run in a single call; with IsFailed true the block holds only the UPDATE.
                    string cmdText =
                        "DECLARE\n" +
                        "BEGIN\n" +
                        $"    UPDATE t_batch_job\n" +
                        $"    SET c_status = :status\n" +
                        $"    WHERE c_objid = :objid;\n" +
                        (p.IsFailed ? "" :
                        $"\n" +
                        $"    DELETE\n" +
                        $"    FROM t_batch_jobdep\n" +
                        $"    WHERE c_tojobid = :objid;\n"
                        ) +
                        "END;\n"
                        ;


                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = cmdText;

                        // The :objid name is used by both statements but added as a parameter
                        // once.
                        pCommandFactory.AddInputParameter(command, ":objid", ParameterType.Int, 4, objectId);

                        // For example, IsFailed=false binds 3 and the DELETE is in the text, while
                        // IsFailed=true binds 2 and leaves the t_batch_jobdep rows in place.
                        pCommandFactory.AddInputParameter(command, ":status", ParameterType.Int, 4, p.IsFailed ? 2 : 3);

                        command.ExecuteNonQuery();
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    // Postgres receives both statements in one text, separated by semicolons.
                    string cmdText =
                        $"UPDATE t_batch_job\n" +
                        $"SET c_status = @status\n" +
                        $"WHERE c_objid = @objid;\n" +
                        (p.IsFailed ? "" :
                        $"\n" +
                        $"DELETE\n" +
                        $"FROM t_batch_jobdep\n" +
                        $"WHERE c_tojobid = @objid;\n"
                        );


                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = cmdText;

                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);

                        pCommandFactory.AddInputParameter(command, "@status", ParameterType.Int, 4, p.IsFailed ? 2 : 3);

                        command.ExecuteNonQuery();
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    // SQL Server receives them as one batch, separated only by newlines.
                    string cmdText =
                        $"UPDATE t_batch_job\n" +
                        $"SET c_status = @status\n" +
                        $"WHERE c_objid = @objid\n" +
                        (p.IsFailed ? "" :
                        $"\n" +
                        $"DELETE\n" +
                        $"FROM t_batch_jobdep\n" +
                        $"WHERE c_tojobid = @objid\n"
                        );


                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = cmdText;

                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);

                        pCommandFactory.AddInputParameter(command, "@status", ParameterType.Int, 4, p.IsFailed ? 2 : 3);

                        command.ExecuteNonQuery();
                    }
                }
                else
                {
                    // Any other family goes to ThrowInternalError without a status change.
                    BatchHubEngineExceptionUtils.ThrowInternalError(null, "Unsupported Database Provider");
                }


                // No check is made that a row was updated, so an unknown ObjectId finishes without
                // error.
                return new Result();
            }

            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }
        }
    }
}
