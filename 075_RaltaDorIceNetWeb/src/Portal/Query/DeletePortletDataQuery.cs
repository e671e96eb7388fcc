/*
 * Removes the stored data rows that tie one user to one portlet. Execute picks the dialect from
 * the repository's database family and fills the parameter prefix into a two-condition DELETE with
 * string.Format. It then binds the user and portlet ids and runs the statement; the empty Result
 * only signals completion. Rows are removed only where both c_userid and c_portletid match, and
 * zero matching rows is not an error.
 */
using System;
using System.Data;
using System.Data.Common;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
namespace RaltaDor.IceNet.Web.Portal.Query
{
    public class DeletePortletDataQuery : IQuerySpecificationImpl
    {
        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }

        public class Parameters: IQueryParameters
        {
            /// <summary>
            /// Kept as text because Oracle and SQL Server bind it as a 16-character Char value,
            /// while Postgres parses it to int.
            /// </summary>
            public string UserId;
            /// <summary>
            /// Parsed with int.Parse in every dialect, so a null or non-numeric id throws before
            /// the command runs.
            /// </summary>
            public string PortletId;
        }

        public class Result: IQueryResult
        {
        }

        public class CompiledQuery: ICompiledQueryImpl
        {
            public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Result vResult = new Result();

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle) {
                    // With the ":" argument the text reads c_userid = :userid AND c_portletid =
                    // :portletid, names that match the bound parameters exactly.
                    string vSql = string.Format(@"DELETE
FROM   t_ptl_portletdata
WHERE  c_userid  = {0}userid
AND    c_portletid = {0}portletid
", ":");

                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = vSql;
                    pCommandFactory.AddInputParameter(vCom, ":userid", ParameterType.Char, 16, ((Parameters)pParameters).UserId);
                    pCommandFactory.AddInputParameter(vCom, ":portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    vCom.ExecuteNonQuery();

                    vCom.Dispose();

                    // The count from ExecuteNonQuery is discarded, so deleting nothing and
                    // deleting several rows look the same to the caller.
                    return vResult;
                } else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer) {
                    string vSql = string.Format(@"DELETE
FROM   t_ptl_portletdata
WHERE  c_userid  = {0}userid
AND    c_portletid = {0}portletid
", "@");

                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = vSql;
                    pCommandFactory.AddInputParameter(vCom, "@userid", ParameterType.Char, 16, ((Parameters)pParameters).UserId);
                    pCommandFactory.AddInputParameter(vCom, "@portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    vCom.ExecuteNonQuery();

                    vCom.Dispose();

                    return vResult;
                } else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres) {
                    string vSql = string.Format(@"DELETE
FROM   t_ptl_portletdata
WHERE  c_userid  = {0}userid
AND    c_portletid = {0}portletid
", "@");

                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = vSql;
                    // Only the Postgres branch converts the user id, so "17" is bound as the
                    // integer 17, and non-digit text throws here.
                    pCommandFactory.AddInputParameter(vCom, "@userid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).UserId));
                    pCommandFactory.AddInputParameter(vCom, "@portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    vCom.ExecuteNonQuery();

                    vCom.Dispose();

                    return vResult;
                } else {
                    // Reached only for a database family without a branch above.
                    throw new ApplicationException("Database implementation not supported by query " );
                }
            }

            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }
		}
    }
}
