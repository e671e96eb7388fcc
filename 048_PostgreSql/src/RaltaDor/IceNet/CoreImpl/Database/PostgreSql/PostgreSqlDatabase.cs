/*
 * Builds and runs PostgreSQL schema and data commands for per-type tables: t_xo_<id> for object
 * types and t_xr_<id> for relation types. The commands add or drop attribute columns, bulk
 * columns, attribute indexes and whole tables, delete relation rows linked to chosen object types,
 * and move a relation type's rows between the shared tables (t_relinst and the t_attrinst_r_*
 * tables) and its own t_xr_ table. Every method runs the same steps: trace, argument checks,
 * NotifyDbModification, ktayok.fubqht on each id, create a connection, build and log the SQL,
 * open, prepare, execute, and release the connection in finally. IceNetRuntimeException and
 * DatabaseImplException are rethrown unchanged; any other exception goes to ktayok.fubqia with a
 * code and a lambda for each id, then to ktayok.fubqib.
 */
namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Npgsql;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;

#nullable enable

public partial class CDatabase : IDatabase, ICommandFactory
{
  /// <summary>
  /// Creates an index on one attribute column of an object type's table. The ids are pasted into
  /// the SQL text as they are, so objTypeId "12" and attrDefId "7" give "CREATE INDEX
  /// IX_t_xo_12_a_7 ON t_xo_12 (c_a_7);". ObjTypeDeleteAttrDefIndex_Xpm builds the same index name
  /// to drop it.
  /// </summary>
  public void ObjTypeCreateAttrDefIndex_Xpm(string objTypeId, string attrDefId)
  {
    // Контроль допустимости параметров
    TraceFncApi();
    // Both ids are checked, and NotifyDbModification is called, before any connection is created.
    qwqhki.cwiber("objTypeId", objTypeId, true);
    qwqhki.cwiber("attrDefId", attrDefId, true);
    NotifyDbModification();

    // Форматирование параметров
    ktayok.fubqht(objTypeId, qwqhki.cwibfl);
    ktayok.fubqht(attrDefId, qwqhki.cwibfp);

    // The connection is created outside the try so that the finally block can always release it,
    // whether the command succeeds or throws.
    var dc = CreateConnectionInternally();
    try
    {
      // Команда
      String sSql = "CREATE INDEX IX_t_xo_" + objTypeId + "_a_" + attrDefId + " " +
                    "ON t_xo_" + objTypeId + " (c_a_" + attrDefId + ");\n\n";

      // Выполнение команды
      logger.Debug(sSql);
      NpgsqlCommand cmd = CreateBlankSqlCommand(dc);
      cmd.CommandText = sSql;
      // The connection is opened just before the command runs, which keeps the time it stays open
      // short.
      OpenConnectionInternally(dc); prepareCommand(cmd);
      cmd.ExecuteNonQuery();
    }
    catch (IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception ex)
    {
      // Each fubqia call gets its own error code and a lambda that reports the id of that kind.
      // The lambdas are not run at this point; they are only passed along.
      ktayok.fubqia(ex, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(ex, objTypeId));
      ktayok.fubqia(ex, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(ex, attrDefId));
      ktayok.fubqib(ex);
    }
    finally
    {
      // Runs on success and on failure, so every dc created above is handed back through
      // ReleaseConnectionInternally.
      ReleaseConnectionInternally(dc);
    }
  }

