/*
 * Implements the policy, metadata-list and named-timestamp parts of the Oracle database layer,
 * each as a self-contained round trip on one pooled connection. Every method follows the same
 * sequence: log the caller, check arguments, parse text ids to integers, take a connection from
 * GetConnection, build a stored-procedure or SQL text command, open the connection, execute, map
 * the output parameters or reader rows, and hand the connection back to ReleaseConnection in a
 * finally block. IceNetRuntimeException and DatabaseImplException pass through unchanged. Any
 * other exception goes to DbConversions, sometimes after being matched against specific Oracle
 * error codes. Methods that change data call EnsureTransactionActive before touching the
 * connection, and list results are returned through out parameters as arrays built after the
 * connection is released.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Oracle.ManagedDataAccess.Client;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

#endregion

public partial class OracleDatabase : IDatabase, ICommandFactory
{
	#region IDatabase implementation: Policies

	/// <summary>
	/// Assigns one package to a policy through a stored procedure. Both ids arrive as text and are
	/// sent as integers. Only AuthorizedItemType.Package is parsed. Any other type is reported
	/// through ShowInternalFatal, and if that call returns, -1 is sent as the item id.
	/// </summary>
	public void PolicyAddItem(string policyId, AuthorizedItemType itemType, string itemId)
	{
		// The args object carries the inputs, with the policy id in Table and the item id in
		// Owner, so the error callbacks in the catch block can name the offending argument.
		PolicyItemArgs args = new PolicyItemArgs();
		args.Table = policyId;
		args.Owner = itemId;

		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckNotNull("policyId", args.Table, true);
		ArgumentValidator.CheckNotNull("itemId", args.Owner, true);

		// A transaction must be active before this write. The check runs before any id parsing or
		// connection work.
		EnsureTransactionActive();

		// Turns the policy id text into the integer the procedure expects. PolicyIdError is the
		// error used when the text is not a valid id.
		int intPolicyId = DbConversions.ParseIdOrThrow(args.Table, ArgumentValidator.PolicyIdError);

		// Stays -1 unless the item type is Package and the item id parses.
		int intItemId = -1;
		if (itemType == AuthorizedItemType.Package)
		{
			intItemId = DbConversions.ParseIdOrThrow(args.Owner, ArgumentValidator.PackageIdError);
		}
		else
		{
			ErrorLogger.ShowInternalFatal(null, string.Format("Unsupported item type [{0}]", itemType));
		}

		OracleConnection dbConnection = GetConnection();
		try
		{
			// The parameter names below must match the procedure's formal parameter names exactly.
			// The item type is sent in the text form produced by FormatAuthorizedItemType.
			OracleCommand dbCommand = CreateProcedureCommand(dbConnection, "spdm_procs.up_spdm_policy_additem");
			AddInputParameter2(dbCommand, "p_policyid", IdParam, intPolicyId);
			AddInputParameter2(dbCommand, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType(itemType));
			AddInputParameter2(dbCommand, "p_itemid2", IdParam, intItemId);

			// The connection is opened only after the command and its parameters are fully built,
			// just before execution.
			OpenConnection(dbConnection);

			dbCommand.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			// Exceptions already of the application's own types are rethrown as they are, so they
			// bypass the Oracle error-code matching and generic handling in the last catch.
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			// Each known Oracle error code is tested in turn and tied to a callback for the
			// argument it concerns. Code 20079 goes with the policy id, 20029 and 20025 go with
			// the item id, and 20080 goes with both.
			args.Error = ex;
			DbConversions.HandleOracleError(args.Error, ErrorCode20079, args.ThrowTable);
			DbConversions.HandleOracleError(args.Error, ErrorCode20029, args.ThrowOwner);
			DbConversions.HandleOracleError(args.Error, ErrorCode20025, args.ThrowOwnerNonEmpty);
			if (itemType == AuthorizedItemType.Package)
			{
				// This code is matched only for package items, the one type this method parses.
				DbConversions.HandleOracleError(args.Error, ErrorCode20080, args.ThrowTableOwner);
			}
			// Any error not matched by the code checks above falls through to the generic database
			// exception handler.
			DbConversions.HandleDatabaseException(args.Error);
		}
		finally
		{
			// Runs on success and on every exception path, so the connection is always handed
			// back.
			ReleaseConnection(dbConnection);
		}
	}

	/// <summary>
	/// Mirror of PolicyAddItem that calls the remove procedure. It keeps the policy id in Name
	/// rather than Table and checks error code 20081 instead of 20080. It has no check for code
	/// 20025.
	/// </summary>
	public void PolicyRemoveItem(string policyId, AuthorizedItemType itemType, string itemId)
	{
		PolicyRemoveItemArgs args = new PolicyRemoveItemArgs();
		args.Name = policyId;
		args.Owner = itemId;

		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckNotNull("policyId", args.Name, true);
		ArgumentValidator.CheckNotNull("itemId", args.Owner, true);

		EnsureTransactionActive();

		// Parsing happens after the transaction check, so a bad id is only detected once a
		// transaction is known to be active.
		int intPolicyId = DbConversions.ParseIdOrThrow(args.Name, ArgumentValidator.PolicyIdError);

		int intItemId = -1;
		if (itemType == AuthorizedItemType.Package)
		{
			intItemId = DbConversions.ParseIdOrThrow(args.Owner, ArgumentValidator.PackageIdError);
		}
		else
		{
			ErrorLogger.ShowInternalFatal(null, string.Format("Unsupported item type [{0}]", itemType));
		}

		OracleConnection dbConnection = GetConnection();
		try
		{
			OracleCommand dbCommand = CreateProcedureCommand(dbConnection, "spdm_procs.up_spdm_policy_removeitem");
			AddInputParameter2(dbCommand, "p_policyid", IdParam, intPolicyId);
			AddInputParameter2(dbCommand, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType(itemType));
			AddInputParameter2(dbCommand, "p_itemid2", IdParam, intItemId);

			OpenConnection(dbConnection);

			dbCommand.ExecuteNonQuery();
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
			args.Error = ex;
			// Code 20079 is reported against the policy id (Name) and 20029 against the item id
			// (Owner), the same pairing as in PolicyAddItem.
			DbConversions.HandleOracleError(args.Error, ErrorCode20079, args.ThrowName);
			DbConversions.HandleOracleError(args.Error, ErrorCode20029, args.ThrowOwner);
			if (itemType == AuthorizedItemType.Package)
			{
				DbConversions.HandleOracleError(args.Error, ErrorCode20081, args.ThrowNameOwner);
			}
			DbConversions.HandleDatabaseException(args.Error);
		}
		finally
		{
			ReleaseConnection(dbConnection);
		}
	}

	/// <summary>
	/// Reads the objects attached to a policy from a cursor returned by the procedure, with
	/// maxCount passed through as p_max_count. Unlike the add and remove methods, it neither
	/// requires a transaction nor trims the user-name columns.
	/// </summary>
	public void PolicyGetObjects(string id, int maxCount, out ObjectRecord[] aObjects)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckNotNull("id", id, true);

		int policyId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.PolicyIdError);

		List<ObjectRecord> l_objs = new List<ObjectRecord>();

		OracleConnection dbConnection = GetConnection();
		try
		{
			OracleCommand dbCommand = CreateProcedureCommand(dbConnection, "spdm_procs.up_spdm_policy_getobjs");
			AddInputParameter2(dbCommand, "p_id", IdParam, policyId);
			AddInputParameter2(dbCommand, "p_max_count", CountParamType, maxCount);
			// The procedure returns its rows through this ref cursor output, and ExecuteReader
			// exposes that cursor as the reader below.
			AddOutputParameter2(dbCommand, "io_cursor", CursorParam);

			OpenConnection(dbConnection);

			using (OracleDataReader dbReader = dbCommand.ExecuteReader())
			{
				while (dbReader.Read())
				{
					// Columns are read by position, so the procedure's select list must keep this
					// order: ids, name, description, creator and time, changer and time, locker
					// and time.
					ObjectRecord objectRecord = new ObjectRecord();

					// Integer ids become invariant-culture strings, so 1234 always becomes "1234"
					// and never "1,234" or "1.234", whatever the current culture.
					objectRecord.ObjId = dbReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					objectRecord.TypeId = dbReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
					objectRecord.FolderId = dbReader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
					objectRecord.Name = dbReader.GetString(3);
					// Description, LockedBy and LockedOn may be NULL. They map to an empty string
					// or to DateConverter.UnknownDateTime instead of throwing on GetString or
					// GetDateTime.
					objectRecord.Description = dbReader.IsDBNull(4) ? "" : dbReader.GetString(4);
					objectRecord.CreatedBy = dbReader.GetString(5);
					objectRecord.CreatedOn = DateConverter.ToUniversal(dbReader.GetDateTime(6));
					objectRecord.ChangedBy = dbReader.GetString(7);
					objectRecord.ChangedOn = DateConverter.ToUniversal(dbReader.GetDateTime(8));
					objectRecord.LockedBy = dbReader.IsDBNull(9) ? "" : dbReader.GetString(9);
					objectRecord.LockedOn = dbReader.IsDBNull(10) ? DateConverter.UnknownDateTime : DateConverter.ToUniversal(dbReader.GetDateTime(10));

					l_objs.Add(objectRecord);
				}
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
			DbConversions.HandleDatabaseException(ex);
		}
		finally
		{
			ReleaseConnection(dbConnection);
		}

		// Assigned after the connection is released. When the cursor yields no rows, the result is
		// an empty array, not null.
		aObjects = l_objs.ToArray();
	}

	/// <summary>
	/// Same row mapping as PolicyGetObjects, filtered by object type, with inclSubtypes passed as a
	/// flag. The three user-name columns have trailing white space removed.
	/// </summary>
	public void PolicyGetObjsByType(string policyId, string objTypeId, bool inclSubtypes, int maxCount, out ObjectRecord[] aObjects)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckNotNull("policyId", policyId, true);
		ArgumentValidator.CheckNotNull("objTypeId", objTypeId, true);

		// Runs ExecutePreCommitAction with ToggleState.Off before the ids are parsed and before
		// any connection is taken.
		ExecutePreCommitAction(ToggleState.Off);

		int intPolicyId = DbConversions.ParseIdOrThrow(policyId, ArgumentValidator.PolicyIdError);
		int intObjTypeId = DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.ObjTypeIdError);

		List<ObjectRecord> l_objs = new List<ObjectRecord>();

		OracleConnection dbConnection = GetConnection();
		try
		{
			OracleCommand dbCommand = CreateProcedureCommand(dbConnection, "spdm_procs.up_spdm_policy_getobjs_bytype");
			AddInputParameter2(dbCommand, "p_policyid", IdParam, intPolicyId);
			AddInputParameter2(dbCommand, "p_otid", IdParam, intObjTypeId);
			AddInputParameter2(dbCommand, "p_incl_subtypes", FlagParamType, inclSubtypes);
			AddInputParameter2(dbCommand, "p_max_count", CountParamType, maxCount);
			AddOutputParameter2(dbCommand, "io_cursor", CursorParam);

			OpenConnection(dbConnection);

			using (OracleDataReader dbReader = dbCommand.ExecuteReader())
			{
				while (dbReader.Read())
				{
					ObjectRecord objectRecord = new ObjectRecord();

					objectRecord.ObjId = dbReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					objectRecord.TypeId = dbReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
					objectRecord.FolderId = dbReader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
					objectRecord.Name = dbReader.GetString(3);
					objectRecord.Description = dbReader.IsDBNull(4) ? "" : dbReader.GetString(4);
					// TrimEnd(null) removes all trailing white-space characters, so "ADMIN   " is
					// stored as "ADMIN".
					objectRecord.CreatedBy = dbReader.GetString(5).TrimEnd(null);
					objectRecord.CreatedOn = DateConverter.ToUniversal(dbReader.GetDateTime(6));
					objectRecord.ChangedBy = dbReader.GetString(7).TrimEnd(null);
					objectRecord.ChangedOn = DateConverter.ToUniversal(dbReader.GetDateTime(8));
					objectRecord.LockedBy = dbReader.IsDBNull(9) ? "" : dbReader.GetString(9).TrimEnd(null);
					objectRecord.LockedOn = dbReader.IsDBNull(10) ? DateConverter.UnknownDateTime : DateConverter.ToUniversal(dbReader.GetDateTime(10));

					l_objs.Add(objectRecord);
				}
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
			DbConversions.HandleDatabaseException(ex);
		}
		finally
		{
			ReleaseConnection(dbConnection);
		}

		aObjects = l_objs.ToArray();
	}

	/// <summary>
	/// Returns the number of objects attached to a policy through an output parameter of the count
	/// procedure.
	/// </summary>
	public void PolicyGetObjsCount(string policyId, out int count)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckNotNull("policyId", policyId, true);

		int intPolicyId = DbConversions.ParseIdOrThrow(policyId, ArgumentValidator.PolicyIdError);

		// Starts at -1, so the out parameter holds -1 if the generic handler returns without
		// throwing.
		count = -1;
		OracleConnection dbConnection = GetConnection();
		try
		{
			OracleCommand dbCommand = CreateProcedureCommand(dbConnection, "spdm_procs.up_spdm_policy_getobjscount");
			AddInputParameter2(dbCommand, "p_policyid", IdParam, intPolicyId);

			OracleParameter dbParamC = AddOutputParameter2(dbCommand, "p_count", CountParamType);

			OpenConnection(dbConnection);

			dbCommand.ExecuteNonQuery();

			// The output parameter is read only after ExecuteNonQuery, because that call is what
			// fills it.
			count = (int)dbParamC.Value;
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
			DbConversions.HandleDatabaseException(ex);
		}
		finally
		{
			ReleaseConnection(dbConnection);
		}
	}

	/// <summary>
	/// Asks the procedure whether a package is assigned to a policy. Item types are handled as in
	/// PolicyAddItem, but no transaction is required.
	/// </summary>
	public void PolicyAssignmentGet(string policyId, AuthorizedItemType itemType, string itemId, out bool isFound)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckNotNull("policyId", policyId, true);
		ArgumentValidator.CheckNotNull("itemId", itemId, true);

		isFound = false;
		int intPolicyId = DbConversions.ParseIdOrThrow(policyId, ArgumentValidator.PolicyIdError);

		int intItemId = -1;
		if (itemType == AuthorizedItemType.Package)
		{
			intItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.PackageIdError);
		}
		else
		{
			ErrorLogger.ShowInternalFatal(null, string.Format("Unsupported item type [{0}]", itemType));
		}

		OracleConnection dbConnection = GetConnection();
		try
		{
			OracleCommand dbCommand = CreateProcedureCommand(dbConnection, "spdm_procs.up_spdm_policy_getassignment");
			AddInputParameter2(dbCommand, "p_policyid", IdParam, intPolicyId);
			AddInputParameter2(dbCommand, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType(itemType));
			AddInputParameter2(dbCommand, "p_itemid2", IdParam, intItemId);

			OracleParameter dbParam = AddOutputParameter2(dbCommand, "p_assigned", CountParamType);

			OpenConnection(dbConnection);

			dbCommand.ExecuteNonQuery();

			// Only an output value of exactly 1 means found. So 0 gives false, and so would 2 or
			// any other value.
			isFound = (int)dbParam.Value == 1;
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
			DbConversions.HandleDatabaseException(ex);
		}
		finally
		{
			ReleaseConnection(dbConnection);
		}
	}
	
	#endregion

	/// <summary>
	/// Lists every row of the package dependency table as pairs of source and target ids in string
	/// form.
	/// </summary>
	public void PackageDependenciesGetlist(out PackageDependencyRecord[] aDependencies)
	{
		LogCallerIfDebugEnabled();

		List<PackageDependencyRecord> l_dependencies = new List<PackageDependencyRecord>();

		OracleConnection dbConnection = GetConnection();
		try
		{
			OracleCommand dbCommand = CreateCommand2(dbConnection);
			// Sorting by source id keeps all dependencies of one source next to each other in the
			// result.
			dbCommand.CommandText = "SELECT c_depsrcid, c_deptgtid FROM t_packdepend ORDER by c_depsrcid";

			OpenConnection(dbConnection);

			using (OracleDataReader dbReader = dbCommand.ExecuteReader())
			{
				while (dbReader.Read())
				{
					PackageDependencyRecord pdr = new PackageDependencyRecord();

					pdr.DependencySourceId = dbReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					pdr.DependencyTargetId = dbReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);

					l_dependencies.Add(pdr);
				}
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
			DbConversions.HandleDatabaseException(ex);
		}
		finally
		{
			ReleaseConnection(dbConnection);
		}

		aDependencies = l_dependencies.ToArray();
	}

	/// <summary>
	/// Lists supertype and subtype pairs, sorted by the column that orderBy names.
	/// </summary>
	public void InheritGetlist(ObjTypeRole orderBy, out InheritRecord[] aInherits)
	{
		LogCallerIfDebugEnabled();

		List<InheritRecord> l_inherits = new List<InheritRecord>();

		OracleConnection dbConnection = GetConnection();
		try
		{
			OracleCommand dbCommand = CreateCommand2(dbConnection);
			if (orderBy == ObjTypeRole.Super)
			{
				dbCommand.CommandText = "SELECT c_super, c_sub FROM t_inherit ORDER by c_super";
			}
			else if (orderBy == ObjTypeRole.Sub)
			{
				dbCommand.CommandText = "SELECT c_super, c_sub FROM t_inherit ORDER by c_sub";
			}
			else
			{
				// Any orderBy other than Super or Sub leaves CommandText unset and is reported
				// through ShowInternalFatal.
				ErrorLogger.ShowInternalFatal(null, "InheritGetlist - Wrong parameter: orderBy");
			}

			OpenConnection(dbConnection);

			using (OracleDataReader dbReader = dbCommand.ExecuteReader())
			{
				while (dbReader.Read())
				{
					// InheritRecord is declared without new, so it is a value type, and both
					// fields must be assigned before it can be added to the list.
					InheritRecord ir;

					ir.SupertypeId = dbReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					ir.SubtypeId = dbReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);

					l_inherits.Add(ir);
				}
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
			DbConversions.HandleDatabaseException(ex);
		}
		finally
		{
			ReleaseConnection(dbConnection);
		}

		aInherits = l_inherits.ToArray();
	}

	/// <summary>
	/// Lists each role row as an object type id, a relation type id and a parsed direction.
	/// </summary>
	public void RolesGetlist(out ArcTypeRecord[] aRoles)
	{
		LogCallerIfDebugEnabled();

		List<ArcTypeRecord> roles = new List<ArcTypeRecord>();

		OracleConnection dbConnection = GetConnection();
		try
		{
			OracleCommand dbCommand = CreateCommand2(dbConnection);
			dbCommand.CommandText = "SELECT c_objtypeid, c_reltypeid, c_direction FROM t_roletype";

			OpenConnection(dbConnection);

			using (OracleDataReader dbReader = dbCommand.ExecuteReader())
			{
				while (dbReader.Read())
				{
					ArcTypeRecord rr = new ArcTypeRecord();

					rr.ObjTypeId = dbReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					rr.RelTypeId = dbReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
					// Trailing white space is removed from the direction text before parsing, so
					// padded values such as "IN  " reach ParseDirection as "IN".
					rr.Direction = DbConversions.ParseDirection(dbReader.GetString(2).TrimEnd(null));

					roles.Add(rr);
				}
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
			DbConversions.HandleDatabaseException(ex);
		}
		finally
		{
			ReleaseConnection(dbConnection);
		}

		aRoles = roles.ToArray();
	}

	/// <summary>
	/// Lists enumeration values for all attribute types in one query.
	/// </summary>
	public void EnumValueGetlistOrdered(out EnumValueRecord[] aEnumValues)
	{
		LogCallerIfDebugEnabled();

		List<EnumValueRecord> l_enumValues = new List<EnumValueRecord>();

		OracleConnection dbConnection = GetConnection();
		try
		{
			OracleCommand dbCommand = CreateCommand2(dbConnection);
			// The sort groups values by attribute type and keeps each group in position order.
			// Callers can therefore rebuild each type's value list in order without sorting again.
			dbCommand.CommandText = "SELECT c_atid, c_value FROM t_attrtype_enum ORDER by c_atid, c_pos";

			OpenConnection(dbConnection);

			using (OracleDataReader dbReader = dbCommand.ExecuteReader())
			{
				while (dbReader.Read())
				{
					EnumValueRecord evr;

					evr.AttrTypeId = dbReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					evr.EnumValue = dbReader.GetString(1);

					l_enumValues.Add(evr);
				}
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
			DbConversions.HandleDatabaseException(ex);
		}
		finally
		{
			ReleaseConnection(dbConnection);
		}

		aEnumValues = l_enumValues.ToArray();
	}

	/// <summary>
	/// Gets the database's current time from a procedure output and converts it with
	/// DateConverter.ToUniversal.
	/// </summary>
	public void GetCurrentTimestamp(out DateTime timeStamp)
	{
		LogCallerIfDebugEnabled();

		// Holds UnknownDateTime if the generic handler returns without throwing.
		timeStamp = DateConverter.UnknownDateTime;

		OracleConnection dbConnection = GetConnection();
		try
		{
			OracleCommand dbCommand = CreateProcedureCommand(dbConnection, "spdm_procs.up_spdm_spdm_utcdatetime");
			OracleParameter dbParam = AddOutputParameter2(dbCommand, "p_timestamp", TimestampParam);

			OpenConnection(dbConnection);
			
			dbCommand.ExecuteNonQuery();

			timeStamp = DateConverter.ToUniversal((DateTime)dbParam.Value);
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
			DbConversions.HandleDatabaseException(ex);
		}
		finally
		{
			ReleaseConnection(dbConnection);
		}
	}

	/// <summary>
	/// Checks the value of a timestamp setting from the database table.
	/// </summary>
	/// <param name="name">Name of the setting to get.</param>
	/// <param name="isFound">Flag whether the setting was found or not.</param>
	/// <param name="timeStamp">If isFound is true, the actual value of the setting.</param>
	public void TimestampGet(string name, out bool isFound, out DateTime timeStamp)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckNotNull("name", name, true);

		isFound = false;
		timeStamp = DateConverter.UnknownDateTime;

		OracleConnection dbConnection = GetConnection();
		try
		{
			// The anonymous block turns no_data_found into a NULL output, so a missing name yields
			// isFound false instead of an exception. Every other error is re-raised to the caller.
			string sqlSelect =
				"DECLARE\n" +
				"  l_timestamp DATE;\n" +
				"BEGIN\n" +
				"  SELECT c_timestamp INTO l_timestamp FROM t_scmts WHERE c_id = :p_id;\n" +
				"  :p_timestamp := l_timestamp;\n" +
				"EXCEPTION\n" +
				"  WHEN no_data_found THEN\n" +
					"    :p_timestamp := NULL;\n" +
					"  WHEN OTHERS THEN\n" +
				"    RAISE;\n" +
				"END;";
			OracleCommand dbCommand = CreateCommand2(dbConnection);
			dbCommand.CommandText = sqlSelect;
			// The setting name is bound as text with the TextSpec64D parameter spec.
			AddInputParameter2(dbCommand, "p_id", TextSpec64D, name);
			OracleParameter dbParam = AddOutputParameter2(dbCommand, "p_timestamp", TimestampParam);

			OpenConnection(dbConnection);

			dbCommand.ExecuteNonQuery();

			// A NULL output (DBNull) means the name had no row. The value is converted to DateTime
			// only when a row was found.
			isFound = !Convert.IsDBNull(dbParam.Value);
			if (isFound) timeStamp = DateConverter.ToUniversal((DateTime)dbParam.Value);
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
			DbConversions.HandleDatabaseException(ex);
		}
		finally
		{
			ReleaseConnection(dbConnection);
		}
	}

	/// <summary>
	/// Sets the value of a timestamp setting in the database table.
	/// </summary>
	/// <param name="name">Name of the setting to set.</param>
	/// <param name="timeStamp">New value of the setting.</param>
	public void TimestampSet(string name, DateTime timeStamp)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckNotNull("name", name, true);

		EnsureTransactionActive();

		OracleConnection dbConnection = GetConnection();
		try
		{
			// Updates the row for the name, and when no row was updated (SQL%ROWCOUNT = 0),
			// inserts one instead. Setting a name that does not exist yet therefore creates it.
			string sqlUpdate =
				"BEGIN\n" +
				"    UPDATE t_scmts SET c_timestamp = :p_timestamp WHERE c_id = :p_id;\n" +
				"    IF SQL%ROWCOUNT = 0 THEN\n" +
				"        INSERT INTO t_scmts (c_id, c_timestamp) VALUES (:p_id, :p_timestamp);\n" +
				"    END IF;\n" +
				"END;";
			OracleCommand dbCommand = CreateCommand2(dbConnection);
			dbCommand.CommandText = sqlUpdate;
			AddInputParameter2(dbCommand, "p_id", TextSpec64D, name);
			// The timestamp is bound as given, with no call to DateConverter.
			AddInputParameter2(dbCommand, "p_timestamp", TimestampParam, timeStamp);

			OpenConnection(dbConnection);

			dbCommand.ExecuteNonQuery();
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
			DbConversions.HandleDatabaseException(ex);
		}
		finally
		{
			ReleaseConnection(dbConnection);
		}
	}

	/// <summary>
	/// Deletes a timestamp setting from the database table.
	/// </summary>
	/// <param name="name">Name of the setting to delete.</param>
	public void TimestampDelete(string name)
	{
		// Deleting a name that has no row affects zero rows and completes without error.
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckNotNull("name", name, true);

		// Like TimestampSet, this change requires an active transaction before the connection is
		// taken.
		EnsureTransactionActive();

		OracleConnection dbConnection = GetConnection();
		try
		{
			string sqlDelete =
				"DELETE FROM t_scmts WHERE c_id = :p_id";
			OracleCommand dbCommand = CreateCommand2(dbConnection);
			dbCommand.CommandText = sqlDelete;
			AddInputParameter2(dbCommand, "p_id", TextSpec64D, name);

			OpenConnection(dbConnection);

			dbCommand.ExecuteNonQuery();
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
			DbConversions.HandleDatabaseException(ex);
		}
		finally
		{
			ReleaseConnection(dbConnection);
		}
	}
}
