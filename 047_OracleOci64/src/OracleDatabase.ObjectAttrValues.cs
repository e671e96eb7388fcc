/*
 * Reads and writes object data in an Oracle database for the IDatabase implementation: listing
 * object instances, fetching relation arcs, and getting or setting typed attribute values. Each
 * method checks and parses its string ids into integers, takes a connection from GetConnection,
 * builds an OracleCommand (inline SQL for the list, stored procedures in the spdm_procs package
 * otherwise), opens the connection, maps the result rows into record objects and releases the
 * connection in a finally block. Ids cross the interface as strings and are returned as
 * invariant-culture integer text. Exceptions of the program's own types pass through unchanged,
 * and any other exception goes to DbConversions.HandleDatabaseException. Writes require an active
 * transaction.
 */
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Collections.Generic;
using System.Text;

using Oracle.ManagedDataAccess.Client;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory
{
	// database methods
	// ----------------
	public void ObjectGetList (String objTypeId, Boolean inclSubtypes, String folderId, int maxResults, out ObjectRecord[] aObjects)
	{
		// objTypeId and folderId are optional filters and maxResults limits the row count only
		// when positive, so an empty type id, an empty folder id and a maxResults of 0 return
		// every object.
		LogCallerIfDebugEnabled ();

		// This runs only when the subtype cache join below is used, and it happens before any
		// connection is taken.
		if ((! string.IsNullOrEmpty(objTypeId)) && (inclSubtypes) )
		{
			ExecutePreCommitAction (ToggleState.Off);
		}

		aObjects = null;

		// -1 marks an absent filter and is never bound, because the matching WHERE clause and
		// parameter are skipped under the same empty-string test.
		int objTypeIdInt = (! string.IsNullOrEmpty (objTypeId)) ? DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.ReportInvalidObjectTypeId) : -1;
		int folderIdInt  = (! string.IsNullOrEmpty (folderId))  ? DbConversions.ParseIdOrThrow(folderId,  ArgumentValidator.ReportInvalidFolderId)     : -1;

		List<ObjectRecord> sObjects = new List<ObjectRecord> ();

		OracleConnection dbConn    = GetConnection ();
		try
		{
			// Create SQL query
			StringBuilder sbSql = new StringBuilder();
			// The column order here fixes the reader indices 0 to 10 used below. pc, pm and pl are
			// the creating user, the modifying user and the lock holder.
			sbSql.Append (
@"SELECT 		oi.c_id,
				oi.c_objtypeid,
				oi.c_folderid,
				oi.c_name,
				oi.c_descr,
				pc.c_name,
				oi.c_crtd_on,
				pm.c_name,
				oi.c_mdfd_on,
				pl.c_name,
				lk.c_timestamp
FROM 			t_objinst oi
");
			// With subtypes included, each instance is joined to the cache rows whose c_subtypeid
			// equals its type, and the filter is then applied to otc.c_objtypeid. Without a type
			// id, inclSubtypes has no effect.
			if ((! string.IsNullOrEmpty(objTypeId)) && (inclSubtypes) )
			{
				sbSql.Append (
@"INNER JOIN		t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid
");
			}
			// The lock join and the lock holder's party join are outer joins, so unlocked objects
			// are still returned, with NULLs in columns 9 and 10.
			sbSql.Append (
@"INNER JOIN      t_partyinfo pc ON oi.c_crtd_by = pc.c_id
INNER JOIN      t_partyinfo pm ON oi.c_mdfd_by = pm.c_id
LEFT OUTER JOIN t_lock 	 lk ON oi.c_id      = lk.c_objid
LEFT OUTER JOIN t_partyinfo pl ON lk.c_userid  = pl.c_id
");
			if (! string.IsNullOrEmpty(objTypeId))
			{
				// Picks the table alias so the type filter targets the cache's parent type when
				// subtypes are included, or the instance's own type otherwise.
				string prefix = (inclSubtypes ? "otc" : "oi");
				sbSql.Append (@"WHERE			" + prefix + @".c_objtypeid	= :objtypeid
");
			}
			if (! string.IsNullOrEmpty(folderId))
			{
				// The folder condition opens the WHERE clause only when no type filter was
				// written. For example, type "5" and folder "9" give "WHERE oi.c_objtypeid =
				// :objtypeid" followed by "AND oi.c_folderid = :folderid".
				String sqlIfAlreadyUsedFilter = (string.IsNullOrEmpty(objTypeId)) ? "WHERE" : "AND";
				sbSql.Append (sqlIfAlreadyUsedFilter + @"	oi.c_folderid	= :folderid
");
			}
			if (maxResults > 0)
			{
				// The row limit must come after all WHERE conditions. With no ORDER BY, the rows
				// kept are whichever the database returns first.
				sbSql.Append (@"FETCH FIRST :max_count ROWS ONLY
");
			}

			String sql = sbSql.ToString ();
			logger.DebugFormat ("SQL: \n{0}", sql);

			// Create OracleCommand
			OracleCommand cmd = CreateCommand2 (dbConn);
			cmd.CommandText = sql;

			// Parameters are added under the same conditions and in the same order as their
			// placeholders appear in the text, so every placeholder has a value.
			if (! string.IsNullOrEmpty(objTypeId))
			{
				AddInputParameter2 (cmd, "objtypeid", IdParam, objTypeIdInt);
			}
			if (! string.IsNullOrEmpty(folderId))
			{
				AddInputParameter2 (cmd, "folderid", IdParam, folderIdInt);
			}
			if (maxResults > 0)
			{
				AddInputParameter2 (cmd, "max_count", CountParamType, maxResults);
			}

			// Execute SQL
			OpenConnection (dbConn);
			using (OracleDataReader sqlRes = cmd.ExecuteReader ())
			{
				while (sqlRes.Read())
				{
					ObjectRecord objRec = new ObjectRecord();
					// Reader indices match the SELECT list. The three id columns are read as Int32
					// and turned into culture-independent strings.
					objRec.ObjId         = sqlRes.GetInt32 (0).ToString (System.Globalization.CultureInfo.InvariantCulture);
					objRec.TypeId        = sqlRes.GetInt32 (1).ToString (System.Globalization.CultureInfo.InvariantCulture);
					objRec.FolderId      = sqlRes.GetInt32 (2).ToString (System.Globalization.CultureInfo.InvariantCulture);
					objRec.Name          = sqlRes.GetString (3);
					// A NULL description becomes an empty string rather than null.
					objRec.Description   = (sqlRes.IsDBNull (4)) ? "" : sqlRes.GetString (4);
					// Trailing spaces are trimmed from the creator and modifier names.
					objRec.CreatedBy     = sqlRes.GetString (5).TrimEnd ();
					objRec.CreatedOn     = DateConverter.ToUtcTime (sqlRes.GetDateTime (6));
					objRec.ChangedBy     = sqlRes.GetString (7).TrimEnd ();
					objRec.ChangedOn     = DateConverter.ToUtcTime (sqlRes.GetDateTime (8));
					// A NULL lock holder means no lock row matched. The lock fields then become ""
					// and DateConverter.InvalidDate.
					objRec.LockedBy      = (sqlRes.IsDBNull (9))  ? "" : sqlRes.GetString (9).TrimEnd ();
					objRec.LockedOn      = (sqlRes.IsDBNull (10)) ? DateConverter.InvalidDate : DateConverter.ToUtcTime (sqlRes.GetDateTime (10));

					sObjects.Add (objRec);
				}
			}
		}
		catch (IceNetRuntimeException)
		{
			// Forward exception
			throw;
		}
		catch (DatabaseImplException)
		{
			// Forward exception
			throw;
		}
		catch (Exception e)
		{
			// Handle unexpected exception
			DbConversions.HandleDatabaseException (e);
		}
		finally
		{
			// Close connection
			ReleaseConnection (dbConn);
		}

		// Reached only when no exception left the try block. The result is an empty array when no
		// rows match.
		aObjects = sObjects.ToArray ();
	}

	/// <summary>
	/// Passing an empty relation type means no relation-type filter is parsed; the other overload
	/// sends -1 to the procedure.
	/// </summary>
	public void ObjectGetRels (String id, RelDirection direction, out RelArcRecord[] aArcs)
	{
		ObjectGetRels (id, "", direction, out aArcs);
	}

	public void ObjectGetRels (String id, String relTypeId, RelDirection direction, out RelArcRecord[] aArcs)
	{
		// Preconditions
		LogCallerIfDebugEnabled ();
		// The id is required, while relTypeId may be empty.
		ArgumentValidator.CheckString ("id", id, true);
		ArgumentValidator.CheckString ("relTypeId", relTypeId, false);

		int idInt        = DbConversions.ParseIdOrThrow (id, ArgumentValidator.ReportInvalidObjectId);
		// An empty relTypeId is sent as -1; a non-empty one must parse as an id.
		int relTypeIdInt = (string.IsNullOrEmpty (relTypeId)) ? -1 : DbConversions.ParseIdOrThrow (relTypeId, ArgumentValidator.ReportInvalidRelTypeId);

		List<RelArcRecord> sArcs = new List<RelArcRecord> ();

		OracleConnection dbConn    = GetConnection ();
		try
		{
			// The procedure returns its rows through the io_cursor output parameter, and
			// ExecuteReader reads from that cursor.
			OracleCommand cmd = CreateProcedureCommand (dbConn, "spdm_procs.up_spdm_obj_getrels");
			AddInputParameter2  (cmd, "p_id",        IdParam,        idInt);
			AddInputParameter2  (cmd, "p_reltypeid", IdParam,        relTypeIdInt);
			// The direction enum is turned into the procedure's value by
			// DbConversions.FormatRelDirection.
			AddInputParameter2  (cmd, "p_direction", DirectionParam, DbConversions.FormatRelDirection (direction));
			AddOutputParameter2 (cmd, "io_cursor",   CursorParam);

			OpenConnection (dbConn);
			using (OracleDataReader sqlRes = cmd.ExecuteReader ())
			{
				while (sqlRes.Read())
				{
					var arcRec               = new RelArcRecord();
					// Columns 0 to 2 describe the relation and columns 3 to 17 describe the object
					// at the other end.
					arcRec.RelTypeId         = sqlRes.GetInt32  ( 0).ToString (System.Globalization.CultureInfo.InvariantCulture);
					arcRec.RelId             = sqlRes.GetInt32  ( 1).ToString (System.Globalization.CultureInfo.InvariantCulture);
					arcRec.RelDescription    = (sqlRes.IsDBNull ( 2)) ? "" : sqlRes.GetString (2);
					// Direction is copied from the argument, not read from the row.
					arcRec.Direction         = direction;
					arcRec.ObjId             = sqlRes.GetInt32  ( 3).ToString (System.Globalization.CultureInfo.InvariantCulture);
					// Unlike ObjectGetList, party names here are not trimmed.
					arcRec.CreatedBy         = sqlRes.GetString ( 4);
					arcRec.CreatedOn         = DateConverter.ToUtcTime (sqlRes.GetDateTime ( 5));
					arcRec.ChangedBy         = sqlRes.GetString ( 6);
					arcRec.ChangedOn         = DateConverter.ToUtcTime (sqlRes.GetDateTime ( 7));
					arcRec.ObjTypeId         = sqlRes.GetInt32  ( 8).ToString (System.Globalization.CultureInfo.InvariantCulture);
					arcRec.ObjName           = sqlRes.GetString ( 9);
					arcRec.ObjDescription    = (sqlRes.IsDBNull (10)) ? "" : sqlRes.GetString (10);
					arcRec.ObjFolderId       = sqlRes.GetInt32  (11).ToString (System.Globalization.CultureInfo.InvariantCulture);
					arcRec.ObjCreatedBy      = sqlRes.GetString (12);
					arcRec.ObjCreatedOn      = DateConverter.ToUtcTime (sqlRes.GetDateTime (13));
					arcRec.ObjChangedBy      = sqlRes.GetString (14);
					arcRec.ObjChangedOn      = DateConverter.ToUtcTime (sqlRes.GetDateTime (15));
					arcRec.ObjLockedBy       = (sqlRes.IsDBNull (16)) ? "" : sqlRes.GetString (16);
					// A NULL lock timestamp maps to DateConverter.InvalidDate, and a NULL lock
					// holder maps to "".
					arcRec.ObjLockedOn       = (sqlRes.IsDBNull (17)) ? DateConverter.InvalidDate : DateConverter.ToUtcTime (sqlRes.GetDateTime (17));
					sArcs.Add (arcRec);
				}
			}
		}
		catch (IceNetRuntimeException)
		{
			// Forward exception
			throw;
		}
		catch (DatabaseImplException)
		{
			// Forward exception
			throw;
		}
		catch (Exception e)
		{
			// Handle unexpected exception
			DbConversions.HandleDatabaseException (e);
		}
		finally
		{
			// Close connection
			ReleaseConnection (dbConn);
		}

		aArcs = sArcs.ToArray ();
	}

	/// <summary>
	/// Returns one attribute value of one object, typed by attrValueType. isAttrValueAssigned tells
	/// a stored value apart from the type's default returned when the value is NULL.
	/// </summary>
	public void ObjectGetAttrValue (String id, String attrDefId, AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned)
	{
		// Preconditions
		LogCallerIfDebugEnabled ();
		ArgumentValidator.CheckString ("id", id, true);
		ArgumentValidator.CheckString ("attrDefId", attrDefId, true);

		// Defaults returned when the type is not recognized or the call fails before assignment.
		attrValue = null;
		isAttrValueAssigned = false;

		int idInt        = DbConversions.ParseIdOrThrow (id,        ArgumentValidator.ReportInvalidObjectId);
		int attrDefIdInt = DbConversions.ParseIdOrThrow (attrDefId, ArgumentValidator.ReportInvalidAttrDefId);

		OracleConnection dbConn    = GetConnection ();
		try
		{
			OracleCommand cmd = CreateProcedureCommand (dbConn, "spdm_procs.up_spdm_obj_getattrval");
			AddInputParameter2  (cmd, "p_id",           IdParam,        idInt);
			AddInputParameter2  (cmd, "p_attrdefid",    IdParam,        attrDefIdInt);
			AddInputParameter2  (cmd, "p_valuetype",    ValueTypeParam, DbConversions.FormatAttrValueType (attrValueType));
			// The procedure has one output parameter per storage kind. Only the one matching
			// attrValueType is read afterwards; the others are ignored.
			OracleParameter p_string  = AddOutputParameter2 (cmd, "p_value_string",  BinarySpec256G);
			OracleParameter p_integer = AddOutputParameter2 (cmd, "p_value_integer", Int64ParamType);
			OracleParameter p_real    = AddOutputParameter2 (cmd, "p_value_real",    DoubleBindType);
			OracleParameter p_date    = AddOutputParameter2 (cmd, "p_value_date",    DateValueParam);

			OpenConnection (dbConn);
			cmd.ExecuteNonQuery ();

			// String values come from the string output parameter, and NULL yields "" with
			// isAttrValueAssigned false.
			if ((attrValueType == AttrValueType.String) || (attrValueType == AttrValueType.String))
			{
				attrValue           = (Convert.IsDBNull (p_string.Value) ? "" : (string)p_string.Value);
				isAttrValueAssigned = ! Convert.IsDBNull (p_string.Value);
			}
			else if (attrValueType == AttrValueType.Bool)
			{
				// Bool shares the integer output, which arrives as a decimal. Any non-zero value
				// is true, so a stored 2 yields true and a stored 0 yields false.
				attrValue           = (Convert.IsDBNull (p_integer.Value) ? false : (Convert.ToInt64 ((decimal)p_integer.Value) != 0));
				isAttrValueAssigned = ! Convert.IsDBNull (p_integer.Value);
			}
			else if (attrValueType == AttrValueType.Integer)
			{
				// The Int64 conversion keeps the full range. NULL yields a boxed long 0, because
				// the conditional expression's type is long.
				attrValue           = (Convert.IsDBNull (p_integer.Value) ? 0 : Convert.ToInt64 ((decimal)p_integer.Value));
				isAttrValueAssigned = ! Convert.IsDBNull (p_integer.Value);
			}
			else if (attrValueType == AttrValueType.Real)
			{
				// NULL yields 0.0; otherwise the output value is cast directly to double.
				attrValue           = (Convert.IsDBNull (p_real.Value) ? (double)0.0 : (double)p_real.Value);
				isAttrValueAssigned = ! Convert.IsDBNull (p_real.Value);
			}
			else if (attrValueType == AttrValueType.DateTime)
			{
				// Dates are converted with DateConverter.ToUtcTime, and NULL yields
				// DateConverter.InvalidDate.
				attrValue           = (Convert.IsDBNull (p_date.Value) ? DateConverter.InvalidDate : DateConverter.ToUtcTime ((DateTime)p_date.Value));
				isAttrValueAssigned = ! Convert.IsDBNull (p_date.Value);
			}
			else
			{
				// Any other AttrValueType is rejected after the procedure has already run.
				ErrorLogger.ThrowRuntimeException (null, "CDatabaseImpl.ObjectGetAttrValue: unknown attribute value type");
			}
		}
		catch (IceNetRuntimeException)
		{
			// Forward exception
			throw;
		}
		catch (DatabaseImplException)
		{
			// Forward exception
			throw;
		}
		catch (Exception e)
		{
			// Handle unexpected exception
			DbConversions.HandleDatabaseException (e);
		}
		finally
		{
			// Close connection
			ReleaseConnection (dbConn);
		}
	}

	/// <summary>
	/// Collects every attribute value of one object from four cursors, one per storage kind, and
	/// appends them in cursor order: strings, integers, reals, dates.
	/// </summary>
	public void ObjectGetAttrValues (String id, out AttrValueRecord[] aAttrValues)
	{
		// Preconditions
		LogCallerIfDebugEnabled ();
		ArgumentValidator.CheckString ("id", id, true);

		int idInt = DbConversions.ParseIdOrThrow (id, ArgumentValidator.ReportInvalidObjectId);

		List<AttrValueRecord> sAttrValues = new List<AttrValueRecord> ();

		OracleConnection dbConn    = GetConnection ();
		try
		{
			// The order of the four cursor parameters fixes the order of the result sets read
			// below.
			OracleCommand cmd = CreateProcedureCommand (dbConn, "spdm_procs.up_spdm_obj_getattrvals");
			AddInputParameter2  (cmd, "p_id", IdParam, idInt);
			AddOutputParameter2 (cmd, "io_cursor",      CursorParam);
			AddOutputParameter2 (cmd, "io_cursor_int",  CursorParam);
			AddOutputParameter2 (cmd, "io_cursor_real", CursorParam);
			AddOutputParameter2 (cmd, "io_cursor_date", CursorParam);

			OpenConnection (dbConn);

			using (OracleDataReader sqlRes = cmd.ExecuteReader ())
			{
				while (sqlRes.Read())
				{
					// String & text values
					var attrValue           = new AttrValueRecord();
					// ObjId is the caller's id string as passed, not a value from the row.
					attrValue.ObjId         = id;
					attrValue.AttrDefId     = sqlRes.GetInt32(0).ToString (System.Globalization.CultureInfo.InvariantCulture);
					attrValue.ValueType     = AttrValueType.String;
					// Only the string cursor maps NULL values (to ""). The integer, real and date
					// readers below call GetInt64, GetDouble and GetDateTime without a NULL check.
					attrValue.AttrValue     = (sqlRes.IsDBNull (1)) ? "" : (sqlRes.GetString (1));
					sAttrValues.Add (attrValue);
				}
				// NextResult moves to the next cursor. The four loops must stay in the same order
				// as the output parameters.
				sqlRes.NextResult ();
				while (sqlRes.Read ())
				{
					// Integer values
					var attrValue           = new AttrValueRecord();
					attrValue.ObjId         = id;
					attrValue.AttrDefId     = sqlRes.GetInt32(0).ToString (System.Globalization.CultureInfo.InvariantCulture);
					attrValue.ValueType     = AttrValueType.Integer;
					attrValue.AttrValue     = sqlRes.GetInt64(1);
					sAttrValues.Add (attrValue);
				}
				sqlRes.NextResult ();
				while (sqlRes.Read ())
				{
					// Real values
					var attrValue           = new AttrValueRecord();
					attrValue.ObjId         = id;
					attrValue.AttrDefId     = sqlRes.GetInt32(0).ToString (System.Globalization.CultureInfo.InvariantCulture);
					attrValue.ValueType     = AttrValueType.Real;
					attrValue.AttrValue     = sqlRes.GetDouble(1);
					sAttrValues.Add (attrValue);
				}
				sqlRes.NextResult ();
				while (sqlRes.Read ())
				{
					// Date values
					var attrValue           = new AttrValueRecord();
					attrValue.ObjId         = id;
					attrValue.AttrDefId     = sqlRes.GetInt32(0).ToString (System.Globalization.CultureInfo.InvariantCulture);
					attrValue.ValueType     = AttrValueType.DateTime;
					attrValue.AttrValue     = DateConverter.ToUtcTime (sqlRes.GetDateTime(1));
					sAttrValues.Add (attrValue);
				}
			}
		}
		catch (IceNetRuntimeException)
		{
			// Forward exception
			throw;
		}
		catch (DatabaseImplException)
		{
			// Forward exception
			throw;
		}
		catch (Exception e)
		{
			// Handle unexpected exception
			DbConversions.HandleDatabaseException (e);
		}
		finally
		{
			// Close connection
			ReleaseConnection (dbConn);
		}

		// Return result
		aAttrValues = sAttrValues.ToArray ();
	}

	/// <summary>
	/// Writes the given attribute values of one object, using one procedure per storage kind. An
	/// empty array does nothing and opens no connection.
	/// </summary>
	public void ObjectSetAttrValues (String id, AttrValueRecord[] aAttrValues)
	{
		// The failure context holds the object id and, during the writes, the attribute definition
		// id being written. This lets an Oracle error be reported with the item that caused it.
		CodedPairFailureContext failure = new CodedPairFailureContext ();
		failure.Code = id;

		// Preconditions
		LogCallerIfDebugEnabled ();
		ArgumentValidator.CheckString ("id", id, true);
		ArgumentValidator.CheckNotNull ("aAttrValues", aAttrValues);
		// Writing requires a transaction to be active before anything else is done.
		EnsureTransactionActive ();

		// Precondition checks
		int idInt = DbConversions.ParseIdOrThrow (id, ArgumentValidator.ReportInvalidObjectId);

		if (aAttrValues.Length == 0)
		{
			return;
		}

		OracleConnection dbConn        = GetConnection ();
		// The detail stays empty until the first write, so an error raised before any write
		// reports no attribute.
		failure.Detail                 = "";
		try
		{
			// Open connection
			OpenConnection (dbConn);

			// ---------------
			// STRING & TEXT
			// ---------------
			{
				// Each pass creates one command and reuses its three parameters for every matching
				// record. The -1, "" and 0 values only set up the bindings and are overwritten
				// before each execution.
				OracleCommand cmd = CreateProcedureCommand (dbConn, "spdm_procs.up_spdm_obj_setattrval");
				OracleParameter p_id        = AddInputParameter2 (cmd, "p_id",        IdParam,        -1);
				OracleParameter p_attrdefid = AddInputParameter2 (cmd, "p_attrdefid", IdParam,        -1);
				OracleParameter p_value     = AddInputParameter2 (cmd, "p_value",     BinarySpec256G, "");

				// Records are written grouped by kind (strings, then integers and bools, then
				// reals, then dates), not in array order. A record whose ValueType matches none of
				// the passes is not written.
				foreach (AttrValueRecord attrValuePair in aAttrValues)
				{
					if ((attrValuePair.ValueType == AttrValueType.String) ||
						(attrValuePair.ValueType == AttrValueType.String) )
					{
						int          attrDefIdInt = DbConversions.ParseIdOrThrow (attrValuePair.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);
						p_id.Value        = idInt;
						p_attrdefid.Value = attrDefIdInt;
						p_value.Value     = attrValuePair.AttrValue;
						// Set before executing, so a failing call leaves this attribute's id in
						// the failure context.
						failure.Detail    = attrValuePair.AttrDefId;
						cmd.ExecuteNonQuery ();
					}
				}
			}

			// ---------------
			// INTEGER
			// ---------------
			{
				OracleCommand cmd = CreateProcedureCommand (dbConn, "spdm_procs.up_spdm_obj_setattrval_int");
				OracleParameter p_id        = AddInputParameter2 (cmd, "p_id",        IdParam,        -1);
				OracleParameter p_attrdefid = AddInputParameter2 (cmd, "p_attrdefid", IdParam,        -1);
				OracleParameter p_value     = AddInputParameter2 (cmd, "p_value",     Int64ParamType, 0);

				foreach (AttrValueRecord attrValuePair in aAttrValues)
				{
					if ((attrValuePair.ValueType == AttrValueType.Integer) ||
						(attrValuePair.ValueType == AttrValueType.Bool) )
					{
						int          attrDefIdInt = DbConversions.ParseIdOrThrow (attrValuePair.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);
						p_id.Value        = idInt;
						p_attrdefid.Value = attrDefIdInt;
						// A bool is stored as 1 or 0 through the integer procedure. Any other
						// value here is passed as is, so AttrValue must already be an integer
						// type.
						p_value.Value     = (attrValuePair.ValueType == AttrValueType.Bool) ? (((bool)attrValuePair.AttrValue)?1L:0L) : (attrValuePair.AttrValue);
						failure.Detail    = attrValuePair.AttrDefId;
						cmd.ExecuteNonQuery ();
					}
				}
			}

			// ---------------
			// REAL
			// ---------------
			{
				OracleCommand cmd = CreateProcedureCommand (dbConn, "spdm_procs.up_spdm_obj_setattrval_real");
				OracleParameter p_id        = AddInputParameter2 (cmd, "p_id",        IdParam,        -1);
				OracleParameter p_attrdefid = AddInputParameter2 (cmd, "p_attrdefid", IdParam,        -1);
				OracleParameter p_value     = AddInputParameter2 (cmd, "p_value",     DoubleBindType, 0.0);

				foreach (AttrValueRecord attrValuePair in aAttrValues)
				{
					if (attrValuePair.ValueType == AttrValueType.Real)
					{
						int          attrDefIdInt = DbConversions.ParseIdOrThrow (attrValuePair.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);
						p_id.Value        = idInt;
						p_attrdefid.Value = attrDefIdInt;
						// The value object is bound as is, so AttrValue must hold a double for the
						// REAL binding.
						p_value.Value     = attrValuePair.AttrValue;
						failure.Detail    = attrValuePair.AttrDefId;
						cmd.ExecuteNonQuery ();
					}
				}
			}

			// ---------------
			// DATE
			// ---------------
			{
				OracleCommand cmd = CreateProcedureCommand (dbConn, "spdm_procs.up_spdm_obj_setattrval_date");
				OracleParameter p_id        = AddInputParameter2 (cmd, "p_id",        IdParam,        -1);
				OracleParameter p_attrdefid = AddInputParameter2 (cmd, "p_attrdefid", IdParam,        -1);
				// InvalidDate is only the initial binding value. Each matching record's AttrValue
				// replaces it before execution.
				OracleParameter p_value     = AddInputParameter2 (cmd, "p_value",     DateValueParam, DateConverter.InvalidDate);

				foreach (AttrValueRecord attrValuePair in aAttrValues)
				{
					if (attrValuePair.ValueType == AttrValueType.DateTime)
					{
						int          attrDefIdInt = DbConversions.ParseIdOrThrow (attrValuePair.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);
						p_id.Value        = idInt;
						p_attrdefid.Value = attrDefIdInt;
						p_value.Value     = attrValuePair.AttrValue;
						failure.Detail    = attrValuePair.AttrDefId;
						cmd.ExecuteNonQuery ();
					}
				}
			}
		}
		catch (IceNetRuntimeException)
		{
			// Forward exception
			throw;
		}
		catch (DatabaseImplException)
		{
			// Forward exception
			throw;
		}
		catch (Exception e)
		{
			// Unexpected errors are checked against two Oracle error codes first. ErrorCode20029
			// is reported against the object id and AttrDefErrorCode against the current attribute
			// definition id. Whatever remains is passed to the generic database handler.
			failure.Error = e;

			// Handle unexpected exception
			DbConversions.HandleOracleError (failure.Error, ErrorCode20029,   failure.ReportCode);
			DbConversions.HandleOracleError (failure.Error, AttrDefErrorCode, failure.ReportDetail);
			DbConversions.HandleDatabaseException (failure.Error);
		}
		finally
		{
			// Close connection
			ReleaseConnection (dbConn);
		}
	}
}
