/*
 * Writes extended attribute values and relationship rows to Oracle by building PL/SQL blocks that
 * first check the target rows exist and then change them. Every public method follows the same
 * order: validate the arguments, require an active transaction, turn the string ids into numbers,
 * take a connection, build the SQL, bind the parameters, open the connection, execute, and release
 * the connection in finally. Table and column names are pasted into the SQL text, while values go
 * in as bind parameters. Errors raised inside a block with raise_application_error are matched by
 * code in the catch block to the Throw members of a small fault object that holds the caller's
 * ids.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory
{
	/// <summary>
	/// Upserts one object's row in t_xo_&lt;declTypeId&gt;: an existing row gets an UPDATE of just
	/// the listed columns, otherwise a new row is INSERTed with c_id and those columns. Each record
	/// names column c_a_&lt;AttrDefId&gt; and binds its value as :value_&lt;AttrDefId&gt;.
	/// </summary>
	public void ObjectSetAttrValues_Xpm(string id, string declTypeId, AttrValueRecord[] aAttrValues)
	{
		// The fault object carries the id so the catch block can report it when the object-missing
		// error code comes back from the database.
		ExtentFault extentFault = new ExtentFault();
		extentFault.Extent = id;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", extentFault.Extent, true);
		ArgumentValidator.CheckString("declTypeId", declTypeId, true);
		ArgumentValidator.CheckNotNull("aAttrValues", aAttrValues);
		// The transaction check and the id parse come before the empty-array return, so an
		// inactive transaction or a bad id still throws even when there is nothing to write.
		EnsureTransactionActive();
		int num = DbConversions.ParseIdOrThrow(extentFault.Extent, ArgumentValidator.InvalidObjectId);
		// With zero records the SET list and column lists would be empty and the PL/SQL invalid,
		// so the method returns before taking a connection.
		if (aAttrValues.Length == 0)
		{
			return;
		}
		Oracle.ManagedDataAccess.Client.OracleConnection connection = GetConnection();
		try
		{
			// declTypeId and every AttrDefId are concatenated into table and column names, so each
			// must match CheckSqlIdentifier's character set before any SQL is built.
			CheckSqlIdentifier(declTypeId);
			foreach (AttrValueRecord attrValueRecord in aAttrValues)
			{
				CheckSqlIdentifier(attrValueRecord.AttrDefId);
			}
			StringBuilder stringBuilder = new StringBuilder();
			// The block raises the ErrorCode20029 error, negated as raise_application_error
			// expects, when no t_objinst row has this id, and then counts rows in
			// t_xo_<declTypeId> to choose UPDATE or INSERT.
			stringBuilder.Append("DECLARE\n    l_nb_entries NUMBER;\nBEGIN\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_objinst oi\n    WHERE  oi.c_id = :id;\n\n    IF l_nb_entries = 0 THEN\n        raise_application_error(-" + ErrorCode20029 + ", 'PDTX_INS_OBJCT_NEX');\n    END IF;\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_xo_" + declTypeId + " oi\n    WHERE  oi.c_id = :id;\n\n    IF l_nb_entries > 0 THEN\n        UPDATE t_xo_" + declTypeId + "\n        SET\n");
			// A comma follows every entry but the last: for AttrDefIds A1 and B2 this emits
			// "c_a_A1 = :value_A1," and then "c_a_B2 = :value_B2".
			for (int i = 0; i < aAttrValues.Length; i++)
			{
				stringBuilder.Append("            c_a_" + aAttrValues[i].AttrDefId + " = :value_" + aAttrValues[i].AttrDefId + ((i < aAttrValues.Length - 1) ? "," : "") + "\n");
			}
			// The INSERT column list and VALUES list come from the same array in the same order,
			// so column i always pairs with :value_i of the same AttrDefId.
			stringBuilder.Append("        WHERE c_id = :id;\n    ELSE\n        INSERT INTO t_xo_" + declTypeId + "\n        (\n            c_id,\n");
			for (int j = 0; j < aAttrValues.Length; j++)
			{
				stringBuilder.Append("            c_a_" + aAttrValues[j].AttrDefId + ((j < aAttrValues.Length - 1) ? "," : "") + "\n");
			}
			stringBuilder.Append("        )\n        VALUES\n        (\n            :id,\n");
			for (int k = 0; k < aAttrValues.Length; k++)
			{
				stringBuilder.Append("            :value_" + aAttrValues[k].AttrDefId + ((k < aAttrValues.Length - 1) ? "," : "") + "\n");
			}
			stringBuilder.Append("        );\n    END IF;\nEND;");
			string text = stringBuilder.ToString();
			LogSql(text);
			Oracle.ManagedDataAccess.Client.OracleCommand oracleCommand = CreateCommand2(connection);
			oracleCommand.CommandText = text;
			AddInputParameter2(oracleCommand, ":id", IdParam, num);
			// One parameter per record, named to match the placeholders above; the cast on
			// AttrValue must fit ValueType, or the cast throws inside the try and reaches the
			// general catch.
			AttrValueRecord[] array = aAttrValues;
			foreach (AttrValueRecord attrValueRecord in array)
			{
				// String and Enum values share a binding spec and are both passed as string.
				if (attrValueRecord.ValueType == AttrValueType.String || attrValueRecord.ValueType == AttrValueType.Enum)
				{
					AddInputParameter2(oracleCommand, ":value_" + attrValueRecord.AttrDefId, BinarySpec256G, (string)attrValueRecord.AttrValue);
				}
				else if (attrValueRecord.ValueType == AttrValueType.Bool)
				{
					// Booleans are stored as numbers: true binds 1 and false binds 0.
					AddInputParameter2(oracleCommand, ":value_" + attrValueRecord.AttrDefId, Int64ParamType, ((bool)attrValueRecord.AttrValue) ? 1L : 0L);
				}
				else if (attrValueRecord.ValueType == AttrValueType.Integer)
				{
					AddInputParameter2(oracleCommand, ":value_" + attrValueRecord.AttrDefId, Int64ParamType, (long)attrValueRecord.AttrValue);
				}
				else if (attrValueRecord.ValueType == AttrValueType.Real)
				{
					AddInputParameter2(oracleCommand, ":value_" + attrValueRecord.AttrDefId, DoubleBindType, (double)attrValueRecord.AttrValue);
				}
				else if (attrValueRecord.ValueType == AttrValueType.DateTime)
				{
					AddInputParameter2(oracleCommand, ":value_" + attrValueRecord.AttrDefId, DateValueParam, (DateTime)attrValueRecord.AttrValue);
				}
				else
				{
					// A record with an unlisted ValueType is only logged, and no parameter is
					// bound for its placeholder.
					ErrorLogger.LogError(null, "CDatabaseImpl.ObjectSetAttrValues_Xpm: unknown attribute value type");
				}
			}
			// The connection is opened only after the SQL and parameters are ready, just before
			// execution.
			OpenConnection(connection);
			oracleCommand.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			// The library's own exceptions are rethrown unchanged, so only other exceptions go
			// through the Oracle error mapping below.
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			// HandleOracleError is given ErrorCode20029 with ThrowExtent, pairing the code the
			// block raises with the extent id; HandleDatabaseException then takes whatever is
			// left.
			extentFault.Error = ex;
			DbConversions.HandleOracleError(extentFault.Error, ErrorCode20029, extentFault.ThrowExtent);
			DbConversions.HandleDatabaseException(extentFault.Error);
		}
		finally
		{
			// Runs on success, rethrow and mapped errors alike, so the connection from
			// GetConnection is always handed back.
			ReleaseConnection(connection);
		}
	}

	/// <summary>
	/// Clears the listed attribute columns to NULL in t_xo_&lt;declTypeId&gt; for one object. If
	/// that object has no row there, nothing is written and no error is raised. Only the AttrDefId
	/// of each record is used, never its value.
	/// </summary>
	public void ObjectRemoveAttrValues_Xpm(string id, string declTypeId, AttrValueRecord[] aAttrValues)
	{
		IndexKeyFault indexKeyFault = new IndexKeyFault();
		indexKeyFault.Key = id;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", indexKeyFault.Key, true);
		ArgumentValidator.CheckString("declTypeId", declTypeId, true);
		ArgumentValidator.CheckNotNull("aAttrValues", aAttrValues);
		EnsureTransactionActive();
		int num = DbConversions.ParseIdOrThrow(indexKeyFault.Key, ArgumentValidator.InvalidObjectId);
		// An empty array returns early for the same reason as in ObjectSetAttrValues_Xpm: the SET
		// list would be empty.
		if (aAttrValues.Length == 0)
		{
			return;
		}
		Oracle.ManagedDataAccess.Client.OracleConnection connection = GetConnection();
		try
		{
			CheckSqlIdentifier(declTypeId);
			foreach (AttrValueRecord attrValueRecord in aAttrValues)
			{
				CheckSqlIdentifier(attrValueRecord.AttrDefId);
			}
			StringBuilder stringBuilder = new StringBuilder();
			// Same existence check on t_objinst as the setter, but with no INSERT branch: "c_a_A1
			// = NULL, c_a_B2 = NULL" for AttrDefIds A1 and B2.
			stringBuilder.Append("DECLARE\n    l_nb_entries NUMBER;\nBEGIN\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_objinst oi\n    WHERE  oi.c_id = :id;\n\n    IF l_nb_entries = 0 THEN\n        raise_application_error(-" + ErrorCode20029 + ", 'PDTX_INS_OBJCT_NEX');\n    END IF;\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_xo_" + declTypeId + " oi\n    WHERE  oi.c_id = :id;\n\n    IF l_nb_entries > 0 THEN\n        UPDATE t_xo_" + declTypeId + "\n        SET\n");
			for (int i = 0; i < aAttrValues.Length; i++)
			{
				stringBuilder.Append("            c_a_" + aAttrValues[i].AttrDefId + " = NULL" + ((i < aAttrValues.Length - 1) ? "," : "") + "\n");
			}
			stringBuilder.Append("        WHERE c_id = :id;\n    END IF;\nEND;");
			string text = stringBuilder.ToString();
			LogSql(text);
			Oracle.ManagedDataAccess.Client.OracleCommand oracleCommand = CreateCommand2(connection);
			oracleCommand.CommandText = text;
			// NULL is written as a literal, so :id is the only bind parameter.
			AddInputParameter2(oracleCommand, ":id", IdParam, num);
			OpenConnection(connection);
			oracleCommand.ExecuteNonQuery();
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
			indexKeyFault.Error = ex;
			DbConversions.HandleOracleError(indexKeyFault.Error, ErrorCode20029, indexKeyFault.ThrowIndexKey);
			DbConversions.HandleDatabaseException(indexKeyFault.Error);
		}
		finally
		{
			ReleaseConnection(connection);
		}
	}

	/// <summary>
	/// Inserts one relationship into t_xr_&lt;relTypeId&gt; after checking that the session user,
	/// the relationship type and both objects exist. It returns id as
	/// "&lt;relTypeId&gt;.&lt;localid&gt;", the form the other relationship methods take apart
	/// again.
	/// </summary>
	public void RelationshipCreate_Xpm(string relTypeId, string objFromId, string objToId, string description, int posFrom, int posTo, out string id)
	{
		// The fault fields hold relTypeId, objFromId and objToId under these names so the catch
		// block can raise the error for the right argument.
		RebuildFault rebuildFault = new RebuildFault();
		rebuildFault.Database = this;
		rebuildFault.Table = relTypeId;
		rebuildFault.Tablespace = objFromId;
		rebuildFault.Partition = objToId;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("relTypeId", rebuildFault.Table, true);
		ArgumentValidator.CheckString("objFromId", rebuildFault.Tablespace, true);
		ArgumentValidator.CheckString("objToId", rebuildFault.Partition, true);
		ArgumentValidator.CheckNotNull("description", description);
		EnsureTransactionActive();
		int num = DbConversions.ParseIdOrThrow(rebuildFault.Table, ArgumentValidator.InvalidRelTypeId);
		int num2 = DbConversions.ParseIdOrThrow(rebuildFault.Tablespace, ArgumentValidator.InvalidObjectId);
		int num3 = DbConversions.ParseIdOrThrow(rebuildFault.Partition, ArgumentValidator.InvalidObjectId);
		// Assigned before the try so the out parameter has a value on every path through the try
		// and catch.
		id = "";
		Oracle.ManagedDataAccess.Client.OracleConnection connection = GetConnection();
		try
		{
			// A posfrom or posto of -1 means "append": it becomes MAX + 1 over t_relinst rows of
			// this type that share the other end's object, or 0 when there are none. For example,
			// existing c_posfrom 0, 1 and 2 for the same objtoid give 3. MAX over no rows yields
			// NULL, which the IS NULL branch turns into 0. The local id comes from sq_relationship
			// into :localid.
			string text = "DECLARE\n    l_nb_entries NUMBER;\n    l_posfrom    NUMBER;\n    l_posto      NUMBER;\nBEGIN\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_party py\n    WHERE  py.c_id = :userid;\n\n    IF l_nb_entries = 0 THEN\n        raise_application_error(-" + ErrorCode20066 + ", 'PDTX_ADM_USRID_NEX');\n    END IF;\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_reltype rt\n    WHERE  rt.c_id = :reltypeid;\n\n    IF l_nb_entries = 0 THEN\n        raise_application_error(-" + ErrorCode20017 + ", 'PDTX_SCM_RELTP_NEX');\n    END IF;\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_objinst oi\n    WHERE  oi.c_id = :objfromid;\n\n    IF l_nb_entries = 0 THEN\n        raise_application_error(-" + ErrorCode20033 + ", 'PDTX_INS_OBJFR_NEX');\n    END IF;\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_objinst oi\n    WHERE  oi.c_id = :objtoid;\n\n    IF l_nb_entries = 0 THEN\n        raise_application_error(-" + ErrorCode20034 + ", 'PDTX_INS_OBJTO_NEX');\n    END IF;\n\n    l_posfrom := :posfrom;\n    IF l_posfrom = -1 THEN\n        BEGIN\n            SELECT MAX(ri.c_posfrom)\n            INTO   l_posfrom\n            FROM   t_relinst ri\n            WHERE  ri.c_reltypeid = :reltypeid\n            AND    ri.c_objtoid = :objtoid;\n\n            IF l_posfrom IS NULL THEN\n                l_posfrom := 0;\n            ELSE\n                l_posfrom := l_posfrom + 1;\n            END IF;\n\n        EXCEPTION\n            WHEN no_data_found THEN\n                l_posfrom := 0;\n\n            WHEN OTHERS THEN\n                RAISE;\n        END;\n    END IF;\n    \n    l_posto := :posto;\n    IF l_posto = -1 THEN\n        BEGIN\n            SELECT MAX(ri.c_posto)\n            INTO   l_posto\n            FROM   t_relinst ri\n            WHERE  ri.c_reltypeid = :reltypeid\n            AND    ri.c_objfromid = :objfromid;\n\n            IF l_posto IS NULL THEN\n                l_posto := 0;\n            ELSE\n                l_posto := l_posto + 1;\n            END IF;\n\n        EXCEPTION\n            WHEN no_data_found THEN\n                l_posto := 0;\n\n            WHEN OTHERS THEN\n                RAISE;\n        END;\n    END IF;\n\n    SELECT sq_relationship.NEXTVAL\n    INTO   :localid\n    FROM   dual;\n\n    INSERT INTO t_xr_" + rebuildFault.Table + " (\n        c_localid,\n        c_descr,\n        c_objfromid,\n        c_objtoid,\n        c_posfrom,\n        c_posto,\n        c_crtd_by,\n        c_crtd_on,\n        c_mdfd_by,\n        c_mdfd_on )\n    VALUES (\n        :localid,\n        :descr,\n        :objfromid,\n        :objtoid,\n        l_posfrom,\n        l_posto,\n        :userid,\n        :timestamp,\n        :userid,\n        :timestamp );\nEND;\n";
			LogSql(text);
			Oracle.ManagedDataAccess.Client.OracleCommand oracleCommand = CreateCommand2(connection);
			oracleCommand.CommandText = text;
			AddInputParameter2(oracleCommand, ":reltypeid", IdParam, num);
			AddInputParameter2(oracleCommand, ":objfromid", IdParam, num2);
			AddInputParameter2(oracleCommand, ":objtoid", IdParam, num3);
			AddInputParameter2(oracleCommand, ":descr", DescriptionParam, description);
			// Positions are passed as given, and only -1 is treated specially by the block.
			AddInputParameter2(oracleCommand, ":posfrom", PositionParam, posFrom);
			AddInputParameter2(oracleCommand, ":posto", PositionParam, posTo);
			// The session user must exist in t_party, and it is written as both creator and
			// modifier with the same session timestamp.
			AddInputParameter2(oracleCommand, ":userid", IdParam, Session.UserIdInteger);
			AddInputParameter2(oracleCommand, ":timestamp", TimestampParam, Session.Timestamp);
			// :localid is the one output parameter; the block fills it from the sequence before
			// the INSERT.
			Oracle.ManagedDataAccess.Client.OracleParameter oracleParameter = AddOutputParameter2(oracleCommand, ":localid", IdParam);
			OpenConnection(connection);
			oracleCommand.ExecuteNonQuery();
			// InvariantCulture keeps the number free of culture formatting: relTypeId "12" and
			// local id 345 give "12.345".
			id = rebuildFault.Table + "." + ((int)oracleParameter.Value).ToString(CultureInfo.InvariantCulture);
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
			rebuildFault.Error = ex;
			// Each code the block can raise is tried in turn with its own Throw member (user,
			// relationship type, from-object, to-object) before the generic handler runs.
			DbConversions.HandleOracleError(rebuildFault.Error, ErrorCode20066, rebuildFault.ThrowDatabaseValue);
			DbConversions.HandleOracleError(rebuildFault.Error, ErrorCode20017, rebuildFault.ThrowTable);
			DbConversions.HandleOracleError(rebuildFault.Error, ErrorCode20033, rebuildFault.ThrowTablespace);
			DbConversions.HandleOracleError(rebuildFault.Error, ErrorCode20034, rebuildFault.ThrowPartition);
			DbConversions.HandleDatabaseException(rebuildFault.Error);
		}
		finally
		{
			ReleaseConnection(connection);
		}
	}

	/// <summary>
	/// Deletes one relationship row from its type table. The block raises the ErrorCode20032 error
	/// if no row has that local id, so deleting a missing id fails instead of doing nothing.
	/// </summary>
	public void RelationshipDelete_Xpm(string id)
	{
		CheckFault checkFault = new CheckFault();
		checkFault.Constraint = id;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", checkFault.Constraint, true);
		EnsureTransactionActive();
		// The relationship id is split into a local id, bound as :localid, and a type id, used in
		// the table name t_xr_<type>.
		DbConversions.SplitIdOrThrow(checkFault.Constraint, ArgumentValidator.InvalidRelationshipId, out var aOutLocalid, out var aOutRelTypeId);
		Oracle.ManagedDataAccess.Client.OracleConnection connection = GetConnection();
		try
		{
			// The existence count and the DELETE use the same table and :localid, all inside one
			// PL/SQL call.
			string text = "DECLARE\n    l_nb_entries NUMBER;\nBEGIN\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_xr_" + aOutRelTypeId + " ri\n    WHERE  ri.c_localid = :localid;\n\n    IF l_nb_entries = 0 THEN\n        raise_application_error(-" + ErrorCode20032 + ", 'PDTX_INS_RELTN_NEX');\n    END IF;\n\n    DELETE\n    FROM t_xr_" + aOutRelTypeId + "\n    WHERE c_localid = :localid;\nEND;\n";
			LogSql(text);
			Oracle.ManagedDataAccess.Client.OracleCommand oracleCommand = CreateCommand2(connection);
			oracleCommand.CommandText = text;
			AddInputParameter2(oracleCommand, ":localid", IdParam, aOutLocalid);
			OpenConnection(connection);
			oracleCommand.ExecuteNonQuery();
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
			checkFault.Error = ex;
			DbConversions.HandleOracleError(checkFault.Error, ErrorCode20032, checkFault.ThrowConstraint);
			DbConversions.HandleDatabaseException(checkFault.Error);
		}
		finally
		{
			ReleaseConnection(connection);
		}
	}

	/// <summary>
	/// Replaces a relationship's description and stamps c_mdfd_by and c_mdfd_on with the session
	/// user and timestamp. The session user must exist in t_party and the relationship row must
	/// exist, or the block raises the matching error code.
	/// </summary>
	public void RelationshipUpdate_Xpm(string id, string description)
	{
		ExportFault exportFault = new ExportFault();
		exportFault.Database = this;
		exportFault.FileName = id;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", exportFault.FileName, true);
		ArgumentValidator.CheckNotNull("description", description);
		EnsureTransactionActive();
		DbConversions.SplitIdOrThrow(exportFault.FileName, ArgumentValidator.InvalidRelationshipId, out var aOutLocalid, out var aOutRelTypeId);
		Oracle.ManagedDataAccess.Client.OracleConnection connection = GetConnection();
		try
		{
			// The user check runs before the relationship check, so when both fail the user error
			// code is the one raised.
			string text = "DECLARE\n    l_nb_entries NUMBER;\nBEGIN\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_party py\n    WHERE  py.c_id = :userid;\n\n    IF l_nb_entries = 0 THEN\n        raise_application_error(-" + ErrorCode20066 + ", 'PDTX_ADM_USRID_NEX');\n    END IF;\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_xr_" + aOutRelTypeId + " ri\n    WHERE  ri.c_localid = :localid;\n\n    IF l_nb_entries = 0 THEN\n        raise_application_error(-" + ErrorCode20032 + ", 'PDTX_INS_RELTN_NEX');\n    END IF;\n\n    UPDATE t_xr_" + aOutRelTypeId + "\n    SET c_descr   = :descr,\n        c_mdfd_by = :userid,\n        c_mdfd_on = :timestamp\n    WHERE c_localid = :localid;\nEND;\n";
			LogSql(text);
			Oracle.ManagedDataAccess.Client.OracleCommand oracleCommand = CreateCommand2(connection);
			oracleCommand.CommandText = text;
			AddInputParameter2(oracleCommand, ":localid", IdParam, aOutLocalid);
			AddInputParameter2(oracleCommand, ":descr", DescriptionParam, description);
			AddInputParameter2(oracleCommand, ":userid", IdParam, Session.UserIdInteger);
			AddInputParameter2(oracleCommand, ":timestamp", TimestampParam, Session.Timestamp);
			OpenConnection(connection);
			oracleCommand.ExecuteNonQuery();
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
			exportFault.Error = ex;
			DbConversions.HandleOracleError(exportFault.Error, ErrorCode20066, exportFault.ThrowDatabaseValue);
			DbConversions.HandleOracleError(exportFault.Error, ErrorCode20032, exportFault.ThrowFileName);
			DbConversions.HandleDatabaseException(exportFault.Error);
		}
		finally
		{
			ReleaseConnection(connection);
		}
	}

	/// <summary>
	/// Updates only the modifier and modification time of a relationship, with the same user and
	/// existence checks as RelationshipUpdate_Xpm, leaving the description untouched.
	/// </summary>
	public void RelationshipTouch_Xpm(string id)
	{
		ImportFault importFault = new ImportFault();
		importFault.Database = this;
		importFault.FileName = id;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", importFault.FileName, true);
		EnsureTransactionActive();
		DbConversions.SplitIdOrThrow(importFault.FileName, ArgumentValidator.InvalidRelationshipId, out var aOutLocalid, out var aOutRelTypeId);
		Oracle.ManagedDataAccess.Client.OracleConnection connection = GetConnection();
		try
		{
			string text = "DECLARE\n    l_nb_entries NUMBER;\nBEGIN\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_party py\n    WHERE  py.c_id = :userid;\n\n    IF l_nb_entries = 0 THEN\n        raise_application_error(-" + ErrorCode20066 + ", 'PDTX_ADM_USRID_NEX');\n    END IF;\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_xr_" + aOutRelTypeId + " ri\n    WHERE  ri.c_localid = :localid;\n\n    IF l_nb_entries = 0 THEN\n        raise_application_error(-" + ErrorCode20032 + ", 'PDTX_INS_RELTN_NEX');\n    END IF;\n\n    UPDATE t_xr_" + aOutRelTypeId + "\n    SET c_mdfd_by = :userid,\n        c_mdfd_on = :timestamp\n    WHERE c_localid = :localid;\nEND;\n";
			LogSql(text);
			Oracle.ManagedDataAccess.Client.OracleCommand oracleCommand = CreateCommand2(connection);
			oracleCommand.CommandText = text;
			AddInputParameter2(oracleCommand, ":localid", IdParam, aOutLocalid);
			AddInputParameter2(oracleCommand, ":userid", IdParam, Session.UserIdInteger);
			AddInputParameter2(oracleCommand, ":timestamp", TimestampParam, Session.Timestamp);
			OpenConnection(connection);
			oracleCommand.ExecuteNonQuery();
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
			importFault.Error = ex;
			DbConversions.HandleOracleError(importFault.Error, ErrorCode20066, importFault.ThrowDatabaseValue);
			DbConversions.HandleOracleError(importFault.Error, ErrorCode20032, importFault.ThrowFileName);
			DbConversions.HandleDatabaseException(importFault.Error);
		}
		finally
		{
			ReleaseConnection(connection);
		}
	}

	/// <summary>
	/// Sets one of a relationship's two position columns to pos after checking that the row exists.
	/// Unlike update and touch, it neither checks the session user nor changes the modified
	/// columns.
	/// </summary>
	public void RelationshipSetPos_Xpm(string id, Direction direction, int pos)
	{
		RelationshipSetPosContext2 setPosContext = new RelationshipSetPosContext2();
		setPosContext.Report = id;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", setPosContext.Report, true);
		EnsureTransactionActive();
		DbConversions.SplitIdOrThrow(setPosContext.Report, ArgumentValidator.InvalidRelationshipId, out var aOutLocalid, out var aOutRelTypeId);
		Oracle.ManagedDataAccess.Client.OracleConnection connection = GetConnection();
		try
		{
			// Direction.From selects c_posfrom; every other Direction value selects c_posto.
			string text = "DECLARE\n    l_nb_entries NUMBER;\nBEGIN\n\n    SELECT COUNT(*)\n    INTO   l_nb_entries\n    FROM   t_xr_" + aOutRelTypeId + " ri\n    WHERE  ri.c_localid = :localid;\n\n    IF l_nb_entries = 0 THEN\n        raise_application_error(-" + ErrorCode20032 + ", 'PDTX_INS_RELTN_NEX');\n    END IF;\n\n    UPDATE t_xr_" + aOutRelTypeId + "\n    SET c_pos" + ((direction == Direction.From) ? "from" : "to") + " = :pos\n    WHERE c_localid = :localid;\nEND;\n";
			LogSql(text);
			Oracle.ManagedDataAccess.Client.OracleCommand oracleCommand = CreateCommand2(connection);
			oracleCommand.CommandText = text;
			AddInputParameter2(oracleCommand, ":localid", IdParam, aOutLocalid);
			AddInputParameter2(oracleCommand, ":pos", PositionParam, pos);
			OpenConnection(connection);
			oracleCommand.ExecuteNonQuery();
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
			setPosContext.Error = ex;
			DbConversions.HandleOracleError(setPosContext.Error, ErrorCode20032, setPosContext.ThrowReport);
			DbConversions.HandleDatabaseException(setPosContext.Error);
		}
		finally
		{
			ReleaseConnection(connection);
		}
	}

	/// <summary>
	/// Turns value into a string and throws ArgumentException unless it is non-empty and made only
	/// of ASCII letters, digits, '_', '$' and '#'.
	/// </summary>
	private static void CheckSqlIdentifier(object value)
	{
		string text = Convert.ToString(value);
		// The anchors and "+" require the whole string to match and to have at least one
		// character, so an empty string or a null conversion result fails too.
		if (text == null || !Regex.IsMatch(text, "^[A-Za-z0-9_$#]+$"))
		{
			throw new ArgumentException("Invalid SQL identifier: " + text);
		}
	}
}
