using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

public partial class SqlDatabase : IDatabase, ICommandFactory
{
/// <summary>
/// Looks up an object type by its name. When nothing matches, isFound is false and sObjType is a
/// default record.
/// </summary>
public void ObjTypeGetDetailsByName(string name, out bool isFound, out ObjTypeRecord sObjType)
{
	// check state
	m_CheckOpen();

	// check params
	StringUtil.CheckStringParam("name", name, true);

	// init results
	isFound = false;
	// The record is created up front so that sObjType is never null. When isFound stays false, the
	// caller gets a default record.
	sObjType = new ObjTypeRecord();

	// get connection
	SqlConnection conn = m_GetOpenConnection();

	// The connection is obtained before try so that finally always has it to close. Opening
	// happens inside try, so open failures are translated the same way as command failures.
	try
	{
		// build command with parameters
		SqlCommand cmd = m_BuildStoredProc(conn,
			"up_spdm_objtype_getdetail_byname");
		SqlParameter p_id = m_BuildParamOut(cmd,
			"@id", xsbynebqtoqi);
		SqlParameter p_name = m_BuildParamIn(cmd,
			"@name", xsbynebqtoqj, name);
		SqlParameter p_dispname = m_BuildParamOut(cmd,
			"@dispname", xsbynebqtoqk);
		SqlParameter p_descr = m_BuildParamOut(cmd,
			"@descr", xsbynebqtoqm);
		SqlParameter p_abstract = m_BuildParamOut(cmd,
			"@abstract", xsbynebqtorr);
		SqlParameter p_bulk = m_BuildParamOut(cmd,
			"@bulk", xsbynebqtorr);
		SqlParameter p_packid = m_BuildParamOut(cmd,
			"@packid", xsbynebqtoqi);
		SqlParameter p_extended = m_BuildParamOut(cmd,
			"@extended", xsbynebqtorr);

		// open connection
		m_OpenConnection(conn);

		// execute command
		cmd.ExecuteNonQuery();
		// A null @id output is how the procedure reports that no type has this name. The other
		// outputs are read only when @id is set, because their casts would fail on DBNull.
		isFound = !Convert.IsDBNull(p_id.Value);

		// if object type found, copy values to data record
		if (isFound)
		{
			// copy results to objtype data record
			sObjType.Id = (((int) p_id.Value).ToString(
				CultureInfo.InvariantCulture));
			// @name is an input parameter, so this copies back the name the caller passed rather
			// than a value returned by the procedure.
			sObjType.Name = (string) p_name.Value;
			sObjType.DisplayName = (string) p_dispname.Value;
			sObjType.Description = (string) p_descr.Value;
			sObjType.IsAbstract = (bool) p_abstract.Value;
			sObjType.IsBulk = (bool) p_bulk.Value;
			// IDs are formatted with the invariant culture so that their text does not depend on
			// the current thread culture.
			sObjType.PackageId = (((int) p_packid.Value).ToString(
				CultureInfo.InvariantCulture));
			sObjType.IsExtended = (bool) p_extended.Value;
		}
	}
	// re-throw IceNet exceptions
	catch (IceNetRuntimeException)
	{
		// These catches must stay ahead of catch (Exception). Otherwise exceptions already in the
		// consistent form would be converted a second time.
		throw;
	}
	// re-throw database-specific exceptions
	catch (DatabaseImplException)
	{
		throw;
	}
	// catch ADO.NET exceptions and pick exception code
	catch (Exception e)
	{
		// depending on exception, throw consistent new exception
		SqlDatabaseUtil.ThrowDbException(e);
	}
	finally
	{
		// close connection
		m_CloseConnection(conn);
	}
}

/// <summary>
/// Get list of object type records for object types in system.
/// </summary>
/// <param name="role">Retrieval role.</param>
/// <param name="baseTypeId">Base type ID (for <paramref name="role"/> of
/// either 'sub' or 'super').</param>
/// <param name="aObjTypes">List of object type records if successful,
/// empty list of no object types match criteria.</param>
/// <exception cref="IceNetRuntimeException">Thrown for any
/// error situation (general error), for precision and storage errors, for
/// security violations.</exception>
/// <exception cref="DatabaseImplException">Thrown for all unexpected
/// issues with database while processing.</exception>
public void ObjTypeGetList(ObjTypeRole role, string baseTypeId,
	out ObjTypeRecord[] aObjTypes)
{
	// check state
	m_CheckOpen();

	// check params
	StringUtil.CheckStringParam("baseTypeId", baseTypeId, false);
	// A null or empty base type ID is sent as -1. Any other value must parse as an object type ID,
	// and that parse happens before a connection is taken.
	int baseTypeIdInt = string.IsNullOrEmpty(baseTypeId) ? -1 :
		SqlDatabaseUtil.ParseId(baseTypeId, StringUtil.OnInvalidObjTypeId);

	// init results
	List<ObjTypeRecord> objTypes = new List<ObjTypeRecord>();

	// set up role code
	string code = "";
	// Role values not listed here leave code at its initial value and are still sent to the
	// procedure.
	switch (role)
	{
		case ObjTypeRole.Base: code = "BASE"; break;
		case ObjTypeRole.All: code = "ALL"; break;
		case ObjTypeRole.Super: code = "SUPER"; break;
		case ObjTypeRole.Sub: code = "SUB"; break;
	}

	// get connection
	SqlConnection conn = m_GetOpenConnection();

	try
	{
		// build command with parameters
		SqlCommand cmd = m_BuildStoredProc(conn,
			"up_spdm_objtype_getlist");
		SqlParameter p_role = m_BuildParamIn(cmd,
			"@role", xsbynebqtort, code);
		SqlParameter p_basetypeid = m_BuildParamIn(cmd,
			"@basetypeid", xsbynebqtoqi, baseTypeIdInt);

		// open connection
		m_OpenConnection(conn);

		// execute command
		using (SqlDataReader reader = cmd.ExecuteReader())
		{
			// read records one by one
			while (reader.Read())
			{
				// create record and get value from results
				ObjTypeRecord r = new ObjTypeRecord();
				// Ordinals must match the column order of up_spdm_objtype_getlist. GetInt32,
				// GetString and GetBoolean throw on a NULL column, and that exception goes through
				// ThrowDbException like any other.
				r.Id = (reader.GetInt32(0).ToString(
					CultureInfo.InvariantCulture));
				r.Name = reader.GetString(1);
				r.DisplayName = reader.GetString(2);
				r.Description = reader.GetString(3);
				r.IsAbstract = reader.GetBoolean(4);
				r.IsBulk = reader.GetBoolean(5);
				r.PackageId = (reader.GetInt32(6).ToString(
					CultureInfo.InvariantCulture));
				r.IsExtended = reader.GetBoolean(7);

				// add record to list
				objTypes.Add(r);
			}
		}
	}
	// re-throw IceNet exceptions
	catch (IceNetRuntimeException)
	{
		throw;
	}
	// re-throw database-specific exceptions
	catch (DatabaseImplException)
	{
		throw;
	}
	// catch ADO.NET exceptions and pick exception code
	catch (Exception e)
	{
		// depending on exception, throw consistent new exception
		SqlDatabaseUtil.ThrowDbException(e);
	}
	finally
	{
		// close connection
		m_CloseConnection(conn);
	}

	// finally, return list of object types
	aObjTypes = objTypes.ToArray();
}

/// <summary>
/// Lists the relation roles of one object type for the given direction. An empty result gives an
/// empty array.
/// </summary>
public void ObjTypeGetRoles(string id, RelDirection direction,
	out RoleTypeRecord[] aRoleTypes)
{
	// check state
	m_CheckOpen();

	// check params
	StringUtil.CheckStringParam("id", id, true);
	// Unlike the list methods, this ID has no -1 fallback and must always parse.
	int idInt = SqlDatabaseUtil.ParseId(id, StringUtil.OnInvalidObjTypeId);

	// allocate buffer for results
	List<RoleTypeRecord> types = new List<RoleTypeRecord>();

	// get connection
	SqlConnection conn = m_GetOpenConnection();

	try
	{
		// build command with parameters
		SqlCommand cmd = m_BuildStoredProc(conn,
			"up_spdm_objtype_roles_getlist");
		SqlParameter p_id = m_BuildParamIn(cmd,
			"@id", xsbynebqtoqi, idInt);
		// Only RelDirection.From maps to Direction.From, and every other value is sent as To.
		SqlParameter p_direction = m_BuildParamIn(cmd,
			"@direction", xsbynebqtoqq,
			SqlDatabaseUtil.ToDirectionCodeStr(
			(direction == RelDirection.Forward) ?
			RaltaDor.IceNet.Core.Model.Direction.From :
			RaltaDor.IceNet.Core.Model.Direction.To));

		// open connection
		m_OpenConnection(conn);

		// execute command
		using (SqlDataReader reader = cmd.ExecuteReader())
		{
			// read in results one by one
			while (reader.Read())
			{
				// parse columns into record
				RoleTypeRecord r = new RoleTypeRecord();
				// Ordinals 0 to 11 must match the column order of up_spdm_objtype_roles_getlist.
				r.RelTypeId = (reader.GetInt32(0).ToString(
					CultureInfo.InvariantCulture));
				r.RelTypeName = reader.GetString(1);
				r.RelTypeDisplayName = reader.GetString(2);
				r.RelTypeDescription = reader.GetString(3);
				r.RelTypeDescriptionFrom = reader.GetString(4);
				r.RelTypeDescriptionTo = reader.GetString(5);
				r.RelTypeCardinalityFrom = SqlDatabaseUtil.FromCardinalityStr(
					reader.GetString(6).TrimEnd());
				r.RelTypeCardinalityTo = SqlDatabaseUtil.FromCardinalityStr(
					reader.GetString(7).TrimEnd());
				r.RelTypeIsOrderedFrom = reader.GetBoolean(8);
				r.RelTypeIsOrderedTo = reader.GetBoolean(9);
				r.RelTypePackageId = (reader.GetInt32(10).ToString(
					CultureInfo.InvariantCulture));
				r.RelTypeIsExtended = reader.GetBoolean(11);
				// Direction is not a result column but is copied from the argument, so all records
				// from one call carry the same direction.
				r.Direction = direction;

				// add to output buffer
				types.Add(r);
			}
		}
	}
	// re-throw IceNet exceptions
	catch (IceNetRuntimeException)
	{
		throw;
	}
	// re-throw database-specific exceptions
	catch (DatabaseImplException)
	{
		throw;
	}
	// catch ADO.NET exceptions and pick exception code
	catch (Exception e)
	{
		// depending on exception, throw consistent new exception
		SqlDatabaseUtil.ThrowDbException(e);
	}
	finally
	{
		// close connection
		m_CloseConnection(conn);
	}

	// finally, return records
	aRoleTypes = types.ToArray();
}

/// <summary>
/// Creates an attribute definition on an object type and returns its new ID as a string. Unknown
/// object type, unknown attribute type and name clashes map to specific exceptions, and everything
/// else goes through ThrowDbException.
/// </summary>
public void ObjTypeCreateAttrDef(string objTypeId, string attrTypeId,
	string name, string displayName, string description,
	AttrStorageType storageType, bool isIndexed, int position, out string id)
{
	// check state
	m_CheckOpen();

	// check parameters
	StringUtil.CheckStringParam("objTypeId", objTypeId, true);
	StringUtil.CheckStringParam("attrTypeId", attrTypeId, true);
	StringUtil.CheckStringParam("name", name, true);
	StringUtil.CheckStringParam("displayName", displayName, true);
	StringUtil.CheckSignedStringParam("description", description);
	// The argument checks come first, then the writable check, and both run before any ID is
	// parsed or a connection is taken. A rejected call therefore never touches the database.
	m_CheckWritable();
	int objTypeIdInt = SqlDatabaseUtil.ParseId(objTypeId, StringUtil.OnInvalidObjTypeId);
	int attrTypeIdInt = SqlDatabaseUtil.ParseId(attrTypeId, StringUtil.OnInvalidAttrTypeId);

	// set up output
	id = "";

	// get connection
	SqlConnection conn = m_GetOpenConnection();

	try
	{
		// build command with parameters
		SqlCommand cmd = m_BuildStoredProc(conn,
			"up_spdm_objtype_attrdef_create");
		SqlParameter p_objtypeid = m_BuildParamIn(cmd,
			"@objtypeid", xsbynebqtoqi, objTypeIdInt);
		SqlParameter p_attrtypeid = m_BuildParamIn(cmd,
			"@attrtypeid", xsbynebqtoqi, attrTypeIdInt);
		SqlParameter p_name = m_BuildParamIn(cmd,
			"@name", xsbynebqtoqj, name);
		SqlParameter p_dispname = m_BuildParamIn(cmd,
			"@dispname", xsbynebqtoqk, displayName);
		SqlParameter p_descr = m_BuildParamIn(cmd,
			"@descr", xsbynebqtoqm, description);
		SqlParameter p_storagetype = m_BuildParamIn(cmd,
			"@storagetype", xsbynebqtoqv, SqlDatabaseUtil.ToStorageCodeStr(storageType));
		SqlParameter p_indexed = m_BuildParamIn(cmd,
			"@indexed", xsbynebqtorr, isIndexed);
		SqlParameter p_pos = m_BuildParamIn(cmd,
			"@pos", xsbynebqtorj, position);
		// @id is the only output. The new definition's ID is read from it after execution and
		// returned as an invariant-culture string.
		SqlParameter p_id = m_BuildParamOut(cmd,
			"@id", xsbynebqtoqi);

		// open connection
		m_OpenConnection(conn);

		// execute command
		cmd.ExecuteNonQuery();

		// copy output
		id = (((int) p_id.Value).ToString(CultureInfo.InvariantCulture));
	}
	// re-throw IceNet exceptions
	catch (IceNetRuntimeException)
	{
		throw;
	}
	// re-throw database-specific exceptions
	catch (DatabaseImplException)
	{
		throw;
	}
	// catch ADO.NET exceptions and pick exception code
	catch (Exception e)
	{
		// throw exception consistent with violated constraint:
		//   PDTX_SCM_OBJTP_NEX: No object type with given ID exists
		//     in database
		//   PDTX_SCM_ATRTP_NEX: No attribute type with given ID exists
		//     in database
		//   PDTX_SCM_ATRDF_AEX: Cannot create attribute definition
		//     with given object type ID and attribute type ID, because
		//     attribute definition with corresponding name is already defined
		SqlDatabaseUtil.ThrowIfConstraint(e, "PDTX_SCM_OBJTP_NEX", delegate()
			{ throw new Exception("Object type with ID '"+objTypeId+
				"'does not exist.", e); });
		// The constraint checks run in order, and each one throws through its delegate a plain
		// Exception that wraps e. When none of them throws, ThrowDbException handles the error.
		SqlDatabaseUtil.ThrowIfConstraint(e, "PDTX_SCM_ATRTP_NEX", delegate()
			{ throw new Exception("Attribute type with ID '"+attrTypeId+
				"'does not exist.", e); });
		SqlDatabaseUtil.ThrowIfConstraint(e, "PDTX_SCM_ATRDF_AEX", delegate()
			{ throw new Exception("With object type '"+objTypeId+
				"' already attribute definition '"+name+"' exists with attribute type '"+
				attrTypeId+"'.", e); });

		// depending on exception, throw consistent new exception
		SqlDatabaseUtil.ThrowDbException(e);
	}
	finally
	{
		// close connection
		m_CloseConnection(conn);
	}
}

/// <summary>
/// Deletes an attribute definition. Both the object type ID and the definition ID are sent to the
/// procedure.
/// </summary>
public void ObjTypeDeleteAttrDef(string objTypeId, string attrDefId)
{
	// check state
	m_CheckOpen();

	// check parameters
	StringUtil.CheckStringParam("objTypeId", objTypeId, true);
	StringUtil.CheckStringParam("attrDefId", attrDefId, true);
	m_CheckWritable();
	int objTypeIdInt = SqlDatabaseUtil.ParseId(objTypeId, StringUtil.OnInvalidObjTypeId);
	int attrDefIdInt = SqlDatabaseUtil.ParseId(attrDefId, StringUtil.OnInvalidAttrDefId);

	// get connection
	SqlConnection conn = m_GetOpenConnection();

	try
	{
		// build command with parameters
		SqlCommand cmd = m_BuildStoredProc(conn,
			"up_spdm_objtype_attrdef_delete");
		SqlParameter p_objtypeid = m_BuildParamIn(cmd,
			"@objtypeid", xsbynebqtoqi, objTypeIdInt);
		SqlParameter p_attrdefid = m_BuildParamIn(cmd,
			"@attrdefid", xsbynebqtoqi, attrDefIdInt);

		// open connection
		m_OpenConnection(conn);

		// execute command
		cmd.ExecuteNonQuery();
	}
	// re-throw IceNet exceptions
	catch (IceNetRuntimeException)
	{
		throw;
	}
	// re-throw database-specific exceptions
	catch (DatabaseImplException)
	{
		throw;
	}
	// catch ADO.NET exceptions and pick exception code
	catch (Exception e)
	{
		// throw exception consistent with violated constraint:
		//   PDTX_SCM_OBJTP_NEX: No object type with given ID exists
		//     in database
		//   PDTX_SCM_ATRDF_NEX: No attribute defintion with givne ID
		//     exists in database
		SqlDatabaseUtil.ThrowIfConstraint(e, "PDTX_SCM_OBJTP_NEX", delegate()
			{ throw new Exception("With ID "+objTypeId+" no object type in database.", e); });
		SqlDatabaseUtil.ThrowIfConstraint(e, "PDTX_SCM_ATRDF_NEX", delegate()
			{ throw new Exception("With ID "+attrDefId+" no attribute definition in database.", e); });

		// depending on exception, throw consistent new exception
		SqlDatabaseUtil.ThrowDbException(e);
	}
	finally
	{
		// close connection
		m_CloseConnection(conn);
	}
}

/// <summary>
/// Updates the name, display name, description, storage type and index flag. Attribute type and
/// position are changed only by ObjTypeChangeAttrDefAttrType and ObjTypeSetAttrDefPos.
/// </summary>
public void ObjTypeUpdateAttrDef(string attrDefId,
	string name, string displayName, string description,
	AttrStorageType storageType, bool isIndexed)
{
	// check state
	m_CheckOpen();

	// check parameters
	StringUtil.CheckStringParam("attrDefId", attrDefId, true);
	StringUtil.CheckStringParam("name", name, true);
	StringUtil.CheckStringParam("displayName", displayName, true);
	StringUtil.CheckSignedStringParam("description", description);
	m_CheckWritable();
	int attrDefIdInt = SqlDatabaseUtil.ParseId(attrDefId, StringUtil.OnInvalidAttrDefId);

	// get connection
	SqlConnection conn = m_GetOpenConnection();

	try
	{
		// build command with parameters
		SqlCommand cmd = m_BuildStoredProc(conn,
			"up_spdm_objtype_attrdef_update");
		SqlParameter p_attrdefid = m_BuildParamIn(cmd,
			"@attrdefid", xsbynebqtoqi, attrDefIdInt);
		SqlParameter p_name = m_BuildParamIn(cmd,
			"@name", xsbynebqtoqj, name);
		SqlParameter p_dispName = m_BuildParamIn(cmd,
			"@dispname", xsbynebqtoqk, displayName);
		SqlParameter p_descr = m_BuildParamIn(cmd,
			"@descr", xsbynebqtoqm, description);
		SqlParameter p_storagetype = m_BuildParamIn(cmd,
			"@storagetype", xsbynebqtoqv, SqlDatabaseUtil.ToStorageCodeStr(storageType));
		SqlParameter p_indexed = m_BuildParamIn(cmd,
			"@indexed", xsbynebqtorr, isIndexed);

		// open connection
		m_OpenConnection(conn);

		// execute command
		cmd.ExecuteNonQuery();
	}
	// re-throw IceNet exceptions
	catch (IceNetRuntimeException)
	{
		throw;
	}
	// re-throw database-specific exceptions
	catch (DatabaseImplException)
	{
		throw;
	}
	// catch ADO.NET exceptions and pick exception code
	catch (Exception e)
	{
		// throw exception consistent with violated constraint:
		//   PDTX_SCM_ATRDF_NEX: No attribute defintion with give ID
		//     exists in database
		//   PDTX_SCM_ATRDF_AEX: Attribute definition with corresponding
		//     name is already defined
		SqlDatabaseUtil.ThrowIfConstraint(e, "PDTX_SCM_ATRDF_NEX", delegate()
			{ throw new Exception("With ID "+attrDefId+" no attribute definition in database.", e); });
		SqlDatabaseUtil.ThrowIfConstraint(e, "PDTX_SCM_ATRDF_AEX", delegate()
			{ throw new Exception("With name '"+name+
				"'already attribute definition exists.", e); });

		// depending on exception, throw consistent new exception
		SqlDatabaseUtil.ThrowDbException(e);
	}
	finally
	{
		// close connection
		m_CloseConnection(conn);
	}
}

/// <summary>
/// Points an existing attribute definition at a different attribute type. An unknown definition or
/// type maps to its own exception.
/// </summary>
public void ObjTypeChangeAttrDefAttrType(string attrDefId, string attrTypeId)
{
	// check state
	m_CheckOpen();

	// check parameters
	StringUtil.CheckStringParam("attrDefId", attrDefId, true);
	StringUtil.CheckStringParam("attrTypeId", attrTypeId, true);
	m_CheckWritable();
	int attrDefIdInt = SqlDatabaseUtil.ParseId(attrDefId, StringUtil.OnInvalidAttrDefId);
	int attrTypeIdInt = SqlDatabaseUtil.ParseId(attrTypeId, StringUtil.OnInvalidAttrTypeId);

	// get connection
	SqlConnection conn = m_GetOpenConnection();

	try
	{
		// build command with parameters
		SqlCommand cmd = m_BuildStoredProc(conn,
			"up_spdm_objtype_attrdef_change_attrtype");
		SqlParameter p_attrdefid = m_BuildParamIn(cmd,
			"@attrdefid", xsbynebqtoqi, attrDefIdInt);
		SqlParameter p_attrtypeid = m_BuildParamIn(cmd,
			"@attrtypeid", xsbynebqtoqi, attrTypeIdInt);

		// open connection
		m_OpenConnection(conn);

		// execute command
		cmd.ExecuteNonQuery();
	}
	// re-throw IceNet exceptions
	catch (IceNetRuntimeException)
	{
		throw;
	}
	// re-throw database-specific exceptions
	catch (DatabaseImplException)
	{
		throw;
	}
	// catch ADO.NET exceptions and pick exception code
	catch (Exception e)
	{
		// throw exception consistent with violated constraint:
		//   PDTX_SCM_ATRDF_NEX: No attribute defintion with give ID
		//     exists in database
		//   PDTX_SCM_ATRTP_NEX: No attribute type with given ID exists
		//     in database
		SqlDatabaseUtil.ThrowIfConstraint(e, "PDTX_SCM_ATRDF_NEX", delegate()
			{ throw new Exception("With ID "+attrDefId+" no attribute definition in database.", e); });
		SqlDatabaseUtil.ThrowIfConstraint(e, "PDTX_SCM_ATRTP_NEX", delegate()
			{ throw new Exception("Attribute type with ID '"+attrTypeId+
				"'does not exist.", e); });

		// depending on exception, throw consistent new exception
		SqlDatabaseUtil.ThrowDbException(e);
	}
	finally
	{
		// close connection
		m_CloseConnection(conn);
	}
}

/// <summary>
/// Moves an attribute definition to another object type at the given position. An unknown
/// definition, an unknown object type and a name clash each map to their own exception.
/// </summary>
public void ObjTypeMoveAttrDef(string attrDefId, string objTypeId, int position)
{
	// check state
	m_CheckOpen();

	// check parameters
	StringUtil.CheckStringParam("attrDefId", attrDefId, true);
	StringUtil.CheckStringParam("objTypeId", objTypeId, true);
	m_CheckWritable();
	int attrDefIdInt = SqlDatabaseUtil.ParseId(attrDefId, StringUtil.OnInvalidAttrDefId);
	int objTypeIdInt = SqlDatabaseUtil.ParseId(objTypeId, StringUtil.OnInvalidObjTypeId);

	// get connection
	SqlConnection conn = m_GetOpenConnection();

	try
	{
		// build command with parameters
		SqlCommand cmd = m_BuildStoredProc(conn,
			"up_spdm_objtype_attrdef_move");
		SqlParameter p_attrdefid = m_BuildParamIn(cmd,
			"@attrdefid", xsbynebqtoqi, attrDefIdInt);
		SqlParameter p_objtypeid = m_BuildParamIn(cmd,
			"@objtypeid", xsbynebqtoqi, objTypeIdInt);
		SqlParameter p_pos = m_BuildParamIn(cmd,
			"@pos", xsbynebqtorj, position);

		// open connection
		m_OpenConnection(conn);

		// execute command
		cmd.ExecuteNonQuery();
	}
	// re-throw IceNet exceptions
	catch (IceNetRuntimeException)
	{
		throw;
	}
	// re-throw database-specific exceptions
	catch (DatabaseImplException)
	{
		throw;
	}
	// catch ADO.NET exceptions and pick exception code
	catch (Exception e)
	{
		// throw exception consistent with violated constraint:
		//   PDTX_SCM_ATRDF_NEX: No attribute defintion with give ID
		//     exists in database
		//   PDTX_SCM_OBJTP_NEX: No object type with given ID exists
		//     in database
		//   PDTX_SCM_ATRDF_AEX: Attribute definition with corresponding
		//     name is already defined with target object type
		SqlDatabaseUtil.ThrowIfConstraint(e, "PDTX_SCM_ATRDF_NEX", delegate()
			{ throw new Exception("With ID '"+attrDefId+
				"'does not exist.", e); });
		SqlDatabaseUtil.ThrowIfConstraint(e, "PDTX_SCM_OBJTP_NEX", delegate()
			{ throw new Exception("With ID '"+objTypeId+
				"' no object type in database.", e); });
		// A name clash among the target type's attribute definitions is reported with the target
		// object type ID.
		SqlDatabaseUtil.ThrowIfConstraint(e, "PDTX_SCM_ATRDF_AEX", delegate()
			{ throw new Exception("With object type '"+objTypeId+
				"' already attribute definition exists with same attribute type.", e); });

		// depending on exception, throw consistent new exception
		SqlDatabaseUtil.ThrowDbException(e);
	}
	finally
	{
		// close connection
		m_CloseConnection(conn);
	}
}

/// <summary>
/// Sets only the position of an attribute definition. An unknown definition maps to its own
/// exception.
/// </summary>
public void ObjTypeSetAttrDefPos(string attrDefId, int position)
{
	// check state
	m_CheckOpen();

	// check parameters
	StringUtil.CheckStringParam("attrDefId", attrDefId, true);
	m_CheckWritable();
	int attrDefIdInt = SqlDatabaseUtil.ParseId(attrDefId, StringUtil.OnInvalidAttrDefId);

	// get connection
	SqlConnection conn = m_GetOpenConnection();

	try
	{
		// build command with parameters
		SqlCommand cmd = m_BuildStoredProc(conn,
			"up_spdm_objtype_attrdef_setpos");
		SqlParameter p_attrdefid = m_BuildParamIn(cmd,
			"@attrdefid", xsbynebqtoqi, attrDefIdInt);
		SqlParameter p_pos = m_BuildParamIn(cmd,
			"@pos", xsbynebqtorj, position);

		// open connection
		m_OpenConnection(conn);

		// execute command
		cmd.ExecuteNonQuery();
	}
	// re-throw IceNet exceptions
	catch (IceNetRuntimeException)
	{
		throw;
	}
	// re-throw database-specific exceptions
	catch (DatabaseImplException)
	{
		throw;
	}
	// catch ADO.NET exceptions and pick exception code
	catch (Exception e)
	{
		// throw exception consistent with violated constraint:
		//   PDTX_SCM_ATRDF_NEX: No attribute defintion with give ID
		//     exists in database
		SqlDatabaseUtil.ThrowIfConstraint(e, "PDTX_SCM_ATRDF_NEX", delegate()
			{ throw new Exception("With ID "+attrDefId+" no attribute definition in database.", e); });

		// depending on exception, throw consistent new exception
		SqlDatabaseUtil.ThrowDbException(e);
	}
	finally
	{
		// close connection
		m_CloseConnection(conn);
	}
}

/// <summary>
/// Lists attribute definitions together with their attribute types. An empty result gives an empty
/// array.
/// </summary>
public void ObjTypeGetAttrDefs(string id,
	out ObjAttrDefRecord[] aAttrDefs)
{
	// check state
	m_CheckOpen();

	// check parameters
	StringUtil.CheckStringParam("id", id, false);
	// A null or empty ID is sent as -1 instead of being rejected. Any other value must parse as an
	// object type ID.
	int idInt = string.IsNullOrEmpty(id) ? -1 :
		SqlDatabaseUtil.ParseId(id, StringUtil.OnInvalidObjTypeId);

	// initialize results
	List<ObjAttrDefRecord> defRecs = new List<ObjAttrDefRecord>();

	// get connection
	SqlConnection conn = m_GetOpenConnection();

	try
	{
		// build command with parameters
		SqlCommand cmd = m_BuildStoredProc(conn,
			"up_spdm_objtype_attrdef_getlist");
		SqlParameter p_id = m_BuildParamIn(cmd,
			"@id", xsbynebqtoqi, idInt);

		// open connection
		m_OpenConnection(conn);

		// execute command
		using (SqlDataReader reader = cmd.ExecuteReader())
		{
			// read records one by one
			while (reader.Read())
			{
				ObjAttrDefRecord r = new ObjAttrDefRecord();
				// Columns 0 to 8 describe the attribute definition and columns 9 to 15 its
				// attribute type. The order must match up_spdm_objtype_attrdef_getlist.
				r.ObjTypeId = (reader.GetInt32(0).ToString(
					CultureInfo.InvariantCulture));
				r.AttrTypeId = (reader.GetInt32(1).ToString(
					CultureInfo.InvariantCulture));
				r.Id = (reader.GetInt32(2).ToString(
					CultureInfo.InvariantCulture));
				r.Name = reader.GetString(3);
				r.DisplayName = reader.GetString(4);
				r.Description = reader.GetString(5);
				r.StorageType = SqlDatabaseUtil.FromStorageTypeStr(
					reader.GetString(6).TrimEnd());
				r.IsIndexed = reader.GetBoolean(7);
				r.Position = reader.GetInt32(8);
				// The nested type ID reuses column 1, which was already read, so the result set
				// needs no second type ID column.
				r.AttrType.Id = r.AttrTypeId;
				r.AttrType.Name = reader.GetString(9);
				r.AttrType.DisplayName = reader.GetString(10);
				r.AttrType.Description = reader.GetString(11);
				r.AttrType.ValueType = SqlDatabaseUtil.ValueTypeFromString(
					reader.GetString(12).TrimEnd());
				r.AttrType.Uom = reader.GetString(13);
				r.AttrType.RangeSpec = reader.GetString(14);
				r.AttrType.PackageId = (reader.GetInt32(15).ToString(
					CultureInfo.InvariantCulture));
				defRecs.Add(r);
			}
		}
	}
	// re-throw IceNet exceptions
	catch (IceNetRuntimeException)
	{
		throw;
	}
	// re-throw database-specific exceptions
	catch (DatabaseImplException)
	{
		throw;
	}
	// catch ADO.NET exceptions and pick exception code
	catch (Exception e)
	{
		// depending on exception, throw consistent new exception
		SqlDatabaseUtil.ThrowDbException(e);
	}
	finally
	{
		// close connection
		m_CloseConnection(conn);
	}

	// finally, return to caller
	aAttrDefs = defRecs.ToArray();
}
} // IceCreamDatabaseImpl
