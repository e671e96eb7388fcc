/*
 * Deletes every t_batch_jobdep row whose c_tojobid is the given job id and returns an empty
 * Result. The receive query skips any job that appears as c_fromjobid in this table. Clearing the
 * rows that point to a job therefore lets jobs whose only remaining rows pointed there become
 * eligible to be claimed. The statement is chosen per database family at execution time, and the
 * dialects differ only in bind-marker syntax.
 */
using System;
using System.Data;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling
{
    public class RemoveJobDependenciesQuerySpecification : IQuerySpecificationImpl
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
            /// Id of the job on the c_tojobid side of the rows to delete, as text that must convert
            /// to int.
            /// </summary>
            public string ToObjectId;
        }

        #endregion

        #region Result

        /// <summary>
        /// Carries no data; a call either completes or throws.
        /// </summary>
        public class Result : IQueryResult
        {
        }

        #endregion

        #region CompiledQuery

        public class CompiledQuery : CompiledQueryImplBase
        {
            public override IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                // Conversion failures reported by the base helper become an ApplicationException
                // wrapping the original exception.
                int toId = CheckedConvertIdToInt(((Parameters) pParameters).ToObjectId, (ex, id) => throw new ApplicationException("ID not found.", ex));

                // Oracle binds by :name; the Postgres and SQL Server branches below use @name
                // around the same DELETE.
                if (pRepository.Database.DatabaseFamily is DatabaseFamily.Oracle)
                {
                    #region Oracle specific code

                    //
                    // !!! Oracle specific code !!!
                    //

                    const string sql =
"DELETE" +
"\nFROM t_batch_jobdep" +
"\nWHERE c_tojobid = :tojobid" +
"\n";

                    using (IDbCommand cmd = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        // Example: for ToObjectId "3", rows (from 7, to 3) and (from 8, to 3) are
                        // both removed, after which jobs 7 and 8 pass the receive query's NOT
                        // EXISTS test unless other rows still name them as c_fromjobid.
                        pCommandFactory.AddInputParameter(cmd, ":tojobid", ParameterType.Int, 4, toId);
                        // The affected-row count is ignored, so an id with no dependency rows
                        // deletes nothing and completes without error.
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
"DELETE" +
"\nFROM t_batch_jobdep" +
"\nWHERE c_tojobid = @tojobid;" +
"\n";

                    using (IDbCommand cmd = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        pCommandFactory.AddInputParameter(cmd, "@tojobid", ParameterType.Int, 4, toId);
                        Console.Write(toId.ToString() + " ");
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
@"DELETE
FROM t_batch_jobdep
WHERE c_tojobid = @tojobid
";

                    using (IDbCommand cmd = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        pCommandFactory.AddInputParameter(cmd, "@tojobid", ParameterType.Int, 4, toId);
                        Console.Write(toId.ToString() + " ");
                        cmd.ExecuteNonQuery();
                    }


                    #endregion
                }
                else
                {
                    // Unsupported database families are rejected before any statement runs.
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