  /// <summary>
  /// Drops the index created by ObjTypeCreateAttrDefIndex_Xpm. The name must match that method's
  /// pattern: with ids "12" and "7" it is IX_t_xo_12_a_7.
  /// </summary>
  public void ObjTypeDeleteAttrDefIndex_Xpm(string objTypeId, string attrDefId)
  {
    // Контроль допустимости параметров
    TraceFncApi();
    qwqhki.cwiber("objTypeId", objTypeId, true);
    qwqhki.cwiber("attrDefId", attrDefId, true);
    NotifyDbModification();

    // Форматирование параметров
    ktayok.fubqht(objTypeId, qwqhki.cwibfl);
    ktayok.fubqht(attrDefId, qwqhki.cwibfp);

    var dc = CreateConnectionInternally();
    try
    {
      // Команда
      String sSql = "DROP INDEX IX_t_xo_" + objTypeId + "_a_" + attrDefId + ";\n\n";

      // Выполнение команды
      logger.Debug(sSql);
      NpgsqlCommand cmd = CreateBlankSqlCommand(dc);
      cmd.CommandText = sSql;
      OpenConnectionInternally(dc); prepareCommand(cmd);
      cmd.ExecuteNonQuery();
    }
    catch (IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception ex)
    {
      ktayok.fubqia(ex, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(ex, objTypeId));
      ktayok.fubqia(ex, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(ex, attrDefId));
      ktayok.fubqib(ex);
    }
    finally
    {
      ReleaseConnectionInternally(dc);
    }
  }

