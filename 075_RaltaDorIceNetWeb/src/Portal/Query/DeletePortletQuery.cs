/*
 * Deletes a portlet definition row from t_ptl_portlet by key. Execute chooses the branch by the
 * repository's database family. Each branch runs the same DELETE, with only the ':' or '@' prefix
 * substituted through string.Format, and returns an empty Result. The key arrives as a string and
 * is parsed to int before binding.
 */
using System;
using System.Data;
using System.Data.Common;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
namespace RaltaDor.IceNet.Web.Portal.Query
{
    public class DeletePortletQuery : IQuerySpecificationImpl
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
            /// Must parse as a 32-bit integer; int.Parse throws on null, empty or non-numeric text
            /// before any command exists.
            /// </summary>
            public string PortletId;
        }

        /// <summary>
        /// Empty marker result; the number of deleted rows is not reported.
        /// </summary>
        public class Result: IQueryResult
        {
        }

        public class CompiledQuery: ICompiledQueryImpl
        {
            public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Result vResult = new Result();

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle) {
                    // {0}id turns into :id, the same name passed to AddInputParameter below.
                    string vSql = string.Format(@"DELETE
FROM   t_ptl_portlet
WHERE  c_id = {0}id
", ":");

                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = vSql;
                    pCommandFactory.AddInputParameter(vCom, ":id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    // When no row has that id, nothing is deleted and no error is raised, because
                    // the returned count is ignored.
                    vCom.ExecuteNonQuery();

                    vCom.Dispose();

                    return vResult;
                } else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer) {
                    string vSql = string.Format(@"DELETE
FROM   t_ptl_portlet
WHERE  c_id = {0}id
", "@");

                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = vSql;
                    pCommandFactory.AddInputParameter(vCom, "@id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    vCom.ExecuteNonQuery();

                    vCom.Dispose();

                    return vResult;
                } else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres) {
                    // Postgres uses the same '@' prefix as SQL Server here, so these two branches
                    // send identical text.
                    string vSql = string.Format(@"DELETE
FROM   t_ptl_portlet
WHERE  c_id = {0}id
", "@");

                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = vSql;
                    pCommandFactory.AddInputParameter(vCom, "@id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    vCom.ExecuteNonQuery();

                    vCom.Dispose();

                    return vResult;
                } else {
                    // Other database families raise an exception instead of running the delete.
                    throw new ApplicationException("Database implementation not supported by query " );
                }
            }

            /// <summary>
            /// Gives callers an empty Parameters to fill, the same as the outer class's
            /// GetParameters.
            /// </summary>
            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }
		}
    }
}
