/*
 * Reads one page of jobs from a single queue, ordered by job id, for keyset paging. Execute
 * converts the queue id and the optional id of the last job already seen. It then selects only
 * rows with a larger id in ascending order, capped by MaxResults when that is positive. The limit
 * is written as FETCH NEXT for Oracle and PostgreSQL and as TOP for SQL Server, and its parameter
 * is bound only when the clause is present. Each row becomes a JobRecord, and the caller passes
 * the last record's ObjectId back as PreviousObjectId to get the next page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling
{
    public class ListJobsQuerySpecification : IQuerySpecificationImpl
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
            /// Queue whose jobs are listed; it is required, and a failed conversion raises an
            /// ApplicationException.
            /// </summary>
            public String QueueId;
            /// <summary>
            /// ObjectId of the last job on the previous page; null or empty starts from the first
            /// job of the queue.
            /// </summary>
            public String PreviousObjectId;
            /// <summary>
            /// Page size; zero or a negative value returns every remaining job of the queue.
            /// </summary>
            public int MaxResults;
        }

        public class Result : IQueryResult
        {
            /// <summary>
            /// Records in ascending ObjectId order, empty when the queue has no job beyond
            /// PreviousObjectId.
            /// </summary>
            public JobRecord[] Jobs;

            /// <summary>
            /// One t_batch_job row: ids become text, while lane, status and priority are read as
            /// 64-bit integers.
            /// </summary>
            public class JobRecord
            {
                public String ObjectId;
                public String QueueId;
                public long Lane;
                public String Uuid;
                public long Status;
                public long Priority;
                /// <summary>
                /// Marked as UTC by Execute without any shift of the stored value.
                /// </summary>
                public DateTime SubmittedOn;
            }
        }

        public class CompiledQuery : CompiledQueryImplBase
        {
            public override IQueryResult Execute(
                IDatabaseRepository pRepository,
                IDbConnection pOpenConnection,
                ICommandFactory pCommandFactory,
                IQueryParameters pParameters)
            {

                Parameters parameters = (Parameters) pParameters;
                int queueId = CheckedConvertIdToInt(parameters.QueueId,
                    (pException, pId) => throw new ApplicationException("ID not found.", pException));
                // -1 is below every non-negative id, so with no cursor the condition c_objid > -1
                // starts the page at the smallest id. For example, PreviousObjectId "120" with
                // MaxResults 50 returns at most 50 jobs, with ids from 121 upward.
                int previousObjectId = String.IsNullOrEmpty(parameters.PreviousObjectId)
                    ? -1
                    : CheckedConvertIdToInt(parameters.PreviousObjectId,
                        (pException, pId) => throw new ApplicationException("ID not found.", pException));

                // Shared by the three branches so one return statement builds the Result.
                List<Result.JobRecord> jobs = new List<Result.JobRecord>();

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    // ORDER BY c_objid keeps paging consistent: the limit then keeps the lowest
                    // ids past the cursor, and the last id returned is the next cursor.
                    String sql =
                        "SELECT   c_objid,\n" +
                        "         c_queueid,\n" +
                        "         c_lane,\n" +
                        "         c_uuid,\n" +
                        "         c_status,\n" +
                        "         c_priority,\n" +
                        "         c_smtd_on\n" +
                        "FROM     t_batch_job\n" +
                        "WHERE    c_queueid = :queueid\n" +
                        "AND      c_objid > :objid\n" +
                        "ORDER BY c_objid\n";
                    // The limit clause is appended only for a positive MaxResults; otherwise the
                    // whole ordered remainder is returned.
                    if (parameters.MaxResults > 0)
                        sql = sql +
                              "FETCH NEXT :max_results ROWS ONLY\n";

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = sql;
                        pCommandFactory.AddInputParameter(command, ":queueid", ParameterType.Int, 4, queueId);
                        pCommandFactory.AddInputParameter(command, ":objid", ParameterType.Int, 4, previousObjectId);
                        // Bound under the same condition as the clause, so the command never
                        // carries a parameter that its text does not use.
                        if (parameters.MaxResults > 0)
                            pCommandFactory.AddInputParameter(command, ":max_results", ParameterType.Int, 4, parameters.MaxResults);
                        using (IDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                Result.JobRecord job = new Result.JobRecord();
                                // Ordinals follow the SELECT list, from 0 for c_objid to 6 for
                                // c_smtd_on, so reordering that list requires changing these reads
                                // as well.
                                job.ObjectId = reader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                job.QueueId = reader.GetInt32(1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                job.Lane = reader.GetInt64(2);
                                job.Uuid = reader.GetString(3);
                                job.Status = reader.GetInt64(4);
                                job.Priority = reader.GetInt64(5);
                                // SpecifyKind only relabels the DateTime as UTC; the clock value
                                // read from the database stays unchanged.
                                job.SubmittedOn = DateTime.SpecifyKind(reader.GetDateTime(6), DateTimeKind.Utc);
                                jobs.Add(job);
                            }
                        }
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    String sql =
                        "SELECT   c_objid,\n" +
                        "         c_queueid,\n" +
                        "         c_lane,\n" +
                        "         c_uuid,\n" +
                        "         c_status,\n" +
                        "         c_priority,\n" +
                        "         c_smtd_on\n" +
                        "FROM     t_batch_job\n" +
                        "WHERE    c_queueid = @queueid\n" +
                        "AND      c_objid > @objid\n" +
                        "ORDER BY c_objid\n";
                    // PostgreSQL uses the same FETCH NEXT form as Oracle, with @-prefixed
                    // parameter names.
                    if (parameters.MaxResults > 0)
                        sql = sql +
                              "FETCH NEXT @max_results ROWS ONLY\n";

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = sql;
                        pCommandFactory.AddInputParameter(command, "@queueid", ParameterType.Int, 4, queueId);
                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, previousObjectId);
                        if (parameters.MaxResults > 0)
                            pCommandFactory.AddInputParameter(command, "@max_results", ParameterType.Int, 4, parameters.MaxResults);
                        using (IDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                Result.JobRecord job = new Result.JobRecord();
                                job.ObjectId = reader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                job.QueueId = reader.GetInt32(1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                job.Lane = reader.GetInt64(2);
                                job.Uuid = reader.GetString(3);
                                job.Status = reader.GetInt64(4);
                                job.Priority = reader.GetInt64(5);
                                job.SubmittedOn = DateTime.SpecifyKind(reader.GetDateTime(6), DateTimeKind.Utc);
                                jobs.Add(job);
                            }
                        }
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    // SQL Server puts the limit right after SELECT as TOP (@max_results), because
                    // its FETCH NEXT requires an OFFSET clause. The newline that opens the column
                    // list is added with or without TOP.
                    String sql =
                        "SELECT" +
                        (parameters.MaxResults > 0 ? " TOP (@max_results)" : "") +
                        "\n         c_objid,\n" +
                        "         c_queueid,\n" +
                        "         c_lane,\n" +
                        "         c_uuid,\n" +
                        "         c_status,\n" +
                        "         c_priority,\n" +
                        "         c_smtd_on\n" +
                        "FROM     t_batch_job\n" +
                        "WHERE    c_queueid = @queueid\n" +
                        "AND      c_objid > @objid\n" +
                        "ORDER BY c_objid\n";

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = sql;
                        pCommandFactory.AddInputParameter(command, "@queueid", ParameterType.Int, 4, queueId);
                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, previousObjectId);
                        // Same condition as the TOP clause above, so text and parameters stay in
                        // step.
                        if (parameters.MaxResults > 0)
                            pCommandFactory.AddInputParameter(command, "@max_results", ParameterType.Int, 4, parameters.MaxResults);
                        using (IDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                Result.JobRecord job = new Result.JobRecord();
                                job.ObjectId = reader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                job.QueueId = reader.GetInt32(1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                job.Lane = reader.GetInt64(2);
                                job.Uuid = reader.GetString(3);
                                job.Status = reader.GetInt64(4);
                                job.Priority = reader.GetInt64(5);
                                job.SubmittedOn = DateTime.SpecifyKind(reader.GetDateTime(6), DateTimeKind.Utc);
                                jobs.Add(job);
                            }
                        }
                    }
                }
                else
                {
                    // Any other database family runs no SQL and is reported as an internal error.
                    BatchHubEngineExceptionUtils.ThrowInternalError(null, "Unsupported Database Provider");
                }
                // ToArray copies the collected records into a new array owned by the Result.
                return new Result { Jobs=jobs.ToArray() };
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
