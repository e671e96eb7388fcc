namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Jrl;
using RaltaDor.IceNet.Core.Jrl.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Util.Utility;
using Npgsql;
using NpgsqlTypes;

public partial class CDatabaseImpl : IDatabase, ICommandFactory
{

//--- public methods = rwcd ---

public void ObjectSetAttrTable(String id, Byte[] aDbAttrTable)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("id", id);
	Guard.Debug_MethodArgumentIsByteArray("aDbAttrTable", aDbAttrTable);
	this.DbgCheckContext_Write();
	
	// The id is converted before any connection is opened, so an id that is not numeric fails
	// without touching the database.
	int objId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(id, Guard.ArgRepl_ObjId_OBJ);

	var connection = ConnectOpen();

	try
	{
		var sqlCommand = SqlCmd_CreateProc(connection, "up_spdm_object_set_attr_table");
		SqlCmd_AddParam(sqlCommand, "p_objid", jqpvwk, objId);
		SqlCmd_AddParam(sqlCommand, "p_blob", jqpvxx, aDbAttrTable);

		SqlCmd_Prepare(connection);
		sqlCommand.ExecuteNonQuery();
	}
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		// The command resources are released in finally so they are freed on success and on every
		// error path.
		SqlCmd_Release(connection);
	}
}

public void ObjectLock(String id, String userId)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("id", id);
	Guard.Debug_MethodArgumentIsString("userId", userId);
	this.DbgCheckContext_Write();
	
	int objId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(id, Guard.ArgRepl_ObjId_OBJ);
	int userDbId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(userId, Guard.ArgRepl_UserId);
	// UpdateContext is not checked for null here; the write-context check above is what is relied
	// on to have set it.
	DateTime timestamp = this.UpdateContext!.Timestamp;

	var connection = ConnectOpen();

	try
	{
		var sqlCommand = SqlCmd_CreateProc(connection, "up_spdm_obj_lock");
		SqlCmd_AddParam(sqlCommand, "p_id", jqpvwk, objId);
		SqlCmd_AddParam(sqlCommand, "p_userid", jqpvwk, userDbId);
		SqlCmd_AddParam(sqlCommand, "p_timestamp", jqpvxs, timestamp);

		SqlCmd_Prepare(connection);
		sqlCommand.ExecuteNonQuery();
	}
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		// Database error codes are tried in this order; the first matching code is turned into its
		// domain error, and anything unmatched falls through to the generic translation on the
		// last line.
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_INS_OBJCT_NEX", () => ErrorHandling.ErrCode_ObjNotFound_W_ObjId_OBJ(id, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_INS_OBJLK_AEX", () => ErrorHandling.ErrCode_ObjLockAlreadyExist_W_ObjId_OBJ(id, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_ADM_USRID_NEX", () => ErrorHandling.ErrCode_UserNotFound_W_UserId(userId, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}
}

public void ObjectRelease(String id)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("id", id);
	this.DbgCheckContext_Write();
	
	int objId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(id, Guard.ArgRepl_ObjId_OBJ);
	
	var connection = ConnectOpen();
	
	try {
		var sqlCommand = SqlCmd_CreateProc(connection, "up_spdm_obj_release");
		SqlCmd_AddParam(sqlCommand, "p_id", jqpvwk, objId);
		SqlCmd_Prepare(connection);
		sqlCommand.ExecuteNonQuery(); 
	}
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_INS_OBJCT_NEX", () => ErrorHandling.ErrCode_ObjNotFound_W_ObjId_OBJ(id, ex));
		// A missing lock on an existing object is reported separately from a missing object, so
		// callers can tell the two cases apart.
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_INS_OBJLK_NEX", () => ErrorHandling.ErrCode_ObjLockNotFound_W_RelId_REL(id, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}
}

