/*
 * Reads and writes per-object data in PostgreSQL for the partial CDatabase class: relationship
 * arcs, typed attribute values, and whole binary bulk and table documents. Every public method
 * follows the same shape. It checks arguments with qwqhki, turns string ids into ints with
 * ktayok.fubqht, creates a connection, builds stored-procedure or inline SQL commands, opens the
 * connection, executes, and releases the connection in finally. The four writing methods call
 * NotifyDbModification before touching the database. Attribute values are split across four
 * procedure families (string/enum, integer/bool, real and date), and the families are always
 * handled in that order.
 */
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
	/// <summary>
	/// Object model: object attribute values and object relationships.
	/// </summary>
	public partial class CDatabase
	{
		// Object instance relationship arc operations
		// ===========================================

		/// <summary>
		/// Get relationship arcs of a specific object.
		/// </summary>
		/// <param name="id">The object id</param>
		/// <param name="relTypeId">The id of the relationship type of which the
		/// relationship arcs are to be retrieved.</param>
		/// <param name="direction">The relationship direction i.e. 'in', 'out', or 'both'</param>
		/// <param name="aArcs">The list of relationship arc descriptions.</param>
		public void ObjectGetRels(string id, string relTypeId,
								  RelDirection direction,
								  out RelArcRecord[] aArcs)
		{
			// TraceFncApi runs first in every method of this file, before any argument check.
			TraceFncApi();

			// The third argument differs between the two checks: id is passed true and relTypeId
			// false, and relTypeId is the one later allowed to be null or empty.
			qwqhki.cwiber("id", id, true);
			qwqhki.cwiber("relTypeId", relTypeId, false);

			int iId = ktayok.fubqht(id, qwqhki.cwibgb);
			// An absent relationship type becomes -1 without going through ktayok.fubqht, so the
			// procedure always receives an int; for example relTypeId "" gives iRelTypeId = -1,
			// while any other text is converted by ktayok.fubqht.
			int iRelTypeId = string.IsNullOrEmpty(relTypeId) ? -1 : ktayok.fubqht(relTypeId, qwqhki.cwibfr);

			List<RelArcRecord> aResult = new List<RelArcRecord>();

			// The connection is created outside try so that finally can release it; it is opened
			// only after the command and its parameters are built.
			NpgsqlConnection conn = CreateConnectionInternally();
			try
			{
				NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_obj_getrels");
				AddInputParam(cmd, "p_id", IntegerParam1, iId);
				AddInputParam(cmd, "p_reltypeid", IntegerParam1, iRelTypeId);
				// The direction enum is sent as the text ktayok.fubqhj produces for it, in a
				// Char10Param1 parameter.
				AddInputParam(cmd, "p_direction", Char10Param1, ktayok.fubqhj(direction));

				OpenConnectionInternally(conn);
				// Each row is one arc with 18 columns read by position: 0-2 the relationship, 3
				// the related object id, 4-7 the arc's creation and change fields, 8-15 the
				// related object's type, name, description, folder and its own creation and change
				// fields, and 16-17 its lock.
				using (NpgsqlDataReader dr = cmd.ExecuteReader())
				{
					while (dr.Read())
					{
						RelArcRecord rar = new RelArcRecord();
						// Integer ids are turned back into strings with the invariant culture, so
						// they have the same form as the string ids the methods take in.
						rar.RelTypeId = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);

						rar.RelId = dr.GetInt32(1).ToString(CultureInfo.InvariantCulture);
						rar.RelDescription = dr.GetString(2);
						// Direction is copied from the request, not read from the row, so a 'both'
						// query labels every arc with the requested value.
						rar.Direction = direction;

						rar.ObjId = dr.GetInt32(3).ToString(CultureInfo.InvariantCulture);

						rar.CreatedBy = dr.GetString(4);
						// Each timestamp read here passes through AsUtc before it is stored on the
						// record.
						rar.CreatedOn = dr.GetDateTime(5).AsUtc();
						rar.ChangedBy = dr.GetString(6);
						rar.ChangedOn = dr.GetDateTime(7).AsUtc();

						rar.ObjTypeId = dr.GetInt32(8).ToString(CultureInfo.InvariantCulture);
						rar.ObjName = dr.GetString(9);
						rar.ObjDescription = dr.GetString(10);
						rar.ObjFolderId = dr.GetInt32(11).ToString(CultureInfo.InvariantCulture);

						rar.ObjCreatedBy = dr.GetString(12);
						rar.ObjCreatedOn = dr.GetDateTime(13).AsUtc();
						rar.ObjChangedBy = dr.GetString(14);
						rar.ObjChangedOn = dr.GetDateTime(15).AsUtc();

						// Lock columns may be NULL for an unlocked object; they become an empty
						// string and qwqhkk.sjfjjl rather than null.
						rar.ObjLockedBy = dr.IsDBNull(16) ? string.Empty : dr.GetString(16);
						rar.ObjLockedOn = dr.IsDBNull(17) ? qwqhkk.sjfjjl : dr.GetDateTime(17).AsUtc();

						aResult.Add(rar);
					}
				}
			}
			catch (IceNetRuntimeException)
			{
				// The library's own exception types pass through unchanged; anything else, such as
				// an Npgsql error, reaches ktayok.fubqib in the last catch.
				throw;
			}
			catch (DatabaseImplException)
			{
				throw;
			}
			catch (Exception e)
			{
				// If ktayok.fubqib returns instead of throwing, execution continues after finally
				// and the arcs collected before the failure are returned.
				ktayok.fubqib(e);
			}
			finally
			{
				// Runs on success and on every exception path, so the connection is released even
				// when the reader throws partway through the loop.
				ReleaseConnectionInternally(conn);
			}

			// The out array is built only after the connection has been released.
			aArcs = aResult.ToArray();
		}

		// Object instance attribute value operations
		// ==========================================

		/// <summary>
		/// Retrieve an object instance's single attribute value.
		/// </summary>
		public void ObjectGetAttrValue(string id, string attrDefId,
									   AttrValueType attrValueType, out object attrValue,
									   out bool isAttrValueAssigned)
		{
			TraceFncApi();

			// Check parameters.
			qwqhki.cwiber("id", id, true);
			// Unlike relTypeId in ObjectGetRels, the attribute definition id is required here.
			qwqhki.cwiber("attrDefId", attrDefId, true);

			// Both outs get defaults before any database work, so they are assigned on every path
			// that returns.
			attrValue = null;
			isAttrValueAssigned = false;

			int iId = ktayok.fubqht(id, qwqhki.cwibgb);
			int iAttrDefId = ktayok.fubqht(attrDefId, qwqhki.cwibfp);

			NpgsqlConnection conn = CreateConnectionInternally();
			try
			{
				NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_obj_getattrval");
				AddInputParam(cmd, "p_id", IntegerParam1, iId);
				AddInputParam(cmd, "p_attrdefid", IntegerParam1, iAttrDefId);
				// The value type is sent as the code from ktayok.ValueTypeCode; all four typed
				// output parameters are declared whatever the type, and the branches below read
				// only the one matching attrValueType.
				AddInputParam(cmd, "p_valuetype", Char10Param3, ktayok.ValueTypeCode(attrValueType));
				NpgsqlParameter dprStr = AddOutputParam(cmd, "p_value_string", Varchar256Param9);
				NpgsqlParameter dprInt = AddOutputParam(cmd, "p_value_integer", BigintParam3);
				NpgsqlParameter dprReal = AddOutputParam(cmd, "p_value_real", DoubleParam);
				NpgsqlParameter dprDate = AddOutputParam(cmd, "p_value_date", TimestampParam1);

				OpenConnectionInternally(conn);
				// ExecuteNonQuery is enough because the result comes back through the output
				// parameters, not through rows.
				cmd.ExecuteNonQuery();

				// Enum shares the string output with String; a DBNull output means unassigned and
				// yields an empty string with isAttrValueAssigned false.
				if ((attrValueType == AttrValueType.String) || (attrValueType == AttrValueType.Enum))
				{
					attrValue = (dprStr.Value == System.DBNull.Value) ? string.Empty : (string)dprStr.Value;
					isAttrValueAssigned = (dprStr.Value != System.DBNull.Value);
				}
				else if (attrValueType == AttrValueType.Bool)
				{
					// Bool is read from the integer output: any nonzero value, e.g. 1 or 5, gives
					// true, and 0 or DBNull gives false, with DBNull also marking it unassigned.
					attrValue = ((dprInt.Value != System.DBNull.Value) && ((long)dprInt.Value != 0));
					isAttrValueAssigned = (dprInt.Value != System.DBNull.Value);
				}
				else if (attrValueType == AttrValueType.Integer)
				{
					// The conditional's type is long, so the literal 0 is widened and attrValue is
					// a boxed long in both cases; the (long) cast on the boxed output expects it
					// to hold an Int64.
					attrValue = (dprInt.Value == System.DBNull.Value) ? 0 : (long)dprInt.Value;
					isAttrValueAssigned = (dprInt.Value != System.DBNull.Value);
				}
				else if (attrValueType == AttrValueType.Real)
				{
					// An unassigned real yields 0.0 as a boxed double.
					attrValue = (dprReal.Value == System.DBNull.Value) ? 0.0 : (double)dprReal.Value;
					isAttrValueAssigned = (dprReal.Value != System.DBNull.Value);
				}
				else if (attrValueType == AttrValueType.DateTime)
				{
					// Dates are converted to local time here; an unassigned date gives
					// qwqhkk.sjfjjl, not null.
					attrValue = (dprDate.Value == System.DBNull.Value) ? qwqhkk.sjfjjl : ((System.DateTime)dprDate.Value).AsUtc();
					// isAttrValueAssigned is the only way to tell an unassigned date from a stored
					// value equal to qwqhkk.sjfjjl, just as it separates an unassigned 0 from a
					// stored 0 above.
					isAttrValueAssigned = (dprDate.Value != System.DBNull.Value);
				}
				else
				{
					// This should never ever happen.
					qwqhkm.gpnvzf(null, "CDatabaseImpl.ObjectGetAttrValue: unknown attribute value type");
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
			catch (Exception e)
			{
				ktayok.fubqib(e);
			}
			finally
			{
				ReleaseConnectionInternally(conn);
			}
		}

		/// <summary>
		/// Retrieve all attribute value of a certain attribute based on a object's type and domain.
		/// </summary>
		/// <param name="id">The object instance id</param>
		/// <param name="aAttrValues">The returned attribute values.</param>
		/// <remarks>
		/// Stored procedures:
		/// 1. up_spdm_obj_getattrvals
		/// 2. up_spdm_obj_getattrvals_int
		/// 3. up_spdm_obj_getattrvals_real
		/// 4. up_spdm_obj_getattrvals_date
		/// Type:  Sequential.
		/// </remarks>
		public void ObjectGetAttrValues(string id, out AttrValueRecord[] aAttrValues)
		{
			TraceFncApi();

			// Check parameters.
			qwqhki.cwiber("id", id, true);

			int iId = ktayok.fubqht(id, qwqhki.cwibgb);

			// Results from all four queries accumulate in one list, in query order: string rows,
			// then integer, real and date rows.
			List<AttrValueRecord> colResult = new List<AttrValueRecord>();

			NpgsqlConnection conn = CreateConnectionInternally();
			try
			{
				// All four commands share one connection and are built before it is opened; each
				// takes only the object id.
				NpgsqlCommand cmdAsc = CreateSqlCommand(conn, "up_spdm_obj_getattrvals");
				AddInputParam(cmdAsc, "p_id", IntegerParam1, iId);
				NpgsqlCommand cmdBol = CreateSqlCommand(conn, "up_spdm_obj_getattrvals_int");
				AddInputParam(cmdBol, "p_id", IntegerParam1, iId);
				NpgsqlCommand cmdNum = CreateSqlCommand(conn, "up_spdm_obj_getattrvals_real");
				AddInputParam(cmdNum, "p_id", IntegerParam1, iId);
				NpgsqlCommand cmdTm = CreateSqlCommand(conn, "up_spdm_obj_getattrvals_date");
				AddInputParam(cmdTm, "p_id", IntegerParam1, iId);

				OpenConnectionInternally(conn);
				// Each reader is disposed before the next ExecuteReader, since by default Npgsql
				// allows only one open reader per connection.
				using (NpgsqlDataReader drAsc = cmdAsc.ExecuteReader())
				{
					while (drAsc.Read())
					{
						AttrValueRecord avr = new AttrValueRecord();
						// avr.ObjId is the caller's original id string, not a value read back from
						// the row.
						avr.ObjId = id;
						avr.AttrDefId = drAsc.GetInt32(0).ToString(CultureInfo.InvariantCulture);
						// Every row of this query is labelled String; this method labels no row
						// Enum.
						avr.ValueType = AttrValueType.String;
						avr.AttrValue = drAsc.GetString(1);
						colResult.Add(avr);
					}

					drAsc.NextResult();
				}

				using (NpgsqlDataReader drBol = cmdBol.ExecuteReader())
				{
					while (drBol.Read())
					{
						AttrValueRecord avr = new AttrValueRecord();
						avr.ObjId = id;
						avr.AttrDefId = drBol.GetInt32(0).ToString(CultureInfo.InvariantCulture);
						// Every row of the integer query is labelled Integer with a long value;
						// this method labels no row Bool.
						avr.ValueType = AttrValueType.Integer;
						avr.AttrValue = drBol.GetInt64(1);
						colResult.Add(avr);
					}

					drBol.NextResult();
				}

				using (NpgsqlDataReader drNum = cmdNum.ExecuteReader())
				{
					while (drNum.Read())
					{
						AttrValueRecord avr = new AttrValueRecord();
						avr.ObjId = id;
						avr.AttrDefId = drNum.GetInt32(0).ToString(CultureInfo.InvariantCulture);
						avr.ValueType = AttrValueType.Real;
						avr.AttrValue = drNum.GetDouble(1);
						colResult.Add(avr);
					}

					drNum.NextResult();
				}

				using (NpgsqlDataReader drTm = cmdTm.ExecuteReader())
				{
					while (drTm.Read())
					{
						AttrValueRecord avr = new AttrValueRecord();
						avr.ObjId = id;
						avr.AttrDefId = drTm.GetInt32(0).ToString(CultureInfo.InvariantCulture);
						avr.ValueType = AttrValueType.DateTime;
						// Date values pass through AsUtc, as in ObjectGetRels.
						avr.AttrValue = drTm.GetDateTime(1).AsUtc();
						colResult.Add(avr);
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
			catch (Exception e)
			{
				ktayok.fubqib(e);
			}
			finally
			{
				ReleaseConnectionInternally(conn);
			}

			// The array is built after the connection is released, from whatever rows were
			// collected.
			aAttrValues = colResult.ToArray();
		}

		/// <summary>
		/// Add new or update an object's existing attribute values.
		/// </summary>
		/// <param name="id">The object instance id</param>
		/// <param name="aAttrValues">The array of attribute value.</param>
		/// <remarks>
		/// This function attempts to update records for the given attributes. If
		/// there is no existing record for an attribute, the record is inserted.
		/// Stored procedures used are:
		/// 1. up_spdm_obj_setattrval.
		/// 2. up_spdm_obj_setattrval_int.
		/// 3. up_spdm_obj_setattrval_real.
		/// 4. up_spdm_obj_setattrval_date.
		/// </remarks>
		public void ObjectSetAttrValues(string id, AttrValueRecord[] aAttrValues)
		{
			// Holds the attribute definition id most recently sent to a procedure, so the catch
			// can report it when a call fails; it is still empty if nothing has been sent yet.
			string sCurrAttrDefId = "";

			TraceFncApi();

			qwqhki.cwiber("id", id, true);
			qwqhki.cwibeq("aAttrValues", aAttrValues);

			// NotifyDbModification runs before the empty-array check, so it is called even when
			// there is nothing to write.
			NotifyDbModification();

			int iId = ktayok.fubqht(id, qwqhki.cwibgb);

			// An empty array returns without creating a connection.
			if (aAttrValues.Length == 0)
			{
				return;
			}

			NpgsqlConnection conn = CreateConnectionInternally();
			try
			{
				// The connection is opened once up front because every command below may run many
				// times against it.
				OpenConnectionInternally(conn);

				// ===================
				// TEXT/ASCII ATTRIBUTE (ShortString, MediumString, LongString)
				// Delete and replace the attribute value.
				// We use a transaction, so an error shouldn't leave us with an orphaned attribute value.
				// ===================

				NpgsqlCommand cmdAsc = CreateSqlCommand(conn, "up_spdm_obj_setattrval");
				// Each command is created once with placeholder values (-1, empty string) that are
				// overwritten before every execution, so one command serves all records of its
				// type.
				NpgsqlParameter dprAscId = AddInputParam(cmdAsc, "p_id", IntegerParam1, -1);
				NpgsqlParameter dprAscAttrDefId = AddInputParam(cmdAsc, "p_attrdefid", IntegerParam1, -1);
				NpgsqlParameter dprAscValue = AddInputParam(cmdAsc, "p_value", Varchar256Param9, "");

				// The array is walked four times, once per type family, so procedures run grouped
				// by type rather than in array order: for records [Real a, String b, Real c] the
				// calls go b, then a, then c.
				foreach (AttrValueRecord avr in aAttrValues)
				{
					if ((avr.ValueType == AttrValueType.String) || (avr.ValueType == AttrValueType.Enum))
					{
						// Each attribute definition id is converted per record with ktayok.fubqht
						// and qwqhki.cwibfp, as in ObjectGetAttrValue.
						int iAttrDefId = ktayok.fubqht(avr.AttrDefId, qwqhki.cwibfp);

						dprAscId.Value = iId;
						dprAscAttrDefId.Value = iAttrDefId;
						dprAscValue.Value = avr.AttrValue;
						// Set just before execution so that a failure inside this call reports
						// this record's attribute definition id.
						sCurrAttrDefId = avr.AttrDefId;
						cmdAsc.ExecuteNonQuery();
					}
				}

				// ===================
				// BOOLEAN/NUMERIC INTEGER PART
				// ===================

				NpgsqlCommand cmdInt = CreateSqlCommand(conn, "up_spdm_obj_setattrval_int");
				NpgsqlParameter dprIntId = AddInputParam(cmdInt, "p_id", IntegerParam1, -1);
				NpgsqlParameter dprIntAttrDefId = AddInputParam(cmdInt, "p_attrdefid", IntegerParam1, -1);
				NpgsqlParameter dprIntValue = AddInputParam(cmdInt, "p_value", BigintParam3, 0L);

				foreach (AttrValueRecord avr in aAttrValues)
				{
					// Bool shares the integer procedure with Integer.
					if ((avr.ValueType == AttrValueType.Integer) || (avr.ValueType == AttrValueType.Bool))
					{
						int iAttrDefId = ktayok.fubqht(avr.AttrDefId, qwqhki.cwibfp);

						dprIntId.Value = iId;
						dprIntAttrDefId.Value = iAttrDefId;
						// A Bool is sent as 1L for true and 0L for false; an Integer record's
						// AttrValue is passed through as it is.
						dprIntValue.Value = (avr.ValueType == AttrValueType.Bool) ? ((((bool)(avr.AttrValue) != false) ? 1L : 0L)) : avr.AttrValue;
						sCurrAttrDefId = avr.AttrDefId;
						cmdInt.ExecuteNonQuery();
					}
				}

				// ===================
				// NUMERIC FLOATING POINT PART
				// ===================

				NpgsqlCommand cmdFlt = CreateSqlCommand(conn, "up_spdm_obj_setattrval_real");
				NpgsqlParameter dprFltId = AddInputParam(cmdFlt, "p_id", IntegerParam1, -1);
				NpgsqlParameter dprFltAttrDefId = AddInputParam(cmdFlt, "p_attrdefid", IntegerParam1, -1);
				NpgsqlParameter dprFltValue = AddInputParam(cmdFlt, "p_value", DoubleParam, 0.0);

				foreach (AttrValueRecord avr in aAttrValues)
				{
					// Only Real records go to the floating point procedure, with AttrValue passed
					// as it is.
					if (avr.ValueType == AttrValueType.Real)
					{
						int iAttrDefId = ktayok.fubqht(avr.AttrDefId, qwqhki.cwibfp);

						dprFltId.Value = iId;
						dprFltAttrDefId.Value = iAttrDefId;
						dprFltValue.Value = avr.AttrValue;
						sCurrAttrDefId = avr.AttrDefId;
						cmdFlt.ExecuteNonQuery();
					}
				}

				// ===================
				// DATE/TIME PART
				// ===================

				NpgsqlCommand cmdDat = CreateSqlCommand(conn, "up_spdm_obj_setattrval_date");
				NpgsqlParameter dprDatId = AddInputParam(cmdDat, "p_id", IntegerParam1, -1);
				NpgsqlParameter dprDatAttrDefId = AddInputParam(cmdDat, "p_attrdefid", IntegerParam1, -1);
				// The placeholder is qwqhkk.sjfjjl, the same value the read methods return for an
				// unassigned date.
				NpgsqlParameter dprDatValue = AddInputParam(cmdDat, "p_value", TimestampParam1, qwqhkk.sjfjjl);

				foreach (AttrValueRecord avr in aAttrValues)
				{
					if (avr.ValueType == AttrValueType.DateTime)
					{
						int iAttrDefId = ktayok.fubqht(avr.AttrDefId, qwqhki.cwibfp);

						dprDatId.Value = iId;
						dprDatAttrDefId.Value = iAttrDefId;
						// SpecifyKind keeps the clock value and only clears the Kind, so 10:00 UTC
						// is sent as 10:00 with Kind Unspecified; the read methods apply AsUtc to
						// what comes back.
						dprDatValue.Value = System.DateTime.SpecifyKind((System.DateTime)avr.AttrValue, System.DateTimeKind.Unspecified);
						sCurrAttrDefId = avr.AttrDefId;
						cmdDat.ExecuteNonQuery();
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
			catch (Exception e)
			{
				// Before the general handler, ktayok.fubqia gets the exception, a code and a
				// callback; the callbacks pass id or sCurrAttrDefId to the same qwqhki functions
				// used when converting those ids, so the object id or the last attribute
				// definition id sent can be reported.
				ktayok.fubqia(e, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(e, id));
				ktayok.fubqia(e, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(e, sCurrAttrDefId));
				ktayok.fubqib(e);
			}
			finally
			{
				ReleaseConnectionInternally(conn);
			}
		}

		/// <summary>
		/// Discard object attribute values.
		/// </summary>
		/// <remarks>
		/// Stored procedures:
		/// 1. up_spdm_obj_removeattrval.
		/// 2. up_spdm_obj_removeattrval_int.
		/// 3. up_spdm_obj_removeattrval_real.
		/// 4. up_spdm_obj_removeattrval_date.
		/// </remarks>
		public void ObjectRemoveAttrValues(string id, AttrValueRecord[] aAttrValues)
		{
			// As in ObjectSetAttrValues, tracks the last attribute definition id sent so the catch
			// can report it.
			string sCurrAttrDefId = "";

			TraceFncApi();

			// Check parameters.
			qwqhki.cwiber("id", id, true);
			qwqhki.cwibeq("aAttrValues", aAttrValues);

			NotifyDbModification();

			int iId = ktayok.fubqht(id, qwqhki.cwibgb);

			// An empty array returns after NotifyDbModification but before any connection is made.
			if (aAttrValues.Length == 0)
			{
				return;
			}

			NpgsqlConnection conn = CreateConnectionInternally();
			try
			{
				OpenConnectionInternally(conn);

				// ===================
				// TEXT/ASCII PART
				// ===================

				NpgsqlCommand cmdAsc = CreateSqlCommand(conn, "up_spdm_obj_removeattrval");
				NpgsqlParameter dprAscId = AddInputParam(cmdAsc, "p_id", IntegerParam1, -1);
				NpgsqlParameter dprAscAttrDefId = AddInputParam(cmdAsc, "p_attrdefid", IntegerParam1, -1);
				// Only ValueType and AttrDefId of each record are used; AttrValue is ignored,
				// since each removal takes just the object and attribute definition ids.
				foreach (AttrValueRecord avr in aAttrValues)
				{
					if ((avr.ValueType == AttrValueType.String) || (avr.ValueType == AttrValueType.Enum))
					{
						int iAttrDefId = ktayok.fubqht(avr.AttrDefId, qwqhki.cwibfp);

						dprAscId.Value = iId;
						dprAscAttrDefId.Value = iAttrDefId;
						sCurrAttrDefId = avr.AttrDefId;
						cmdAsc.ExecuteNonQuery();
					}
				}

				// ===================
				// BOOLEAN/NUMERIC INTEGER PART
				// ===================

				NpgsqlCommand cmdInt = CreateSqlCommand(conn, "up_spdm_obj_removeattrval_int");
				NpgsqlParameter dprIntId = AddInputParam(cmdInt, "p_id", IntegerParam1, -1);
				NpgsqlParameter dprIntAttrDefId = AddInputParam(cmdInt, "p_attrdefid", IntegerParam1, -1);
				foreach (AttrValueRecord avr in aAttrValues)
				{
					// Bool records are removed through the integer procedure, the same family they
					// are written through.
					if ((avr.ValueType == AttrValueType.Integer) || (avr.ValueType == AttrValueType.Bool))
					{
						int iAttrDefId = ktayok.fubqht(avr.AttrDefId, qwqhki.cwibfp);

						dprIntId.Value = iId;
						dprIntAttrDefId.Value = iAttrDefId;
						sCurrAttrDefId = avr.AttrDefId;
						cmdInt.ExecuteNonQuery();
					}
				}

				// ===================
				// NUMERIC FLOATING POINT PART
				// ===================

				NpgsqlCommand cmdFlt = CreateSqlCommand(conn, "up_spdm_obj_removeattrval_real");
				NpgsqlParameter dprFltId = AddInputParam(cmdFlt, "p_id", IntegerParam1, -1);
				NpgsqlParameter dprFltAttrDefId = AddInputParam(cmdFlt, "p_attrdefid", IntegerParam1, -1);
				foreach (AttrValueRecord avr in aAttrValues)
				{
					// Only Real records are removed through the floating point procedure.
					if (avr.ValueType == AttrValueType.Real)
					{
						int iAttrDefId = ktayok.fubqht(avr.AttrDefId, qwqhki.cwibfp);

						dprFltId.Value = iId;
						dprFltAttrDefId.Value = iAttrDefId;
						sCurrAttrDefId = avr.AttrDefId;
						cmdFlt.ExecuteNonQuery();
					}
				}

				// ===================
				// DATE/TIME PART
				// ===================

				NpgsqlCommand cmdDat = CreateSqlCommand(conn, "up_spdm_obj_removeattrval_date");
				NpgsqlParameter dprDatId = AddInputParam(cmdDat, "p_id", IntegerParam1, -1);
				NpgsqlParameter dprDatAttrDefId = AddInputParam(cmdDat, "p_attrdefid", IntegerParam1, -1);
				foreach (AttrValueRecord avr in aAttrValues)
				{
					// Only DateTime records reach the date procedure; any other ValueType matches
					// none of the four loops and is skipped.
					if (avr.ValueType == AttrValueType.DateTime)
					{
						int iAttrDefId = ktayok.fubqht(avr.AttrDefId, qwqhki.cwibfp);

						dprDatId.Value = iId;
						dprDatAttrDefId.Value = iAttrDefId;
						sCurrAttrDefId = avr.AttrDefId;
						cmdDat.ExecuteNonQuery();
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
			catch (Exception e)
			{
				// The same two fubqia calls as in ObjectSetAttrValues report failures with the
				// object id or the last attribute definition id sent.
				ktayok.fubqia(e, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(e, id));
				ktayok.fubqia(e, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(e, sCurrAttrDefId));
				ktayok.fubqib(e);
			}
			finally
			{
				ReleaseConnectionInternally(conn);
			}
		}

		// Bulk attribute value operations
		// ===============================

		/// <summary>
		/// Retrieve the bulk attribute document of an object instance.
		/// </summary>
		public void ObjectGetAttrBulk(string id, out byte[] aDbAttrBulk)
		{
			TraceFncApi();

			// Check parameters.
			qwqhki.cwiber("id", id, true);

			int iId = ktayok.fubqht(id, qwqhki.cwibgb);
			// aDbAttrBulk stays null when the object has no bulk row.
			aDbAttrBulk = null;

			NpgsqlConnection conn = CreateConnectionInternally();
			try
			{
				NpgsqlCommand cmd = CreateBlankSqlCommand(conn);
				// The id is bound as parameter p_id, named by @p_id in this inline SQL; no stored
				// procedure is used for reading.
				cmd.CommandText = "SELECT c_content FROM t_attrinst_bulk WHERE c_objid = @p_id";
				AddInputParam(cmd, "p_id", IntegerParam1, iId);

				OpenConnectionInternally(conn);
				// SequentialAccess streams the column instead of buffering the whole row, which
				// suits a large binary value.
				using (NpgsqlDataReader dr = cmd.ExecuteReader(CommandBehavior.SequentialAccess))
				{
					// Only the first row is read, if there is one.
					if (dr.Read())
					{
						// Read the binary content of the first column.
						long lByteCount = dr.GetBytes(0, 0, null, 0, 0); // Get blob size
						// GetBytes with a null buffer returns the column's length, which sizes the
						// array before the second call copies the bytes; a 300-byte value yields a
						// 300-element array.
						aDbAttrBulk = new byte[lByteCount];
						dr.GetBytes(0, 0, aDbAttrBulk, 0, (int)lByteCount); // Read blob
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
			catch (Exception e)
			{
				ktayok.fubqib(e);
			}
			finally
			{
				ReleaseConnectionInternally(conn);
			}
		}

		/// <summary>
		/// Create or update the bulk attribute value document of an object instance.
		/// If the document does not exist, it is created. The document consists of
		/// any number of values and can be read and written by aggregation, that
		/// means, the whole document is read from or written to the database.
		/// </summary>
		public void ObjectSetAttrBulk(string id, byte[] aDbAttrBulk)
		{
			TraceFncApi();

			// Check parameters.
			qwqhki.cwiber("id", id, true);
			// aDbAttrBulk goes through the same qwqhki.cwibeq check as the attribute arrays in
			// ObjectSetAttrValues.
			qwqhki.cwibeq("aDbAttrBulk", aDbAttrBulk);

			NotifyDbModification();

			int iId = ktayok.fubqht(id, qwqhki.cwibgb);

			NpgsqlConnection conn = CreateConnectionInternally();
			try
			{
				NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_object_set_attrvalue_bulk");
				AddInputParam(cmd, "p_id", IntegerParam1, iId);
				// The whole document is passed as one bytea parameter, so every write replaces it
				// as a unit.
				AddInputParam(cmd, "p_bulk", ByteaParam, aDbAttrBulk);

				OpenConnectionInternally(conn);
				cmd.ExecuteNonQuery();
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException)
			{
				throw;
			}
			catch (Exception e)
			{
				ktayok.fubqib(e);
			}
			finally
			{
				ReleaseConnectionInternally(conn);
			}
		}

		/// <summary>
		/// Remove the bulk attribute value document of an object instance.
		/// If no document does exist, this method does nothing.
		/// </summary>
		public void ObjectRemoveAttrBulk(string id)
		{
			TraceFncApi();

			// Check parameters.
			qwqhki.cwiber("id", id, true);

			// NotifyDbModification runs even when the object has no bulk document.
			NotifyDbModification();

			int iId = ktayok.fubqht(id, qwqhki.cwibgb);

			NpgsqlConnection conn = CreateConnectionInternally();
			try
			{
				NpgsqlCommand cmd = CreateBlankSqlCommand(conn);
				// Deleting by object id affects no rows when the object has no bulk document, so
				// that case raises no error from this statement.
				cmd.CommandText = "DELETE FROM t_attrinst_bulk WHERE c_objid = @p_id";
				AddInputParam(cmd, "p_id", IntegerParam1, iId);

				OpenConnectionInternally(conn);
				cmd.ExecuteNonQuery();
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException)
			{
				throw;
			}
			catch (Exception e)
			{
				ktayok.fubqib(e);
			}
			finally
			{
				ReleaseConnectionInternally(conn);
			}
		}

		// Attribute value table operations
		// ================================

		/// <summary>
		/// Retrieve an object instances attribute value table document.
		/// </summary>
		public void ObjectGetAttrTable(string id, out byte[] aDbAttrTable)
		{
			TraceFncApi();

			// Check parameters.
			qwqhki.cwiber("id", id, true);

			int iId = ktayok.fubqht(id, qwqhki.cwibgb);
			// Null when no table row exists, as in ObjectGetAttrBulk.
			aDbAttrTable = null;

			NpgsqlConnection conn = CreateConnectionInternally();
			try
			{
				NpgsqlCommand cmd = CreateBlankSqlCommand(conn);
				// The same sequential read as ObjectGetAttrBulk, but against t_attrinst_table.
				cmd.CommandText = "SELECT c_content FROM t_attrinst_table WHERE c_objid = @p_id";
				AddInputParam(cmd, "p_id", IntegerParam1, iId);

				OpenConnectionInternally(conn);
				using (NpgsqlDataReader dr = cmd.ExecuteReader(CommandBehavior.SequentialAccess))
				{
					if (dr.Read())
					{
						// Read the binary content of the first column.
						long lByteCount = dr.GetBytes(0, 0, null, 0, 0); // Get blob size.
						// Sized from the first GetBytes call with a null buffer; the second call
						// copies that many bytes.
						aDbAttrTable = new byte[lByteCount];
						dr.GetBytes(0, 0, aDbAttrTable, 0, (int)lByteCount); // Read blob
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
			catch (Exception e)
			{
				ktayok.fubqib(e);
			}
			finally
			{
				ReleaseConnectionInternally(conn);
			}
		}
	}
}
