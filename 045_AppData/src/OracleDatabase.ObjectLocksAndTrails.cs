/*
 * Stores and reads per-object binary payloads in Oracle: attribute bulks and tables, object locks,
 * and an append-only trail. Every method follows one pattern: check the arguments, turn the string
 * id into an integer key, take a connection from CreateConnection, run SQL or a stored procedure,
 * and release the connection in finally. Methods that change data call RequireActiveTransaction
 * first, so their statements run inside the caller's transaction; the readers do not. Errors other
 * than IceNetRuntimeException and DatabaseImplException are passed to ModelDbMappings, and the
 * lock methods first map known Oracle error codes to specific reports.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Globalization;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        #region Attribute Bulks

        /// <summary>
        /// Upserts the attribute bulk row for one object, writing the whole byte array as the row's
        /// c_content. Payloads under 8192 bytes are bound straight into the statement; larger ones
        /// first go into a temporary server LOB, which is then bound instead. For example, a
        /// 10000-byte array takes the temporary LOB path.
        /// </summary>
        public void ObjectSetAttrBulk(string id, byte[] aDbAttrBulk)
        {
            TraceCaller();
            
            ArgumentChecker.Require("id", id, true);
            ArgumentChecker.Require("aDbAttrBulk", aDbAttrBulk);
            
            // Both the update and the insert count as writes, so an enclosing transaction must
            // already be active.
            RequireActiveTransaction();

            // Converts the string id to the integer key used as c_objid, passing
            // ArgumentChecker.IdPattern as the handler for a value it cannot use.
            int objId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            OracleConnection connection = CreateConnection();
            try
            {
                OpenConnectionInternal(connection);
                // The bound is strict: a 8191-byte array is bound directly and an 8192-byte array
                // goes through the temporary LOB.
                if (aDbAttrBulk.Length < 8192)
                {
                    // PL/SQL upsert: UPDATE first, and INSERT only when SQL%ROWCOUNT shows no
                    // existing row for the object. Each named bind variable appears twice but is
                    // bound once, by name.
                    string commandText =
                        "BEGIN\n" +
                        "    UPDATE t_attrinst_bulk SET c_content = :p_blob WHERE c_objid = :p_objid;\n" +
                        "    IF SQL%ROWCOUNT = 0 THEN\n" +
                        "        INSERT INTO t_attrinst_bulk (c_objid, c_content) VALUES (:p_objid, :p_blob);\n" +
                        "    END IF;\n" +
                        "END;";
                    OracleCommand command = CreateCommand(connection);
                    command.CommandText = commandText;
                    AddInputParameter(command, "p_objid", IdParam, objId);
                    AddInputParameter(command, "p_blob", BlobParam, aDbAttrBulk);
                    command.ExecuteNonQuery();
                }
                else
                {
                    //создаем временный LOB
                    string commandText2 =
                        "DECLARE l_blob BLOB; BEGIN dbms_lob.createtemporary(l_blob, false, 0); :p_tempblob := l_blob; END;";
                    OracleCommand command2 = CreateCommand(connection);
                    command2.CommandText = commandText2;
                    // The block hands back the temporary LOB locator through this output
                    // parameter, and the client then writes the bytes into it.
                    OracleParameter parBlob = AddOutputParameter(command2, "p_tempblob", BlobParam);
                    command2.ExecuteNonQuery();
                    // The locator is valid on this connection only, which is why the same
                    // connection is used for the write and for the upsert below.
                    OracleLob blob2 = (OracleLob)parBlob.Value;
                    try
                    {
                        // BeginBatch and EndBatch group the single Write into one LOB open and
                        // close on the server.
                        blob2.BeginBatch(OracleLobOpenMode.ReadWrite);
                        blob2.Write(aDbAttrBulk, 0, aDbAttrBulk.Length);
                        blob2.EndBatch();

                        //теперь в нужную запись в базе вносим данные
                        string commandText =
                            "BEGIN\n" +
                            "    UPDATE t_attrinst_bulk SET c_content = :p_blob WHERE c_objid = :p_objid;\n" +
                            "    IF SQL%ROWCOUNT = 0 THEN\n" +
                            "        INSERT INTO t_attrinst_bulk (c_objid, c_content) VALUES (:p_objid, :p_blob);\n" +
                            "    END IF;\n" +
                            "END;";

                        OracleCommand command = CreateCommand(connection);
                        command.CommandText = commandText;
                        AddInputParameter(command, "p_objid", IdParam, objId);
                        // The filled temporary LOB is bound as the blob value, so the server
                        // copies its content into c_content.
                        AddInputParameter(command, "p_blob", BlobParam, blob2);
                        command.ExecuteNonQuery();
                    }
                    finally
                    {
                        // Disposes the client-side LOB object whether or not the upsert succeeded.
                        blob2.Dispose();
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                // These two exception types propagate unchanged rather than being passed to
                // HandleDatabaseException; the same pattern repeats in every method below.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception innerException)
            {
                // Any other failure, such as an OracleException from the statement, goes to the
                // shared database error mapping.
                ModelDbMappings.HandleDatabaseException(innerException);
            }
            finally
            {
                // Runs on every path, including after an exception, so each call gives back the
                // connection it created.
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Deletes the attribute bulk row for the object. Deleting when no row exists affects zero
        /// rows and does not raise an error here.
        /// </summary>
        public void ObjectRemoveAttrBulk(string id)
        {
            TraceCaller();

            ArgumentChecker.Require("id", id, true);

            RequireActiveTransaction();

            int objId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            OracleConnection connection = CreateConnection();
            try
            {
                OpenConnectionInternal(connection);
                string commandText = "DELETE FROM t_attrinst_bulk WHERE c_objid = :p_objid";
                OracleCommand command = CreateCommand(connection);
                command.CommandText = commandText;
                AddInputParameter(command, "p_objid", IdParam, objId);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception innerException)
            {
                ModelDbMappings.HandleDatabaseException(innerException);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Reads the stored attribute table content for the object from t_attrinst_table. When
        /// there is no row, aDbAttrBulk stays null, unlike ObjectReadTrail, which returns an empty
        /// array.
        /// </summary>
        public void ObjectGetAttrTable(string id, out byte[] aDbAttrBulk)
        {
            TraceCaller();
            
            ArgumentChecker.Require("id", id, true);

            int objId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));
            
            // An out parameter must be assigned on every path, including when the exception
            // handling below does not throw.
            aDbAttrBulk = null;

            OracleConnection connection = CreateConnection();
            try
            {
                string commandText =
                    "SELECT ai.c_content FROM t_attrinst_table ai WHERE ai.c_objid = :p_objid";
                OracleCommand command = CreateCommand(connection);
                command.CommandText = commandText;
                AddInputParameter(command, "p_objid", IdParam, objId);

                OpenConnectionInternal(connection);
                using (OracleDataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        OracleLob blob = dataReader.GetOracleLob(0);
                        // Sizes the array to the LOB length and reads it all in one call; the
                        // length is cast to int for Read.
                        aDbAttrBulk = new byte[blob.Length];
                        blob.Read(aDbAttrBulk, 0, (int)blob.Length);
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
            catch (Exception innerException)
            {
                ModelDbMappings.HandleDatabaseException(innerException);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Same upsert as ObjectSetAttrBulk, including the 8192-byte split between direct binding
        /// and a temporary LOB, but aimed at t_attrinst_table.
        /// </summary>
        public void ObjectSetAttrTable(string id, byte[] aDbAttrTable)
        {
            TraceCaller();

            ArgumentChecker.Require("id", id, true);
            ArgumentChecker.Require("aDbAttrTable", aDbAttrTable);

            RequireActiveTransaction();

            int objId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            OracleConnection connection = CreateConnection();
            try
            {
                OpenConnectionInternal(connection);
                // Arrays under 8192 bytes are bound directly; an array of 8192 bytes or more uses
                // the temporary LOB path.
                if (aDbAttrTable.Length < 8192)
                {
                    string commandText =
                        "BEGIN\n" +
                        "    UPDATE t_attrinst_table SET c_content = :p_blob WHERE c_objid = :p_objid;\n" +
                        "    IF SQL%ROWCOUNT = 0 THEN\n" +
                        "        INSERT INTO t_attrinst_table (c_objid, c_content) VALUES (:p_objid, :p_blob);\n" +
                        "    END IF;\n" +
                        "END;";
                    OracleCommand command = CreateCommand(connection);
                    command.CommandText = commandText;
                    AddInputParameter(command, "p_objid", IdParam, objId);
                    AddInputParameter(command, "p_blob", BlobParam, aDbAttrTable);
                    command.ExecuteNonQuery();
                }
                else
                {
                    //создаем временный LOB
                    string commandText2 =
                        "DECLARE l_blob BLOB; BEGIN dbms_lob.createtemporary(l_blob, false, 0); :p_tempblob := l_blob; END;";
                    OracleCommand command2 = CreateCommand(connection);
                    command2.CommandText = commandText2;
                    OracleParameter parBlob = AddOutputParameter(command2, "p_tempblob", BlobParam);
                    command2.ExecuteNonQuery();
                    OracleLob blob2 = (OracleLob)parBlob.Value;
                    try
                    {
                        blob2.BeginBatch(OracleLobOpenMode.ReadWrite);
                        blob2.Write(aDbAttrTable, 0, aDbAttrTable.Length);
                        blob2.EndBatch();

                        //теперь в нужную запись в базе вносим данные
                        string commandText =
                            "BEGIN\n" +
                            "    UPDATE t_attrinst_table SET c_content = :p_blob WHERE c_objid = :p_objid;\n" +
                            "    IF SQL%ROWCOUNT = 0 THEN\n" +
                            "        INSERT INTO t_attrinst_table (c_objid, c_content) VALUES (:p_objid, :p_blob);\n" +
                            "    END IF;\n" +
                            "END;";

                        OracleCommand command = CreateCommand(connection);
                        command.CommandText = commandText;
                        AddInputParameter(command, "p_objid", IdParam, objId);
                        AddInputParameter(command, "p_blob", BlobParam, blob2);
                        command.ExecuteNonQuery();
                    }
                    finally
                    {
                        blob2.Dispose();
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
            catch (Exception innerException)
            {
                ModelDbMappings.HandleDatabaseException(innerException);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        #endregion

        #region Lock Management

        public void ObjectLock(string id, string userId)
        {
            // The request object holds the raw arguments so the failure context built in the catch
            // block can report them.
            var ctxt = new LockRequest
            {
                Id = id,
                UserId = userId
            };
            TraceCaller();

            ArgumentChecker.Require("id", ctxt.Id, true);
            ArgumentChecker.Require("userId", ctxt.UserId, true);

            RequireActiveTransaction();

            int objId = ModelDbMappings.ParseIntOrNotify(ctxt.Id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));
            // The user id is parsed with ArgumentChecker.ErrorPolicy as its handler, not IdPattern
            // as used for the object id.
            int userDbId = ModelDbMappings.ParseIntOrNotify(ctxt.UserId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ErrorPolicy));
            // The lock time comes from UpdateContext.Timestamp rather than the local clock, so
            // every write within one update context shares one timestamp.
            DateTime now = UpdateContext.Timestamp;

            OracleConnection connection = CreateConnection();
            try
            {
                // The stored procedure does the lock work; this method only binds the object key,
                // the user key and the timestamp.
                OracleCommand lockObject = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_obj_lock");
                AddInputParameter(lockObject, "p_id", IdParam, objId);
                AddInputParameter(lockObject, "p_userid", IdParam, userDbId);
                AddInputParameter(lockObject, "p_timestamp", DateParam, now);

                OpenConnectionInternal(connection);
                lockObject.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception innerException)
            {
                // Wraps the request and the caught exception so that each report callback has
                // both.
                var ctxt2 = new LockFailureContext
                {
                    Request = ctxt,
                    Error = innerException
                };

                // Each HandleOracleError call is given one error code and the matching report
                // action of the failure context. The three checks run in order: object not found,
                // already locked, and locked by another user.
                ModelDbMappings.HandleOracleError(ctxt2.Error, ObjectNotFoundCode, new ModelDbMappings.ErrorAction(ctxt2.ReportInvalidOwner));
                ModelDbMappings.HandleOracleError(ctxt2.Error, ErrorCode20044, new ModelDbMappings.ErrorAction(ctxt2.ReportAlreadyLocked));
                ModelDbMappings.HandleOracleError(ctxt2.Error, ErrorCode20066, new ModelDbMappings.ErrorAction(ctxt2.ReportLockedByAnotherUser));
                // Runs last, as the general mapping for an error that none of the specific codes
                // matched.
                ModelDbMappings.HandleDatabaseException(ctxt2.Error);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        public void ObjectRelease(string id)
        {
            var ctxt = new ReleaseRequest
            { 
                Id = id
            };
            TraceCaller();

            ArgumentChecker.Require("id", ctxt.Id, true);

            RequireActiveTransaction();

            int objId = ModelDbMappings.ParseIntOrNotify(ctxt.Id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            OracleConnection connection = CreateConnection();
            try
            {
                // Releases the lock through the stored procedure, passing only the object key and
                // no user.
                OracleCommand unlockObject = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_obj_release");
                AddInputParameter(unlockObject, "p_id", IdParam, objId);
                OpenConnectionInternal(connection);
                unlockObject.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception innerException)
            {
                var ctxt2 = new ReleaseFailureContext
                {
                    Request = ctxt,
                    Error = innerException
                };
                // Not-found and lock-not-found codes get their own reports before the general
                // mapping in the next call.
                ModelDbMappings.HandleOracleError(ctxt2.Error, ObjectNotFoundCode, new ModelDbMappings.ErrorAction(ctxt2.ReportInvalidOwner));
                ModelDbMappings.HandleOracleError(ctxt2.Error, ErrorCode20045, new ModelDbMappings.ErrorAction(ctxt2.ReportLockNotFound));
                ModelDbMappings.HandleDatabaseException(ctxt2.Error);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Reports who holds the lock on an object and when it was taken. With no holder it returns
        /// an empty user name and DateConverter.NullDate.
        /// </summary>
        public void ObjectGetLock(string id, out string userName, out DateTime timestamp)
        {
            TraceCaller();

            ArgumentChecker.Require("id", id, true);

            int objId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            // Defaults for the out parameters, which stay in place if the procedure fails and the
            // error handling does not throw.
            userName = "";
            timestamp = DateConverter.NullDate;

            OracleConnection connection = CreateConnection();

            try
            {
                OracleCommand getLock = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_obj_get_lock");
                AddInputParameter(getLock, "p_id", IdParam, objId);
                OracleParameter parUserName = AddOutputParameter(getLock, "p_username", NameParam2);
                OracleParameter parTimestamp = AddOutputParameter(getLock, "p_timestamp", DateParam);

                OpenConnectionInternal(connection);

                getLock.ExecuteNonQuery();

                // A database NULL user name, meaning no lock, becomes an empty string.
                userName = Convert.IsDBNull(parUserName.Value) ? "" : (string)parUserName.Value;
                // The timestamp is cast only when a user name came back; a DBNull timestamp for an
                // unlocked object would make the DateTime cast throw.
                timestamp = string.IsNullOrEmpty(userName) ? DateConverter.NullDate : DateConverter.NormalizeDate((DateTime)parTimestamp.Value);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception innerException)
            {
                ModelDbMappings.HandleDatabaseException(innerException);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Get all objects locked by a specific user.
        /// </summary>
        /// <param name="userName">The user name of the user for which to return lock entries.</param>
        /// <param name="aLockedObjs">The objects locked by the user.</param>
        public void ObjectGetLockedByUser(string userName, out LockEntry[] aLockedObjs)
        {
            TraceCaller();
            ArgumentChecker.Require("userName", userName, true);

            // Rows are collected here first and copied to the out array only after the connection
            // is released.
            List<LockEntry> retList = new List<LockEntry>();

            OracleConnection connection = CreateConnection();
            try
            {
                OracleCommand cmdObjGetLockedByUser = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_obj_getlockedbyuser");
                AddInputParameter(cmdObjGetLockedByUser, "p_username", NameParam2, userName);
                // The procedure returns its rows through this ref cursor output parameter, which
                // ExecuteReader below reads.
                AddOutputParameter(cmdObjGetLockedByUser, "io_cursor", CursorParam);

                OpenConnectionInternal(connection);

                // The cursor columns are read by position, 0 to 8, so their order must match the
                // procedure's select list.
                using (OracleDataReader dr = cmdObjGetLockedByUser.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        //get the values
                        LockEntry newLockEntry = new LockEntry();
                        // Integer ids become strings with the invariant culture, so 1234 is always
                        // "1234" with no group separator.
                        newLockEntry.ObjectId = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        newLockEntry.ObjTypeId = dr.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        newLockEntry.ObjTypeName = dr.GetString(2);
                        newLockEntry.ObjTypeDisplayName = dr.GetString(3);
                        newLockEntry.FolderId = dr.GetInt32(4).ToString(CultureInfo.InvariantCulture);
                        newLockEntry.ObjectName = dr.GetString(5);
                        // Description is the only column checked for NULL; it maps NULL to an
                        // empty string. The other columns are read directly.
                        newLockEntry.ObjectDescription = dr.IsDBNull(6) ? "" : dr.GetString(6);
                        newLockEntry.ObjectLockedBy = dr.GetString(7);
                        // The lock time passes through NormalizeDate, as in ObjectGetLock, so both
                        // methods return times in the same form.
                        newLockEntry.ObjectLockedOn = DateConverter.NormalizeDate(dr.GetDateTime(8));

                        retList.Add(newLockEntry);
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
            catch (Exception innerException)
            {
                ModelDbMappings.HandleDatabaseException(innerException);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
            // Assigned after finally, so even with no locked objects the caller gets an empty
            // array, not null.
            aLockedObjs = retList.ToArray();
        }

        #endregion

        #region Trail

        /// <summary>
        /// Appends bytes to the end of the object's trail LOB, creating the trail row with an empty
        /// LOB on the first append.
        /// </summary>
        public void ObjectAppendTrail(string id, byte[] aContent)
        {
            TraceCaller();

            ArgumentChecker.Require("id", id, true);
            ArgumentChecker.Require("aContent", aContent);

            RequireActiveTransaction();

            int objId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            OracleConnection connection = CreateConnection();
            try
            {
                OpenConnectionInternal(connection);
                // PL/SQL that returns a writable LOB locator. It selects the existing row FOR
                // UPDATE, which locks it; on no_data_found it inserts a row with EMPTY_BLOB and
                // selects it again. If that insert violates a unique index, :p_blob comes back
                // NULL, and any other error is re-raised.
                string insertPropertiesStatement =
                    "DECLARE\n" +
                    "  l_blob BLOB;\n" +
                    "BEGIN\n" +
                    "  SELECT c_content INTO l_blob FROM t_trail WHERE c_objid = :p_id FOR UPDATE;\n" +
                    "  :p_blob := l_blob;\n" +
                    "EXCEPTION\n" +
                    "  WHEN no_data_found THEN\n" +
                    "    BEGIN\n" +
                    "      INSERT INTO t_trail (c_objid, c_content) VALUES ( :p_id, EMPTY_BLOB() );\n" +
                    "      SELECT c_content INTO l_blob FROM t_trail WHERE c_objid = :p_id FOR UPDATE;\n" +
                    "      :p_blob := l_blob;\n" +
                    "    EXCEPTION\n" +
                    "      WHEN dup_val_on_index THEN\n" +
                    "        :p_blob := NULL;\n" +
                    "      WHEN OTHERS THEN\n" +
                    "        RAISE;\n" +
                    "    END;\n" +
                    "  WHEN OTHERS THEN\n" +
                    "    RAISE;\n" +
                    "END;";


                OracleCommand insertPropertiesCmd = CreateCommand(connection);
                insertPropertiesCmd.CommandText = insertPropertiesStatement;
                AddInputParameter(insertPropertiesCmd, "p_id", IdParam, objId);
                // The locator returned here is written to directly from the client on this same
                // connection.
                OracleParameter parBlob = AddOutputParameter(insertPropertiesCmd, "p_blob", BlobParam);
                insertPropertiesCmd.ExecuteNonQuery();
                // A NULL locator comes only from the dup_val_on_index branch; that case is
                // reported through ArgumentChecker.IdPattern with the caller's id.
                if (Convert.IsDBNull(parBlob.Value))
                    ArgumentChecker.IdPattern((Exception)null, id);

                OracleLob oBlob = (OracleLob)parBlob.Value;
                // Setting Position to Length makes the write an append: with 100 bytes stored and
                // 20 appended, the new bytes fill offsets 100 to 119 and the length becomes 120.
                oBlob.Position = oBlob.Length;
                oBlob.Write(aContent, 0, aContent.Length);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception innerException)
            {
                ModelDbMappings.HandleDatabaseException(innerException);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Reads the whole trail for an object. An object that has no trail row yields an empty
        /// array.
        /// </summary>
        public void ObjectReadTrail(string id, out byte[] aContent)
        {
            TraceCaller();

            ArgumentChecker.Require("id", id, true);

            int objId = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            // Null until the query runs, so a failure the error handling does not throw on leaves
            // null, which differs from the empty-array result.
            aContent = null;

            OracleConnection connection = CreateConnection();
            try
            {
                string commandText = "SELECT c_content FROM t_trail WHERE c_objid = :p_objid";
                OracleCommand command = CreateCommand(connection);
                command.CommandText = commandText;
                AddInputParameter(command, "p_objid", IdParam, objId);

                OpenConnectionInternal(connection);
                using (OracleDataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        // The whole LOB is read into an array sized to its length, as in
                        // ObjectGetAttrTable.
                        OracleLob blob = dataReader.GetOracleLob(0);
                        aContent = new byte[blob.Length];
                        blob.Read(aContent, 0, (int)blob.Length);
                    }
                    else
                    {
                        // No row means no trail has been appended yet, so the result is an empty
                        // array rather than null.
                        aContent = new byte[0];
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
            catch (Exception innerException)
            {
                ModelDbMappings.HandleDatabaseException(innerException);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        #endregion
    }
}