public void ObjectGetLock(String id, out String userName, out DateTime timestamp)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("id", id);

	int objId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(id, Guard.ArgRepl_ObjId_OBJ);

	// Both outputs start at "not locked" so every path leaves them assigned. An unlocked object
	// comes back as an empty user name and MinTimestamp.
	userName = "";
	timestamp = DateTimeUtility.MinTimestamp;
	var connection = ConnectOpen();
	
	try {
		var sqlCommand = SqlCmd_CreateProc(connection, "up_spdm_obj_get_lock");
		SqlCmd_AddParam(sqlCommand, "p_id", jqpvwk, objId);
		var userNamePara = SqlCmd_AddParam(sqlCommand, "p_username", jqpvwy);
		var timestampPara = SqlCmd_AddParam(sqlCommand, "p_timestamp", jqpvxs);
		SqlCmd_Prepare(connection);
		sqlCommand.ExecuteNonQuery();

		// A database NULL user name means no lock and is mapped to an empty string.
		userName = Convert.IsDBNull(userNamePara.Value) ? "" : (String)userNamePara.Value;
		// The timestamp is only read when a user name came back; without a lock the returned
		// timestamp value is not used.
		timestamp = string.IsNullOrEmpty(userName) ? DateTimeUtility.MinTimestamp : DateTimeUtility.EnsureTimestampFormat((DateTime)timestampPara.Value);
	}				
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}
}

public void ObjectGetLockedByUser(String userName, out LockEntry[] aLockedObjs)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("userName", userName);

	List<LockEntry> lockEntries = new List<LockEntry>();
	var connection = ConnectOpen();
	
	try {
		var sqlCommand = SqlCmd_CreateProc(connection, "up_spdm_obj_getlockedbyuser");
		SqlCmd_AddParam(sqlCommand, "p_username", jqpvwy, userName);
		SqlCmd_Prepare(connection);
		using (var reader = sqlCommand.ExecuteReader())
		{
			while (reader.Read())
			{
				// Columns are read by position, so the procedure's result column order (ids, type
				// names, folder, name, description, locker, lock time) must stay as listed here.
				LockEntry lockEntry = default;
				// Numeric ids are turned into strings with the invariant culture so they
				// round-trip through the string-id API regardless of the current culture.
				lockEntry.ObjectId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
				lockEntry.ObjTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
				lockEntry.ObjTypeName = reader.GetString(2);
				lockEntry.ObjTypeDisplayName = reader.GetString(3);
				lockEntry.FolderId = reader.GetInt32(4).ToString(CultureInfo.InvariantCulture);
				lockEntry.ObjectName = reader.GetString(5);
				lockEntry.ObjectDescription = reader.GetString(6);
				lockEntry.ObjectLockedBy = reader.GetString(7);
				lockEntry.ObjectLockedOn = DateTimeUtility.EnsureTimestampFormat(reader.GetDateTime(8));

				lockEntries.Add(lockEntry);
			}
		}
	}
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}

	// The array is built after the connection is released; a user with no locks gives an empty
	// array.
	aLockedObjs = lockEntries.ToArray();
}

public void ObjectAppendTrail(String id, Byte[] aContent)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("id", id);
	Guard.Debug_MethodArgumentIsByteArray("aContent", aContent);
	this.DbgCheckContext_Write();
	
	int objId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(id, Guard.ArgRepl_ObjId_OBJ);

	var connection = ConnectOpen();
	
	try {
		int bufferSize = 1024 * 1024; // read 1M-chunks

		var sqlCommand = SqlCmd_CreateProc(connection, "up_spdm_object_audit_trail_append");
		SqlCmd_AddParam(sqlCommand, "p_id", jqpvwk, objId);
		var paramContent = SqlCmd_AddParam(sqlCommand, "p_content", jqpvxx, null);

		using (MemoryStream ms = new MemoryStream(aContent)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				while (true) {
					// Content is sent in slices of at most 1 MiB, one procedure call per slice, in
					// order; 2.5 MiB of content makes three calls of 1 MiB, 1 MiB and 0.5 MiB.
					// Empty content reads a zero-length slice straight away, so the procedure is
					// never called and nothing is appended.
					byte[] buffer = br.ReadBytes(bufferSize);
					if (buffer.Length == 0)
						break;
					// The same command and parameter are reused for every slice; only the value
					// changes between calls.
					paramContent.Value = buffer;
					sqlCommand.ExecuteNonQuery();
				}
			}
		}		
	}
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}
}

