/*
 * Reads and writes relationship rows and their attribute values in per-type Oracle tables named
 * t_xr_ followed by the type id taken from the relationship id. Each public method splits the
 * composite id into a local id and a type id. It then builds a PL/SQL block or query with the
 * table and attribute column names spliced into the text and the local id bound as :localid. The
 * SQL runs on a connection from GetConnection that is released in finally. Write methods call
 * EnsureTransactionActive first and check with COUNT(*) that the row exists, raising
 * ErrorCode20032 so the catch block can pass it to HandleOracleError. Bool, Integer, Real,
 * DateTime and text values share one value-type switch that picks bind descriptors on reads and
 * writes, and two static helpers map a value type to a column type or an attribute table name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using System.Globalization;

using System.Runtime.InteropServices;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;


namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD
{
	public partial class OracleDatabase : IDatabase, ICommandFactory
	{
		/// <summary>
		/// Get details of relationship which is defined by specified Id.
		/// </summary>
		/// <param name="id">Relationship identifier.</param>
		/// <param name="isFound">Out: Is true., if details are set.</param>
		/// <param name="sRel">Out: Relationship details.</param>
		public void RelationshipGetDetails_Xpm(string id, out bool isFound, out RelRecord sRel)
		{
			LogCallerIfDebugEnabled();

			ArgumentValidator.CheckString("id", id, true);

			// Outputs are set before the id is split, so an id that cannot be split returns
			// isFound false with an empty RelRecord instead of throwing; the other methods use
			// SplitIdOrThrow instead.
			isFound = false;
			sRel = new RelRecord();

			int    localId = 0;
			string itemTypeId = null;
			// The id carries both the row's local id and the type id that names the table; a
			// failed split ends the call without touching the database.
			if (!DbConversions.TrySplitId
			(
				id,												// ItemId, in
				out localId,									// LocalId, out
				out itemTypeId									// ItemTypeId, out
			))
			{
				return;
			}

			OracleConnection conn = GetConnection();
			try
			{
				// The block turns no_data_found into NULL outputs, so a missing row shows up
				// through :objfromid rather than as an exception; any other error, such as more
				// than one matching row, is re-raised. Because both party joins are INNER, a row
				// whose creator or modifier has no t_partyinfo entry also reads as not found.
				string sql =
				  "DECLARE\n"
				+ "BEGIN\n"
				+ "    SELECT		ri.c_objfromid,\n"
				+ "    			ri.c_objtoid,\n"
				+ "    			ri.c_descr,\n"
				+ "    			pc.c_name,\n"
				+ "    			ri.c_crtd_on,\n"
				+ "    			pm.c_name,\n"
				+ "    			ri.c_mdfd_on\n"
				+ "    INTO		:objfromid,\n"
				+ "    			:objtoid,\n"
				+ "    			:descr,\n"
				+ "    			:crtd_by,\n"
				+ "    			:crtd_on,\n"
				+ "    			:mdfd_by,\n"
				+ "    			:mdfd_on\n"
				+ "    FROM		t_xr_" + itemTypeId + " ri\n"
				+ "    INNER JOIN t_partyinfo pc ON ri.c_crtd_by = pc.c_id\n"
				+ "    INNER JOIN t_partyinfo pm ON ri.c_mdfd_by = pm.c_id\n"
				+ "    WHERE      ri.c_localid = :localid;\n"
				+ "EXCEPTION\n"
				+ "    WHEN no_data_found THEN\n"
				+ "        :objfromid := NULL;\n"
				+ "        :objtoid   := NULL;\n"
				+ "        :descr     := NULL;\n"
				+ "        :crtd_by   := NULL;\n"
				+ "        :crtd_on   := NULL;\n"
				+ "        :mdfd_by   := NULL;\n"
				+ "        :mdfd_on   := NULL;\n"
				+ "    WHEN OTHERS THEN\n"
				+ "        RAISE;\n"
				+ "END;";

				LogSql(sql);

				OracleCommand cmd = CreateCommand2(conn);
				cmd.CommandText = sql;

				// :localid is the only input; the type id cannot be bound because it forms part of
				// the table name.
				AddInputParameter2(cmd, ":localid", OracleDatabase.IdParam, localId); //ID

				// Each output parameter is kept in a local so its Value can be read after
				// execution, and the casts below depend on these descriptors, for example IdParam
				// values are unboxed as int.
				OracleParameter prmObjFromId = AddOutputParameter2(cmd, ":objfromid", OracleDatabase.IdParam);
				OracleParameter prmObjToId = AddOutputParameter2(cmd, ":objtoid", OracleDatabase.IdParam);
				OracleParameter prmDescr = AddOutputParameter2(cmd, ":descr", OracleDatabase.DescriptionParam);
				OracleParameter prmCrtdBy = AddOutputParameter2(cmd, ":crtd_by", OracleDatabase.UserNameParam);
				OracleParameter prmCrtdOn = AddOutputParameter2(cmd, ":crtd_on", OracleDatabase.TimestampParam);
				OracleParameter prmMdfdBy = AddOutputParameter2(cmd, ":mdfd_by", OracleDatabase.UserNameParam);
				OracleParameter prmMdfdOn = AddOutputParameter2(cmd, ":mdfd_on", OracleDatabase.TimestampParam);

				// The connection is opened only after the command and parameters are ready, and
				// inside the try so ReleaseConnection in finally still runs if opening fails.
				OpenConnection(conn);
				cmd.ExecuteNonQuery();

				// objfromid serves as the found flag because the exception handler nulls every
				// output together.
				isFound = !Convert.IsDBNull(prmObjFromId.Value);
				if (isFound)
				{
					sRel.RelId		= id;
					sRel.RelTypeId	= itemTypeId;

					// Only the description is NULL-checked, becoming an empty string; the other
					// fields are cast directly from their parameter values.
					sRel.Description	= Convert.IsDBNull(prmDescr.Value) ? ""   : (string)prmDescr.Value;
					// Object ids are formatted with the invariant culture, so 1234 becomes "1234"
					// with no group separator on any locale.
					sRel.ObjIdFrom		= ((int)prmObjFromId.Value).ToString(CultureInfo.InvariantCulture);
					sRel.ObjIdTo		= ((int)prmObjToId.Value).ToString(CultureInfo.InvariantCulture);
					sRel.CreatedBy		= (string)prmCrtdBy.Value;
					sRel.CreatedOn		= DateConverter.FromDbDateTime((DateTime)prmCrtdOn.Value);
					sRel.ChangedBy		= (string)prmMdfdBy.Value;
					sRel.ChangedOn		= DateConverter.FromDbDateTime((DateTime)prmMdfdOn.Value);
				}
			}
			catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
			{
				// Exceptions already of these two framework types pass through unchanged.
				throw;
			}
			catch (DatabaseImplException)
			{
				throw;
			}
			catch (Exception caught)
			{
				// Any other exception, including an OracleException re-raised by the block, is
				// handed to HandleDatabaseException.
				DbConversions.HandleDatabaseException(caught);
			}
			finally
			{
				// Runs on every path after GetConnection, including failures to open or execute.
				ReleaseConnection(conn);
			}
		}


		/// <summary>
		/// Get single attribute value of relationship which is defined by specified relationship Id.
		/// </summary>
		/// <param name="id">Relationship identifier.</param>
		/// <param name="attrDefId">Local identifieer of attribute definition.</param>
		/// <param name="attrValueType">Value type of attribute definition.</param>
		/// <param name="attrValue">Out: attribute value.</param>
		/// <param name="isAttrValueAssigned">Out: Is true., if attribute value is set.</param>
		public void RelationshipGetAttrValue_Xpm(string id, string attrDefId, AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned)
		{
			LogCallerIfDebugEnabled();

			ArgumentValidator.CheckString("id", id, true);
			ArgumentValidator.CheckString("attrDefId", attrDefId, true);
			// attrDefId goes through CheckSqlIdentifier because it is spliced into the column name
			// c_a_<attrDefId> rather than bound.
			CheckSqlIdentifier(attrDefId);

			attrValue = null;
			isAttrValueAssigned = false;

			int    localId = 0;
			string itemTypeId = null;
			// Unlike RelationshipGetDetails_Xpm, an id that ParseItemId cannot split throws here.
			DbConversions.SplitIdOrThrow
			(
				id,													// ItemId, in
				ArgumentValidator.ParseItemId,						// ParserFunc:
				out localId,										// LocalId, out
				out itemTypeId										// ItemTypeId, out
			);

			OracleConnection  conn = GetConnection();
			try
			{
				// With the same no_data_found handler, a missing row and a NULL column both leave
				// :value NULL, so callers cannot tell them apart.
				string sql =
				  "DECLARE\n"
				+ "BEGIN\n"
				+ "    SELECT ri.c_a_" + attrDefId + "\n"
				+ "    INTO :value\n"
				+ "    FROM t_xr_" + itemTypeId + " ri\n"
				+ "    WHERE ri.c_localid	= :localid;\n"
				+ "EXCEPTION\n"
				+ "    WHEN no_data_found THEN\n"
				+ "        :value := NULL;\n"
				+ "    WHEN OTHERS THEN\n"
				+ "        RAISE;\n"
				+ "END;\n";

				LogSql(sql);

				OracleCommand cmd = CreateCommand2(conn);
				cmd.CommandText = sql;

				// The descriptor defaults to BinarySpec256G, which therefore covers String, Enum
				// and any other value type; Bool shares Int64ParamType with Integer since both are
				// stored as whole numbers.
				ParamDescriptor oraHndlr = OracleDatabase.BinarySpec256G;
				if (attrValueType == AttrValueType.Bool || attrValueType == AttrValueType.Integer)
				{
					oraHndlr = OracleDatabase.Int64ParamType;
				}
				else if (attrValueType == AttrValueType.Real)
				{
					oraHndlr = OracleDatabase.DoubleBindType;
				}
				else if (attrValueType == AttrValueType.DateTime)
				{
					oraHndlr = OracleDatabase.DateValueParam;
				}

				AddInputParameter2(cmd, ":localid", OracleDatabase.IdParam, localId); //ID
				OracleParameter prmValue = AddOutputParameter2(cmd, ":value", oraHndlr);

				OpenConnection(conn);
				cmd.ExecuteNonQuery();

				// When the value is NULL, each branch returns a type-specific default with
				// isAttrValueAssigned false: "" for String and Enum, false, 0L, 0.0 or
				// DateConverter.NullDate.
				if (attrValueType == AttrValueType.String || attrValueType == AttrValueType.Enum)
				{
					attrValue			= Convert.IsDBNull(prmValue.Value) ? "" : (string)prmValue.Value;
					isAttrValueAssigned	= !Convert.IsDBNull(prmValue.Value);
				}
				else if (attrValueType == AttrValueType.Bool)
				{
					// The number arrives as decimal and any non-zero value counts as true, so 2 or
					// -1 yield true and 0 yields false.
					attrValue			= !Convert.IsDBNull(prmValue.Value) && Convert.ToInt64((decimal)prmValue.Value) != 0 ? true : false;
					isAttrValueAssigned	= !Convert.IsDBNull(prmValue.Value);
				}
				else if (attrValueType == AttrValueType.Integer)
				{
					// The conditional mixes int 0 with long, so the result is always boxed as
					// long, 0L when the column is NULL.
					attrValue			= Convert.IsDBNull(prmValue.Value) ? 0 : Convert.ToInt64((decimal)prmValue.Value);
					isAttrValueAssigned	= !Convert.IsDBNull(prmValue.Value);
				}
				else if (attrValueType == AttrValueType.Real)
				{
					// Here 0 converts to double, so the boxed default is 0.0.
					attrValue			= Convert.IsDBNull(prmValue.Value) ? 0 : (double)prmValue.Value;
					isAttrValueAssigned	= !Convert.IsDBNull(prmValue.Value);
				}
				else if (attrValueType == AttrValueType.DateTime)
				{
					attrValue			= Convert.IsDBNull(prmValue.Value) ? DateConverter.NullDate : DateConverter.FromDbDateTime((DateTime)prmValue.Value);
					isAttrValueAssigned	= !Convert.IsDBNull(prmValue.Value);
				}
				else
				{
					// An unhandled value type is only logged; attrValue stays null and
					// isAttrValueAssigned stays false.
					ErrorLogger.LogError(null, "CDatabaseImpl.RelationshipGetAttrValue_Xpm: unknown attribute value type");
				}
			}
			catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException)
			{
				throw;
			}
			catch (Exception caught)
			{
				DbConversions.HandleDatabaseException(caught);
			}
			finally
			{
				ReleaseConnection(conn);
			}
		}


		/// <summary>
		/// Get array of attribute values of relationship which is defined by specified relationship Id.
		/// </summary>
		/// <remarks>Unassigned attribute values are not returned.</remarks>
		/// <param name="id">Relationship identifier.</param>
		/// <param name="pRelType">Relationship type definition.</param>
		/// <param name="aAttrValues">Out: array of attribute values.</param>
		public void RelationshipGetAttrValues_Xpm(string id, IRelType pRelType, out RelAttrValueRecord[] aAttrValues)
		{
			LogCallerIfDebugEnabled();

			ArgumentValidator.CheckString("id", id, true);
			ArgumentValidator.CheckNotNull("pRelType", pRelType);

			int    localId = 0;
			string itemTypeId = null;
			DbConversions.SplitIdOrThrow
			(
				id,													// ItemId, in
				ArgumentValidator.ParseItemId,						// ParserFunc:
				out localId,										// LocalId, out
				out itemTypeId										// ItemTypeId, out
			);

			// The list stays empty when there are no standard attributes; then no database call is
			// made and an empty array is returned.
			List<RelAttrValueRecord> list = new List<RelAttrValueRecord>();
			// Bulk and table attributes, which have no column, are left out of both the SELECT list
			// and the result.
			IRelAttrDef[] aAttrDefs = (from x in pRelType.GetAttrDefs() where x.StorageType == AttrStorageType.Standard select x).ToArray();
			if (aAttrDefs.Length > 0)
			{
				OracleConnection  conn = GetConnection();
				try
				{
					StringBuilder sqlBuilder = new StringBuilder();
					sqlBuilder.Append("DECLARE\n");
					sqlBuilder.Append("BEGIN\n");
					sqlBuilder.Append("    SELECT\n");
					// Columns and INTO targets are emitted in the same order, with a comma after
					// each except the last; attribute ids 5 and 7 give SELECT ri.c_a_5, ri.c_a_7
					// INTO :value_5, :value_7.
					for (int i = 0; i < aAttrDefs.Length; i++)
					{
						sqlBuilder.Append("        ri.c_a_" + aAttrDefs[i].Id + (i < (aAttrDefs.Length - 1) ? "," : "") + "\n");
					}
					sqlBuilder.Append("    INTO\n");
					for (int i = 0; i < aAttrDefs.Length; i++)
					{
						sqlBuilder.Append("        :value_" + aAttrDefs[i].Id + (i < (aAttrDefs.Length - 1) ? "," : "") + "\n");
					}
					// The table name comes from pRelType.Id here, while the local id still comes
					// from the split of id.
					sqlBuilder.Append("    FROM t_xr_" + pRelType.Id + " ri\n");
					sqlBuilder.Append("    WHERE ri.c_localid	= :localid;\n");
					// This block has no EXCEPTION section, so a missing row raises no_data_found
					// and reaches HandleDatabaseException instead of yielding an empty array.
					sqlBuilder.Append("END;\n");

					string sql = sqlBuilder.ToString();

					LogSql(sql);

					OracleCommand cmd = CreateCommand2(conn);
					cmd.CommandText = sql;

					AddInputParameter2(cmd, ":localid", OracleDatabase.IdParam, localId); //ID

					// Parameter names match the INTO targets built above and use the same
					// value-type mapping as RelationshipGetAttrValue_Xpm.
					foreach (IRelAttrDef attrDef in aAttrDefs)
					{
						ParamDescriptor oraHndlr = OracleDatabase.BinarySpec256G;
						if (attrDef.AttrType.ValueType == AttrValueType.Bool || attrDef.AttrType.ValueType == AttrValueType.Integer)
						{
							oraHndlr = OracleDatabase.Int64ParamType;
						}
						else if (attrDef.AttrType.ValueType == AttrValueType.Real)
						{
							oraHndlr = OracleDatabase.DoubleBindType;
						}
						else if (attrDef.AttrType.ValueType == AttrValueType.DateTime)
						{
							oraHndlr = OracleDatabase.DateValueParam;
						}

						AddOutputParameter2(cmd, ":value_" + attrDef.Id, oraHndlr);
					}

					OpenConnection(conn);
					cmd.ExecuteNonQuery();

					// Outputs are looked up by name after execution; a NULL column produces no
					// record, which is how unassigned values are left out of the result.
					foreach (IRelAttrDef attrDef in aAttrDefs)
					{
						OracleParameter prmValue = cmd.Parameters[":value_" + attrDef.Id];
						if (!Convert.IsDBNull(prmValue.Value))
						{
							RelAttrValueRecord record = new RelAttrValueRecord();
							record.RelId = id;
							record.AttrDefId = attrDef.Id;
							record.ValueType = attrDef.AttrType.ValueType;
							if (attrDef.AttrType.ValueType == AttrValueType.String || attrDef.AttrType.ValueType == AttrValueType.Enum)
							{
								record.AttrValue = (string)prmValue.Value;
							}
							else if (attrDef.AttrType.ValueType == AttrValueType.Bool)
							{
								record.AttrValue = Convert.ToInt64((decimal)prmValue.Value) != 0 ? true : false;
							}
							else if (attrDef.AttrType.ValueType == AttrValueType.Integer)
							{
								record.AttrValue = Convert.ToInt64((decimal)prmValue.Value);
							}
							else if (attrDef.AttrType.ValueType == AttrValueType.Real)
							{
								record.AttrValue = (double)prmValue.Value;
							}
							else if (attrDef.AttrType.ValueType == AttrValueType.DateTime)
							{
								record.AttrValue = DateConverter.FromDbDateTime((DateTime)prmValue.Value);
							}
							else
							{
								// An unknown value type is logged, but the record is still added
								// with AttrValue left unset.
								ErrorLogger.LogError(null, "CDatabaseImpl.RelationshipGetAttrValues_Xpm: unknown attribute value type");
							}
							list.Add(record);
						}
					}
				}
				catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
				{
					throw;
				}
				catch (DatabaseImplException)
				{
					throw;
				}
				catch (Exception caught)
				{
					DbConversions.HandleDatabaseException(caught);
				}
				finally
				{
					ReleaseConnection(conn);
				}
			}
			aAttrValues = list.ToArray();
		}


		/// <summary>
		/// Sets array of attribute values of relationship which is defined by specified Id.
		/// </summary>
		/// <remarks>
		/// <para>Supported value types are:</para>
		/// <para>- string.</para>
		/// <para>- bool</para>
		/// <para>- long</para>
		/// <para>- double</para>
		/// <para>- DateTime</para>
		/// </remarks>
		/// <param name="id">Relationship identifier.</param>
		/// <param name="aAttrValues">Array of attribute values.</param>
		public void RelationshipSetAttrValues_Xpm(string id, RelAttrValueRecord[] aAttrValues)
		{
			// The entry is created with the id first so the catch block can pass its Report,
			// together with the caught error, to HandleOracleError.
			ErrorLogEntry errorEntry = new ErrorLogEntry();
			errorEntry.Log = id;

			LogCallerIfDebugEnabled();

			ArgumentValidator.CheckString("id", id, true);
			ArgumentValidator.CheckNotNull("aAttrValues", aAttrValues);

			// EnsureTransactionActive is called before the id is parsed or any SQL is built.
			EnsureTransactionActive();

			int    localId = 0;
			string itemTypeId = null;
			DbConversions.SplitIdOrThrow
			(
				id,													// ItemId, in
				ArgumentValidator.ParseItemId,						// ParserFunc:
				out localId,										// LocalId, out
				out itemTypeId										// ItemTypeId, out
			);

			// Every AttrDefId goes through CheckSqlIdentifier before any of them is placed into
			// column and parameter names.
			foreach (RelAttrValueRecord attrValue in aAttrValues)
			{
				CheckSqlIdentifier(attrValue.AttrDefId);
			}

			// An empty array makes no database call, though the arguments, transaction and id have
			// already been checked.
			if (aAttrValues.Length > 0)
			{
				OracleConnection  conn = GetConnection();
				try
				{
					StringBuilder sqlBuilder = new StringBuilder();
					sqlBuilder.Append("DECLARE\n");
					sqlBuilder.Append("    l_nb_entries NUMBER;\n");
					sqlBuilder.Append("BEGIN\n\n");
					// The COUNT(*) check turns a missing relationship into an application error;
					// without it the UPDATE below would match no row and finish without error.
					sqlBuilder.Append("    SELECT COUNT(*)\n");
					sqlBuilder.Append("    INTO   l_nb_entries\n");
					sqlBuilder.Append("    FROM   t_xr_" + itemTypeId + " ri\n");
					sqlBuilder.Append("    WHERE  ri.c_localid = :localid;\n\n");
					sqlBuilder.Append("    IF l_nb_entries = 0 THEN\n");
					// The code is negated in the text, so ErrorCode20032 holds the positive number
					// and the message is PDTX_INS_RELTN_NEX.
					sqlBuilder.Append("        raise_application_error(-" + OracleDatabase.ErrorCode20032 + ", 'PDTX_INS_RELTN_NEX');\n");
					sqlBuilder.Append("    END IF;\n\n");
					sqlBuilder.Append("    UPDATE t_xr_" + itemTypeId + "\n");
					sqlBuilder.Append("    SET\n");
					// Attribute ids 3 and 8 give c_a_3 = :value_3, c_a_8 = :value_8, each column
					// bound to a parameter named after it.
					for (int i = 0; i < aAttrValues.Length; i++)
					{
						sqlBuilder.Append("        c_a_" + aAttrValues[i].AttrDefId + " = :value_" + aAttrValues[i].AttrDefId + (i < (aAttrValues.Length - 1) ? "," : "") + "\n");
					}
					sqlBuilder.Append("    WHERE c_localid = :localid;\n");
					sqlBuilder.Append("END;");

					string sql = sqlBuilder.ToString();

					LogSql(sql);

					OracleCommand cmd = CreateCommand2(conn);
					cmd.CommandText = sql;

					AddInputParameter2(cmd, ":localid", OracleDatabase.IdParam, localId); //ID
					// Descriptor and cast follow each record's own ValueType, so AttrValue must
					// hold the matching .NET type (string, bool, long, double or DateTime) or the
					// cast throws.
					foreach (RelAttrValueRecord attrValue in aAttrValues)
					{
						if (attrValue.ValueType == AttrValueType.String || attrValue.ValueType == AttrValueType.Enum)
						{
							AddInputParameter2(cmd, ":value_" + attrValue.AttrDefId, OracleDatabase.BinarySpec256G, (String)attrValue.AttrValue);
						}
						else if (attrValue.ValueType == AttrValueType.Bool)
						{
							// Bool is stored as 1L or 0L, which the readers above turn back into
							// true or false.
							AddInputParameter2(cmd, ":value_" + attrValue.AttrDefId, OracleDatabase.Int64ParamType, (bool)attrValue.AttrValue == true ? 1L : 0L);
						}
						else if (attrValue.ValueType == AttrValueType.Integer)
						{
							AddInputParameter2(cmd, ":value_" + attrValue.AttrDefId, OracleDatabase.Int64ParamType, (long)attrValue.AttrValue);
						}
						else if (attrValue.ValueType == AttrValueType.Real)
						{
							AddInputParameter2(cmd, ":value_" + attrValue.AttrDefId, OracleDatabase.DoubleBindType, (double)attrValue.AttrValue);
						}
						else if (attrValue.ValueType == AttrValueType.DateTime)
						{
							AddInputParameter2(cmd, ":value_" + attrValue.AttrDefId, OracleDatabase.DateValueParam, (DateTime)attrValue.AttrValue);
						}
						else
						{
							// An unknown type is logged and no parameter is added for its
							// placeholder.
							ErrorLogger.LogError(null, "CDatabaseImpl.RelationshipSetAttrValues_Xpm: unknown attribute value type");
						}
					}

					OpenConnection(conn);
					cmd.ExecuteNonQuery();
				}
				catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
				{
					throw;
				}
				catch (DatabaseImplException)
				{
					throw;
				}
				catch (Exception caught)
				{
					// Other errors go first to HandleOracleError with ErrorCode20032, the code the
					// block raises for a missing row, and this entry's Report, then to
					// HandleDatabaseException.
					errorEntry.Error = caught;
					DbConversions.HandleOracleError(errorEntry.Error, OracleDatabase.ErrorCode20032, errorEntry.Report);
					DbConversions.HandleDatabaseException(errorEntry.Error);
				}
				finally
				{
					ReleaseConnection(conn);
				}
			}
		}


		/// <summary>
		/// Remove array of attribute values of relationship which is defined by specified Id.
		/// </summary>
		/// <remarks>If relationship doesn't have assigned specified attribute, then it remains unchanged.</remarks>
		/// <param name="id">Relationship identifier.</param>
		/// <param name="aAttrValues">Array of attribute values.</param>
		public void RelationshipRemoveAttrValues_Xpm(string id, RelAttrValueRecord[] aAttrValues)
		{
			// Created first with the id so its Report is available to HandleOracleError in the
			// catch block.
			RemoveAttrValuesState errorState = new RemoveAttrValuesState();
			errorState.Message = id;

			LogCallerIfDebugEnabled();

			ArgumentValidator.CheckString("id", id, true);
			ArgumentValidator.CheckNotNull("aAttrValues", aAttrValues);
			// Identifiers are checked here before EnsureTransactionActive, the reverse of the
			// order in RelationshipSetAttrValues_Xpm.
			foreach (RelAttrValueRecord attrValue in aAttrValues)
			{
				CheckSqlIdentifier(attrValue.AttrDefId);
			}

			EnsureTransactionActive();

			int    localId = 0;
			string itemTypeId = null;
			DbConversions.SplitIdOrThrow
			(
				id,													// ItemId, in
				ArgumentValidator.ParseItemId,						// ParserFunc:
				out localId,										// LocalId, out
				out itemTypeId										// ItemTypeId, out
			);

			// Only each record's AttrDefId is used; its ValueType and AttrValue are ignored.
			if (aAttrValues.Length > 0)
			{
				OracleConnection  conn = GetConnection();
				try
				{
					StringBuilder sqlBuilder = new StringBuilder();
					sqlBuilder.Append("DECLARE\n    l_nb_entries NUMBER;\n");
					sqlBuilder.Append("BEGIN\n\n");
					// The existence check and error code match RelationshipSetAttrValues_Xpm, so a
					// missing relationship fails even though no value is bound.
					sqlBuilder.Append("    SELECT COUNT(*)\n");
					sqlBuilder.Append("    INTO   l_nb_entries\n");
					sqlBuilder.Append("    FROM   t_xr_" + itemTypeId + " ri\n");
					sqlBuilder.Append("    WHERE  ri.c_localid = :localid;\n\n");
					sqlBuilder.Append("    IF l_nb_entries = 0 THEN\n");
					sqlBuilder.Append("        raise_application_error(-" + OracleDatabase.ErrorCode20032 + ", 'PDTX_INS_RELTN_NEX');\n");
					sqlBuilder.Append("    END IF;\n\n");
					sqlBuilder.Append("    UPDATE t_xr_" + itemTypeId + "\n");
					sqlBuilder.Append("    SET\n");
					for (int i = 0; i < aAttrValues.Length; i++)
					{
						// A NULL column is what the readers treat as unassigned, and a column
						// already NULL stays unchanged; ids 3 and 8 give c_a_3 = NULL, c_a_8 =
						// NULL.
						sqlBuilder.Append("        c_a_" + aAttrValues[i].AttrDefId + " = NULL" + (i < (aAttrValues.Length - 1) ? "," : "") + "\n");
					}
					sqlBuilder.Append("    WHERE c_localid = :localid;\n");
					sqlBuilder.Append("END;");

					string sql = sqlBuilder.ToString();

					LogSql(sql);

					OracleCommand cmd = CreateCommand2(conn);
					cmd.CommandText = sql;

					AddInputParameter2(cmd, ":localid", OracleDatabase.IdParam, localId); //ID

					OpenConnection(conn);
					cmd.ExecuteNonQuery();
				}
				catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
				{
					throw;
				}
				catch (DatabaseImplException)
				{
					throw;
				}
				catch (Exception caught)
				{
					errorState.Error = caught;
					DbConversions.HandleOracleError(errorState.Error, OracleDatabase.ErrorCode20032, errorState.Report);
					DbConversions.HandleDatabaseException(errorState.Error);
				}
				finally
				{
					ReleaseConnection(conn);
				}
			}
		}


		/// <summary>
		/// Get value of relationship bulk.
		/// </summary>
		/// <param name="id">Relationship identifier.</param>
		/// <param name="aDbAttrBulk">Out: bulk value.</param>
		public void RelationshipGetAttrBulk_Xpm(string id, out byte[] aDbAttrBulk)
		{
			LogCallerIfDebugEnabled();

			ArgumentValidator.CheckString("id", id, true);

			int    localId = 0;
			string itemTypeId = null;
			DbConversions.SplitIdOrThrow
			(
				id,													// ItemId, in
				ArgumentValidator.ParseItemId,						// ParserFunc:
				out localId,										// LocalId, out
				out itemTypeId										// ItemTypeId, out
			);

			// aDbAttrBulk stays null for a missing row, a NULL c_bulk or an empty blob.
			aDbAttrBulk	 = null;

			OracleConnection  conn = GetConnection();
			try
			{
				// A plain query rather than a PL/SQL block, so a missing row just gives the reader
				// no row.
				string sql = "SELECT c_bulk FROM t_xr_" + itemTypeId + " WHERE c_localid = :localid";

				OracleCommand cmd = CreateCommand2(conn);
				cmd.CommandText = sql;

				AddInputParameter2(cmd, ":localid", OracleDatabase.IdParam, localId); //ID

				OpenConnection(conn);
				OracleDataReader reader = cmd.ExecuteReader();
				if (reader.Read())
				{
					if(!reader.IsDBNull(0))
					{
						// The blob's Length is in bytes; the whole value is copied in one Read,
						// with the length cast to int for the buffer call.
						OracleBlob blob = reader.GetOracleBlob(0);
						if(blob.Length > 0)
						{
							aDbAttrBulk = new byte[blob.Length];
							blob.Read(aDbAttrBulk, 0, (int)blob.Length);
						}
					}
				}
				// Closed only when reading finishes without an exception; the connection itself is
				// released in finally.
				reader.Close();
			}
			catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException)
			{
				throw;
			}
			catch (Exception caught)
			{
				DbConversions.HandleDatabaseException(caught);
			}
			finally
			{
				ReleaseConnection(conn);
			}
		}


		/// <summary>
		/// Sets value of relationship bulk. 
		/// </summary>
		/// <param name="id">Relationship identifier.</param>
		/// <param name="aDbAttrBulk">Bulk value.</param>
		public void RelationshipSetAttrBulk_Xpm(string id, byte[] aDbAttrBulk)
		{
			// As in the other write methods, the id is stored first for the report in the catch
			// block.
			PlainErrorLogEntry errorEntry = new PlainErrorLogEntry();
			errorEntry.Message = id;

			LogCallerIfDebugEnabled();

			ArgumentValidator.CheckString("id", id, true);
			ArgumentValidator.CheckNotNull("aDbAttrBulk", aDbAttrBulk);

			EnsureTransactionActive();

			int    localId = 0;
			string itemTypeId = null;
			DbConversions.SplitIdOrThrow
			(
				id,													// ItemId, in
				ArgumentValidator.ParseItemId,						// ParserFunc:
				out localId,										// LocalId, out
				out itemTypeId										// ItemTypeId, out
			);

			OracleConnection  conn = GetConnection();
			try
			{
				// Here the connection is opened before the SQL is built, unlike in the other
				// methods.
				OpenConnection(conn);

				StringBuilder sqlBuilder = new StringBuilder();
				sqlBuilder.Append("DECLARE\n    l_nb_entries NUMBER;\n");
				sqlBuilder.Append("BEGIN\n\n");
				sqlBuilder.Append("    SELECT COUNT(*)\n");
				sqlBuilder.Append("    INTO   l_nb_entries\n");
				sqlBuilder.Append("    FROM   t_xr_" + itemTypeId + " ri\n");
				sqlBuilder.Append("    WHERE  ri.c_localid = :localid;\n\n");
				// Because a missing row raises ErrorCode20032 here, the INSERT branch below runs
				// only if the UPDATE matches no row after the count found one.
				sqlBuilder.Append("    IF l_nb_entries = 0 THEN\n");
				sqlBuilder.Append("        raise_application_error(-" + OracleDatabase.ErrorCode20032 + ", 'PDTX_INS_RELTN_NEX');\n");
				sqlBuilder.Append("    END IF;\n\n");
				sqlBuilder.Append("    UPDATE t_xr_" + itemTypeId + " SET c_bulk = :p_blob WHERE c_localid = :localid;\n");
				sqlBuilder.Append("    IF SQL%ROWCOUNT = 0 THEN\n");
				// The INSERT fills only c_localid and c_bulk.
				sqlBuilder.Append("        INSERT INTO t_xr_" + itemTypeId + " (c_localid, c_bulk) VALUES (:localid, :p_blob);\n");
				sqlBuilder.Append("    END IF;\n\n");
				sqlBuilder.Append("END;");

				string sql = sqlBuilder.ToString();

				LogSql(sql);

				OracleCommand cmd = CreateCommand2(conn);
				cmd.CommandText = sql;

				AddInputParameter2(cmd, ":localid", OracleDatabase.IdParam, localId); //ID
				// :localid and :p_blob are each used twice in the block, by the UPDATE and by the
				// INSERT.
				AddInputParameter2(cmd, ":p_blob", OracleDatabase.BlobParamType, aDbAttrBulk);

				cmd.ExecuteNonQuery();
			}
			catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException)
			{
				throw;
			}
			catch (Exception caught)
			{
				errorEntry.Error = caught;
				DbConversions.HandleOracleError(errorEntry.Error, OracleDatabase.ErrorCode20032, errorEntry.Report);
				DbConversions.HandleDatabaseException(errorEntry.Error);
			}
			finally
			{
				ReleaseConnection(conn);
			}
		}


		/// <summary>
		/// Remove value of relationship bulk.
		/// </summary>
		/// <param name="id">Relationship identifier.</param>
		public void RelationshipRemoveAttrBulk_Xpm(string id)
		{
			LogCallerIfDebugEnabled();

			ArgumentValidator.CheckString("id", id, true);

			// EnsureTransactionActive is called before the id is parsed, as in the other write
			// methods.
			EnsureTransactionActive();

			int    localId = 0;
			string itemTypeId = null;
			DbConversions.SplitIdOrThrow
			(
				id,													// ItemId, in
				ArgumentValidator.ParseItemId,						// ParserFunc:
				out localId,										// LocalId, out
				out itemTypeId										// ItemTypeId, out
			);

			OracleConnection  conn = GetConnection();
			try
			{
				// No existence check here: for a missing row the UPDATE changes nothing and the
				// call still succeeds.
				string sql =
				  "DECLARE\n"
				+ "BEGIN\n"
				+ "    UPDATE t_xr_" + itemTypeId + "\n"
				+ "    SET c_bulk = NULL\n"
				+ "    WHERE c_localid = :localid;\n"
				+ "END;\n";

				LogSql(sql);

				OracleCommand cmd = CreateCommand2(conn);
				cmd.CommandText = sql;

				AddInputParameter2(cmd, ":localid", OracleDatabase.IdParam, localId); //ID

				OpenConnection(conn);
				cmd.ExecuteNonQuery();
			}
			catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException)
			{
				throw;
			}
			catch (Exception caught)
			{
				DbConversions.HandleDatabaseException(caught);
			}
			finally
			{
				ReleaseConnection(conn);
			}
		}


		/// <summary>
		/// Get appropriate database data type definition from attribute value type.
		/// </summary>
		/// <param name="attrValueType">Attribute value type.</param>
		/// <returns>Database data type string.</returns>
		private static string GetAttrValueDbTypeName(AttrValueType attrValueType)
		{
			// The column types pair with the bind descriptors used above: Bool and Integer both
			// map to NUMBER(22, 0), whose values the readers cast to decimal.
			string rslt = null;
			switch (attrValueType)
			{
				case AttrValueType.String:
				case AttrValueType.Enum:
				{
					rslt = "NVARCHAR2(256)";
					break;
				}
				case AttrValueType.Bool:
				case AttrValueType.Integer:
				{
					rslt = "NUMBER(22, 0)";
					break;
				}
				case AttrValueType.Real:
				{
					rslt = "FLOAT";
					break;
				}
				case AttrValueType.DateTime:
				{
					rslt = "DATE";
					break;
				}
				// Any value type without a case throws the error built by ErrorLogger.CreateError,
				// so rslt is never returned as null.
				default:
				{
					throw ErrorLogger.CreateError(null, "AttrValueType mismatch.");
				}
			}

			return rslt;
		}


		/// <summary>
		/// Get appropriate attribute table name from attribute value type.
		/// </summary>
		/// <param name="attrValueType">Attribute value type.</param>
		/// <returns>Attribute table name.</returns>
		private static string GetAttrValueTableName(AttrValueType attrValueType)
		{
			// Bool and Integer share t_attrinst_int and String and Enum share t_attrinst, the same
			// grouping as GetAttrValueDbTypeName.
			string rslt = null;
			switch (attrValueType)
			{
				case AttrValueType.String:
				case AttrValueType.Enum:
				{
					rslt = "t_attrinst";
					break;
				}
				case AttrValueType.Bool:
				case AttrValueType.Integer:
				{
					rslt = "t_attrinst_int";
					break;
				}
				case AttrValueType.Real:
				{
					rslt = "t_attrinst_real";
					break;
				}
				case AttrValueType.DateTime:
				{
					rslt = "t_attrinst_date";
					break;
				}
				default:
				{
					// Unknown value types throw the same mismatch error as GetAttrValueDbTypeName.
					throw ErrorLogger.CreateError(null, "AttrValueType mismatch.");
				}
			}
			return rslt;
		}

	}
}
