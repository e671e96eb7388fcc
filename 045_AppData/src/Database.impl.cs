/*
 * Reads, writes and removes the typed attribute values of one object in Oracle, mostly through
 * procedures in the spdm_procs package, and reads the object's bulk attribute content with a
 * direct SELECT. Each method validates the string id, parses it to an integer key with
 * ModelDbMappings.ParseIntOrNotify, creates a connection, runs its commands and releases the
 * connection in a finally block. Values are stored by kind: strings and references share one
 * channel, integers and booleans share another, and reals and dates each have their own.
 * IceNetRuntimeException and DatabaseImplException are rethrown unchanged, while any other
 * exception goes to the ModelDbMappings handlers. The set and remove methods call
 * RequireActiveTransaction first and record the attribute definition id being processed, so that
 * an error report can name it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Globalization;
using System.Linq;
using System.Text;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        /// <summary>
        /// Fetches one attribute value of the requested type. The procedure has one output
        /// parameter per storage kind, and only the one that matches attrValueType is read.
        /// isAttrValueAssigned is false when the database returned null, and attrValue then holds a
        /// default for that type.
        /// </summary>
        public void ObjectGetAttrValue(string id, string attrDefId, AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned)
        {
            TraceCaller();
            ArgumentChecker.Require("id", id, true);
            ArgumentChecker.Require("attrDefId", attrDefId, true);

            // These defaults stand for the unknown-type branch and for any path where the generic
            // exception handler returns instead of throwing.
            attrValue = null;
            isAttrValueAssigned = false;

            // Both ids travel as strings in the model but the procedure takes integer keys; a
            // handler built from the matching ArgumentChecker pattern is passed for the case the
            // string does not parse.
            Int32 iObjId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));
            Int32 iAttrDefId = ModelDbMappings.ParseIntOrNotify(attrDefId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.AttrDefIdPattern));

            OracleConnection oc = CreateConnection();
            try
            {
                // The parameters are bound on this command before the connection is opened further
                // down.
                OracleCommand cmd = CreateStoredProcedureCommand(oc, "spdm_procs.up_spdm_obj_getattrval");

                AddInputParameter(cmd, "p_id", IdParam, iObjId);
                AddInputParameter(cmd, "p_attrdefid", IdParam, iAttrDefId);
                // The requested kind is sent in the form FormatAttrValueType produces, so the
                // procedure can tell which output column it must fill.
                AddInputParameter(cmd, "p_valuetype", ValueTypeParam, ModelDbMappings.FormatAttrValueType(attrValueType));

                // All four output parameters are bound whatever kind was asked for, because the
                // procedure signature declares all of them; only one is read afterwards.
                OracleParameter paramStrValue = AddOutputParameter(cmd, "p_value_string", ColumnDefinition29);
                OracleParameter paramIntValue = AddOutputParameter(cmd, "p_value_integer", ColumnDefinition30);
                OracleParameter paramRealValue = AddOutputParameter(cmd, "p_value_real", ColumnDefinition31);
                OracleParameter paramDateValue = AddOutputParameter(cmd, "p_value_date", DateValueType);

                OpenConnectionInternal(oc);

                cmd.ExecuteNonQuery();

                // References are stored and returned through the same string column as plain
                // strings.
                if(attrValueType == AttrValueType.String || attrValueType == AttrValueType.AVT_REF)
                {
                    // A null string becomes "". Callers must use isAttrValueAssigned to tell an
                    // unset value from a stored empty one.
                    attrValue = Convert.IsDBNull(paramStrValue.Value) ? "" : (string)paramStrValue.Value;
                    isAttrValueAssigned = !Convert.IsDBNull(paramStrValue.Value);
                }
                else
                if(attrValueType == AttrValueType.AVT_BOOLEAN)
                {
                    // Booleans live in the integer column. The provider hands back the number as
                    // decimal, which is cast and then compared with zero, so a stored 2 reads as
                    // true and null reads as false.
                    attrValue = !Convert.IsDBNull(paramIntValue.Value) && Convert.ToInt64((decimal)paramIntValue.Value) != 0;
                    isAttrValueAssigned = !Convert.IsDBNull(paramIntValue.Value);
                }
                else
                if(attrValueType == AttrValueType.AVT_INTEGER)
                {
                    // The zero default is boxed as Int64, so attrValue has the same runtime type
                    // whether or not a value was stored.
                    attrValue = Convert.IsDBNull(paramIntValue.Value) ? (Int64)0L : Convert.ToInt64((decimal)paramIntValue.Value);
                    isAttrValueAssigned = !Convert.IsDBNull(paramIntValue.Value);
                }
                else
                if(attrValueType == AttrValueType.AVT_REAL)
                {
                    // A null real becomes 0.0, again with isAttrValueAssigned marking it as not
                    // set.
                    attrValue = Convert.IsDBNull(paramRealValue.Value) ? 0.0 : (double)paramRealValue.Value;
                    isAttrValueAssigned = !Convert.IsDBNull(paramRealValue.Value);
                }
                else
                if(attrValueType == AttrValueType.AVT_DATETIME)
                {
                    // A null date maps to DateConverter.NullDate. Stored dates pass through
                    // NormalizeDate, as they do in ObjectGetAttrValues.
                    attrValue = Convert.IsDBNull(paramDateValue.Value) ? DateConverter.NullDate : DateConverter.NormalizeDate((DateTime)paramDateValue.Value);
                    isAttrValueAssigned = !Convert.IsDBNull(paramDateValue.Value);
                }
                else
                {
                    //unknown type
                    DatabaseErrors.Report((Exception)null, "CDatabaseImpl.ObjectGetAttrValue: unknown attribute value type");
                }
            }
            catch (IceNetRuntimeException)
            {
                // These clauses come before the general catch so that exceptions already in the
                // library's own types are not translated a second time.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Every other exception is translated here. If the handler returns, the method
                // ends with the defaults assigned above.
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                // The connection is released on every path, including the rethrows.
                ReleaseConnectionInternal(oc);
            }
        }

        /// <summary>
        /// Returns every stored value of an object in one round trip. The procedure opens four ref
        /// cursors, which are read in the fixed order string, integer, real, date, so the result
        /// array is grouped by kind in that order.
        /// </summary>
        public void ObjectGetAttrValues(string id, out AttrValueRecord[] aAttrValues)
        {
            TraceCaller();
            ArgumentChecker.Require("id", id, true);

            int iDbId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            // The array is built only after the finally block. If the exception handler returns
            // instead of throwing, the caller gets the records read before the failure.
            List<AttrValueRecord> l = new List<AttrValueRecord>();

            OracleConnection oc = CreateConnection();
            try
            {
                OracleCommand cmd = CreateStoredProcedureCommand(oc, "spdm_procs.up_spdm_obj_getattrvals");

                AddInputParameter(cmd, "p_id", IdParam, iDbId);
                // The cursor parameters are bound in the order the reader later steps through them
                // with NextResult.
                AddOutputParameter(cmd, "io_cursor", CursorParam);
                AddOutputParameter(cmd, "io_cursor_int", CursorParam);
                AddOutputParameter(cmd, "io_cursor_real", CursorParam);
                AddOutputParameter(cmd, "io_cursor_date", CursorParam);

                OpenConnectionInternal(oc);

                OracleDataReader dr = cmd.ExecuteReader();
                using (dr)
                {
                    while(dr.Read())
                    {
                        AttrValueRecord rec = default(AttrValueRecord);

                        // ObjId is copied from the caller's string, not from the row.
                        rec.ObjId = id;
                        // Column 0 is the definition key, formatted with the invariant culture, so
                        // 1234 becomes "1234" with no group separators.
                        rec.AttrDefId = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        rec.ValueType = AttrValueType.String;
                        // A null string value is returned as "", matching the single-value read.
                        rec.AttrValue = dr.IsDBNull(1) ? "" : dr.GetString(1);

                        l.Add(rec);
                    }

                    // NextResult moves to the integer cursor. Its return value is not checked, so
                    // the sequence relies on all four cursors being present.
                    dr.NextResult();
                    while(dr.Read())
                    {
                        AttrValueRecord rec = default(AttrValueRecord);

                        rec.ObjId = id;
                        rec.AttrDefId = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        // The integer cursor also carries booleans, and they are returned here as
                        // AVT_INTEGER records holding Int64 values, not as AVT_BOOLEAN.
                        rec.ValueType = AttrValueType.AVT_INTEGER;
                        rec.AttrValue = dr.GetInt64(1);

                        l.Add(rec);
                    }

                    dr.NextResult();
                    while(dr.Read())
                    {
                        AttrValueRecord rec = default(AttrValueRecord);

                        rec.ObjId = id;
                        rec.AttrDefId = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        rec.ValueType = AttrValueType.AVT_REAL;
                        rec.AttrValue = dr.GetDouble(1);

                        l.Add(rec);
                    }

                    dr.NextResult();
                    while(dr.Read())
                    {
                        AttrValueRecord rec = default(AttrValueRecord);

                        rec.ObjId = id;
                        rec.AttrDefId = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        rec.ValueType = AttrValueType.AVT_DATETIME;
                        // Dates are normalized exactly as in ObjectGetAttrValue.
                        rec.AttrValue = DateConverter.NormalizeDate(dr.GetDateTime(1));

                        l.Add(rec);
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
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(oc);
            }

            aAttrValues = l.ToArray();
        }

        /// <summary>
        /// Writes a batch of values. The method makes four passes over the array, one per storage
        /// procedure, so writes are grouped by kind and not done in array order: for [date A,
        /// string B, integer C] the order is B, C, A. Each pass builds its command once and
        /// reassigns the parameter values for each record.
        /// </summary>
        public void ObjectSetAttrValues(string id, AttrValueRecord[] aAttrValues)
        {
            // The context is created before validation so the same object id can be checked here
            // and later be reported by the error handler.
            SetAttrContext context = new SetAttrContext();
            context.ObjectId = id;
            TraceCaller();
            ArgumentChecker.Require("id", context.ObjectId, true);
            ArgumentChecker.Require("aAttrValues", (object)aAttrValues);
            // The active-transaction check runs before any parsing or connection work.
            RequireActiveTransaction();

            int iDbId = ModelDbMappings.ParseIntOrNotify(context.ObjectId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            // An empty batch returns only after the id has been validated and parsed, so a bad id
            // is still reported, but no connection is created.
            if(aAttrValues.Length == 0)
                return;

            OracleConnection oc = CreateConnection();
            // LastAttrDefId stays empty if the failure happens before the first record, for
            // example while opening the connection.
            context.LastAttrDefId = "";
            try
            {
                // Unlike the read methods, this one opens the connection before building the
                // commands, because several commands then share it.
                OpenConnectionInternal(oc);

                OracleCommand cmd = CreateStoredProcedureCommand(oc, "spdm_procs.up_spdm_obj_setattrval");

                // The placeholder values -1 and "" only create the parameters. Each of them is
                // overwritten before every execute.
                OracleParameter paramId = AddInputParameter(cmd, "p_id", IdParam, -1);
                OracleParameter paramAttrDefId = AddInputParameter(cmd, "p_attrdefid", IdParam, -1);
                OracleParameter paramAttrValue = AddInputParameter(cmd, "p_value", ColumnDefinition29, "");

                foreach(AttrValueRecord ar in aAttrValues)
                {
                    if(ar.ValueType == AttrValueType.String || ar.ValueType == AttrValueType.AVT_REF)
                    {
                        int iAttrDefId = ModelDbMappings.ParseIntOrNotify(ar.AttrDefId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.AttrDefIdPattern));

                        paramId.Value = iDbId;
                        paramAttrDefId.Value = iAttrDefId;
                        paramAttrValue.Value = ar.AttrValue;

                        // The id is recorded before the execute, so a failing call is reported
                        // with the definition id of the record that caused it.
                        context.LastAttrDefId = ar.AttrDefId;

                        cmd.ExecuteNonQuery();
                    }
                }

                // Second pass: integers and booleans go to the integer procedure.
                OracleCommand cmdInt = CreateStoredProcedureCommand(oc, "spdm_procs.up_spdm_obj_setattrval_int");

                OracleParameter paramIdInt = AddInputParameter(cmdInt, "p_id", IdParam, -1);
                OracleParameter paramAttrDefIdInt = AddInputParameter(cmdInt, "p_attrdefid", IdParam, -1);
                OracleParameter paramAttrValueInt = AddInputParameter(cmdInt, "p_value", ColumnDefinition30, 0);

                foreach(AttrValueRecord ar in aAttrValues)
                {
                    if(ar.ValueType == AttrValueType.AVT_INTEGER || ar.ValueType == AttrValueType.AVT_BOOLEAN)
                    {
                        int iAttrDefId = ModelDbMappings.ParseIntOrNotify(ar.AttrDefId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.AttrDefIdPattern));

                        paramIdInt.Value = iDbId;
                        paramAttrDefIdInt.Value = iAttrDefId;
                        // A boolean is sent as Int64 1 or 0 (true becomes 1L), and integers are
                        // passed as they are. A boolean record must therefore carry a bool, or the
                        // cast fails.
                        paramAttrValueInt.Value = (ar.ValueType == AttrValueType.AVT_BOOLEAN) ? (Int64)((bool)ar.AttrValue ? 1 : 0) : ar.AttrValue;

                        context.LastAttrDefId = ar.AttrDefId;

                        cmdInt.ExecuteNonQuery();
                    }
                }

                // Third pass: reals only.
                OracleCommand cmdReal = CreateStoredProcedureCommand(oc, "spdm_procs.up_spdm_obj_setattrval_real");

                OracleParameter paramIdReal = AddInputParameter(cmdReal, "p_id", IdParam, -1);
                OracleParameter paramAttrDefIdReal = AddInputParameter(cmdReal, "p_attrdefid", IdParam, -1);
                OracleParameter paramAttrValueReal = AddInputParameter(cmdReal, "p_value", ColumnDefinition31, 0.0);

                foreach(AttrValueRecord ar in aAttrValues)
                {
                    if(ar.ValueType == AttrValueType.AVT_REAL)
                    {
                        int iAttrDefId = ModelDbMappings.ParseIntOrNotify(ar.AttrDefId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.AttrDefIdPattern));

                        paramIdReal.Value = iDbId;
                        paramAttrDefIdReal.Value = iAttrDefId;
                        paramAttrValueReal.Value = ar.AttrValue;

                        context.LastAttrDefId = ar.AttrDefId;

                        cmdReal.ExecuteNonQuery();
                    }
                }

                // Fourth pass: dates. Values are sent as given, with no NormalizeDate on the way
                // in.
                OracleCommand cmdDate = CreateStoredProcedureCommand(oc, "spdm_procs.up_spdm_obj_setattrval_date");

                OracleParameter paramIdDate = AddInputParameter(cmdDate, "p_id", IdParam, -1);
                OracleParameter paramAttrDefIdDate = AddInputParameter(cmdDate, "p_attrdefid", IdParam, -1);
                OracleParameter paramAttrValueDate = AddInputParameter(cmdDate, "p_value", DateValueType, DateConverter.NullDate);

                foreach(AttrValueRecord ar in aAttrValues)
                {
                    if(ar.ValueType == AttrValueType.AVT_DATETIME)
                    {
                        int iAttrDefId = ModelDbMappings.ParseIntOrNotify(ar.AttrDefId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.AttrDefIdPattern));

                        paramIdDate.Value = iDbId;
                        paramAttrDefIdDate.Value = iAttrDefId;
                        paramAttrValueDate.Value = ar.AttrValue;

                        context.LastAttrDefId = ar.AttrDefId;

                        cmdDate.ExecuteNonQuery();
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
                // The exception, together with the request context, is offered first with
                // ObjectNotFoundCode and the ErrorDetails callback, then with AttrFailureCode and
                // the ErrorSummary callback, and finally to the generic database handler.
                SetAttrErrorInfo errorInfo = new SetAttrErrorInfo();
                errorInfo.Request = context;
                errorInfo.Error = ex;
                ModelDbMappings.HandleOracleError(errorInfo.Error, ObjectNotFoundCode, new ModelDbMappings.ErrorAction(errorInfo.ErrorDetails));
                ModelDbMappings.HandleOracleError(errorInfo.Error, AttrFailureCode, new ModelDbMappings.ErrorAction(errorInfo.ErrorSummary));
                ModelDbMappings.HandleDatabaseException(errorInfo.Error);
                // Reached only if all three handlers return. The finally block still releases the
                // connection.
                return;
            }
            finally
            {
                ReleaseConnectionInternal(oc);
            }
        }

        /// <summary>
        /// Removes values using the same four grouped passes, the same context tracking and the
        /// same error handling as ObjectSetAttrValues. Only the object and definition ids are sent,
        /// but each record's ValueType still decides which remove procedure handles it.
        /// </summary>
        public void ObjectRemoveAttrValues(string id, AttrValueRecord[] aAttrValues)
        {
            RemoveAttrContext context = new RemoveAttrContext();
            context.ObjectId = id;
            TraceCaller();
            ArgumentChecker.Require("id", context.ObjectId, true);
            ArgumentChecker.Require("aAttrValues", (object)aAttrValues);
            RequireActiveTransaction();

            // As in the set method, the id is parsed before the empty-batch return, so a malformed
            // id is reported even when there is nothing to remove.
            int iDbId = ModelDbMappings.ParseIntOrNotify(context.ObjectId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            if(aAttrValues.Length == 0)
                return;

            OracleConnection oc = CreateConnection();
            context.LastAttrDefId = "";
            try
            {
                OpenConnectionInternal(oc);

                // First pass: string and reference values.
                OracleCommand cmd = CreateStoredProcedureCommand(oc, "spdm_procs.up_spdm_obj_removeattrval");

                OracleParameter paramId = AddInputParameter(cmd, "p_id", IdParam, -1);
                OracleParameter paramAttrDefId = AddInputParameter(cmd, "p_attrdefid", IdParam, -1);

                foreach(AttrValueRecord ar in aAttrValues)
                {
                    if(ar.ValueType == AttrValueType.String || ar.ValueType == AttrValueType.AVT_REF)
                    {
                        int iAttrDefId = ModelDbMappings.ParseIntOrNotify(ar.AttrDefId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.AttrDefIdPattern));

                        paramId.Value = iDbId;
                        paramAttrDefId.Value = iAttrDefId;

                        context.LastAttrDefId = ar.AttrDefId;

                        cmd.ExecuteNonQuery();
                    }
                }

                // Booleans are removed through the integer procedure, matching how they are
                // stored.
                OracleCommand cmdInt = CreateStoredProcedureCommand(oc, "spdm_procs.up_spdm_obj_removeattrval_int");

                OracleParameter paramIdInt = AddInputParameter(cmdInt, "p_id", IdParam, -1);
                OracleParameter paramAttrDefIdInt = AddInputParameter(cmdInt, "p_attrdefid", IdParam, -1);

                foreach(AttrValueRecord ar in aAttrValues)
                {
                    if(ar.ValueType == AttrValueType.AVT_INTEGER || ar.ValueType == AttrValueType.AVT_BOOLEAN)
                    {
                        int iAttrDefId = ModelDbMappings.ParseIntOrNotify(ar.AttrDefId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.AttrDefIdPattern));

                        paramIdInt.Value = iDbId;
                        paramAttrDefIdInt.Value = iAttrDefId;

                        context.LastAttrDefId = ar.AttrDefId;

                        cmdInt.ExecuteNonQuery();
                    }
                }

                // Third pass: reals only.
                OracleCommand cmdReal = CreateStoredProcedureCommand(oc, "spdm_procs.up_spdm_obj_removeattrval_real");

                OracleParameter paramIdReal = AddInputParameter(cmdReal, "p_id", IdParam, -1);
                OracleParameter paramAttrDefIdReal = AddInputParameter(cmdReal, "p_attrdefid", IdParam, -1);

                foreach(AttrValueRecord ar in aAttrValues)
                {
                    if(ar.ValueType == AttrValueType.AVT_REAL)
                    {
                        int iAttrDefId = ModelDbMappings.ParseIntOrNotify(ar.AttrDefId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.AttrDefIdPattern));

                        paramIdReal.Value = iDbId;
                        paramAttrDefIdReal.Value = iAttrDefId;

                        context.LastAttrDefId = ar.AttrDefId;

                        cmdReal.ExecuteNonQuery();
                    }
                }

                // Fourth pass: dates only.
                OracleCommand cmdDate = CreateStoredProcedureCommand(oc, "spdm_procs.up_spdm_obj_removeattrval_date");

                OracleParameter paramIdDate = AddInputParameter(cmdDate, "p_id", IdParam, -1);
                OracleParameter paramAttrDefIdDate = AddInputParameter(cmdDate, "p_attrdefid", IdParam, -1);

                foreach(AttrValueRecord ar in aAttrValues)
                {
                    if(ar.ValueType == AttrValueType.AVT_DATETIME)
                    {
                        int iAttrDefId = ModelDbMappings.ParseIntOrNotify(ar.AttrDefId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.AttrDefIdPattern));

                        paramIdDate.Value = iDbId;
                        paramAttrDefIdDate.Value = iAttrDefId;

                        context.LastAttrDefId = ar.AttrDefId;

                        cmdDate.ExecuteNonQuery();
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
                RemoveAttrErrorInfo errorInfo = new RemoveAttrErrorInfo();
                errorInfo.Request = context;
                errorInfo.Error = ex;
                // The same error sequence as in ObjectSetAttrValues, bound to the remove context.
                ModelDbMappings.HandleOracleError(errorInfo.Error, ObjectNotFoundCode, new ModelDbMappings.ErrorAction(errorInfo.ErrorDetails));
                ModelDbMappings.HandleOracleError(errorInfo.Error, AttrFailureCode, new ModelDbMappings.ErrorAction(errorInfo.ErrorSummary));
                ModelDbMappings.HandleDatabaseException(errorInfo.Error);
                return;
            }
            finally
            {
                ReleaseConnectionInternal(oc);
            }
        }

        /// <summary>
        /// Reads the raw bytes of the object's bulk attribute content with a parameterized query
        /// instead of a procedure. aDbAttrBulk stays null when the object has no row.
        /// </summary>
        public void ObjectGetAttrBulk(string id, out byte[] aDbAttrBulk)
        {
            TraceCaller();
            ArgumentChecker.Require("id", id, true);

            int iDbId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            aDbAttrBulk = null;

            OracleConnection oc = CreateConnection();
            try
            {
                // The bind variable :p_objid is tied to the parameter named p_objid added below.
                string sql = "SELECT ai.c_content FROM t_attrinst_bulk ai WHERE ai.c_objid = :p_objid";

                OracleCommand cmd = CreateCommand(oc);
                cmd.CommandText = sql;
                AddInputParameter(cmd, "p_objid", IdParam, iDbId);

                OpenConnectionInternal(oc);

                OracleDataReader dr = cmd.ExecuteReader();
                using (dr)
                {
                    // Only the first row is read; any further rows for the same object are
                    // ignored.
                    if (dr.Read())
                    {
                        OracleLob l = dr.GetOracleLob(0);
                        // The buffer is sized to the LOB's length, which is a long and is cast to
                        // int for the read count.
                        aDbAttrBulk = new byte[l.Length];
                        l.Read(aDbAttrBulk, 0, (int)l.Length);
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
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(oc);
            }
        }

    }
}