public void ObjectResetTrail(String id)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("id", id);
	this.DbgCheckContext_Write();
	
	int objId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(id, Guard.ArgRepl_ObjId_OBJ);

	var connection = ConnectOpen();
	
	try {
		// Deleting the trail of an object that has none affects no rows and is not treated as an
		// error.
		const String sqlText = "DELETE FROM t_trail WHERE c_objid = @p_id";
		var sqlCommand = SqlCmd_CreateText(connection);
		sqlCommand.CommandText = sqlText;
		SqlCmd_AddParam(sqlCommand, "p_id", jqpvwk, objId);
		SqlCmd_Prepare(connection);
		sqlCommand.ExecuteNonQuery();
	}
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}
}

public void ObjectReadTrail(String id, out Byte[] aContent)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("id", id);

	int objId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(id, Guard.ArgRepl_ObjId_OBJ);

	// Assigned before the database call so the out parameter is set on every path that leaves the
	// method.
	aContent = null;
	var connection = ConnectOpen();
	
	try {	
		const String sqlText = "SELECT lo_get(bl.c_content) FROM t_trail bl WHERE bl.c_objid = @p_id";
		var sqlCommand = SqlCmd_CreateText(connection);
		sqlCommand.CommandText = sqlText;
		SqlCmd_AddParam(sqlCommand, "p_id", jqpvwk, objId);
		SqlCmd_Prepare(connection);
		// SequentialAccess streams the large value instead of buffering the whole row, so the
		// field must be read front to back, as the loop does.
		using (var reader = sqlCommand.ExecuteReader(CommandBehavior.SequentialAccess))
		{
			if (reader.Read())
			{
				// GetBytes with a null buffer returns the total length of the field without
				// copying, so the array can be sized exactly before reading.
				long size = reader.GetBytes(0, 0, null, 0, 0);
				aContent = new byte[size];
				int bufferSize = 65536;
				int bytesRead = 0;
				while (bytesRead < size)
				{
					// Each pass copies at most 64 KiB at the current offset; a trail of 150000
					// bytes is read as 65536, 65536 and 18928 bytes.
					int read = (int)reader.GetBytes(0, bytesRead, aContent, bytesRead, Math.Min(bufferSize, ((int)size) - bytesRead));
					bytesRead += read;
				}
			}
			else
			{
				// An object with no trail row gives an empty array, not null, so callers can tell
				// "no trail" from a failed read only through the exception.
				aContent = new Byte[0];
			}
		}
	}				
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}
}

public void RelationshipCreate(
	String relTypeId, 
	String objFromId, 
	String objToId, 
	String description, 
	int posFrom, 
	int posTo, 
	out String id)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("relTypeId", relTypeId);
	Guard.Debug_MethodArgumentIsString("objFromId", objFromId);
	Guard.Debug_MethodArgumentIsString("objToId", objToId);
	Guard.Debug_MethodArgumentIsByteArray("description", description);
	this.DbgCheckContext_Write();
	
	int typeId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(relTypeId, Guard.ArgRepl_ObjTypeId_OBJ);
	int objOrigId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(objFromId, Guard.ArgRepl_ObjId_OBJ);
	int objDestId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(objToId, Guard.ArgRepl_ObjId_OBJ);

	id = "";
	var connection = ConnectOpen();

	try
	{
		var sqlCommand = SqlCmd_CreateProc(connection, "up_spdm_rel_create");
		SqlCmd_AddParam(sqlCommand, "p_reltypeid", jqpvwk, typeId);
		SqlCmd_AddParam(sqlCommand, "p_objfromid", jqpvwk, objOrigId);
		SqlCmd_AddParam(sqlCommand, "p_objtoid", jqpvwk, objDestId);
		SqlCmd_AddParam(sqlCommand, "p_descr", jqpvwo, description);
		SqlCmd_AddParam(sqlCommand, "p_posfrom", jqpvxl, posFrom);
		SqlCmd_AddParam(sqlCommand, "p_posto", jqpvxl, posTo);
		// Creator and time come from the current write context, not from the caller's arguments.
		SqlCmd_AddParam(sqlCommand, "p_userid", jqpvwk, jnnxca.EffectiveUserId);
		SqlCmd_AddParam(sqlCommand, "p_timestamp", jqpvxs, jnnxca.Timestamp);
		var relIdPara = SqlCmd_AddParam(sqlCommand, "p_id", jqpvwk);

		SqlCmd_Prepare(connection);
		sqlCommand.ExecuteNonQuery();
		
		// The new relation id is only available from the output parameter after the call has run.
		id = ((int)relIdPara.Value).ToString(CultureInfo.InvariantCulture);
	}
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		// The user check is reported with the effective user id from the write context, since that
		// is the value sent to the database.
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_ADM_USRID_NEX", () => ErrorHandling.ErrCode_UserNotFound_W_UserId(jnnxca.EffectiveUserId, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_SCM_RELTP_NEX", () => ErrorHandling.ErrCode_RelTypeNotFound_W_RelTypeId(relTypeId, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_INS_OBJFR_NEX", () => ErrorHandling.ErrCode_ObjNotFound_W_ObjIdOrg(objFromId, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_INS_OBJTO_NEX", () => ErrorHandling.ErrCode_ObjNotFound_W_ObjIdDst(objToId, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}
}