  /// <summary>
  /// Moves a relation type's rows between two layouts. If isExtended is true, it creates
  /// t_xr_&lt;relTypeId&gt; with one column per Standard attribute, copies the rows out of
  /// t_relinst and the attribute tables, then deletes them there. If isExtended is false, it copies
  /// every t_xr_ row back into the shared tables and then drops t_xr_.
  /// </summary>
  public void RelTypeSwitchExtended_Xpm(string relTypeId, bool isExtended)
  {
    // Контроль допустимости параметров
    TraceFncApi();
    qwqhki.cwiber("relTypeId", relTypeId, true);
    NotifyDbModification();

    // Форматирование параметров
    ktayok.fubqht(relTypeId, qwqhki.cwibfr);

    var dc = CreateConnectionInternally();
    try
    {
      // Получение доступных атрибутов
      this.RelTypeGetAttrDefs(relTypeId, out RelAttrDefRecord[] rgAttrDefs);
      // Only attribute definitions with Standard storage become their own columns or attribute
      // rows.
      var rgSimpleAttrDefs = rgAttrDefs.Where(attrDef => attrDef.StorageType == AttrStorageType.Standard).ToArray();
      // Bulk definitions add no columns of their own. Any number of them sets isComplex, and that
      // adds one c_bulk column.
      bool isComplex = rgAttrDefs.Any(attrDef => attrDef.StorageType == AttrStorageType.Bulk);

      // Команда
      String sSql;
      // Both branches build one multi-statement script and send it as a single command text.
      if (isExtended)
      {

        System.Text.StringBuilder sbCmd = new System.Text.StringBuilder();

        // Sets up the fixed columns. The identity starts at 0, so the first copied row gets
        // c_localid 0. A trailing comma after c_mdfd_on is added only when another column follows.
        sbCmd.Append(

            "CREATE TABLE t_xr_" + relTypeId + "\n" +
            "(\n" +
            "    c_localid   INT GENERATED ALWAYS AS IDENTITY (MINVALUE 0 START 0) NOT NULL,\n" +
            "    c_descr     VARCHAR(256)      NOT NULL,\n" +
            "    c_objfromid INT               NOT NULL,\n" +
            "    c_objtoid   INT               NOT NULL,\n" +
            "    c_posfrom   INT               NOT NULL,\n" +
            "    c_posto     INT               NOT NULL,\n" +
            "    c_crtd_by   INT               NOT NULL,\n" +
            "    c_crtd_on   TIMESTAMP         NOT NULL,\n" +
            "    c_mdfd_by   INT               NOT NULL,\n" +
            "    c_mdfd_on   TIMESTAMP         NOT NULL" + ((isComplex || (rgSimpleAttrDefs.Length != 0)) ? "," : "") + "\n"
        );

        // Comma rule: each attribute column gets a comma unless it is the last column. With two
        // Standard attributes and no bulk, i=0 gets a comma and i=1 gets none. With bulk, both get
        // one, and c_bulk closes the list.
        for (int i = 0; i < rgSimpleAttrDefs.Length; i++)
        {
          var type = ConvertAttrValueTypeTxAttributeValueTypePgt(rgSimpleAttrDefs[i].AttrType.ValueType);
          sbCmd.Append(
              "    c_a_" + rgSimpleAttrDefs[i].Id + " " + type + ((isComplex || (i < rgSimpleAttrDefs.Length - 1)) ? "," : "") + "\n"
          );
        }
        // c_bulk never has a trailing comma because it is always the last column.
        if (isComplex)
        {
          sbCmd.Append(
              "    c_bulk      BYTEA\n"
          );
        }

        // Adds the primary key on c_localid, foreign keys for creator, modifier and both objects,
        // and two composite indexes, one for lookups starting from each end of the relation.
        sbCmd.Append(

            ");\n\n" +
            "ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT PK_t_xr_" + relTypeId + " " +
            "PRIMARY KEY (c_localid);\n\n" +
            "ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + "_crtd_by " +
            "FOREIGN KEY (c_crtd_by) REFERENCES t_partyinfo (c_id);\n\n" +
            "ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + "_mdfd_by " +
            "FOREIGN KEY (c_mdfd_by) REFERENCES t_partyinfo (c_id);\n\n" +
            "ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + "_objfrom " +
            "FOREIGN KEY (c_objfromid) REFERENCES t_objinst (c_id);\n\n" +
            "ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + "_objto " +
            "  FOREIGN KEY (c_objtoid)   REFERENCES t_objinst (c_id);\n\n" +
            "CREATE INDEX IX_t_xr_" + relTypeId + "_objfromid ON t_xr_" + relTypeId + " (c_objfromid, c_objtoid);\n\n" +
            "CREATE INDEX IX_t_xr_" + relTypeId + "_objtoid   ON t_xr_" + relTypeId + " (c_objtoid, c_objfromid);\n\n"
            );

        // The INSERT column list uses the same comma rule as the CREATE TABLE above. Both lists
        // must stay in the same order as the SELECT list built below.
        sbCmd.Append(
             "INSERT INTO t_xr_" + relTypeId + "\n" +
             "(\n" +
             "    c_descr,\n" +
             "    c_objfromid,\n" +
             "    c_objtoid,\n" +
             "    c_posfrom,\n" +
             "    c_posto,\n" +
             "    c_crtd_by,\n" +
             "    c_crtd_on,\n" +
             "    c_mdfd_by,\n" +
             "    c_mdfd_on" + ((isComplex || (rgSimpleAttrDefs.Length != 0)) ? "," : "") + "\n"
        );
        // Lists the attribute columns in rgSimpleAttrDefs order, the same order used in the CREATE
        // TABLE.
        for (int i = 0; i < rgSimpleAttrDefs.Length; i++)
        {
          sbCmd.Append(
              "    c_a_" + rgSimpleAttrDefs[i].Id + ((isComplex || (i < rgSimpleAttrDefs.Length - 1)) ? "," : "") + "\n"
          );
        }
        if (isComplex)
        {
          sbCmd.Append(
              "    c_bulk\n"
          );
        }
        // The SELECT list must match the INSERT list position by position: fixed columns first,
        // then one ai_<id>.c_value per attribute, then bk.c_content.
        sbCmd.Append(
             ")\n" +
             "SELECT\n" +
             "    ri.c_descr,\n" +
             "    ri.c_objfromid,\n" +
             "    ri.c_objtoid,\n" +
             "    ri.c_posfrom,\n" +
             "    ri.c_posto,\n" +
             "    ri.c_crtd_by,\n" +
             "    ri.c_crtd_on,\n" +
             "    ri.c_mdfd_by,\n" +
             "    ri.c_mdfd_on" + ((isComplex || (rgSimpleAttrDefs.Length != 0)) ? "," : "") + "\n"
        );
        for (int i = 0; i < rgSimpleAttrDefs.Length; i++)
        {
          sbCmd.Append(
              "    ai_" + rgSimpleAttrDefs[i].Id + ".c_value" + ((isComplex || (i < rgSimpleAttrDefs.Length - 1)) ? "," : "") + "\n"
          );
        }
        if (isComplex)
        {
          sbCmd.Append(
              "    bk.c_content\n"
          );
        }
        // Rows come from t_relinst. The WHERE clause below keeps only the rows of this relation
        // type.
        sbCmd.Append(
             "FROM t_relinst ri\n"
        );
        // One LEFT OUTER JOIN per attribute, each with its own alias ai_<id> and filtered on
        // c_attrdefid. A relation that has no value for an attribute still gets copied, with NULL
        // in that column.
        foreach (var attrDef in rgSimpleAttrDefs)
        {
          sbCmd.Append(
              "LEFT OUTER JOIN " + AttrValueTypeToTableNameR(attrDef.AttrType.ValueType) + " ai_" + attrDef.Id + " " +
              "ON ri.c_id = ai_" + attrDef.Id + ".c_relid " +
              "AND ai_" + attrDef.Id + ".c_attrdefid = " + attrDef.Id + "\n"
              );
        }
        if (isComplex)
        {
          sbCmd.Append(
              "LEFT OUTER JOIN t_attrinst_r_bulk bk ON ri.c_id = bk.c_relid\n"
          );
        }
        // The copy statement ends here. The deletes below come after it in the same script, so
        // rows are copied before their source is removed.
        sbCmd.Append(
             "WHERE ri.c_reltypeid = " + relTypeId + ";\n");

        // Deletes the shared-storage rows of this relation type. Attribute rows are found through
        // t_attrdef_r by relation type. Bulk rows are found through t_relinst, so that delete must
        // come before the t_relinst delete, which runs last.
        sbCmd.Append(

              "\n" +
              "DELETE\n" +
              "FROM t_attrinst_r\n" +
              "WHERE c_attrdefid IN\n" +
              "  ( SELECT ad.c_id\n" +
              "    FROM t_attrdef_r ad\n" +
              "    WHERE ad.c_reltypeid = " + relTypeId + ");\n\n" +
              "DELETE\n" +
              "FROM t_attrinst_r_int\n" +
              "WHERE c_attrdefid IN\n" +
              "  ( SELECT ad.c_id\n" +
              "    FROM t_attrdef_r ad\n" +
              "    WHERE ad.c_reltypeid = " + relTypeId + ");\n\n" +
              "DELETE\n" +
              "FROM t_attrinst_r_real\n" +
              "WHERE c_attrdefid IN\n" +
              "  ( SELECT ad.c_id\n" +
              "    FROM t_attrdef_r ad\n" +
              "    WHERE ad.c_reltypeid = " + relTypeId + ");\n\n" +
              "DELETE\n" +
              "FROM t_attrinst_r_date\n" +
              "WHERE c_attrdefid IN\n" +
              "  ( SELECT ad.c_id\n" +
              "    FROM t_attrdef_r ad\n" +
              "    WHERE ad.c_reltypeid = " + relTypeId + ");\n\n" +
              "DELETE\n" +
              "FROM t_attrinst_r_bulk\n" +
              "WHERE c_relid IN\n" +
              "  ( SELECT ri.c_id\n" +
              "    FROM t_relinst ri\n" +
              "    WHERE ri.c_reltypeid = " + relTypeId + ");\n\n" +
              "DELETE\n" +
              "FROM t_relinst\n" +
              "WHERE c_reltypeid = " + relTypeId + ";\n"
              );

        // The whole script runs as one ExecuteNonQuery call.
        sSql = sbCmd.ToString();

        logger.Debug(sSql);
        NpgsqlCommand cmd_1 = CreateBlankSqlCommand(dc);
        cmd_1.CommandText = sSql;
        OpenConnectionInternally(dc); prepareCommand(cmd_1);
        cmd_1.ExecuteNonQuery();

      }
      else
      {

        // Reverse direction: an anonymous PL/pgSQL DO block walks t_xr_<relTypeId> row by row
        // using a cursor on c_localid.
        System.Text.StringBuilder sbCmd = new System.Text.StringBuilder();

        // For each row, one t_relinst row is inserted with relTypeId as a constant. RETURNING puts
        // the new c_id into l_id, and the attribute inserts below use l_id as c_relid.
        sbCmd.Append(

             "DO $$\n" +
             "DECLARE\n" +
             "    l_localid INT;\n" +
             "    l_id INT;\n" +
             "    csr_rel CURSOR FOR\n" +
             "        SELECT c_localid\n" +
             "        FROM t_xr_" + relTypeId + ";\n" +
             "BEGIN\n" +
             "    OPEN csr_rel;\n" +
             "    LOOP\n" +
             "        FETCH csr_rel INTO l_localid;\n" +
             "        EXIT WHEN NOT FOUND;\n" +
             "\n" +
             "        INSERT INTO t_relinst \n" +
             "        (\n" +
             "            c_descr, \n" +
             "            c_reltypeid, \n" +
             "            c_objfromid, \n" +
             "            c_objtoid, \n" +
             "            c_posfrom, \n" +
             "            c_posto, \n" +
             "            c_crtd_by, \n" +
             "            c_crtd_on, \n" +
             "            c_mdfd_by, \n" +
             "            c_mdfd_on\n" +
             "        )\n" +
             "        SELECT \n" +
             "            c_descr, \n" +
             "            " + relTypeId + ",\n" +
             "            c_objfromid, \n" +
             "            c_objtoid, \n" +
             "            c_posfrom, \n" +
             "            c_posto, \n" +
             "            c_crtd_by, \n" +
             "            c_crtd_on, \n" +
             "            c_mdfd_by, \n" +
             "            c_mdfd_on\n" +
             "        FROM t_xr_" + relTypeId + "\n" +
             "        WHERE c_localid = l_localid\n" +
             "        RETURNING c_id INTO l_id;\n" +
             "\n"
        );
        // One INSERT per Standard attribute. Rows where the column is NULL are skipped, so the
        // shared tables only get values that exist.
        foreach (var attrDef in rgSimpleAttrDefs)
        {
          sbCmd.Append(
              "        INSERT INTO " + AttrValueTypeToTableNameR(attrDef.AttrType.ValueType) + " (c_relid, c_attrdefid, c_value) " +
              "SELECT l_id, " + attrDef.Id + ", c_a_" + attrDef.Id + " " +
              "FROM t_xr_" + relTypeId + " " +
              "WHERE c_localid = l_localid AND NOT c_a_" + attrDef.Id + " IS NULL;\n" +
              "\n"
          );
        }
        // The bulk content is copied the same way and skipped when c_bulk is NULL.
        if (isComplex)
        {
          sbCmd.Append(
              "        INSERT INTO t_attrinst_r_bulk (c_relid, c_content) " +
              "SELECT l_id, c_bulk " +
              "FROM t_xr_" + relTypeId + " " +
              "WHERE c_localid = l_localid AND NOT c_bulk IS NULL;\n" +
              "\n"
          );
        }
        // Closes the loop, the cursor and the DO block. The table is still needed up to this
        // point, because the cursor reads from it.
        sbCmd.Append(
             "    END LOOP;\n" +
             "\n" +
             "    CLOSE csr_rel;\n" +
             "\n" +
             "END;\n" +
             "$$;\n" +
             "\n"
        );

        sSql = sbCmd.ToString();
        logger.Debug(sSql);
        NpgsqlCommand cmd_1 = CreateBlankSqlCommand(dc);
        cmd_1.CommandText = sSql;
        OpenConnectionInternally(dc); prepareCommand(cmd_1);
        cmd_1.ExecuteNonQuery();

        // The drop is a separate command that runs after the DO block has finished reading t_xr_.
        sSql = "DROP TABLE t_xr_" + relTypeId + ";\n\n";

        // Выполнение команды
        logger.Debug(sSql);
        NpgsqlCommand cmd_2 = CreateBlankSqlCommand(dc);
        cmd_2.CommandText = sSql;
        // dc was already opened for cmd_1, so only prepareCommand is repeated here.
        prepareCommand(cmd_2);
        cmd_2.ExecuteNonQuery();

      }
    }
    catch (IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception ex)
    {
      ktayok.fubqia(ex, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(ex, relTypeId));
      ktayok.fubqib(ex);
    }
    finally
    {
      ReleaseConnectionInternally(dc);
    }
  }

