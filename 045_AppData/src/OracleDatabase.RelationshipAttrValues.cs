/*
 * Reads, writes and deletes a relationship's attribute values in Oracle, in two forms. One form is
 * typed values, which stored procedures split into string, integer, real and date kinds. The other
 * is a single binary blob per relationship, kept in t_attrinst_r_bulk. Each method checks the id,
 * parses it into an integer database id, creates a connection and releases it in finally whatever
 * the outcome. Writes and deletes first require an active transaction. Runtime and
 * database-implementation exceptions pass through unchanged, while any other exception goes to
 * ModelDbMappings, which for typed writes and deletes also gets the last attribute definition id
 * being processed.
 */
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Globalization;

using RaltaDor.IceNet.Core.Runtime;

using Core = RaltaDor.IceNet.Core;
using Implementation = RaltaDor.IceNet.Core.Database.Implementation;

namespace App.Data
{
    public partial class OracleDatabase
    {
        #region IDatabaseRelationship

        /// <summary>
        /// Returns every typed attribute value of relationship id by reading four result sets from
        /// one stored procedure call. The records come back grouped by kind, in the order string,
        /// integer, real, date, and not in any per-attribute order; a relationship with no values
        /// yields an empty array.
        /// </summary>
        public void RelationshipGetAttrValues(string id,
            out Implementation.RelAttrValueRecord[] aAttrValues)
        {
            TraceCaller();

            // The id is checked before parsing, so a missing id is reported by ArgumentChecker
            // rather than by the integer parse.
            ArgumentChecker.RequireArgument("id", id, true);

            // The string id becomes the integer bound to p_id; an id that does not parse is
            // reported through ArgumentChecker.OnInvalidId.
            int idOracleId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidId));
            List<Implementation.RelAttrValueRecord> attrValues = new List<Implementation.RelAttrValueRecord>();