public void RelationshipDelete(String id)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("id", id);
	this.DbgCheckContext_Write();

	int relId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(id, Guard.ArgRepl_RelId_REL);

	var connection = ConnectOpen();

	try
	{
		var sqlCommand = SqlCmd_CreateProc(connection, "up_spdm_rel_delete");
		SqlCmd_AddParam(sqlCommand, "p_id", jqpvwk, relId);
		SqlCmd_Prepare(connection);
		sqlCommand.ExecuteNonQuery();
	}
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_INS_RELTN_NEX", () => ErrorHandling.ErrCode_RelNotFound_W_RelId_REL(id, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}
}

public void RelationshipUpdate(String id, String description)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("id", id);
	Guard.Debug_MethodArgumentIsByteArray("description", description);
	this.DbgCheckContext_Write();

	int relId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(id, Guard.ArgRepl_RelId_REL);
	
	var connection = ConnectOpen();

	try
	{
		var sqlCommand = SqlCmd_CreateProc(connection, "up_spdm_rel_update");
		SqlCmd_AddParam(sqlCommand, "p_id", jqpvwk, relId);
		SqlCmd_AddParam(sqlCommand, "p_descr", jqpvwo, description);
		SqlCmd_AddParam(sqlCommand, "p_userid", jqpvwk, jnnxca.EffectiveUserId);
		SqlCmd_AddParam(sqlCommand, "p_timestamp", jqpvxs, jnnxca.Timestamp);
		SqlCmd_Prepare(connection);
		sqlCommand.ExecuteNonQuery();
	}
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_ADM_USRID_NEX", () => ErrorHandling.ErrCode_UserNotFound_W_UserId(jnnxca.EffectiveUserId, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_INS_RELTN_NEX", () => ErrorHandling.ErrCode_RelNotFound_W_RelId_REL(id, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}
}

public void RelationshipTouch(String id)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("id", id);
	this.DbgCheckContext_Write();

	int relId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(id, Guard.ArgRepl_RelId_REL);
	
	var connection = ConnectOpen();

	try
	{
		var sqlCommand = SqlCmd_CreateProc(connection, "up_spdm_rel_touch");
		SqlCmd_AddParam(sqlCommand, "p_id", jqpvwk, relId);
		SqlCmd_AddParam(sqlCommand, "p_userid", jqpvwk, jnnxca.EffectiveUserId);
		SqlCmd_AddParam(sqlCommand, "p_timestamp", jqpvxs, jnnxca.Timestamp);
		SqlCmd_Prepare(connection);
		sqlCommand.ExecuteNonQuery();
	}
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_ADM_USRID_NEX", () => ErrorHandling.ErrCode_UserNotFound_W_UserId(jnnxca.EffectiveUserId, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_INS_RELTN_NEX", () => ErrorHandling.ErrCode_RelNotFound_W_RelId_REL(id, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}
}

