/*
 * Moves attribute and relationship data between the generic attribute-instance tables and per-type
 * dedicated tables (t_xo_<id> for object types, t_xr_<id> for relationship types), and changes
 * those tables' schema. Every public method follows one pattern: log the caller, reject empty ids,
 * require an active transaction, check each id with DbConversions.ParseIdOrThrow, take a
 * connection, build SQL by concatenating the id strings, log it, run it with ExecuteNonQuery, and
 * release the connection in finally. IceNetRuntimeException and DatabaseImplException pass through
 * unchanged. Other exceptions go to DbConversions, in several methods after being checked against
 * specific Oracle error codes through an args object holding the ids.
 */
using System;
using System.Linq;
using System.Text;
using CoreDb = RaltaDor.IceNet.Core.Database;
using CoreDbImpl = RaltaDor.IceNet.Core.Database.Implementation;
using CoreModel = RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Runtime;
using Oracle.ManagedDataAccess.Client;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

//============================= PUBLIC CLASS ===============================
/// <summary>
/// Database access level implementation object
/// </summary>
public partial class OracleDatabase : CoreDbImpl.IDatabase, CoreDb.Query.ICommandFactory
{
	/// <summary>
	/// Copies one attribute's values from the source object type's storage to the target's, then
	/// removes the source copy. Each side is either a dedicated t_xo_ column (extended) or the
	/// generic value table chosen by GetAttrValueTableName(valueType). Only objects whose type is
	/// the target type or one of its subtypes, found through t_objtype_cache, are copied.
	/// </summary>
	public void ObjTypeMoveAttrDef_Xpm(
		string objTypeIdSrc,
		string objTypeIdTgt,
		string attrDefId,
		CoreModel.AttrValueType valueType,
		bool isExtendedSrc,
		bool isExtendedTgt)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.IsNotNullOrEmpty("objTypeIdSrc", objTypeIdSrc, true);
		ArgumentValidator.IsNotNullOrEmpty("objTypeIdTgt", objTypeIdTgt, true);
		ArgumentValidator.IsNotNullOrEmpty("attrDefId", attrDefId, true);

		EnsureTransactionActive();

		// ParseIdOrThrow's result is discarded here, and the original strings are what get
		// concatenated into the SQL.
		DbConversions.ParseIdOrThrow(objTypeIdSrc, ArgumentValidator.ThrowInvalidObjTypeId);
		DbConversions.ParseIdOrThrow(objTypeIdTgt, ArgumentValidator.ThrowInvalidObjTypeId);
		DbConversions.ParseIdOrThrow(attrDefId, ArgumentValidator.ThrowInvalidAttrDefId);

		ExecutePreCommitAction(ToggleState.Off);

		OracleConnection conn = GetConnection();

