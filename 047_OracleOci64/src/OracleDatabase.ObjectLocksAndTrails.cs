/*
 * Stores and reads per-object data in Oracle: it removes typed attribute values, keeps one
 * attribute bulk blob and one attribute table blob per object, locks and releases objects, and
 * appends to, resets and reads a per-object trail blob. Every method validates its arguments,
 * takes a connection from GetConnection and gives it back through ReleaseConnection in a finally
 * block. Writing methods also call EnsureTransactionActive first. Most methods turn the string id
 * into an int with DbConversions.ParseIdOrThrow. Exceptions of type IceNetRuntimeException or
 * DatabaseImplException are rethrown unchanged. Any other exception goes to the DbConversions
 * handlers, some of which first match specific Oracle error codes against a failure context that
 * was filled in before the call.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory {
    #region General

    /// <summary>
    /// Deletes the given attribute values of one object by calling one stored procedure per storage
    /// type, in this order: string and enum, bool and integer, real, then date/time. Each procedure
    /// gets one reusable command, and the input array is scanned once per procedure, four times in
    /// all. A record whose ValueType is none of these six matches no loop and is skipped.
    /// </summary>
    public void ObjectRemoveAttrValues(string id, AttrValueRecord[] aAttrValues) {
        // The failure context holds the object id as Key and, inside the loops, the current
        // attribute definition id as Detail, so the error handlers below can report which value
        // failed.
        KeyedDetailFailureContext lContext = new KeyedDetailFailureContext();
        lContext.Key = id;

        // Parameters --------------------
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateParamString(nameof(id), lContext.Key, true);
        ArgumentValidator.ValidateParamObject(nameof(aAttrValues), aAttrValues);
        EnsureTransactionActive();

        // Setup parameters
        int lActObjId = DbConversions.ParseIdOrThrow(lContext.Key, ArgumentValidator.ThrowInvalidObjectId);
        // An empty array returns here before a connection is taken. The object id has already been
        // parsed, so a malformed id still throws even when there is nothing to remove.
        if (aAttrValues.Length == 0)
            return;

        // Open connection --------------
        OracleConnection lConnection = GetConnection();
        // Detail starts empty, so a failure before the first record is processed carries no
        // attribute definition id.
        lContext.Detail = "";
        try {
          OpenConnection(lConnection);

          // string
          OracleCommand command = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_obj_removeattrval");
          // The -1 values are placeholders only; both parameters are set again for every matching
          // record before each execute.
          OracleParameter paramActObjId = AddInputParameter2(command, "p_id", IdParam, -1);
          OracleParameter paramActAttrDefId = AddInputParameter2(command, "p_attrdefid", IdParam, -1);
          foreach (AttrValueRecord lAttrValue in aAttrValues) {
            if ((lAttrValue.ValueType == AttrValueType.String)
                || (lAttrValue.ValueType == AttrValueType.Enum)) {
              // The attribute definition id is parsed per record inside the loop. With records [A,
              // bad], the removal for A has already executed when the bad id throws.
              int lActObjAttrDefId = DbConversions.ParseIdOrThrow(lAttrValue.AttrDefId, ArgumentValidator.ThrowInvalidAttrDefId);

              // Update
              paramActObjId.Value = lActObjId;
              paramActAttrDefId.Value = lActObjAttrDefId;
              // Detail is set just before the execute, so if this call fails it names the
              // attribute definition that was being removed.
              lContext.Detail = lAttrValue.AttrDefId;

              command.ExecuteNonQuery();
            }
          }

          // int
          OracleCommand command2 = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_obj_removeattrval_int");
          OracleParameter paramActObjId2 = AddInputParameter2(command2, "p_id", IdParam, -1);
          OracleParameter paramActAttrDefId2 = AddInputParameter2(command2, "p_attrdefid", IdParam, -1);

          foreach (AttrValueRecord lAttrValue in aAttrValues) {
            // Bool and Integer values share the integer procedure.
            if ((lAttrValue.ValueType == AttrValueType.Bool)
                || (lAttrValue.ValueType == AttrValueType.Integer)) {
              int lActObjAttrDefId = DbConversions.ParseIdOrThrow(lAttrValue.AttrDefId, ArgumentValidator.ThrowInvalidAttrDefId);

              // Update
              paramActObjId2.Value = lActObjId;
              paramActAttrDefId2.Value = lActObjAttrDefId;
              lContext.Detail = lAttrValue.AttrDefId;

              command2.ExecuteNonQuery();
            }
          }

          // real
          OracleCommand command3 = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_obj_removeattrval_real");
          OracleParameter paramActObjId3 = AddInputParameter2(command3, "p_id", IdParam, -1);
          OracleParameter paramActAttrDefId3 = AddInputParameter2(command3, "p_attrdefid", IdParam, -1);
          foreach (AttrValueRecord lAttrValue in aAttrValues) {
            if ((lAttrValue.ValueType == AttrValueType.Real)) {
              int lActObjAttrDefId = DbConversions.ParseIdOrThrow(lAttrValue.AttrDefId, ArgumentValidator.ThrowInvalidAttrDefId);

              // Update
              paramActObjId3.Value = lActObjId;
              paramActAttrDefId3.Value = lActObjAttrDefId;
              lContext.Detail = lAttrValue.AttrDefId;

              command3.ExecuteNonQuery();
            }
          }

          // date
          OracleCommand command4 = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_obj_removeattrval_date");
          OracleParameter paramActObjId4 = AddInputParameter2(command4, "p_id", IdParam, -1);
          OracleParameter paramActAttrDefId4 = AddInputParameter2(command4, "p_attrdefid", IdParam, -1);

          foreach (AttrValueRecord lAttrValue in aAttrValues) {
            if ((lAttrValue.ValueType == AttrValueType.DateTime)) {
              int lActObjAttrDefId = DbConversions.ParseIdOrThrow(lAttrValue.AttrDefId, ArgumentValidator.ThrowInvalidAttrDefId);

              // Update
              paramActObjId4.Value = lActObjId;
              paramActAttrDefId4.Value = lActObjAttrDefId;
              lContext.Detail = lAttrValue.AttrDefId;

              command4.ExecuteNonQuery();
            }
          }

          return;
        } catch (IceNetRuntimeException) {
          // Rethrow known exceptions
          throw;
        } catch (DatabaseImplException) {
          // Rethrow known exceptions
          throw;
        } catch (Exception x) {
          lContext.Error = x;
          // Specific Oracle error codes are checked first: ErrorCode20029 is reported against the
          // object id in Key, and AttrDefErrorCode against the attribute definition id last stored
          // in Detail. Anything left falls through to the general database-exception handler.
          DbConversions.HandleOracleError(lContext.Error, ErrorCode20029, lContext.ReportKey);
          DbConversions.HandleOracleError(lContext.Error, AttrDefErrorCode, lContext.ReportDetail);
          DbConversions.HandleDatabaseException(lContext.Error);
        } finally {
          ReleaseConnection(lConnection);
        }
    }

    /// <summary>
    /// Reads the object's attribute bulk blob from t_attrinst_bulk into a byte array. The out value
    /// stays null when the object has no row, which differs from a stored empty blob, which yields
    /// a zero-length array.
    /// </summary>
    public void ObjectGetAttrBulk(string id, out byte[] aDbAttrBulk) {
        // Parameters --------------------
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateParamString(nameof(id), id, true);

        // Setup parameters
        int lActId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidObjectId);

        // Assigned before any database work, so the out parameter is set on every path, including
        // the catch path that reaches the end of the method without a return.
        aDbAttrBulk = null;

        // Open connection --------------
        OracleConnection lConnection = GetConnection();
        try {
          const string lSQL = "SELECT ai.c_content FROM t_attrinst_bulk ai WHERE ai.c_objid = :p_objid";

          // Create command
          OracleCommand command = CreateCommand2(lConnection);

          // Setup command
          command.CommandText = lSQL;
          AddInputParameter2(command, "p_objid", IdParam, lActId);

          OpenConnection(lConnection);

          using (OracleDataReader reader = command.ExecuteReader()) {
            if (reader.Read()) {
              // Only the first row is used, and its blob is copied whole in one Read. For example,
              // a 2,000-byte blob gives a 2,000-element array filled from offset 0.
              OracleBlob lBlob = reader.GetOracleBlob(0);
              aDbAttrBulk = new byte[lBlob.Length];
              lBlob.Read(aDbAttrBulk, 0, (int)lBlob.Length);
            }
          }

          return;
        } catch (IceNetRuntimeException) {
          // Rethrow known exceptions
          throw;
        } catch (DatabaseImplException) {
          // Rethrow known exceptions
          throw;
        } catch (Exception x) {
          DbConversions.HandleDatabaseException(x);
        } finally {
          ReleaseConnection(lConnection);
        }
    }

    /// <summary>
    /// Stores the object's attribute bulk blob as an upsert in one PL/SQL block. The block first
    /// tries an UPDATE and runs the INSERT only when SQL%ROWCOUNT is 0, meaning there was no row
    /// for this object. So the first call for object 42 inserts a row, and later calls overwrite
    /// its content.
    /// </summary>
    public void ObjectSetAttrBulk(string id, byte[] aDbAttrBulk) {
        // Parameters --------------------
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateParamString(nameof(id), id, true);
        ArgumentValidator.ValidateParamObject(nameof(aDbAttrBulk), aDbAttrBulk);
        EnsureTransactionActive();

        // Setup parameters
        int lActId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidObjectId);

        // Open connection --------------
        OracleConnection lConnection = GetConnection();
        try {
          OpenConnection(lConnection);

          const string lSQL = "BEGIN\n    UPDATE t_attrinst_bulk SET c_content = :p_blob WHERE c_objid = :p_objid;\n    IF SQL%ROWCOUNT = 0 THEN\n        INSERT INTO t_attrinst_bulk (c_objid, c_content) VALUES (:p_objid, :p_blob);\n    END IF;\nEND;";

          // Create command
          OracleCommand command = CreateCommand2(lConnection);

          // Setup command
          command.CommandText = lSQL;
          AddInputParameter2(command, "p_objid", IdParam, lActId);
          AddInputParameter2(command, "p_blob", BlobParamType, aDbAttrBulk);

          command.ExecuteNonQuery();

          return;
        } catch (IceNetRuntimeException) {
          // Rethrow known exceptions
          throw;
        } catch (DatabaseImplException) {
          // Rethrow known exceptions
          throw;
        } catch (Exception x) {
          DbConversions.HandleDatabaseException(x);
        } finally {
          ReleaseConnection(lConnection);
        }
    }

    /// <summary>
    /// Deletes the object's attribute bulk row. An object with no row simply deletes nothing.
    /// </summary>
    public void ObjectRemoveAttrBulk(string id) {
        // Parameters --------------------
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateParamString(nameof(id), id, true);
        EnsureTransactionActive();

        // Setup parameters
        int lActId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidObjectId);

        // Open connection --------------
        OracleConnection lConnection = GetConnection();
        try {
          OpenConnection(lConnection);

          const string lSQL = @"DELETE FROM t_attrinst_bulk WHERE c_objid = :p_objid";

          // Create command
          OracleCommand command = CreateCommand2(lConnection);

          // Setup command
          command.CommandText = lSQL;
          AddInputParameter2(command, "p_objid", IdParam, lActId);

          command.ExecuteNonQuery();

          return;
        } catch (IceNetRuntimeException) {
          // Rethrow known exceptions
          throw;
        } catch (DatabaseImplException) {
          // Rethrow known exceptions
          throw;
        } catch (Exception x) {
          DbConversions.HandleDatabaseException(x);
        } finally {
          ReleaseConnection(lConnection);
        }
    }

    /// <summary>
    /// Uses the same read pattern as ObjectGetAttrBulk, but against t_attrinst_table. The out
    /// parameter receives the table blob, or null when no row exists.
    /// </summary>
    public void ObjectGetAttrTable(string id, out byte[] aDbAttrBulk) {
        // Parameters --------------------
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateParamString(nameof(id), id, true);

        // Setup parameters
        int lActId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidObjectId);

        aDbAttrBulk = null;

        // Open connection --------------
        OracleConnection lConnection = GetConnection();
        try {
          const string lSQL = "SELECT ai.c_content FROM t_attrinst_table ai WHERE ai.c_objid = :p_objid";

          // Create command
          OracleCommand command = CreateCommand2(lConnection);

          // Setup command
          command.CommandText = lSQL;
          AddInputParameter2(command, "p_objid", IdParam, lActId);

          OpenConnection(lConnection);

          using (OracleDataReader reader = command.ExecuteReader()) {
            if (reader.Read()) {
              OracleBlob lBlob = reader.GetOracleBlob(0);
              aDbAttrBulk = new byte[lBlob.Length];
              lBlob.Read(aDbAttrBulk, 0, (int)lBlob.Length);
            }
          }

          return;
        } catch (IceNetRuntimeException) {
          // Rethrow known exceptions
          throw;
        } catch (DatabaseImplException) {
          // Rethrow known exceptions
          throw;
        } catch (Exception x) {
          DbConversions.HandleDatabaseException(x);
        } finally {
          ReleaseConnection(lConnection);
        }
    }

    /// <summary>
    /// Upserts the object's attribute table blob into t_attrinst_table with the same
    /// UPDATE-then-INSERT block that is used for the bulk blob.
    /// </summary>
    public void ObjectSetAttrTable(string id, byte[] aDbAttrTable) {
        // Parameters --------------------
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateParamString(nameof(id), id, true);
        ArgumentValidator.ValidateParamObject(nameof(aDbAttrTable), aDbAttrTable);
        EnsureTransactionActive();

        // Setup parameters
        int lActId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidObjectId);

        // Open connection --------------
        OracleConnection lConnection = GetConnection();
        try {
          OpenConnection(lConnection);

          const string lSQL = "BEGIN\n    UPDATE t_attrinst_table SET c_content = :p_blob WHERE c_objid = :p_objid;\n    IF SQL%ROWCOUNT = 0 THEN\n        INSERT INTO t_attrinst_table (c_objid, c_content) VALUES (:p_objid, :p_blob);\n    END IF;\nEND;";

          // Create command
          OracleCommand command = CreateCommand2(lConnection);

          // Setup command
          command.CommandText = lSQL;
          AddInputParameter2(command, "p_objid", IdParam, lActId);
          AddInputParameter2(command, "p_blob", BlobParamType, aDbAttrTable);

          command.ExecuteNonQuery();

          return;
        } catch (IceNetRuntimeException) {
          // Rethrow known exceptions
          throw;
        } catch (DatabaseImplException) {
          // Rethrow known exceptions
          throw;
        } catch (Exception x) {
          DbConversions.HandleDatabaseException(x);
        } finally {
          ReleaseConnection(lConnection);
        }
    }
    #endregion

    #region Workflow

    /// <summary>
    /// Locks an object for a user by calling the lock procedure with the object id, the user id and
    /// a timestamp. The timestamp is taken from UpdateContext.Timestamp, not from the current
    /// clock.
    /// </summary>
    public void ObjectLock(string id, string userId) {
        // The lock state keeps the raw object id as Name and the raw user id as Detail, so the
        // error handlers can put the value that failed into the report.
        LockState lState = new LockState();
        lState.Name = id;
        lState.Detail = userId;

        // Parameters --------------------
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateParamString(nameof(id), lState.Name, true);
        ArgumentValidator.ValidateParamString(nameof(userId), lState.Detail, true);
        EnsureTransactionActive();

        // Setup parameters
        int lActObjId = DbConversions.ParseIdOrThrow(lState.Name, ArgumentValidator.ThrowInvalidObjectId);
        int lActObjUserId = DbConversions.ParseIdOrThrow(lState.Detail, ArgumentValidator.ThrowInvalidUserId);
        DateTime lActTimestamp = UpdateContext.Timestamp;

        // Open connection --------------
        OracleConnection lConnection = GetConnection();
        try {
          // Create command and parameters
          OracleCommand command = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_obj_lock");
          AddInputParameter2(command, "p_id", IdParam, lActObjId);
          AddInputParameter2(command, "p_userid", IdParam, lActObjUserId);
          AddInputParameter2(command, "p_timestamp", TimestampParam, lActTimestamp);

          OpenConnection(lConnection);

          command.ExecuteNonQuery();

          return;
        } catch (IceNetRuntimeException) {
          // Rethrow known exceptions
          throw;
        } catch (DatabaseImplException) {
          // Rethrow known exceptions
          throw;
        } catch (Exception x) {
          lState.Error = x;
          // Oracle error codes map to report targets: 20029 reports the object id through
          // ReportName, 20044 reports the object id through ReportNameAlternate, and 20066 reports
          // the user id held in Detail. Any other error goes to the general handler.
          DbConversions.HandleOracleError(lState.Error, ErrorCode20029, lState.ReportName);
          DbConversions.HandleOracleError(lState.Error, ErrorCode20044, lState.ReportNameAlternate);
          DbConversions.HandleOracleError(lState.Error, ErrorCode20066, lState.ReportDetail);
          DbConversions.HandleDatabaseException(lState.Error);
        } finally {
          ReleaseConnection(lConnection);
        }
    }

    /// <summary>
    /// Releases the lock on an object through the release procedure. The context's Message holds
    /// the object id for both error reports.
    /// </summary>
    public void ObjectRelease(string id) {
        MessageFailureContext lContext = new MessageFailureContext();
        lContext.Message = id;

        // Parameters --------------------
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateParamString(nameof(id), lContext.Message, true);
        EnsureTransactionActive();

        // Setup parameters
        int lActObjId = DbConversions.ParseIdOrThrow(lContext.Message, ArgumentValidator.ThrowInvalidObjectId);

        // Open connection --------------
        OracleConnection lConnection = GetConnection();
        try {
          // Create command and parameters
          OracleCommand command = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_obj_release");
          AddInputParameter2(command, "p_id", IdParam, lActObjId);

          OpenConnection(lConnection);

          command.ExecuteNonQuery();

          return;
        } catch (IceNetRuntimeException) {
          // Rethrow known exceptions
          throw;
        } catch (DatabaseImplException) {
          // Rethrow known exceptions
          throw;
        } catch (Exception x) {
          lContext.Error = x;
          // ErrorCode20029 and ErrorCode20045 are checked before the general handler. Each reports
          // the object id held in Message, through a different report method.
          DbConversions.HandleOracleError(lContext.Error, ErrorCode20029, lContext.ReportMessage);
          DbConversions.HandleOracleError(lContext.Error, ErrorCode20045, lContext.ReportMessageSpan);
          DbConversions.HandleDatabaseException(lContext.Error);
        } finally {
          ReleaseConnection(lConnection);
        }
    }

    /// <summary>
    /// Finds who holds the lock on an object and since when. Both values come back as output
    /// parameters of the get-lock procedure. An object with no lock holder yields an empty user
    /// name and DateConverter.UtcNullValue.
    /// </summary>
    public void ObjectGetLock(string id, out string userName, out DateTime timestamp) {
        // Parameters --------------------
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateParamString(nameof(id), id, true);

        // Setup parameters
        int lActId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidObjectId);

        // These defaults equal the unlocked result, and they keep both out parameters assigned on
        // every path, including the catch path.
        userName = ""; timestamp = DateConverter.UtcNullValue;

        // Open connection --------------
        OracleConnection lConnection = GetConnection();
        try {
          // Create command and parameters
          OracleCommand command = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_obj_get_lock");
          AddInputParameter2(command, "p_id", IdParam, lActId);
          OracleParameter paramOutUsername = AddOutputParameter2(command, "p_username", UserNameParam);
          OracleParameter paramOutTimestamp = AddOutputParameter2(command, "p_timestamp", TimestampParam);

          OpenConnection(lConnection);

          command.ExecuteNonQuery();

          // A DBNull user name is treated as no lock. The timestamp is cast and converted to UTC
          // only when a name came back, since casting a DBNull value to DateTime would throw.
          userName = Convert.IsDBNull(paramOutUsername.Value) ? "" : (string)paramOutUsername.Value;
          timestamp = string.IsNullOrEmpty(userName)
              ? DateConverter.UtcNullValue
              : DateConverter.ToUtc((DateTime)paramOutTimestamp.Value);

          return;
        } catch (IceNetRuntimeException) {
          // Rethrow known exceptions
          throw;
        } catch (DatabaseImplException) {
          // Rethrow known exceptions
          throw;
        } catch (Exception x) {
          DbConversions.HandleDatabaseException(x);
        } finally {
          ReleaseConnection(lConnection);
        }
    }

    /// <summary>
    /// Lists every object locked by the given user name. The procedure returns its rows through the
    /// io_cursor output parameter, which ExecuteReader reads. Each row becomes one LockEntry, and
    /// the entries are gathered in a list that is copied to the out array after the connection is
    /// released.
    /// </summary>
    public void ObjectGetLockedByUser(string userName, out LockEntry[] aLockedObjs) {
        // Parameters --------------------
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateParamString(nameof(userName), userName, true);

        // Allocate
        var lLockedObjs = new System.Collections.Generic.List<LockEntry>();

        // Open connection --------------
        OracleConnection lConnection = GetConnection();
        try {
          // Create command and parameters
          OracleCommand command = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_obj_getlockedbyuser");
          AddInputParameter2(command, "p_username", UserNameParam, userName);
          AddOutputParameter2(command, "io_cursor", CursorParam);

          OpenConnection(lConnection);

          using (OracleDataReader reader = command.ExecuteReader()) {
            while (reader.Read()) {
              // Columns are read by position, so the cursor must return them in this order: object
              // id, type id, type name, type display name, folder id, object name, description,
              // locked-by, locked-on. Numeric ids are formatted with the invariant culture, so
              // 12345 becomes "12345" whatever the thread culture is. The description in column 6
              // is the only column checked for NULL, and a NULL becomes an empty string.
              LockEntry item = default(LockEntry);

              item.ObjectId = reader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
              item.ObjTypeId = reader.GetInt32(1).ToString(System.Globalization.CultureInfo.InvariantCulture);
              item.ObjTypeName = reader.GetString(2);
              item.ObjTypeDisplayName = reader.GetString(3);
              item.FolderId = reader.GetInt32(4).ToString(System.Globalization.CultureInfo.InvariantCulture);
              item.ObjectName = reader.GetString(5);
              item.ObjectDescription = reader.IsDBNull(6) ? "" : reader.GetString(6);
              item.ObjectLockedBy = reader.GetString(7);
              item.ObjectLockedOn = DateConverter.ToUtc(reader.GetDateTime(8));

              lLockedObjs.Add(item);
            }
          }

        } catch (IceNetRuntimeException) {
          // Rethrow known exceptions
          throw;
        } catch (DatabaseImplException) {
          // Rethrow known exceptions
          throw;
        } catch (Exception x) {
          DbConversions.HandleDatabaseException(x);
        } finally {
          ReleaseConnection(lConnection);
        }

        // A user with no locked objects gets a zero-length array, not null.
        aLockedObjs = lLockedObjs.ToArray();
    }

    /// <summary>
    /// Appends bytes to the end of the object's trail blob. A PL/SQL block returns a locked LOB
    /// locator for the object's t_trail row, and creates that row with an empty blob first when
    /// none exists. The bytes are then written through the locator as a stream.
    /// </summary>
    public void ObjectAppendTrail(string id, byte[] aContent) {
        // Parameters --------------------
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateParamString(nameof(id), id, true);
        ArgumentValidator.ValidateParamObject(nameof(aContent), aContent);
        EnsureTransactionActive();

        // Setup parameters
        int lActId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidObjectId);

        // Open connection --------------
        OracleConnection lConnection = GetConnection();
        try {
          OpenConnection(lConnection);

          // The SELECT ... FOR UPDATE locks the row so the locator can be written within this
          // transaction. On no_data_found, the block inserts an EMPTY_BLOB() row and selects it
          // again. If that insert hits a unique-index violation (dup_val_on_index), :p_blob is set
          // to NULL instead, and any other error is re-raised.
          const string lSQL = "DECLARE\n  l_blob BLOB;\nBEGIN\n  SELECT c_content INTO l_blob FROM t_trail WHERE c_objid = :p_id FOR UPDATE;\n  :p_blob := l_blob;\nEXCEPTION\n  WHEN no_data_found THEN\n    BEGIN\n      INSERT INTO t_trail (c_objid, c_content) VALUES ( :p_id, EMPTY_BLOB() );\n      SELECT c_content INTO l_blob FROM t_trail WHERE c_objid = :p_id FOR UPDATE;\n      :p_blob := l_blob;\n    EXCEPTION\n      WHEN dup_val_on_index THEN\n        :p_blob := NULL;\n      WHEN OTHERS THEN\n        RAISE;\n    END;\n  WHEN OTHERS THEN\n    RAISE;\nEND;";

          // Create command
          OracleCommand command = CreateCommand2(lConnection);
          command.CommandText = lSQL;

          // Setup
          AddInputParameter2(command, "p_id", IdParam, lActId);
          // This output parameter receives the locator. After execution it is used as an
          // OracleBlob stream whose position is moved to Length, so the Write appends: a 300-byte
          // trail plus 50 new bytes becomes 350 bytes.
          System.Data.Common.DbParameter paramBlob = AddOutputParameter2(command, "p_blob", BlobParamType);

          command.ExecuteNonQuery();

          // A NULL locator comes only from the dup_val_on_index branch, and it is turned into the
          // invalid-object-id error for this id.
          if (Convert.IsDBNull(paramBlob.Value)) {
            ArgumentValidator.ThrowInvalidObjectId(null, id);
          }
          // Stream to fill the blob
          System.IO.Stream lStream = (OracleBlob)paramBlob.Value;
          // Set position to End of stream
          lStream.Position = lStream.Length;
          // Write data
          lStream.Write(aContent, 0, aContent.Length);

          return;
        } catch (IceNetRuntimeException) {
          // Rethrow known exceptions
          throw;
        } catch (DatabaseImplException) {
          // Rethrow known exceptions
          throw;
        } catch (Exception x) {
          DbConversions.HandleDatabaseException(x);
        } finally {
          ReleaseConnection(lConnection);
        }
    }

    /// <summary>
    /// Clears an object's trail by deleting its t_trail row. The next ObjectAppendTrail call
    /// creates the row again with an empty blob, and until then ObjectReadTrail returns an empty
    /// array.
    /// </summary>
    public void ObjectResetTrail(string id) {
        // Parameters --------------------
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateParamString(nameof(id), id, true);
        EnsureTransactionActive();

        // Setup parameters
        int lActId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidObjectId);

        // Open connection --------------
        OracleConnection lConnection = GetConnection();
        try {
          OpenConnection(lConnection);

          const string lSQL = @"DELETE FROM t_trail WHERE c_objid = :p_id";

          // Create command
          OracleCommand command = CreateCommand2(lConnection);

          // Setup command
          command.CommandText = lSQL;
          AddInputParameter2(command, "p_id", IdParam, lActId);

          command.ExecuteNonQuery();

          return;
        } catch (IceNetRuntimeException) {
          // Rethrow known exceptions
          throw;
        } catch (DatabaseImplException) {
          // Rethrow known exceptions
          throw;
        } catch (Exception x) {
          DbConversions.HandleDatabaseException(x);
        } finally {
          ReleaseConnection(lConnection);
        }
    }

    /// <summary>
    /// Reads the whole trail blob of an object. Unlike the attribute blob readers, an object
    /// without a trail row yields a zero-length array rather than null, so a reset trail and an
    /// empty trail read the same.
    /// </summary>
    public void ObjectReadTrail(string id, out byte[] aContent) {
        // Parameters --------------------
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateParamString(nameof(id), id, true);

        // Setup parameters
        int lActId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidObjectId);

        aContent = null;

        // Open connection --------------
        OracleConnection lConnection = GetConnection();
        try {
          const string lSQL = "SELECT c_content FROM t_trail WHERE c_objid = :p_objid";

          // Create command
          OracleCommand command = CreateCommand2(lConnection);

          // Setup command
          command.CommandText = lSQL;
          AddInputParameter2(command, "p_objid", IdParam, lActId);

          OpenConnection(lConnection);

          using (OracleDataReader reader = command.ExecuteReader()) {
            if (reader.Read()) {
              // The blob is copied whole in one Read; for example, a 1,024-byte trail gives a
              // 1,024-byte array.
              OracleBlob lBlob = reader.GetOracleBlob(0);
              aContent = new byte[lBlob.Length];
              lBlob.Read(aContent, 0, (int)lBlob.Length);

            } else {
              aContent = new byte[0];
            }
          }

          return;
        } catch (IceNetRuntimeException) {
          // Rethrow known exceptions
          throw;
        } catch (DatabaseImplException) {
          // Rethrow known exceptions
          throw;
        } catch (Exception x) {
          DbConversions.HandleDatabaseException(x);
        } finally {
          ReleaseConnection(lConnection);
        }
    }
    #endregion
}
