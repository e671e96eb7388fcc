/*
 * Inserts a new row into t_batch_job for one job, holding its object ID, queue, lane, UUID,
 * priority, an initial status and a timestamp. Execute parses the object and queue IDs as Int32
 * and derives the status from DeferSubmit. It then runs an INSERT written for the detected
 * database family, binding the same seven values in each branch. A deferred job starts with
 * c_status 0, the value DeactivateJob also writes, and any other job starts with 1.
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
    public class CreateJobQuerySpecification : IQuerySpecificationImpl, IQuerySpecification
    {
        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }

        /// <summary>
        /// ObjectId and QueueId must be decimal Int32 strings; Lane and Priority are bound as
        /// 64-bit values, and Uuid as a string parameter of size 64.
        /// </summary>
        public class Parameters : IQueryParameters
        {
            public string ObjectId;
            public string QueueId;
            public long Lane;
            public string Uuid;
            public long Priority;
            public bool DeferSubmit;
        }

        public class Result : IQueryResult
        {
        }

        public class CompiledQuery : CompiledQueryImplBase
        {
            public override IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Parameters p = (Parameters) pParameters;
                // Both IDs are parsed before any command is built, so a bad QueueId stops the
                // insert just as a bad ObjectId does.
                int objectId = CheckedConvertIdToInt(p.ObjectId, (ex, id) =>
                {
                    throw new ApplicationException("ID not found.", ex);
                });

                int queueId = CheckedConvertIdToInt(p.QueueId, (ex, id) =>
                {
                    throw new ApplicationException("ID not found.", ex);
                });

                // For example, DeferSubmit=true gives status 0 and false gives 1; the value is a
                // long, so it binds as ParameterType.Long like Lane and Priority.
                long status = p.DeferSubmit ? 0 : +1;


                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                  // Plain INSERT with colon-prefixed parameters and no trailing semicolon.
                  string cmdText =
                      $"INSERT INTO t_batch_job (c_objid, c_queueid, c_lane, c_uuid, c_status, c_priority, c_smtd_on)\n" +
                      $"VALUES (:objid, :queueid, :lane, :uuid, :status, :priority, :smtd_on)\n"
                      ; 


                  using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                  {
                      command.CommandType = CommandType.Text;
                      command.CommandText = cmdText;

                      pCommandFactory.AddInputParameter(command, ":objid", ParameterType.Int, 4, objectId);
                      pCommandFactory.AddInputParameter(command, ":queueid", ParameterType.Int, 4, queueId);
                      pCommandFactory.AddInputParameter(command, ":lane", ParameterType.Long, 8, p.Lane);
                      pCommandFactory.AddInputParameter(command, ":uuid", ParameterType.String, 64, p.Uuid);
                      pCommandFactory.AddInputParameter(command, ":status", ParameterType.Long, 8, status);
                      pCommandFactory.AddInputParameter(command, ":priority", ParameterType.Long, 8, p.Priority);
                      // The timestamp is the current UTC time when the command runs, not a value
                      // from the caller.
                      pCommandFactory.AddInputParameter(command, ":smtd_on", ParameterType.Timestamp, 4, DateTime.UtcNow);

                      command.ExecuteNonQuery();
                  }

                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    // Same INSERT as the Oracle branch with @ parameters and a trailing semicolon.
                    string cmdText =
                        $"INSERT INTO t_batch_job (c_objid, c_queueid, c_lane, c_uuid, c_status, c_priority, c_smtd_on)\n" +
                        $"VALUES (@objid, @queueid, @lane, @uuid, @status, @priority, @smtd_on);\n"; 


                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = cmdText;

                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);
                        pCommandFactory.AddInputParameter(command, "@queueid", ParameterType.Int, 4, queueId);
                        pCommandFactory.AddInputParameter(command, "@lane", ParameterType.Long, 8, p.Lane);
                        pCommandFactory.AddInputParameter(command, "@uuid", ParameterType.String, 64, p.Uuid);
                        pCommandFactory.AddInputParameter(command, "@status", ParameterType.Long, 8, status);
                        pCommandFactory.AddInputParameter(command, "@priority", ParameterType.Long, 8, p.Priority);
                        pCommandFactory.AddInputParameter(command, "@smtd_on", ParameterType.Timestamp, 4, DateTime.UtcNow);

                        command.ExecuteNonQuery();
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    // Same INSERT with @ parameters and no trailing semicolon.
                    string cmdText =
                        $"INSERT INTO t_batch_job (c_objid, c_queueid, c_lane, c_uuid, c_status, c_priority, c_smtd_on)\n" +
                        $"VALUES (@objid, @queueid, @lane, @uuid, @status, @priority, @smtd_on)\n" ;


                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = cmdText;

                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);
                        pCommandFactory.AddInputParameter(command, "@queueid", ParameterType.Int, 4, queueId);
                        pCommandFactory.AddInputParameter(command, "@lane", ParameterType.Long, 8, p.Lane);
                        pCommandFactory.AddInputParameter(command, "@uuid", ParameterType.String, 64, p.Uuid);
                        pCommandFactory.AddInputParameter(command, "@status", ParameterType.Long, 8, status);
                        pCommandFactory.AddInputParameter(command, "@priority", ParameterType.Long, 8, p.Priority);
                        pCommandFactory.AddInputParameter(command, "@smtd_on", ParameterType.Timestamp, 4, DateTime.UtcNow);

                        command.ExecuteNonQuery();
                    }
                }
                else
                {
                    // Any other family goes to ThrowInternalError and no row is inserted.
                    BatchHubEngineExceptionUtils.ThrowInternalError(null, "Unsupported Database Provider");
                }


                // The inserted row is not read back; Result is empty.
                return new Result();
            }

            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }
        }
    }
}