  /// <summary>
  /// Drops only the relation type's own t_xr_ table; t_relinst and the attribute tables are not
  /// changed here.
  /// </summary>
  public void RelTypeDelete_Xpm(string id)
  {
    // Контроль допустимости параметров
    TraceFncApi();
    qwqhki.cwiber("id", id, true);
    NotifyDbModification();

    // Форматирование параметров
    ktayok.fubqht(id, qwqhki.cwibfr);

    var dc = CreateConnectionInternally();
    try
    {
      // Команда
      String sSql =
        "DROP TABLE t_xr_" + id + ";\n";

      // Выполнение команды
      logger.Debug(sSql);
      NpgsqlCommand cmd = CreateBlankSqlCommand(dc);
      cmd.CommandText = sSql;
      OpenConnectionInternally(dc); prepareCommand(cmd);
      cmd.ExecuteNonQuery();
    }
    catch (IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception ex)
    {
      ktayok.fubqia(ex, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(ex, id));
      ktayok.fubqib(ex);
    }
    finally
    {
      ReleaseConnectionInternally(dc);
    }
  }

  /// <summary>
  /// Deletes rows of t_xr_&lt;relTypeId&gt; whose object at one end belongs to any of the listed
  /// object types. direction picks that end: From uses c_objfromid, any other value uses c_objtoid.
  /// </summary>
  public void RelTypeDeleteRolePrepare_Xpm(string relTypeId, Direction direction, string[] aObjTypesDelete)
  {
    // Контроль допустимости параметров
    TraceFncApi();
    qwqhki.cwiber("relTypeId", relTypeId, true);
    qwqhki.cwibeq("aObjTypesDelete", aObjTypesDelete);
    NotifyDbModification();

    // Форматирование параметров
    ktayok.fubqht(relTypeId, qwqhki.cwibfr);

    var dc = CreateConnectionInternally();
    try
    {

      // Only the column name is pasted into the text. The object type id is bound as @objtypeid,
      // so the same text can be reused for every entry.
      String sSql =
        "DELETE\n" +
        "FROM t_xr_" + relTypeId + " ri\n" +
        "WHERE ri.c_obj" + (direction == Direction.From ? "from" : "to") + "id IN\n" +
        "  ( SELECT oi.c_id\n" +
        "    FROM t_objinst oi\n" +
        "    WHERE oi.c_objtypeid = @objtypeid )\n"
      ;
      logger.Debug(sSql);
      // Opened once before the loop; every command in the loop runs on this same connection. If
      // the array is empty, no command runs, but dc is still created and released.
      OpenConnectionInternally(dc);
      foreach (var aObjTypeDelete in aObjTypesDelete)
      {
        // The value returned by ktayok.fubqht is the value bound to @objtypeid.
        var idObjType = ktayok.fubqht(aObjTypeDelete, qwqhki.cwibfl);
        NpgsqlCommand cmd = CreateBlankSqlCommand(dc);
        cmd.CommandText = sSql;
        // A new command per object type, each with its own parameter, all running the same SQL
        // text.
        AddInputParam(cmd, "@objtypeid", IntegerParam1, idObjType);
        prepareCommand(cmd);
        cmd.ExecuteNonQuery();
      }
    }
    catch (IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception ex)
    {
      ktayok.fubqia(ex, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(ex, relTypeId));
      ktayok.fubqib(ex);
    }
    finally
    {
      ReleaseConnectionInternally(dc);
    }
  }

