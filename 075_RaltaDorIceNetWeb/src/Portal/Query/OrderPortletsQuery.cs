/*
 * Saves the order of portlets within one page. Each t_ptl_pagecontent row that matches the page
 * and a portlet gets c_pos set to that portlet's index in the given array. Execute picks the
 * parameter prefix from the database family, formats one UPDATE template, and runs one command per
 * portlet id. The empty Result only signals that the updates completed.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using System;
using System.Data;
using System.Data.Common;

namespace RaltaDor.IceNet.Web.Portal.Query
{
    public class OrderPortletsQuery : IQuerySpecificationImpl
    {
        public class Parameters : IQueryParameters
        {
            /// <summary>
            /// Applied to every update and parsed again with int.Parse for each portlet.
            /// </summary>
            public string PageId;
            /// <summary>
            /// Portlet ids in the wanted order; a portlet not already placed on the page matches no
            /// row and is left as it is.
            /// </summary>
            public string[] OrderedPortletsIds;
        }

        public class Result : IQueryResult
        {
        }

        public class CompiledQuery : ICompiledQueryImpl
        {

            /// <summary>
            /// Both page and portlet ids are in the WHERE clause, so only that portlet's placement
            /// on this page moves. With ":" the placeholders read ":pos", ":pageid" and
            /// ":portletid".
            /// </summary>
            internal const string sSQL =
@"UPDATE t_ptl_pagecontent
SET    c_pos       = {0}pos
WHERE  c_pageid    = {0}pageid
AND    c_portletid = {0}portletid
";

            /// <summary>
            /// For PageId "5" and OrderedPortletsIds {"12", "4"}, portlet 12 on page 5 gets
            /// position 0 and portlet 4 gets position 1. An empty array runs no command; a null
            /// array throws on Length.
            /// </summary>
            public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Result Result = new Result();

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    string sSQLPLSQL = string.Format(sSQL, ":");
                    // Each pass uses a new command, so if a later id throws in int.Parse the
                    // earlier updates have already run.
                    for (int i = 0; i < ((Parameters)pParameters).OrderedPortletsIds.Length; i++)
                    {
                        DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                        Command.CommandType = CommandType.Text;
                        Command.CommandText = sSQLPLSQL;
                        pCommandFactory.AddInputParameter(Command, ":pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                        pCommandFactory.AddInputParameter(Command, ":portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).OrderedPortletsIds[i]));
                        // The position is the zero-based loop index.
                        pCommandFactory.AddInputParameter(Command, ":pos", ParameterType.Int, 4, i);
                        Command.ExecuteNonQuery();
                        Command.Dispose();
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    string sSQLTSQL = string.Format(sSQL, "@");
                    for (int i = 0; i < ((Parameters)pParameters).OrderedPortletsIds.Length; i++)
                    {
                        DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                        Command.CommandType = CommandType.Text;
                        Command.CommandText = sSQLTSQL;
                        pCommandFactory.AddInputParameter(Command, "@pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                        pCommandFactory.AddInputParameter(Command, "@portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).OrderedPortletsIds[i]));
                        pCommandFactory.AddInputParameter(Command, "@pos", ParameterType.Int, 4, i);
                        Command.ExecuteNonQuery();
                        Command.Dispose();
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    string sSQLPGSQL = string.Format(sSQL, "@");
                    for (int i = 0; i < ((Parameters)pParameters).OrderedPortletsIds.Length; i++)
                    {
                        DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                        Command.CommandType = CommandType.Text;
                        Command.CommandText = sSQLPGSQL;
                        pCommandFactory.AddInputParameter(Command, "@pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                        pCommandFactory.AddInputParameter(Command, "@portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).OrderedPortletsIds[i]));
                        pCommandFactory.AddInputParameter(Command, "@pos", ParameterType.Int, 4, i);
                        Command.ExecuteNonQuery();
                        Command.Dispose();
                    }
                }
                else
                {
                    // Any unsupported family fails before any update runs.
                    throw new ApplicationException("Database implementation not supported by query ");
                }
                return Result;
            }

            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }
        }

        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        /// <summary>
        /// pRepository is not used; the dialect is chosen in Execute.
        /// </summary>
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }
    }
}
