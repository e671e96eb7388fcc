/*
 * Drops the BATCHHUB database schema through the query framework: Compile binds the caller's
 * message buffer into a CompiledQuery, and its Execute picks the setup class that matches the
 * repository's database family. Each setup class checks the installed BATCHHUB component against
 * version 7.0.0.0. It returns quietly if the component is absent, throws if the version differs,
 * and otherwise runs a drop script embedded in the assembly. Connection info messages and the
 * setup's DisplayMessage events are logged and appended to the StringBuilder given to the
 * constructor. Parameters and Result carry no data, so the query is run only for its side effect.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Setup
{
    /// <summary>
    /// Uninstalls the BATCHHUB database schema.
    /// </summary>
    public class UninstallExtensionQuerySpecification : IQuerySpecificationImpl
    {
        /// <summary>
        /// Caller-owned buffer; the same reference is passed on to each CompiledQuery, so uninstall
        /// messages end up where the caller can read them afterwards.
        /// </summary>
        private StringBuilder m_sbMessages;

        public UninstallExtensionQuerySpecification(StringBuilder sbMessages)
        {
            this.m_sbMessages = sbMessages;
        }

        #region Nested Classes

        /// <summary>
        /// Parameters and Result are empty types: the uninstall takes no input, and its only output
        /// is the text written to the buffer.
        /// </summary>
        public class Parameters : IQueryParameters
        {
            public Parameters()
            {
            }
        }

        public class Result : IQueryResult
        {
            public Result()
            {
            }
        }

        /// <summary>
        /// SQL Server variant. Despite the method name, Install removes the schema here: it checks
        /// the component status first and only then runs the MSSQL drop script.
        /// </summary>
        public class SqlSetup : SqlComponentSetupBase
        {
            public void Install(IDbConnection pConnection, ICommandFactory pCommandFactory)
            {
                s_pLog.Debug("BatchHub SqlSetup.Install");

                // Forwards the connection's info messages to this setup's WriteLine, so output
                // produced while the drop script runs is reported alongside the status lines.
                pCommandFactory.RegisterInfoMessageHandler(pConnection, delegate(object s, MessageEventArgs e)
                {
                    this.WriteLine(e.Message);
                });

                bool schemaInstalled;
                string schemaVersion;
                bool schemaVersionMatches;
                bool schemaVersionHigher;

                #region Test for schema installation, match schema version

                // Fills all four out values; only schemaInstalled and schemaVersionMatches decide
                // what happens next.
                GetComponentStatus(pConnection, pCommandFactory, "BATCHHUB", "7.0.0.0", out schemaInstalled, out schemaVersion, out schemaVersionMatches, out schemaVersionHigher);
                // A missing schema is not treated as an error: a note is written and the method
                // returns. A second uninstall after a successful one therefore drops nothing.
                if (schemaInstalled == false)
                {
                    this.WriteLine("BATCHHUB database schema is not installed.");
                    return;
                }
                else
                {
                    // Any other installed version, higher or lower, aborts with
                    // ApplicationException before anything is dropped. The same text is written
                    // first, so it is reported even though the exception propagates.
                    if (schemaVersionMatches == false)
                    {
                        string msgMatch = "BATCHHUB database schema version [" + schemaVersion + "] does not match expected version [" + "7.0.0.0" + "].";
                        this.WriteLine(msgMatch);
                        throw new ApplicationException(msgMatch);
                    }
                }

                #endregion

                // drop the BATCHHUB schema
                this.WriteLine("Dropping BATCHHUB database schema...");
                // The script is read from a resource in the assembly that defines
                // BatchHubEngineConfig. The folder segment of the resource name (MSSQL, Oracle or
                // Postgres) selects the script for each database family.
                using (MemoryStream sqlStream = new MemoryStream(ReflectionUtils.GetBinaryResource(typeof(BatchHubEngineConfig).Assembly, "RaltaDor.IceNet.Domain.BatchHub.Engine.Setup.MSSQL.batch_drop.sql")))
                {
                    this.ExecuteFile(pConnection, pCommandFactory, sqlStream);
                }
            }
        }

        /// <summary>
        /// Oracle variant: the same check-then-drop sequence, but reading the Oracle drop script.
        /// </summary>
        public class OracleSetup : OracleComponentSetupBase
        {
            public void Install(IDbConnection pConnection, ICommandFactory pCommandFactory)
            {
                s_pLog.Debug("BatchHub OracleSetup.Install");

                pCommandFactory.RegisterInfoMessageHandler(pConnection, delegate(object s, MessageEventArgs e)
                {
                    this.WriteLine(e.Message);
                });

                bool schemaInstalled;
                string schemaVersion;
                bool schemaVersionMatches;
                bool schemaVersionHigher;

                #region Test for schema installation, match schema version

                GetComponentStatus(pConnection, pCommandFactory, "BATCHHUB", "7.0.0.0", out schemaInstalled, out schemaVersion, out schemaVersionMatches, out schemaVersionHigher);
                if (schemaInstalled == false)
                {
                    this.WriteLine("BATCHHUB database schema is not installed.");
                    return;
                }
                else
                {
                    if (schemaVersionMatches == false)
                    {
                        string msgMatch = "BATCHHUB database schema version [" + schemaVersion + "] does not match expected version [" + "7.0.0.0" + "].";
                        this.WriteLine(msgMatch);
                        throw new ApplicationException(msgMatch);
                    }
                }

                #endregion

                // drop the BATCHHUB schema
                this.WriteLine("Dropping BATCHHUB database schema...");
                using (MemoryStream sqlStream = new MemoryStream(ReflectionUtils.GetBinaryResource(typeof(BatchHubEngineConfig).Assembly, "RaltaDor.IceNet.Domain.BatchHub.Engine.Setup.Oracle.batch_drop.sql")))
                {
                    // Unlike the SQL Server and Postgres variants, this ExecuteFile call passes an
                    // extra false argument.
                    this.ExecuteFile(pConnection, pCommandFactory, sqlStream, false);
                }
            }
        }

        /// <summary>
        /// Postgres variant: identical to the SQL Server one except for the log text and the script
        /// resource.
        /// </summary>
        public class PostgresSetup : PostgresComponentSetupBase
        {
            public void Install(IDbConnection pConnection, ICommandFactory pCommandFactory)
            {
                s_pLog.Debug("BatchHub PostgresSetup.Install");

                pCommandFactory.RegisterInfoMessageHandler(pConnection, delegate(object s, MessageEventArgs e)
                {
                    this.WriteLine(e.Message);
                });

                bool schemaInstalled;
                string schemaVersion;
                bool schemaVersionMatches;
                bool schemaVersionHigher;

                #region Test for schema installation, match schema version

                GetComponentStatus(pConnection, pCommandFactory, "BATCHHUB", "7.0.0.0", out schemaInstalled, out schemaVersion, out schemaVersionMatches, out schemaVersionHigher);
                if (schemaInstalled == false)
                {
                    this.WriteLine("BATCHHUB database schema is not installed.");
                    return;
                }
                else
                {
                    if (schemaVersionMatches == false)
                    {
                        string msgMatch = "BATCHHUB database schema version [" + schemaVersion + "] does not match expected version [" + "7.0.0.0" + "].";
                        this.WriteLine(msgMatch);
                        throw new ApplicationException(msgMatch);
                    }
                }

                #endregion

                // drop the BATCHHUB schema
                this.WriteLine("Dropping BATCHHUB database schema...");
                using (MemoryStream sqlStream = new MemoryStream(ReflectionUtils.GetBinaryResource(typeof(BatchHubEngineConfig).Assembly, "RaltaDor.IceNet.Domain.BatchHub.Engine.Setup.Postgres.batch_drop.sql")))
                {
                    this.ExecuteFile(pConnection, pCommandFactory, sqlStream);
                }
            }
        }

        #endregion

        /// <summary>
        /// Logger used by CompiledQuery.WriteLine for both its Debug and its Info output.
        /// </summary>
        internal static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt.in");

        #region IQuerySpecification Members

        /// <summary>
        /// Returns a new empty Parameters on each call.
        /// </summary>
        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        /// <summary>
        /// Compiling only binds the message buffer; the database family is examined later, when
        /// Execute receives the repository.
        /// </summary>
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery(this.m_sbMessages);
        }

        #endregion

        /// <summary>
        /// Carries out the uninstall at execution time, holding the same StringBuilder reference as
        /// the specification that created it.
        /// </summary>
        public class CompiledQuery : ICompiledQueryImpl
        {
            private StringBuilder m_sbMessages;

            public CompiledQuery(StringBuilder sbMessages)
            {
                this.m_sbMessages = sbMessages;
            }

            #region ICompiledQuery Members

            /// <summary>
            /// Dispatches on the repository's database family to one of the three uninstall
            /// helpers, which all share the given connection and command factory. For example, a
            /// SqlServer repository runs SqlSetup with the MSSQL drop script.
            /// </summary>
            public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    this.UninstallOracle(pOpenConnection, pCommandFactory);
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    this.UninstallMSSql(pOpenConnection, pCommandFactory);
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    this.UninstallPostgres(pOpenConnection, pCommandFactory);
                }
                else
                {
                    // Any other database family throws before the connection is used.
                    throw new ApplicationException("Unsupported Database Provider");
                }
                // The empty Result is reached only when the chosen setup finished without
                // throwing; a version mismatch propagates out of Execute instead.
                return new UninstallExtensionQuerySpecification.Result();
            }

            #endregion

            /// <summary>
            /// Routes the connection's info messages and the setup's DisplayMessage events to
            /// WriteLine as non-debug lines, so each message is logged at Info level and also
            /// appended to the buffer.
            /// </summary>
            private void UninstallMSSql(IDbConnection pConnection, ICommandFactory pCommandFactory)
            {
                pCommandFactory.RegisterInfoMessageHandler(pConnection, delegate(object s, MessageEventArgs e)
                {
                    this.WriteLine(e.Message, false);
                });

                UninstallExtensionQuerySpecification.SqlSetup pSetup = new UninstallExtensionQuerySpecification.SqlSetup();
                pSetup.DisplayMessage += delegate(object s, MessageEventArgs e)
                {
                    this.WriteLine(e.Message, false);
                };

                // Install performs the version check and the drop; an ApplicationException from a
                // version mismatch passes up through Execute.
                pSetup.Install(pConnection, pCommandFactory);
            }

            /// <summary>
            /// Same wiring as UninstallMSSql, but using OracleSetup.
            /// </summary>
            private void UninstallOracle(IDbConnection pConnection, ICommandFactory pCommandFactory)
            {
                pCommandFactory.RegisterInfoMessageHandler(pConnection, delegate(object s, MessageEventArgs e)
                {
                    this.WriteLine(e.Message, false);
                });

                UninstallExtensionQuerySpecification.OracleSetup pSetup = new UninstallExtensionQuerySpecification.OracleSetup();
                pSetup.DisplayMessage += delegate(object s, MessageEventArgs e)
                {
                    this.WriteLine(e.Message, false);
                };

                pSetup.Install(pConnection, pCommandFactory);
            }

            /// <summary>
            /// Same wiring as UninstallMSSql, but using PostgresSetup.
            /// </summary>
            private void UninstallPostgres(IDbConnection pConnection, ICommandFactory pCommandFactory)
            {
                pCommandFactory.RegisterInfoMessageHandler(pConnection, delegate(object s, MessageEventArgs e)
                {
                    this.WriteLine(e.Message, false);
                });

                UninstallExtensionQuerySpecification.PostgresSetup pSetup = new UninstallExtensionQuerySpecification.PostgresSetup();
                pSetup.DisplayMessage += delegate(object s, MessageEventArgs e)
                {
                    this.WriteLine(e.Message, false);
                };

                pSetup.Install(pConnection, pCommandFactory);
            }

            /// <summary>
            /// Debug lines go only to the log; every other line is logged at Info level and also
            /// appended to the caller's buffer. Every call within CompiledQuery passes false, so
            /// each message reaches the buffer.
            /// </summary>
            internal void WriteLine(string message, bool debug = false)
            {
                if (debug)
                {
                    s_pLog.Debug(message);
                }
                else
                {
                    s_pLog.Info(message);
                    m_sbMessages.AppendLine(message);
                }
            }

            #region IQuerySpecification Members

            /// <summary>
            /// Returns a new empty Parameters, in the same way as the specification's own
            /// GetParameters.
            /// </summary>
            public IQueryParameters GetParameters()
            {
                return new UninstallExtensionQuerySpecification.Parameters();
            }

            #endregion
        }
    }
}