  /// <summary>
  /// Adds a nullable attribute column to the relation table. Its SQL type comes from
  /// ConvertAttrValueTypeTxAttributeValueTypePgt, the same conversion used for columns in
  /// RelTypeSwitchExtended_Xpm. Rows that already exist get NULL.
  /// </summary>
  public void RelTypeCreateAttrDef_Xpm(string relTypeId, string attrDefId, AttrValueType valueType)
  {
    // Контроль допустимости параметров
    TraceFncApi();
    qwqhki.cwiber("relTypeId", relTypeId, true);
    qwqhki.cwiber("attrDefId", attrDefId, true);
    NotifyDbModification();

    // Форматирование параметров
    ktayok.fubqht(relTypeId, qwqhki.cwibfr);
    ktayok.fubqht(attrDefId, qwqhki.cwibfp);

    var dc = CreateConnectionInternally();
    try
    {
      // Подготовка параметров
      var valType = ConvertAttrValueTypeTxAttributeValueTypePgt(valueType);
      // Команда
      String sSql =
          "ALTER TABLE t_xr_" + relTypeId + " ADD c_a_" + attrDefId + " " + valType + " NULL;\n\n";

      // Выполнение команды
      logger.Debug(sSql);
      NpgsqlCommand cmd = CreateBlankSqlCommand(dc);
      cmd.CommandText = sSql;
      OpenConnectionInternally(dc); prepareCommand(cmd);
      cmd.ExecuteNonQuery();
    }
    catch (IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception ex)
    {
      ktayok.fubqia(ex, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(ex, relTypeId));
      ktayok.fubqia(ex, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(ex, attrDefId));
      ktayok.fubqib(ex);
    }
    finally
    {
      ReleaseConnectionInternally(dc);
    }
  }

