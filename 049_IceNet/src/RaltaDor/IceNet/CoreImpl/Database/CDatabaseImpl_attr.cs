/*
 * Implements the object relation and attribute part of SqlDatabase on SQL Server. Each public
 * method checks its string ids, parses them to ints and takes a connection from GetConnection. It
 * then runs one stored procedure or text command, maps the results back to records with string
 * ids, and hands the connection to DbClose in a finally block. The typed-value methods route every
 * value to one of four groups of procedures: string (also Enum), integer (also Bool), real and
 * date. Write methods call EnsureConnectionInTransaction before any database work, while reads do
 * not. Exceptions of the two library types pass through unchanged, and every other exception goes
 * to CSqlUtil helpers.
 */
namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    using Microsoft.Data.SqlClient;
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Database.Implementation;
    using RaltaDor.IceNet.Core.Database.Query;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Runtime;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlTypes;
    using System.Globalization;

    public partial class SqlDatabase : IDatabase, ICommandFactory
    {
        #region Object Implementation
        /// <summary>
        /// Lists the relation arcs of object id in the given direction, optionally limited to one
        /// relation type. Each row of up_spdm_obj_getrels becomes one RelArcRecord, in the order
        /// the rows arrive.
        /// </summary>
        public void ObjectGetRels(string id, string relTypeId, RelDirection direction, out RelArcRecord[] aArcs)
        {
            this.EnsureConnectionString();
            CDatabase.CheckToken("id", id, true);
            CDatabase.CheckToken("relTypeId", relTypeId, false);
            int _id = CSqlUtil.ToInt(id, CDatabase.ThrowInvalidId);
            // A null or empty relTypeId is not parsed but sent as -1, so leaving out the type
            // never trips the invalid-id check that a malformed type id would.
            int _relTypeId = String.IsNullOrEmpty(relTypeId) ? -1 : CSqlUtil.ToInt(relTypeId, CDatabase.ThrowInvalidRelTypeId);
            List<RelArcRecord> arcs = new List<RelArcRecord>();
            SqlConnection sqlConnection = this.GetConnection();
            try
            {
                SqlCommand sqlCommand = this.DbCreateProcCommand(sqlConnection, "up_spdm_obj_getrels");
                this.DbCreateParameter(sqlCommand, "@id", xsbynebqtoqi, _id);
                this.DbCreateParameter(sqlCommand, "@reltypeid", xsbynebqtoqi, _relTypeId);
                // Direction reaches the procedure through CSqlUtil.DirectionToDb, and the
                // unconverted argument is also copied onto every returned arc instead of being
                // read back from the row.
                this.DbCreateParameter(sqlCommand, "@direction", xsbynebqtoqq, CSqlUtil.DirectionToDb(direction));
                this.DbOpen(sqlConnection);
                using (SqlDataReader reader = sqlCommand.ExecuteReader())
                {
                    // Columns are read by ordinal: 0 to 7 fill the relation fields and 8 to 17 the
                    // Obj fields. If the procedure's column order changes, values land in the
                    // wrong fields or the typed getters throw.
                    while (reader.Read())
                    {
                        RelArcRecord arc = default(RelArcRecord);
                        // Integer ids become invariant-culture strings, so 1234 always yields
                        // "1234" whatever the current thread culture is.
                        arc.RelTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        arc.RelId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        arc.RelDescription = reader.GetString(2);
                        arc.Direction = direction;
                        arc.ObjId = reader.GetInt32(3).ToString(CultureInfo.InvariantCulture);
                        arc.CreatedBy = reader.GetString(4);
                        // Relation and object timestamps go through CDateTimeConvert.ToLocalTime,
                        // unlike attribute date values later in this file, which only go through
                        // SpecifyLocal.
                        arc.CreatedOn = CDateTimeConvert.ToLocalTime(reader.GetDateTime(5));
                        arc.ChangedBy = reader.GetString(6);
                        arc.ChangedOn = CDateTimeConvert.ToLocalTime(reader.GetDateTime(7));
                        arc.ObjTypeId = reader.GetInt32(8).ToString(CultureInfo.InvariantCulture);
                        arc.ObjName = reader.GetString(9);
                        arc.ObjDescription = reader.GetString(10);
                        arc.ObjFolderId = reader.GetInt32(11).ToString(CultureInfo.InvariantCulture);
                        arc.ObjCreatedBy = reader.GetString(12);
                        arc.ObjCreatedOn = CDateTimeConvert.ToLocalTime(reader.GetDateTime(13));
                        arc.ObjChangedBy = reader.GetString(14);
                        arc.ObjChangedOn = CDateTimeConvert.ToLocalTime(reader.GetDateTime(15));
                        // Only the lock columns 16 and 17 are null-checked; an object with no lock
                        // yields an empty ObjLockedBy and CDateTimeConvert.MinValue for
                        // ObjLockedOn.
                        arc.ObjLockedBy = reader.IsDBNull(16) ? "" : reader.GetString(16);
                        arc.ObjLockedOn = reader.IsDBNull(17) ? CDateTimeConvert.MinValue : CDateTimeConvert.ToLocalTime(reader.GetDateTime(17));
                        arcs.Add(arc);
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
            catch (Exception exc)
            {
                CSqlUtil.HandleException(exc);
            }
            finally
            {
                // DbClose runs on every exit from the try, pairing with the GetConnection call
                // made before it.
                this.DbClose(sqlConnection);
            }
            // The out array is built after the finally block from the collected rows; when the
            // procedure returns no rows it is empty, not null.
            aArcs = arcs.ToArray();
        }

        /// <summary>
        /// Reads one attribute value of one object through output parameters. When nothing is
        /// stored it returns a default for the type together with isAttrValueAssigned false.
        /// </summary>
        public void ObjectGetAttrValue(string id, string attrDefId, AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned)
        {
            this.EnsureConnectionString();
            CDatabase.CheckToken("id", id, true);
            CDatabase.CheckToken("attrDefId", attrDefId, true);
            //
            attrValue = null; 
            // Both out parameters get values before any call that can throw, so they are
            // definitely assigned on every path through the try and catch blocks.
            isAttrValueAssigned = false;
            //
            int _id = CSqlUtil.ToInt(id, CDatabase.ThrowInvalidId);
            int _attrDefId = CSqlUtil.ToInt(attrDefId, CDatabase.ThrowInvalidAttrDefId);
            SqlConnection sqlConnection = this.GetConnection();
            try
            {
                SqlCommand sqlCommand = this.DbCreateProcCommand(sqlConnection, "up_spdm_obj_getattrval");
                this.DbCreateParameter(sqlCommand, "@id", xsbynebqtoqi, _id);
                this.DbCreateParameter(sqlCommand, "@attrdefid", xsbynebqtoqi, _attrDefId);
                // The value type is sent to the procedure, and all four output parameters are
                // declared whatever that type is; after execution only the one that matches
                // attrValueType is read.
                this.DbCreateParameter(sqlCommand, "@valuetype", xsbynebqtoqs, CSqlUtil.ValueTypeToDb(attrValueType));
                //
                var pStrValue = this.DbCreateParameterOut(sqlCommand, "@value_string", xsbynebqtork);
                var pIntValue = this.DbCreateParameterOut(sqlCommand, "@value_integer", xsbynebqtorl);
                var pRealValue = this.DbCreateParameterOut(sqlCommand, "@value_real", xsbynebqtorm);
                var pDateValue = this.DbCreateParameterOut(sqlCommand, "@value_date", xsbynebqtorn);
                //
                this.DbOpen(sqlConnection);
                sqlCommand.ExecuteNonQuery();
                // Enum shares the string output and Bool the integer output. For example, an
                // Integer attribute with no stored value gives 0L with isAttrValueAssigned false,
                // while a stored 0 gives 0L with true.
                if (attrValueType == AttrValueType.String || attrValueType == AttrValueType.Enum)
                {
                    attrValue = Convert.IsDBNull(pStrValue.Value) ? "" : (string)pStrValue.Value;
                    isAttrValueAssigned = !Convert.IsDBNull(pStrValue.Value);
                }
                else if (attrValueType == AttrValueType.Bool)
                {
                    // Any nonzero integer reads as true, so 2 becomes true; the unboxing cast
                    // needs the output value to be a boxed long.
                    attrValue = !Convert.IsDBNull(pIntValue.Value) && ((long)pIntValue.Value != 0L);
                    isAttrValueAssigned = !Convert.IsDBNull(pIntValue.Value);
                }
                else if (attrValueType == AttrValueType.Integer)
                {
                    attrValue = Convert.IsDBNull(pIntValue.Value) ? 0L : (long)pIntValue.Value;
                    isAttrValueAssigned = !Convert.IsDBNull(pIntValue.Value);
                }
                else if (attrValueType == AttrValueType.Real)
                {
                    attrValue = Convert.IsDBNull(pRealValue.Value) ? 0.0 : (double)pRealValue.Value;
                    isAttrValueAssigned = !Convert.IsDBNull(pRealValue.Value);
                }
                else if (attrValueType == AttrValueType.DateTime)
                {
                    // Stored dates are only marked local by SpecifyLocal, not converted; a missing
                    // date returns CDateTimeConvert.MinValue.
                    attrValue = Convert.IsDBNull(pDateValue.Value) ? CDateTimeConvert.MinValue : CDateTimeConvert.SpecifyLocal((DateTime)pDateValue.Value);
                    isAttrValueAssigned = !Convert.IsDBNull(pDateValue.Value);
                }
                else
                {
                    // A value type outside the five handled above ends in
                    // CRuntimeErrorHandler.ThrowRuntimeError, after the procedure has already run.
                    CRuntimeErrorHandler.ThrowRuntimeError(null, "CDatabaseImpl.ObjectGetAttrValue: unknown attribute value type");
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
            catch (Exception exc)
            {
                CSqlUtil.HandleException(exc);
            }
            finally
            {
                this.DbClose(sqlConnection);
            }
        }

        /// <summary>
        /// Loads every stored typed value of an object. up_spdm_obj_getattrvals returns four result
        /// sets, which are read in the fixed order string, integer, real, date; each row holds the
        /// definition id in column 0 and the value in column 1.
        /// </summary>
        public void ObjectGetAttrValues(string id, out AttrValueRecord[] aAttrValues)
        {
            this.EnsureConnectionString();
            CDatabase.CheckToken("id", id, true);
            //
            int _id = CSqlUtil.ToInt(id, CDatabase.ThrowInvalidId);
            List<AttrValueRecord> attrValues = new List<AttrValueRecord>();
            SqlConnection sqlConnection = this.GetConnection();
            try
            {
                SqlCommand sqlCommand = this.DbCreateProcCommand(sqlConnection, "up_spdm_obj_getattrvals");
                this.DbCreateParameter(sqlCommand, "@id", xsbynebqtoqi, _id);
                this.DbOpen(sqlConnection);
                using (SqlDataReader reader = sqlCommand.ExecuteReader())
                {
                    // character
                    while (reader.Read())
                    {
                        AttrValueRecord attrValue = default(AttrValueRecord);
                        // ObjId is the caller's id string exactly as given, not a value read from
                        // the row.
                        attrValue.ObjId = id;
                        attrValue.AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        // Each record is typed only by the result set it came from, so this method
                        // never produces an Enum or Bool value type.
                        attrValue.ValueType = AttrValueType.String;
                        attrValue.AttrValue = reader.GetString(1);
                        attrValues.Add(attrValue);
                    }
                    // NextResult moves on to the next set. The four loops must follow the
                    // procedure's set order, or values get the wrong type and GetInt64, GetDouble
                    // or GetDateTime throws.
                    reader.NextResult();
                    // integer
                    while (reader.Read())
                    {
                        AttrValueRecord attrValue = default(AttrValueRecord);
                        attrValue.ObjId = id;
                        attrValue.AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        attrValue.ValueType = AttrValueType.Integer;
                        // Integers are read as 64-bit, matching the long that ObjectGetAttrValue
                        // expects from its integer output.
                        attrValue.AttrValue = reader.GetInt64(1);
                        attrValues.Add(attrValue);
                    }
                    reader.NextResult();
                    // float
                    while (reader.Read())
                    {
                        AttrValueRecord attrValue = default(AttrValueRecord);
                        attrValue.ObjId = id;
                        attrValue.AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        attrValue.ValueType = AttrValueType.Real;
                        attrValue.AttrValue = reader.GetDouble(1);
                        attrValues.Add(attrValue);
                    }
                    reader.NextResult();
                    // date
                    while (reader.Read())
                    {
                        AttrValueRecord attrValue = default(AttrValueRecord);
                        attrValue.ObjId = id;
                        attrValue.AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        attrValue.ValueType = AttrValueType.DateTime;
                        // Dates get the same SpecifyLocal treatment as in ObjectGetAttrValue, with
                        // no time-zone conversion.
                        attrValue.AttrValue = CDateTimeConvert.SpecifyLocal(reader.GetDateTime(1));
                        attrValues.Add(attrValue);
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
            catch (Exception exc)
            {
                CSqlUtil.HandleException(exc);
            }
            finally
            {
                this.DbClose(sqlConnection);
            }
            aAttrValues = attrValues.ToArray();
        }

        /// <summary>
        /// Writes typed attribute values of one object. Each record goes to the set procedure for
        /// its value group, with the object id parsed once and reused for every call.
        /// </summary>
        public void ObjectSetAttrValues(string id, AttrValueRecord[] aAttrValues)
        {
            this.EnsureConnectionString();
            CDatabase.CheckToken("id", id, true);
            CDatabase.CheckArray("aAttrValues", aAttrValues);
            //
            this.EnsureConnectionInTransaction();
            int _id = CSqlUtil.ToInt(id, CDatabase.ThrowInvalidId);
            if (aAttrValues.Length == 0)
            {
                return;
            }
            SqlConnection sqlConnection = this.GetConnection();
            string attrDefId = "";
            try
            {
                // The connection is opened once, before the four commands are created, and all
                // four run on it in turn.
                this.DbOpen(sqlConnection);
                // Each command is built once with placeholder parameter values and then reused;
                // only the parameter values change from one record to the next.
                SqlCommand stmtStr = this.DbCreateProcCommand(sqlConnection, "up_spdm_obj_setattrval");
                SqlParameter idStr = this.DbCreateParameter(stmtStr, "@id", xsbynebqtoqi, -1);
                SqlParameter attrDefIdStr = this.DbCreateParameter(stmtStr, "@attrdefid", xsbynebqtoqi, -1);
                SqlParameter valueStr = this.DbCreateParameter(stmtStr, "@value", xsbynebqtork, "");
                // Four passes over the same array, one per value group, so writes happen grouped
                // and not in array order: String and Enum first, then Integer and Bool, then Real,
                // then DateTime. A record whose type fits none of the four checks is not sent.
                foreach (AttrValueRecord attrValue in aAttrValues)
                {
                    if (attrValue.ValueType == AttrValueType.String || attrValue.ValueType == AttrValueType.Enum)
                    {
                        int _attrDefId = CSqlUtil.ToInt(attrValue.AttrDefId, CDatabase.ThrowInvalidAttrDefId);
                        idStr.Value = _id;
                        attrDefIdStr.Value = _attrDefId;
                        valueStr.Value = attrValue.AttrValue;
                        // attrDefId follows the record being written, so if this execution fails
                        // the catch block can name that definition in the not-exists error.
                        attrDefId = attrValue.AttrDefId;
                        stmtStr.ExecuteNonQuery();
                    }
                }
                SqlCommand stmtInt = this.DbCreateProcCommand(sqlConnection, "up_spdm_obj_setattrval_int");
                SqlParameter idInt = this.DbCreateParameter(stmtInt, "@id", xsbynebqtoqi, -1);
                SqlParameter attrDefIdInt = this.DbCreateParameter(stmtInt, "@attrdefid", xsbynebqtoqi, -1);
                SqlParameter valueInt = this.DbCreateParameter(stmtInt, "@value", xsbynebqtorl, 0L);
                foreach (AttrValueRecord attrValue in aAttrValues)
                {
                    if (attrValue.ValueType == AttrValueType.Integer || attrValue.ValueType == AttrValueType.Bool)
                    {
                        int _attrDefId = CSqlUtil.ToInt(attrValue.AttrDefId, CDatabase.ThrowInvalidAttrDefId);
                        idInt.Value = _id;
                        attrDefIdInt.Value = _attrDefId;
                        // ObjectGetAttrValue turns the stored 1 or 0 back into a bool by testing
                        // for nonzero, so true becomes 1L here and reads back as true.
                        valueInt.Value = (attrValue.ValueType == AttrValueType.Bool) ? ((bool)attrValue.AttrValue ? 1L : 0L) : attrValue.AttrValue; // convert boolean to int value!
                        attrDefId = attrValue.AttrDefId;
                        stmtInt.ExecuteNonQuery();
                    }
                }
                SqlCommand stmtReal = this.DbCreateProcCommand(sqlConnection, "up_spdm_obj_setattrval_real");
                SqlParameter idReal = this.DbCreateParameter(stmtReal, "@id", xsbynebqtoqi, -1);
                SqlParameter attrDefIdReal = this.DbCreateParameter(stmtReal, "@attrdefid", xsbynebqtoqi, -1);
                SqlParameter valueReal = this.DbCreateParameter(stmtReal, "@value", xsbynebqtorm, 0.0);
                foreach (AttrValueRecord attrValue in aAttrValues)
                {
                    if (attrValue.ValueType == AttrValueType.Real)
                    {
                        int _attrDefId = CSqlUtil.ToInt(attrValue.AttrDefId, CDatabase.ThrowInvalidAttrDefId);
                        idReal.Value = _id;
                        attrDefIdReal.Value = _attrDefId;
                        valueReal.Value = attrValue.AttrValue;
                        attrDefId = attrValue.AttrDefId;
                        stmtReal.ExecuteNonQuery();
                    }
                }
                SqlCommand stmtDate = this.DbCreateProcCommand(sqlConnection, "up_spdm_obj_setattrval_date");
                SqlParameter idDate = this.DbCreateParameter(stmtDate, "@id", xsbynebqtoqi, -1);
                SqlParameter attrDefIdDate = this.DbCreateParameter(stmtDate, "@attrdefid", xsbynebqtoqi, -1);
                SqlParameter valueDate = this.DbCreateParameter(stmtDate, "@value", xsbynebqtorn, CDateTimeConvert.MinValue);
                foreach (AttrValueRecord attrValue in aAttrValues)
                {
                    if (attrValue.ValueType == AttrValueType.DateTime)
                    {
                        int _attrDefId = CSqlUtil.ToInt(attrValue.AttrDefId, CDatabase.ThrowInvalidAttrDefId);
                        idDate.Value = _id;
                        attrDefIdDate.Value = _attrDefId;
                        valueDate.Value = attrValue.AttrValue; // is local, do not convert to utc!
                        // Values earlier than SqlDateTime.MinValue, the earliest value SqlDateTime
                        // can hold, are clamped to it; for example, DateTime.MinValue is sent as
                        // SqlDateTime.MinValue.
                        if ((DateTime)attrValue.AttrValue < (DateTime)SqlDateTime.MinValue)
                        {
                            valueDate.Value = SqlDateTime.MinValue;
                        }
                        attrDefId = attrValue.AttrDefId;
                        stmtDate.ExecuteNonQuery();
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
            catch (Exception exc)
            {
                // Database error codes are mapped to library errors. The object-not-exists code
                // reports id, and the attribute-definition code reports attrDefId, which holds the
                // last definition id assigned before the failure, or "" if none was reached. Other
                // exceptions fall through to HandleException.
                CSqlUtil.HandleErrorCode(exc, "PDTX_INS_OBJCT_NEX", () =>
                {
                    CDatabase.ThrowObjectNotExists(exc, id);
                });
                CSqlUtil.HandleErrorCode(exc, "PDTX_SCM_ATRDF_NEX", () =>
                {
                    CDatabase.ThrowAttrDefNotExists(exc, attrDefId);
                });
                CSqlUtil.HandleException(exc);
            }
            finally
            {
                this.DbClose(sqlConnection);
            }
        }

        /// <summary>
        /// Removes typed attribute values of one object. It mirrors ObjectSetAttrValues with the
        /// same type groups, pass order, empty-array return and error mapping, but it uses only
        /// each record's definition id and type, never its value.
        /// </summary>
        public void ObjectRemoveAttrValues(string id, AttrValueRecord[] aAttrValues)
        {
            this.EnsureConnectionString();
            CDatabase.CheckToken("id", id, true);
            CDatabase.CheckArray("aAttrValues", aAttrValues);
            //
            this.EnsureConnectionInTransaction();
            int _id = CSqlUtil.ToInt(id, CDatabase.ThrowInvalidId);
            if (aAttrValues.Length == 0)
            {
                return;
            }
            SqlConnection sqlConnection = this.GetConnection();
            string attrDefId = "";
            try
            {
                this.DbOpen(sqlConnection);
                SqlCommand stmtStr = this.DbCreateProcCommand(sqlConnection, "up_spdm_obj_removeattrval");
                SqlParameter idStr = this.DbCreateParameter(stmtStr, "@id", xsbynebqtoqi, -1);
                SqlParameter attrDefIdStr = this.DbCreateParameter(stmtStr, "@attrdefid", xsbynebqtoqi, -1);
                foreach (AttrValueRecord attrValue in aAttrValues)
                {
                    // Enum values are removed through the string procedure and Bool values through
                    // the integer one, the same groups under which ObjectSetAttrValues stores
                    // them.
                    if (attrValue.ValueType == AttrValueType.String || attrValue.ValueType == AttrValueType.Enum)
                    {
                        int _attrDefId = CSqlUtil.ToInt(attrValue.AttrDefId, CDatabase.ThrowInvalidAttrDefId);
                        idStr.Value = _id;
                        attrDefIdStr.Value = _attrDefId;
                        attrDefId = attrValue.AttrDefId;
                        stmtStr.ExecuteNonQuery();
                    }
                }
                SqlCommand stmtInt = this.DbCreateProcCommand(sqlConnection, "up_spdm_obj_removeattrval_int");
                SqlParameter idInt = this.DbCreateParameter(stmtInt, "@id", xsbynebqtoqi, -1);
                SqlParameter attrDefIdInt = this.DbCreateParameter(stmtInt, "@attrdefid", xsbynebqtoqi, -1);
                foreach (AttrValueRecord attrValue in aAttrValues)
                {
                    if (attrValue.ValueType == AttrValueType.Integer || attrValue.ValueType == AttrValueType.Bool)
                    {
                        int _attrDefId = CSqlUtil.ToInt(attrValue.AttrDefId, CDatabase.ThrowInvalidAttrDefId);
                        idInt.Value = _id;
                        attrDefIdInt.Value = _attrDefId;
                        attrDefId = attrValue.AttrDefId;
                        stmtInt.ExecuteNonQuery();
                    }
                }
                SqlCommand stmtReal = this.DbCreateProcCommand(sqlConnection, "up_spdm_obj_removeattrval_real");
                SqlParameter idReal = this.DbCreateParameter(stmtReal, "@id", xsbynebqtoqi, -1);
                SqlParameter attrDefIdReal = this.DbCreateParameter(stmtReal, "@attrdefid", xsbynebqtoqi, -1);
                foreach (AttrValueRecord attrValue in aAttrValues)
                {
                    if (attrValue.ValueType == AttrValueType.Real)
                    {
                        int _attrDefId = CSqlUtil.ToInt(attrValue.AttrDefId, CDatabase.ThrowInvalidAttrDefId);
                        idReal.Value = _id;
                        attrDefIdReal.Value = _attrDefId;
                        attrDefId = attrValue.AttrDefId;
                        stmtReal.ExecuteNonQuery();
                    }
                }
                SqlCommand stmtDate = this.DbCreateProcCommand(sqlConnection, "up_spdm_obj_removeattrval_date");
                SqlParameter idDate = this.DbCreateParameter(stmtDate, "@id", xsbynebqtoqi, -1);
                SqlParameter attrDefIdDate = this.DbCreateParameter(stmtDate, "@attrdefid", xsbynebqtoqi, -1);
                foreach (AttrValueRecord attrValue in aAttrValues)
                {
                    if (attrValue.ValueType == AttrValueType.DateTime)
                    {
                        int _attrDefId = CSqlUtil.ToInt(attrValue.AttrDefId, CDatabase.ThrowInvalidAttrDefId);
                        idDate.Value = _id;
                        attrDefIdDate.Value = _attrDefId;
                        attrDefId = attrValue.AttrDefId;
                        stmtDate.ExecuteNonQuery();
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
            catch (Exception exc)
            {
                CSqlUtil.HandleErrorCode(exc, "PDTX_INS_OBJCT_NEX", () =>
                {
                    CDatabase.ThrowObjectNotExists(exc, id);
                });
                CSqlUtil.HandleErrorCode(exc, "PDTX_SCM_ATRDF_NEX", () =>
                {
                    CDatabase.ThrowAttrDefNotExists(exc, attrDefId);
                });
                CSqlUtil.HandleException(exc);
            }
            finally
            {
                this.DbClose(sqlConnection);
            }
        }

        /// <summary>
        /// Reads an object's binary bulk blob from t_attrinst_bulk with a parameterized text query;
        /// aDbAttrBulk stays null when the object has no row.
        /// </summary>
        public void ObjectGetAttrBulk(string id, out byte[] aDbAttrBulk)
        {
            this.EnsureConnectionString();
            CDatabase.CheckToken("id", id, true);
            //
            int _id = CSqlUtil.ToInt(id, CDatabase.ThrowInvalidId);
            aDbAttrBulk = null;
            SqlConnection sqlConnection = this.GetConnection();
            try
            {
                SqlCommand sqlCommand = this.DbCreateTextCommand(sqlConnection);
                sqlCommand.CommandText = "SELECT c_content FROM t_attrinst_bulk WHERE c_objid = @id";
                this.DbCreateParameter(sqlCommand, "@id", xsbynebqtoqi, _id);
                this.DbOpen(sqlConnection);
                // SequentialAccess streams column data instead of buffering the whole row, which
                // suits one possibly large binary column.
                using (SqlDataReader reader = sqlCommand.ExecuteReader(CommandBehavior.SequentialAccess))
                {
                    if (reader.Read())
                    {
                        // GetBytes with a null buffer returns the field length in bytes without
                        // copying anything. That length sizes the array, which the second call
                        // fills from offset 0.
                        long length = reader.GetBytes(0, 0, null, 0, 0);
                        aDbAttrBulk = new byte[length];
                        reader.GetBytes(0, 0, aDbAttrBulk, 0, (int)length);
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
            catch (Exception exc)
            {
                CSqlUtil.HandleException(exc);
            }
            finally
            {
                this.DbClose(sqlConnection);
            }
        }

        /// <summary>
        /// Stores an object's bulk blob and replaces any earlier content for that object, so
        /// repeated calls with the same id leave a single row.
        /// </summary>
        public void ObjectSetAttrBulk(string id, byte[] aDbAttrBulk)
        {
            this.EnsureConnectionString();
            CDatabase.CheckToken("id", id, true);
            // Unlike the attribute setters, this method has no early return for a zero-length
            // array, so an empty blob is still written.
            CDatabase.CheckArray("aDbAttrBulk", aDbAttrBulk);
            //
            this.EnsureConnectionInTransaction();
            int _id = CSqlUtil.ToInt(id, CDatabase.ThrowInvalidId);
            SqlConnection sqlConnection = this.GetConnection();
            try
            {
                SqlCommand sqlCommand = this.DbCreateTextCommand(sqlConnection);
                // The existence check and the UPDATE or INSERT run as one batch in one command,
                // inside the transaction required above.
                sqlCommand.CommandText = "IF EXISTS (SELECT * FROM t_attrinst_bulk WHERE c_objid = @id) BEGIN" + "\n" +
                    "    UPDATE t_attrinst_bulk SET c_content = @bulk WHERE c_objid = @id" + "\n" +
                    "END ELSE BEGIN" + "\n" +
                    "    INSERT INTO t_attrinst_bulk (c_objid, c_content) VALUES (@id, @bulk)" + "\n" +
                    "END";
                this.DbCreateParameter(sqlCommand, "@id", xsbynebqtoqi, _id);
                this.DbCreateParameter(sqlCommand, "@bulk", xsbynebqtorv, aDbAttrBulk);
                this.DbOpen(sqlConnection);
                sqlCommand.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception exc)
            {
                CSqlUtil.HandleException(exc);
            }
            finally
            {
                this.DbClose(sqlConnection);
            }
        }
        #endregion
    }
}