public void RelationshipSetPos(String id, Direction direction, int pos)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("id", id);
	this.DbgCheckContext_Write();

	int relId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(id, Guard.ArgRepl_RelId_REL);

	var connection = ConnectOpen();

	try
	{
		var sqlCommand = SqlCmd_CreateProc(connection, "up_spdm_rel_setpos");
		SqlCmd_AddParam(sqlCommand, "p_id", jqpvwk, relId);
		// The direction is converted to its database form before it is sent as a parameter.
		SqlCmd_AddParam(sqlCommand, "p_direction", jqpvws, ConvertToIntOrPostgresDbCalls.ToPostgresDbValue_Direction(direction));
		SqlCmd_AddParam(sqlCommand, "p_pos", jqpvxl, pos);
		SqlCmd_Prepare(connection);
		sqlCommand.ExecuteNonQuery();
	}
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		ConvertToIntOrPostgresDbCalls.CatchPostgres_OnCode(ex, "PDTX_INS_RELTN_NEX", () => ErrorHandling.ErrCode_RelNotFound_W_RelId_REL(id, ex));
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}
}

public void RelationshipGetDetails(String id, out Boolean isFound, out RelRecord sRel)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("id", id);

	isFound = false;
	sRel = default;

	// Unlike the other methods, an id that does not parse is reported as "not found" instead of
	// throwing an argument error.
	if (!ConvertToIntOrPostgresDbCalls.TryParseRelId(id, out var relId)) {
		return;
	}

	var connection = ConnectOpen();

	try
	{
		var sqlCommand = SqlCmd_CreateProc(connection, "up_spdm_rel_getdetail");
		var relIdPara = SqlCmd_AddParam(sqlCommand, "p_id", jqpvwk, relId);

		var relTypeIdPara = SqlCmd_AddParam(sqlCommand, "p_reltypeid", jqpvwk);
		var objIdFromPara = SqlCmd_AddParam(sqlCommand, "p_objfromid", jqpvwk);
		var objIdToPara = SqlCmd_AddParam(sqlCommand, "p_objtoid", jqpvwk);
		var descrPara = SqlCmd_AddParam(sqlCommand, "p_descr", jqpvwo);
		var crtdByPara = SqlCmd_AddParam(sqlCommand, "p_crtd_by", jqpvwy);
		var crtdOnPara = SqlCmd_AddParam(sqlCommand, "p_crtd_on", jqpvxs);
		var mdfdByPara = SqlCmd_AddParam(sqlCommand, "p_mdfd_by", jqpvwy);
		var mdfdOnPara = SqlCmd_AddParam(sqlCommand, "p_mdfd_on", jqpvxs);

		SqlCmd_Prepare(connection);
		sqlCommand.ExecuteNonQuery();
		// The relation type id is the signal for existence: a NULL there means the relation does
		// not exist and every other output is ignored.
		isFound = !Convert.IsDBNull(relTypeIdPara.Value);
		if (isFound) {
			sRel.RelId = ((int)relIdPara.Value).ToString(CultureInfo.InvariantCulture);
			sRel.RelTypeId = ((int)relTypeIdPara.Value).ToString(CultureInfo.InvariantCulture);
			sRel.Description = (String)descrPara.Value;
			sRel.ObjIdFrom = ((int)objIdFromPara.Value).ToString(CultureInfo.InvariantCulture);
			sRel.ObjIdTo = ((int)objIdToPara.Value).ToString(CultureInfo.InvariantCulture);
			// Trailing blanks are removed from the stored user names before they are returned.
			sRel.CreatedBy = ((String)crtdByPara.Value).TrimEnd();
			sRel.CreatedOn = DateTimeUtility.EnsureTimestampFormat((DateTime)crtdOnPara.Value);
			sRel.ChangedBy = ((String)mdfdByPara.Value).TrimEnd();
			sRel.ChangedOn = DateTimeUtility.EnsureTimestampFormat((DateTime)mdfdOnPara.Value);
		}
	}
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}
}