  /// <summary>
  /// Adds the nullable BYTEA column c_bulk, the same column RelTypeSwitchExtended_Xpm creates when
  /// any Bulk attribute exists.
  /// </summary>
  public void RelTypeCreateBulk_Xpm(string id)
  {
    // Контроль допустимости параметров
    TraceFncApi();
    qwqhki.cwiber("id", id, true);
    NotifyDbModification();

    // Форматирование параметров
    ktayok.fubqht(id, qwqhki.cwibfr);

    var dc = CreateConnectionInternally();
    try
    {
      // Команда
      String sSql =
          "ALTER TABLE t_xr_" + id + " ADD c_bulk BYTEA NULL;\n";

      // Выполнение команды
      logger.Debug(sSql);
      NpgsqlCommand cmd = CreateBlankSqlCommand(dc);
      cmd.CommandText = sSql;
      OpenConnectionInternally(dc); prepareCommand(cmd);
      cmd.ExecuteNonQuery();
    }
    catch (IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception ex)
    {
      ktayok.fubqia(ex, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(ex, id));
      ktayok.fubqib(ex);
    }
    finally
    {
      ReleaseConnectionInternally(dc);
    }
  }

  /// <summary>
  /// Drops column c_a_&lt;attrDefId&gt; from the relation table. Before the connection is made,
  /// attrDefId goes through ktayok.fubqht with a lambda that calls
  /// ExceptionHelper.ThrowModelError2504, not qwqhki.cwibfp.
  /// </summary>
  public void RelTypeDeleteAttrDef_Xpm(string id, string attrDefId)
  {
    // Контроль допустимости параметров
    TraceFncApi();
    qwqhki.cwiber("id", id, true);
    qwqhki.cwiber("attrDefId", attrDefId, true);
    NotifyDbModification();

    // Форматирование параметров
    ktayok.fubqht(id, qwqhki.cwibfr);
    // Here the lambda, not qwqhki.cwibfp, is passed to ktayok.fubqht; the catch block below still
    // uses cwibfp.
    ktayok.fubqht(attrDefId, v => ExceptionHelper.ThrowModelError2504(null, v));

    var dc = CreateConnectionInternally();
    try
    {
      // Команда
      String sSql =
          "ALTER TABLE t_xr_" + id + " DROP COLUMN c_a_" + attrDefId + ";\n";

      // Выполнение команды
      logger.Debug(sSql);
      NpgsqlCommand cmd = CreateBlankSqlCommand(dc);
      cmd.CommandText = sSql;
      OpenConnectionInternally(dc); prepareCommand(cmd);
      cmd.ExecuteNonQuery();
    }
    catch (IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception ex)
    {
      ktayok.fubqia(ex, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(ex, id));
      ktayok.fubqia(ex, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(ex, attrDefId));
      ktayok.fubqib(ex);
    }
    finally
    {
      ReleaseConnectionInternally(dc);
    }
  }

