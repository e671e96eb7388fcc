/*
 * Looks up the jobs linked to one job through t_batch_jobdep and returns their ids as strings. The
 * caller fills Parameters with the job id and a RelDirection. Execute turns the direction into a
 * pair of column prefixes that decide which side of each dependency row is matched and which side
 * is returned. The same SELECT is then sent in the dialect of the repository's database family,
 * and each returned id is collected into Result.ObjectIds.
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
    public class GetJobDependenciesQuerySpecification : IQuerySpecificationImpl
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
            public String ObjectId;
            /// <summary>
            /// Reverse matches the job in c_fromjobid; any other value matches it in c_tojobid.
            /// </summary>
            public RelDirection Direction;
        }

        public class Result : IQueryResult
        {
            /// <summary>
            /// Ids of the linked jobs as invariant-culture text, empty when no dependency row
            /// matches. The SQL has no ORDER BY, so the order is whatever the database returns.
            /// </summary>
            public String[] ObjectIds;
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
                // A conversion failure becomes an ApplicationException carrying the original
                // error.
                int objectId = CheckedConvertIdToInt(parameters.ObjectId,
                    (pException, pId) => throw new ApplicationException("ID not found.", pException));

                // With Direction Reverse and id 7, fromcol is "from" and tocol is "to", so the
                // query reads c_tojobid where c_fromjobid = 7. Any other direction swaps them and
                // reads c_fromjobid where c_tojobid = 7. Only these fixed literals reach the SQL
                // text; the id itself is bound as a parameter.
                String fromcol = parameters.Direction == RelDirection.Reverse ? "from" : "to";
                String tocol = parameters.Direction == RelDirection.Reverse ? "to" : "from";

                // Shared by the three branches, so one return statement builds the Result.
                List<String> result = new List<String>();

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    // Oracle binds :objid, while the other two branches use @objid, following each
                    // provider's parameter prefix.
                    String sql =
                        "SELECT jd.c_" + tocol + "jobid\n" +
                        "FROM t_batch_jobdep jd\n" +
                        "WHERE jd.c_" + fromcol + "jobid = :objid\n";

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = sql;
                        pCommandFactory.AddInputParameter(command, ":objid", ParameterType.Int, 4, objectId);
                        using (IDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Ids are read as 32-bit integers and formatted with the invariant
                                // culture, so the text does not depend on the current thread
                                // culture.
                                String s = reader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                result.Add(s);
                            }
                        }
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    // The PostgreSQL text ends its single statement with a semicolon; the SQL
                    // Server text below omits it.
                    String sql =
                        "SELECT jd.c_" + tocol + "jobid\n" +
                        "FROM t_batch_jobdep jd\n" +
                        "WHERE jd.c_" + fromcol + "jobid = @objid;\n";

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = sql;
                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);
                        using (IDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                String s = reader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                result.Add(s);
                            }
                        }
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    String sql =
                        "SELECT jd.c_" + tocol + "jobid\n" +
                        "FROM t_batch_jobdep jd\n" +
                        "WHERE jd.c_" + fromcol + "jobid = @objid\n";

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = sql;
                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);
                        using (IDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                String s = reader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                result.Add(s);
                            }
                        }
                    }
                }
                else
                {
                    // Any other database family runs no SQL and is reported as an internal error.
                    BatchHubEngineExceptionUtils.ThrowInternalError(null, "Unsupported Database Provider");
                }
                // ToArray copies the list into a new array owned by the Result.
                return new Result { ObjectIds=result.ToArray() };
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