		try
		{
			// The target column c_a_<attrDefId> has to exist before the UPDATE or INSERT below
			// refers to it, so it is created first.
			if (isExtendedTgt)
			{
				ObjTypeCreateAttrDef_Xpm(objTypeIdTgt, attrDefId, valueType);
			}

			string sql = null;

			// In the both-extended case the UPDATE runs first and fills rows already present in
			// the target table. The INSERT then adds only ids not yet in the target, skipping null
			// values, so each object ends up with a single target row.
			if (isExtendedSrc & isExtendedTgt)
			{
				sql =
					"DECLARE\n" +
					"BEGIN\n" +
					"    UPDATE t_xo_" + objTypeIdTgt + " tgt\n" +
					"    SET tgt.c_a_" + attrDefId + " =\n" +
					"      ( SELECT     src.c_a_" + attrDefId + "\n" +
					"        FROM       t_xo_" + objTypeIdSrc + " src\n" +
					"        WHERE      src.c_id = tgt.c_id )\n" +
					"    WHERE EXISTS\n" +
					"      ( SELECT     *\n" +
					"        FROM       t_xo_" + objTypeIdSrc + " src\n" +
					"        INNER JOIN t_objinst oi ON oi.c_id = src.c_id\n" +
					"        INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
					"        WHERE      src.c_id = tgt.c_id\n" +
					"        AND        otc.c_objtypeid = " + objTypeIdTgt + " );\n" +
					"    \n" +
					"    INSERT\n" +
					"    INTO       t_xo_" + objTypeIdTgt + " ( c_id, c_a_" + attrDefId + ")\n" +
					"    SELECT     src.c_id,\n" +
					"               src.c_a_" + attrDefId + "\n" +
					"    FROM       t_xo_" + objTypeIdSrc + " src\n" +
					"    INNER JOIN t_objinst oi ON oi.c_id = src.c_id\n" +
					"    INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
					"    WHERE      otc.c_objtypeid = " + objTypeIdTgt + "\n" +
					"    AND        src.c_id NOT IN ( SELECT c_id FROM t_xo_" + objTypeIdTgt + " )\n" +
					"    AND NOT    src.c_a_" + attrDefId + " IS NULL;\n" +
					"END;\n";
			}
			else if (!isExtendedSrc & isExtendedTgt)
			{
				// The value comes from the generic table row whose c_attrdefid matches and whose
				// c_objid is the target row's id. The closing DELETE removes every row of this
				// attribute from the generic table, not only the rows that were copied.
				sql =
					"DECLARE\n" +
					"BEGIN\n" +
					"    UPDATE t_xo_" + objTypeIdTgt + " tgt\n" +
					"    SET tgt.c_a_" + attrDefId + " =\n" +
					"      ( SELECT     ai.c_value\n" +
					"        FROM       " + GetAttrValueTableName(valueType) + " ai\n" +
					"        WHERE      ai.c_attrdefid = " + attrDefId + "\n" +
					"        AND        ai.c_objid     = tgt.c_id )\n" +
					"    WHERE EXISTS\n" +
					"      ( SELECT     *\n" +
					"        FROM       " + GetAttrValueTableName(valueType) + " ai\n" +
					"        INNER JOIN t_objinst oi ON oi.c_id = ai.c_objid\n" +
					"        INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
					"        WHERE      ai.c_objid = tgt.c_id\n" +
					"        AND        otc.c_objtypeid = " + objTypeIdTgt + " );\n" +
					"    \n" +
					"    INSERT\n" +
					"    INTO       t_xo_" + objTypeIdTgt + " ( c_id, c_a_" + attrDefId + ")\n" +
					"    SELECT     ai.c_objid,\n" +
					"               ai.c_value\n" +
					"    FROM       " + GetAttrValueTableName(valueType) + " ai\n" +
					"    INNER JOIN t_objinst oi ON oi.c_id = ai.c_objid\n" +
					"    INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
					"    WHERE      otc.c_objtypeid = " + objTypeIdTgt + "\n" +
					"    AND        ai.c_attrdefid = " + attrDefId + "\n" +
					"    AND        ai.c_objid NOT IN ( SELECT c_id FROM t_xo_" + objTypeIdTgt + " );\n" +
					"    \n" +
					"    DELETE\n" +
					"    FROM       " + GetAttrValueTableName(valueType) + "\n" +
					"    WHERE      c_attrdefid = " + attrDefId + ";\n" +
					"END;\n";
			}
			else if (isExtendedSrc && !isExtendedTgt)
			{
				// The generic table has no column to update, so values are only inserted, one row
				// per object of the target type with a non-null source value. The source column
				// itself is dropped later, at the end of the try block.
				sql =
					"DECLARE\n" +
					"BEGIN\n" +
					"    INSERT\n" +
					"    INTO       " + GetAttrValueTableName(valueType) + "\n" +
					"    (\n" +
					"        c_objid,\n" +
					"        c_attrdefid,\n" +
					"        c_value\n" +
					"    )\n" +
					"    SELECT     src.c_id,\n" +
					"               " + attrDefId + ",\n" +
					"               src.c_a_" + attrDefId + "\n" +
					"    FROM       t_xo_" + objTypeIdSrc + " src\n" +
					"    INNER JOIN t_objinst oi ON oi.c_id = src.c_id\n" +
					"    INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
					"    WHERE      otc.c_objtypeid = " + objTypeIdTgt + "\n" +
					"    AND NOT    src.c_a_" + attrDefId + " IS NULL;\n" +
					"END;\n";
			}
			else
			{
				ErrorLogger.LogError(null, "ObjTypeMoveAttrDef_Xpm does not allow !isExtendedSrc && !isExtendedTgt.");
			}

			LogSql(sql);

			OracleCommand cmd = CreateCommand2(conn);
			cmd.CommandText = sql;

			OpenConnection(conn);

			EnsureMinimumCommandTimeout(cmd);
			cmd.ExecuteNonQuery();

			// The source column is dropped only after the copy statement has run, because dropping
			// it earlier would lose the values being moved.
			if (isExtendedSrc)
			{
				ObjTypeDeleteAttrDef_Xpm(objTypeIdSrc, attrDefId);
			}

			return;
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (CoreDbImpl.DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			DbConversions.HandleDatabaseException(ex);
			return;
		}
		finally
		{
			ReleaseConnection(conn);
		}
	}

