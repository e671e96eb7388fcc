/*
 * Sets c_priority of one t_batch_job row, found by c_objid, to a new value and returns an empty
 * Result. The WHERE clause checks only the id, so the change applies whatever the job's status is.
 * The receive query orders eligible jobs by c_priority descending, so a higher value gets the job
 * claimed sooner.
 */
using System;
using System.Data;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling
{
    public class ReprioritizeJobQuerySpecification : IQuerySpecificationImpl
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
            /// Id of the job to change, as text that must convert to int.
            /// </summary>
            public string ObjectId;
            /// <summary>
            /// New priority, bound as an 8-byte integer and written as is, with no range check in
            /// this code. Example: in one queue, raising a job from 2 to 5 puts it ahead of a job
            /// at priority 4, even if that job was submitted earlier.
            /// </summary>
            public long   Priority;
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
                // The cast requires this spec's own Parameters type; any other IQueryParameters
                // throws InvalidCastException.
                Parameters parameters = (Parameters) pParameters;

                // A failure reported by the base conversion helper surfaces as an
                // ApplicationException with the original exception as its inner exception.
                int objId = CheckedConvertIdToInt(parameters.ObjectId, (ex, id) => throw new ApplicationException("ID not found.", ex));

                // Each branch runs the same UPDATE and differs only in bind-marker syntax: :name
                // for Oracle, @name for Postgres and SQL Server.
                if (pRepository.Database.DatabaseFamily is DatabaseFamily.Oracle)
                {
                    #region Oracle specific code

                    //
                    // !!! Oracle specific code !!!
                    //

                    const string sql =
"UPDATE t_batch_job" +
"\nSET c_priority = :priority" +
"\nWHERE c_objid = :objid" +
"\n";

                    using (IDbCommand cmd = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        // The id is bound as a 4-byte integer and the priority as an 8-byte one,
                        // matching the C# int and long values.
                        pCommandFactory.AddInputParameter(cmd, ":objid", ParameterType.Int, 4, objId);
                        pCommandFactory.AddInputParameter(cmd, ":priority", ParameterType.Int, 8, parameters.Priority);
                        // The affected-row count is not examined, so an id that matches no row
                        // changes nothing and raises no error here.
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
"\nSET c_priority = @priority" +
"\nWHERE c_objid = @objid;" +
"\n";

                    using (IDbCommand cmd = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        pCommandFactory.AddInputParameter(cmd, "@objid", ParameterType.Int, 4, objId);
                        pCommandFactory.AddInputParameter(cmd, "@priority", ParameterType.Int, 8, parameters.Priority);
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
SET c_priority = @priority
WHERE c_objid = @objid
";

                    using (IDbCommand cmd = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        pCommandFactory.AddInputParameter(cmd, "@objid", ParameterType.Int, 4, objId);
                        pCommandFactory.AddInputParameter(cmd, "@priority", ParameterType.Int, 8, parameters.Priority);
                        cmd.ExecuteNonQuery();
                    }

                    #endregion
                }
                else
                {
                    // Database families other than the three handled are rejected without touching
                    // the database.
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
