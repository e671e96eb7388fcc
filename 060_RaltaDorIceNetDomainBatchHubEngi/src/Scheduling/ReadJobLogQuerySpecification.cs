/*
 * Loads the stored log text of one job from t_batch_joblog. Execute converts the job id and
 * selects the log column in the dialect of the repository's database family. On Oracle it reads
 * the column through the command factory's ReadClob. On PostgreSQL it reads the large object as
 * bytes and decodes them as UTF-8, and on SQL Server it reads characters. When no row exists, the
 * Result holds an empty string.
 */
using System;
using System.Data;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling
{
    public class ReadJobLogQuerySpecification : IQuerySpecificationImpl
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
            /// Job id as a string; a failed conversion raises an ApplicationException carrying the
            /// original error.
            /// </summary>
            public String ObjectId;
        }

        public class Result : IQueryResult
        {
            /// <summary>
            /// Empty string when the job has no log row.
            /// </summary>
            public String LogText;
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
                int objectId = CheckedConvertIdToInt(parameters.ObjectId,
                    (pException, pId) => throw new ApplicationException("ID not found.", pException));

                // This default is kept when the SELECT returns no row.
                String logText = String.Empty;

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = "SELECT c_log FROM t_batch_joblog WHERE c_objid = :p_id";
                        pCommandFactory.AddInputParameter(command, ":p_id", ParameterType.Int, 4, objectId);
                        using (IDataReader reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // The CLOB column is handed to the command factory to read rather
                                // than read from the reader directly.
                                logText = pCommandFactory.ReadClob(reader, 0);
                            }
                        }
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        // lo_get returns the whole large object referenced by c_log as a single
                        // bytea value.
                        command.CommandText = "SELECT lo_get(c_log) FROM t_batch_joblog WHERE c_objid = @objid;";
                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);
                        // SequentialAccess streams the column, so it must be read at ascending
                        // offsets, which the loop below does.
                        using (IDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
                        {
                            if (reader.Read())
                            {
                                // A null buffer makes GetBytes return the total length of the
                                // value without copying any data.
                                long size = reader.GetBytes(0, 0, null, 0, 0);
                                byte[] buffer = new Byte[size];
                                int bufferSize = 65536;
                                int offset = 0;
                                while (offset < size)
                                {
                                    // Each chunk of at most 65536 bytes goes straight to its final
                                    // position, so the data offset and the buffer offset are
                                    // equal. For example, a 150000-byte log is read as 65536,
                                    // 65536 and 18928 bytes.
                                    int sizeRead = (int)reader.GetBytes(0, offset, buffer, offset, Math.Min(bufferSize, (int)(size - offset)));
                                    offset += sizeRead;
                                }
                                // The buffer is decoded only once it is complete, so a multi-byte
                                // UTF-8 character split across chunk borders still decodes
                                // correctly.
                                logText = System.Text.Encoding.UTF8.GetString(buffer);
                            }
                        }
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = "SELECT c_log FROM t_batch_joblog WHERE c_objid = @objid";
                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);
                        using (IDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
                        {
                            if (reader.Read())
                            {
                                // The same length probe as for PostgreSQL, but counted in
                                // characters, since SQL Server returns c_log as text.
                                long size = reader.GetChars(0, 0, null, 0, 0);
                                char[] buffer = new char[size];
                                int bufferSize = 65536;
                                int offset = 0;
                                while (offset < size)
                                {
                                    // Characters are copied in chunks of at most 65536, again with
                                    // equal data and buffer offsets.
                                    int sizeRead = (int)reader.GetChars(0, offset, buffer, offset, Math.Min(bufferSize, (int)(size - offset)));
                                    offset += sizeRead;
                                }
                                logText = new String(buffer);
                            }
                        }
                    }
                }
                else
                {
                    // Any other database family runs no SQL and is reported as an internal error.
                    BatchHubEngineExceptionUtils.ThrowInternalError(null, "Unsupported Database Provider");
                }
                return new Result { LogText=logText };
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