	/// <summary>
	/// Creates an index on one dedicated attribute column of an object type's table. The ids are
	/// stored in args so that the error handling below can report which id an Oracle error refers
	/// to.
	/// </summary>
	public void ObjTypeCreateAttrDefIndex_Xpm(string objTypeId, string attrDefId)
	{
		ObjTypeIndexArgs args = new ObjTypeIndexArgs();
		args.Procedure = objTypeId;
		args.Owner = attrDefId;

		LogCallerIfDebugEnabled();

		ArgumentValidator.IsNotNullOrEmpty("objTypeId", objTypeId, true);
		ArgumentValidator.IsNotNullOrEmpty("attrDefId", attrDefId, true);

		EnsureTransactionActive();

		DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.ThrowInvalidObjTypeId);
		DbConversions.ParseIdOrThrow(attrDefId, ArgumentValidator.ThrowInvalidAttrDefId);

		OracleConnection conn = GetConnection();

		try
		{
			// Example: objTypeId "12" and attrDefId "7" give index IX_t_xo_12_a_7 on t_xo_12
			// (c_a_7). ObjTypeDeleteAttrDefIndex_Xpm rebuilds the same name to drop the index, so
			// both formats must stay identical.
			string sql =
				"CREATE INDEX IX_t_xo_" + objTypeId + "_a_" + attrDefId + " ON t_xo_" + objTypeId + " (c_a_" + attrDefId + ")\n\n";

			// The statement is logged once as written and once after WrapInPlsqlBlock, so both
			// forms appear in the log.
			LogSql(sql);
			sql = WrapInPlsqlBlock(sql);
			LogSql(sql);

			OracleCommand cmd = CreateCommand2(conn);
			cmd.CommandText = sql;

			OpenConnection(conn);

			EnsureMinimumCommandTimeout(cmd);
			cmd.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (CoreDbImpl.DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			// The error is tested first against ErrorCode20006 with the object-type thrower, then
			// against AttrDefErrorCode with the attribute thrower. Any other error goes to the
			// general handler.
			args.Error = ex;
			DbConversions.HandleOracleError(args.Error, ErrorCode20006, args.ThrowProcedure);
			DbConversions.HandleOracleError(args.Error, AttrDefErrorCode, args.ThrowOwner);
			DbConversions.HandleDatabaseException(args.Error);
			return;
		}
		finally
		{
			ReleaseConnection(conn);
		}

		return;
	}


	/// <summary>
	/// Drops the index created by ObjTypeCreateAttrDefIndex_Xpm, rebuilding its name from the same
	/// two ids. Errors are mapped the same way as when the index is created.
	/// </summary>
	public void ObjTypeDeleteAttrDefIndex_Xpm(string objTypeId, string attrDefId)
	{
		FunctionFault args = new FunctionFault();
		args.Function = objTypeId;
		args.Owner = attrDefId;

		LogCallerIfDebugEnabled();

		ArgumentValidator.IsNotNullOrEmpty("objTypeId", objTypeId, true);
		ArgumentValidator.IsNotNullOrEmpty("attrDefId", attrDefId, true);

		EnsureTransactionActive();

		DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.ThrowInvalidObjTypeId);
		DbConversions.ParseIdOrThrow(attrDefId, ArgumentValidator.ThrowInvalidAttrDefId);

		OracleConnection conn = GetConnection();

		try
		{
			string sql =
				"DROP INDEX IX_t_xo_" + objTypeId + "_a_" + attrDefId + ";\n\n";

			LogSql(sql);
			sql = WrapInPlsqlBlock(sql);
			LogSql(sql);

			OracleCommand cmd = CreateCommand2(conn);
			cmd.CommandText = sql;

			OpenConnection(conn);

			EnsureMinimumCommandTimeout(cmd);
			cmd.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (CoreDbImpl.DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			args.Error = ex;
			DbConversions.HandleOracleError(args.Error, ErrorCode20006, args.ThrowFunction);
			DbConversions.HandleOracleError(args.Error, AttrDefErrorCode, args.ThrowOwner);
			DbConversions.HandleDatabaseException(args.Error);
			return;
		}
		finally
		{
			ReleaseConnection(conn);
		}

		return;
	}