  /// <summary>
  /// Drops c_bulk from the relation table, which removes whatever bulk content is stored in it.
  /// </summary>
  public void RelTypeDeleteBulk_Xpm(string id)
  {
    // Контроль допустимости параметров
    TraceFncApi();
    qwqhki.cwiber("id", id, true);
    NotifyDbModification();

    // Форматирование параметров
    ktayok.fubqht(id, qwqhki.cwibfr);

    var dc = CreateConnectionInternally();
    try
    {
      // Команда
      String sSql =
          "ALTER TABLE t_xr_" + id + " DROP COLUMN c_bulk;\n";

      // Выполнение команды
      logger.Debug(sSql);
      NpgsqlCommand cmd = CreateBlankSqlCommand(dc);
      cmd.CommandText = sSql;
      OpenConnectionInternally(dc); prepareCommand(cmd);
      cmd.ExecuteNonQuery();
    }
    catch (IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception ex)
    {
      ktayok.fubqia(ex, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(ex, id));
      ktayok.fubqib(ex);
    }
    finally
    {
      ReleaseConnectionInternally(dc);
    }
  }

  /// <summary>
  /// Creates an index on one attribute column of the relation table. With relTypeId "5" and
  /// attrDefId "3" the SQL is "CREATE INDEX IX_t_xr_5_a_3 ON t_xr_5 (c_a_3);".
  /// </summary>
  public void RelTypeCreateAttrDefIndex_Xpm(string relTypeId, string attrDefId)
  {
    // Контроль допустимости параметров
    TraceFncApi();
    qwqhki.cwiber("relTypeId", relTypeId, true);
    qwqhki.cwiber("attrDefId", attrDefId, true);
    NotifyDbModification();

    // Форматирование параметров
    ktayok.fubqht(relTypeId, qwqhki.cwibfr);
    ktayok.fubqht(attrDefId, v => ExceptionHelper.ThrowModelError2504(null, v));

    var dc = CreateConnectionInternally();
    try
    {
      // Команда
      String sSql = "CREATE INDEX IX_t_xr_" + relTypeId + "_a_" + attrDefId + " ON t_xr_" + relTypeId + " (c_a_" + attrDefId + ");\n\n";

      // Выполнение команды
      logger.Debug(sSql);
      NpgsqlCommand cmd = CreateBlankSqlCommand(dc);
      cmd.CommandText = sSql;
      OpenConnectionInternally(dc); prepareCommand(cmd);
      cmd.ExecuteNonQuery();
    }
    catch (IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception ex)
    {
      ktayok.fubqia(ex, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(ex, relTypeId));
      ktayok.fubqia(ex, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(ex, attrDefId));
      ktayok.fubqib(ex);
    }
    finally
    {
      ReleaseConnectionInternally(dc);
    }
  }

