/*
 * Removes a single portlet from a page by deleting its row in t_ptl_pagecontent, matched on both
 * page id and portlet id. Execute picks the parameter prefix from the database family, fills the
 * DELETE template with string.Format, binds the two ids and runs the statement once. The Result
 * holds no data.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using System;
using System.Data;
using System.Data.Common;

namespace RaltaDor.IceNet.Web.Portal.Query
{
    public class RemovePortletFromPageQuery : IQuerySpecificationImpl
    {
        public class Parameters : IQueryParameters
        {
            /// <summary>
            /// Both ids are text and are parsed with int.Parse in Execute; null or non-numeric text
            /// throws before the delete runs.
            /// </summary>
            public string PageId;
            public string PortletId;
        }

        public class Result : IQueryResult
        {
        }

        public class CompiledQuery : ICompiledQueryImpl
        {
            internal const string sSQL =
@"DELETE
FROM   t_ptl_pagecontent
WHERE  c_pageid    = {0}pageid
AND    c_portletid = {0}portletid
";

            /// <summary>
            /// Each supported branch returns directly and the final else throws, so no code follows
            /// the if chain.
            /// </summary>
            public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Result Result = new Result();

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    string sSQLPLSQL = string.Format(sSQL, ":");
                    DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                    Command.CommandType = CommandType.Text;
                    Command.CommandText = sSQLPLSQL;
                    pCommandFactory.AddInputParameter(Command, ":pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                    pCommandFactory.AddInputParameter(Command, ":portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    Command.ExecuteNonQuery();
                    Command.Dispose();
                    return Result;
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    string sSQLTSQL = string.Format(sSQL, "@");
                    DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                    Command.CommandType = CommandType.Text;
                    Command.CommandText = sSQLTSQL;
                    pCommandFactory.AddInputParameter(Command, "@pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                    pCommandFactory.AddInputParameter(Command, "@portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    Command.ExecuteNonQuery();
                    Command.Dispose();
                    return Result;
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    string sSQLPGSQL = string.Format(sSQL, "@");
                    DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                    Command.CommandType = CommandType.Text;
                    Command.CommandText = sSQLPGSQL;
                    pCommandFactory.AddInputParameter(Command, "@pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                    pCommandFactory.AddInputParameter(Command, "@portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    Command.ExecuteNonQuery();
                    Command.Dispose();
                    return Result;
                }
                else
                {
                    // Unsupported families fail before any command is built.
                    throw new ApplicationException("Database implementation not supported by query ");
                }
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
        /// pRepository is not used; the dialect is chosen when Execute runs.
        /// </summary>
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }
    }
}
