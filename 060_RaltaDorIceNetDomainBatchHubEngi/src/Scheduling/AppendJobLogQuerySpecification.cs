/*
 * Appends a text entry to a job's log, kept as one row per job in t_batch_joblog, and creates that
 * row when it does not exist yet. Execute parses the job ID, then takes a different route for each
 * database family. On Oracle it locks the row and hands the entry to the command factory's
 * AppendClob. On Postgres it sends UTF-8 bytes to the stored procedure up_spdm_batch_log_append.
 * On SQL Server it appends with UPDATE .WRITE and falls back to an INSERT. The static encoding
 * field is used only by the Postgres branch.
 */
using System;
using System.Data;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling
{
    public class AppendJobLogQuerySpecification : IQuerySpecificationImpl, IQuerySpecification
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
            public string ObjectId;
            public string LogEntry;
        }

        public class Result : IQueryResult
        {
        }

        public class CompiledQuery : CompiledQueryImplBase
        {
            public override IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Parameters p = (Parameters) pParameters;
                int objectId = CheckedConvertIdToInt(p.ObjectId, (ex, id) =>
                {
                    throw new ApplicationException("ID not found.", ex);
                });


                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    // In the usual case the loop runs at most twice: a first pass finds no row and
                    // inserts one holding an empty CLOB, and a second pass selects and locks that
                    // new row and appends to it.
                    bool done = false;

                    while (!done)
                    {
                      using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                      {
                        command.CommandType = CommandType.Text;
                        //oracle: actual table reservation
                        command.CommandText = "SELECT c_log FROM t_batch_joblog WHERE c_objid = :p_id FOR UPDATE";

                        pCommandFactory.AddInputParameter(command, ":p_id", ParameterType.Int, 4, objectId);

                        using (IDataReader reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // Column 0 is c_log, the only selected column; the append happens
                                // while the reader is still open on the locked row, and only then
                                // is the loop marked done.
                                pCommandFactory.AppendClob(reader, 0, p.LogEntry);

                                done = true;
                            }
                        }
                      }

                      //oracle: if not yet existent, create empty entry
                      if (!done)
                      {
                        // EMPTY_CLOB() gives the new row an empty LOB value rather than NULL, so
                        // the next pass's SELECT finds a CLOB that AppendClob can extend.
                        using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                        {
                            command.CommandType = CommandType.Text;
                            command.CommandText = "INSERT INTO t_batch_joblog (c_objid, c_log) VALUES ( :p_id, EMPTY_CLOB() )";

                            pCommandFactory.AddInputParameter(command, ":p_id", ParameterType.Int, 4, objectId);

                            command.ExecuteNonQuery();
                        }
                      }
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    // A null LogEntry makes GetBytes throw ArgumentNullException before any
                    // command is created.
                    byte [] content = s_UTF8withoutBOM.GetBytes(p.LogEntry);
                   
                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.CommandText = "up_spdm_batch_log_append";

                        pCommandFactory.AddInputParameter(command, "p_objid", ParameterType.Int, 4, objectId);
                        // The byte length, not the character count, is passed as the size: for
                        // example "é" is one character but two UTF-8 bytes.
                        pCommandFactory.AddInputParameter(command, "p_content", ParameterType.Blob, content.Length, content);

                        command.ExecuteNonQuery();
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    int rowsAffected = 0;

                    using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                    {
                        command.CommandType = CommandType.Text;
                        // With a NULL offset, .WRITE appends @buffer to the end of the existing
                        // c_log value, so earlier log text is kept; the returned row count shows
                        // whether a row for this job existed.
                        command.CommandText = "UPDATE t_batch_joblog SET c_log.WRITE(@buffer, NULL, NULL) WHERE c_objid = @objid";

                        pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);
                        pCommandFactory.AddInputParameter(command, "@buffer", ParameterType.String, -1, p.LogEntry);

                        rowsAffected = command.ExecuteNonQuery();
                    }

                    //no row updated before?
                    if (rowsAffected == 0)
                    {
                        // The first entry for a job becomes the whole c_log of a new row; both
                        // parameters are bound again because each command object carries its own
                        // parameter list.
                        using (IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection))
                        {
                            command.CommandType = CommandType.Text;
                            command.CommandText = "INSERT INTO t_batch_joblog (c_objid, c_log) VALUES (@objid, @buffer)";

                            pCommandFactory.AddInputParameter(command, "@objid", ParameterType.Int, 4, objectId);
                            pCommandFactory.AddInputParameter(command, "@buffer", ParameterType.String, -1, p.LogEntry);

                            command.ExecuteNonQuery();
                        }
                    }
                }
                else 
                {
                  // Unknown families go to ThrowInternalError before any log text has been
                  // written.
                  BatchHubEngineExceptionUtils.ThrowInternalError(null, "Unsupported Database Provider");
                }

                return new Result();
            }

            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }
        }

        /// <summary>
        /// Shared, read-only UTF-8 encoder built with false, so it reports no byte-order-mark
        /// preamble.
        /// </summary>
        internal static readonly System.Text.Encoding s_UTF8withoutBOM = new System.Text.UTF8Encoding(false);
    }
}