  /// <summary>
  /// Drops the index made by RelTypeCreateAttrDefIndex_Xpm. Its name is built the same way, so both
  /// patterns must stay the same.
  /// </summary>
  public void RelTypeDeleteAttrDefIndex_Xpm(string relTypeId, string attrDefId)
  {
    // Контроль допустимости параметров
    TraceFncApi();
    qwqhki.cwiber("relTypeId", relTypeId, true);
    qwqhki.cwiber("attrDefId", attrDefId, true);
    NotifyDbModification();

    // Форматирование параметров
    ktayok.fubqht(relTypeId, qwqhki.cwibfr);
    // Same formatting step as in the create method, so both methods handle attrDefId the same way.
    ktayok.fubqht(attrDefId, v => ExceptionHelper.ThrowModelError2504(null, v));

    var dc = CreateConnectionInternally();
    try
    {
      // Команда
      String sSql = "DROP INDEX IX_t_xr_" + relTypeId + "_a_" + attrDefId + ";\n\n";

      // Выполнение команды
      logger.Debug(sSql);
      NpgsqlCommand cmd = CreateBlankSqlCommand(dc);
      cmd.CommandText = sSql;
      OpenConnectionInternally(dc); prepareCommand(cmd);
      cmd.ExecuteNonQuery();
    }
    catch (IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception ex)
    {
      ktayok.fubqia(ex, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(ex, relTypeId));
      ktayok.fubqia(ex, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(ex, attrDefId));
      ktayok.fubqib(ex);
    }
    finally
    {
      ReleaseConnectionInternally(dc);
    }
  }
}