	/// <summary>
	/// Switches a relationship type between generic storage (t_relinst plus attribute tables) and a
	/// dedicated t_xr_&lt;id&gt; table with its own sequence. With isExtended true it creates the
	/// table, copies every relationship of the type into it and deletes the generic rows. With
	/// isExtended false it copies the rows back out, assigning new global ids, and drops the table
	/// and sequence.
	/// </summary>
	public void RelTypeSwitchExtended_Xpm(string relTypeId, bool isExtended)
	{
		ModuleFault args = new ModuleFault();
		args.Module = relTypeId;

		LogCallerIfDebugEnabled();

		ArgumentValidator.IsNotNullOrEmpty("relTypeId", relTypeId, true);

		EnsureTransactionActive();

		DbConversions.ParseIdOrThrow(relTypeId, ArgumentValidator.ThrowInvalidRelTypeId);

		OracleConnection conn = GetConnection();

		try
		{
			CoreDbImpl.RelAttrDefRecord[] a_rec;
			// The type's attribute definitions decide the dedicated table's columns. They are read
			// before any SQL is built, so the CREATE TABLE, INSERT and SELECT lists all come from
			// the same set.
			RelTypeGetAttrDefs(relTypeId, out a_rec);

			// Only the attributes stored in the record (not bulk or table attributes) become c_a_
			// columns of the dedicated table.
			var recordsUnextended = a_rec.Where(delegate (CoreDbImpl.RelAttrDefRecord item) { return item.StorageType == CoreModel.AttrStorageType.Standard; }).ToArray();
			// All definitions are checked here, not just the Standard ones. Any Binary-valued
			// attribute adds one shared c_bulk BLOB column for the whole relationship.
			bool recordsContainsSerializable =
				a_rec.Any(delegate (CoreDbImpl.RelAttrDefRecord item) { return item.AttrType.ValueType == CoreModel.AttrValueType.Binary; });

			if (isExtended)
			{
				StringBuilder sb = new StringBuilder();

				// The sequence starts at 0 and feeds c_localid in the INSERT below, so local ids
				// are numbered per dedicated table and are not the t_relinst c_id values.
				sb.Append(
					"CREATE SEQUENCE sq_xr_" + relTypeId + "\n" +
					"    MINVALUE       0\n" +
					"    START WITH     0\n" +
					"    INCREMENT BY   1\n" +
					"    NOCACHE\n" +
					"    NOCYCLE;\n\n"
					);

				// Trailing commas depend on what follows. Example: Standard attributes 5 and 9
				// with no Binary one give commas after c_mdfd_on and c_a_5 but not after c_a_9.
				// With a Binary attribute, c_a_9 also gets a comma and c_bulk comes last. The
				// INSERT column list and the SELECT list repeat this rule and must keep the same
				// order.
				sb.Append(
					"CREATE TABLE t_xr_" + relTypeId + "\n" +
					"(\n" +
					"    c_localid   NUMBER(9, 0)      NOT NULL,\n" +
					"    c_descr     NVARCHAR2(256),\n" +
					"    c_objfromid NUMBER(9, 0)      NOT NULL,\n" +
					"    c_objtoid   NUMBER(9, 0)      NOT NULL,\n" +
					"    c_posfrom   NUMBER(9, 0)      NOT NULL,\n" +
					"    c_posto     NUMBER(9, 0)      NOT NULL,\n" +
					"    c_crtd_by   NUMBER(9, 0)      NOT NULL,\n" +
					"    c_crtd_on   DATE              NOT NULL,\n" +
					"    c_mdfd_by   NUMBER(9, 0)      NOT NULL,\n" +
					"    c_mdfd_on   DATE              NOT NULL" +
					((recordsContainsSerializable || recordsUnextended.Length != 0) ? "," : "") +
					"\n");

				for (int i = 0; i < recordsUnextended.Length; i++)
				{
					// The column's SQL type comes from the attribute's value type through
					// GetAttrValueDbTypeName, the same mapping RelTypeCreateAttrDef_Xpm uses when
					// it adds a column later.
					string sqlType = GetAttrValueDbTypeName(recordsUnextended[i].AttrType.ValueType);

					sb.Append(
						"    c_a_" + recordsUnextended[i].Id + " " + sqlType +
						((recordsContainsSerializable || (i < recordsUnextended.Length - 1)) ? "," : "") +
						"\n");
				}

				if (recordsContainsSerializable)
				{
					sb.Append(
						"    c_bulk      BLOB\n");
				}

				// Adds a primary key on c_localid, foreign keys from creator and modifier to
				// t_partyinfo and from both endpoints to t_objinst, and one composite index per
				// direction of travel.
				sb.Append(
					");\n\n" +

					"ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT PK_t_xr_" + relTypeId + " PRIMARY KEY (c_localid);\n\n" +

					"ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + "_crtd_by FOREIGN KEY (c_crtd_by) REFERENCES t_partyinfo (c_id);\n\n" +

					"ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + "_mdfd_by FOREIGN KEY (c_mdfd_by) REFERENCES t_partyinfo (c_id);\n\n" +

					"ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + "_objfrom FOREIGN KEY (c_objfromid) REFERENCES t_objinst (c_id);\n\n" +

					"ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + "_objto   FOREIGN KEY (c_objtoid)   REFERENCES t_objinst (c_id);\n\n" +

					"CREATE INDEX IX_t_xr_" + relTypeId + "_objfromid ON t_xr_" + relTypeId + " (c_objfromid, c_objtoid);\n\n" +

					"CREATE INDEX IX_t_xr_" + relTypeId + "_objtoid   ON t_xr_" + relTypeId + " (c_objtoid, c_objfromid);\n\n");

				sb.Append(
					"INSERT INTO t_xr_" + relTypeId + "\n" +
					"(\n" +
					"    c_localid,\n" +
					"    c_descr,\n" +
					"    c_objfromid,\n" +
					"    c_objtoid,\n" +
					"    c_posfrom,\n" +
					"    c_posto,\n" +
					"    c_crtd_by,\n" +
					"    c_crtd_on,\n" +
					"    c_mdfd_by,\n" +
					"    c_mdfd_on" +
					((recordsContainsSerializable || recordsUnextended.Length != 0) ? "," : "") +
					"\n");

				for (int i = 0; i < recordsUnextended.Length; i++)
				{
					sb.Append(
						"    c_a_" + recordsUnextended[i].Id +
						((recordsContainsSerializable || (i < recordsUnextended.Length - 1)) ? "," : "") +
						"\n");
				}

				if (recordsContainsSerializable)
				{
					sb.Append(
						"    c_bulk\n");
				}

				// The SELECT list matches the INSERT columns position by position: the sequence
				// value, the fixed relationship columns, one ai_<id>.c_value per Standard
				// attribute, then bk.c_content.
				sb.Append(
					")\n" +
					"SELECT\n" +
					"    sq_xr_" + relTypeId + ".nextval,\n" +
					"    ri.c_descr,\n" +
					"    ri.c_objfromid,\n" +
					"    ri.c_objtoid,\n" +
					"    ri.c_posfrom,\n" +
					"    ri.c_posto,\n" +
					"    ri.c_crtd_by,\n" +
					"    ri.c_crtd_on,\n" +
					"    ri.c_mdfd_by,\n" +
					"    ri.c_mdfd_on" +
					((recordsContainsSerializable || recordsUnextended.Length != 0) ? "," : "") +
					"\n");

				for (int i = 0; i < recordsUnextended.Length; i++)
				{
					sb.Append(
						"    ai_" + recordsUnextended[i].Id + ".c_value" +
						((recordsContainsSerializable || (i < recordsUnextended.Length - 1)) ? "," : "") +
						"\n");
				}

				if (recordsContainsSerializable)
				{
					sb.Append(
						"    bk.c_content\n");
				}

				sb.Append(
					"FROM t_relinst ri\n");

				// Each Standard attribute gets its own LEFT OUTER JOIN aliased ai_<id>, restricted
				// to its c_attrdefid. A relationship with no value for that attribute still yields
				// a row, with NULL in that column.
				foreach (CoreDbImpl.RelAttrDefRecord recordDef in recordsUnextended)
				{
					CoreDbImpl.RelAttrDefRecord capturedDef = recordDef;
					sb.Append(
						"LEFT OUTER JOIN " + GetAttrInstTableName(capturedDef.AttrType.ValueType) + " ai_" + capturedDef.Id +
						" ON ri.c_id = ai_" + capturedDef.Id + ".c_relid AND ai_" + capturedDef.Id + ".c_attrdefid = " + capturedDef.Id +
						"\n");
				}

				// Bulk content is joined on c_relid alone, so each relationship contributes at
				// most the one c_bulk value the table can hold.
				if (recordsContainsSerializable)
				{
					sb.Append(
						"LEFT OUTER JOIN t_attrinst_r_bulk bk ON ri.c_id = bk.c_relid\n");
				}

				sb.Append(
					"WHERE ri.c_reltypeid = " + relTypeId + ";\n");

				// Generic rows are deleted only after the INSERT has copied them. Attribute and
				// bulk rows go before the t_relinst rows they refer to through their ids. The four
				// attribute tables are listed by name here, while the joins above pick tables
				// through GetAttrInstTableName.
				sb.Append(
					"\n" +
					"DELETE\n" +
					"FROM t_attrinst_r\n" +
					"WHERE c_attrdefid IN\n" +
					"  ( SELECT ad.c_id\n" +
					"    FROM t_attrdef_r ad\n" +
					"    WHERE ad.c_reltypeid = " + relTypeId + ");\n" +
					"\n" +
					"DELETE\n" +
					"FROM t_attrinst_r_int\n" +
					"WHERE c_attrdefid IN\n" +
					"  ( SELECT ad.c_id\n" +
					"    FROM t_attrdef_r ad\n" +
					"    WHERE ad.c_reltypeid = " + relTypeId + ");\n" +
					"\n" +
					"DELETE\n" +
					"FROM t_attrinst_r_real\n" +
					"WHERE c_attrdefid IN\n" +
					"  ( SELECT ad.c_id\n" +
					"    FROM t_attrdef_r ad\n" +
					"    WHERE ad.c_reltypeid = " + relTypeId + ");\n" +
					"\n" +
					"DELETE\n" +
					"FROM t_attrinst_r_date\n" +
					"WHERE c_attrdefid IN\n" +
					"  ( SELECT ad.c_id\n" +
					"    FROM t_attrdef_r ad\n" +
					"    WHERE ad.c_reltypeid = " + relTypeId + ");\n" +
					"\n" +
					"DELETE\n" +
					"FROM t_attrinst_r_bulk\n" +
					"WHERE c_relid IN\n" +
					"  ( SELECT ri.c_id\n" +
					"    FROM t_relinst ri\n" +
					"    WHERE ri.c_reltypeid = " + relTypeId + ");\n" +
					"\n" +
					"DELETE\n" +
					"FROM t_relinst\n" +
					"WHERE c_reltypeid = " + relTypeId + ";\n");

				string sql = sb.ToString();

				LogSql(sql);
				// The whole script — sequence, table, constraints, copy and deletes — is wrapped
				// and sent as one command.
				sql = WrapInPlsqlBlock(sql);
				LogSql(sql);

				OracleCommand cmd = CreateCommand2(conn);
				cmd.CommandText = sql;

				OpenConnection(conn);

				EnsureMinimumCommandTimeout(cmd);
				cmd.ExecuteNonQuery();
			}
			else
			{
				StringBuilder sb = new StringBuilder();

				// This text is already a complete DECLARE…END block, so it is not passed through
				// WrapInPlsqlBlock. The cursor visits each dedicated row and takes a fresh id from
				// sq_relationship, because c_localid values are only local.
				sb.Append(
					"DECLARE\n" +
					"    l_localid NUMBER(9, 0);\n" +
					"    l_id NUMBER(9, 0);\n" +
					"    CURSOR csr_rel IS\n" +
					"        SELECT c_localid\n" +
					"        FROM t_xr_" + relTypeId + ";\n" +
					"BEGIN\n" +
					"    OPEN csr_rel;\n" +
					"    LOOP\n" +
					"        FETCH csr_rel INTO l_localid;\n" +
					"        EXIT WHEN csr_rel%NOTFOUND;\n" +
					"\n" +
					"        SELECT sq_relationship.NEXTVAL INTO l_id FROM dual;\n" +
					"\n" +
					"        INSERT INTO t_relinst \n" +
					"        (\n" +
					"            c_id, \n" +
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
					"            l_id, \n" +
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
					"        WHERE c_localid = l_localid;\n" +
					"\n");

				// For each Standard attribute, a generic row is inserted only when the column is
				// non-null, so NULL columns leave no attribute row behind.
				foreach (CoreDbImpl.RelAttrDefRecord recordDef in recordsUnextended)
				{
					CoreDbImpl.RelAttrDefRecord capturedDef = recordDef;
					sb.Append(
						"        INSERT INTO " + GetAttrInstTableName(capturedDef.AttrType.ValueType) + " (c_relid, c_attrdefid, c_value) SELECT " +
						"l_id, " + capturedDef.Id + ", c_a_" + capturedDef.Id + " FROM t_xr_" + relTypeId + " WHERE c_localid = l_localid AND " +
						"NOT c_a_" + capturedDef.Id + " IS NULL;\n\n");
				}

				if (recordsContainsSerializable)
				{
					sb.Append(
						"        INSERT INTO t_attrinst_r_bulk (c_relid, c_content) SELECT l_id, c_bulk FROM t_xr_" + relTypeId + " WHERE c_localid = l_localid AND NOT c_bulk IS NULL;\n\n");
				}

				sb.Append(
					"    END LOOP;\n" +
					"END;\n\n");

				string sql = sb.ToString();

				LogSql(sql);

				OracleCommand cmd = CreateCommand2(conn);
				cmd.CommandText = sql;

				OpenConnection(conn);

				EnsureMinimumCommandTimeout(cmd);
				cmd.ExecuteNonQuery();

				// The table and sequence are dropped only after the copy command has returned,
				// with the same statements RelTypeDelete_Xpm uses.
				sql =
					"DROP TABLE t_xr_" + relTypeId + ";\n\n" +
					"DROP SEQUENCE sq_xr_" + relTypeId + ";\n\n";

				LogSql(sql);
				sql = WrapInPlsqlBlock(sql);
				LogSql(sql);

				// A second command is created on the connection that is already open, so
				// OpenConnection is not called again.
				cmd = CreateCommand2(conn);
				cmd.CommandText = sql;

				EnsureMinimumCommandTimeout(cmd);
				cmd.ExecuteNonQuery();
			}

			return;
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (CoreDbImpl.DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			args.Error = ex;
			// Errors are checked against ErrorCode20017 with the relationship-type thrower before
			// general handling.
			DbConversions.HandleOracleError(args.Error, ErrorCode20017, args.ThrowModule);
			DbConversions.HandleDatabaseException(args.Error);
			return;
		}
		finally
		{
			ReleaseConnection(conn);
		}
	}

	/// <summary>
	/// Drops a relationship type's dedicated table and sequence. t_relinst and the generic
	/// attribute tables are left untouched.
	/// </summary>
	public void RelTypeDelete_Xpm(string id)
	{
		RelTypeDeleteArgs args = new RelTypeDeleteArgs();
		args.Script = id;

		LogCallerIfDebugEnabled();

		ArgumentValidator.IsNotNullOrEmpty("id", id, true);

		EnsureTransactionActive();

		DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidRelTypeId);

		OracleConnection conn = GetConnection();

		try
		{
			string sql =
				"DROP TABLE t_xr_" + id + ";\n\nDROP SEQUENCE sq_xr_" + id + ";\n\n";

			LogSql(sql);
			sql = WrapInPlsqlBlock(sql);
			LogSql(sql);

			OracleCommand cmd = CreateCommand2(conn);
			cmd.CommandText = sql;

			OpenConnection(conn);

			EnsureMinimumCommandTimeout(cmd);
			cmd.ExecuteNonQuery();

			return;
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (CoreDbImpl.DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			args.Error = ex;
			DbConversions.HandleOracleError(args.Error, ErrorCode20017, args.ThrowScript);
			DbConversions.HandleDatabaseException(args.Error);
			return;
		}
		finally
		{
			ReleaseConnection(conn);
		}
	}

	/// <summary>
	/// Deletes the dedicated-table relationships of a relationship type whose endpoint on the given
	/// side belongs to any of the listed object types. Object types are matched on c_objtypeid
	/// exactly, without the subtype cache. An empty array runs no statement.
	/// </summary>
	public void RelTypeDeleteRolePrepare_Xpm(
		string relTypeId,
		CoreModel.Direction direction,
		string[] aObjTypesDelete)
	{
		RelTypeRoleDeleteArgs args = new RelTypeRoleDeleteArgs();
		args.Trigger = relTypeId;

		LogCallerIfDebugEnabled();

		ArgumentValidator.IsNotNullOrEmpty("relTypeId", relTypeId, true);
		ArgumentValidator.IsNotNull("aObjTypesDelete", aObjTypesDelete);

		EnsureTransactionActive();

		DbConversions.ParseIdOrThrow(relTypeId, ArgumentValidator.ThrowInvalidRelTypeId);

		OracleConnection conn = GetConnection();

		try
		{
			// Direction.From selects c_objfromid and any other value selects c_objtoid. The object
			// type is bound as :objtypeid rather than concatenated, so one SQL text serves every
			// entry.
			string sql =
				"DELETE\n" +
				"FROM t_xr_" + relTypeId + " ri\n" +
				"WHERE ri.c_obj" + (direction == CoreModel.Direction.From ? "from" : "to") +
				"id IN\n" +
				"  ( SELECT oi.c_id\n" +
				"    FROM t_objinst oi\n" +
				"    WHERE oi.c_objtypeid = :objtypeid )\n";

			LogSql(sql);

			OpenConnection(conn);

			foreach (string eachObjTypeId in aObjTypesDelete)
			{
				// Each entry is parsed inside the loop, so an invalid id throws only after the
				// deletes for earlier entries have already run in the transaction.
				int nObjTypeId = DbConversions.ParseIdOrThrow(eachObjTypeId, ArgumentValidator.ThrowInvalidObjTypeId);

				OracleCommand cmd = CreateCommand2(conn);
				cmd.CommandText = sql;

				// The parsed integer, not the original string, is bound, and each pass uses a new
				// command with its own parameter.
				AddInputParameter2(cmd, ":objtypeid", IdParam, nObjTypeId);

				EnsureMinimumCommandTimeout(cmd);
				cmd.ExecuteNonQuery();
			}

			return;
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (CoreDbImpl.DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			args.Error = ex;
			DbConversions.HandleOracleError(args.Error, ErrorCode20017, args.ThrowTrigger);
			DbConversions.HandleDatabaseException(args.Error);
			return;
		}
		finally
		{
			ReleaseConnection(conn);
		}
	}

	/// <summary>
	/// Adds a nullable column c_a_&lt;attrDefId&gt; to a relationship type's dedicated table.
	/// Existing rows hold NULL in the new column until values are written.
	/// </summary>
	public void RelTypeCreateAttrDef_Xpm(string relTypeId, string attrDefId, CoreModel.AttrValueType valueType)
	{
		RelTypeAttrDefArgs args = new RelTypeAttrDefArgs();
		args.Sequence = relTypeId;
		args.Step = attrDefId;

		LogCallerIfDebugEnabled();

		ArgumentValidator.IsNotNullOrEmpty("relTypeId", relTypeId, true);
		ArgumentValidator.IsNotNullOrEmpty("attrDefId", attrDefId, true);

		EnsureTransactionActive();

		DbConversions.ParseIdOrThrow(relTypeId, ArgumentValidator.ThrowInvalidRelTypeId);
		DbConversions.ParseIdOrThrow(attrDefId, ArgumentValidator.ThrowInvalidAttrDefId);

		OracleConnection conn = GetConnection();

		try
		{
			string colTypeSql = GetAttrValueDbTypeName(valueType);

			// The column type comes from GetAttrValueDbTypeName, matching the columns
			// RelTypeSwitchExtended_Xpm creates for Standard attributes.
			string sql =
				"ALTER TABLE t_xr_" + relTypeId + " ADD c_a_" + attrDefId + " " + colTypeSql + " NULL;\n";

			LogSql(sql);
			sql = WrapInPlsqlBlock(sql);
			LogSql(sql);

			OracleCommand cmd = CreateCommand2(conn);
			cmd.CommandText = sql;

			OpenConnection(conn);

			EnsureMinimumCommandTimeout(cmd);
			cmd.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (CoreDbImpl.DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			// The error is tested against ErrorCode20017 with the relationship-type thrower, then
			// against AttrDefErrorCode with the attribute thrower, before general handling.
			args.Error = ex;
			DbConversions.HandleOracleError(args.Error, ErrorCode20017, args.ThrowSequence);
			DbConversions.HandleOracleError(args.Error, AttrDefErrorCode, args.ThrowStep);
			DbConversions.HandleDatabaseException(args.Error);
			return;
		}
		finally
		{
			ReleaseConnection(conn);
		}

		return;
	}

}//class
