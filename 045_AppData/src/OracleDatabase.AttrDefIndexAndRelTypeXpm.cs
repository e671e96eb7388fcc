/*
 * Builds Oracle SQL scripts as text and runs them, either to add or drop one attribute's index on
 * a t_xo_<objTypeId> table, or to move a relationship type's rows between the shared t_relinst and
 * attribute-instance tables and a dedicated t_xr_<relTypeId> table with its own sequence, or to
 * drop that table and sequence. Every method follows the same steps: trace the caller, check the
 * arguments, require an active transaction, check the ids with ParseIntOrNotify, and then log and
 * run the script on a fresh connection. The connection is released in finally. The library's own
 * exception types pass through unchanged, and any other exception is matched against specific
 * Oracle error codes before the generic handler runs.
 */
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Schema;
using RaltaDor.IceNet.Core.Database.Manage;
using System.Data.OracleClient;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Data;
using RaltaDor.IceNet.Core.Common;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Database.Base;
using RaltaDor.IceNet.Core.Report;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.CoreImpl.Database.Diff;

namespace App.Data
{
    public partial class OracleDatabase: 
        RaltaDor.IceNet.Core.Database.Implementation.IDatabase,
        RaltaDor.IceNet.Core.Database.Query.ICommandFactory
    {
        /// <summary>
        /// Builds the index name from both ids and puts it on the attribute column, so objTypeId
        /// "12" and attrDefId "7" give CREATE INDEX IX_t_xo_12_a_7 ON t_xo_12 (c_a_7).
        /// </summary>
        public void ObjTypeCreateAttrDefIndex_Xpm(
            string objTypeId,
            string attrDefId)
        {
            // Keeps the arguments in one object so that the error-message lambdas in the catch
            // block can read them.
            var args = new
            {
                objTypeId = objTypeId,
                attrDefId = attrDefId,
            };
            TraceCaller();
            ArgumentChecker.RequireArgument("objTypeId", args.objTypeId, true);
            ArgumentChecker.RequireArgument("attrDefId", args.attrDefId, true);
            RequireActiveTransaction();
            // Both ids go through ParseIntOrNotify, each with its own format handler, because they
            // are pasted straight into the SQL text below.
            ModelDbMappings.ParseIntOrNotify(args.objTypeId, new ModelDbMappings.NotFoundHandler
            (ArgumentChecker.ObjTypeIdFormat));
            ModelDbMappings.ParseIntOrNotify(args.attrDefId, new ModelDbMappings.NotFoundHandler
            (ArgumentChecker.AttrDefIdPattern));
            OracleConnection conn = CreateConnection();
            try
            {
                string script =
                    $"CREATE INDEX IX_t_xo_{args.objTypeId}_a_{args.attrDefId} ON t_xo_{args.objTypeId} (c_a_{args.attrDefId});\n\n";
                LogSql(script);
                // The script is logged once as written and once after BuildExecuteImmediateBlock
                // has wrapped it, so both the plain DDL and the text actually sent appear in the
                // log.
                script = BuildExecuteImmediateBlock(script);
                LogSql(script);
                OracleCommand cmd = CreateCommand(conn);
                cmd.CommandText = script;
                // The connection is opened only once the command text is ready, and the minimum
                // timeout is applied before running it.
                OpenConnectionInternal(conn);
                EnsureMinimumTimeout(cmd);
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
            catch (Exception exc)
            {
                var c_maincontext = new
                {
                    args = args,
                    exc = exc,
                };
                // Each HandleOracleError call tests the exception against one error code, and the
                // lambda builds the detail text that names the argument involved; the object-type
                // code is tried first, then the attribute code.
                ModelDbMappings.HandleOracleError(c_maincontext.exc, ErrorCode20006, new ModelDbMappings.ErrorAction
                                    (() => $"objTypeId={c_maincontext.args.objTypeId}"));
                ModelDbMappings.HandleOracleError(c_maincontext.exc, AttrFailureCode, new ModelDbMappings.ErrorAction
                                    (() => $"attrDefId={c_maincontext.args.attrDefId}"));
                // Reached when neither specific code applied, and passes the exception on to the
                // generic database handler.
                ModelDbMappings.HandleDatabaseException(c_maincontext.exc);
            }
            finally
            {
                // Runs on success and on failure alike, so a connection is never left held.
                ReleaseConnectionInternal(conn);
            }
        }
        /// <summary>
        /// Drops the index that ObjTypeCreateAttrDefIndex_Xpm created, so the
        /// IX_t_xo_&lt;objTypeId&gt;_a_&lt;attrDefId&gt; naming must stay the same in both methods.
        /// </summary>
        public void ObjTypeDeleteAttrDefIndex_Xpm(
            string objTypeId,
            string attrDefId)
        {
            var args = new
            {
                objTypeId = objTypeId,
                attrDefId = attrDefId,
            };
            TraceCaller();
            ArgumentChecker.RequireArgument("objTypeId", args.objTypeId, true);
            ArgumentChecker.RequireArgument("attrDefId", args.attrDefId, true);
            RequireActiveTransaction();
            ModelDbMappings.ParseIntOrNotify(args.objTypeId, new ModelDbMappings.NotFoundHandler
            (ArgumentChecker.ObjTypeIdFormat));
            ModelDbMappings.ParseIntOrNotify(args.attrDefId, new ModelDbMappings.NotFoundHandler
            (ArgumentChecker.AttrDefIdPattern));
            OracleConnection conn = CreateConnection();
            try
            {
                string script =
                    $"DROP INDEX IX_t_xo_{args.objTypeId}_a_{args.attrDefId};\n\n";
                LogSql(script);
                script = BuildExecuteImmediateBlock(script);
                LogSql(script);
                OracleCommand cmd = CreateCommand(conn);
                cmd.CommandText = script;
                OpenConnectionInternal(conn);
                EnsureMinimumTimeout(cmd);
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
            catch (Exception exc)
            {
                var c_maincontext = new
                {
                    args = args,
                    exc = exc,
                };
                ModelDbMappings.HandleOracleError(c_maincontext.exc, ErrorCode20006, new ModelDbMappings.ErrorAction
                                    (() => $"objTypeId={c_maincontext.args.objTypeId}"));
                ModelDbMappings.HandleOracleError(c_maincontext.exc, AttrFailureCode, new ModelDbMappings.ErrorAction
                                    (() => $"attrDefId={c_maincontext.args.attrDefId}"));
                ModelDbMappings.HandleDatabaseException(c_maincontext.exc);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }
        /// <summary>
        /// With isExtended true, creates t_xr_&lt;relTypeId&gt; and its sequence, copies every
        /// relationship of this type together with its attribute values into the new table, and
        /// then deletes the originals. With false, copies the rows back into t_relinst and the
        /// attribute-instance tables and drops the table and sequence.
        /// </summary>
        public void RelTypeSwitchExtended_Xpm(
            string relTypeId,
            bool isExtended)
        {
            var args = new
            {
                relTypeId = relTypeId,
            };
            TraceCaller();
            ArgumentChecker.RequireArgument("relTypeId", args.relTypeId, true);
            RequireActiveTransaction();
            ModelDbMappings.ParseIntOrNotify(args.relTypeId, new ModelDbMappings.NotFoundHandler
            (ArgumentChecker.RelTypeIdFormat));
            OracleConnection conn = CreateConnection();
            try
            {
                RelAttrDefRecord[] attrDefs;
                // Splits the type's attribute definitions: each one outside the Binary family gets
                // its own c_a_<id> column, and any Binary one at all turns on a single shared
                // c_bulk BLOB column.
                RelTypeGetAttrDefs(args.relTypeId, out attrDefs);
                // For example, definitions 3 and 8 outside the Binary family and 5 in it give
                // definableTypeArray [3, 8] and hasBulk true, so the columns are c_a_3, c_a_8 and
                // c_bulk.
                var definableTypeArray = attrDefs.Where(x =>
                                       AttrTypeHelper.CvtValueTypeToFamily(x.AttrType.ValueType) != AttrValueTypeFamily.Binary).ToArray();
                bool hasBulk = attrDefs.Any(x =>
                                       AttrTypeHelper.CvtValueTypeToFamily(x.AttrType.ValueType) == AttrValueTypeFamily.Binary);
                if (isExtended)
                {
                    var script1 = new StringBuilder();
                    // The sequence starts at 0 and supplies c_localid through nextval in the
                    // INSERT ... SELECT below.
                    script1.Append(
                    $@"CREATE SEQUENCE sq_xr_{args.relTypeId}
    MINVALUE       0
    START WITH     0
    INCREMENT BY   1
    NOCACHE
    NOCYCLE;

");
                    // The last fixed column gets a trailing comma only when an attribute column or
                    // c_bulk follows it; with no attributes the list ends at c_mdfd_on.
                    script1.Append(
                    $@"CREATE TABLE t_xr_{args.relTypeId}
(
    c_localid   NUMBER(9, 0)      NOT NULL,
    c_descr     NVARCHAR2(256),
    c_objfromid NUMBER(9, 0)      NOT NULL,
    c_objtoid   NUMBER(9, 0)      NOT NULL,
    c_posfrom   NUMBER(9, 0)      NOT NULL,
    c_posto     NUMBER(9, 0)      NOT NULL,
    c_crtd_by   NUMBER(9, 0)      NOT NULL,
    c_crtd_on   DATE              NOT NULL,
    c_mdfd_by   NUMBER(9, 0)      NOT NULL,
    c_mdfd_on   DATE              NOT NULL{(hasBulk || definableTypeArray.Length != 0 ? "," : "")}
"
                    );
                    for (int i = 0; i < definableTypeArray.Length; i++)
                    {
                        var e = definableTypeArray[i];
                        // GetOracleColumnType turns the attribute's value type into the Oracle
                        // column type.
                        var oracleTypeStr = GetOracleColumnType(e.AttrType.ValueType);
                        // Puts a comma after each attribute column except the last, and after the
                        // last too when c_bulk follows; with [3, 8] and hasBulk, both c_a_3 and
                        // c_a_8 get commas and c_bulk gets none.
                        script1.Append($"    c_a_{e.Id} {oracleTypeStr}{(hasBulk || i < definableTypeArray.Length - 1 ? "," : "")}\n");
                    }
                    if (hasBulk)
                    {
                        script1.Append("    c_bulk      BLOB\n");
                    }
                    // Adds the primary key on c_localid, foreign keys to t_partyinfo and
                    // t_objinst, and two indexes that lead with each end of the relationship, one
                    // for each direction of lookup.
                    script1.Append(
                    $@");

ALTER TABLE t_xr_{args.relTypeId} ADD CONSTRAINT PK_t_xr_{args.relTypeId} PRIMARY KEY (c_localid);

ALTER TABLE t_xr_{args.relTypeId} ADD CONSTRAINT FK_t_xr_{args.relTypeId}_crtd_by FOREIGN KEY (c_crtd_by) REFERENCES t_partyinfo (c_id);

ALTER TABLE t_xr_{args.relTypeId} ADD CONSTRAINT FK_t_xr_{args.relTypeId}_mdfd_by FOREIGN KEY (c_mdfd_by) REFERENCES t_partyinfo (c_id);

ALTER TABLE t_xr_{args.relTypeId} ADD CONSTRAINT FK_t_xr_{args.relTypeId}_objfrom FOREIGN KEY (c_objfromid) REFERENCES t_objinst (c_id);

ALTER TABLE t_xr_{args.relTypeId} ADD CONSTRAINT FK_t_xr_{args.relTypeId}_objto   FOREIGN KEY (c_objtoid)   REFERENCES t_objinst (c_id);

CREATE INDEX IX_t_xr_{args.relTypeId}_objfromid ON t_xr_{args.relTypeId} (c_objfromid, c_objtoid);

CREATE INDEX IX_t_xr_{args.relTypeId}_objtoid   ON t_xr_{args.relTypeId} (c_objtoid, c_objfromid);

"
                    );
                    // The INSERT column list and the SELECT list below are built by loops over the
                    // same array in the same order, so the columns and values stay paired; change
                    // both together.
                    script1.Append(
                    $@"INSERT INTO t_xr_{args.relTypeId}
(
    c_localid,
    c_descr,
    c_objfromid,
    c_objtoid,
    c_posfrom,
    c_posto,
    c_crtd_by,
    c_crtd_on,
    c_mdfd_by,
    c_mdfd_on{(hasBulk || definableTypeArray.Length != 0 ? "," : "")}
");
                    for (int i = 0; i < definableTypeArray.Length; i++)
                    {
                        var e = definableTypeArray[i];
                        script1.Append($"    c_a_{e.Id}{(hasBulk || i < definableTypeArray.Length - 1 ? "," : "")}\n");
                    }
                    if (hasBulk)
                    {
                        script1.Append("    c_bulk\n");
                    }
                    script1.Append(
                    $@")
SELECT
    sq_xr_{args.relTypeId}.nextval,
    ri.c_descr,
    ri.c_objfromid,
    ri.c_objtoid,
    ri.c_posfrom,
    ri.c_posto,
    ri.c_crtd_by,
    ri.c_crtd_on,
    ri.c_mdfd_by,
    ri.c_mdfd_on{(hasBulk || definableTypeArray.Length != 0 ? "," : "")}
");
                    // The alias ai_<id> must match the alias given to that attribute's join in the
                    // FROM clause.
                    for (int i = 0; i < definableTypeArray.Length; i++)
                    {
                        var e = definableTypeArray[i];
                        var idStr = e.Id;
                        script1.Append($"    ai_{idStr}.c_value{(hasBulk || i < definableTypeArray.Length - 1 ? "," : "")}\n");
                    }
                    if (hasBulk)
                    {
                        script1.Append("    bk.c_content\n");
                    }
                    script1.Append("FROM t_relinst ri\n");
                    // Left outer joins keep relationships that have no value for an attribute,
                    // which then get NULL in that column. GetAttrInstanceReadTable picks the
                    // joined table from the value type, and the c_attrdefid test keeps one
                    // definition per join.
                    foreach (var r in definableTypeArray)
                    {
                        var idStr = r.Id;
                        script1.Append($"LEFT OUTER JOIN {GetAttrInstanceReadTable(r.AttrType.ValueType)} ai_{idStr} ON ri.c_id = ai_{idStr}.c_relid AND ai_{idStr}.c_attrdefid = {idStr}\n");
                    }
                    if (hasBulk)
                    {
                        // The bulk table is joined on c_relid alone, so it is joined once however
                        // many Binary definitions exist.
                        script1.Append($"LEFT OUTER JOIN t_attrinst_r_bulk bk ON ri.c_id = bk.c_relid\n");
                    }
                    // Copies only the relationships of this type.
                    script1.Append($"WHERE ri.c_reltypeid = {args.relTypeId};\n");
                    // After the copy, this removes the type's attribute values from t_attrinst_r
                    // and its int, real and date tables by definition, and the bulk values by
                    // relationship id. The bulk delete must run before the t_relinst delete,
                    // because its subquery finds the relationship ids in t_relinst.
                    script1.Append(
                    $@"
DELETE
FROM t_attrinst_r
WHERE c_attrdefid IN
  ( SELECT ad.c_id
    FROM t_attrdef_r ad
    WHERE ad.c_reltypeid = {args.relTypeId});

DELETE
FROM t_attrinst_r_int
WHERE c_attrdefid IN
  ( SELECT ad.c_id
    FROM t_attrdef_r ad
    WHERE ad.c_reltypeid = {args.relTypeId});

DELETE
FROM t_attrinst_r_real
WHERE c_attrdefid IN
  ( SELECT ad.c_id
    FROM t_attrdef_r ad
    WHERE ad.c_reltypeid = {args.relTypeId});

DELETE
FROM t_attrinst_r_date
WHERE c_attrdefid IN
  ( SELECT ad.c_id
    FROM t_attrdef_r ad
    WHERE ad.c_reltypeid = {args.relTypeId});

DELETE
FROM t_attrinst_r_bulk
WHERE c_relid IN
  ( SELECT ri.c_id
    FROM t_relinst ri
    WHERE ri.c_reltypeid = {args.relTypeId});

DELETE
FROM t_relinst
WHERE c_reltypeid = {args.relTypeId};
");

                    var script = script1.ToString();

                    LogSql(script);
                    // The whole script, DDL, copy and deletes together, is wrapped into one block
                    // and sent as a single command.
                    script = BuildExecuteImmediateBlock(script);
                    LogSql(script);
                    OracleCommand cmd = CreateCommand(conn);
                    cmd.CommandText = script;
                    OpenConnectionInternal(conn);
                    EnsureMinimumTimeout(cmd);
                    cmd.ExecuteNonQuery();
                }
                else
                {
                    // Goes through the t_xr rows with a cursor. Each row takes a new id from
                    // sq_relationship and goes back into t_relinst under this type, and l_localid
                    // links the attribute inserts that follow to the same source row.
                    var script1 = new StringBuilder();
                    script1.Append(
                    $@"DECLARE
    l_localid NUMBER(9, 0);
    l_id NUMBER(9, 0);
    CURSOR csr_rel IS
        SELECT c_localid
        FROM t_xr_{args.relTypeId};
BEGIN
    OPEN csr_rel;
    LOOP
        FETCH csr_rel INTO l_localid;
        EXIT WHEN csr_rel%NOTFOUND;

        SELECT sq_relationship.NEXTVAL INTO l_id FROM dual;

        INSERT INTO t_relinst 
        (
            c_id, 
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
            l_id, 
            c_descr, 
            {args.relTypeId},
            c_objfromid, 
            c_objtoid, 
            c_posfrom, 
            c_posto, 
            c_crtd_by, 
            c_crtd_on, 
            c_mdfd_by, 
            c_mdfd_on
        FROM t_xr_{args.relTypeId}
        WHERE c_localid = l_localid;

"
                    );
                    // One INSERT per definition outside the Binary family copies that row's column
                    // into the matching attribute-instance table, and NULL columns are skipped, so
                    // no empty value rows are created.
                    foreach (var r in definableTypeArray)
                    {
                        var id = r.Id;
                        script1.Append(
                        $"        INSERT INTO {GetAttrInstanceReadTable(r.AttrType.ValueType)} (c_relid, c_attrdefid, c_value) SELECT l_id, {id}, c_a_{id} FROM t_xr_{args.relTypeId} WHERE c_localid = l_localid AND NOT c_a_{id} IS NULL;\n\n"
                        );
                    }
                    if (hasBulk)
                    {
                        script1.Append(
                        $"        INSERT INTO t_attrinst_r_bulk (c_relid, c_content) SELECT l_id, c_bulk FROM t_xr_{args.relTypeId} WHERE c_localid = l_localid AND NOT c_bulk IS NULL;\n\n"
                        );
                    }
                    script1.Append(
                    $@"    END LOOP;
END;

");
                    // This text is already a complete PL/SQL block, so it runs without going
                    // through BuildExecuteImmediateBlock.
                    var script = script1.ToString();

                    LogSql(script);
                    OracleCommand cmd = CreateCommand(conn);
                    cmd.CommandText = script;
                    OpenConnectionInternal(conn);
                    EnsureMinimumTimeout(cmd);
                    cmd.ExecuteNonQuery();

                    // The table and sequence are dropped in a second command, after the cursor
                    // block has copied every row out of them.
                    script1 = new StringBuilder();
                    script1.Append(
                    $@"DROP TABLE t_xr_{args.relTypeId};

DROP SEQUENCE sq_xr_{args.relTypeId};

");
                    script = script1.ToString();

                    LogSql(script);
                    script = BuildExecuteImmediateBlock(script);
                    LogSql(script);
                    cmd = CreateCommand(conn);
                    cmd.CommandText = script;

                    // The connection is still open from the first command in this branch, so it
                    // isn't opened again here.
                    EnsureMinimumTimeout(cmd);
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
            catch (Exception exc)
            {
                var c_maincontext = new
                {
                    args = args,
                    exc = exc,
                };
                // Only error code 20017 is mapped here, reported against relTypeId.
                ModelDbMappings.HandleOracleError(c_maincontext.exc, ErrorCode20017, new ModelDbMappings.ErrorAction
                                    (() => $"relTypeId={c_maincontext.args.relTypeId}"));
                ModelDbMappings.HandleDatabaseException(c_maincontext.exc);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }
        /// <summary>
        /// Drops only the dedicated table and sequence for the given relationship type; no rows are
        /// copied back into t_relinst first.
        /// </summary>
        public void RelTypeDelete_Xpm(
            string id)
        {
            var args = new
            {
                id = id,
            };
            TraceCaller();
            ArgumentChecker.RequireArgument("id", args.id, true);
            RequireActiveTransaction();
            ModelDbMappings.ParseIntOrNotify(args.id, new ModelDbMappings.NotFoundHandler
            (ArgumentChecker.RelTypeIdFormat));
            OracleConnection conn = CreateConnection();
            try
            {
                // Uses the same t_xr_<id> and sq_xr_<id> names that RelTypeSwitchExtended_Xpm
                // creates.
                string script =
                    $"DROP TABLE t_xr_{args.id};\n\nDROP SEQUENCE sq_xr_{args.id};\n\n";
                LogSql(script);
                script = BuildExecuteImmediateBlock(script);
                LogSql(script);
                OracleCommand cmd = CreateCommand(conn);
                cmd.CommandText = script;
                OpenConnectionInternal(conn);
                EnsureMinimumTimeout(cmd);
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
            catch (Exception exc)
            {
                var c_maincontext = new
                {
                    args = args,
                    exc = exc,
                };
                ModelDbMappings.HandleOracleError(c_maincontext.exc, ErrorCode20017, new ModelDbMappings.ErrorAction
                                    (() => $"id={c_maincontext.args.id}"));
                ModelDbMappings.HandleDatabaseException(c_maincontext.exc);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }
    }
}
