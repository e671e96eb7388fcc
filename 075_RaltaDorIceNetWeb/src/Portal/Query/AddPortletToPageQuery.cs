/*
 * Appends a portlet to the end of a page by inserting a row into t_ptl_pagecontent. The new row's
 * position is one past the page's current highest c_pos, or 0 when the page has no content yet.
 * The outer class hands out an empty Parameters object and a CompiledQuery. The caller fills
 * PageId and PortletId as strings, then Execute picks the SQL text for the repository's database
 * family, binds both ids as integers and runs it. Result carries no data.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using System.Data;
using System.Data.Common;

namespace RaltaDor.IceNet.Web.Portal.Query
{
    public class AddPortletToPageQuery : IQuerySpecificationImpl, IQuerySpecification
    {
        public class Parameters : IQueryParameters
        {
            public string PageId;
            public string PortletId;
        }
    
        public class Result : IQueryResult
        {
            
        }
        
        #region compiled query
        public class CompiledQuery : ICompiledQueryImpl, ICompiledQuery
        {
            /// <summary>
            /// SQL Server variant: MAX over no rows yields NULL, so the first portlet gets position
            /// 0. With existing positions 0, 1 and 2, MAX is 2 and the new row gets 3.
            /// </summary>
            internal static string commandTextSqlServer =
@"DECLARE @pos INT

SELECT	@pos = MAX(pc.c_pos)
FROM	t_ptl_pagecontent pc
WHERE	pc.c_pageid = @pageid

IF @pos IS NULL BEGIN
    SET @pos = 0
END ELSE BEGIN
    SET @pos = @pos + 1
END

INSERT	INTO t_ptl_pagecontent (c_pageid, c_portletid, c_pos)
VALUES                        ( @pageid,  @portletid,  @pos)
";

            /// <summary>
            /// Oracle variant of the same rule in PL/SQL. The no_data_found handler also falls back
            /// to 0, and any other error is re-raised unchanged.
            /// </summary>
            internal static string commandTextOracle =
@"DECLARE

    l_pos INT;

BEGIN

    BEGIN
        SELECT MAX(pc.c_pos)
        INTO   l_pos
        FROM   t_ptl_pagecontent pc
        WHERE  pc.c_pageid = :pageid;

        IF l_pos IS NULL THEN
            l_pos := 0;
        ELSE
            l_pos := l_pos + 1;
        END IF;

    EXCEPTION
        WHEN no_data_found THEN
            l_pos := 0;

        WHEN OTHERS THEN
            RAISE;
    END;

    INSERT	INTO t_ptl_pagecontent	(c_pageid, c_portletid, c_pos)
    VALUES                         ( :pageid,  :portletid, l_pos);

END;
";

            /// <summary>
            /// MySQL variant as a single INSERT ... SELECT. An aggregate without GROUP BY returns
            /// one row even when the page has no content, so one row is inserted and COALESCE turns
            /// the NULL from MAX + 1 into 0.
            /// </summary>
            internal static string commandTextMySql =
@"INSERT	INTO t_ptl_pagecontent (c_pageid, c_portletid, c_pos)
SELECT                          @pageid,  @portletid, COALESCE(MAX(pc.c_pos) + 1, 0)
FROM t_ptl_pagecontent pc WHERE pc.c_pageid = @pageid;
";

            #region ICompiledQuery Members

            /// <summary>
            /// pParameters must be this query's Parameters type, or the cast throws.
            /// pOpenConnection must already be open. Non-numeric ids make int.Parse throw before
            /// any command runs, and an unlisted database family throws ApplicationException.
            /// </summary>
            public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Result lResult = new Result();

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    DbCommand lCommand = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);

                    lCommand.CommandType = CommandType.Text;
                    lCommand.CommandText = commandTextOracle;

                    // Oracle binds colon-prefixed names matching :pageid and :portletid in its
                    // text, while the other two branches use @ names.
                    pCommandFactory.AddInputParameter(lCommand, ":pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                    pCommandFactory.AddInputParameter(lCommand, ":portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    lCommand.ExecuteNonQuery();
                    lCommand.Dispose();

                    return lResult;
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    DbCommand lCommand = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);

                    lCommand.CommandType = CommandType.Text;
                    lCommand.CommandText = commandTextSqlServer;

                    pCommandFactory.AddInputParameter(lCommand, "@pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                    pCommandFactory.AddInputParameter(lCommand, "@portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    lCommand.ExecuteNonQuery();
                    lCommand.Dispose();

                    return lResult;
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.MySql)
                {
                    DbCommand lCommand = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);

                    lCommand.CommandType = CommandType.Text;
                    lCommand.CommandText = commandTextMySql;

                    pCommandFactory.AddInputParameter(lCommand, "@pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                    pCommandFactory.AddInputParameter(lCommand, "@portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    lCommand.ExecuteNonQuery();
                    lCommand.Dispose();

                    return lResult;
                }
                else
                {
                    throw new System.ApplicationException("Database implementation not supported by query ");
                }
            }

            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            #endregion
        }
        #endregion

        #region IQuery Members

        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        /// <summary>
        /// The repository is ignored here; the dialect is chosen later, inside Execute.
        /// </summary>
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }

        #endregion
    }
}
