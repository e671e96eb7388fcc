/*
 * Fetches one page of file version records joined with their content, vault and the names of the
 * parties that created and changed them. Paging is by key on the pair of object id and version.
 * FileQuerySpecification.Compile returns a FileCompiledQuery, whose Execute formats the page size
 * into the SQL, binds the last seen object id and version, and copies each reader row into the
 * DbTable held by FileQueryResult. A caller resumes by passing the object id and version of the
 * last row it received, since rows come sorted by both and only keys strictly after that pair pass
 * the filter.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods;
using System;
using System.Data;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.AccelerationQueries
{
    internal class FileCompiledQuery : ICompiledQueryImpl
    {
        public FileCompiledQuery()
        {

        }

        public IQueryParameters GetParameters()
        {
            var parameters = new FileQueryParameters();
            return parameters;
        }

        public IQueryResult Execute(IDatabaseRepository repository, IDbConnection openConnection, ICommandFactory commandFactory, IQueryParameters parameters)
        {
            // The WHERE clause compares the key pair in order. With last object id 7 and version
            // 3, it returns object 7 from version 4 on, then every version of objects 8 and up.
            // string.Format fills {0} with the page size.
            string query = @"
                SELECT  f.c_objid       AS f_objid,
                        f.c_version     AS f_version,
                        f.c_descr       AS f_descr,
                        f.c_filename    AS f_filename,
                        fpc.c_name      AS f_crtdby,
                        f.c_crtd_on     AS f_crtdon,
                        fpm.c_name      AS f_mdfdby,
                        f.c_mdfd_on     AS f_mdfdon,
                        c.c_id          AS f_content_id,
                        c.c_uuid        AS f_content_uuid,
                        c.c_vaultid     AS f_vaultid,
                        v.c_name        AS f_vaultname,
                        c.c_size        AS f_content_size,
                        c.c_hash        AS f_content_hash,
                        cpc.c_name      AS f_content_crtdby,
                        c.c_crtd_on     AS f_content_crtdon,
                        cpm.c_name      AS f_content_mdfdby,
                        c.c_mdfd_on     AS f_content_mdfdon
                FROM t_file f
                LEFT OUTER JOIN t_partyinfo   fpc ON f.c_crtd_by = fpc.c_id
                LEFT OUTER JOIN t_partyinfo   fpm ON f.c_mdfd_by = fpm.c_id
                LEFT OUTER JOIN t_filecontent c   ON f.c_contentid = c.c_id
                LEFT OUTER JOIN t_partyinfo   cpc ON c.c_crtd_by = cpc.c_id
                LEFT OUTER JOIN t_partyinfo   cpm ON c.c_mdfd_by = cpm.c_id
                LEFT OUTER JOIN t_vault       v   ON c.c_vaultid = v.c_id
                WHERE f.c_objid > @lastobjectid OR (f.c_objid = @lastobjectid AND f.c_version > @lastversion)
                ORDER BY f.c_objid, f.c_version ASC
                OFFSET 0 ROWS FETCH NEXT {0} ROWS ONLY";

            // Oracle expects a colon before bind names, so every at sign in the text is swapped.
            // The text has at signs only on the two bind names.
            if(repository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                query = query.Replace("@", ":");

            FileQueryParameters myParameters = parameters as FileQueryParameters;
            // MaxResults becomes a literal in the SQL text rather than a bound parameter.
            query = string.Format(query, myParameters.MaxResults);

            // The long MinObjectId is narrowed to int to match the four-byte Int parameter bound
            // below.
            int lastObjectId = (int) myParameters.MinObjectId;
            long lastVersion = myParameters.MinVersion;

            FileQueryResult result = new FileQueryResult();
            using (IDbCommand cmd = commandFactory.CreateCommand(openConnection))
            {
                cmd.CommandText = query;
                commandFactory.AddInputParameter(cmd, "lastobjectid", ParameterType.Int, 4, lastObjectId);
                commandFactory.AddInputParameter(cmd, "lastversion", ParameterType.Double, 8, lastVersion);

                using (IDataReader r = cmd.ExecuteReader())
                {
                    var table = new DbTable(new DbTableColumn[10]);

                    while (r.Read())
                    {
                        // Items follow the SELECT order, and the integer ids are widened to long.
                        // Only the description and content hash are checked for null, and null
                        // there becomes an empty string.
                        table.Rows.Add(new DbTableRow(
                          new object[]{
                                (long)r.GetInt32(0),
                                r.GetInt64(1),
                                r.IsDBNull(2) ? "" : r.GetString(2),
                                r.GetString(3),
                                r.GetString(4),
                                r.GetDateTime(5),
                                r.GetString(6),
                                r.GetDateTime(7),
                                (long)r.GetInt32(8),
                                r.GetString(9),
                                (long)r.GetInt32(10),
                                r.GetString(11),
                                r.GetInt64(12),
                                r.IsDBNull(13) ? "" : r.GetString(13),
                                r.GetString(14),
                                r.GetDateTime(15),
                                r.GetString(16),
                                r.GetDateTime(17)
                    }));
                    }

                    result.Table = table;
                }
            }

            return result;
        }
    }

    public class FileQueryParameters : IQueryParameters
    {
        /// <summary>
        /// Together with MinVersion, this is the key of the last row already read. Defaults of zero
        /// start at the lowest positive keys.
        /// </summary>
        public long MinObjectId { get; set; }
        public long MinVersion { get; set; }
        public Int32 MaxResults { get; set; }
    }

    public class FileQueryResult : IQueryResult
    {
        public DbTable Table { get; set; }
    }

    public class FileQuerySpecification : IQuerySpecificationImpl
    {
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new FileCompiledQuery();
        }

        public IQueryParameters GetParameters()
        {
            return new FileQueryParameters();
        }
    }
}
