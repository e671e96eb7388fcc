/*
 * Deletes one portal page by its numeric id. Compile returns a CompiledQuery whose Execute builds
 * the same DELETE for each supported database family, differing only in the parameter prefix. It
 * then binds the id and returns an empty Result. Matching no row is not an error, since the
 * affected-row count from ExecuteNonQuery is ignored.
 */
using System;
using System.Data;
using System.Data.Common;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
namespace RaltaDor.IceNet.Web.Portal.Query
{
    public class DeletePageQuery : IQuerySpecificationImpl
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
            /// Holds the page key as text. Execute parses it with int.Parse, so a null or
            /// non-numeric value throws before the command is created.
            /// </summary>
            public string PageId;
        }

        /// <summary>
        /// Carries no data; it lets Execute return an IQueryResult.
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
                    // string.Format puts the prefix into {0}, so "{0}id" becomes ":id" here and
                    // "@id" in the other branches, matching the name given to AddInputParameter.
                    string vSql = string.Format(@"DELETE
FROM   t_ptl_page
WHERE  c_id = {0}id
", ":");

                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = vSql;
                    pCommandFactory.AddInputParameter(vCom, ":id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                    vCom.ExecuteNonQuery();

                    vCom.Dispose();

                    // Each branch returns on its own, so control leaves the if chain only through
                    // a return or the throw.
                    return vResult;
                } else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer) {
                    string vSql = string.Format(@"DELETE
FROM   t_ptl_page
WHERE  c_id = {0}id
", "@");

                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = vSql;
                    pCommandFactory.AddInputParameter(vCom, "@id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                    vCom.ExecuteNonQuery();

                    vCom.Dispose();

                    return vResult;
                } else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres) {
                    string vSql = string.Format(@"DELETE
FROM   t_ptl_page
WHERE  c_id = {0}id
", "@");

                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = vSql;
                    pCommandFactory.AddInputParameter(vCom, "@id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
                    vCom.ExecuteNonQuery();

                    vCom.Dispose();

                    return vResult;
                } else {
                    // Families other than Oracle, SQL Server and Postgres are rejected without
                    // running any SQL.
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
