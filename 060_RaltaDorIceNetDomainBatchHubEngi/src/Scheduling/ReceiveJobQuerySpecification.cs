/*
 * Claims one ready job from a queue in a single statement: it picks the best eligible row, changes
 * its c_status from 1 to 2 and reports that row's id. Eligible rows belong to the given queue,
 * optionally to one lane, have c_status 1, and are not the c_fromjobid of any t_batch_jobdep row;
 * the highest c_priority wins, and ties go to the earliest c_smtd_on. SQL is chosen per database
 * family when Execute runs, and rows another transaction has locked are skipped rather than waited
 * on, so concurrent callers claim different jobs.
 */
using System;
using System.Globalization;
using System.Data;
using System.Data.Common;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling
{
    public class ReceiveJobQuerySpecification : IQuerySpecificationImpl
    {
        #region Instance Implementation

        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }

        #endregion

        #region Parameters

        /// <summary>
        /// Input for one receive call; QueueId is the queue's id as text and must convert to an
        /// int.
        /// </summary>
        public class Parameters : IQueryParameters
        {
            public string QueueId;
            /// <summary>
            /// A Lane of 0 or more limits the search to that lane; a negative value such as -1
            /// omits both the lane clause and its parameter, so any lane qualifies.
            /// </summary>
            public long   Lane;
        }

        #endregion

        #region Result

        /// <summary>
        /// Success is true exactly when a job was claimed, and ObjectId then holds its id as an
        /// invariant-culture decimal string; otherwise ObjectId is null.
        /// </summary>
        public class Result : IQueryResult
        {
            public bool   Success;
            public string ObjectId;
        }

        #endregion

        #region CompiledQuery

        public class CompiledQuery : CompiledQueryImplBase
        {
            public override IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Parameters parameters = (Parameters) pParameters;

                // Conversion failures reported by the base helper become an ApplicationException
                // wrapping the original exception.
                int queueId = CheckedConvertIdToInt(parameters.QueueId, (ex, id) => throw new ApplicationException("ID not found.", ex));

                string      objId   = null;
                DbParameter p_objid = null;

                // Oracle: a cursor with FOR UPDATE SKIP LOCKED fetches the first eligible row into
                // the :objid bind and, if one was found, sets its status to 2 in the same block;
                // with no row it assigns NULL, so the output reads as DBNull.
                if (pRepository.Database.DatabaseFamily is DatabaseFamily.Oracle)
                {
                    #region Oracle specific code

                    //
                    // !!! Oracle specific code !!!
                    //

                    string sql =
@"DECLARE
    CURSOR csr_1 IS
        SELECT /*+ FIRST_ROWS_1 */
            c_objid
        FROM t_batch_job 
        WHERE c_queueid = :queueid
" + (parameters.Lane >= 0 ? 
@"AND c_lane = :lane
" : null) +
@"        AND c_status = 1
        AND NOT EXISTS
          ( SELECT *
            FROM t_batch_jobdep
            WHERE c_fromjobid = c_objid )
        ORDER BY c_priority DESC, c_smtd_on
        FOR UPDATE 
        SKIP LOCKED;
BEGIN
    OPEN csr_1;
    FETCH csr_1 INTO 
        :objid;
    IF csr_1%FOUND THEN
        UPDATE t_batch_job
        SET c_status = 2
        WHERE c_objid = :objid;
    ELSE
        :objid := NULL;
    END IF;
    CLOSE csr_1;
END;
";

                    using var cmd = pCommandFactory.CreateCommand(pOpenConnection);
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sql;
                    pCommandFactory.AddInputParameter(cmd, ":queueid", ParameterType.Int, 4, queueId);

                    // The lane clause and its parameter share the same Lane >= 0 test, so the SQL
                    // text and the bound parameters stay in step; the other branches repeat this
                    // pairing.
                    if (parameters.Lane >= 0)
                    {
                        pCommandFactory.AddInputParameter(cmd, ":lane", ParameterType.Int, 8, parameters.Lane);
                    }

                    p_objid = pCommandFactory.AddOutputParameter(cmd, ":objid", ParameterType.Int, 4);

                    cmd.ExecuteNonQuery();

                    if (!Convert.IsDBNull(p_objid.Value))
                        objId = ((int)p_objid.Value).ToString(CultureInfo.InvariantCulture);


                    #endregion
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    #region Postgres specific code

                    //
                    // !!! Postgres specific code !!!
                    //

                    string sql =
@"UPDATE t_batch_job j1
SET    c_status = 2
WHERE  j1.c_objid =
  ( SELECT j2.c_objid
    FROM  t_batch_job j2
    WHERE j2.c_queueid = @queueid
" + (parameters.Lane >= 0 ? 
@"AND j2.c_lane = @lane
" : null) +
@"    AND   j2.c_status = 1
    AND NOT EXISTS
        ( SELECT *
          FROM t_batch_jobdep
          WHERE c_fromjobid = c_objid )
    ORDER BY c_priority DESC, c_smtd_on
    FOR UPDATE
    SKIP LOCKED
    LIMIT 1 )
RETURNING j1.c_objid;";

                    // Postgres: the subquery locks the single best row with FOR UPDATE SKIP LOCKED
                    // and LIMIT 1, the outer UPDATE sets its status to 2, and RETURNING hands back
                    // the id as the scalar result.
                    using var cmd = pCommandFactory.CreateCommand(pOpenConnection);
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sql;
                    pCommandFactory.AddInputParameter(cmd, "@queueid", ParameterType.Int, 4, queueId);

                    if (parameters.Lane >= 0)
                    {
                        pCommandFactory.AddInputParameter(cmd, "@lane", ParameterType.Int, 8, parameters.Lane);
                    }

                    pCommandFactory.AddOutputParameter(cmd, "@objid", ParameterType.Int, 4);

                    // ExecuteScalar yields null when RETURNING produced no row, so both null and
                    // DBNull mean no job was claimed.
                    object objidRaw = cmd.ExecuteScalar();

                    if (objidRaw != null && !Convert.IsDBNull(objidRaw))
                        objId = ((int)objidRaw).ToString(CultureInfo.InvariantCulture);

                    #endregion
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    #region MSSQL Server specific code

                    //
                    // !!! MSSQL Server specific code !!!
                    //

                    string sql =
@"WITH cte AS
  ( SELECT TOP (1)
        c_objid,
        c_status,
        c_priority,
        c_smtd_on
    FROM t_batch_job j WITH (UPDLOCK, READPAST)
    WHERE c_queueid = @queueid
" + (parameters.Lane >= 0 ? 
@"AND c_lane = @lane
" : null) +
@"    AND c_status = 1
    AND NOT EXISTS
      ( SELECT *
        FROM t_batch_jobdep jd
        WHERE jd.c_fromjobid = j.c_objid )
    ORDER BY c_priority DESC, c_smtd_on )
UPDATE cte
SET c_status = 2
OUTPUT
    INSERTED.c_objid;
";

                    // SQL Server: UPDLOCK with READPAST skips locked rows, TOP (1) in the CTE
                    // picks one row, and updating the CTE writes status 2 to that base row while
                    // OUTPUT INSERTED.c_objid returns its id as a result set.
                    using var cmd = pCommandFactory.CreateCommand(pOpenConnection);
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sql;
                    pCommandFactory.AddInputParameter(cmd, "@queueid", ParameterType.Int, 4, queueId);

                    if (parameters.Lane >= 0)
                    {
                        pCommandFactory.AddInputParameter(cmd, "@lane", ParameterType.Int, 8, parameters.Lane);
                    }

                    using IDataReader r = cmd.ExecuteReader();
                    int n = 0;

                    while (r.Read())
                    {
                        objId = r.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        n++;
                    }

                    // With TOP (1) at most one row comes back; a second row would mean more than
                    // one job changed status, and that case is raised as an internal error.
                    if (n > 1)
                       BatchHubEngineExceptionUtils.ThrowInternalError(null, "ReceiveJobQuery (MSSQL) delivers more than 1 result.");


                    #endregion
                }
                else
                {
                    BatchHubEngineExceptionUtils.ThrowInternalError(null, "Unsupported Database Provider");
                }

                // Example: if the database returns id 42, objId becomes "42" and Success is true;
                // if no row is eligible, objId stays null and Success is false.
                return new Result()
                {
                    Success  = objId != null,
                    ObjectId = objId
                };
            }

            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }
        }

        #endregion
    }
}
