/*
 * Marks one t_batch_job row as submitted by setting its c_status to 1 and its c_smtd_on to the
 * current UTC time, then returns an empty Result. Status 1 is the value the receive query looks
 * for, and c_smtd_on breaks ties among equal priorities. Each submission therefore places the job
 * behind earlier-submitted jobs of the same priority. The row is found by id alone, so the update
 * applies whatever its prior status.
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
    public class SubmitJobQuerySpecification : IQuerySpecificationImpl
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
            /// Id of the job to submit, as text that must convert to int.
            /// </summary>
            public string ObjectId;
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
                // A wrong Parameters type fails the cast first; after that, conversion failures
                // from the base helper become an ApplicationException wrapping the original
                // exception.
                int objId = CheckedConvertIdToInt(((Parameters) pParameters).ObjectId, (ex, id) => throw new ApplicationException("ID not found.", ex));

                // Oracle uses :name binds and the other two branches use @name; the UPDATE is
                // otherwise the same.
                if (pRepository.Database.DatabaseFamily is DatabaseFamily.Oracle)
                {
                    #region Oracle specific code

                    //
                    // !!! Oracle specific code !!!
                    //

                    const string sql =
"UPDATE t_batch_job" +
"\nSET c_status = 1," +
"\n    c_smtd_on = :smtd_on" +
"\nWHERE c_objid = :objid" +
"\n";

                    using (IDbCommand cmd = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        pCommandFactory.AddInputParameter(cmd, ":objid", ParameterType.Int, 4, objId);
                        // DateTime.UtcNow is read when the parameter is bound, so the timestamp
                        // comes from the application host's clock, not the database's. Example:
                        // two jobs of equal priority submitted a minute apart are claimed in that
                        // order, and submitting the first one again moves it behind the second.
                        pCommandFactory.AddInputParameter(cmd, ":smtd_on", ParameterType.Timestamp, 8, DateTime.UtcNow);
                        // The affected-row count is ignored, so an unknown id updates nothing and
                        // raises no error here.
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
"\nSET c_status = 1," +
"\n    c_smtd_on = @smtd_on" +
"\nWHERE c_objid = @objid;" +
"\n";

                    using (IDbCommand cmd = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        pCommandFactory.AddInputParameter(cmd, "@objid", ParameterType.Int, 4, objId);
                        pCommandFactory.AddInputParameter(cmd, "@smtd_on", ParameterType.Timestamp, 8, DateTime.UtcNow);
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
SET c_status = 1,
    c_smtd_on = @smtd_on
WHERE c_objid = @objid
";

                    using (IDbCommand cmd = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        pCommandFactory.AddInputParameter(cmd, "@objid", ParameterType.Int, 4, objId);
                        pCommandFactory.AddInputParameter(cmd, "@smtd_on", ParameterType.Timestamp, 8, DateTime.UtcNow);
                        cmd.ExecuteNonQuery();
                    }


                    #endregion
                }
                else
                {
                    // Any other database family is rejected before a statement is built.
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
