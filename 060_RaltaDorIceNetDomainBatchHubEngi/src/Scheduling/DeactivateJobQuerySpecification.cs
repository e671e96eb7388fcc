/*
 * Sets an existing batch job back to c_status 0 and sets its c_smtd_on timestamp to the current
 * UTC time. Status 0 is also what CreateJob gives a job created with DeferSubmit. Execute parses
 * the job ID, then issues one UPDATE for the detected database family; the three versions differ
 * only in parameter prefix and trailing semicolon. Unlike CompleteJob, it leaves t_batch_jobdep
 * untouched.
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
    public class DeactivateJobQuerySpecification : IQuerySpecificationImpl, IQuerySpecification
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
            /// <summary>
            /// Must be a decimal Int32 string; it selects the t_batch_job row to update.
            /// </summary>
            public string ObjectId;
        }

        public class Result : IQueryResult
        {
        }

        public class CompiledQuery : CompiledQueryImplBase
        {
            public override IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Parameters p = (Parameters) pParameters; 
                // A malformed ID throws ApplicationException here, before any command is built.
                int objectId = CheckedConvertIdToInt(p.ObjectId, (ex, id) =>
                {
                    throw new ApplicationException("ID not found.", ex);
                });

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    // Status 0 is written as a literal, and the WHERE clause does not test the
                    // current status, so a job with any status, including 2 or 3, is set to 0.
                    string cmdText =
                        "UPDATE t_batch_job\n" +
                        "SET c_status = 0,\n" +
                        "    c_smtd_on = :smtd_on\n" +
                        "WHERE c_objid = :objid\n"
                        ;

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = cmdText;
                        pCommandFactory.AddInputParameter(command, ":objid", ParameterType.Int, 4, objectId);
                        // The timestamp is taken in UTC when the parameter is bound, so c_smtd_on
                        // holds the time of this call and replaces the value set at creation.
                        pCommandFactory.AddInputParameter(command, ":smtd_on", ParameterType.Timestamp, 8, DateTime.UtcNow);

                        command.ExecuteNonQuery();
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    // Same UPDATE with @ parameters and a trailing semicolon.
                    string cmdText =
                        "UPDATE t_batch_job\n" +
                        "SET c_status = 0,\n" +
                        "    c_smtd_on = @smtd_on\n" +
                        "WHERE c_objid = @objid;\n"
                        ;

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = cmdText;

                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);
                        pCommandFactory.AddInputParameter(command, "@smtd_on", ParameterType.Timestamp, 8, DateTime.UtcNow);

                        command.ExecuteNonQuery();
                    }

                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    // Same UPDATE with @ parameters and no semicolon.
                    string cmdText =
                        "UPDATE t_batch_job\n" +
                        "SET c_status = 0,\n" +
                        "    c_smtd_on = @smtd_on\n" +
                        "WHERE c_objid = @objid\n"
                        ;

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = cmdText;

                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);
                        pCommandFactory.AddInputParameter(command, "@smtd_on", ParameterType.Timestamp, 8, DateTime.UtcNow);

                        command.ExecuteNonQuery();
                    }
                }
                else
                {
                  // Any other family goes to ThrowInternalError and the job row is not changed.
                  BatchHubEngineExceptionUtils.ThrowInternalError(null, "Unsupported Database Provider");
                }
                   
                // A nonexistent ObjectId updates zero rows and still returns an empty Result.
                return new Result();
            }

            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }
        }
    }
}
