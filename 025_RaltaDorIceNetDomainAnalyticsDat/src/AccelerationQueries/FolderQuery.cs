/*
 * Fetches one page of folders with the names of the parties that created and changed them, paging
 * by key on folder id. FolderQuerySpecification.Compile returns a FolderCompiledQuery. Its Execute
 * puts the page size into the SQL text, binds the last seen folder id and copies each reader row
 * into the DbTable of a FolderQueryResult. Callers pass the id of the last folder they received to
 * get the next page.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods;
using System;
using System.Data;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.AccelerationQueries
{
    internal class FolderCompiledQuery : ICompiledQueryImpl
    {
        public FolderCompiledQuery()
        {

        }

        public IQueryParameters GetParameters()
        {
            var parameters = new FolderQueryParameters();
            return parameters;
        }

        public IQueryResult Execute(IDatabaseRepository repository, IDbConnection openConnection, ICommandFactory commandFactory, IQueryParameters parameters)
        {
            // Only ids strictly greater than the last one are returned, sorted ascending. Feeding
            // back the final row's id therefore walks all folders without repeats. {0} receives
            // the page size.
            string query = @"
                SELECT  f.c_id          AS f_id,
                        f.c_name        AS f_name,
                        f.c_descr       AS f_descr,
                        f.c_parentid    AS f_parentid,
                        pc.c_name       AS f_crtdby,
                        f.c_crtd_on     AS f_crtdon,
                        pm.c_name       AS f_mdfdby,
                        f.c_mdfd_on     AS f_mdfdon
                FROM t_folder f
                LEFT OUTER JOIN t_partyinfo pc ON f.c_crtd_by = pc.c_id
                LEFT OUTER JOIN t_partyinfo pm ON f.c_mdfd_by = pm.c_id
                WHERE f.c_id > @lastfolderid
                ORDER BY f_id ASC
                OFFSET 0 ROWS FETCH NEXT {0} ROWS ONLY";

            // Swaps the at sign of the single bind name for the colon Oracle uses.
            if(repository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                query = query.Replace("@", ":");
            
            FolderQueryParameters myParameters = parameters as FolderQueryParameters;
            query = string.Format(query, myParameters.MaxResults);

            // Narrowed to int to match the four-byte Int parameter bound below.
            int lastfolderid = (int) myParameters.MinFolderId;

            FolderQueryResult result = new FolderQueryResult();
            using (IDbCommand cmd = commandFactory.CreateCommand(openConnection))
            {
                cmd.CommandText = query;
                commandFactory.AddInputParameter(cmd, "lastfolderid", ParameterType.Int, 4, lastfolderid);

                using (IDataReader r = cmd.ExecuteReader())
                {
                    var table = new DbTable(new DbTableColumn[10]);

                    while (r.Read())
                    {
                        // Ids are widened to long. Only the description is checked for null, and
                        // null there becomes an empty string.
                        table.Rows.Add(new DbTableRow(
                          new object[]{
                                (long)r.GetInt32(0),
                                r.GetString(1),
                                r.IsDBNull(2) ? "" : r.GetString(2),
                                (long)r.GetInt32(3),
                                r.GetString(4),
                                r.GetDateTime(5),
                                r.GetString(6),
                                r.GetDateTime(7),
                    }));
                    }

                    result.Table = table;
                }
            }

            return result;
        }
    }

    public class FolderQueryParameters : IQueryParameters
    {
        /// <summary>
        /// Id of the last folder already read. The default of zero starts with the first positive
        /// id.
        /// </summary>
        public long MinFolderId { get; set; }
        public Int32 MaxResults { get; set; }
    }

    public class FolderQueryResult : IQueryResult
    {
        public DbTable Table { get; set; }
    }

    public class FolderQuerySpecification : IQuerySpecificationImpl
    {
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new FolderCompiledQuery();
        }

        public IQueryParameters GetParameters()
        {
            return new FolderQueryParameters();
        }
    }
}
