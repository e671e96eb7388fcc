/*
 * Moves one t_batch_job row, found by c_objid, to another lane by setting c_lane, then returns an
 * empty Result. The receive query filters on c_lane whenever it is given a lane of 0 or more.
 * After a switch, the job can therefore be claimed only by callers asking for the new lane or for
 * no particular lane. Status, priority and submission time are left unchanged.
 */
using System;
using System.Data;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling
{
    public class SwitchJobLaneQuerySpecification : IQuerySpecificationImpl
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

        public class Parameters : IQueryParameters
        {
            /// <summary>
            /// Id of the job to move, as text that must convert to int.
            /// </summary>
            public string ObjectId;
            /// <summary>
            /// Target lane, bound as an 8-byte integer and stored without validation here; a
            /// negative value is written as is, and a receive call given a lane of 0 or more never
            /// matches it.
            /// </summary>
            public long   Lane;
        }

        #endregion

        #region Result

        public class Result : IQueryResult
        {
        }

        #endregion

        #region CompiledQuery

        public class CompiledQuery : CompiledQueryImplBase
        {
            public override IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                // The cast throws InvalidCastException if the parameters object is not this spec's
                // Parameters.
                Parameters parameters = (Parameters) pParameters;

                // Conversion failures reported by the base helper become an ApplicationException
                // carrying the original exception.
                int objId = CheckedConvertIdToInt(parameters.ObjectId, (ex, id) => throw new ApplicationException("ID not found.", ex));

                // All three branches run the same UPDATE; only the bind syntax differs, :name for
                // Oracle and @name elsewhere.
                if (pRepository.Database.DatabaseFamily is DatabaseFamily.Oracle)
                {
                    #region Oracle specific code

                    //
                    // !!! Oracle specific code !!!
                    //

                    const string sql =
"UPDATE t_batch_job" +
"\nSET c_lane    = :lane" +
"\nWHERE c_objid = :objid" +
"\n";

                    using (IDbCommand cmd = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        pCommandFactory.AddInputParameter(cmd, ":objid", ParameterType.Int, 4, objId);
                        // Example: job 12 switched from lane 0 to lane 2 is no longer found by a
                        // receive for lane 0, but is found by one for lane 2 or for lane -1.
                        pCommandFactory.AddInputParameter(cmd, ":lane", ParameterType.Int, 8, parameters.Lane);
                        // The affected-row count is ignored, so an id that matches no row leaves
                        // the table unchanged and raises no error here.
                        cmd.ExecuteNonQuery();
                    }

                    #endregion
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    #region Postgres specific code

                    //
                    // !!! Postgres specific code !!!
                    //

                    const string sql =
"UPDATE t_batch_job" +
"\nSET c_lane    = @lane" +
"\nWHERE c_objid = @objid;" +
"\n";

                    using (IDbCommand cmd = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        pCommandFactory.AddInputParameter(cmd, "@objid", ParameterType.Int, 4, objId);
                        pCommandFactory.AddInputParameter(cmd, "@lane", ParameterType.Int, 8, parameters.Lane);
                        cmd.ExecuteNonQuery();
                    }

                    #endregion
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    #region MSSQL Server specific code

                    //
                    // !!! MSSQL Server specific code !!!
                    //

                    const string sql =
@"UPDATE t_batch_job
SET c_lane    = @lane
WHERE c_objid = @objid
";

                    using (IDbCommand cmd = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        pCommandFactory.AddInputParameter(cmd, "@objid", ParameterType.Int, 4, objId);
                        pCommandFactory.AddInputParameter(cmd, "@lane", ParameterType.Int, 8, parameters.Lane);
                        cmd.ExecuteNonQuery();
                    }

                    #endregion
                }
                else
                {
                    // Database families other than Oracle, Postgres and SQL Server are rejected.
                    BatchHubEngineExceptionUtils.ThrowInternalError(null, "Unsupported Database Provider");
                }

                return new Result();
            }

            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }
        }

        #endregion

    }
}
