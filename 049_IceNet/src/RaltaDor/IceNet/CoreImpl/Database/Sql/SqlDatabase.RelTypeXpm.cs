/*
 * Keeps, for one relation type, a dedicated table t_xr_<type id> with one c_a_<attr id> column per
 * standard attribute definition and, if any bulk attribute exists, one c_bulk column.
 * RelTypeSwitchExtended_Xpm moves a type's relations either into that table, copying rows and
 * values from t_relinst and the attribute tables and then deleting the originals, or back out of
 * it row by row before dropping it. The other methods change the table: drop it, delete rows by
 * object type on one side, add or drop attribute and bulk columns, and add or drop per-attribute
 * indexes. Every method follows the same order: argument checks, connection from hfklkf, SQL built
 * as text and passed to hfklla, command from hfklkj, hfklkg on the connection, hfklkd on the
 * command, execution, and hfklkh on the connection in finally. Exceptions other than the two
 * rethrown types go to ykmltq.hdvkuf with a code and a predicate on the SqlException message, then
 * to ykmltq.hdvkug.
 */
using Microsoft.Data.SqlClient;
using System;
using System.Text;
using System.Linq;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;

// ReSharper disable once CheckNamespace
namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

public partial class SqlDatabase : IDatabase, ICommandFactory
{
    /// <exclude />
    public void RelTypeSwitchExtended_Xpm(string relTypeId, bool isExtended)
    {
        hfklko();

        #region Checks

        spkmkl.fnmppg("relTypeId", relTypeId, true);

        hfklkp();

        // relTypeId is later inserted as text into table names and WHERE literals rather than
        // passed as a parameter, so the generated script depends on the values these checks
        // accept.
        ykmltq.hdvkty(relTypeId, spkmkl.fnmpqg);

        #endregion

        // The connection is obtained before the try block so that the finally block can pass it to
        // hfklkh even when building or running the SQL throws.
        Microsoft.Data.SqlClient.SqlConnection cnl = hfklkf();

        try
        {
            // Only Standard definitions get their own column; any number of Bulk definitions share
            // the single c_bulk column. Example: definitions 5 and 7 Standard and 9 Bulk give
            // columns c_a_5, c_a_7 and c_bulk.
            RelTypeGetAttrDefs(relTypeId, out RelAttrDefRecord[] aRelAttrDefs);
            RelAttrDefRecord[] aAttrDefScalar = aRelAttrDefs.Where(ad => ad.StorageType == AttrStorageType.Standard).ToArray();
            bool bHasBulkAttr = aRelAttrDefs.Any(ad => ad.StorageType == AttrStorageType.Bulk);

            StringBuilder sbSql = new StringBuilder();
            // Each branch builds one multi-statement script that runs as a single command: true
            // creates, fills and clears the shared tables; false copies back and drops the table.
            if (isExtended)
            {
                // Create extended table

                sbSql.Append(
                    $"{"CREATE TABLE dbo.t_xr_"}{relTypeId}" + "\n" +
                    "(\n" +
                    "    c_localid   INT IDENTITY(0,1) NOT NULL,\n" +
                    "    c_descr     NVARCHAR(256)     NOT NULL,\n" +
                    "    c_objfromid INT               NOT NULL,\n" +
                    "    c_objtoid   INT               NOT NULL,\n" +
                    "    c_posfrom   INT               NOT NULL,\n" +
                    "    c_posto     INT               NOT NULL,\n" +
                    "    c_crtd_by   INT               NOT NULL,\n" +
                    "    c_crtd_on   DATETIME          NOT NULL,\n" +
                    "    c_mdfd_by   INT               NOT NULL,\n" +
                    "    c_mdfd_on   DATETIME          NOT NULL" +
                    (bHasBulkAttr || aAttrDefScalar.Length > 0 ? "," : "") + "\n");

                // A column line ends with a comma unless it is the last in the list. With scalars
                // 5 and 7 and no bulk, the output is "c_mdfd_on,", "c_a_5 <type>," and "c_a_7
                // <type>". The same rule is repeated for the INSERT and SELECT lists below.
                for (int i = 0; i < aAttrDefScalar.Length; ++i)
                {
                    // hfkllb turns the value type into the column type text;
                    // RelTypeCreateAttrDef_Xpm uses it too, so columns added later match those
                    // created here.
                    string sType = hfkllb(aAttrDefScalar[i].AttrType.ValueType);
                    sbSql.Append($"    c_a_{aAttrDefScalar[i].Id} {sType}{(bHasBulkAttr || i < aAttrDefScalar.Length - 1 ? "," : "")}" + "\n");
                }

                if (bHasBulkAttr)
                {
                    sbSql.Append("    c_bulk      VARBINARY(MAX)\n");
                }

                // c_localid is an identity key starting at 0 and unrelated to the c_id the
                // relation had in t_relinst. Both ends reference t_objinst, both audit columns
                // reference t_partyinfo, and the two indexes cover lookups starting from either
                // end.
                sbSql.Append(
                    ")" + "\n" +
                    "\n" +
                    $"ALTER TABLE t_xr_{relTypeId} ADD CONSTRAINT PK_t_xr_{relTypeId} PRIMARY KEY CLUSTERED (c_localid)" + "\n" +
                    "\n" +
                    $"ALTER TABLE t_xr_{relTypeId} ADD CONSTRAINT FK_t_xr_{relTypeId}_crtd_by FOREIGN KEY (c_crtd_by) REFERENCES t_partyinfo (c_id)" + "\n" +
                    "\n" +
                    $"ALTER TABLE t_xr_{relTypeId} ADD CONSTRAINT FK_t_xr_{relTypeId}_mdfd_by FOREIGN KEY (c_mdfd_by) REFERENCES t_partyinfo (c_id)" + "\n" +
                    "\n" +
                    $"ALTER TABLE t_xr_{relTypeId} ADD CONSTRAINT FK_t_xr_{relTypeId}_objfrom FOREIGN KEY (c_objfromid) REFERENCES t_objinst (c_id)" + "\n" +
                    "\n" +
                    $"ALTER TABLE t_xr_{relTypeId} ADD CONSTRAINT FK_t_xr_{relTypeId}_objto   FOREIGN KEY (c_objtoid)   REFERENCES t_objinst (c_id)" + "\n" +
                    "\n" +
                    $"CREATE INDEX IX_t_xr_{relTypeId}_objfromid ON t_xr_{relTypeId} (c_objfromid, c_objtoid)\n" +
                    "\n" +
                    $"CREATE INDEX IX_t_xr_{relTypeId}_objtoid   ON t_xr_{relTypeId} (c_objtoid, c_objfromid)\n" +
                    "\n");

                sbSql.Append(
                    $"GRANT SELECT, INSERT, UPDATE, DELETE ON t_xr_{relTypeId} TO spdm_user" + "\n" +
                    "\n" +

                    $"INSERT INTO t_xr_{relTypeId}" + "\n" +
                    "(\n" +
                    "    c_descr,\n" +
                    "    c_objfromid,\n" +
                    "    c_objtoid,\n" +
                    "    c_posfrom,\n" +
                    "    c_posto,\n" +
                    "    c_crtd_by,\n" +
                    "    c_crtd_on,\n" +
                    "    c_mdfd_by,\n" +
                    "    c_mdfd_on" +
                    (bHasBulkAttr || aAttrDefScalar.Length > 0 ? "," : "") + "\n");

                for (int i = 0; i < aAttrDefScalar.Length; ++i)
                {
                    sbSql.Append($"    c_a_{aAttrDefScalar[i].Id}{(bHasBulkAttr || i < aAttrDefScalar.Length - 1 ? "," : "")}" + "\n");
                }

                if (bHasBulkAttr)
                {
                    sbSql.Append("    c_bulk\n");
                }

                sbSql.Append(
                    ")" + "\n" +
                    "SELECT\n" +
                    "    ri.c_descr,\n" +
                    "    ri.c_objfromid,\n" +
                    "    ri.c_objtoid,\n" +
                    "    ri.c_posfrom,\n" +
                    "    ri.c_posto,\n" +
                    "    ri.c_crtd_by,\n" +
                    "    ri.c_crtd_on,\n" +
                    "    ri.c_mdfd_by,\n" +
                    "    ri.c_mdfd_on" +
                    (bHasBulkAttr || aAttrDefScalar.Length > 0 ? "," : "") + "\n");

                for (int i = 0; i < aAttrDefScalar.Length; ++i)
                {
                    sbSql.Append($"    ai_{aAttrDefScalar[i].Id}.c_value{(bHasBulkAttr || i < aAttrDefScalar.Length - 1 ? "," : "")}" + "\n");
                }

                if (bHasBulkAttr)
                {
                    sbSql.Append("    bk.c_content\n");
                }

                sbSql.Append("FROM t_relinst ri\n");
                            
                // Each scalar attribute joins its value table under the alias ai_<id>. hfklld
                // picks that table from the value type. The join is outer, so a relation without a
                // value gets NULL in that column instead of being dropped.
                foreach (RelAttrDefRecord attrDef in aAttrDefScalar)
                {
                    sbSql.Append($"LEFT OUTER JOIN {hfklld(attrDef.AttrType.ValueType)} ai_{attrDef.Id} ON ri.c_id = ai_{attrDef.Id}.c_relid AND ai_{attrDef.Id}.c_attrdefid = {attrDef.Id}" + "\n");

                }

                if (bHasBulkAttr)
                {
                    // The bulk join uses only c_relid, with no attribute id, because all bulk
                    // definitions of a relation share one content row.
                    sbSql.Append("LEFT OUTER JOIN t_attrinst_r_bulk bk ON ri.c_id = bk.c_relid\n");
                }

                // Only relations of this type are copied. Attribute values come only from the
                // joins above.
                sbSql.Append($"WHERE ri.c_reltypeid = {relTypeId}" + "\n");

                // Delete data in normal tables

                sbSql.Append(
                    "\n" +
                    "DELETE ai\n" +
                    "FROM t_attrinst_r ai\n" +
                    "INNER JOIN t_attrdef_r ad ON ad.c_id = ai.c_attrdefid\n" +
                    $"WHERE ad.c_reltypeid = {relTypeId}" + "\n" +
                    "\n" +
                    "DELETE ai\n" +
                    "FROM t_attrinst_r_int ai\n" +
                    "INNER JOIN t_attrdef_r ad ON ad.c_id = ai.c_attrdefid\n" +
                    $"WHERE ad.c_reltypeid = {relTypeId}" + "\n" +
                    "\n" +
                    "DELETE ai\n" +
                    "FROM t_attrinst_r_real ai\n" +
                    "INNER JOIN t_attrdef_r ad ON ad.c_id = ai.c_attrdefid\n" +
                    $"WHERE ad.c_reltypeid = {relTypeId}" + "\n" +
                    "\n" +
                    "DELETE ai\n" +
                    "FROM t_attrinst_r_date ai\n" +
                    "INNER JOIN t_attrdef_r ad ON ad.c_id = ai.c_attrdefid\n" +
                    $"WHERE ad.c_reltypeid = {relTypeId}" + "\n");

                // The bulk rows are found through t_relinst, so this delete has to run before the
                // t_relinst delete below, while the relation rows still exist.
                sbSql.Append(
                    "\n" +
                    "DELETE ai\n" +
                    "FROM t_attrinst_r_bulk ai\n" +
                    "INNER JOIN t_relinst ri ON ri.c_id = ai.c_relid\n" +
                    $"WHERE ri.c_reltypeid = {relTypeId}" + "\n");

                // Relations are deleted last, after every attribute table that refers to them by
                // c_relid has been cleared. The four deletes before it reach their rows through
                // t_attrdef_r by the type id.
                sbSql.Append(
                    "\n" +
                    "DELETE\n" +
                    "FROM t_relinst\n" +
                    $"WHERE c_reltypeid = {relTypeId}");
            }
            else
            {
                // Fill normal table

                sbSql.Append(
                    "DECLARE @localid INT\n" +
                    "DECLARE @id INT\n" +
                    "DECLARE csr_rel CURSOR LOCAL FAST_FORWARD FOR\n" +
                    $"    SELECT c_localid" + "\n" +
                    $"    FROM t_xr_{relTypeId}" + "\n" +
                    "OPEN csr_rel" + "\n" +
                    "FETCH NEXT FROM csr_rel INTO @localid" + "\n" +
                    "WHILE @@FETCH_STATUS = 0 BEGIN" + "\n" +
                    "\n" +                    
                    "    INSERT INTO t_relinst " + "\n" +
                    "    (\n" +
                    "        c_descr, " + "\n" +
                    "        c_reltypeid, " + "\n" +
                    "        c_objfromid, " + "\n" +
                    "        c_objtoid, " + "\n" +
                    "        c_posfrom, " + "\n" +
                    "        c_posto, " + "\n" +
                    "        c_crtd_by, " + "\n" +
                    "        c_crtd_on, " + "\n" +
                    "        c_mdfd_by, " + "\n" +
                    "        c_mdfd_on" + "\n" +
                    "    )" + "\n" +
                    "    SELECT " + "\n" +
                    "        c_descr, " + "\n" +
                    $"        {relTypeId}," + "\n" +
                    "        c_objfromid, " + "\n" +
                    "        c_objtoid, " + "\n" +
                    "        c_posfrom, " + "\n" +
                    "        c_posto, " + "\n" +
                    "        c_crtd_by, " + "\n" +
                    "        c_crtd_on, " + "\n" +
                    "        c_mdfd_by, " + "\n" +
                    "        c_mdfd_on" + "\n" +
                    $"    FROM t_xr_{relTypeId}" + "\n" +
                    "    WHERE c_localid = @localid" + "\n" +
                    "\n" +
                    "    SET @id = SCOPE_IDENTITY()" + "\n" +
                    "\n");

                // Inside the cursor loop above, each t_xr_ row is inserted into t_relinst on its
                // own, so SCOPE_IDENTITY puts the new c_id in @id. Each scalar column with a
                // non-NULL value then becomes one row (@id, attribute id, value) in the value
                // table hfklld selects. NULL columns add no row.
                foreach (RelAttrDefRecord attrDef in aAttrDefScalar)
                {
                    sbSql.Append(
                    $"    INSERT INTO {hfklld(attrDef.AttrType.ValueType)} (c_relid, c_attrdefid, c_value) SELECT @id, {attrDef.Id}, c_a_{attrDef.Id} FROM t_xr_{relTypeId} WHERE c_localid = @localid AND NOT c_a_{attrDef.Id} IS NULL" + "\n" +
                    "\n");
                }

                // c_bulk moves the same way, at most one t_attrinst_r_bulk row per relation, and
                // only when the column is not NULL.
                if (bHasBulkAttr)
                {
                    sbSql.Append(
                    $"    INSERT INTO t_attrinst_r_bulk (c_relid, c_content) SELECT @id, c_bulk FROM t_xr_{relTypeId} WHERE c_localid = @localid AND NOT c_bulk IS NULL" + "\n" +
                    "\n");
                }
                                
                // The FETCH must stay inside the loop before END; otherwise @@FETCH_STATUS never
                // changes and the loop repeats the same row. The table is dropped only after the
                // cursor is closed and deallocated.
                sbSql.Append(
                    "    FETCH NEXT FROM csr_rel INTO @localid" + "\n" +
                    "END" + "\n" +
                    "CLOSE csr_rel" + "\n" +
                    "DEALLOCATE csr_rel" + "\n" +
                    "\n");

                // Drop table

                sbSql.Append(
                    $"DROP TABLE t_xr_{relTypeId}" + "\n"
                    );
            }

            // The whole script, create or restore, is kept as one string so that it goes through
            // hfklla and runs as a single batch.
            string? sSql = sbSql.ToString();

            hfklla(sSql);

            Microsoft.Data.SqlClient.SqlCommand cmd = hfklkj(cnl);
            cmd.CommandText = sSql;

            hfklkg(cnl);

            hfklkd(cmd);
                       
            // The row count that ExecuteNonQuery returns is ignored.
            cmd.ExecuteNonQuery();

        }
        catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            // These two exception types are rethrown unchanged and skip the code mapping below.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // The predicate holds only for a SqlException whose message contains the table name,
            // e.g. "t_xr_12" for relTypeId "12". Matching is by substring, so "t_xr_1" also
            // matches a message naming t_xr_12.
            ykmltq.hdvkuf(ex, "PDTX_SCM_RELTP_NEX", () => ex is SqlException && ex.Message.Contains($"t_xr_{relTypeId}"));
            ykmltq.hdvkug(ex);
        }
        finally
        {
            // Runs on every exit path, including the rethrows above.
            hfklkh(cnl);
        }
    }

    /// <exclude />
    public void RelTypeDelete_Xpm(string id)
    {
        // Drops the type's table without copying anything back, so any relations stored only there
        // are removed with it.
        hfklko();

        #region Checks

        spkmkl.fnmppg("id", id, true);

        hfklkp();

        ykmltq.hdvkty(id, spkmkl.fnmpqg);

        #endregion

        Microsoft.Data.SqlClient.SqlConnection cnl = hfklkf();

        try
        {
            // The id is used only as part of the table name.
            string? sSql = 
                $"DROP TABLE t_xr_{id}" + "\n";
                       
            hfklla(sSql);

            SqlCommand cmd = hfklkj(cnl);
            cmd.CommandText = sSql;

            hfklkg(cnl);

            hfklkd(cmd);
            
            cmd.ExecuteNonQuery();

        }
        catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ykmltq.hdvkuf(ex, "PDTX_SCM_RELTP_NEX", () => ex is SqlException && ex.Message.Contains($"t_xr_{id}"));
            ykmltq.hdvkug(ex);
        }
        finally
        {
            hfklkh(cnl);
        }
    }

    /// <exclude />
    public void RelTypeDeleteRolePrepare_Xpm(string relTypeId, Direction direction, string[] aObjTypesDelete)
    {
        // Deletes from the type's table every relation whose end on the given side is an object of
        // one of the listed object types.
        hfklko();

        #region Checks

        spkmkl.fnmppg("relTypeId", relTypeId, true);
        // An empty array passes through to a loop that runs no command.
        spkmkl.fnmppf("aObjTypesDelete", aObjTypesDelete!);

        hfklkp();

        ykmltq.hdvkty(relTypeId, spkmkl.fnmpqg);

        #endregion

        Microsoft.Data.SqlClient.SqlConnection cnl = hfklkf();

        try
        {
            // Prepare all objects being part of extended relations on the side to be deleted

            string sSql = "DELETE ri\n" +
                        $"FROM t_xr_{relTypeId} ri\n" +

                        $"INNER JOIN t_objinst oi ON ri.c_obj{(direction == Direction.From ? "from" : "to")}id = oi.c_id\n" +
                         "WHERE oi.c_objtypeid = @objtypeid\n";

            // One SQL text serves every object type. Direction.From picks c_objfromid; any other
            // value picks c_objtoid.
            hfklla(sSql);
            // Unlike the other methods, hfklkg runs once before the loop, and every command then
            // uses this connection.
            hfklkg(cnl);

            foreach (string sObjTypeDelete in aObjTypesDelete)
            {
                // Each object type is converted to an integer id and bound as @objtypeid, not
                // inserted as text. Example: ["A", "B"] runs two DELETE commands.
                int iObjTypeId = ykmltq.hdvkty(sObjTypeDelete, spkmkl.fnmpqa);

                SqlCommand cmd = hfklkj(cnl);
                cmd.CommandText = sSql;

                hfklkk(cmd, "@objtypeid", obxndf, iObjTypeId);
                hfklkd(cmd);            
                cmd.ExecuteNonQuery();
            }

        }
        catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ykmltq.hdvkuf(ex, "PDTX_SCM_RELTP_NEX", () => ex is SqlException && ex.Message.Contains($"t_xr_{relTypeId}"));
            ykmltq.hdvkug(ex);
        }
        finally
        {
            hfklkh(cnl);
        }
    }

    /// <exclude />
    public void RelTypeCreateAttrDef_Xpm(string relTypeId, string attrDefId, AttrValueType valueType)
    {
        hfklko();

        #region Checks

        spkmkl.fnmppg("relTypeId", relTypeId, true);
        spkmkl.fnmppg("attrDefId", attrDefId, true);

        hfklkp();

        ykmltq.hdvkty(relTypeId, spkmkl.fnmpqg);
        ykmltq.hdvkty(attrDefId, spkmkl.fnmpqe);

        #endregion

        Microsoft.Data.SqlClient.SqlConnection cnl = hfklkf();

        try
        {
            // The same mapping as in table creation, so a column added here matches the ones
            // CREATE TABLE produces.
            string sType = hfkllb(valueType);
 
            // The column is added as NULL, so existing rows get NULL, which the copy back into the
            // shared tables skips.
            string sSql =
            $"ALTER TABLE t_xr_{relTypeId} ADD c_a_{attrDefId} {sType} NULL" + "\n" +
            "\n";

            hfklla(sSql);

            SqlCommand cmd = hfklkj(cnl);
            cmd.CommandText = sSql;

            hfklkg(cnl);

            hfklkd(cmd);
                     
            cmd.ExecuteNonQuery();
        }
        catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ykmltq.hdvkuf(ex, "PDTX_SCM_RELTP_NEX", () => ex is SqlException && ex.Message.Contains($"t_xr_{relTypeId}"));
            // A second code is checked for messages naming the attribute column, e.g. "c_a_7" for
            // attrDefId "7".
            ykmltq.hdvkuf(ex, "PDTX_SCM_ATRDF_NEX", () => ex is SqlException && ex.Message.Contains($"c_a_{attrDefId}"));
            ykmltq.hdvkug(ex);
        }
        finally
        {
            hfklkh(cnl);
        }
    }

    /// <exclude />
    public void RelTypeCreateBulk_Xpm(string id)
    {
        hfklko();

        #region Checks

        spkmkl.fnmppg("id", id, true);

        hfklkp();

        ykmltq.hdvkty(id, spkmkl.fnmpqg);

        #endregion

        Microsoft.Data.SqlClient.SqlConnection cnl = hfklkf();

        try
        {
            // Adds the column with the same type the table creation uses; it is NULL for existing
            // rows.
            string sSql =
            $"ALTER TABLE t_xr_{id} ADD c_bulk VARBINARY(MAX) NULL" + "\n";

            hfklla(sSql);

            SqlCommand cmd = hfklkj(cnl);
            cmd.CommandText = sSql;

            hfklkg(cnl);

            hfklkd(cmd);

            cmd.ExecuteNonQuery();

        }
        catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ykmltq.hdvkuf(ex, "PDTX_SCM_RELTP_NEX", () => ex is SqlException && ex.Message.Contains($"t_xr_{id}"));
            ykmltq.hdvkug(ex);
        }
        finally
        {
            hfklkh(cnl);
        }
    }

    /// <exclude />
    public void RelTypeDeleteAttrDef_Xpm(string id, string attrDefId)
    {
        hfklko();

        #region Checks

        spkmkl.fnmppg("id", id, true);
        spkmkl.fnmppg("attrDefId", attrDefId, true);

        hfklkp();

        ykmltq.hdvkty(id, spkmkl.fnmpqg);
        ykmltq.hdvkty(attrDefId, spkmkl.fnmpqi);

        #endregion

        Microsoft.Data.SqlClient.SqlConnection cnl = hfklkf();

        try
        {
            // SQL Server refuses to drop a column that an index still uses, so an index made by
            // RelTypeCreateAttrDefIndex_Xpm must be removed first with
            // RelTypeDeleteAttrDefIndex_Xpm.
            string? sSql =
            $"ALTER TABLE t_xr_{id} DROP COLUMN c_a_{attrDefId}" + "\n";

            hfklla(sSql);

            SqlCommand cmd = hfklkj(cnl);
            cmd.CommandText = sSql;

            hfklkg(cnl);

            hfklkd(cmd);

            cmd.ExecuteNonQuery();
        }
        catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ykmltq.hdvkuf(ex, "PDTX_SCM_RELTP_NEX", () => ex is SqlException && ex.Message.Contains($"t_xr_{id}"));
            // This predicate matches any message containing "c_a_", not only this attribute's
            // column.
            ykmltq.hdvkuf(ex, "PDTX_SCM_ATRDF_NEX", () => ex is SqlException && ex.Message.Contains("c_a_"));
            ykmltq.hdvkug(ex);
        }
        finally
        {
            hfklkh(cnl);
        }
    }

    /// <exclude />
    public void RelTypeDeleteBulk_Xpm(string id)
    {
        hfklko();

        #region Checks

        spkmkl.fnmppg("id", id, true);

        hfklkp();

        ykmltq.hdvkty(id, spkmkl.fnmpqg);

        #endregion

        Microsoft.Data.SqlClient.SqlConnection cnl = hfklkf();

        try
        {
            string? sSql =
            $"ALTER TABLE t_xr_{id} DROP COLUMN c_bulk" + "\n";

            hfklla(sSql);

            SqlCommand cmd = hfklkj(cnl);
            cmd.CommandText = sSql;

            hfklkg(cnl);

            hfklkd(cmd);

            cmd.ExecuteNonQuery();

        }
        catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ykmltq.hdvkuf(ex, "PDTX_SCM_RELTP_NEX", () => ex is SqlException && ex.Message.Contains($"t_xr_{id}"));
            ykmltq.hdvkug(ex);
        }
        finally
        {
            hfklkh(cnl);
        }
    }

    /// <exclude />
    public void RelTypeCreateAttrDefIndex_Xpm(string relTypeId, string attrDefId)
    {
        hfklko();

        #region Checks

        spkmkl.fnmppg("relTypeId", relTypeId, true);
        spkmkl.fnmppg("attrDefId", attrDefId, true);

        hfklkp();

        ykmltq.hdvkty(relTypeId, spkmkl.fnmpqg);
        ykmltq.hdvkty(attrDefId, spkmkl.fnmpqi);

        #endregion

        Microsoft.Data.SqlClient.SqlConnection cnl = hfklkf();

        try
        {
            // The index name IX_t_xr_<type>_a_<attr> must stay identical to the one
            // RelTypeDeleteAttrDefIndex_Xpm drops.
            string? sSql =
            $"CREATE INDEX IX_t_xr_{relTypeId}_a_{attrDefId} ON t_xr_{relTypeId} (c_a_{attrDefId})" + "\n" +
            "\n";

            hfklla(sSql);

            Microsoft.Data.SqlClient.SqlCommand cmd = hfklkj(cnl);
            cmd.CommandText = sSql;

            hfklkg(cnl);

            hfklkd(cmd);

            cmd.ExecuteNonQuery();

        }
        catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ykmltq.hdvkuf(ex, "PDTX_SCM_RELTP_NEX", () => ex is SqlException && ex.Message.Contains($"t_xr_{relTypeId}"));
            ykmltq.hdvkuf(ex, "PDTX_SCM_ATRDF_NEX", () => ex is SqlException && ex.Message.Contains($"c_a_{attrDefId}"));
            ykmltq.hdvkug(ex);
        }
        finally
        {
            hfklkh(cnl);
        }
    }

    /// <exclude />
    public void RelTypeDeleteAttrDefIndex_Xpm(string relTypeId, string attrDefId)
    {
        hfklko();

        #region Checks

        spkmkl.fnmppg("relTypeId", relTypeId, true);
        spkmkl.fnmppg("attrDefId", attrDefId, true);

        hfklkp();

        ykmltq.hdvkty(relTypeId, spkmkl.fnmpqg);
        ykmltq.hdvkty(attrDefId, spkmkl.fnmpqi);

        #endregion

        Microsoft.Data.SqlClient.SqlConnection cnl = hfklkf();

        try
        {
            // DROP INDEX names both the index and the table, the form SQL Server requires for
            // indexes on a table.
            string? sSql =
            $"DROP INDEX IX_t_xr_{relTypeId}_a_{attrDefId} ON t_xr_{relTypeId};" + "\n" +
            "\n";

            hfklla(sSql);
           
            Microsoft.Data.SqlClient.SqlCommand cmd = hfklkj(cnl);
            cmd.CommandText = sSql;

            hfklkg(cnl);

            hfklkd(cmd);

            cmd.ExecuteNonQuery();
        }
        catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ykmltq.hdvkuf(ex, "PDTX_SCM_RELTP_NEX", () => ex is SqlException && ex.Message.Contains($"t_xr_{relTypeId}"));
            ykmltq.hdvkuf(ex, "PDTX_SCM_ATRDF_NEX", () => ex is SqlException && ex.Message.Contains($"c_a_{attrDefId}"));
            ykmltq.hdvkug(ex);
        }
        finally
        {
            hfklkh(cnl);
        }
    }
}
