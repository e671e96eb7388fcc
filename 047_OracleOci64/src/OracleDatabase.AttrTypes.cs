/*
 * Stores and reads attribute types and their enumeration values by calling stored procedures in
 * the spdm_procs package, one procedure per operation. Every method follows the same pattern: it
 * validates the arguments, converts numeric ids from strings, takes a connection from
 * GetConnection, builds a procedure command with typed input and output parameters, opens the
 * connection, executes the command, and releases the connection in a finally block. The create,
 * update, delete, move and enum-changing methods first call EnsureTransactionActive; the read
 * methods do not. Failures are routed through DbConversions so that expected Oracle error codes
 * are reported against the argument values captured in a per-call state object.
 */
using System;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;


// Section DbBaseMetaModel
public partial class OracleDatabase : IDatabase, ICommandFactory
{
	#region Section of public methods
	/// <summary>
	/// Creates an attribute type in the package given by packId and returns the new numeric id as
	/// an invariant-culture string.
	/// </summary>
	public void AttrTypeCreate(string name, string displayName, string description, RaltaDor.IceNet.Core.Model.AttrValueType valueType, string uom, string rangeSpec, string packId, out string id)
	{
		// The state object records name and packId before validation so the error handlers below
		// can include them in what they report.
		var oState = new AttrTypeCreateState();
		oState.Key = name;
		oState.Value = packId;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("name", name, true);
		ArgumentValidator.CheckString("displayName", displayName, true);
		// Description, uom and rangeSpec are only checked for null, while name, displayName and
		// packId go through CheckString.
		ArgumentValidator.CheckNotNull("description", description);
		ArgumentValidator.CheckNotNull("uom", uom);
		ArgumentValidator.CheckNotNull("rangeSpec", rangeSpec);
		ArgumentValidator.CheckString("packId", packId, true);
		// The transaction check runs before any connection is taken, so a call outside a
		// transaction fails without touching the database.
		EnsureTransactionActive();
		// The out parameter must be definitely assigned on every path, including one where the
		// catch block returns without throwing, so it starts as an empty string.
		id = "";
		// A packId that is not a valid id is rejected here through OnInvalidPackageId, before
		// GetConnection, so no connection needs releasing.
		int iPackId = DbConversions.ParseIdOrThrow(packId, ArgumentValidator.OnInvalidPackageId);
		// GetConnection sits outside the try, so ReleaseConnection only runs for a connection that
		// was actually obtained.
		var oCon = GetConnection();
		try {
			var oCmd = CreateProcedureCommand(oCon, "spdm_procs.up_spdm_attrtype_create");
			AddInputParameter2(oCmd, "p_name", NameParam, name);
			AddInputParameter2(oCmd, "p_dispname", DisplayNameParam, displayName);
			AddInputParameter2(oCmd, "p_descr", DescriptionParam, description);
			// The enum value type is converted to its stored string form by DbConversions;
			// AttrTypeGetDetails reverses this with ParseAttrValueType.
			AddInputParameter2(oCmd, "p_valtype", ValueTypeParam, DbConversions.FormatAttrValueType(valueType));
			AddInputParameter2(oCmd, "p_uom", UomParam, uom);
			AddInputParameter2(oCmd, "p_rangespec", RangeSpecParam, rangeSpec);
			AddInputParameter2(oCmd, "p_packid", IdParam, iPackId);
			var pId = AddOutputParameter2(oCmd, "p_id", IdParam);
			// Opening happens only after the command and all its parameters are built, and it sits
			// inside the try so the finally still releases the connection if opening fails.
			OpenConnection(oCon);
			oCmd.ExecuteNonQuery();
			// The procedure's numeric id output is cast to int and formatted with the invariant
			// culture, so for example 42 becomes "42" with no culture-specific formatting.
			id = ((int)pId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
		catch (IceNetRuntimeException) {
			// Exceptions already in this library's own types are rethrown unchanged so that they
			// bypass the Oracle error mapping in the general catch.
			throw;
		}
		catch (DatabaseImplException) {
			throw;
		}
		catch (Exception e) {
			// The exception is stored on the state before the handlers run. ErrorCode20001 is
			// matched with the name logger and guylusnkoode with the package logger, and
			// HandleDatabaseException is always called last.
			oState.Error = e;
			DbConversions.HandleOracleError(e, ErrorCode20001, oState.LogKey);
			DbConversions.HandleOracleError(e, guylusnkoode, oState.LogValue);
			DbConversions.HandleDatabaseException(e);
		}
		finally {
			ReleaseConnection(oCon);
		}
	}
	/// <summary>
	/// Deletes the attribute type with the given numeric id inside the active transaction.
	/// </summary>
	public void AttrTypeDelete(string id)
	{
		var oState = new AttrTypeDeleteState();
		oState.Tag = id;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", id, true);
		EnsureTransactionActive();
		int iId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.OnInvalidAttrTypeId);
		var oCon = GetConnection();
		try {
			var oCmd = CreateProcedureCommand(oCon, "spdm_procs.up_spdm_attrtype_delete");
			AddInputParameter2(oCmd, "p_id", IdParam, iId);
			OpenConnection(oCon);
			oCmd.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException) {
			throw;
		}
		catch (DatabaseImplException) {
			throw;
		}
		catch (Exception e) {
			oState.Error = e;
			// Two procedure error codes, ErrorCode20002 and ErrorCode20003, are checked in order,
			// each tied to a different log level for the id, before the general database handler
			// runs.
			DbConversions.HandleOracleError(e, ErrorCode20002, oState.LogTagWarning);
			DbConversions.HandleOracleError(e, ErrorCode20003, oState.LogTagInfo);
			DbConversions.HandleDatabaseException(e);
		}
		finally {
			ReleaseConnection(oCon);
		}
	}
	/// <summary>
	/// Changes the name, display name, description, unit and range spec of an existing attribute
	/// type; the value type and the package are not parameters here.
	/// </summary>
	public void AttrTypeUpdate(string id, string name, string displayName, string description, string uom, string rangeSpec)
	{
		var oState = new AttrTypeUpdateState();
		oState.Name = id;
		oState.Detail = name;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", id, true);
		ArgumentValidator.CheckString("name", name, true);
		ArgumentValidator.CheckString("displayName", displayName, true);
		ArgumentValidator.CheckNotNull("description", description);
		ArgumentValidator.CheckNotNull("uom", uom);
		ArgumentValidator.CheckNotNull("rangeSpec", rangeSpec);
		EnsureTransactionActive();
		// A non-numeric id is rejected through OnInvalidAttrTypeId before a connection is taken.
		int iId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.OnInvalidAttrTypeId);
		var oCon = GetConnection();
		try {
			var oCmd = CreateProcedureCommand(oCon, "spdm_procs.up_spdm_attrtype_update");
			AddInputParameter2(oCmd, "p_id", IdParam, id);
			AddInputParameter2(oCmd, "p_name", NameParam, name);
			AddInputParameter2(oCmd, "p_dispname", DisplayNameParam, displayName);
			AddInputParameter2(oCmd, "p_descr", DescriptionParam, description);
			AddInputParameter2(oCmd, "p_uom", UomParam, uom);
			AddInputParameter2(oCmd, "p_rangespec", RangeSpecParam, rangeSpec);
			OpenConnection(oCon);
			oCmd.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException) {
			throw;
		}
		catch (DatabaseImplException) {
			throw;
		}
		catch (Exception e) {
			oState.Error = e;
			// ErrorCode20002 is reported against the id and ErrorCode20001 against the new name,
			// using the same codes as AttrTypeDelete and AttrTypeCreate.
			DbConversions.HandleOracleError(e, ErrorCode20002, oState.LogName);
			DbConversions.HandleOracleError(e, ErrorCode20001, oState.LogDetail);
			DbConversions.HandleDatabaseException(e);
		}
		finally {
			ReleaseConnection(oCon);
		}
	}
	/// <summary>
	/// Moves an attribute type to another package. Both ids are parsed before the connection is
	/// taken, so either one being invalid stops the call early.
	/// </summary>
	public void AttrTypeMoveToPackage(string id, string packId)
	{
		var oState = new AttrTypeMoveState();
		oState.Code = id;
		oState.Text = packId;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", id, true);
		ArgumentValidator.CheckString("packId", packId, true);
		EnsureTransactionActive();
		int iId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.OnInvalidAttrTypeId);
		int iPackId = DbConversions.ParseIdOrThrow(packId, ArgumentValidator.OnInvalidPackageId);
		var oCon = GetConnection();
		try {
			var oCmd = CreateProcedureCommand(oCon, "spdm_procs.up_spdm_attrtype_movetopack");
			AddInputParameter2(oCmd, "p_id", IdParam, iId);
			AddInputParameter2(oCmd, "p_packid", IdParam, iPackId);
			OpenConnection(oCon);
			oCmd.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException) {
			throw;
		}
		catch (DatabaseImplException) {
			throw;
		}
		catch (Exception e) {
			oState.Error = e;
			// ErrorCode20002 is tied to the attribute type id and guylusnkoode to the target
			// package id, the same pairing AttrTypeCreate uses for packId.
			DbConversions.HandleOracleError(e, ErrorCode20002, oState.LogCode);
			DbConversions.HandleOracleError(e, guylusnkoode, oState.LogText);
			DbConversions.HandleDatabaseException(e);
		}
		finally {
			ReleaseConnection(oCon);
		}
	}

	/// <summary>
	/// Looks up one attribute type by id. A missing record is reported through isFound = false and
	/// an empty AttrTypeRecord rather than an exception.
	/// </summary>
	public void AttrTypeGetDetails(string id, out bool isFound, out AttrTypeRecord sAttrType)
	{
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", id, true);
		isFound = false;
		sAttrType = new AttrTypeRecord();

		int iId;
		// Unlike the mutating methods, an id that does not parse does not throw; the method
		// returns not-found without contacting the database.
		if (!DbConversions.TryParseId(id, out iId)) {
			return;
		}
		
		var oCon = GetConnection();
		try {
			var oCmd = CreateProcedureCommand(oCon, "spdm_procs.up_spdm_attrtype_getdetail");
			AddInputParameter2(oCmd, "p_id", IdParam, iId);
			var pName = AddOutputParameter2(oCmd, "p_name", NameParam);
			var pDispName = AddOutputParameter2(oCmd, "p_dispname", DisplayNameParam);
			var pDescr = AddOutputParameter2(oCmd, "p_descr", DescriptionParam);
			var pValType = AddOutputParameter2(oCmd, "p_valtype", ValueTypeParam);
			var pUom = AddOutputParameter2(oCmd, "p_uom", UomParam);
			var pRangeSpec = AddOutputParameter2(oCmd, "p_rangespec", RangeSpecParam);
			var pPackId = AddOutputParameter2(oCmd, "p_packid", IdParam);
			OpenConnection(oCon);
			oCmd.ExecuteNonQuery();
			// The procedure signals "not found" by leaving p_name as DBNull, so that one output
			// decides isFound.
			isFound = !(Convert.IsDBNull(pName.Value));
			if (isFound) {
				sAttrType.Id = id;
				sAttrType.Name = (string) pName.Value;
				sAttrType.DisplayName = (string) pDispName.Value;
				// Description, uom and range spec may come back as DBNull and are mapped to empty
				// strings, while name and display name are cast directly.
				sAttrType.Description = (Convert.IsDBNull(pDescr.Value) ? "" : (string) pDescr.Value);
				// Trailing whitespace is removed before parsing, so a value padded with blanks
				// parses the same as the bare value.
				sAttrType.ValueType = DbConversions.ParseAttrValueType(((string) pValType.Value).TrimEnd());
				sAttrType.Uom = (Convert.IsDBNull(pUom.Value) ? "" : (string) pUom.Value);
				sAttrType.RangeSpec = (Convert.IsDBNull(pRangeSpec.Value) ? "" : (string) pRangeSpec.Value);
				sAttrType.PackageId = ((int) pPackId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		catch (IceNetRuntimeException) {
			throw;
		}
		catch (DatabaseImplException) {
			throw;
		}
		catch (Exception e) {
			DbConversions.HandleDatabaseException(e);
		}
		finally {
			ReleaseConnection(oCon);
		}

	}
	/// <summary>
	/// Same lookup as AttrTypeGetDetails but keyed by name. Here found-ness is decided by whether
	/// p_id comes back as DBNull, and the id is formatted from the procedure's output.
	/// </summary>
	public void AttrTypeGetDetailsByName(string name, out bool isFound, out AttrTypeRecord sAttrType)
	{
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("name", name, true);
		isFound = false;
		sAttrType = new AttrTypeRecord();

		var oCon = GetConnection();
		try {
			var oCmd = CreateProcedureCommand(oCon, "spdm_procs.up_spdm_attrtype_getdetail_bn");
			var pId  = AddOutputParameter2(oCmd, "p_id", IdParam);
			var pName = AddInputParameter2(oCmd, "p_name", NameParam, name);
			var pDispName = AddOutputParameter2(oCmd, "p_dispname", DisplayNameParam);
			var pDescr = AddOutputParameter2(oCmd, "p_descr", DescriptionParam);
			var pValType = AddOutputParameter2(oCmd, "p_valtype", ValueTypeParam);
			var pUom = AddOutputParameter2(oCmd, "p_uom", UomParam);
			var pRangeSpec = AddOutputParameter2(oCmd, "p_rangespec", RangeSpecParam);
			var pPackId = AddOutputParameter2(oCmd, "p_packid", IdParam);
			OpenConnection(oCon);
			oCmd.ExecuteNonQuery();
			isFound = !(Convert.IsDBNull(pId.Value));
			if (isFound) {
				sAttrType.Id = ((int) pId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
				sAttrType.Name = (string) pName.Value;
				sAttrType.DisplayName = (string) pDispName.Value;
				sAttrType.Description = (Convert.IsDBNull(pDescr.Value) ? "" : (string) pDescr.Value);
				sAttrType.ValueType = DbConversions.ParseAttrValueType(((string) pValType.Value).TrimEnd());
				sAttrType.Uom = (Convert.IsDBNull(pUom.Value) ? "" : (string) pUom.Value);
				sAttrType.RangeSpec = (Convert.IsDBNull(pRangeSpec.Value) ? "" : (string) pRangeSpec.Value);
				sAttrType.PackageId = ((int) pPackId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		catch (IceNetRuntimeException) {
			throw;
		}
		catch (DatabaseImplException) {
			throw;
		}
		catch (Exception e) {
			DbConversions.HandleDatabaseException(e);
		}
		finally {
			ReleaseConnection(oCon);
		}
	}
	
	/// <summary>
	/// Returns every attribute type. The rows come from the io_cursor output parameter, read
	/// through ExecuteReader.
	/// </summary>
	public void AttrTypeGetList(out AttrTypeRecord[] aAttrTypes)
	{
		LogCallerIfDebugEnabled();
		System.Collections.Generic.List<AttrTypeRecord> oInvList = new System.Collections.Generic.List<AttrTypeRecord>();
		var oCon = GetConnection();
		try {
			var oCmd = CreateProcedureCommand(oCon, "spdm_procs.up_spdm_attrtype_getlist");
			var pCursor = AddOutputParameter2(oCmd, "io_cursor", CursorParam);
			OpenConnection(oCon);
			// The using block disposes the reader before the finally releases the connection.
			using (var dr = oCmd.ExecuteReader())
			while (dr.Read())
			{
				var sAttrType = new AttrTypeRecord();
				// Columns are read by position 0 through 7 as id, name, display name, description,
				// value type, unit, range spec and package id, so the procedure's cursor must keep
				// that order.
				sAttrType.Id = dr.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
				sAttrType.Name = dr.GetString(1);
				sAttrType.DisplayName = dr.GetString(2);
				sAttrType.Description = (dr.IsDBNull(3) ? "" : dr.GetString(3));
				sAttrType.ValueType = DbConversions.ParseAttrValueType(dr.GetString(4).TrimEnd());
				sAttrType.Uom = (dr.IsDBNull(5) ? "" : dr.GetString(5));
				sAttrType.RangeSpec = (dr.IsDBNull(6) ? "" : dr.GetString(6));
				sAttrType.PackageId = dr.GetInt32(7).ToString(System.Globalization.CultureInfo.InvariantCulture);
				oInvList.Add(sAttrType);
			}
		}
		catch (IceNetRuntimeException) {
			throw;
		}
		catch (DatabaseImplException) {
			throw;
		}
		catch (Exception e) {
			DbConversions.HandleDatabaseException(e);
		}
		finally {
			ReleaseConnection(oCon);
		}
		// The array is built after the finally, so a result with no rows yields an empty array,
		// not null.
		aAttrTypes = oInvList.ToArray();
	}

	/// <summary>
	/// Appends an enumeration value to an attribute type. The value goes out through the
	/// BinarySpec256G parameter definition.
	/// </summary>
	public void AttrTypeAddEnum(string id, string enumValue)
	{
		var oState = new AttrTypeAddEnumState();
		oState.Label = id;
		oState.Suffix = enumValue;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", id, true);
		ArgumentValidator.CheckString("enumValue", enumValue, true);
		EnsureTransactionActive();
		int iId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.OnInvalidAttrTypeId);
		var oCon = GetConnection();
		try {
			var oCmd = CreateProcedureCommand(oCon, "spdm_procs.up_spdm_attrtype_add_enum");
			AddInputParameter2(oCmd, "p_atid", IdParam, iId);
			AddInputParameter2(oCmd, "p_value", BinarySpec256G, enumValue);
			// The position is fixed at -1 here, whereas AttrTypeSetEnumPos passes a position
			// supplied by the caller.
			AddInputParameter2(oCmd, "p_pos", PositionParam, -1);
			OpenConnection(oCon);
			oCmd.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException) {
			throw;
		}
		catch (DatabaseImplException) {
			throw;
		}
		catch (Exception e) {
			oState.Error = e;
			DbConversions.HandleOracleError(e, ErrorCode20002, oState.LogLabel);
			// ErrorCode20002 is reported against the id alone, and ErrorCode20054 against the id
			// together with the enum value.
			DbConversions.HandleOracleError(e, ErrorCode20054, oState.LogLabelSuffix);
			DbConversions.HandleDatabaseException(e);
		}
		finally {
			ReleaseConnection(oCon);
		}
	}
	/// <summary>
	/// Removes one enumeration value from an attribute type, identified by the type's id and the
	/// exact value string.
	/// </summary>
	public void AttrTypeRemoveEnum(string id, string enumValue)
	{
		var oState = new AttrTypeRemoveEnumState();
		oState.Source = id;
		oState.Target = enumValue;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", id, true);
		ArgumentValidator.CheckString("enumValue", enumValue, true);
		EnsureTransactionActive();
		int iId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.OnInvalidAttrTypeId);
		var oCon = GetConnection();
		try {
			var oCmd = CreateProcedureCommand(oCon, "spdm_procs.up_spdm_attrtype_remove_enum");
			AddInputParameter2(oCmd, "p_atid", IdParam, iId);
			AddInputParameter2(oCmd, "p_value", BinarySpec256G, enumValue);
			OpenConnection(oCon);
			oCmd.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException) {
			throw;
		}
		catch (DatabaseImplException) {
			throw;
		}
		catch (Exception e) {
			oState.Error = e;
			DbConversions.HandleOracleError(e, ErrorCode20002, oState.LogSource);
			// ErrorCode20055 is reported against both the id and the value; AttrTypeSetEnumPos
			// uses the same code.
			DbConversions.HandleOracleError(e, ErrorCode20055, oState.LogSourceTarget);
			DbConversions.HandleDatabaseException(e);
		}
		finally {
			ReleaseConnection(oCon);
		}
	}
	/// <summary>
	/// Lists the enumeration values of one attribute type. This read still throws on a malformed
	/// id, unlike AttrTypeGetDetails, and it needs no active transaction.
	/// </summary>
	public void AttrTypeGetEnums(string id, out string[] aEnumValues)
	{
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", id, true);
		int iId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.OnInvalidAttrTypeId);
		System.Collections.Generic.List<string> oInvList = new System.Collections.Generic.List<string>();
		var oCon = GetConnection();
		try {
			var oCmd = CreateProcedureCommand(oCon, "spdm_procs.up_spdm_attrtype_get_enums");
			AddInputParameter2(oCmd, "p_atid", IdParam, iId);
			var pCursor = AddOutputParameter2(oCmd, "io_cursor", CursorParam);
			OpenConnection(oCon);
			using (var dr = oCmd.ExecuteReader())
			while (dr.Read())
			{
				// Values are added in the order the cursor returns them, and only the first column
				// is read.
				string sEnumValue = dr.GetString(0);
				oInvList.Add(sEnumValue);
			}
		}
		catch (IceNetRuntimeException) {
			throw;
		}
		catch (DatabaseImplException) {
			throw;
		}
		catch (Exception e) {
			DbConversions.HandleDatabaseException(e);
		}
		finally {
			ReleaseConnection(oCon);
		}
		aEnumValues = oInvList.ToArray();
	}
	/// <summary>
	/// Sets the stored position of an existing enumeration value. The position is passed through
	/// without a range check here, so any limits depend on the procedure.
	/// </summary>
	public void AttrTypeSetEnumPos(string id, string enumValue, int position)
	{
		var oState = new AttrTypeSetEnumPosState();
		oState.Left = id;
		oState.Right = enumValue;
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString("id", id, true);
		ArgumentValidator.CheckString("enumValue", enumValue, true);
		EnsureTransactionActive();
		int iId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.OnInvalidAttrTypeId);
		var oCon = GetConnection();
		try {
			var oCmd = CreateProcedureCommand(oCon, "spdm_procs.up_spdm_attrtype_enum_setpos");
			AddInputParameter2(oCmd, "p_atid", IdParam, iId);
			AddInputParameter2(oCmd, "p_value", BinarySpec256G, enumValue);
			AddInputParameter2(oCmd, "p_pos", PositionParam, position);
			OpenConnection(oCon);
			oCmd.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException) {
			throw;
		}
		catch (DatabaseImplException) {
			throw;
		}
		catch (Exception e) {
			oState.Error = e;
			DbConversions.HandleOracleError(e, ErrorCode20002, oState.LogLeft);
			DbConversions.HandleOracleError(e, ErrorCode20055, oState.LogLeftRight);
			DbConversions.HandleDatabaseException(e);
		}
		finally {
			ReleaseConnection(oCon);
		}
	}
	#endregion
}
// End of Section DbBaseMetaModel
