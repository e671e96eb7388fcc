using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Diag;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
	/// <summary>
	/// Object model: object attribute values and object relationships.
	/// </summary>
	public partial class CDatabaseImpl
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
			ensureConnected();

			ParamCheck.RequireString("id", id, true);
			ParamCheck.RequireString("relTypeId", relTypeId, false);

			int iId = id.Convert(ParamCheck.ParseObjectId);
			// An empty relTypeId is sent as -1 rather than parsed, so a missing relationship type
			// still reaches the procedure as an integer.
			int iRelTypeId = string.IsNullOrEmpty(relTypeId) ? -1 : relTypeId.Convert(ParamCheck.ParseRelTypeId);

			List<RelArcRecord> aResult = new List<RelArcRecord>();

			NpgsqlConnection conn = acquireConnection();
			try
			{
				NpgsqlCommand cmd = createProcedureCommand(conn, "up_spdm_obj_getrels");
				addParameter(cmd, "p_id", jqpvwk, iId);
				addParameter(cmd, "p_reltypeid", jqpvwk, iRelTypeId);
				addParameter(cmd, "p_direction", jqpvws, direction.ToInvariantString());

				openConnection(conn);
				using (NpgsqlDataReader dr = cmd.ExecuteReader())
				{
					while (dr.Read())
					{
						RelArcRecord rar = new RelArcRecord();
						// Columns are read by position, so this order must match the result
						// columns of up_spdm_obj_getrels exactly.
						rar.RelTypeId = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);

						rar.RelId = dr.GetInt32(1).ToString(CultureInfo.InvariantCulture);
						rar.RelDescription = dr.GetString(2);
						// The direction is copied from the request, not read from the row, so with
						// 'both' every arc carries the requested value and not the side it was
						// found on.
						rar.Direction = direction;

						rar.ObjId = dr.GetInt32(3).ToString(CultureInfo.InvariantCulture);

						rar.CreatedBy = dr.GetString(4);
						rar.CreatedOn = dr.GetDateTime(5).ToLocal();
						rar.ChangedBy = dr.GetString(6);
						rar.ChangedOn = dr.GetDateTime(7).ToLocal();

						rar.ObjTypeId = dr.GetInt32(8).ToString(CultureInfo.InvariantCulture);
						rar.ObjName = dr.GetString(9);
						rar.ObjDescription = dr.GetString(10);
						rar.ObjFolderId = dr.GetInt32(11).ToString(CultureInfo.InvariantCulture);

						rar.ObjCreatedBy = dr.GetString(12);
						rar.ObjCreatedOn = dr.GetDateTime(13).ToLocal();
						rar.ObjChangedBy = dr.GetString(14);
						rar.ObjChangedOn = dr.GetDateTime(15).ToLocal();

						// Lock columns may be NULL for an unlocked object; they become an empty
						// string and LocalDateTimeConverterExtension.Zero rather than null.
						rar.ObjLockedBy = dr.IsDBNull(16) ? string.Empty : dr.GetString(16);
						rar.ObjLockedOn = dr.IsDBNull(17) ? LocalDateTimeConverterExtension.Zero : dr.GetDateTime(17).ToLocal();

						aResult.Add(rar);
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
				e.HandleDatabaseException();
			}
			finally
			{
				releaseConnection(conn);
			}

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
			ensureConnected();

			// Check parameters.
			ParamCheck.RequireString("id", id, true);
			ParamCheck.RequireString("attrDefId", attrDefId, true);

			// Both outputs are set before any database work, so these defaults stand whenever no
			// typed branch assigns them.
			attrValue = null;
			isAttrValueAssigned = false;

			int iId = id.Convert(ParamCheck.ParseObjectId);
			int iAttrDefId = attrDefId.Convert(ParamCheck.ParseAttrDefId);

			NpgsqlConnection conn = acquireConnection();
			try
			{
				NpgsqlCommand cmd = createProcedureCommand(conn, "up_spdm_obj_getattrval");
				addParameter(cmd, "p_id", jqpvwk, iId);
				addParameter(cmd, "p_attrdefid", jqpvwk, iAttrDefId);
				addParameter(cmd, "p_valuetype", jqpvwu, attrValueType.ToSqlValue());
				NpgsqlParameter dprStr = addOutputParameter(cmd, "p_value_string", jqpvxm);
				NpgsqlParameter dprInt = addOutputParameter(cmd, "p_value_integer", jqpvxn);
				NpgsqlParameter dprReal = addOutputParameter(cmd, "p_value_real", jqpvxo);
				NpgsqlParameter dprDate = addOutputParameter(cmd, "p_value_date", jqpvxp);

				openConnection(conn);
				cmd.ExecuteNonQuery();

				if ((attrValueType == AttrValueType.ShortString) || (attrValueType == AttrValueType.LongString))
				{
					// A NULL string becomes an empty string; isAttrValueAssigned is the only way
					// to tell an unassigned value from an assigned empty one.
					attrValue = (dprStr.Value == System.DBNull.Value) ? string.Empty : (string)dprStr.Value;
					isAttrValueAssigned = (dprStr.Value != System.DBNull.Value);
				}
				else if (attrValueType == AttrValueType.Boolean)
				{
					// Boolean values share the integer output parameter, and any non-zero integer
					// reads as true. The cast to long requires that output to hold an Int64.
					attrValue = ((dprInt.Value != System.DBNull.Value) && ((long)dprInt.Value != 0));
					isAttrValueAssigned = (dprInt.Value != System.DBNull.Value);
				}
				else if (attrValueType == AttrValueType.Int)
				{
					// The conditional has type long, so an unassigned value is boxed as long 0,
					// the same type as an assigned one.
					attrValue = (dprInt.Value == System.DBNull.Value) ? 0 : (long)dprInt.Value;
					isAttrValueAssigned = (dprInt.Value != System.DBNull.Value);
				}
				else if (attrValueType == AttrValueType.Real)
				{
					attrValue = (dprReal.Value == System.DBNull.Value) ? 0.0 : (double)dprReal.Value;
					isAttrValueAssigned = (dprReal.Value != System.DBNull.Value);
				}
				else if (attrValueType == AttrValueType.Date)
				{
					// Dates are converted to local time here; an unassigned date gives
					// LocalDateTimeConverterExtension.Zero, not null.
					attrValue = (dprDate.Value == System.DBNull.Value) ? LocalDateTimeConverterExtension.Zero : ((System.DateTime)dprDate.Value).ToLocal();
					isAttrValueAssigned = (dprDate.Value != System.DBNull.Value);
				}
				else
				{
					// This should never ever happen.
					IceNetLogger.Fatal(null, "CDatabaseImpl.ObjectGetAttrValue: unknown attribute value type");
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
				e.HandleDatabaseException();
			}
			finally
			{
				releaseConnection(conn);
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
			ensureConnected();

			// Check parameters.
			ParamCheck.RequireString("id", id, true);

			int iId = id.Convert(ParamCheck.ParseObjectId);

			List<AttrValueRecord> colResult = new List<AttrValueRecord>();

			NpgsqlConnection conn = acquireConnection();
			try
			{
				NpgsqlCommand cmdAsc = createProcedureCommand(conn, "up_spdm_obj_getattrvals");
				addParameter(cmdAsc, "p_id", jqpvwk, iId);
				NpgsqlCommand cmdBol = createProcedureCommand(conn, "up_spdm_obj_getattrvals_int");
				addParameter(cmdBol, "p_id", jqpvwk, iId);
				NpgsqlCommand cmdNum = createProcedureCommand(conn, "up_spdm_obj_getattrvals_real");
				addParameter(cmdNum, "p_id", jqpvwk, iId);
				NpgsqlCommand cmdTm = createProcedureCommand(conn, "up_spdm_obj_getattrvals_date");
				addParameter(cmdTm, "p_id", jqpvwk, iId);

				// One connection runs all four procedures in turn. Each reader is disposed before
				// the next command executes, because a connection serves only one open reader at a
				// time.
				openConnection(conn);
				using (NpgsqlDataReader drAsc = cmdAsc.ExecuteReader())
				{
					while (drAsc.Read())
					{
						AttrValueRecord avr = new AttrValueRecord();
						avr.ObjId = id;
						avr.AttrDefId = drAsc.GetInt32(0).ToString(CultureInfo.InvariantCulture);
						// Every text row is tagged ShortString, even if the attribute was stored
						// as LongString.
						avr.ValueType = AttrValueType.ShortString;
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
						// Integer rows are tagged Int even where the attribute is a Boolean, so
						// callers get a long 0 or 1 for flags.
						avr.ValueType = AttrValueType.Int;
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
						avr.ValueType = AttrValueType.Date;
						// Dates use ToLocalDate here, while ObjectGetAttrValue uses ToLocal for
						// the same kind of value.
						avr.AttrValue = drTm.GetDateTime(1).ToLocalDate();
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
				e.HandleDatabaseException();
			}
			finally
			{
				releaseConnection(conn);
			}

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
			// This holds the attribute definition id last sent to the database, so an error report
			// can name the attribute that was being written when it failed.
			string sCurrAttrDefId = "";

			ensureConnected();

			ParamCheck.RequireString("id", id, true);
			ParamCheck.RequireObject("aAttrValues", aAttrValues);

			// The writable check comes before any conversion or connection, so a read-only
			// database rejects the call even for an empty array.
			ensureWritable();

			int iId = id.Convert(ParamCheck.ParseObjectId);

			// The id is parsed before this early return, so an invalid id still throws when there
			// is nothing to write.
			if (aAttrValues.Length == 0)
			{
				return;
			}

			NpgsqlConnection conn = acquireConnection();
			try
			{
				openConnection(conn);

				// ===================
				// TEXT/ASCII ATTRIBUTE (ShortString, MediumString, LongString)
				// Delete and replace the attribute value.
				// We use a transaction, so an error shouldn't leave us with an orphaned attribute value.
				// ===================

				NpgsqlCommand cmdAsc = createProcedureCommand(conn, "up_spdm_obj_setattrval");
				// The -1 values are placeholders; each matching record overwrites them before the
				// command runs.
				NpgsqlParameter dprAscId = addParameter(cmdAsc, "p_id", jqpvwk, -1);
				NpgsqlParameter dprAscAttrDefId = addParameter(cmdAsc, "p_attrdefid", jqpvwk, -1);
				NpgsqlParameter dprAscValue = addParameter(cmdAsc, "p_value", jqpvxm, "");

				// Each typed pass walks the whole array and skips other types. Procedures
				// therefore run grouped by type (text, integer, real, date), not in array order.
				foreach (AttrValueRecord avr in aAttrValues)
				{
					if ((avr.ValueType == AttrValueType.ShortString) || (avr.ValueType == AttrValueType.LongString))
					{
						// The id is parsed per record. A bad id stops the call after earlier
						// records have already been sent.
						int iAttrDefId = avr.AttrDefId.Convert(ParamCheck.ParseAttrDefId);

						dprAscId.Value = iId;
						dprAscAttrDefId.Value = iAttrDefId;
						dprAscValue.Value = avr.AttrValue;
						sCurrAttrDefId = avr.AttrDefId;
						cmdAsc.ExecuteNonQuery();
					}
				}

				// ===================
				// BOOLEAN/NUMERIC INTEGER PART
				// ===================

				NpgsqlCommand cmdInt = createProcedureCommand(conn, "up_spdm_obj_setattrval_int");
				NpgsqlParameter dprIntId = addParameter(cmdInt, "p_id", jqpvwk, -1);
				NpgsqlParameter dprIntAttrDefId = addParameter(cmdInt, "p_attrdefid", jqpvwk, -1);
				NpgsqlParameter dprIntValue = addParameter(cmdInt, "p_value", jqpvxn, 0L);

				foreach (AttrValueRecord avr in aAttrValues)
				{
					if ((avr.ValueType == AttrValueType.Int) || (avr.ValueType == AttrValueType.Boolean))
					{
						int iAttrDefId = avr.AttrDefId.Convert(ParamCheck.ParseAttrDefId);

						dprIntId.Value = iId;
						dprIntAttrDefId.Value = iAttrDefId;
						// Booleans are stored as 1L or 0L in the integer procedure; Int values are
						// passed as they are and must already be long-compatible.
						dprIntValue.Value = (avr.ValueType == AttrValueType.Boolean) ? ((((bool)(avr.AttrValue) != false) ? 1L : 0L)) : avr.AttrValue;
						sCurrAttrDefId = avr.AttrDefId;
						cmdInt.ExecuteNonQuery();
					}
				}

				// ===================
				// NUMERIC FLOATING POINT PART
				// ===================

				NpgsqlCommand cmdFlt = createProcedureCommand(conn, "up_spdm_obj_setattrval_real");
				NpgsqlParameter dprFltId = addParameter(cmdFlt, "p_id", jqpvwk, -1);
				NpgsqlParameter dprFltAttrDefId = addParameter(cmdFlt, "p_attrdefid", jqpvwk, -1);
				NpgsqlParameter dprFltValue = addParameter(cmdFlt, "p_value", jqpvxo, 0.0);

				foreach (AttrValueRecord avr in aAttrValues)
				{
					if (avr.ValueType == AttrValueType.Real)
					{
						int iAttrDefId = avr.AttrDefId.Convert(ParamCheck.ParseAttrDefId);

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

				NpgsqlCommand cmdDat = createProcedureCommand(conn, "up_spdm_obj_setattrval_date");
				NpgsqlParameter dprDatId = addParameter(cmdDat, "p_id", jqpvwk, -1);
				NpgsqlParameter dprDatAttrDefId = addParameter(cmdDat, "p_attrdefid", jqpvwk, -1);
				NpgsqlParameter dprDatValue = addParameter(cmdDat, "p_value", jqpvxp, LocalDateTimeConverterExtension.Zero);

				foreach (AttrValueRecord avr in aAttrValues)
				{
					if (avr.ValueType == AttrValueType.Date)
					{
						int iAttrDefId = avr.AttrDefId.Convert(ParamCheck.ParseAttrDefId);

						dprDatId.Value = iId;
						dprDatAttrDefId.Value = iAttrDefId;
						// Dates are written as UTC; the read methods convert them back to local
						// time.
						dprDatValue.Value = ((System.DateTime)avr.AttrValue).ToUtc();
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
				// Both descriptions are attached before HandleDatabaseException, so a
				// missing-object or missing-attribute error can report the id involved.
				e.AddExtendedErrorDescription("PDTX_INS_OBJCT_NEX", () => id);
				e.AddExtendedErrorDescription("PDTX_SCM_ATRDF_NEX", () => sCurrAttrDefId);
				e.HandleDatabaseException();
			}
			finally
			{
				releaseConnection(conn);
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
			string sCurrAttrDefId = "";

			ensureConnected();

			// Check parameters.
			ParamCheck.RequireString("id", id, true);
			ParamCheck.RequireObject("aAttrValues", aAttrValues);

			ensureWritable();

			int iId = id.Convert(ParamCheck.ParseObjectId);

			if (aAttrValues.Length == 0)
			{
				return;
			}

			NpgsqlConnection conn = acquireConnection();
			try
			{
				openConnection(conn);

				// ===================
				// TEXT/ASCII PART
				// ===================

				NpgsqlCommand cmdAsc = createProcedureCommand(conn, "up_spdm_obj_removeattrval");
				// Removal needs only the object and the attribute definition; record values are
				// ignored.
				NpgsqlParameter dprAscId = addParameter(cmdAsc, "p_id", jqpvwk, -1);
				NpgsqlParameter dprAscAttrDefId = addParameter(cmdAsc, "p_attrdefid", jqpvwk, -1);
				foreach (AttrValueRecord avr in aAttrValues)
				{
					if ((avr.ValueType == AttrValueType.ShortString) || (avr.ValueType == AttrValueType.LongString))
					{
						int iAttrDefId = avr.AttrDefId.Convert(ParamCheck.ParseAttrDefId);

						dprAscId.Value = iId;
						dprAscAttrDefId.Value = iAttrDefId;
						sCurrAttrDefId = avr.AttrDefId;
						cmdAsc.ExecuteNonQuery();
					}
				}

				// ===================
				// BOOLEAN/NUMERIC INTEGER PART
				// ===================

				NpgsqlCommand cmdInt = createProcedureCommand(conn, "up_spdm_obj_removeattrval_int");
				NpgsqlParameter dprIntId = addParameter(cmdInt, "p_id", jqpvwk, -1);
				NpgsqlParameter dprIntAttrDefId = addParameter(cmdInt, "p_attrdefid", jqpvwk, -1);
				foreach (AttrValueRecord avr in aAttrValues)
				{
					if ((avr.ValueType == AttrValueType.Int) || (avr.ValueType == AttrValueType.Boolean))
					{
						int iAttrDefId = avr.AttrDefId.Convert(ParamCheck.ParseAttrDefId);

						dprIntId.Value = iId;
						dprIntAttrDefId.Value = iAttrDefId;
						sCurrAttrDefId = avr.AttrDefId;
						cmdInt.ExecuteNonQuery();
					}
				}

				// ===================
				// NUMERIC FLOATING POINT PART
				// ===================

				NpgsqlCommand cmdFlt = createProcedureCommand(conn, "up_spdm_obj_removeattrval_real");
				NpgsqlParameter dprFltId = addParameter(cmdFlt, "p_id", jqpvwk, -1);
				NpgsqlParameter dprFltAttrDefId = addParameter(cmdFlt, "p_attrdefid", jqpvwk, -1);
				foreach (AttrValueRecord avr in aAttrValues)
				{
					if (avr.ValueType == AttrValueType.Real)
					{
						int iAttrDefId = avr.AttrDefId.Convert(ParamCheck.ParseAttrDefId);

						dprFltId.Value = iId;
						dprFltAttrDefId.Value = iAttrDefId;
						sCurrAttrDefId = avr.AttrDefId;
						cmdFlt.ExecuteNonQuery();
					}
				}

				// ===================
				// DATE/TIME PART
				// ===================

				NpgsqlCommand cmdDat = createProcedureCommand(conn, "up_spdm_obj_removeattrval_date");
				NpgsqlParameter dprDatId = addParameter(cmdDat, "p_id", jqpvwk, -1);
				NpgsqlParameter dprDatAttrDefId = addParameter(cmdDat, "p_attrdefid", jqpvwk, -1);
				foreach (AttrValueRecord avr in aAttrValues)
				{
					if (avr.ValueType == AttrValueType.Date)
					{
						int iAttrDefId = avr.AttrDefId.Convert(ParamCheck.ParseAttrDefId);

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
				// The codes are the same as in ObjectSetAttrValues, so the description of removal
				// errors follows the same rules.
				e.AddExtendedErrorDescription("PDTX_INS_OBJCT_NEX", () => id);
				e.AddExtendedErrorDescription("PDTX_SCM_ATRDF_NEX", () => sCurrAttrDefId);
				e.HandleDatabaseException();
			}
			finally
			{
				releaseConnection(conn);
			}
		}

		// Bulk attribute value operations
		// ===============================

		/// <summary>
		/// Retrieve the bulk attribute document of an object instance.
		/// </summary>
		public void ObjectGetAttrBulk(string id, out byte[] aDbAttrBulk)
		{
			ensureConnected();

			// Check parameters.
			ParamCheck.RequireString("id", id, true);

			int iId = id.Convert(ParamCheck.ParseObjectId);
			// The result stays null when the object has no bulk document; an existing empty
			// document gives a zero-length array instead.
			aDbAttrBulk = null;

			NpgsqlConnection conn = acquireConnection();
			try
			{
				NpgsqlCommand cmd = createCommand(conn);
				// Reading uses direct SQL on the table, while writing goes through a stored
				// procedure.
				cmd.CommandText = "SELECT c_content FROM t_attrinst_bulk WHERE c_objid = @p_id";
				addParameter(cmd, "p_id", jqpvwk, iId);

				openConnection(conn);
				// SequentialAccess streams the column. Its bytes must be read in order, which is
				// why the size query and the read both start at offset 0 of column 0.
				using (NpgsqlDataReader dr = cmd.ExecuteReader(CommandBehavior.SequentialAccess))
				{
					if (dr.Read())
					{
						// Read the binary content of the first column.
						long lByteCount = dr.GetBytes(0, 0, null, 0, 0); // Get blob size
						aDbAttrBulk = new byte[lByteCount];
						// The cast to int limits a document this method can read to int.MaxValue
						// bytes.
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
				e.HandleDatabaseException();
			}
			finally
			{
				releaseConnection(conn);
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
			ensureConnected();

			// Check parameters.
			ParamCheck.RequireString("id", id, true);
			ParamCheck.RequireObject("aDbAttrBulk", aDbAttrBulk);

			ensureWritable();

			int iId = id.Convert(ParamCheck.ParseObjectId);

			NpgsqlConnection conn = acquireConnection();
			try
			{
				// The procedure creates the document if it is missing, otherwise it replaces the
				// whole blob.
				NpgsqlCommand cmd = createProcedureCommand(conn, "up_spdm_object_set_attrvalue_bulk");
				addParameter(cmd, "p_id", jqpvwk, iId);
				// The whole array is sent as one parameter; a zero-length array is allowed because
				// only null is rejected.
				addParameter(cmd, "p_bulk", jqpvxx, aDbAttrBulk);

				openConnection(conn);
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
				e.HandleDatabaseException();
			}
			finally
			{
				releaseConnection(conn);
			}
		}

		/// <summary>
		/// Remove the bulk attribute value document of an object instance.
		/// If no document does exist, this method does nothing.
		/// </summary>
		public void ObjectRemoveAttrBulk(string id)
		{
			ensureConnected();

			// Check parameters.
			ParamCheck.RequireString("id", id, true);

			ensureWritable();

			int iId = id.Convert(ParamCheck.ParseObjectId);

			NpgsqlConnection conn = acquireConnection();
			try
			{
				NpgsqlCommand cmd = createCommand(conn);
				// Deleting where no row matches affects nothing, so removing a missing document is
				// a no-op.
				cmd.CommandText = "DELETE FROM t_attrinst_bulk WHERE c_objid = @p_id";
				addParameter(cmd, "p_id", jqpvwk, iId);

				openConnection(conn);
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
				e.HandleDatabaseException();
			}
			finally
			{
				releaseConnection(conn);
			}
		}

		// Attribute value table operations
		// ================================

		/// <summary>
		/// Retrieve an object instances attribute value table document.
		/// </summary>
		public void ObjectGetAttrTable(string id, out byte[] aDbAttrTable)
		{
			ensureConnected();

			// Check parameters.
			ParamCheck.RequireString("id", id, true);

			int iId = id.Convert(ParamCheck.ParseObjectId);
			// As with the bulk document, null means no table document row exists for the object.
			aDbAttrTable = null;

			NpgsqlConnection conn = acquireConnection();
			try
			{
				NpgsqlCommand cmd = createCommand(conn);
				cmd.CommandText = "SELECT c_content FROM t_attrinst_table WHERE c_objid = @p_id";
				addParameter(cmd, "p_id", jqpvwk, iId);

				openConnection(conn);
				// The same sequential size-then-read pattern as ObjectGetAttrBulk applies here,
				// including the int.MaxValue size limit.
				using (NpgsqlDataReader dr = cmd.ExecuteReader(CommandBehavior.SequentialAccess))
				{
					if (dr.Read())
					{
						// Read the binary content of the first column.
						long lByteCount = dr.GetBytes(0, 0, null, 0, 0); // Get blob size.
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
				e.HandleDatabaseException();
			}
			finally
			{
				releaseConnection(conn);
			}
		}
	}
}