            // The connection is created outside the try so the finally block can release it on
            // every path, including a failure while opening it.
            OracleConnection connection = CreateConnection();
            try
            {
                OracleCommand command = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_rel_getattrvals");

                // Command parameters
                AddInputParameter(command, "p_id", IdParam, idOracleId);
                // The four cursor parameters are opened by the procedure, and ExecuteReader
                // exposes them as consecutive result sets in the order they are added here, which
                // the reading loops below depend on.
                AddOutputParameter(command, "io_cursor", CursorParam);
                AddOutputParameter(command, "io_cursor_int", CursorParam);
                AddOutputParameter(command, "io_cursor_real", CursorParam);
                AddOutputParameter(command, "io_cursor_date", CursorParam);

                OpenConnectionInternal(connection);

                // Each result set has the attribute definition id in column 0 and the value in
                // column 1; only the value's reader call and the ValueType differ between the
                // loops.
                using (OracleDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Implementation.RelAttrValueRecord attrValue =
                            new Implementation.RelAttrValueRecord();
                        attrValue.RelId = id;
                        attrValue.AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        attrValue.ValueType = Core.Model.AttrValueType.String;
                        // A database NULL string value is returned as an empty string, so callers
                        // cannot tell it apart from a stored empty string.
                        attrValue.AttrValue = reader.IsDBNull(1) ? "" : reader.GetString(1);
                        attrValues.Add(attrValue);
                    }

                    // NextResult moves from the string cursor to the integer cursor; without it
                    // the next loop would read no further rows from the string set.
                    reader.NextResult();

                    while (reader.Read())
                    {
                        Implementation.RelAttrValueRecord attrValue =
                            new Implementation.RelAttrValueRecord();
                        attrValue.RelId = id;
                        attrValue.AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        attrValue.ValueType = Core.Model.AttrValueType.Integer;
                        // Integer values are read as 64-bit, so AttrValue holds a boxed long; bool
                        // attributes, which are written as 1 or 0 through the integer procedure,
                        // come back here as Integer with 0 or 1.
                        attrValue.AttrValue = reader.GetInt64(1);
                        attrValues.Add(attrValue);
                    }

                    reader.NextResult();

                    while (reader.Read())
                    {
                        Implementation.RelAttrValueRecord attrValue =
                            new Implementation.RelAttrValueRecord();
                        attrValue.RelId = id;
                        attrValue.AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        attrValue.ValueType = Core.Model.AttrValueType.Real;
                        attrValue.AttrValue = reader.GetDouble(1);
                        attrValues.Add(attrValue);
                    }

                    reader.NextResult();

                    while (reader.Read())
                    {
                        Implementation.RelAttrValueRecord attrValue =
                            new Implementation.RelAttrValueRecord();
                        attrValue.RelId = id;
                        attrValue.AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        attrValue.ValueType = Core.Model.AttrValueType.DateTime;
                        // Dates are passed through DateConverter.NormalizeDate before being stored
                        // in the record.
                        attrValue.AttrValue = DateConverter.NormalizeDate(reader.GetDateTime(1));
                        attrValues.Add(attrValue);
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (System.Exception e)
            {
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                // Releasing here runs after a normal read, after a rethrow, and after
                // HandleDatabaseException.
                ReleaseConnectionInternal(connection);
            }

            // The output array is built only after the connection has been released.
            aAttrValues = attrValues.ToArray();
        }

        /// <summary>
        /// Writes typed attribute values for relationship id in four passes over aAttrValues, one
        /// per stored procedure: String and RepositoryAsset values go to the string procedure,
        /// Integer and Bool values to the integer procedure, Real values to the real procedure and
        /// DateTime values to the date procedure. For example, records [String a, Integer b, Bool
        /// c, Real d] give one string call, two integer calls (b, then c), one real call and no
        /// date call. Records of any other ValueType match none of the four passes.
        /// </summary>
        public void RelationshipSetAttrValues(string id,
            Implementation.RelAttrValueRecord[] aAttrValues)
        {
            // state carries the relationship id and the last attribute definition id into the
            // error context built in the general catch block.
            SetAttrState state = new SetAttrState();
            state.ObjectId = id;

            TraceCaller();

            ArgumentChecker.RequireArgument("id", state.ObjectId, true);
            ArgumentChecker.RequireArgument("aAttrValues", aAttrValues);

            // The transaction check runs before the id is parsed, so a call outside a transaction
            // fails even when the id is invalid.
            RequireActiveTransaction();

            int idOracleId = ModelDbMappings.ParseIntOrNotify(state.ObjectId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidId));

            // An empty array returns only after the argument, transaction and id checks, so those
            // errors are still raised for an empty array; no connection is opened in that case.
            if (aAttrValues.Length == 0)
            {
                return;
            }

            OracleConnection connection = CreateConnection();
            // LastAttrDefId starts empty so that an error raised before any attribute is processed
            // reports no attribute definition.
            state.LastAttrDefId = "";
            try
            {
                OpenConnectionInternal(connection);

                // -----
                OracleCommand commandString = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_rel_setattrval");
                // Each command's parameters are created once with placeholder values (-1, an empty
                // string, 0, 0d or DateConverter.NullDate) and then overwritten for each matching
                // record, so one command object is reused for all calls of its kind.
                var paramString_id = AddInputParameter(commandString, "p_id", IdParam, -1);
                var paramString_attrdefid = AddInputParameter(commandString, "p_attrdefid", IdParam, -1);
                var paramString_value = AddInputParameter(commandString, "p_value", ColumnDefinition29, "");

                // Each attribute definition id is parsed per record inside the loop; an unparsable
                // one is reported through ArgumentChecker.OnInvalidAttrDefId, and the records
                // already executed in earlier passes stay written inside the open transaction.
                foreach (Implementation.RelAttrValueRecord param in aAttrValues)
                {
                    if (param.ValueType == Core.Model.AttrValueType.String ||
                        param.ValueType == Core.Model.AttrValueType.RepositoryAsset)
                    {
                        int attrDefOracleId = ModelDbMappings.ParseIntOrNotify(param.AttrDefId,
                            new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidAttrDefId));

                        paramString_id.Value = idOracleId;
                        paramString_attrdefid.Value = attrDefOracleId;
                        paramString_value.Value = param.AttrValue;

                        // Store the relationship attirbute
                        state.LastAttrDefId = param.AttrDefId;
                        // LastAttrDefId is set before ExecuteNonQuery, so if the call fails the
                        // error context names the attribute whose write failed.
                        commandString.ExecuteNonQuery();
                    }
                }

                // -----
                OracleCommand commandInt = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_rel_setattrval_int");
                var paramInt_id = AddInputParameter(commandInt, "p_id", IdParam, -1);
                var paramInt_attrdefid = AddInputParameter(commandInt, "p_attrdefid", IdParam, -1);
                var paramInt_value = AddInputParameter(commandInt, "p_value", ColumnDefinition30, 0);

                foreach (Implementation.RelAttrValueRecord param2 in aAttrValues)
                {
                    if (param2.ValueType == Core.Model.AttrValueType.Integer ||
                        param2.ValueType == Core.Model.AttrValueType.Bool)
                    {
                        int attrDefOracleId = ModelDbMappings.ParseIntOrNotify(param2.AttrDefId,
                            new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidAttrDefId));

                        paramInt_id.Value = idOracleId;
                        paramInt_attrdefid.Value = attrDefOracleId;
                        // Bool values are stored as 1L or 0L through the integer procedure; for a
                        // Bool record, an AttrValue that is not a boxed bool makes the cast throw,
                        // and that exception reaches the general catch block.
                        paramInt_value.Value = param2.ValueType == Core.Model.AttrValueType.Bool ? ((bool)param2.AttrValue ? 1L : 0L) : param2.AttrValue; // To store boolean as 1 or 0

                        // Store the relationship attirbute
                        state.LastAttrDefId = param2.AttrDefId;
                        commandInt.ExecuteNonQuery();
                    }
                }

