/*
 * Runs SQL Server DDL and data-copy batches that change how attribute values are stored: each
 * object type can have a table t_xo_<type> with one c_a_<attrDef> column per extended attribute,
 * and each relation type can have a table t_xr_<type> that replaces rows in t_relinst and the
 * attribute instance tables. Every method follows the same sequence: it validates its arguments
 * before taking a connection, builds the SQL text, passes it to logDdl, opens the connection, sets
 * the timeout and runs the text as one non-query. The connection is closed in finally.
 * ObjTypeMoveAttrDef_Xpm builds on the create and delete methods, calling them before and after
 * its own copy batch.
 */
namespace RaltaDor.IceNet.CoreImpl.Database.Sql {
using System;
using System.Linq;
using System.Text;
using Microsoft.Data.SqlClient;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Implementation.Query;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;


public partial class SqlDatabase : IDatabase, ICommandFactory {
/// <summary>
/// Adds storage for an extended attribute on an object type. It either adds a column to the type's
/// existing t_xo_ table or creates that table with the column in it.
/// </summary>
public void ObjTypeCreateAttrDef_Xpm(string objTypeId, string attrDefId, AttrValueType valueType) {
  beginArgCheck();
  ArgSpec.checkStr("objTypeId", objTypeId, true);
  ArgSpec.checkStr("attrDefId", attrDefId, true);
  endArgCheck();
  // The identifiers are concatenated straight into the SQL text below, so they are checked against
  // the id formats before any connection is taken.
  DbXpn.mustValidate_(objTypeId, ArgSpec.isObjTypeId);
  DbXpn.mustValidate_(attrDefId, ArgSpec.isAttrDefId);

  // The connection is opened only after the SQL is built. The finally block closes it on every
  // path, including failures while the SQL is being built.
  var conn = getConnection();
  try {
    string sql = null;
    string dt = getDataTypeSql(valueType);

    //determine if already extended
    ObjTypeGetAttrDefs(objTypeId, out ObjAttrDefRecord[] aAttrDefs);
    // The t_xo_ table exists if any other attribute of this type is already marked extended. The
    // attribute being added is excluded because it may already be flagged extended in the
    // metadata. For example, if attributes 5 and 7 are extended and 9 is being added, the column
    // is added with ALTER. If only 9 is flagged, the table is created instead.
    if (aAttrDefs.Where(ad => ad.IsExtended && ad.Id != attrDefId).ToArray().Length > 0) {
      sql = "ALTER TABLE t_xo_" + objTypeId + " ADD c_a_" + attrDefId + " " + dt + " NULL\n\n";
    } else {
      // The new table is keyed by c_id, which is the object instance id. The foreign key cascades
      // deletes from t_objinst, so removing an instance also removes its extended row. The grant
      // gives the table the same access as the rest of the schema.
      sql =
"CREATE TABLE dbo.t_xo_" + objTypeId + @"
(
    c_id        INT               NOT NULL,
    c_a_" + attrDefId + " " + dt + @"
)

ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT PK_t_xo_" + objTypeId + @" PRIMARY KEY CLUSTERED (c_id)

ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT FK_t_xr_" + objTypeId + @"_objinst FOREIGN KEY (c_id) REFERENCES t_objinst (c_id) ON DELETE CASCADE

GRANT SELECT, INSERT, UPDATE, DELETE ON t_xo_" + objTypeId + @" TO spdm_user
";
    }

    logDdl(sql);
    var cmd = createCommand(conn);
    cmd.CommandText = sql;
    openConnection(conn);
    setTimeout(cmd);
    cmd.ExecuteNonQuery();
  } catch (IceNetRuntimeException) {
    throw;
  } catch (DatabaseImplException) {
    throw;
  } catch (Exception exc) {
    DbXpn.mapException(exc, "PDTX_SCM_OBJTP_NEX", () => DbXpn.objTypeNotExists(objTypeId, exc));
    DbXpn.mapException(exc, "PDTX_SCM_ATRDF_NEX", () => DbXpn.attrDefNotExists(attrDefId, exc));
    DbXpn.processException(exc);
  } finally {
    closeConnection(conn);
  }
}


/// <summary>
/// Reverses ObjTypeCreateAttrDef_Xpm. It drops only the attribute's column while other extended
/// attributes of the type remain, and otherwise drops the whole t_xo_ table.
/// </summary>
public void ObjTypeDeleteAttrDef_Xpm(string objTypeId, string attrDefId) {
  beginArgCheck();
  ArgSpec.checkStr("objTypeId", objTypeId, true);
  ArgSpec.checkStr("attrDefId", attrDefId, true);
  endArgCheck();
  DbXpn.mustValidate_(objTypeId, ArgSpec.isObjTypeId);
  DbXpn.mustValidate_(attrDefId, ArgSpec.isAttrDefId);

  var conn = getConnection();
  try {
    string sql = null;

    //determine if already extended
    ObjTypeGetAttrDefs(objTypeId, out ObjAttrDefRecord[] aAttrDefs);
    // This uses the same test as the create path and excludes the attribute being removed. If
    // attribute 9 is the last extended one, nothing matches, so the table is dropped rather than
    // left with only c_id.
    if (aAttrDefs.Where(ad => ad.IsExtended && ad.Id != attrDefId).ToArray().Length > 0) {
      sql = "ALTER TABLE t_xo_" + objTypeId + " DROP COLUMN c_a_" + attrDefId + ";\n";
    } else {
      sql = "DROP TABLE t_xo_" + objTypeId + "\n";
    }

    logDdl(sql);
    var cmd = createCommand(conn);
    cmd.CommandText = sql;
    openConnection(conn);
    setTimeout(cmd);
    cmd.ExecuteNonQuery();
  } catch (IceNetRuntimeException) {
    throw;
  } catch (DatabaseImplException) {
    throw;
  } catch (Exception exc) {
    DbXpn.mapException(exc, "PDTX_SCM_OBJTP_NEX", () => DbXpn.objTypeNotExists(objTypeId, exc));
    DbXpn.mapException(exc, "PDTX_SCM_ATRDF_NEX", () => DbXpn.attrDefNotExists(attrDefId, exc));
    DbXpn.processException(exc);
  } finally {
    closeConnection(conn);
  }
}


/// <summary>
/// Moves the values of one attribute from a source object type to a target type. The isExtendedSrc
/// and isExtendedTgt flags come from the caller and are not read from metadata. They select where
/// the values are read from and where they are written to.
/// </summary>
public void ObjTypeMoveAttrDef_Xpm(string objTypeIdSrc, string objTypeIdTgt, string attrDefId, AttrValueType valueType, bool isExtendedSrc, bool isExtendedTgt) {
  beginArgCheck();
  ArgSpec.checkStr("objTypeIdSrc", objTypeIdSrc, true);
  ArgSpec.checkStr("objTypeIdTgt", objTypeIdTgt, true);
  ArgSpec.checkStr("attrDefId", attrDefId, true);
  endArgCheck();
  DbXpn.mustValidate_(objTypeIdSrc, ArgSpec.isObjTypeId);
  DbXpn.mustValidate_(objTypeIdTgt, ArgSpec.isObjTypeId);
  DbXpn.mustValidate_(attrDefId, ArgSpec.isAttrDefId);

  // The attribute definition metadata table is locked before any schema change. This keeps the
  // definitions stable while the create, copy and delete steps run.
  lockTable(DbMetaAttrDef.TableName);

  var conn = getConnection();
  try {
    // The target column must exist before the copy batch refers to it. ObjTypeCreateAttrDef_Xpm
    // runs this step on its own connection.
    if (isExtendedTgt) {
      ObjTypeCreateAttrDef_Xpm(objTypeIdTgt, attrDefId, valueType);
    }

    string sql = null;

    // Both sides are extended tables. The batch first updates target rows that already exist, then
    // inserts rows for ids absent from the target, which avoids duplicate c_id keys. Null source
    // values are skipped on insert. Rows are limited to instances whose type is the target type or
    // one of its subtypes, as listed in t_objtype_cache.
    if (isExtendedSrc && isExtendedTgt) {
      sql =
"UPDATE     tgt" + @"
SET        tgt.c_a_" + attrDefId + " = src.c_a_" + attrDefId + @"
FROM       t_xo_" + objTypeIdSrc + @" src
INNER JOIN t_xo_" + objTypeIdTgt + @" tgt ON src.c_id = tgt.c_id
INNER JOIN t_objinst oi ON oi.c_id = src.c_id
INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid
WHERE      otc.c_objtypeid = " + objTypeIdTgt + ";" + @"

INSERT
INTO       t_xo_" + objTypeIdTgt + " ( c_id, c_a_" + attrDefId + @")
SELECT     src.c_id,
           src.c_a_" + attrDefId + @"
FROM       t_xo_" + objTypeIdSrc + @" src
INNER JOIN t_objinst oi ON oi.c_id = src.c_id
INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid
WHERE      otc.c_objtypeid = " + objTypeIdTgt + @"
AND        src.c_id NOT IN ( SELECT c_id FROM t_xo_" + objTypeIdTgt + @" )
AND NOT    src.c_a_" + attrDefId + @" IS NULL;
";
    } else if (!isExtendedSrc && isExtendedTgt) {
      // The values are read from the attribute instance table for the value type and written into
      // the target's extended table, using the same update-then-insert pattern. All instance rows
      // for this attribute are then deleted, because the extended column now holds the values.
      sql =
"UPDATE     tgt" + @"
SET        tgt.c_a_" + attrDefId + @" = ai.c_value
FROM       " + getObjAttrInstTableName(valueType) + @" ai
INNER JOIN t_xo_" + objTypeIdTgt + @" tgt ON ai.c_objid = tgt.c_id
INNER JOIN t_objinst oi ON oi.c_id = tgt.c_id
INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid
WHERE      otc.c_objtypeid = " + objTypeIdTgt + @"
AND        ai.c_attrdefid = " + attrDefId + @";

INSERT
INTO       t_xo_" + objTypeIdTgt + " ( c_id, c_a_" + attrDefId + @")
SELECT     ai.c_objid,
           ai.c_value
FROM       " + getObjAttrInstTableName(valueType) + @" ai
INNER JOIN t_objinst oi ON oi.c_id = ai.c_objid
INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid
WHERE      otc.c_objtypeid = " + objTypeIdTgt + @"
AND        ai.c_attrdefid = " + attrDefId + @"
AND        ai.c_objid NOT IN ( SELECT c_id FROM t_xo_" + objTypeIdTgt + @" );

DELETE
FROM       " + getObjAttrInstTableName(valueType) + @"
WHERE      c_attrdefid = " + attrDefId + @";
";
    } else if (isExtendedSrc && !isExtendedTgt) {
      // Copies non-null extended values into the attribute instance table as (object, attribute,
      // value) rows. The copy is limited to instances whose type falls under the target type.
      sql =
"INSERT" + @"
INTO       " + getObjAttrInstTableName(valueType) + @"
(
    c_objid,
    c_attrdefid,
    c_value
)
SELECT     src.c_id,
           " + attrDefId + @",
           src.c_a_" + attrDefId + @"
FROM       t_xo_" + objTypeIdSrc + @" src
INNER JOIN t_objinst oi ON oi.c_id = src.c_id
INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid
WHERE      otc.c_objtypeid = " + objTypeIdTgt + @"
AND NOT    src.c_a_" + attrDefId + @" IS NULL;
";
    } else {
      // A move where both sides are non-extended involves no extended table, so this method does
      // not accept it.
      SysFault.raise(null, "ObjTypeMoveAttrDef_Xpm does not allow !isExtendedSrc && !isExtendedTgt.");
    }

    logDdl(sql);
    var cmd = createCommand(conn);
    cmd.CommandText = sql;
    openConnection(conn);
    setTimeout(cmd);
    cmd.ExecuteNonQuery();

    // The source column is dropped only after the copy batch has run. ObjTypeDeleteAttrDef_Xpm
    // also drops the whole source table if this was its last extended attribute.
    if (isExtendedSrc) {
      ObjTypeDeleteAttrDef_Xpm(objTypeIdSrc, attrDefId);
    }
  } catch (IceNetRuntimeException) {
    throw;
  } catch (DatabaseImplException) {
    throw;
  } catch (Exception exc) {
    // Unlike the other methods, this one applies no not-exists error-code mapping before
    // processException.
    DbXpn.processException(exc);
  } finally {
    closeConnection(conn);
  }
}


/// <summary>
/// Creates a nonclustered index on one extended attribute column. The index is named
/// IX_t_xo_&lt;type&gt;_a_&lt;attr&gt;.
/// </summary>
public void ObjTypeCreateAttrDefIndex_Xpm(string objTypeId, string attrDefId) {
  beginArgCheck();
  ArgSpec.checkStr("objTypeId", objTypeId, true);
  ArgSpec.checkStr("attrDefId", attrDefId, true);
  endArgCheck();
  DbXpn.mustValidate_(objTypeId, ArgSpec.isObjTypeId);
  DbXpn.mustValidate_(attrDefId, ArgSpec.isAttrDefId);

  var conn = getConnection();
  try {
    // ObjTypeDeleteAttrDefIndex_Xpm rebuilds this exact name to drop the index, so the two names
    // must stay in sync.
    string sql =
"CREATE INDEX IX_t_xo_" + objTypeId + "_a_" + attrDefId + " ON t_xo_" + objTypeId + " (c_a_" + attrDefId + @")

";
    logDdl(sql);
    var cmd = createCommand(conn);
    cmd.CommandText = sql;
    openConnection(conn);
    setTimeout(cmd);
    cmd.ExecuteNonQuery();
  } catch (IceNetRuntimeException) {
    throw;
  } catch (DatabaseImplException) {
    throw;
  } catch (Exception exc) {
    DbXpn.mapException(exc, "PDTX_SCM_OBJTP_NEX", () => DbXpn.objTypeNotExists(objTypeId, exc));
    DbXpn.mapException(exc, "PDTX_SCM_ATRDF_NEX", () => DbXpn.attrDefNotExists(attrDefId, exc));
    DbXpn.processException(exc);
  } finally {
    closeConnection(conn);
  }
}


/// <summary>
/// Drops the index that ObjTypeCreateAttrDefIndex_Xpm created, addressing it by the same derived
/// name on the same table.
/// </summary>
public void ObjTypeDeleteAttrDefIndex_Xpm(string objTypeId, string attrDefId) {
  beginArgCheck();
  ArgSpec.checkStr("objTypeId", objTypeId, true);
  ArgSpec.checkStr("attrDefId", attrDefId, true);
  endArgCheck();
  DbXpn.mustValidate_(objTypeId, ArgSpec.isObjTypeId);
  DbXpn.mustValidate_(attrDefId, ArgSpec.isAttrDefId);

  var conn = getConnection();
  try {
    string sql =
"DROP INDEX IX_t_xo_" + objTypeId + "_a_" + attrDefId + " ON t_xo_" + objTypeId + @";

";
    logDdl(sql);
    var cmd = createCommand(conn);
    cmd.CommandText = sql;
    openConnection(conn);
    setTimeout(cmd);
    cmd.ExecuteNonQuery();
  } catch (IceNetRuntimeException) {
    throw;
  } catch (DatabaseImplException) {
    throw;
  } catch (Exception exc) {
    DbXpn.mapException(exc, "PDTX_SCM_OBJTP_NEX", () => DbXpn.objTypeNotExists(objTypeId, exc));
    DbXpn.mapException(exc, "PDTX_SCM_ATRDF_NEX", () => DbXpn.attrDefNotExists(attrDefId, exc));
    DbXpn.processException(exc);
  } finally {
    closeConnection(conn);
  }
}


/// <summary>
/// Converts every relation of a type between generic storage and its own extended table, in one
/// batch that runs as a single command. Switching on creates and fills t_xr_&lt;type&gt;, then
/// deletes the generic rows. Switching off copies each row back, then drops the table.
/// </summary>
public void RelTypeSwitchExtended_Xpm(string relTypeId, bool isExtended) {
  beginArgCheck();
  ArgSpec.checkStr("relTypeId", relTypeId, true);
  endArgCheck();
  DbXpn.mustValidate_(relTypeId, ArgSpec.isRelTypeId);

  var conn = getConnection();
  try {
    // Bulk attributes all share the single c_bulk column. Each non-bulk attribute gets its own
    // c_a_<id> column typed from its value type.
    RelTypeGetAttrDefs(relTypeId, out RelAttrDefRecord[] aAttrDefs);

    //grab non-bulk attributes
    var aAttrDefsNonBulk = aAttrDefs
      .Where(ad => !ad.AttrType.IsBulk)
      .ToArray();

    //determine if bulk attributes are present
    var isBulk = aAttrDefs.Any(ad => ad.AttrType.IsBulk);

    //accumulator to build sql statement
    var sqlBldr = new StringBuilder();

    string sql;
    // A comma follows the fixed columns only if more columns come after them. Each dynamic column
    // gets a comma if it is not the last one or if c_bulk follows. For example, with two non-bulk
    // attributes and no bulk attribute, commas appear after c_mdfd_on and the first c_a_ column
    // but not after the second.
    if (isExtended) {
      //CREATE TABLE [...]
      sqlBldr.Append(@"CREATE TABLE dbo.t_xr_" + relTypeId + @"
(
    c_localid   INT IDENTITY(0,1) NOT NULL,
    c_descr     NVARCHAR(256)     NOT NULL,
    c_objfromid INT               NOT NULL,
    c_objtoid   INT               NOT NULL,
    c_posfrom   INT               NOT NULL,
    c_posto     INT               NOT NULL,
    c_crtd_by   INT               NOT NULL,
    c_crtd_on   DATETIME          NOT NULL,
    c_mdfd_by   INT               NOT NULL,
    c_mdfd_on   DATETIME          NOT NULL" + (isBulk || aAttrDefsNonBulk.Length > 0 ? "," : "") + @"
");

      //CREATE TABLE [+dynamic non-bulk columns]
      for (int i = 0; i < aAttrDefsNonBulk.Length; i++) {
        var attrDef = aAttrDefsNonBulk[i];
        var dataTypeSql = getDataTypeSql(attrDef.AttrType.ValueType);
        sqlBldr.Append("    c_a_" + attrDef.Id + " " + dataTypeSql + (isBulk || i < aAttrDefsNonBulk.Length - 1 ? "," : "") + @"
");
      }

      // A single VARBINARY(MAX) column holds the bulk content for a relation, no matter how many
      // bulk attributes the type defines.
      if (isBulk) {
        //CREATE TABLE [+static bulk column]
        sqlBldr.Append("    c_bulk      VARBINARY(MAX)" + @"
");
      }

      // The clustered key is the identity column c_localid, which starts at 0. Created-by and
      // modified-by reference t_partyinfo, and both endpoints reference t_objinst. The two indexes
      // cover lookups in either direction.
      sqlBldr.Append(@")

ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT PK_t_xr_" + relTypeId + @" PRIMARY KEY CLUSTERED (c_localid)

ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + @"_crtd_by FOREIGN KEY (c_crtd_by) REFERENCES t_partyinfo (c_id)

ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + @"_mdfd_by FOREIGN KEY (c_mdfd_by) REFERENCES t_partyinfo (c_id)

ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + @"_objfrom FOREIGN KEY (c_objfromid) REFERENCES t_objinst (c_id)

ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + @"_objto   FOREIGN KEY (c_objtoid)   REFERENCES t_objinst (c_id)

CREATE INDEX IX_t_xr_" + relTypeId + "_objfromid ON t_xr_" + relTypeId + @" (c_objfromid, c_objtoid)

CREATE INDEX IX_t_xr_" + relTypeId + "_objtoid   ON t_xr_" + relTypeId + @" (c_objtoid, c_objfromid)

");

      //GRANT SELECT, INSERT, UPDATE, DELETE ON [...] TO spdm_user
      sqlBldr.Append(@"GRANT SELECT, INSERT, UPDATE, DELETE ON t_xr_" + relTypeId + @" TO spdm_user

INSERT INTO t_xr_" + relTypeId + @"
(
    c_descr,
    c_objfromid,
    c_objtoid,
    c_posfrom,
    c_posto,
    c_crtd_by,
    c_crtd_on,
    c_mdfd_by,
    c_mdfd_on" + (isBulk || aAttrDefsNonBulk.Length > 0 ? "," : "") + @"
");

      //INSERT INTO [...]([+dynamic non-bulk columns],[+static bulk column])
      for (int i = 0; i < aAttrDefsNonBulk.Length; i++) {
        // The column list of the INSERT must match the SELECT list below in order and comma
        // placement. Both use the same loop and the same comma rule.
        var attrDef = aAttrDefsNonBulk[i];
        sqlBldr.Append("    c_a_" + attrDef.Id + (isBulk || i < aAttrDefsNonBulk.Length - 1 ? "," : "") + @"
");
      }

      if (isBulk) {
        sqlBldr.Append("    c_bulk" + @"
");
      }

      // c_localid is left out because the identity column assigns it during the insert.
      sqlBldr.Append(@")
SELECT
    ri.c_descr,
    ri.c_objfromid,
    ri.c_objtoid,
    ri.c_posfrom,
    ri.c_posto,
    ri.c_crtd_by,
    ri.c_crtd_on,
    ri.c_mdfd_by,
    ri.c_mdfd_on" + (isBulk || aAttrDefsNonBulk.Length > 0 ? "," : "") + @"
");

      //SELECT [+dynamic non-bulk columns],[+static bulk column]
      for (int i = 0; i < aAttrDefsNonBulk.Length; i++) {
        var attrDef = aAttrDefsNonBulk[i];
        sqlBldr.Append("    ai_" + attrDef.Id + ".c_value" + (isBulk || i < aAttrDefsNonBulk.Length - 1 ? "," : "") + @"
");
      }

      if (isBulk) {
        sqlBldr.Append("    bk.c_content" + @"
");
      }

      // Each non-bulk attribute is joined through its own ai_<id> alias with LEFT OUTER JOIN. A
      // relation with no value for that attribute still gets a row, with NULL in the column.
      sqlBldr.Append("FROM t_relinst ri" + @"
");

      //+dynamic from's in multiple LEFT OUTER JOIN's
      foreach (var attrDef in aAttrDefsNonBulk) {
        sqlBldr.Append("LEFT OUTER JOIN " + getAttrInstTableName(attrDef.AttrType.ValueType) + " ai_" + attrDef.Id + " ON ri.c_id = ai_" + attrDef.Id + ".c_relid AND ai_" + attrDef.Id + ".c_attrdefid = " + attrDef.Id + @"
");
      }
      if (isBulk) {
        sqlBldr.Append(@"LEFT OUTER JOIN t_attrinst_r_bulk bk ON ri.c_id = bk.c_relid
");
      }

      // After the copy, the generic rows for this type are removed. That includes the int, real,
      // date, bulk and untyped attribute instance tables, and finally t_relinst itself.
      sqlBldr.Append(@"WHERE ri.c_reltypeid = " + relTypeId + @"
");

      //DELETE FROM ri (+all attrinst tables)
      sqlBldr.Append(@"
DELETE ai
FROM t_attrinst_r ai
INNER JOIN t_attrdef_r ad ON ad.c_id = ai.c_attrdefid
WHERE ad.c_reltypeid = " + relTypeId + @"

DELETE ai
FROM t_attrinst_r_int ai
INNER JOIN t_attrdef_r ad ON ad.c_id = ai.c_attrdefid
WHERE ad.c_reltypeid = " + relTypeId + @"

DELETE ai
FROM t_attrinst_r_real ai
INNER JOIN t_attrdef_r ad ON ad.c_id = ai.c_attrdefid
WHERE ad.c_reltypeid = " + relTypeId + @"

DELETE ai
FROM t_attrinst_r_date ai
INNER JOIN t_attrdef_r ad ON ad.c_id = ai.c_attrdefid
WHERE ad.c_reltypeid = " + relTypeId + @"

DELETE ai
FROM t_attrinst_r_bulk ai
INNER JOIN t_relinst ri ON ri.c_id = ai.c_relid
WHERE ri.c_reltypeid = " + relTypeId + @"

DELETE
FROM t_relinst
WHERE c_reltypeid = " + relTypeId);
    } else {
      //+all relations and attrinst's
      sqlBldr.Append(@"DECLARE @localid INT
DECLARE @id INT
DECLARE csr_rel CURSOR LOCAL FAST_FORWARD FOR
    SELECT c_localid
    FROM t_xr_" + relTypeId + @"
OPEN csr_rel
FETCH NEXT FROM csr_rel INTO @localid
WHILE @@FETCH_STATUS = 0 BEGIN

    INSERT INTO t_relinst 
    (
        c_descr, 
        c_reltypeid, 
        c_objfromid, 
        c_objtoid, 
        c_posfrom, 
        c_posto, 
        c_crtd_by, 
        c_crtd_on, 
        c_mdfd_by, 
        c_mdfd_on
    )
    SELECT 
        c_descr, 
        " + relTypeId + @",
        c_objfromid, 
        c_objtoid, 
        c_posfrom, 
        c_posto, 
        c_crtd_by, 
        c_crtd_on, 
        c_mdfd_by, 
        c_mdfd_on
    FROM t_xr_" + relTypeId + @"
    WHERE c_localid = @localid

    SET @id = SCOPE_IDENTITY()

");

      //+all attrinst's
      foreach (var attrDef in aAttrDefsNonBulk) {
        // Inside the cursor loop, each row is first inserted into t_relinst under this relation
        // type. SCOPE_IDENTITY then gives the new relation id, @id, which these inserts attach the
        // attribute values to. Null columns produce no attribute instance row.
        sqlBldr.Append("    INSERT INTO " + getAttrInstTableName(attrDef.AttrType.ValueType) + " (c_relid, c_attrdefid, c_value) SELECT @id, " + attrDef.Id + ", c_a_" + attrDef.Id + " FROM t_xr_" + relTypeId + " WHERE c_localid = @localid AND NOT c_a_" + attrDef.Id + @" IS NULL

");
      }
      if (isBulk) {
        sqlBldr.Append("    INSERT INTO t_attrinst_r_bulk (c_relid, c_content) SELECT @id, c_bulk FROM t_xr_" + relTypeId + @" WHERE c_localid = @localid AND NOT c_bulk IS NULL

");
      }
      // Fetches the next row for the next loop pass. Without this fetch, @@FETCH_STATUS would not
      // change and the loop would not end.
      sqlBldr.Append(
@"    FETCH NEXT FROM csr_rel INTO @localid
END
CLOSE csr_rel
DEALLOCATE csr_rel

");

      //DROP TABLE
      sqlBldr.Append("DROP TABLE t_xr_" + relTypeId + @"
");
    }

    sql = sqlBldr.ToString();

    logDdl(sql);
    var cmd = createCommand(conn);
    cmd.CommandText = sql;
    openConnection(conn);
    setTimeout(cmd);
    cmd.ExecuteNonQuery();
  } catch (IceNetRuntimeException) {
    throw;
  } catch (DatabaseImplException) {
    throw;
  } catch (Exception exc) {
    DbXpn.mapException(exc, "PDTX_SCM_RELTP_NEX", () => DbXpn.relTypeNotExists(relTypeId, exc));
    DbXpn.processException(exc);
  } finally {
    closeConnection(conn);
  }
}


/// <summary>
/// Drops the extended relation table for a relation type. It does not touch t_relinst or the
/// attribute instance tables.
/// </summary>
public void RelTypeDelete_Xpm(string id) {
  beginArgCheck();
  ArgSpec.checkStr("id", id, true);
  endArgCheck();
  DbXpn.mustValidate_(id, ArgSpec.isRelTypeId);

  var conn = getConnection();
  try {
    string sql = "DROP TABLE t_xr_" + id + @"
";
    logDdl(sql);
    var cmd = createCommand(conn);
    cmd.CommandText = sql;
    openConnection(conn);
    setTimeout(cmd);
    cmd.ExecuteNonQuery();
  } catch (IceNetRuntimeException) {
    throw;
  } catch (DatabaseImplException) {
    throw;
  } catch (Exception exc) {
    DbXpn.mapException(exc, "PDTX_SCM_RELTP_NEX", () => DbXpn.relTypeNotExists(id, exc));
    DbXpn.processException(exc);
  } finally {
    closeConnection(conn);
  }
}


/// <summary>
/// Deletes extended relation rows whose from-end or to-end object, as chosen by direction, is an
/// instance of one of the given object types.
/// </summary>
public void RelTypeDeleteRolePrepare_Xpm(string relTypeId, Direction direction, string[] aObjTypesDelete) {
  beginArgCheck();
  ArgSpec.checkStr("relTypeId", relTypeId, true);
  ArgSpec.checkObj("aObjTypesDelete", aObjTypesDelete);
  endArgCheck();
  DbXpn.mustValidate_(relTypeId, ArgSpec.isRelTypeId);

  var conn = getConnection();
  try {
    // The relation type id is part of the SQL text, but the object type is passed as the
    // @objtypeid parameter. This lets the same text be run once per listed type.
    string sql =
"DELETE ri" + @"
FROM t_xr_" + relTypeId + @" ri
INNER JOIN t_objinst oi ON ri.c_obj" + (direction == Direction.From ? "from" : "to") + @"id = oi.c_id
WHERE oi.c_objtypeid = @objtypeid
";
    // The connection is opened once for the whole loop. With an empty array, the SQL is still
    // logged and the connection opened, but no command runs.
    logDdl(sql);
    openConnection(conn);

    //loop through objtypes
    foreach (var objTypeId in aObjTypesDelete) {
      // Each entry is validated inside the loop. If validation stops the loop at a later entry,
      // the rows for earlier entries have already been deleted.
      int objTypeId_ = DbXpn.mustValidate_(objTypeId, ArgSpec.isObjTypeId);

      var cmd = createCommand(conn);
      cmd.CommandText = sql;
      addCommandParameter(cmd, "@objtypeid", elssrn, objTypeId_);
      setTimeout(cmd);
      cmd.ExecuteNonQuery();
    }
  } catch (IceNetRuntimeException) {
    throw;
  } catch (DatabaseImplException) {
    throw;
  } catch (Exception exc) {
    DbXpn.mapException(exc, "PDTX_SCM_RELTP_NEX", () => DbXpn.relTypeNotExists(relTypeId, exc));
    DbXpn.processException(exc);
  } finally {
    closeConnection(conn);
  }
}
}
}
