/*
 * Changes the schema of the per-relation-type tables and reads or deletes relations and stored
 * attribute values of objects, all over Oracle connections of the same database object. Every
 * method validates its ids first and takes a connection before its try block. Within the try block
 * it builds SQL text, logs it, creates a command, opens the connection and executes. The finally
 * block releases the connection. IceNetRuntimeException and DatabaseImplException pass through
 * unchanged. Any other exception goes first to HandleOracleError for the specific error codes,
 * where the method uses them, and then to HandleDatabaseException. The schema-changing and
 * deleting methods call EnsureTransactionActive before touching the database; the reading methods
 * do not.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using IceNet = RaltaDor.IceNet;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory {

	/// <summary>
	/// Adds a nullable BLOB column c_bulk to the relation table t_xr_&lt;id&gt;, and
	/// RelTypeDeleteBulk_Xpm drops it again.
	/// </summary>
	public void RelTypeCreateBulk_Xpm(string id) {
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckNotNull("id", id, true);

		EnsureTransactionActive();

		// The parsed value is discarded; the call is kept only as a check, because the id is
		// concatenated into DDL text, and a table name cannot be supplied as a bind parameter.
		DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidRelTypeId);

		var connection = GetConnection();

		try {
			// For id "12" this yields "ALTER TABLE t_xr_12 ADD c_bulk BLOB NULL;". It is logged
			// once as written and once more after WrapInPlsqlBlock.
			string sSql = "ALTER TABLE t_xr_" + id + " ADD c_bulk BLOB NULL;\n";
			LogSql(sSql);
			sSql = WrapInPlsqlBlock(sSql);
			LogSql(sSql);

			OracleCommand command = CreateCommand2(connection);
			command.CommandText = sSql;

			OpenConnection(connection);
			// The timeout is adjusted only after the connection is opened and just before
			// execution, so the DDL is not cut off by a short default command timeout.
			EnsureMinimumCommandTimeout(command);
			command.ExecuteNonQuery();
		} catch (IceNet.Core.Runtime.IceNetRuntimeException) {
			throw;
		} catch (DatabaseImplException) {
			throw;
		} catch (Exception exXpm) {
			// The id is passed as a lambda, so the text for error ErrorCode20017 is produced only
			// when the handler asks for it.
			DbConversions.HandleOracleError(exXpm, ErrorCode20017, () => id);
			DbConversions.HandleDatabaseException(exXpm);
		} finally {
			// Runs on every path, including the rethrows above, so a connection taken by
			// GetConnection is always handed back.
			ReleaseConnection(connection);
		}
	}

	/// <summary>
	/// Drops the attribute column c_a_&lt;attrDefId&gt; from t_xr_&lt;id&gt;. For id "7" and
	/// attrDefId "31" the statement is "ALTER TABLE t_xr_7 DROP COLUMN c_a_31;".
	/// </summary>
	public void RelTypeDeleteAttrDef_Xpm(string id, string attrDefId) {
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckNotNull("id", id, true);
		ArgumentValidator.CheckNotNull("attrDefId", attrDefId, true);

		EnsureTransactionActive();

		DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidRelTypeId);
		DbConversions.ParseIdOrThrow(attrDefId, ArgumentValidator.ThrowInvalidAttrDefId);

		var connection = GetConnection();

		try {
			string sSql = "ALTER TABLE t_xr_" + id + " DROP COLUMN c_a_" + attrDefId + ";\n";
			LogSql(sSql);
			sSql = WrapInPlsqlBlock(sSql);
			LogSql(sSql);

			OracleCommand command = CreateCommand2(connection);
			command.CommandText = sSql;

			OpenConnection(connection);
			EnsureMinimumCommandTimeout(command);
			command.ExecuteNonQuery();
		} catch (IceNet.Core.Runtime.IceNetRuntimeException) {
			throw;
		} catch (DatabaseImplException) {
			throw;
		} catch (Exception exXpm) {
			DbConversions.HandleOracleError(exXpm, ErrorCode20017, () => id);
			// The relation-type error code is tried before the attribute-definition code, and each
			// is tied to its own id.
			DbConversions.HandleOracleError(exXpm, AttrDefErrorCode, () => attrDefId);
			DbConversions.HandleDatabaseException(exXpm);
		} finally {
			ReleaseConnection(connection);
		}
	}

	/// <summary>
	/// Drops the c_bulk column that RelTypeCreateBulk_Xpm adds, following the same validation,
	/// wrapping and error steps.
	/// </summary>
	public void RelTypeDeleteBulk_Xpm(string id) {
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckNotNull("id", id, true);

		EnsureTransactionActive();

		DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidRelTypeId);

		var connection = GetConnection();

		try {
			string sSql = "ALTER TABLE t_xr_" + id + " DROP COLUMN c_bulk;\n";
			LogSql(sSql);
			sSql = WrapInPlsqlBlock(sSql);
			LogSql(sSql);

			OracleCommand command = CreateCommand2(connection);
			command.CommandText = sSql;

			OpenConnection(connection);
			EnsureMinimumCommandTimeout(command);
			command.ExecuteNonQuery();
		} catch (IceNet.Core.Runtime.IceNetRuntimeException) {
			throw;
		} catch (DatabaseImplException) {
			throw;
		} catch (Exception exXpm) {
			DbConversions.HandleOracleError(exXpm, ErrorCode20017, () => id);
			DbConversions.HandleDatabaseException(exXpm);
		} finally {
			ReleaseConnection(connection);
		}
	}

	public void RelTypeCreateAttrDefIndex_Xpm(string relTypeId, string attrDefId) {
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckNotNull("relTypeId", relTypeId, true);
		ArgumentValidator.CheckNotNull("attrDefId", attrDefId, true);

		EnsureTransactionActive();

		DbConversions.ParseIdOrThrow(relTypeId, ArgumentValidator.ThrowInvalidRelTypeId);
		DbConversions.ParseIdOrThrow(attrDefId, ArgumentValidator.ThrowInvalidAttrDefId);

		var connection = GetConnection();

		try {
			// For relTypeId "5" and attrDefId "9" this gives "CREATE INDEX IX_t_xr_5_a_9 ON t_xr_5
			// (c_a_9);". RelTypeDeleteAttrDefIndex_Xpm must build exactly the same name to drop
			// it.
			string sSql = "CREATE INDEX IX_t_xr_" + relTypeId + "_a_" + attrDefId + " ON t_xr_" + relTypeId + " (c_a_" + attrDefId + ");\n";
			LogSql(sSql);
			sSql = WrapInPlsqlBlock(sSql);
			LogSql(sSql);

			OracleCommand command = CreateCommand2(connection);
			command.CommandText = sSql;

			OpenConnection(connection);
			EnsureMinimumCommandTimeout(command);
			command.ExecuteNonQuery();
		} catch (IceNet.Core.Runtime.IceNetRuntimeException) {
			throw;
		} catch (DatabaseImplException) {
			throw;
		} catch (Exception exXpm) {
			DbConversions.HandleOracleError(exXpm, ErrorCode20017, () => relTypeId);
			DbConversions.HandleOracleError(exXpm, AttrDefErrorCode, () => attrDefId);
			DbConversions.HandleDatabaseException(exXpm);
		} finally {
			ReleaseConnection(connection);
		}
	}

	public void RelTypeDeleteAttrDefIndex_Xpm(string relTypeId, string attrDefId) {
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckNotNull("relTypeId", relTypeId, true);
		ArgumentValidator.CheckNotNull("attrDefId", attrDefId, true);

		EnsureTransactionActive();

		DbConversions.ParseIdOrThrow(relTypeId, ArgumentValidator.ThrowInvalidRelTypeId);
		DbConversions.ParseIdOrThrow(attrDefId, ArgumentValidator.ThrowInvalidAttrDefId);

		var connection = GetConnection();

		try {
			// The index name must match the pattern in RelTypeCreateAttrDefIndex_Xpm, or Oracle
			// will not find the index.
			string sSql = "DROP INDEX IX_t_xr_" + relTypeId + "_a_" + attrDefId + ";\n";
			LogSql(sSql);
			sSql = WrapInPlsqlBlock(sSql);
			LogSql(sSql);

			OracleCommand command = CreateCommand2(connection);
			command.CommandText = sSql;

			OpenConnection(connection);
			EnsureMinimumCommandTimeout(command);
			command.ExecuteNonQuery();
		} catch (IceNet.Core.Runtime.IceNetRuntimeException) {
			throw;
		} catch (DatabaseImplException) {
			throw;
		} catch (Exception exXpm) {
			DbConversions.HandleOracleError(exXpm, ErrorCode20017, () => relTypeId);
			DbConversions.HandleOracleError(exXpm, AttrDefErrorCode, () => attrDefId);
			DbConversions.HandleDatabaseException(exXpm);
		} finally {
			ReleaseConnection(connection);
		}
	}

	/// <summary>
	/// Returns every arc of one relation type that touches object id, with the object at the other
	/// end, its audit names and its lock holder, in stored position order.
	/// </summary>
	public void ObjectGetRels_Xpm(string id, string relTypeId, RelDirection direction, out RelArcRecord[] aArcs) {
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckNotNull("id", id, true);
		ArgumentValidator.CheckNotNull("relTypeId", relTypeId, true);

		// Only the object id is kept as a number, because it is bound as a parameter; relTypeId is
		// only checked, since it becomes part of a table name.
		int iIdInt32 = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidObjectId);
		DbConversions.ParseIdOrThrow(relTypeId, ArgumentValidator.ThrowInvalidRelTypeId);

		var lArcRecords = new List<RelArcRecord>();

		var connection = GetConnection();

		try {
			string sSql;
			// The direction flips three column names. Forward filters on c_objfromid, joins the
			// object at c_objtoid and orders by c_posto; Backward swaps from and to in all three
			// places. The SELECT column order must stay in step with the ordinals 0 to 16 read
			// below.
			sSql = string.Join("\n", new string[] {
				"SELECT\t\t\t ri.c_localid,",
				"\t\t\t\t ri.c_descr,",
				"\t\t\t\t oi.c_id,",
				"\t\t\t\t rc.c_name,",
				"\t\t\t\t ri.c_crtd_on,",
				"\t\t\t\t rm.c_name,",
				"\t\t\t\t ri.c_mdfd_on,",
				"\t\t\t\t oi.c_objtypeid,",
				"\t\t\t\t oi.c_name,",
				"\t\t\t\t oi.c_descr,",
				"\t\t\t\t oi.c_folderid,",
				"\t\t\t\t oc.c_name,",
				"\t\t\t\t oi.c_crtd_on,",
				"\t\t\t\t om.c_name,",
				"\t\t\t\t oi.c_mdfd_on,",
				"\t\t\t\t ol.c_name,",
				"\t\t\t\t lk.c_timestamp",
				"FROM\t\t\t t_xr_" + relTypeId + " ri",
				"INNER JOIN\t\t t_objinst oi ON ri.c_obj" + (direction == RelDirection.Forward ? "to" : "from") + "id = oi.c_id",
				"INNER JOIN      t_partyinfo   rc ON ri.c_crtd_by = rc.c_id",
				"INNER JOIN      t_partyinfo   rm ON ri.c_mdfd_by = rm.c_id",
				"INNER JOIN      t_partyinfo   oc ON oi.c_crtd_by = oc.c_id",
				"INNER JOIN      t_partyinfo   om ON oi.c_mdfd_by = om.c_id",
				"LEFT OUTER JOIN t_lock        lk ON oi.c_id      = lk.c_objid",
				"LEFT OUTER JOIN t_partyinfo   ol ON lk.c_userid  = ol.c_id",
				"WHERE\t\t\t ri.c_obj" + (direction == RelDirection.Forward ? "from" : "to") + "id = :id",
				"ORDER BY\t\t ri.c_pos" + (direction == RelDirection.Forward ? "to" : "from")
			});

			LogSql(sSql);

			OracleCommand command = CreateCommand2(connection);

			command.CommandText = sSql;
			// The same numeric id that passed validation is bound here, so only the table name
			// comes from string concatenation.
			AddInputParameter2(command, ":id", IdParam, iIdInt32);

			OpenConnection(connection);

			using (OracleDataReader reader = command.ExecuteReader()) {
				// Inner joins on t_partyinfo mean an arc or object whose creator or modifier has
				// no party row is left out. The two outer joins give nulls in ordinals 15 and 16
				// for an unlocked object.
				while (reader.Read()) {
					var record = new RelArcRecord();

					record.RelTypeId = relTypeId;
					// Combines the relation type and the local row id, so relTypeId "5" with
					// c_localid 42 gives RelId "5.42".
					record.RelId = relTypeId + "." + reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					// Nullable text columns become empty strings rather than null.
					record.RelDescription = reader.IsDBNull(1) ? "" : reader.GetString(1);
					record.Direction = direction;
					record.ObjId = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
					record.CreatedBy = reader.GetString(3);
					record.CreatedOn = DateConverter.ToTimestamp(reader.GetDateTime(4));
					record.ChangedBy = reader.GetString(5);
					record.ChangedOn = DateConverter.ToTimestamp(reader.GetDateTime(6));
					record.ObjTypeId = reader.GetInt32(7).ToString(CultureInfo.InvariantCulture);
					record.ObjName = reader.GetString(8);
					record.ObjDescription = reader.IsDBNull(9) ? "" : reader.GetString(9);
					record.ObjFolderId = reader.GetInt32(10).ToString(CultureInfo.InvariantCulture);
					record.ObjCreatedBy = reader.GetString(11);
					record.ObjCreatedOn = DateConverter.ToTimestamp(reader.GetDateTime(12));
					record.ObjChangedBy = reader.GetString(13);
					record.ObjChangedOn = DateConverter.ToTimestamp(reader.GetDateTime(14));
					record.ObjLockedBy = reader.IsDBNull(15) ? "" : reader.GetString(15);
					// An unlocked object gets ZeroTimestamp in place of a lock time.
					record.ObjLockedOn = reader.IsDBNull(16) ? DateConverter.ZeroTimestamp : DateConverter.ToTimestamp(reader.GetDateTime(16));
					lArcRecords.Add(record);
				}
			}
		}
		catch (IceNet.Core.Runtime.IceNetRuntimeException) {
			throw;
		}
		catch (DatabaseImplException) {
			throw;
		}
		catch (Exception exXpm) {
			DbConversions.HandleDatabaseException(exXpm);
		}
		finally {
			ReleaseConnection(connection);
		}

		// Assigned after the try block, so a query with no rows produces an empty array, not null.
		aArcs = lArcRecords.ToArray();
	}

	/// <summary>
	/// Deletes all arcs of one relation type where the object is the source (Forward) or the target
	/// (other directions). Matching no rows is not an error.
	/// </summary>
	public void ObjectDeleteRels_Xpm(string id, string relTypeId, RelDirection direction) {
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckNotNull("id", id, true);
		ArgumentValidator.CheckNotNull("relTypeId", relTypeId, true);

		EnsureTransactionActive();

		int iIdInt32 = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidObjectId);
		DbConversions.ParseIdOrThrow(relTypeId, ArgumentValidator.ThrowInvalidRelTypeId);

		var connection = GetConnection();

		try {
			// The direction picks the column only; the id value itself is bound as :id.
			string sSql = string.Join("\n", new string[] {
				"DELETE",
				"FROM   t_xr_" + relTypeId,
				"WHERE  c_obj" + (direction == RelDirection.Forward ? "from" : "to") + "id = :id"
			});
			LogSql(sSql);

			OracleCommand command = CreateCommand2(connection);
			command.CommandText = sSql;
			AddInputParameter2(command, ":id", IdParam, iIdInt32);

			OpenConnection(connection);
			command.ExecuteNonQuery();
		} catch (IceNet.Core.Runtime.IceNetRuntimeException) {
			throw;
		} catch (DatabaseImplException) {
			throw;
		} catch (Exception exXpm) {
			DbConversions.HandleDatabaseException(exXpm);
		} finally {
			ReleaseConnection(connection);
		}
	}

	/// <summary>
	/// Reads one attribute column of one object from the declaring type's table
	/// t_xo_&lt;declTypeId&gt;, reporting both the value and whether it was stored.
	/// </summary>
	public void ObjectGetAttrValue_Xpm(string id, string declTypeId, string attrDefId, AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned) {
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckNotNull("id", id, true);
		ArgumentValidator.CheckNotNull("attrDefId", attrDefId, true);

		// Preset so that a value type not handled below leaves null and false in the outputs.
		attrValue = null;
		isAttrValueAssigned = false;

		int iIdInt32 = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidObjectId);
		DbConversions.ParseIdOrThrow(attrDefId, ArgumentValidator.ThrowInvalidAttrDefId);

		var connection = GetConnection();

		try {
			int iDeclTypeIdInt32;
			// declTypeId is not null-checked above. A null or non-numeric value fails here, and
			// the ArgumentException is caught by the general catch below and passed to
			// HandleDatabaseException.
			if (!int.TryParse(declTypeId, NumberStyles.Integer, CultureInfo.InvariantCulture, out iDeclTypeIdInt32))
				throw new ArgumentException("Invalid declaring type id.", "declTypeId");

			// SELECT INTO writes into an output bind. The no_data_found handler turns a missing
			// object row into NULL, so it reads the same as an unset column, and any other error
			// is re-raised.
			string sSql = string.Join("\n", new string[] {
				"DECLARE",
				"BEGIN",
				"    SELECT ai.c_a_" + attrDefId,
				"    INTO :value",
				"    FROM t_xo_" + declTypeId + " ai",
				"    WHERE ai.c_id\t= :id;",
				"EXCEPTION",
				"    WHEN no_data_found THEN",
				"        :value := NULL;",
				"    WHEN OTHERS THEN",
				"        RAISE;",
				"END;",
				""
			});

			LogSql(sSql);

			OracleCommand command = CreateCommand2(connection);
			command.CommandText = sSql;

			// String and Enum keep the BinarySpec256G default; Bool and Integer share the Int64
			// type, Real uses the double type and DateTime uses the date type.
			ParamDescriptor dbValueType = BinarySpec256G;
			{
				if (attrValueType == AttrValueType.Bool || attrValueType == AttrValueType.Integer)
					dbValueType = Int64ParamType;
				else if (attrValueType == AttrValueType.Real)
					dbValueType = DoubleBindType;
				else if (attrValueType == AttrValueType.DateTime)
					dbValueType = DateValueParam;
			}

			AddInputParameter2(command, ":id", IdParam, iIdInt32);
			var pValue = AddOutputParameter2(command, ":value", dbValueType);

			OpenConnection(connection);
			command.ExecuteNonQuery();

			//
			// Return attr value
			//
			if (attrValueType == AttrValueType.String || attrValueType == AttrValueType.Enum) {
				attrValue = Convert.IsDBNull(pValue.Value) ? "" : (string)pValue.Value;
				isAttrValueAssigned = !Convert.IsDBNull(pValue.Value);
			} else if (attrValueType == AttrValueType.Bool) {
				// Any non-zero stored number is true, so 2 and -1 both read as true.
				attrValue = !Convert.IsDBNull(pValue.Value) && Convert.ToInt64(pValue.Value) != 0 ? true : false;
				isAttrValueAssigned = !Convert.IsDBNull(pValue.Value);
			} else if (attrValueType == AttrValueType.Integer) {
				attrValue = Convert.IsDBNull(pValue.Value) ? 0L : Convert.ToInt64(pValue.Value);
				isAttrValueAssigned = !Convert.IsDBNull(pValue.Value);
			} else if (attrValueType == AttrValueType.Real) {
				attrValue = Convert.IsDBNull(pValue.Value) ? 0.0 : (double)pValue.Value;
				isAttrValueAssigned = !Convert.IsDBNull(pValue.Value);
			} else if (attrValueType == AttrValueType.DateTime) {
				attrValue = Convert.IsDBNull(pValue.Value) ? DateConverter.ZeroTimestamp : DateConverter.ToTimestamp((DateTime)pValue.Value);
				isAttrValueAssigned = !Convert.IsDBNull(pValue.Value);
			} else {
				ErrorLogger.AssertUnlikely(null, "CDatabaseImpl.ObjectGetAttrValue_Xpm: unknown attribute value type");
			}
		} catch (IceNet.Core.Runtime.IceNetRuntimeException) {
			throw;
		} catch (DatabaseImplException) {
			throw;
		} catch (Exception exXpm) {
			DbConversions.HandleDatabaseException(exXpm);
		} finally {
			ReleaseConnection(connection);
		}
	}

	/// <summary>
	/// Reads every plain attribute declared on pDeclType for one object in a single PL/SQL round
	/// trip and returns only the values that are stored.
	/// </summary>
	public void ObjectGetAttrValues_Xpm(string id, IObjType pDeclType, out AttrValueRecord[] aAttrValues) {
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckNotNull("id", id, true);
		ArgumentValidator.CheckNotNull("pDeclType", pDeclType);

		int iIdInt32 = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidObjectId);

		var lAttrValues = new List<AttrValueRecord>();

		// Only the attributes declared on this type are read, because only they are columns of
		// t_xo_<pDeclType.Id>. Inherited attributes live in an ancestor type's table and are
		// skipped, and so are bulk or table attributes and all attributes of a bulk type, which
		// have no column (GetAttrValuesContext.IsPlainAttr).
		GetAttrValuesContext plainAttrs = new GetAttrValuesContext();
		plainAttrs.ObjectType = pDeclType;
		IAttrDef[] aAttrDefs = (from attrDef in pDeclType.GetAttrDefs(false) where plainAttrs.IsPlainAttr(attrDef) select attrDef).ToArray();

		// With no plain attributes, no connection is taken or query run, and the result is an
		// empty array.
		if (aAttrDefs.Length > 0) {
			var connection = GetConnection();

			try {
				var sbSql = new System.Text.StringBuilder();

				sbSql.Append("DECLARE\n");
				sbSql.Append("BEGIN\n");
				sbSql.Append("    SELECT\n");

				// One column per attribute, with a comma after every entry except the last. For
				// attributes 3 and 8 this emits "ai.c_a_3," and "ai.c_a_8", and the INTO loop
				// below emits ":value_3," and ":value_8" in the same order.
				for (int i = 0; i < aAttrDefs.Length; i++) {
					sbSql.Append("        ai.c_a_" + aAttrDefs[i].Id + (i < aAttrDefs.Length - 1 ? "," : "") + "\n");
				}

				sbSql.Append("    INTO\n");

				for (int i = 0; i < aAttrDefs.Length; i++) {
					sbSql.Append("        :value_" + aAttrDefs[i].Id + (i < aAttrDefs.Length - 1 ? "," : "") + "\n");
				}

				sbSql.Append("    FROM t_xo_" + pDeclType.Id + " ai\n    WHERE ai.c_id\t= :id;\n");
				sbSql.Append("EXCEPTION\n    WHEN no_data_found THEN\n");

				// A missing object row sets every output to NULL, so the method then returns no
				// records rather than failing.
				for (int i = 0; i < aAttrDefs.Length; i++) {
					sbSql.Append("        :value_" + aAttrDefs[i].Id + " := NULL;\n");
				}

				sbSql.Append("    WHEN OTHERS THEN\n        RAISE;\nEND;\n");

				string sSql = sbSql.ToString();
				LogSql(sSql);

				OracleCommand command = CreateCommand2(connection);
				command.CommandText = sSql;
				AddInputParameter2(command, ":id", IdParam, iIdInt32);

				// The value types map to parameter types in the same way as
				// ObjectGetAttrValue_Xpm. Each output parameter is named exactly like its
				// placeholder, so it can be read back by name after execution.
				foreach (var attrDef in aAttrDefs) {
					ParamDescriptor dbValueType = BinarySpec256G;
					{
						if (attrDef.AttrType.ValueType == AttrValueType.Bool || attrDef.AttrType.ValueType == AttrValueType.Integer)
							dbValueType = Int64ParamType;
						else if (attrDef.AttrType.ValueType == AttrValueType.Real)
							dbValueType = DoubleBindType;
						else if (attrDef.AttrType.ValueType == AttrValueType.DateTime)
							dbValueType = DateValueParam;
					}

					AddOutputParameter2(command, ":value_" + attrDef.Id, dbValueType);
				}

				OpenConnection(connection);
				command.ExecuteNonQuery();

				//
				// Return attr values
				//
				foreach (var attrDef in aAttrDefs) {
					var pValue = command.Parameters[":value_" + attrDef.Id];
					// NULL values are skipped entirely, unlike ObjectGetAttrValue_Xpm, which
					// returns a default value with an unassigned flag.
					if (!Convert.IsDBNull(pValue.Value)) {
						var record = new AttrValueRecord();

						record.ObjId = id;
						record.AttrDefId = attrDef.Id;
						record.ValueType = attrDef.AttrType.ValueType;

						if (attrDef.AttrType.ValueType == AttrValueType.String || attrDef.AttrType.ValueType == AttrValueType.Enum) {
							record.AttrValue = (string)pValue.Value;
						} else if (attrDef.AttrType.ValueType == AttrValueType.Bool) {
							// Same reading as the single-value method: any non-zero number becomes
							// true.
							record.AttrValue = Convert.ToInt64(pValue.Value) != 0 ? true : false;
						} else if (attrDef.AttrType.ValueType == AttrValueType.Integer) {
							record.AttrValue = Convert.ToInt64(pValue.Value);
						} else if (attrDef.AttrType.ValueType == AttrValueType.Real) {
							record.AttrValue = (double)pValue.Value;
						} else if (attrDef.AttrType.ValueType == AttrValueType.DateTime) {
							record.AttrValue = DateConverter.ToTimestamp((DateTime)pValue.Value);
						} else {
							ErrorLogger.AssertUnlikely(null, "CDatabaseImpl.ObjectGetAttrValues_Xpm: unknown attribute value type");
						}

						lAttrValues.Add(record);
					}
				}
			} catch (IceNet.Core.Runtime.IceNetRuntimeException) {
				throw;
			} catch (DatabaseImplException) {
				throw;
			} catch (Exception exXpm) {
				DbConversions.HandleDatabaseException(exXpm);
			} finally {
				ReleaseConnection(connection);
			}
		}

		// Order follows the declaration order from GetAttrDefs, minus the unassigned values.
		aAttrValues = lAttrValues.ToArray();
	}

}
