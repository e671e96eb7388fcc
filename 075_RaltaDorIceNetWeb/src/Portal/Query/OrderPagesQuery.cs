/*
 * Stores a new display order for pages by setting each page's c_pos in t_ptl_page to that page's
 * index in the given array. Execute chooses a parameter prefix from the database family, formats
 * one UPDATE template, then runs a separate command for each id. The Result carries no data, so
 * success shows only as the absence of an exception.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using System;
using System.Data;
using System.Data.Common;

namespace RaltaDor.IceNet.Web.Portal.Query
{
    public class OrderPagesQuery : IQuerySpecificationImpl
    {
        public class Parameters : IQueryParameters
        {
            /// <summary>
            /// The array order is the order saved; ids are text and each element is parsed with
            /// int.Parse.
            /// </summary>
            public string[] OrderedPageIds;
        }

        public class Result : IQueryResult
        {
        }

        public class CompiledQuery : ICompiledQueryImpl
        {
            internal const string sSQL =
    @"UPDATE t_ptl_page
SET    c_pos      = {0}pos 
WHERE  c_id       = {0}id
";

            /// <summary>
            /// For OrderedPageIds of {"7", "3", "9"}, page 7 gets position 0, page 3 gets 1 and
            /// page 9 gets 2. An empty array runs no command, and a null array throws on Length. An
            /// id with no matching row updates nothing without error, since the affected count is
            /// ignored.
            /// </summary>
            public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Result Result = new Result();

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    string sSQLPLSQL = string.Format(sSQL, ":");
                    // Each iteration builds, runs and disposes its own command; if a later id
                    // fails to parse, the updates already run for earlier ids are not undone here.
                    for (int i = 0; i < ((Parameters)pParameters).OrderedPageIds.Length; i++)
                    {
                        DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                        Command.CommandType = CommandType.Text;
                        Command.CommandText = sSQLPLSQL;
                        pCommandFactory.AddInputParameter(Command, ":id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).OrderedPageIds[i]));
                        // The position is the zero-based loop index, not a value supplied by the
                        // caller.
                        pCommandFactory.AddInputParameter(Command, ":pos", ParameterType.Int, 4, i);
                        Command.ExecuteNonQuery();
                        Command.Dispose();
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    string sSQLTSQL = string.Format(sSQL, "@");
                    for (int i = 0; i < ((Parameters)pParameters).OrderedPageIds.Length; i++)
                    {
                        DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                        Command.CommandType = CommandType.Text;
                        Command.CommandText = sSQLTSQL;
                        pCommandFactory.AddInputParameter(Command, "@id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).OrderedPageIds[i]));
                        pCommandFactory.AddInputParameter(Command, "@pos", ParameterType.Int, 4, i);
                        Command.ExecuteNonQuery();
                        Command.Dispose();
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    string sSQLPGSQL = string.Format(sSQL, "@");
                    for (int i = 0; i < ((Parameters)pParameters).OrderedPageIds.Length; i++)
                    {
                        DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                        Command.CommandType = CommandType.Text;
                        Command.CommandText = sSQLPGSQL;
                        pCommandFactory.AddInputParameter(Command, "@id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).OrderedPageIds[i]));
                        pCommandFactory.AddInputParameter(Command, "@pos", ParameterType.Int, 4, i);
                        Command.ExecuteNonQuery();
                        Command.Dispose();
                    }
                }
                else
                {
                    // Thrown before any update when the family is unsupported.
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
        /// pRepository is not used; the dialect is decided in Execute.
        /// </summary>
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }
    }
}
