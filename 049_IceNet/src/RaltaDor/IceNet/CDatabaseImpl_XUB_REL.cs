/*
 * Creates, deletes, updates, touches, repositions and reads relationships. Each relationship is a
 * row in a table named t_xr_ followed by the relationship type id, and c_localid identifies the
 * row within that table. Each method runs the same sequence: NCheckInit and argument checks, then
 * NCheckWritable for writes, then taking the id apart or building it, then NOpenConnection, one
 * T-SQL batch logged by NLogCommand, parameter binding, NFinishOpenConnection, at most one
 * ExecuteNonQuery, and NCloseConnection in finally. Write batches first check that the rows they
 * refer to exist, and on a miss they stop with a RAISERROR code that the catch block passes to
 * NMapSqlErrorCode before NWrapException. Reads get their values back through result parameters
 * assigned by a SELECT, not through a data reader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{

////////////////////////////////////////////////////////////
// CDatabaseImpl
////////////////////////////////////////////////////////////

public partial class SqlDatabase
{
	#region IDatabase interface
	//***** XS RELATIONSHIP Add
	public void RelationshipCreate_Xpm (string relTypeId, string objFromId, string objToId, string description,
  int posFrom, int posTo, out string id)
	{
		//***** Preconditions
		NCheckInit();
		// Inserts a relationship of type relTypeId from objFromId to objToId and returns its
		// composite id. The three ids go through CheckStringArg and the description through
		// CheckArgument before NCheckWritable runs.
		FPreconditions.CheckStringArg("relTypeId", relTypeId, true);
		FPreconditions.CheckStringArg("objFromId", objFromId, true);
		FPreconditions.CheckStringArg("objToId", objToId, true);
		FPreconditions.CheckArgument("description", description);
		NCheckWritable();
		//***** Transform id
		int relTypeCnt = NDecomposeId(relTypeId);
		// NDecomposeId turns each id into the integer bound to the SQL parameters, while relTypeId
		// is also used as text to name the table t_xr_<relTypeId>.
		int objFromCnt = NDecomposeId(objFromId);
		int objToCnt = NDecomposeId(objToId);
		//***** Set defaults first!
		id = "";

		//***** Insert into relation table
		//* Open connection
		SqlConnection connection = NOpenConnection();
		// The connection is obtained before try, so if NOpenConnection fails there is nothing for
		// the finally block to close.
		try
		{
			//* Prepare sql string
			string strSql = 
				"SET NOCOUNT ON\n\n" +
				"IF NOT EXISTS\n" +
				"  ( SELECT *\n" +
				"    FROM t_party py\n" +
				"	 WHERE py.c_id = @userid )\n" +
				"BEGIN\n" +
				"	RAISERROR('PDTX_ADM_USRID_NEX', 16, 1)\n" +
				"	RETURN\n" +
				"END\n\n" +
				"IF NOT EXISTS\n" +
				"  ( SELECT *\n" +
				"    FROM t_reltype rt\n" + 
				"    WHERE rt.c_id = @reltypeid )\n" + 
				"BEGIN\n" +
				"    RAISERROR('PDTX_SCM_RELTP_NEX', 16, 1)\n" + 
				"    RETURN\n" + 
				"END\n\n" +
				"IF NOT EXISTS \n" +
				"  ( SELECT *\n" +
				"    FROM t_objinst ot\n" +
				"    WHERE ot.c_id = @objfromid )\n" +
				"BEGIN\n" +
				"    RAISERROR('PDTX_INS_OBJFR_NEX', 16, 1)\n" +
				"    RETURN\n" +
				"END\n\n" +
				"IF NOT EXISTS\n" +
				"  ( SELECT *\n" +
				"    FROM t_objinst ot\n" +
				"    WHERE ot.c_id = @objtoid )\n" +
				"BEGIN\n" +
				"    RAISERROR('PDTX_INS_OBJTO_NEX', 16, 1)\n" +
				"    RETURN\n" +
				"END\n\n" +
				"IF @posfrom = -1 BEGIN\n" +
				"	SELECT	@posfrom = MAX(ri.c_posfrom)\n" +
				"	FROM t_xr_" + relTypeId + " ri\n" +
				"	WHERE ri.c_objtoid = @objtoid\n\n" +
				"	IF @posfrom IS NULL BEGIN\n" +
				"		SET @posfrom = 0\n" +
				"	END ELSE BEGIN\n" +
				"		SET @posfrom = @posfrom + 1\n" +
				"	END\n" +
				"END\n\n" +
				"IF @posto = -1 BEGIN\n" +
				"    SELECT	@posto = MAX(ri.c_posto)\n" +
				"    FROM t_xr_" + relTypeId + " ri\n" +
				"    WHERE ri.c_objfromid = @objfromid\n\n" +
				"    IF @posto IS NULL BEGIN\n" +
				"        SET @posto = 0\n" +
				"    END ELSE BEGIN\n" +
				"        SET @posto = @posto + 1\n" +
				"    END\n" +
				"END\n\n" +
				"INSERT INTO t_xr_" + relTypeId + " (\n" +
				"    c_descr,\n" +
				"    c_objfromid,\n" +
				"    c_objtoid,\n" +
				"    c_posfrom,\n" +
				"    c_posto,\n" +
				"    c_crtd_by,\n" +
				"    c_crtd_on,\n" +
				"    c_mdfd_by,\n" +
				"    c_mdfd_on )\n" +
				"VALUES (\n" +
				"    @descr,\n" +
				"    @objfromid,\n" +
				"    @objtoid,\n" +
				"    @posfrom,\n" +
				"    @posto,\n" +
				"    @userid,\n" +
				"    @timestamp,\n" +
				"    @userid,\n" +
				"    @timestamp )\n\n" +
				"SET @localid = SCOPE_IDENTITY()";
			// The batch checks the @userid party, the type and both objects in that order, and it
			// stops at the first one missing. A position of -1 asks for the next free slot:
			// posfrom becomes one past the largest c_posfrom among rows with the same target,
			// posto one past the largest c_posto among rows with the same source, and 0 when there
			// are no such rows; existing positions 0, 1 and 3 give 4.
			NLogCommand(strSql);
			SqlCommand command = NCreateCommand(connection);
			command.CommandText = strSql;
			//* Set command parameters
			NAddSqlParam (command, "@reltypeid", xsbynebqtoqi, relTypeCnt);
			// Parameter names must match the @ names in the batch exactly, because SQL Server
			// rejects the whole batch when a variable is used but not declared.
			NAddSqlParam (command, "@objfromid", xsbynebqtoqi, objFromCnt);
			NAddSqlParam (command, "@objtoid", xsbynebqtoqi, objToCnt);
			NAddSqlParam (command, "@descr", xsbynebqtoqm, description);
			// Positions other than -1 are inserted unchanged, so a caller can give an explicit
			// position or let the batch append.
			NAddSqlParam (command, "@posfrom", xsbynebqtorj, posFrom);
			NAddSqlParam (command, "@posto", xsbynebqtorj, posTo);
			// The same waskdqranyqi values fill both the created and the modified columns, so a
			// new row starts with the same creator and changer and the same two timestamps.
			NAddSqlParam (command, "@userid", xsbynebqtoqi, waskdqranyqi.ppnwrxiwcuyn);
			NAddSqlParam (command, "@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp);
			// @localid receives SCOPE_IDENTITY, the c_localid of the new row. After execution it
			// is cast to int and appended to relTypeId after a dot, so identity 42 yields
			// relTypeId + ".42".
			SqlParameter localidParam = NAddSqlResultParam (command, "@localid", xsbynebqtoqi);
			//* Finish opening connection
		NFinishOpenConnection (connection);
			//* Execute statement
			command.ExecuteNonQuery();
			//* Fill id
			id = relTypeId + "." + ((int) localidParam.Value).ToString (CultureInfo.InvariantCulture);
		}
		catch (IceNetRuntimeException)
		{
			// Exceptions from these two families are rethrown as they are; otherwise the general
			// catch below would wrap them a second time.
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			//* Map sql error codes to IceNet exceptions
			NMapSqlErrorCode (ex, "PDTX_ADM_USRID_NEX");
			// These four calls match exactly the four RAISERROR codes the batch can raise, so
			// adding a check to the batch needs another call here.
			NMapSqlErrorCode (ex, "PDTX_SCM_RELTP_NEX");
			NMapSqlErrorCode (ex, "PDTX_INS_OBJFR_NEX");
			NMapSqlErrorCode (ex, "PDTX_INS_OBJTO_NEX");
			//* Wrap in database impl exception and throw
			NWrapException(ex);
		}
		finally
		{
			//* Close connection
			NCloseConnection (connection);
		}
	}

	//***** XS RELATIONSHIP Delete
	public void RelationshipDelete_Xpm(string id)
	{
		//***** Preconditions
		NCheckInit();
		// Deletes one relationship. NDecomposeId splits id into the integer localId and the
		// relTypeId that names the table.
		FPreconditions.CheckStringArg("id", id, true);
		NCheckWritable();
		//***** Transform id
		NDecomposeId(id, out int localId, out string relTypeId);

		//***** Delete from relation table
		//* Open connection
		SqlConnection connection = NOpenConnection();
		try
		{
			//* Prepare sql string
			string strSql = 
				"SET NOCOUNT ON\n\n" +
				"IF NOT EXISTS\n" +
				"  ( SELECT *\n" +
				"    FROM t_xr_" + relTypeId + " ri\n" +
				"	 WHERE ri.c_localid = @localid )\n" +
				"BEGIN\n" +
				"	RAISERROR('PDTX_INS_RELTN_NEX', 16, 1)\n" +
				"	RETURN\n" +
				"END\n\n" +
				"DELETE\n" +
				"FROM t_xr_" + relTypeId + "\n" +
				"WHERE c_localid = @localid";
			// Unlike create, update and touch, this batch does not check the @userid party. Only a
			// missing row raises PDTX_INS_RELTN_NEX, so deleting the same id twice fails the
			// second time.
			NLogCommand(strSql);
			SqlCommand command = NCreateCommand(connection);
			command.CommandText = strSql;
			NAddSqlParam (command, "@localid", xsbynebqtoqi, localId);
			//* Finish opening connection
		NFinishOpenConnection (connection);
			//* Execute statement
			command.ExecuteNonQuery();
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
			//* Map sql error codes to IceNet exceptions
			NMapSqlErrorCode (ex, "PDTX_INS_RELTN_NEX");
			//* Wrap in database impl exception and throw
			NWrapException(ex);
		}
		finally
		{
			//* Close connection
			NCloseConnection (connection);
		}
	}

	//***** XS RELATIONSHIP Update
	public void RelationshipUpdate_Xpm(string id, string description)
	{
		//***** Preconditions
		NCheckInit();
		// Replaces the description and records the modifier and the time; the positions and both
		// endpoints are not changed.
		FPreconditions.CheckStringArg("id", id, true);
		FPreconditions.CheckArgument("description", description);
		NCheckWritable();
		//***** Transform id
		NDecomposeId(id, out int localId, out string relTypeId);

		//***** Update in relation table
		//* Open connection
		SqlConnection connection = NOpenConnection();
		try
		{
			//* Prepare sql string
			string strSql = 
				"SET NOCOUNT ON\n\n" +
				"IF NOT EXISTS\n" +
				"  ( SELECT *\n" +
				"    FROM t_party py\n" +
				"	 WHERE py.c_id = @userid )\n" +
				"BEGIN\n" +
				"	RAISERROR('PDTX_ADM_USRID_NEX', 16, 1)\n" +
				"	RETURN\n" +
				"END\n\n" +
				"IF NOT EXISTS\n" +
				"  ( SELECT *\n" +
				"    FROM t_xr_" + relTypeId + " ri\n" +
				"	 WHERE ri.c_localid = @localid )\n" +
				"BEGIN\n" +
				"	RAISERROR('PDTX_INS_RELTN_NEX', 16, 1)\n" +
				"	RETURN\n" +
				"END\n\n" +
				"UPDATE t_xr_" + relTypeId + "\n" +
				"SET c_descr   = @descr,\n" +
				"    c_mdfd_by = @userid,\n" +
				"    c_mdfd_on = @timestamp\n" +
				"WHERE c_localid = @localid";
			// The party check runs before the row check, so when both the party and the row are
			// missing the caller gets PDTX_ADM_USRID_NEX.
			NLogCommand(strSql);
			SqlCommand command = NCreateCommand(connection);
			command.CommandText = strSql;
			NAddSqlParam (command, "@localid", xsbynebqtoqi, localId);
			NAddSqlParam (command, "@descr", xsbynebqtoqm, description);
			// Only c_descr, c_mdfd_by and c_mdfd_on are rewritten, so the creator columns keep the
			// values written at insert.
			NAddSqlParam (command, "@userid", xsbynebqtoqi, waskdqranyqi.ppnwrxiwcuyn);
			NAddSqlParam (command, "@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp);
			//* Finish opening connection
		NFinishOpenConnection (connection);
			//* Execute statement
			command.ExecuteNonQuery();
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
			//* Map sql error codes to IceNet exceptions
			NMapSqlErrorCode (ex, "PDTX_ADM_USRID_NEX");
			// These are the two codes raised by the two checks in this batch, in the same order.
			NMapSqlErrorCode (ex, "PDTX_INS_RELTN_NEX");
			//* Wrap in database impl exception and throw
			NWrapException(ex);
		}
		finally
		{
			//* Close connection
			NCloseConnection (connection);
		}
	}

	//***** XS RELATIONSHIP Touch
	public void RelationshipTouch_Xpm(string id)
	{
		//***** Preconditions
		NCheckInit();
		// Runs the same two checks as update but changes only the modifier and the timestamp, so
		// the description stays as it is.
		FPreconditions.CheckStringArg("id", id, true);
		NCheckWritable();
		//***** Transform id
		NDecomposeId(id, out int localId, out string relTypeId);

		//***** Touch in relation table
		//* Open connection
		SqlConnection connection = NOpenConnection();
		try
		{
			//* Prepare sql string
			string strSql = 
				"SET NOCOUNT ON\n\n" +
				"IF NOT EXISTS\n" +
				"  ( SELECT *\n" +
				"    FROM t_party py\n" +
				"	 WHERE py.c_id = @userid )\n" +
				"BEGIN\n" +
				"	RAISERROR('PDTX_ADM_USRID_NEX', 16, 1)\n" +
				"	RETURN\n" +
				"END\n\n" +
				"IF NOT EXISTS\n" +
				"  ( SELECT *\n" +
				"    FROM t_xr_" + relTypeId + " ri\n" +
				"	 WHERE ri.c_localid = @localid )\n" +
				"BEGIN\n" +
				"	RAISERROR('PDTX_INS_RELTN_NEX', 16, 1)\n" +
				"	RETURN\n" +
				"END\n\n" +
				"UPDATE t_xr_" + relTypeId + "\n" +
				"SET c_mdfd_by = @userid,\n" +
				"    c_mdfd_on = @timestamp\n" +
				"WHERE c_localid = @localid";
			NLogCommand(strSql);
			SqlCommand command = NCreateCommand(connection);
			command.CommandText = strSql;
			NAddSqlParam (command, "@localid", xsbynebqtoqi, localId);
			NAddSqlParam (command, "@userid", xsbynebqtoqi, waskdqranyqi.ppnwrxiwcuyn);
			NAddSqlParam (command, "@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp);
			//* Finish opening connection
		NFinishOpenConnection (connection);
			//* Execute statement
			command.ExecuteNonQuery();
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
			//* Map sql error codes to IceNet exceptions
			NMapSqlErrorCode (ex, "PDTX_ADM_USRID_NEX");
			// The codes match the party check and the row check of this batch.
			NMapSqlErrorCode (ex, "PDTX_INS_RELTN_NEX");
			//* Wrap in database impl exception and throw
			NWrapException(ex);
		}
		finally
		{
			//* Close connection
			NCloseConnection (connection);
		}
	}

	//***** Relationship Set position
	public void RelationshipSetPos_Xpm (string id, Direction direction, int pos)
	{
		//***** Preconditions
		NCheckInit();
		// Sets one of the two ordering positions of an existing row. pos is written as given:
		// there is no range check, other rows are not shifted and no modifier is stamped, so two
		// rows can end up with the same position.
		FPreconditions.CheckStringArg ("id", id, true);
		NCheckWritable();
		//***** Transform id
		NDecomposeId (id, out int localId, out string relTypeId);

		//***** Update in relation table
		//* Open connection
		SqlConnection connection = NOpenConnection();
		try
		{
			//* Prepare sql string
			string strSql = 
				"SET NOCOUNT ON\n\n" +
				"IF NOT EXISTS\n" +
				"  ( SELECT *\n" +
				"    FROM t_xr_" + relTypeId + " ri\n" +
				"	 WHERE ri.c_localid = @localid )\n" +
				"BEGIN\n" +
				"	RAISERROR('PDTX_INS_RELTN_NEX', 16, 1)\n" +
				"	RETURN\n" +
				"END\n\n" +
				"UPDATE t_xr_" + relTypeId + "\n" +
				"SET c_pos" + (direction == Direction.From ? "from" : "to") + " = @pos\n" +
				"WHERE c_localid = @localid";
			// Direction.From selects c_posfrom, and any other Direction value selects c_posto.
			NLogCommand(strSql);
			SqlCommand command = NCreateCommand(connection);
			command.CommandText = strSql;
			NAddSqlParam (command, "@localid", xsbynebqtoqi, localId);
			NAddSqlParam (command, "@pos", xsbynebqtorj, pos);
			//* Finish opening connection
		NFinishOpenConnection (connection);
			//* Execute statement
			command.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			// The row-existence check is the only RAISERROR in this batch.
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			//* Map sql error codes to IceNet exceptions
			NMapSqlErrorCode (ex, "PDTX_INS_RELTN_NEX");
			//* Wrap in database impl exception and throw
			NWrapException(ex);
		}
		finally
		{
			//* Close connection
			NCloseConnection (connection);
		}
	}

	//***** Relationship Read details
	public void RelationshipGetDetails_Xpm(string id, out bool isFound, out RelRecord sRel)
	{
		//***** Preconditions
		NCheckInit();
		// Reads one relationship into a RelRecord. The out values are set before the id is parsed,
		// so a normal return on any path leaves isFound false and sRel at default unless a row is
		// read. A false result from NStringToLocalId ends the method quietly instead of throwing.
		FPreconditions.CheckStringArg("id", id, true);
		//***** Set defaults first!
		isFound = false;
		sRel = default;
		//***** Decompose id
		if (!NStringToLocalId (id, out int localId, out string relTypeId))
			return;

		//***** Select details from relation table
		//* Open connection
		SqlConnection connection = NOpenConnection();
		try
		{
			//* Prepare sql string
			string strSql = 
				"SELECT		@objfromid = ri.c_objfromid,\n" +
				"			@objtoid   = ri.c_objtoid,\n" +
				"			@descr     = ri.c_descr,\n" +
				"			@crtd_by   = pc.c_name,\n" +
				"			@crtd_on   = ri.c_crtd_on,\n" +
				"			@mdfd_by   = pm.c_name,\n" +
				"			@mdfd_on   = ri.c_mdfd_on\n" +
				"FROM		t_xr_" + relTypeId + " AS ri\n" +
				"INNER JOIN t_partyinfo pc ON ri.c_crtd_by = pc.c_id\n" +
				"INNER JOIN t_partyinfo pm ON ri.c_mdfd_by = pm.c_id\n" +
				"WHERE      ri.c_localid = @localid";
			// The SELECT assigns into result parameters, and when no row matches they all stay
			// DBNull. Because of the INNER JOINs with t_partyinfo, a row whose creator or modifier
			// has no matching c_id there is read as not found as well.
			NLogCommand(strSql);
			SqlCommand command = NCreateCommand(connection);
			command.CommandText = strSql;
			NAddSqlParam (command, "@localid", xsbynebqtoqi, localId);
			// The from-object parameter also serves as the found flag after execution.
			SqlParameter objFromIdParam = NAddSqlResultParam (command, "@objfromid", xsbynebqtoqi);
			SqlParameter objToIdParam = NAddSqlResultParam (command, "@objtoid", xsbynebqtoqi);
			SqlParameter descrParam = NAddSqlResultParam (command, "@descr", xsbynebqtoqm);
			SqlParameter crtdByParam = NAddSqlResultParam (command, "@crtd_by", xsbynebqtoqw);
			SqlParameter crtdOnParam = NAddSqlResultParam (command, "@crtd_on", xsbynebqtorq);
			SqlParameter mdfdByParam = NAddSqlResultParam (command, "@mdfd_by", xsbynebqtoqw);
			SqlParameter mdfdOnParam = NAddSqlResultParam (command, "@mdfd_on", xsbynebqtorq);
			//* Finish opening connection
		NFinishOpenConnection (connection);
			//* Execute statement
			command.ExecuteNonQuery();
			//* Check if something found
			isFound = !Convert.IsDBNull(objFromIdParam.Value);
			// isFound depends only on @objfromid being non-null after the SELECT.
			if (isFound)
			{
				//* Fill record
				sRel.RelId = id;
				sRel.RelTypeId = relTypeId;
				sRel.Description = (string) descrParam.Value;
				// Object ids come back as invariant-culture decimal text of the integer columns,
				// for example 42 becomes "42", with no type id in front.
				sRel.ObjIdFrom = ((int) objFromIdParam.Value).ToString(CultureInfo.InvariantCulture);
				sRel.ObjIdTo = ((int) objToIdParam.Value).ToString(CultureInfo.InvariantCulture);
				// Creator and changer names have trailing spaces removed, and both timestamps go
				// through FUtil.NormalizedDT.
				sRel.CreatedBy = ((string) crtdByParam.Value).TrimEnd();
				sRel.CreatedOn = FUtil.NormalizedDT((DateTime) crtdOnParam.Value);
				sRel.ChangedBy = ((string) mdfdByParam.Value).TrimEnd();
				sRel.ChangedOn = FUtil.NormalizedDT((DateTime) mdfdOnParam.Value);
			}
		}
		catch (IceNetRuntimeException)
		{
			// This method has no NMapSqlErrorCode calls because its SELECT raises no custom codes.
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			//* Wrap in database impl exception and throw
			NWrapException(ex);
		}
		finally
		{
			//* Close connection
			NCloseConnection (connection);
		}
	}

	//***** Read relationship value
	public void RelationshipGetAttrValue_Xpm(string id, 
		string attrDefId, AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned)
	{
		//***** Preconditions
		NCheckInit();
		// Reads one attribute column, c_a_<attrDefId>, of a relationship. When the column is NULL
		// it returns a default for the type with isAttrValueAssigned false.
		FPreconditions.CheckStringArg("id", id, true);
		FPreconditions.CheckStringArg("attrDefId", attrDefId, true);
		//* Attribute definition id is pasted into the sql string as column name
		if (attrDefId != null && attrDefId.Any(ch => !char.IsLetterOrDigit(ch) && ch != '_'))
			throw new ArgumentException("Invalid attribute definition id", "attrDefId");
		//***** Set defaults first!
		attrValue = null;
		// Both out values are set before anything can throw, so every normal return leaves them
		// assigned.
		isAttrValueAssigned = false;
		//***** Decompose id
		NDecomposeId(id, out int localId, out string relTypeId);

		//***** Select value from relation table
		//* Open connection
		SqlConnection connection = NOpenConnection();
		try
		{
			//* Prepare sql string
			string strSql = 
				"SELECT @value = ri.c_a_" + attrDefId + "\n" +
				"FROM t_xr_" + relTypeId + " ri\n" +
				"WHERE ri.c_localid	= @localid";
			NLogCommand(strSql);
			SqlCommand command = NCreateCommand(connection);
			command.CommandText = strSql;
			//* Prepare result parameter
			var dbType = xsbynebqtork;
			if (attrValueType == AttrValueType.Real)
				dbType = xsbynebqtorm;
			else if ((attrValueType == AttrValueType.Bool) || (attrValueType == AttrValueType.Integer))
			  dbType = xsbynebqtorl;
			else if (attrValueType == AttrValueType.DateTime)
				dbType = xsbynebqtorn;
			//* Set command parameters
			NAddSqlParam (command, "@localid", xsbynebqtoqi, localId);
			// If no row has this c_localid, @value stays DBNull and the value is reported as
			// unassigned, not as an error.
			SqlParameter objAttrValue = NAddSqlResultParam (command, "@value", dbType);
			//* Finish opening connection
		NFinishOpenConnection (connection);
			//* Execute statement
			command.ExecuteNonQuery();
			//* Check if attr value is assigned
			if (attrValueType == AttrValueType.String || attrValueType == AttrValueType.Enum)
			{
				// An unassigned String or Enum comes back as an empty string.
				attrValue = Convert.IsDBNull (objAttrValue.Value) ? "" : (string) objAttrValue.Value;
				isAttrValueAssigned = !Convert.IsDBNull(objAttrValue.Value);
			}
			else if (attrValueType == AttrValueType.Bool)
			{
				// Bool is read as a long, and any non-zero value counts as true: 2 gives true, 0
				// gives false.
				attrValue = Convert.IsDBNull(objAttrValue.Value) ? false : ((long) objAttrValue.Value != 0L);
				isAttrValueAssigned = !Convert.IsDBNull(objAttrValue.Value);
			}
			else if (attrValueType == AttrValueType.Integer)
			{
				// The conditional has type long, so an unassigned Integer boxes 0L and an assigned
				// one boxes the long read.
				attrValue = Convert.IsDBNull(objAttrValue.Value) ? 0 : (long) objAttrValue.Value;
				isAttrValueAssigned = !Convert.IsDBNull(objAttrValue.Value);
			}
			else if (attrValueType == AttrValueType.Real)
			{
				// The conditional has type double, so an unassigned Real boxes 0.0, not an int.
				attrValue = Convert.IsDBNull(objAttrValue.Value) ? 0 : (double) objAttrValue.Value;
				isAttrValueAssigned = !Convert.IsDBNull(objAttrValue.Value);
			}
			else if (attrValueType == AttrValueType.DateTime)
			{
				// An unassigned DateTime gives FUtil.kIceNetNullDateTime. An assigned one goes
				// through FUtil.NormalizedAttrDT, not the NormalizedDT used for record timestamps.
				attrValue = Convert.IsDBNull(objAttrValue.Value) ? FUtil.kIceNetNullDateTime 
					: FUtil.NormalizedAttrDT((DateTime) objAttrValue.Value);
				isAttrValueAssigned = !Convert.IsDBNull(objAttrValue.Value);
			}
			else
				FDebugUtil.NThrowException (null, "CDatabaseImpl.RelationshipGetAttrValue: unknown attribute value type");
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
			//* Wrap in database impl exception and throw
			NWrapException(ex);
		}
		finally
		{
			//* Close connection
			NCloseConnection (connection);
		}
	}

	//***** Read attribute values of a relationship
	public void RelationshipGetAttrValues_Xpm(string id, IRelType pRelType,
		out RelAttrValueRecord[] aAttrValues)
	{
		//***** Preconditions
		NCheckInit();
		// Reads every standard-storage attribute of a relationship in a single SELECT and returns
		// only those whose value is not NULL.
		FPreconditions.CheckStringArg("id", id, true);
		// The attribute definitions come from pRelType, but the table name comes from the type id
		// inside id.
		FPreconditions.CheckArgument ("pRelType", pRelType);
		//***** Decompose id
		NDecomposeId(id, out int localId, out string relTypeId);
		//***** Prepare defaults first!
		List<RelAttrValueRecord> attrValues = new List<RelAttrValueRecord>();
		// Only attribute definitions of standard storage have a column. When there are none, no
		// connection is opened and an empty array is returned.
		IRelAttrDef[] attrDefs = pRelType.GetAttrDefs().Where(el => el.StorageType == AttrStorageType.Standard).ToArray();
		//***** More selecting
		if (attrDefs.Length != 0)
		{
			//***** Select values from relation table
			//* Open connection
			SqlConnection connection = NOpenConnection();
			try
			{
				//* Prepare sql string
				StringBuilder strbSql = new StringBuilder();
				// Builds one assignment per definition, with a comma after every one but the last;
				// for definitions A and B the select list reads @value_A = ri.c_a_A, @value_B =
				// ri.c_a_B.
				strbSql.Append ("SELECT\n");
				for (int i = 0; i < attrDefs.Length; i++)
				  strbSql.Append ("    @value_" + attrDefs[i].Id + " = ri.c_a_" + attrDefs[i].Id + 
				  	(i < attrDefs.Length - 1 ? "," : "") + "\n");
				strbSql.Append ("FROM t_xr_" + relTypeId + " ri\n" +
				"WHERE ri.c_localid	= @localid");
				string strSql = strbSql.ToString();
				NLogCommand(strSql);
				SqlCommand command = NCreateCommand(connection);
				command.CommandText = strSql;
				//* Set command parameters
				NAddSqlParam (command, "@localid", xsbynebqtoqi, localId);
				// Each result parameter is named @value_<Id>, and the returned SqlParameter is not
				// kept, so the loop after execution finds it again by that name.
				foreach (IRelAttrDef attrDef in attrDefs)
				{
					//* Prepare result parameter
					var dbType = xsbynebqtork;
					// This is the same type mapping as in RelationshipGetAttrValue_Xpm: Real, Bool
					// with Integer, DateTime, and all other types on the default.
					if (attrDef.AttrType.ValueType == AttrValueType.Real)
						dbType = xsbynebqtorm;
					else if ((attrDef.AttrType.ValueType == AttrValueType.Bool) || (attrDef.AttrType.ValueType == AttrValueType.Integer))
					  dbType = xsbynebqtorl;
					else if (attrDef.AttrType.ValueType == AttrValueType.DateTime)
						dbType = xsbynebqtorn;
					NAddSqlResultParam (command, "@value_" + attrDef.Id, dbType);
				}
				//* Finish opening connection
			NFinishOpenConnection (connection);
				//* Execute statement
				command.ExecuteNonQuery();
				//* Evaluate values
				foreach (IRelAttrDef attrDef in attrDefs)
				{
					//* Check if attr value is assigned
					SqlParameter objAttrValue = (SqlParameter) command.Parameters["@value_" + attrDef.Id];
					// NULL columns are skipped, so the array holds only assigned values, in
					// attrDefs order; if no row matches, every parameter is DBNull and the array
					// is empty.
					if (Convert.IsDBNull(objAttrValue.Value))
						continue;
					//* Fill attr value record
					RelAttrValueRecord sAttrValue;
					// Starting from default clears any fields the branches below do not set.
					sAttrValue = default;
					sAttrValue.RelId = id;
					sAttrValue.AttrDefId = attrDef.Id;
					sAttrValue.ValueType = attrDef.AttrType.ValueType;
					// The conversions match the single-value read: a non-zero long is true for
					// Bool, and DateTime goes through FUtil.NormalizedAttrDT.
					if (attrDef.AttrType.ValueType == AttrValueType.String || attrDef.AttrType.ValueType == AttrValueType.Enum)
						sAttrValue.AttrValue = (string) objAttrValue.Value;
					else if (attrDef.AttrType.ValueType == AttrValueType.Bool)
						sAttrValue.AttrValue = (long) objAttrValue.Value != 0L;
					else if (attrDef.AttrType.ValueType == AttrValueType.Integer)
						sAttrValue.AttrValue = (long) objAttrValue.Value;
					else if (attrDef.AttrType.ValueType == AttrValueType.Real)
						sAttrValue.AttrValue = (double) objAttrValue.Value;
					else if (attrDef.AttrType.ValueType == AttrValueType.DateTime)
						sAttrValue.AttrValue = FUtil.NormalizedAttrDT((DateTime) objAttrValue.Value);
					else
						FDebugUtil.NThrowException (null, "CDatabaseImpl.RelationshipGetAttrValue: unknown attribute value type");
					//* Add it to list
					attrValues.Add (sAttrValue);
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
				//* Wrap in database impl exception and throw
				NWrapException(ex);
			}
			finally
			{
				//* Close connection
				NCloseConnection (connection);
			}
		}
		//***** Finally fill arrays
		aAttrValues = attrValues.ToArray();
	}
	#endregion // IDatabase interface
}

} // Namespace
