/*
 * Creates a portal page row for a user and returns the new key as a string. Callers fill the
 * Parameters from GetParameters and pass them to the CompiledQuery that Compile returns. Execute
 * then picks one of three SQL texts by the repository's database family, binds the values with
 * that dialect's prefix and reads back the generated key. Each dialect places the page at one past
 * the user's highest c_pos, or at 0 when the user has none.
 */
using System;
using System.Data;
using System.Data.Common;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
namespace RaltaDor.IceNet.Web.Portal.Query
{
    public class CreatePageQuery : IQuerySpecificationImpl
    {
        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        /// <summary>
        /// Ignores the repository and returns a fresh CompiledQuery, because the dialect is chosen
        /// inside Execute on each call.
        /// </summary>
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }

        public class Parameters: IQueryParameters
        {
            public string Name;
            public string Description;
            /// <summary>
            /// Oracle and SQL Server bind this as 16-character text, but Postgres parses it with
            /// int.Parse, so there a null or non-numeric value throws before any SQL runs.
            /// </summary>
            public string UserId;
        }

        public class Result: IQueryResult
        {
            /// <summary>
            /// Holds the generated c_id as a decimal string.
            /// </summary>
            public string PageId;
        }

        public class CompiledQuery: ICompiledQueryImpl
        {
            public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Result vResult = new Result();

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle) {
                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = ORACLE;
                    pCommandFactory.AddInputParameter(vCom, ":name", ParameterType.String, 256, ((Parameters)pParameters).Name);
                    pCommandFactory.AddInputParameter(vCom, ":descr", ParameterType.String, 256, ((Parameters)pParameters).Description);
                    pCommandFactory.AddInputParameter(vCom, ":userid", ParameterType.Char, 16, ((Parameters)pParameters).UserId);
                    // The PL/SQL block fills this output slot from sq_ptl_page.NEXTVAL, so Oracle
                    // knows the key before the insert.
                    pCommandFactory.AddOutputParameter(vCom, ":id", ParameterType.Int, 4);
                    vCom.ExecuteNonQuery();

                    // The output value is unboxed as int and formatted as text, so the provider
                    // must hand it back as a 32-bit integer.
                    vResult.PageId = ((int)vCom.Parameters[":id"].Value).ToString();

                    vCom.Dispose();
                } else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer) {
                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = MSSQL;
                    pCommandFactory.AddInputParameter(vCom, "@name", ParameterType.String, 256, ((Parameters)pParameters).Name);
                    pCommandFactory.AddInputParameter(vCom, "@descr", ParameterType.String, 256, ((Parameters)pParameters).Description);
                    pCommandFactory.AddInputParameter(vCom, "@userid", ParameterType.Char, 16, ((Parameters)pParameters).UserId);
                    pCommandFactory.AddOutputParameter(vCom, "@id", ParameterType.Int, 4);
                    vCom.ExecuteNonQuery();

                    vResult.PageId = ((int)vCom.Parameters["@id"].Value).ToString();

                    vCom.Dispose();
                } else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres) {
                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = POSTGRESQL;
                    pCommandFactory.AddInputParameter(vCom, "@name", ParameterType.String, 256, ((Parameters)pParameters).Name);
                    pCommandFactory.AddInputParameter(vCom, "@descr", ParameterType.String, 256, ((Parameters)pParameters).Description);
                    pCommandFactory.AddInputParameter(vCom, "@userid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).UserId));

                    // Postgres declares no output parameter; RETURNING c_id makes the insert yield
                    // one row, and ExecuteScalar reads its first column.
                    object vLastId = vCom.ExecuteScalar();
                    vResult.PageId = ((int)vLastId).ToString() ;

                    vCom.Dispose();
                } else {
                    // Families other than these three end the call here before any SQL is sent.
                    throw new ApplicationException("Database implementation not supported by query " );
                }

                return vResult;
            }

            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }
			/// <summary>
			/// The block takes the user's highest c_pos and adds 1, so pages at 0, 1 and 2 give 3,
			/// while a NULL maximum gives 0. Replace strips carriage returns so the text has plain
			/// newlines whatever the file's line endings.
			/// </summary>
			internal static string ORACLE = (@"DECLARE

    l_pos INT;

BEGIN

    BEGIN
        SELECT MAX(pp.c_pos)
        INTO   l_pos
        FROM   t_ptl_page pp
        WHERE  pp.c_userid = :userid;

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

    SELECT sq_ptl_page.NEXTVAL
    INTO   :id
    FROM   dual;

    INSERT	INTO t_ptl_page	(c_id, c_name, c_descr, c_userid, c_pos)
    VALUES                 ( :id,  :name,  :descr,  :userid, l_pos);

END;
").Replace("\r","");				
			internal static string MSSQL = (@"DECLARE @pos INT

SELECT	@pos = MAX(pp.c_pos)
FROM	t_ptl_page pp
WHERE	pp.c_userid = @userid

IF @pos IS NULL BEGIN
    SET @pos = 0
END ELSE BEGIN
    SET @pos = @pos + 1
END

INSERT	INTO t_ptl_page	(c_name, c_descr, c_userid, c_pos)
VALUES                 ( @name,  @descr,  @userid,  @pos)

SET @id = SCOPE_IDENTITY()
").Replace("\r","");				
			/// <summary>
			/// An aggregate SELECT without GROUP BY returns one row even for a user with no pages,
			/// so COALESCE turns the NULL maximum into 0 and one page is inserted.
			/// </summary>
			internal static string POSTGRESQL = (@"INSERT	INTO t_ptl_page	(c_name, c_descr, c_userid, c_pos)
SELECT                   @name,  @descr,  @userid, COALESCE(MAX(pg.c_pos) + 1, 0)
FROM t_ptl_page pg WHERE pg.c_userid = @userid
RETURNING c_id;
").Replace("\r","");				

        }
    }
}
