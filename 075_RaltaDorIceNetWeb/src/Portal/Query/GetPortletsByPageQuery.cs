/*
 * Lists the portlets placed on one page by joining t_ptl_portlet with t_ptl_pagecontent and
 * sorting by each placement's c_pos, and returns them as a list of PortletInfo. A single SQL
 * template serves all three supported database families. Execute fills in the parameter prefix
 * with string.Format and then reads every row through a data reader. Compile and GetParameters
 * only hand out new CompiledQuery and Parameters objects.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace RaltaDor.IceNet.Web.Portal.Query
{
    public class GetPortletsByPageQuery : IQuerySpecificationImpl
    {
        public class Parameters : IQueryParameters
        {
            /// <summary>
            /// Parsed with int.Parse in Execute; null or non-numeric text throws before the command
            /// runs.
            /// </summary>
            public string PageId;
        }

        public class Result : IQueryResult
        {
            /// <summary>
            /// Initialised here, so a page with no portlets yields an empty list rather than null.
            /// </summary>
            public List<PortletInfo> Portlets = new List<PortletInfo>();
        }

        public class CompiledQuery : ICompiledQueryImpl
        {

            internal const string sSQL = 
@"SELECT		pt.c_id,
			pt.c_name,
			pt.c_dispname,
			pt.c_descr
FROM		t_ptl_portlet pt
INNER JOIN	t_ptl_pagecontent pc ON pc.c_portletid = pt.c_id
WHERE 		pc.c_pageid = {0}pageid
ORDER BY   pc.c_pos
";

            /// <summary>
            /// Rows are added in the order the reader returns them, which the ORDER BY on c_pos
            /// sets, so each list position matches the page layout.
            /// </summary>
            public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Result Result = new Result();

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    // With ":" the WHERE clause reads ":pageid", the same name bound on the
                    // parameter below.
                    string sSQLPLSQL = string.Format(sSQL, ":");
                    DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                    Command.CommandType = CommandType.Text;
                    Command.CommandText = sSQLPLSQL;
                    pCommandFactory.AddInputParameter(Command, ":pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                    using (IDataReader Reader = Command.ExecuteReader())
                    {
                        while (Reader.Read())
                        {
                            PortletInfo Item = new PortletInfo();

                            // Columns are read by position, so their order must stay id, name,
                            // display name, description as in the SELECT; the int id is stored as
                            // its text form.
                            Item.Id = Reader.GetInt32(0).ToString();
                            Item.Name = Reader.GetString(1);
                            Item.DisplayName = Reader.GetString(2);
                            // Only this Oracle branch checks for a null description and stores an
                            // empty string instead.
                            Item.Description = Reader.IsDBNull(3) ? "" : Reader.GetString(3);
                            Result.Portlets.Add(Item);
                        }
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    string sSQLTSQL = string.Format(sSQL, "@");
                    DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                    Command.CommandType = CommandType.Text;
                    Command.CommandText = sSQLTSQL;
                    pCommandFactory.AddInputParameter(Command, "@pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                    using (IDataReader Reader = Command.ExecuteReader())
                    {
                        while (Reader.Read())
                        {
                            PortletInfo Item = new PortletInfo();

                            Item.Id = Reader.GetInt32(0).ToString();
                            Item.Name = Reader.GetString(1);
                            Item.DisplayName = Reader.GetString(2);
                            Item.Description = Reader.GetString(3);
                            Result.Portlets.Add(Item);
                        }
                    }
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    // Postgres uses the same "@" prefix as SQL Server.
                    string sSQLPGSQL = string.Format(sSQL, "@");
                    DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                    Command.CommandType = CommandType.Text;
                    Command.CommandText = sSQLPGSQL;
                    pCommandFactory.AddInputParameter(Command, "@pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                    using (IDataReader Reader = Command.ExecuteReader())
                    {
                        while (Reader.Read())
                        {
                            PortletInfo Item = new PortletInfo();

                            Item.Id = Reader.GetInt32(0).ToString();
                            Item.Name = Reader.GetString(1);
                            Item.DisplayName = Reader.GetString(2);
                            Item.Description = Reader.GetString(3);
                            Result.Portlets.Add(Item);
                        }
                    }
                }
                else
                {
                    // Thrown for any family without a branch above; no command is created.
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