public void RelationshipGetAttrValue(String id, String attrDefId, AttrValueType attrValueType, out object? attrValue, out Boolean isAttrValueAssigned)
{
	this.DbgCheckIsInitialized();
	Guard.Debug_MethodArgumentIsString("id", id);
	Guard.Debug_MethodArgumentIsString("attrDefId", attrDefId);

	attrValue = null;
	isAttrValueAssigned = false;

	int relId = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(id, Guard.ArgRepl_RelId_REL);
	int attrDefIdNumeric = ConvertToIntOrPostgresDbCalls.ConvertIdOrThrowArgEx(attrDefId, Guard.ArgRepl_AttrDefId_DEF);

	var connection = ConnectOpen();

	try
	{
		var sqlCommand = SqlCmd_CreateProc(connection, "up_spdm_rel_getattrval");
		SqlCmd_AddParam(sqlCommand, "p_id", jqpvwk, relId);
		SqlCmd_AddParam(sqlCommand, "p_attrdefid", jqpvwk, attrDefIdNumeric);
		SqlCmd_AddParam(sqlCommand, "p_valuetype", jqpvwu, ConvertToIntOrPostgresDbCalls.ToPostgresDbValue_AttrValueType(attrValueType)); 	

		var valueStringPara = SqlCmd_AddParam(sqlCommand, "p_value_string", jqpvxm);
		var valueIntPara = SqlCmd_AddParam(sqlCommand, "p_value_integer", jqpvxn);
		var valueRealPara = SqlCmd_AddParam(sqlCommand, "p_value_real", jqpvxo);
		var valueDatePara = SqlCmd_AddParam(sqlCommand, "p_value_date", jqpvxp);

		SqlCmd_Prepare(connection);
		sqlCommand.ExecuteNonQuery();

		// STRING and CLSENUM both use the string output column; the other outputs stay unset for
		// these types.
		if(attrValueType == AttrValueType.STRING || attrValueType == AttrValueType.CLSENUM) 
		{
			attrValue = Convert.IsDBNull(valueStringPara.Value) ? String.Empty : (String)valueStringPara.Value;
			isAttrValueAssigned = !Convert.IsDBNull(valueStringPara.Value);
		}
		else if(attrValueType == AttrValueType.BOOLEAN)
		{
			// BOOLEAN is stored in the integer column: any non-zero value is true, and a NULL
			// gives false with isAttrValueAssigned false.
			attrValue = !Convert.IsDBNull(valueIntPara.Value) && (long)valueIntPara.Value != 0;
			isAttrValueAssigned = !Convert.IsDBNull(valueIntPara.Value);
		}
		else if(attrValueType == AttrValueType.FLAGS)
		{
			// For FLAGS, REAL and DATE an unassigned value still returns a default (0 or
			// MinTimestamp); only isAttrValueAssigned tells it apart from a stored value.
			attrValue = Convert.IsDBNull(valueIntPara.Value) ? 0 : (long)valueIntPara.Value;
			isAttrValueAssigned = !Convert.IsDBNull(valueIntPara.Value);
		}
		else if(attrValueType == AttrValueType.REAL)
		{
			attrValue = Convert.IsDBNull(valueRealPara.Value) ? 0 : (Double)valueRealPara.Value;
			isAttrValueAssigned = !Convert.IsDBNull(valueRealPara.Value);
		}	
		else if(attrValueType == AttrValueType.DATE)
		{
			// Dates pass through EnsureDateFormat, whereas the audit timestamps elsewhere use
			// EnsureTimestampFormat.
			attrValue = Convert.IsDBNull(valueDatePara.Value) ? DateTimeUtility.MinTimestamp : DateTimeUtility.EnsureDateFormat(((DateTime)valueDatePara.Value));
			isAttrValueAssigned = !Convert.IsDBNull(valueDatePara.Value);
		}
		else
		{
			// For an unknown value type the outputs keep their initial null and false.
			RtDebug.Assert(null, "CDatabaseImpl.RelationshipGetAttrValue: unknown attribute value type");
		} 
	}
	catch(IceNetRuntimeException)
	{
		throw;
	}
	catch(DatabaseImplException)
	{
		throw;
	}
	catch(Exception ex)
	{
		ConvertToIntOrPostgresDbCalls.CatchPostgres_AndThrow(ex);
	}
	finally
	{
		SqlCmd_Release(connection);
	}	
}

}

}
