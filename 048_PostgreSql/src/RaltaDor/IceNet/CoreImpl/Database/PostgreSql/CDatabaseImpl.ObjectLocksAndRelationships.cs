/*
 * Stores object attribute blobs, locks and releases objects, keeps a per-object trail, and
 * creates, edits and reads relationships in a PostgreSQL database through Npgsql. Each public
 * method checks its arguments, turns string ids into integer keys with ktayok.fubqht, creates a
 * connection, fills a command (usually a stored procedure), opens the connection just before
 * executing it, and releases the connection in a finally block. Methods that write call
 * NotifyDbModification before any database work; the pure reads do not. IceNetRuntimeException and
 * DatabaseImplException pass through unchanged, while other exceptions go through ktayok.fubqia,
 * which pairs database error codes with specific handlers, and then ktayok.fubqib.
 */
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
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using Npgsql;
using NpgsqlTypes;

public partial class CDatabase : IDatabase, ICommandFactory
{

//--- public methods = rwcd ---

public void ObjectSetAttrTable(String id, Byte[] aDbAttrTable)
{
	// The attribute table is passed whole as one bytea parameter, with no chunking.
	this.TraceFncApi();
	qwqhki.cwiber("id", id);
	qwqhki.cwibeq("aDbAttrTable", aDbAttrTable);
	this.NotifyDbModification();
	
	// The second argument is the handler that receives the original string. The integer result is
	// the key sent as p_objid.
	int objId = ktayok.fubqht(id, qwqhki.cwibgb);

	var connection = CreateConnectionInternally();

	try
	{
		var sqlCommand = CreateSqlCommand(connection, "up_spdm_object_set_attr_table");
		AddInputParam(sqlCommand, "p_objid", IntegerParam1, objId);
		AddInputParam(sqlCommand, "p_blob", ByteaParam, aDbAttrTable);

		OpenConnectionInternally(connection);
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
		// This method maps no error codes, so every unexpected exception goes straight to fubqib.
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}
}

public void ObjectLock(String id, String userId)
{
	this.TraceFncApi();
	qwqhki.cwiber("id", id);
	qwqhki.cwiber("userId", userId);
	this.NotifyDbModification();
	
	int objId = ktayok.fubqht(id, qwqhki.cwibgb);
	// The user id gets its own handler, which raises database error 4320 with the unparsed value
	// and a null inner exception.
	int userDbId = ktayok.fubqht(userId, v => ExceptionHelper.ThrowDatabaseError4320(null, v));
	// The null-forgiving operator means UpdateContext must already be set before locking. The lock
	// time comes from it, not from the clock.
	DateTime timestamp = this.UpdateContext!.Timestamp;

	var connection = CreateConnectionInternally();

	try
	{
		var sqlCommand = CreateSqlCommand(connection, "up_spdm_obj_lock");
		AddInputParam(sqlCommand, "p_id", IntegerParam1, objId);
		AddInputParam(sqlCommand, "p_userid", IntegerParam1, userDbId);
		AddInputParam(sqlCommand, "p_timestamp", TimestampParam2, timestamp);

		OpenConnectionInternally(connection);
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
		// Each fubqia call pairs a code string with the handler for that case. The three codes
		// cover the object, the lock and the user, and fubqib handles whatever remains.
		ktayok.fubqia(ex, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(ex, id));
		ktayok.fubqia(ex, "PDTX_INS_OBJLK_AEX", () => ExceptionHelper.ThrowModelError2804(ex, id));
		ktayok.fubqia(ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(ex, userId));
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}
}

public void ObjectRelease(String id)
{
	this.TraceFncApi();
	qwqhki.cwiber("id", id);
	this.NotifyDbModification();
	
	int objId = ktayok.fubqht(id, qwqhki.cwibgb);
	
	var connection = CreateConnectionInternally();
	
	try {
		var sqlCommand = CreateSqlCommand(connection, "up_spdm_obj_release");
		AddInputParam(sqlCommand, "p_id", IntegerParam1, objId);
		OpenConnectionInternally(connection);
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
		// The lock code here differs from the one in ObjectLock and maps to model error 2803
		// instead of 2804.
		ktayok.fubqia(ex, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(ex, id));
		ktayok.fubqia(ex, "PDTX_INS_OBJLK_NEX", () => ExceptionHelper.ThrowModelError2803(ex, id));
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}
}

public void ObjectGetLock(String id, out String userName, out DateTime timestamp)
{
	this.TraceFncApi();
	qwqhki.cwiber("id", id);

	int objId = ktayok.fubqht(id, qwqhki.cwibgb);

	// These defaults are what the out parameters hold if the procedure returns no lock holder.
	userName = "";
	timestamp = qwqhkk.sjfjjl;
	var connection = CreateConnectionInternally();
	
	try {
		var sqlCommand = CreateSqlCommand(connection, "up_spdm_obj_get_lock");
		AddInputParam(sqlCommand, "p_id", IntegerParam1, objId);
		var userNamePara = AddOutputParam(sqlCommand, "p_username", Varchar128Param2);
		var timestampPara = AddOutputParam(sqlCommand, "p_timestamp", TimestampParam2);
		OpenConnectionInternally(connection);
		sqlCommand.ExecuteNonQuery();

		// A DBNull user name from the procedure becomes an empty string, never null.
		userName = Convert.IsDBNull(userNamePara.Value) ? "" : (String)userNamePara.Value;
		// The timestamp is converted through qwqhkk.pypmtc only when a user name came back. With
		// no holder it falls back to qwqhkk.sjfjjl, so the timestamp output is not read at all.
		timestamp = string.IsNullOrEmpty(userName) ? qwqhkk.sjfjjl : qwqhkk.pypmtc((DateTime)timestampPara.Value);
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
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}
}

public void ObjectGetLockedByUser(String userName, out LockEntry[] aLockedObjs)
{
	this.TraceFncApi();
	qwqhki.cwiber("userName", userName);

	// The list starts empty, so a user who locks nothing gets a zero-length array rather than
	// null.
	List<LockEntry> lockEntries = new List<LockEntry>();
	var connection = CreateConnectionInternally();
	
	try {
		var sqlCommand = CreateSqlCommand(connection, "up_spdm_obj_getlockedbyuser");
		AddInputParam(sqlCommand, "p_username", Varchar128Param2, userName);
		OpenConnectionInternally(connection);
		using (var reader = sqlCommand.ExecuteReader())
		{
			while (reader.Read())
			{
				// Columns are read by position, so the procedure's result must keep this order:
				// three integer ids at 0, 1 and 4, text at 2, 3, 5, 6 and 7, and the lock time at
				// 8.
				LockEntry lockEntry = default;
				// Integer keys are formatted with the invariant culture, so the string ids do not
				// depend on the thread culture.
				lockEntry.ObjectId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
				lockEntry.ObjTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
				lockEntry.ObjTypeName = reader.GetString(2);
				lockEntry.ObjTypeDisplayName = reader.GetString(3);
				lockEntry.FolderId = reader.GetInt32(4).ToString(CultureInfo.InvariantCulture);
				lockEntry.ObjectName = reader.GetString(5);
				lockEntry.ObjectDescription = reader.GetString(6);
				lockEntry.ObjectLockedBy = reader.GetString(7);
				lockEntry.ObjectLockedOn = qwqhkk.pypmtc(reader.GetDateTime(8));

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
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}

	// The array is built after the finally block from whatever entries were collected.
	aLockedObjs = lockEntries.ToArray();
}

public void ObjectAppendTrail(String id, Byte[] aContent)
{
	this.TraceFncApi();
	qwqhki.cwiber("id", id);
	qwqhki.cwibeq("aContent", aContent);
	this.NotifyDbModification();
	
	int objId = ktayok.fubqht(id, qwqhki.cwibgb);

	var connection = CreateConnectionInternally();
	
	try {
		// Each chunk of up to 1 MiB goes to the procedure in a separate call. For example, 2.5 MiB
		// of content makes three calls of 1048576, 1048576 and 524288 bytes, and empty content
		// makes none.
		int bufferSize = 1024 * 1024; // read 1M-chunks

		var sqlCommand = CreateSqlCommand(connection, "up_spdm_object_audit_trail_append");
		AddInputParam(sqlCommand, "p_id", IntegerParam1, objId);
		// One parameter object is created with a null value and reused. Its value is replaced by
		// each chunk before execution.
		var paramContent = AddInputParam(sqlCommand, "p_content", ByteaParam, null);

		using (MemoryStream ms = new MemoryStream(aContent)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				while (true) {
					byte[] buffer = br.ReadBytes(bufferSize);
					// ReadBytes returns a shorter array for the final chunk and an empty one once
					// the stream is exhausted, which ends the loop.
					if (buffer.Length == 0)
						break;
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
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}
}

public void ObjectResetTrail(String id)
{
	this.TraceFncApi();
	qwqhki.cwiber("id", id);
	this.NotifyDbModification();
	
	int objId = ktayok.fubqht(id, qwqhki.cwibgb);

	var connection = CreateConnectionInternally();
	
	try {
		// Plain SQL text instead of a procedure. It removes every trail row of the object, and an
		// object with no trail rows is not an error.
		const String sqlText = "DELETE FROM t_trail WHERE c_objid = @p_id";
		var sqlCommand = CreateBlankSqlCommand(connection);
		sqlCommand.CommandText = sqlText;
		AddInputParam(sqlCommand, "p_id", IntegerParam1, objId);
		OpenConnectionInternally(connection);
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
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}
}

public void ObjectReadTrail(String id, out Byte[] aContent)
{
	this.TraceFncApi();
	qwqhki.cwiber("id", id);

	int objId = ktayok.fubqht(id, qwqhki.cwibgb);

	aContent = null;
	var connection = CreateConnectionInternally();
	
	try {	
		// lo_get is the PostgreSQL function that returns a large object's whole contents as bytea.
		// The query selects the content for the given object.
		const String sqlText = "SELECT lo_get(bl.c_content) FROM t_trail bl WHERE bl.c_objid = @p_id";
		var sqlCommand = CreateBlankSqlCommand(connection);
		sqlCommand.CommandText = sqlText;
		AddInputParam(sqlCommand, "p_id", IntegerParam1, objId);
		OpenConnectionInternally(connection);
		// SequentialAccess lets the bytea column be read in pieces instead of being buffered whole
		// by the reader.
		using (var reader = sqlCommand.ExecuteReader(CommandBehavior.SequentialAccess))
		{
			// Only the first row is read. If there is no row, an empty array is returned, not
			// null.
			if (reader.Read())
			{
				// Passing a null buffer makes GetBytes return the total field length, which sizes
				// the result array.
				long size = reader.GetBytes(0, 0, null, 0, 0);
				aContent = new byte[size];
				int bufferSize = 65536;
				int bytesRead = 0;
				while (bytesRead < size)
				{
					// Each call copies at most 65536 bytes at the running offset. For example, a
					// 150000-byte trail is filled by reads of 65536, 65536 and 18928 bytes.
					int read = (int)reader.GetBytes(0, bytesRead, aContent, bytesRead, Math.Min(bufferSize, ((int)size) - bytesRead));
					bytesRead += read;
				}
			}
			else
			{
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
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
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
	this.TraceFncApi();
	qwqhki.cwiber("relTypeId", relTypeId);
	qwqhki.cwiber("objFromId", objFromId);
	qwqhki.cwiber("objToId", objToId);
	qwqhki.cwibeq("description", description);
	this.NotifyDbModification();
	
	// The relationship type id uses handler cwibfr, and both object ids use cwibgb.
	int typeId = ktayok.fubqht(relTypeId, qwqhki.cwibfr);
	int objOrigId = ktayok.fubqht(objFromId, qwqhki.cwibgb);
	int objDestId = ktayok.fubqht(objToId, qwqhki.cwibgb);

	id = "";
	var connection = CreateConnectionInternally();

	try
	{
		var sqlCommand = CreateSqlCommand(connection, "up_spdm_rel_create");
		AddInputParam(sqlCommand, "p_reltypeid", IntegerParam1, typeId);
		AddInputParam(sqlCommand, "p_objfromid", IntegerParam1, objOrigId);
		AddInputParam(sqlCommand, "p_objtoid", IntegerParam1, objDestId);
		AddInputParam(sqlCommand, "p_descr", Varchar256Param2, description);
		AddInputParam(sqlCommand, "p_posfrom", IntegerParam3, posFrom);
		AddInputParam(sqlCommand, "p_posto", IntegerParam3, posTo);
		// The creating user and time come from updateContext, not from the arguments.
		AddInputParam(sqlCommand, "p_userid", IntegerParam1, updateContext.UserIdInteger);
		AddInputParam(sqlCommand, "p_timestamp", TimestampParam2, updateContext.Timestamp);
		// The procedure returns the new relationship key here. It is formatted as an
		// invariant-culture string for the id output.
		var relIdPara = AddOutputParam(sqlCommand, "p_id", IntegerParam1);

		OpenConnectionInternally(connection);
		sqlCommand.ExecuteNonQuery();
		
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
		// The four codes map to the user, the relationship type, the source object and the target
		// object. Each object handler gets its own id, so the error names the object that was
		// missing.
		ktayok.fubqia(ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(ex, updateContext.UserName));
		ktayok.fubqia(ex, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(ex, relTypeId));
		ktayok.fubqia(ex, "PDTX_INS_OBJFR_NEX", () => qwqhki.cwibgb(ex, objFromId));
		ktayok.fubqia(ex, "PDTX_INS_OBJTO_NEX", () => qwqhki.cwibgb(ex, objToId));
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}
}

public void RelationshipDelete(String id)
{
	this.TraceFncApi();
	qwqhki.cwiber("id", id);
	this.NotifyDbModification();

	// An id that cannot be converted raises model error 2900 with a null inner exception. The
	// database code for a missing relationship below maps to the same error.
	int relId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2900(null, v));

	var connection = CreateConnectionInternally();

	try
	{
		var sqlCommand = CreateSqlCommand(connection, "up_spdm_rel_delete");
		AddInputParam(sqlCommand, "p_id", IntegerParam1, relId);
		OpenConnectionInternally(connection);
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
		ktayok.fubqia(ex, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900(ex, id));
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}
}

public void RelationshipUpdate(String id, String description)
{
	this.TraceFncApi();
	qwqhki.cwiber("id", id);
	qwqhki.cwibeq("description", description);
	this.NotifyDbModification();

	int relId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2900(null, v));
	
	var connection = CreateConnectionInternally();

	try
	{
		var sqlCommand = CreateSqlCommand(connection, "up_spdm_rel_update");
		AddInputParam(sqlCommand, "p_id", IntegerParam1, relId);
		AddInputParam(sqlCommand, "p_descr", Varchar256Param2, description);
		// Update and touch both record updateContext's user and timestamp. Update also writes the
		// new description.
		AddInputParam(sqlCommand, "p_userid", IntegerParam1, updateContext.UserIdInteger);
		AddInputParam(sqlCommand, "p_timestamp", TimestampParam2, updateContext.Timestamp);
		OpenConnectionInternally(connection);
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
		ktayok.fubqia(ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(ex, updateContext.UserName));
		ktayok.fubqia(ex, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900(ex, id));
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}
}

public void RelationshipTouch(String id)
{
	this.TraceFncApi();
	qwqhki.cwiber("id", id);
	this.NotifyDbModification();

	int relId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2900(null, v));
	
	var connection = CreateConnectionInternally();

	try
	{
		var sqlCommand = CreateSqlCommand(connection, "up_spdm_rel_touch");
		AddInputParam(sqlCommand, "p_id", IntegerParam1, relId);
		AddInputParam(sqlCommand, "p_userid", IntegerParam1, updateContext.UserIdInteger);
		AddInputParam(sqlCommand, "p_timestamp", TimestampParam2, updateContext.Timestamp);
		OpenConnectionInternally(connection);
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
		ktayok.fubqia(ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(ex, updateContext.UserName));
		ktayok.fubqia(ex, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900(ex, id));
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}
}

public void RelationshipSetPos(String id, Direction direction, int pos)
{
	this.TraceFncApi();
	qwqhki.cwiber("id", id);
	this.NotifyDbModification();

	int relId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2900(null, v));

	var connection = CreateConnectionInternally();

	try
	{
		var sqlCommand = CreateSqlCommand(connection, "up_spdm_rel_setpos");
		AddInputParam(sqlCommand, "p_id", IntegerParam1, relId);
		// The direction enum is converted by ktayok.fubqhj into the short character value the
		// procedure expects.
		AddInputParam(sqlCommand, "p_direction", Char10Param1, ktayok.fubqhj(direction));
		AddInputParam(sqlCommand, "p_pos", IntegerParam3, pos);
		OpenConnectionInternally(connection);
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
		ktayok.fubqia(ex, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900(ex, id));
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}
}

public void RelationshipGetDetails(String id, out Boolean isFound, out RelRecord sRel)
{
	this.TraceFncApi();
	qwqhki.cwiber("id", id);

	isFound = false;
	sRel = default;

	// Unlike the other methods, an unparseable id here is not an error. fubqhu reports failure
	// through its return value, and the method returns with isFound false and a default record.
	if (!ktayok.fubqhu(id, out var relId)) {
		return;
	}

	var connection = CreateConnectionInternally();

	try
	{
		var sqlCommand = CreateSqlCommand(connection, "up_spdm_rel_getdetail");
		var relIdPara = AddInputParam(sqlCommand, "p_id", IntegerParam1, relId);

		var relTypeIdPara = AddOutputParam(sqlCommand, "p_reltypeid", IntegerParam1);
		var objIdFromPara = AddOutputParam(sqlCommand, "p_objfromid", IntegerParam1);
		var objIdToPara = AddOutputParam(sqlCommand, "p_objtoid", IntegerParam1);
		var descrPara = AddOutputParam(sqlCommand, "p_descr", Varchar256Param2);
		var crtdByPara = AddOutputParam(sqlCommand, "p_crtd_by", Varchar128Param2);
		var crtdOnPara = AddOutputParam(sqlCommand, "p_crtd_on", TimestampParam2);
		var mdfdByPara = AddOutputParam(sqlCommand, "p_mdfd_by", Varchar128Param2);
		var mdfdOnPara = AddOutputParam(sqlCommand, "p_mdfd_on", TimestampParam2);

		OpenConnectionInternally(connection);
		sqlCommand.ExecuteNonQuery();
		// A missing relationship is detected by a DBNull relationship type output, not by an
		// exception.
		isFound = !Convert.IsDBNull(relTypeIdPara.Value);
		if (isFound) {
			sRel.RelId = ((int)relIdPara.Value).ToString(CultureInfo.InvariantCulture);
			sRel.RelTypeId = ((int)relTypeIdPara.Value).ToString(CultureInfo.InvariantCulture);
			sRel.Description = (String)descrPara.Value;
			sRel.ObjIdFrom = ((int)objIdFromPara.Value).ToString(CultureInfo.InvariantCulture);
			sRel.ObjIdTo = ((int)objIdToPara.Value).ToString(CultureInfo.InvariantCulture);
			// The user names are trimmed of trailing spaces, while the description is cast as
			// returned.
			sRel.CreatedBy = ((String)crtdByPara.Value).TrimEnd();
			sRel.CreatedOn = qwqhkk.pypmtc((DateTime)crtdOnPara.Value);
			sRel.ChangedBy = ((String)mdfdByPara.Value).TrimEnd();
			sRel.ChangedOn = qwqhkk.pypmtc((DateTime)mdfdOnPara.Value);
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
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}
}

public void RelationshipGetAttrValue(String id, String attrDefId, AttrValueType attrValueType, out object? attrValue, out Boolean isAttrValueAssigned)
{
	this.TraceFncApi();
	qwqhki.cwiber("id", id);
	qwqhki.cwiber("attrDefId", attrDefId);

	attrValue = null;
	isAttrValueAssigned = false;

	int relId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2900(null, v));
	int attrDefIdNumeric = ktayok.fubqht(attrDefId, qwqhki.cwibfp);

	var connection = CreateConnectionInternally();

	try
	{
		var sqlCommand = CreateSqlCommand(connection, "up_spdm_rel_getattrval");
		AddInputParam(sqlCommand, "p_id", IntegerParam1, relId);
		AddInputParam(sqlCommand, "p_attrdefid", IntegerParam1, attrDefIdNumeric);
		// One procedure fills four typed outputs. Only the output matching attrValueType is read
		// below; the others are ignored.
		AddInputParam(sqlCommand, "p_valuetype", Char10Param3, ktayok.ValueTypeCode(attrValueType)); 	

		var valueStringPara = AddOutputParam(sqlCommand, "p_value_string", Varchar256Param9);
		var valueIntPara = AddOutputParam(sqlCommand, "p_value_integer", BigintParam3);
		var valueRealPara = AddOutputParam(sqlCommand, "p_value_real", DoubleParam);
		var valueDatePara = AddOutputParam(sqlCommand, "p_value_date", TimestampParam1);

		OpenConnectionInternally(connection);
		sqlCommand.ExecuteNonQuery();

		if(attrValueType == AttrValueType.String || attrValueType == AttrValueType.Enum) 
		{
			// String and Enum share the string output. An unassigned value reads as an empty
			// string with isAttrValueAssigned false, so callers must check the flag to tell it
			// apart from a stored empty string.
			attrValue = Convert.IsDBNull(valueStringPara.Value) ? String.Empty : (String)valueStringPara.Value;
			isAttrValueAssigned = !Convert.IsDBNull(valueStringPara.Value);
		}
		else if(attrValueType == AttrValueType.Bool)
		{
			// Bool and Integer share the bigint output. Any nonzero value, for example 5, gives
			// true, and DBNull gives false.
			attrValue = !Convert.IsDBNull(valueIntPara.Value) && (long)valueIntPara.Value != 0;
			isAttrValueAssigned = !Convert.IsDBNull(valueIntPara.Value);
		}
		else if(attrValueType == AttrValueType.Integer)
		{
			// The conditional mixes int 0 with long, so the whole expression is long. An
			// unassigned Integer is boxed as 0L, the same type as a stored value.
			attrValue = Convert.IsDBNull(valueIntPara.Value) ? 0 : (long)valueIntPara.Value;
			isAttrValueAssigned = !Convert.IsDBNull(valueIntPara.Value);
		}
		else if(attrValueType == AttrValueType.Real)
		{
			// Here the 0 is converted to double, so an unassigned Real is boxed as 0.0.
			attrValue = Convert.IsDBNull(valueRealPara.Value) ? 0 : (Double)valueRealPara.Value;
			isAttrValueAssigned = !Convert.IsDBNull(valueRealPara.Value);
		}	
		else if(attrValueType == AttrValueType.DateTime)
		{
			// An unassigned date falls back to qwqhkk.sjfjjl, the same value ObjectGetLock uses
			// when there is no lock.
			attrValue = Convert.IsDBNull(valueDatePara.Value) ? qwqhkk.sjfjjl : qwqhkk.pypmtc(((DateTime)valueDatePara.Value));
			isAttrValueAssigned = !Convert.IsDBNull(valueDatePara.Value);
		}
		else
		{
			// Any other value type reaches qwqhkm.gpnvzf with a fixed message, after the procedure
			// has already run.
			qwqhkm.gpnvzf(null, "CDatabaseImpl.RelationshipGetAttrValue: unknown attribute value type");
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
		ktayok.fubqib(ex);
	}
	finally
	{
		ReleaseConnectionInternally(connection);
	}	
}

}

}