                // -----
                OracleCommand commandReal = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_rel_setattrval_real");
                var paramReal_id = AddInputParameter(commandReal, "p_id", IdParam, -1);
                var paramReal_attrdefid = AddInputParameter(commandReal, "p_attrdefid", IdParam, -1);
                var paramReal_value = AddInputParameter(commandReal, "p_value", ColumnDefinition31, 0d);

                foreach (Implementation.RelAttrValueRecord param3 in aAttrValues)
                {
                    if (param3.ValueType == Core.Model.AttrValueType.Real)
                    {
                        int attrDefOracleId = ModelDbMappings.ParseIntOrNotify(param3.AttrDefId,
                            new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidAttrDefId));

                        paramReal_id.Value = idOracleId;
                        paramReal_attrdefid.Value = attrDefOracleId;
                        paramReal_value.Value = param3.AttrValue;

                        // Store the relationship attirbute
                        state.LastAttrDefId = param3.AttrDefId;
                        commandReal.ExecuteNonQuery();
                    }
                }

                // -----
                OracleCommand commandDate = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_rel_setattrval_date");
                var paramDate_id = AddInputParameter(commandDate, "p_id", IdParam, -1);
                var paramDate_attrdefid = AddInputParameter(commandDate, "p_attrdefid", IdParam, -1);
                // The date parameter starts at DateConverter.NullDate, and each DateTime record's
                // AttrValue is bound to it unchanged; unlike the read path, no NormalizeDate call
                // is made here.
                var paramDate_value = AddInputParameter(commandDate, "p_value", DateValueType, DateConverter.NullDate);

                foreach (Implementation.RelAttrValueRecord param4 in aAttrValues)
                {
                    if (param4.ValueType == Core.Model.AttrValueType.DateTime)
                    {
                        int attrDefOracleId = ModelDbMappings.ParseIntOrNotify(param4.AttrDefId,
                            new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidAttrDefId));

                        paramDate_id.Value = idOracleId;
                        paramDate_attrdefid.Value = attrDefOracleId;
                        paramDate_value.Value = param4.AttrValue;

                        // Store the relationship attirbute
                        state.LastAttrDefId = param4.AttrDefId;
                        commandDate.ExecuteNonQuery();
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (System.Exception e)
            {
                // The error context combines the failed request state with the exception so that
                // the callbacks below can report the relationship id and LastAttrDefId.
                SetAttrErrorContext errorContext = new SetAttrErrorContext();
                errorContext.Request = state;
                errorContext.Error = e;

                // The exception is checked first against AppErrorCode and then against
                // AttrFailureCode, each with its own callback on the error context.
                ModelDbMappings.HandleOracleError(errorContext.Error, AppErrorCode, new ModelDbMappings.ErrorAction(errorContext.OnAppError));
                ModelDbMappings.HandleOracleError(errorContext.Error, AttrFailureCode, new ModelDbMappings.ErrorAction(errorContext.OnAttrFailure));

                // HandleDatabaseException is reached after both code checks.
                ModelDbMappings.HandleDatabaseException(errorContext.Error);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Deletes typed attribute values for relationship id, using the same four-pass grouping by
        /// ValueType as RelationshipSetAttrValues but binding only p_id and p_attrdefid. The
        /// AttrValue of each record is not read, so only its ValueType and AttrDefId choose what is
        /// removed.
        /// </summary>
        public void RelationshipRemoveAttrValues(string id,
            Implementation.RelAttrValueRecord[] aAttrValues)
        {
            RemoveAttrState state = new RemoveAttrState();
            state.ObjectId = id;

            TraceCaller();

            ArgumentChecker.RequireArgument("id", state.ObjectId, true);
            ArgumentChecker.RequireArgument("aAttrValues", aAttrValues);

            RequireActiveTransaction();

            int idOracleId = ModelDbMappings.ParseIntOrNotify(state.ObjectId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidId));

            // As in the set method, an empty array returns after validation and the transaction
            // check, without opening a connection.
            if (aAttrValues.Length == 0)
            {
                return;
            }

            OracleConnection connection = CreateConnection();
            state.LastAttrDefId = "";
            try
            {
                OpenConnectionInternal(connection);
                // -----
                OracleCommand commandString = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_rel_removeattrval");
                var paramString_id = AddInputParameter(commandString, "p_id", IdParam, -1);
                var paramString_attrdefid = AddInputParameter(commandString, "p_attrdefid", IdParam, -1);

                // Each String or RepositoryAsset record triggers one call of the string removal
                // procedure; LastAttrDefId is updated before each call, as in the set method, for
                // error reporting.
                foreach (Implementation.RelAttrValueRecord param in aAttrValues)
                {
                    if (param.ValueType == Core.Model.AttrValueType.String ||
                        param.ValueType == Core.Model.AttrValueType.RepositoryAsset)
                    {
                        int attrDefOracleId = ModelDbMappings.ParseIntOrNotify(param.AttrDefId,
                            new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidAttrDefId));

                        paramString_id.Value = idOracleId;
                        paramString_attrdefid.Value = attrDefOracleId;

                        // Store the relationship attirbute
                        state.LastAttrDefId = param.AttrDefId;
                        commandString.ExecuteNonQuery();
                    }
                }

                // -----
                OracleCommand commandInt = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_rel_removeattrval_int");
                var paramInt_id = AddInputParameter(commandInt, "p_id", IdParam, -1);
                var paramInt_attrdefid = AddInputParameter(commandInt, "p_attrdefid", IdParam, -1);

                foreach (Implementation.RelAttrValueRecord param2 in aAttrValues)
                {
                    if (param2.ValueType == Core.Model.AttrValueType.Integer ||
                        param2.ValueType == Core.Model.AttrValueType.Bool)
                    {
                        int attrDefOracleId = ModelDbMappings.ParseIntOrNotify(param2.AttrDefId,
                            new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidAttrDefId));

                        paramInt_id.Value = idOracleId;
                        paramInt_attrdefid.Value = attrDefOracleId;

                        // Store the relationship attirbute
                        state.LastAttrDefId = param2.AttrDefId;
                        commandInt.ExecuteNonQuery();
                    }
                }

                // -----
                OracleCommand commandReal = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_rel_removeattrval_real");
                var paramReal_id = AddInputParameter(commandReal, "p_id", IdParam, -1);
                var paramReal_attrdefid = AddInputParameter(commandReal, "p_attrdefid", IdParam, -1);

                foreach (Implementation.RelAttrValueRecord param3 in aAttrValues)
                {
                    if (param3.ValueType == Core.Model.AttrValueType.Real)
                    {
                        int attrDefOracleId = ModelDbMappings.ParseIntOrNotify(param3.AttrDefId,
                            new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidAttrDefId));

                        paramReal_id.Value = idOracleId;
                        paramReal_attrdefid.Value = attrDefOracleId;

                        // Store the relationship attirbute
                        state.LastAttrDefId = param3.AttrDefId;
                        commandReal.ExecuteNonQuery();
                    }
                }

                // -----
                OracleCommand commandDate = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_rel_removeattrval_date");
                var paramDate_id = AddInputParameter(commandDate, "p_id", IdParam, -1);
                var paramDate_attrdefid = AddInputParameter(commandDate, "p_attrdefid", IdParam, -1);

                foreach (Implementation.RelAttrValueRecord param4 in aAttrValues)
                {
                    if (param4.ValueType == Core.Model.AttrValueType.DateTime)
                    {
                        int attrDefOracleId = ModelDbMappings.ParseIntOrNotify(param4.AttrDefId,
                            new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidAttrDefId));

                        paramDate_id.Value = idOracleId;
                        paramDate_attrdefid.Value = attrDefOracleId;

                        // Store the relationship attirbute
                        state.LastAttrDefId = param4.AttrDefId;
                        commandDate.ExecuteNonQuery();
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (System.Exception e)
            {
                RemoveAttrErrorContext errorContext = new RemoveAttrErrorContext();
                errorContext.Request = state;
                errorContext.Error = e;

                ModelDbMappings.HandleOracleError(errorContext.Error, AppErrorCode, new ModelDbMappings.ErrorAction(errorContext.OnAppError));
                ModelDbMappings.HandleOracleError(errorContext.Error, AttrFailureCode, new ModelDbMappings.ErrorAction(errorContext.OnAttrFailure));

                ModelDbMappings.HandleDatabaseException(errorContext.Error);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Reads the bulk attribute blob of relationship id from t_attrinst_r_bulk into a byte
        /// array.
        /// </summary>
        public void RelationshipGetAttrBulk(string id, out byte[] aDbAttrBulk)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);

            int idOracleId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidId));
            // aDbAttrBulk is set to null before the query, so a relationship without a bulk row
            // returns null rather than an empty array.
            aDbAttrBulk = null;

            OracleConnection connection = CreateConnection();
            try
            {
                string commandText = @"SELECT ai.c_content FROM t_attrinst_r_bulk ai WHERE ai.c_relid = :p_relid";

                OracleCommand command = CreateCommand(connection);
                command.CommandText = commandText;

                AddInputParameter(command, "p_relid", IdParam, idOracleId);

                OpenConnectionInternal(connection);

                using (OracleDataReader reader = command.ExecuteReader())
                {
                    // Only the first row is read; a second row for the same relationship would be
                    // ignored.
                    if (reader.Read())
                    {
                        var lob = reader.GetOracleLob(0);
                        // The array is sized to the full LOB length and filled with one Read call,
                        // so a 20000-byte blob yields a 20000-element array.
                        aDbAttrBulk = new byte[lob.Length];
                        lob.Read(aDbAttrBulk, 0, (int)lob.Length);
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (System.Exception e)
            {
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Stores bytes as the bulk blob of relationship id, replacing an existing row or inserting
        /// a new one. Payloads under 8192 bytes are bound directly, and larger ones are first
        /// written into a temporary server-side BLOB. For example, 5000 bytes takes the direct
        /// path, while exactly 8192 bytes takes the temporary-BLOB path because the test is
        /// strictly less than.
        /// </summary>
        public void RelationshipSetAttrBulk(string id, byte[] aDbAttrBulk)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);
            ArgumentChecker.RequireArgument("aDbAttrBulk", aDbAttrBulk);

            RequireActiveTransaction();

            int idOracleId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidId));

            OracleLob tempBlob = null;
            OracleConnection connection = CreateConnection();
            try
            {
                // The connection is opened before either branch because the temporary BLOB path
                // runs two commands on it and the temporary LOB belongs to that connection.
                OpenConnectionInternal(connection);

                // Upload to database
                if (aDbAttrBulk.Length < 8192)
                {
                    // Small enough to upload with param binding
                    string commandText = @"BEGIN
    UPDATE t_attrinst_r_bulk SET c_content = :p_blob WHERE c_relid = :p_relid;
    IF SQL%ROWCOUNT = 0 THEN
        INSERT INTO t_attrinst_r_bulk (c_relid, c_content) VALUES (:p_relid, :p_blob);
    END IF;
END;";

                    // The PL/SQL block tries UPDATE first and INSERTs only when SQL%ROWCOUNT is 0,
                    // so at most one of the two statements changes a row and no existing-row check
                    // is needed beforehand.
                    OracleCommand command = CreateCommand(connection);
                    command.CommandText = commandText;

                    AddInputParameter(command, "p_relid", IdParam, idOracleId);

                    AddInputParameter(command, "p_blob", BlobParam, aDbAttrBulk);

                    command.ExecuteNonQuery();
                }
                else
                {
                    // Large BLOB array, need to do it batch wise
                    string commandText = @"DECLARE l_blob BLOB; BEGIN dbms_lob.createtemporary(l_blob, false, 0); :p_tempblob := l_blob; END;";
                    // This anonymous block creates a temporary BLOB and returns it through the
                    // output parameter p_tempblob.
                    var command = CreateCommand(connection);
                    command.CommandText = commandText;

                    OracleParameter tempBlobParam = AddOutputParameter(command, "p_tempblob", BlobParam);
                    command.ExecuteNonQuery();

                    // The output parameter value is the OracleLob handle for the temporary BLOB;
                    // it is kept in tempBlob so that finally can dispose it.
                    tempBlob = (OracleLob)tempBlobParam.Value;

                    // The whole byte array is written between BeginBatch and EndBatch on the
                    // temporary BLOB before it is bound to the upsert.
                    tempBlob.BeginBatch(OracleLobOpenMode.ReadWrite);
                    tempBlob.Write(aDbAttrBulk, 0, aDbAttrBulk.Length);
                    tempBlob.EndBatch();

                    // The same update-then-insert block is used here, with :p_blob bound to the
                    // temporary BLOB instead of the byte array.
                    commandText = @"BEGIN
    UPDATE t_attrinst_r_bulk SET c_content = :p_blob WHERE c_relid = :p_relid;
    IF SQL%ROWCOUNT = 0 THEN
        INSERT INTO t_attrinst_r_bulk (c_relid, c_content) VALUES (:p_relid, :p_blob);
    END IF;
END;";

                    // A new command is created for the upsert, so the parameters of the
                    // temporary-BLOB command are not carried over.
                    command = CreateCommand(connection);
                    command.CommandText = commandText;

                    AddInputParameter(command, "p_relid", IdParam, idOracleId);

                    AddInputParameter(command, "p_blob", BlobParam, tempBlob);

                    command.ExecuteNonQuery();
                }
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (System.Exception e)
            {
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                // The temporary BLOB is disposed before the connection is released, on success and
                // on failure; it is null when the direct path was taken or creation failed.
                if (tempBlob != null)
                    tempBlob.Dispose();
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Deletes the bulk blob row of relationship id inside the active transaction.
        /// </summary>
        public void RelationshipRemoveAttrBulk(string id)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);

            RequireActiveTransaction();

            int idOracleId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnInvalidId));

            OracleConnection connection = CreateConnection();
            try
            {
                string commandText = "DELETE FROM t_attrinst_r_bulk WHERE c_relid = :p_relid";

                OracleCommand command = CreateCommand(connection);
                command.CommandText = commandText;

                AddInputParameter(command, "p_relid", IdParam, idOracleId);

                OpenConnectionInternal(connection);

                // Deleting a relationship with no bulk row affects zero rows and is not reported
                // as an error by this method.
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (System.Exception e)
            {
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        #endregion
    }
}
