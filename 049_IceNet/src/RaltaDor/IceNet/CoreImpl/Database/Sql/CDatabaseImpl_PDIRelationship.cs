/*
 * Implements the relationship operations of the SQL Server database class: reading a
 * relationship's details, reading, writing and removing its typed attribute values, and reading,
 * writing and removing its binary bulk attribute. Every method checks that the database is open,
 * validates its string arguments, turns string ids into integers, opens a connection, builds a
 * stored-procedure or inline-SQL command, calls CheckConnection, executes, and closes the
 * connection in a finally block. The writing methods also call CheckActiveTransaction first. Typed
 * attribute values are split into four storage groups: string/enum, integer/bool, real and date,
 * each with its own procedure or result set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using System.Globalization;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql {

public partial class SqlDatabase {

// =========================================================================
// IDatabase.RelationshipGetDetails implementation
// =========================================================================

public void RelationshipGetDetails (string id, out bool isFound, out RelRecord sRel)
{
	CheckDatabaseOpen ();

	// Parameters checks
	PDIParams.CheckStringParam ("id", id);

	// Outputs are set before the id is converted, so the early return below still leaves isFound
	// false and an empty, non-null record.
	isFound = false;
	sRel = new RelRecord ();

	int relId;
	// Here an id that does not convert to an integer returns quietly as not found, instead of
	// going through the check-and-convert delegate the other methods use; no connection has been
	// opened yet at this point.
	if (!CDatabaseUtil.IdValueToInteger (id, out relId))
		return;

	const string funcId = "up_spdm_rel_getdetail";

	SqlConnection cn = OpenConnection ();
	try {
		SqlCommand cx = BuildSpCommand (cn, funcId);

		// IN parameters
		SqlParameter px_id = AddParam (cx, "@id", xsbynebqtoqi, relId);

		// OUT parameters
		SqlParameter px_rel_type_id = AddOutParam (cx, "@reltypeid", xsbynebqtoqi);
		SqlParameter px_obj_id_from = AddOutParam (cx, "@objfromid", xsbynebqtoqi);
		SqlParameter px_obj_id_to = AddOutParam (cx, "@objtoid", xsbynebqtoqi);
		SqlParameter px_descr = AddOutParam (cx, "@descr", xsbynebqtoqm);
		SqlParameter px_crtd_by = AddOutParam (cx, "@crtd_by", xsbynebqtoqw);
		SqlParameter px_crtd_on = AddOutParam (cx, "@crtd_on", xsbynebqtorq);
		SqlParameter px_mdfd_by = AddOutParam (cx, "@mdfd_by", xsbynebqtoqw);
		SqlParameter px_mdfd_on = AddOutParam (cx, "@mdfd_on", xsbynebqtorq);
		// The connection is checked only after all parameters are attached, just before execution.
		CheckConnection (cn);

		// Execute procedure
		cx.ExecuteNonQuery ();

		// Set output parameters
		isFound = !Convert.IsDBNull (px_rel_type_id.Value);
		// Presence is decided by the relationship type id alone. The other outputs are then cast
		// without null checks, so the procedure is expected to fill them whenever it fills the
		// type id.
		if (isFound) {
			// The id is read back from the input parameter and formatted with the invariant
			// culture, so relId 42 becomes "42" whatever the current culture is.
			sRel.RelId = ((int)px_id.Value).ToString(CultureInfo.InvariantCulture);
			sRel.RelTypeId = ((int)px_rel_type_id.Value).ToString(CultureInfo.InvariantCulture);
			sRel.Description = (string)px_descr.Value;
			sRel.ObjIdFrom = ((int)px_obj_id_from.Value).ToString(CultureInfo.InvariantCulture);
			sRel.ObjIdTo = ((int)px_obj_id_to.Value).ToString(CultureInfo.InvariantCulture);
			// TrimEnd strips trailing whitespace from the creator and modifier names; the dates go
			// through DBConversion.FromDBDateTime.
			sRel.CreatedBy = ((string)px_crtd_by.Value).TrimEnd();
			sRel.CreatedOn = DBConversion.FromDBDateTime ((DateTime)px_crtd_on.Value);
			sRel.ChangedBy = ((string)px_mdfd_by.Value).TrimEnd();
			sRel.ChangedOn = DBConversion.FromDBDateTime ((DateTime)px_mdfd_on.Value);
		}
	} catch (IceNetRuntimeException) {
		throw;
	} catch (DatabaseImplException) {
		throw;
	} catch (Exception e) {
		// Runtime and implementation exceptions are rethrown unchanged by the catches above; any
		// other exception is handed to CDatabaseUtil.ThrowException.
		CDatabaseUtil.ThrowException (e);
	} finally {
		// Runs on every exit from the try, whether it ends normally or by an exception.
		CloseConnection (cn);
	}
}


// =========================================================================
// IDatabase.RelationshipGetAttrValue implementation
// =========================================================================

public void RelationshipGetAttrValue (string id, string attrDefId, AttrValueType attrValueType,
									out object attrValue, out bool isAttrValueAssigned)
{
	CheckDatabaseOpen ();

	// Parameters checks
	PDIParams.CheckStringParam ("id", id);
	PDIParams.CheckStringParam ("attrDefId", attrDefId);

	// Defaults returned when the value is unset or the type is not recognised.
	attrValue = null;
	isAttrValueAssigned = false;

	int relId = CDatabaseUtil.Value (id, PDIParams.CheckAndConvertRelId);
	int attrId = CDatabaseUtil.Value (attrDefId, PDIParams.CheckAndConvertAttrId);

	const string funcId = "up_spdm_rel_getattrval";

	SqlConnection cn = OpenConnection ();
	try {
		SqlCommand cx = BuildSpCommand (cn, funcId);

		// IN parameters
		AddParam (cx, "@id", xsbynebqtoqi, relId);
		AddParam (cx, "@attrdefid", xsbynebqtoqi, attrId);
		// The value type is sent as an integer code so the procedure knows which of the four
		// output columns to fill.
		AddParam (cx, "@valuetype", xsbynebqtoqs, CDatabaseUtil.AttrValueTypeToInt (attrValueType));

		// OUT parameters
		SqlParameter px_val_str = AddOutParam (cx, "@value_string", xsbynebqtork);
		SqlParameter px_val_int = AddOutParam (cx, "@value_integer", xsbynebqtorl);
		SqlParameter px_val_real = AddOutParam (cx, "@value_real", xsbynebqtorm);
		SqlParameter px_val_date = AddOutParam (cx, "@value_date", xsbynebqtorn);
		CheckConnection (cn);

		// Execute procedure
		cx.ExecuteNonQuery();

		// Set output parameters
		if (attrValueType == AttrValueType.String || attrValueType == AttrValueType.Enum) {
			// Enum values share the string column. An unset value yields "" with
			// isAttrValueAssigned false, which lets callers tell a missing value from an empty
			// string.
			attrValue = Convert.IsDBNull (px_val_str.Value) ? "" : (string)px_val_str.Value;
			isAttrValueAssigned = !Convert.IsDBNull (px_val_str.Value);
		} else if (attrValueType == AttrValueType.Bool) {
			// Bool values live in the integer column, and any non-zero long counts as true: 5
			// gives true, 0 gives false, and DBNull gives false with isAttrValueAssigned false.
			attrValue = !Convert.IsDBNull (px_val_int.Value) && (long)px_val_int.Value != 0;
			isAttrValueAssigned = !Convert.IsDBNull (px_val_int.Value);
		} else if (attrValueType == AttrValueType.Integer) {
			// Integers come back boxed as long (0L when unset), so callers must unbox to long, not
			// int.
			attrValue = Convert.IsDBNull (px_val_int.Value) ? 0L : (long)px_val_int.Value;
			isAttrValueAssigned = !Convert.IsDBNull (px_val_int.Value);
		} else if (attrValueType == AttrValueType.Real) {
			attrValue = Convert.IsDBNull (px_val_real.Value) ? 0.0 : (double)px_val_real.Value;
			isAttrValueAssigned = !Convert.IsDBNull (px_val_real.Value);
		} else if (attrValueType == AttrValueType.DateTime) {
			// An unset date is reported as DBConversion.NoTimeAvailable; a stored one goes through
			// FromDBAttrDateTime.
			attrValue = Convert.IsDBNull (px_val_date.Value) ? DBConversion.NoTimeAvailable
														: DBConversion.FromDBAttrDateTime((DateTime)px_val_date.Value);
			isAttrValueAssigned = !Convert.IsDBNull (px_val_date.Value);
		} else {
			// An unrecognised type is reported here and attrValue stays null.
			PDIException.Report (null, "CDatabaseImpl.RelationshipGetAttrValue: unknown attribute value type");
		}
	} catch (IceNetRuntimeException) {
		throw;
	} catch (DatabaseImplException) {
		throw;
	} catch (Exception e) {
		CDatabaseUtil.ThrowException (e);
	} finally {
		CloseConnection (cn);
	}
}


// =========================================================================
// IDatabase.RelationshipGetAttrValues implementation
// =========================================================================

public void RelationshipGetAttrValues (string id, out RelAttrValueRecord[] aAttrValues)
{
	CheckDatabaseOpen ();

	// Parameters checks
	PDIParams.CheckStringParam ("id", id);

	// Records are gathered in a list because the total count across the four result sets is not
	// known in advance.
	int relId = CDatabaseUtil.Value (id, PDIParams.CheckAndConvertRelId);
	List<RelAttrValueRecord> lRecords = new List<RelAttrValueRecord> ();

	const string funcId = "up_spdm_rel_getattrvals";

	SqlConnection cn = OpenConnection ();
	try {
		SqlCommand cx = BuildSpCommand(cn, funcId);

		// IN parameters
		AddParam (cx, "@id", xsbynebqtoqi, relId);
		CheckConnection (cn);

		// Execute procedure
		using (SqlDataReader reader = cx.ExecuteReader ()) {
			// String attribute values
			while (reader.Read()) {
				// The procedure returns four result sets in a fixed order: string, integer, real,
				// date. In each row, column 0 is the attribute definition id and column 1 is the
				// value. Enum and bool values therefore come back tagged String and Integer,
				// because the result sets do not distinguish them.
				RelAttrValueRecord sAttrVal = new RelAttrValueRecord();
				// RelId is the caller's string, not a reformatted relId, so records match the id
				// that was passed in.
				sAttrVal.RelId = id;
				sAttrVal.AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
				sAttrVal.ValueType = AttrValueType.String;
				sAttrVal.AttrValue = reader.GetString(1);
				lRecords.Add (sAttrVal);
			}

			// Integer attribute values
			reader.NextResult();
			// Integer result set, reached through NextResult above; values are read as Int64.
			while (reader.Read()) {
				RelAttrValueRecord sAttrVal = new RelAttrValueRecord();
				sAttrVal.RelId = id;
				sAttrVal.AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
				sAttrVal.ValueType = AttrValueType.Integer;
				sAttrVal.AttrValue = reader.GetInt64(1);
				lRecords.Add (sAttrVal);
			}

			// Real attribute values
			reader.NextResult();
			// Real result set, read as doubles.
			while (reader.Read()) {
				RelAttrValueRecord sAttrVal = new RelAttrValueRecord();
				sAttrVal.RelId = id;
				sAttrVal.AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
				sAttrVal.ValueType = AttrValueType.Real;
				sAttrVal.AttrValue = reader.GetDouble(1);
				lRecords.Add (sAttrVal);
			}

			// Date attribute values
			reader.NextResult();
			// Date result set; each value goes through FromDBAttrDateTime, the same conversion
			// RelationshipGetAttrValue uses.
			while (reader.Read()) {
				RelAttrValueRecord sAttrVal = new RelAttrValueRecord();
				sAttrVal.RelId = id;
				sAttrVal.AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
				sAttrVal.ValueType = AttrValueType.DateTime;
				sAttrVal.AttrValue = DBConversion.FromDBAttrDateTime(reader.GetDateTime(1));
				lRecords.Add (sAttrVal);
			}
		}
	} catch (IceNetRuntimeException) {
		throw;
	} catch (DatabaseImplException) {
		throw;
	} catch (Exception e) {
		CDatabaseUtil.ThrowException (e);
	} finally {
		CloseConnection (cn);
	}

	// Filled after the connection is closed. When the relationship has no values, this is an empty
	// array rather than null.
	aAttrValues = lRecords.ToArray();
}


// =========================================================================
// IDatabase.RelationshipSetAttrValues implementation
// =========================================================================

public void RelationshipSetAttrValues (string id, RelAttrValueRecord[] aAttrValues)
{
	CheckDatabaseOpen ();

	// Parameters checks
	PDIParams.CheckStringParam ("id", id);
	PDIParams.CheckParam ("aAttrValues", aAttrValues);
	// Writing requires an active transaction. This check follows the argument checks, so a null
	// array is reported first.
	CheckActiveTransaction ();

	int relId = CDatabaseUtil.Value (id, PDIParams.CheckAndConvertRelId);
	// An empty array returns before any connection is opened.
	if (aAttrValues.Length == 0)
		return;

	// One procedure per storage group, run in the order string/enum, integer/bool, real, date.
	const string funcId1 = "up_spdm_rel_setattrval";
	const string funcId2 = "up_spdm_rel_setattrval_int";
	const string funcId3 = "up_spdm_rel_setattrval_real";
	const string funcId4 = "up_spdm_rel_setattrval_date";

	SqlConnection cn = OpenConnection ();
	// Holds the attribute id of the record most recently sent, so the catch block can name the
	// attribute that failed.
	string errAttrDefId = "";
	try {
		CheckConnection (cn);

		// Shortly used SP command
		SqlCommand cx;
		SqlParameter px_id;
		SqlParameter px_attr_def_id;
		SqlParameter px_val;

		// Execute stored procedure 1
		cx = BuildSpCommand(cn, funcId1);
		// Each command's parameters are created once with placeholder values. Every matching
		// record then overwrites their Value and executes the same command again.
		px_id = AddParam (cx, "@id", xsbynebqtoqi, -1);
		px_attr_def_id = AddParam (cx, "@attrdefid", xsbynebqtoqi, -1);
		px_val = AddParam (cx, "@value", xsbynebqtork, "");
		// The array is scanned once per group, so writes happen grouped by type rather than in
		// array order. For [Real a, String b], b is written first and a later.
		foreach (RelAttrValueRecord sAttrVal in aAttrValues) {
			if (sAttrVal.ValueType == AttrValueType.String || sAttrVal.ValueType == AttrValueType.Enum) {
				// The attribute id is converted per record. A bad id stops the work at that
				// record, after earlier records have already been executed.
				int attrDefId = CDatabaseUtil.Value (sAttrVal.AttrDefId, PDIParams.CheckAndConvertAttrId);
				px_id.Value = relId;
				px_attr_def_id.Value = attrDefId;
				px_val.Value = sAttrVal.AttrValue;
				errAttrDefId = sAttrVal.AttrDefId;
				cx.ExecuteNonQuery();
			}
		}

		// Execute stored procedure 2
		cx = BuildSpCommand(cn, funcId2);
		px_id = AddParam (cx, "@id", xsbynebqtoqi, -1);
		px_attr_def_id = AddParam (cx, "@attrdefid", xsbynebqtoqi, -1);
		px_val = AddParam (cx, "@value", xsbynebqtorl, 0L);
		foreach (RelAttrValueRecord sAttrVal in aAttrValues) {
			if (sAttrVal.ValueType == AttrValueType.Integer || sAttrVal.ValueType == AttrValueType.Bool) {
				int attrDefId = CDatabaseUtil.Value (sAttrVal.AttrDefId, PDIParams.CheckAndConvertAttrId);
				px_id.Value = relId;
				px_attr_def_id.Value = attrDefId;
				// Bool is stored as 1L or 0L, which matches the read side treating any non-zero
				// value as true. Integer values are passed through as given.
				px_val.Value = sAttrVal.ValueType == AttrValueType.Bool ? (object)((bool)sAttrVal.AttrValue ? 1L : 0L) : sAttrVal.AttrValue;
				errAttrDefId = sAttrVal.AttrDefId;
				cx.ExecuteNonQuery();
			}
		}

		// Execute stored procedure 3
		cx = BuildSpCommand(cn, funcId3);
		px_id = AddParam (cx, "@id", xsbynebqtoqi, -1);
		px_attr_def_id = AddParam (cx, "@attrdefid", xsbynebqtoqi, -1);
		px_val = AddParam (cx, "@value", xsbynebqtorm, 0.0);
		foreach (RelAttrValueRecord sAttrVal in aAttrValues) {
			if (sAttrVal.ValueType == AttrValueType.Real) {
				int attrDefId = CDatabaseUtil.Value (sAttrVal.AttrDefId, PDIParams.CheckAndConvertAttrId);
				px_id.Value = relId;
				px_attr_def_id.Value = attrDefId;
				px_val.Value = sAttrVal.AttrValue;
				errAttrDefId = sAttrVal.AttrDefId;
				cx.ExecuteNonQuery();
			}
		}

		// Execute stored procedure 4
		cx = BuildSpCommand(cn, funcId4);
		px_id = AddParam (cx, "@id", xsbynebqtoqi, -1);
		px_attr_def_id = AddParam (cx, "@attrdefid", xsbynebqtoqi, -1);
		px_val = AddParam (cx, "@value", xsbynebqtorn, DBConversion.NoTimeAvailable);
		foreach (RelAttrValueRecord sAttrVal in aAttrValues) {
			if (sAttrVal.ValueType == AttrValueType.DateTime) {
				int attrDefId = CDatabaseUtil.Value (sAttrVal.AttrDefId, PDIParams.CheckAndConvertAttrId);
				px_id.Value = relId;
				px_attr_def_id.Value = attrDefId;
				px_val.Value = sAttrVal.AttrValue;

				// Micro-fix needed - .Net provider uses exception ArgumentOutOfRangeException for SQLDateTime
				if ((DateTime)sAttrVal.AttrValue < (DateTime)SqlDateTime.MinValue)
					px_val.Value = SqlDateTime.MinValue;

				// Dates earlier than SqlDateTime.MinValue have already been replaced with it
				// above, so for example DateTime.MinValue is stored as the smallest SQL datetime.
				errAttrDefId = sAttrVal.AttrDefId;
				cx.ExecuteNonQuery();
			}
		}
	} catch (IceNetRuntimeException) {
		throw;
	} catch (DatabaseImplException) {
		throw;
	} catch (Exception e) {
		// Before the generic path, two error codes are turned into runtime exceptions: one carries
		// the relationship id and the other carries the last attempted attribute id.
		CDatabaseUtil.TranslateException (e, "PDTX_INS_RELTN_NEX", () => new IceNetRuntimeException ("PDTX_INS_RELTN_NEX", e, id));
		CDatabaseUtil.TranslateException (e, "PDTX_SCM_ATRDF_NEX", () => new IceNetRuntimeException ("PDTX_SCM_ATRDF_NEX", e, errAttrDefId));
		CDatabaseUtil.ThrowException (e);
	} finally {
		CloseConnection (cn);
	}
}

/// <summary>
/// Mirrors RelationshipSetAttrValues, with the same grouping, order and error translation. Only
/// each record's ValueType and AttrDefId are used; the values themselves are ignored.
/// </summary>
public void RelationshipRemoveAttrValues (string id, RelAttrValueRecord[] aAttrValues)
{
	CheckDatabaseOpen ();

	// Parameters checks
	PDIParams.CheckStringParam ("id", id);
	PDIParams.CheckParam ("aAttrValues", aAttrValues);
	CheckActiveTransaction ();

	int relId = CDatabaseUtil.Value (id, PDIParams.CheckAndConvertRelId);
	if (aAttrValues.Length == 0)
		return;

	const string funcId1 = "up_spdm_rel_removeattrval";
	const string funcId2 = "up_spdm_rel_removeattrval_int";
	const string funcId3 = "up_spdm_rel_removeattrval_real";
	const string funcId4 = "up_spdm_rel_removeattrval_date";

	SqlConnection cn = OpenConnection ();
	string errAttrDefId = "";
	try {
		CheckConnection (cn);

		// Shortly used SP command
		SqlCommand cx;
		SqlParameter px_id;
		SqlParameter px_attr_def_id;

		// Execute stored procedure 1
		cx = BuildSpCommand(cn, funcId1);
		// Only the relationship id and the attribute id are sent to the remove procedures.
		px_id = AddParam (cx, "@id", xsbynebqtoqi, -1);
		px_attr_def_id = AddParam (cx, "@attrdefid", xsbynebqtoqi, -1);
		foreach (RelAttrValueRecord sAttrVal in aAttrValues) {
			if (sAttrVal.ValueType == AttrValueType.String || sAttrVal.ValueType == AttrValueType.Enum) {
				int attrDefId = CDatabaseUtil.Value (sAttrVal.AttrDefId, PDIParams.CheckAndConvertAttrId);
				px_id.Value = relId;
				px_attr_def_id.Value = attrDefId;
				errAttrDefId = sAttrVal.AttrDefId;
				cx.ExecuteNonQuery();
			}
		}

		// Execute stored procedure 2
		cx = BuildSpCommand(cn, funcId2);
		px_id = AddParam (cx, "@id", xsbynebqtoqi, -1);
		px_attr_def_id = AddParam (cx, "@attrdefid", xsbynebqtoqi, -1);
		foreach (RelAttrValueRecord sAttrVal in aAttrValues) {
			// Bool and integer values are removed through the same procedure because they share
			// storage.
			if (sAttrVal.ValueType == AttrValueType.Integer || sAttrVal.ValueType == AttrValueType.Bool) {
				int attrDefId = CDatabaseUtil.Value (sAttrVal.AttrDefId, PDIParams.CheckAndConvertAttrId);
				px_id.Value = relId;
				px_attr_def_id.Value = attrDefId;
				errAttrDefId = sAttrVal.AttrDefId;
				cx.ExecuteNonQuery();
			}
		}

		// Execute stored procedure 3
		cx = BuildSpCommand(cn, funcId3);
		px_id = AddParam (cx, "@id", xsbynebqtoqi, -1);
		px_attr_def_id = AddParam (cx, "@attrdefid", xsbynebqtoqi, -1);
		foreach (RelAttrValueRecord sAttrVal in aAttrValues) {
			if (sAttrVal.ValueType == AttrValueType.Real) {
				int attrDefId = CDatabaseUtil.Value (sAttrVal.AttrDefId, PDIParams.CheckAndConvertAttrId);
				px_id.Value = relId;
				px_attr_def_id.Value = attrDefId;
				errAttrDefId = sAttrVal.AttrDefId;
				cx.ExecuteNonQuery();
			}
		}

		// Execute stored procedure 4
		cx = BuildSpCommand(cn, funcId4);
		px_id = AddParam (cx, "@id", xsbynebqtoqi, -1);
		px_attr_def_id = AddParam (cx, "@attrdefid", xsbynebqtoqi, -1);
		foreach (RelAttrValueRecord sAttrVal in aAttrValues) {
			if (sAttrVal.ValueType == AttrValueType.DateTime) {
				int attrDefId = CDatabaseUtil.Value (sAttrVal.AttrDefId, PDIParams.CheckAndConvertAttrId);
				px_id.Value = relId;
				px_attr_def_id.Value = attrDefId;
				errAttrDefId = sAttrVal.AttrDefId;
				cx.ExecuteNonQuery();
			}
		}
	} catch (IceNetRuntimeException) {
		throw;
	} catch (DatabaseImplException) {
		throw;
	} catch (Exception e) {
		// Same error translation as in RelationshipSetAttrValues; errAttrDefId names the record
		// being removed when the error occurred.
		CDatabaseUtil.TranslateException (e, "PDTX_INS_RELTN_NEX", () => new IceNetRuntimeException ("PDTX_INS_RELTN_NEX", e, id));
		CDatabaseUtil.TranslateException (e, "PDTX_SCM_ATRDF_NEX", () => new IceNetRuntimeException ("PDTX_SCM_ATRDF_NEX", e, errAttrDefId));
		CDatabaseUtil.ThrowException (e);
	} finally {
		CloseConnection (cn);
	}
}


// =========================================================================
// IDatabase.RelationshipGetAttrBulk implementation
// =========================================================================

public void RelationshipGetAttrBulk (string id, out byte[] aDbAttrBulk)
{
	CheckDatabaseOpen ();

	// Parameters checks
	PDIParams.CheckStringParam ("id", id);

	int relId = CDatabaseUtil.Value (id, PDIParams.CheckAndConvertRelId);

	// Null means no bulk row exists for the relationship. An existing but empty blob gives a
	// zero-length array instead.
	aDbAttrBulk = null;	// Empty value as undefined value

	SqlConnection cn = OpenConnection();
	try {
		SqlCommand cx = CreateSqlCommand (cn);
		// Inline parameterised SQL rather than a stored procedure, reading the single content
		// column.
		cx.CommandText = "SELECT c_content FROM t_attrinst_r_bulk WHERE c_relid = @id";

		// IN parameters
		AddParam (cx, "@id", xsbynebqtoqi, relId);
		CheckConnection (cn);

		// Execute command, BLOB content will be read by DataReader
		using (SqlDataReader reader = cx.ExecuteReader (CommandBehavior.SequentialAccess)) {
			// Only the first row is read.
			if (reader.Read ()) {
				// GetBytes with a null buffer returns the total length without reading data. The
				// second call then copies the whole blob in one pass: a 1,024-byte blob yields a
				// 1,024-element array. SequentialAccess streams the column instead of buffering
				// the whole row first.
				long blobSize = reader.GetBytes (0, 0L, null, 0, 0);
				aDbAttrBulk = new byte[blobSize];			// Variable for BLOB content
				reader.GetBytes (0, 0L, aDbAttrBulk, 0, (int)blobSize);	// Read whole BLOB
			}
		}
	} catch (IceNetRuntimeException) {
		throw;
	} catch (DatabaseImplException) {
		throw;
	} catch (Exception e) {
		CDatabaseUtil.ThrowException (e);
	} finally {
		CloseConnection (cn);
	}
}


/// <summary>
/// Writes the whole bulk content, replacing any existing content for the relationship.
/// </summary>
public void RelationshipSetAttrBulk (string id, byte[] aDbAttrBulk)
{
	CheckDatabaseOpen ();

	// Parameters checks
	PDIParams.CheckStringParam ("id", id);
	// The content must not be null, though an empty array is accepted.
	PDIParams.CheckParam ("aDbAttrBulk", aDbAttrBulk);
	CheckActiveTransaction ();

	int relId = CDatabaseUtil.Value (id, PDIParams.CheckAndConvertRelId);

	SqlConnection cn = OpenConnection ();
	try {
		// Prepare command
		SqlCommand cxTest = CreateSqlCommand (cn);

		// Insert or update record
		cxTest.CommandText = "IF EXISTS (SELECT * FROM t_attrinst_r_bulk WHERE c_relid = @id) BEGIN\n" +
							"    UPDATE t_attrinst_r_bulk SET c_content = @bulk WHERE c_relid = @id\n" +
							"END ELSE BEGIN\n" +
							"    INSERT INTO t_attrinst_r_bulk (c_relid, c_content) VALUES (@id, @bulk)\n" +
							"END";
		AddParam(cxTest, "@id", xsbynebqtoqi, relId);
		// The whole byte array is sent as one parameter value.
		AddParam(cxTest, "@bulk", xsbynebqtorv, aDbAttrBulk);
		CheckConnection (cn);

		// Execute query
		cxTest.ExecuteNonQuery();
	} catch (IceNetRuntimeException) {
		throw;
	} catch (DatabaseImplException) {
		throw;
	} catch (Exception e) {
		CDatabaseUtil.ThrowException(e);
	} finally {
		CloseConnection (cn);
	}
}


/// <summary>
/// Deletes the bulk row. When none exists the statement affects no rows and no error is raised.
/// </summary>
public void RelationshipRemoveAttrBulk (string id)
{
	CheckDatabaseOpen ();

	// Parameters checks
	PDIParams.CheckStringParam ("id", id);
	// Removal, like the other writes, requires an active transaction.
	CheckActiveTransaction ();

	int relId = CDatabaseUtil.Value (id, PDIParams.CheckAndConvertRelId);

	SqlConnection cn = OpenConnection();
	try {
		SqlCommand cx = CreateSqlCommand (cn);
		cx.CommandText = "DELETE FROM t_attrinst_r_bulk WHERE c_relid = @id";

		// IN parameters
		AddParam (cx, "@id", xsbynebqtoqi, relId);
		CheckConnection (cn);

		// Execute query
		cx.ExecuteNonQuery();
	} catch (IceNetRuntimeException) {
		throw;
	} catch (DatabaseImplException) {
		throw;
	} catch (Exception e) {
		CDatabaseUtil.ThrowException (e);
	} finally {
		CloseConnection (cn);
	}
}

}	// class CDatabaseImpl

}	// namespace RaltaDor.IceNet.CoreImpl.Database.Sql
