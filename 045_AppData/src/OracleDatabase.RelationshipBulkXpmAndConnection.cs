/*
 * Stores and clears attribute data of relationships, and supplies the connection, command and
 * transaction plumbing that the rest of the partial class uses. The relationship methods split the
 * id into a numeric local id and a table suffix, then run SQL or PL/SQL against a table named
 * "t_xr_" plus that suffix. Each follows the same order: CreateConnection, CreateCommand,
 * OpenConnectionInternal, execute, and then ReleaseConnectionInternal in a finally block. The
 * shared field Options holds the current transaction context. While it is set, every command
 * reuses its connection and transaction, and the connection is neither opened nor disposed here.
 * Pre-commit actions are queued in Items and each runs at most once per registration.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        /// <summary>
        /// Sets the listed attribute columns of one relationship row to NULL. The write needs an
        /// active transaction.
        /// </summary>
        public void RelationshipRemoveAttrValues_Xpm(string id, RelAttrValueRecord[] aAttrValues)
        {
            // The state carries the id into the error handler so that a mapped Oracle error can
            // refer to the request.
            RemoveAttrValuesState state = new RemoveAttrValuesState();
            state.Id = id;

            TraceCaller();
            ArgumentChecker.RequireArgument("id", state.Id, true);
            ArgumentChecker.RequireArgument("aAttrValues", aAttrValues);

            // The id is parsed and the transaction is checked before the empty-array return, so a
            // bad id or a missing transaction is still reported even when there is nothing to
            // clear.
            RequireActiveTransaction();
            int localid;
            string tableSuffix;
            ModelDbMappings.ParseDottedOrNotify(state.Id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnNotFound), out localid, out tableSuffix);

            if (aAttrValues.Length == 0)
                return;

            OracleConnection conn = CreateConnection();
            try
            {
                StringBuilder sqlString = new StringBuilder();
                // The PL/SQL block first counts rows with this local id. If there are none it
                // raises an application error with the negated AppErrorCode and a fixed message,
                // so a missing relationship becomes an Oracle error instead of an UPDATE that
                // touches nothing.
                sqlString.Append(@"DECLARE
    l_nb_entries NUMBER;
BEGIN

    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_xr_" + tableSuffix + @" ri
    WHERE  ri.c_localid = :localid;
" + @"
    IF l_nb_entries = 0 THEN
        raise_application_error(-" + AppErrorCode + @", 'PDTX_INS_RELTN_NEX');
    END IF;
" + @"
    UPDATE t_xr_" + tableSuffix + @"
    SET
");
                // Each attribute maps to column "c_a_" plus its AttrDefId, and a comma goes after
                // every entry but the last. For ids 5 and 7 this yields "c_a_5 = NULL," then
                // "c_a_7 = NULL", which closes the SET list correctly.
                for (int i = 0; i < aAttrValues.Length; i++)
                    sqlString.Append("        c_a_" + aAttrValues[i].AttrDefId + " = NULL" + (i < aAttrValues.Length - 1 ? "," : "") + "\n");

                sqlString.Append("    WHERE c_localid = :localid;\nEND;");

                string s = sqlString.ToString();
                LogSql(s);

                OracleCommand cmd = CreateCommand(conn);
                cmd.CommandText = s;

                AddInputParameter(cmd, ":localid", IdParam, localid);
                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                // Exceptions from this layer are passed through unchanged, so they are not wrapped
                // a second time by the generic handler below.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception e)
            {
                RemoveAttrValuesErrorInfo errorInfo = new RemoveAttrValuesErrorInfo();
                errorInfo.Request = state;
                errorInfo.Error = e;
                // Oracle errors that carry AppErrorCode, such as the not-found error raised by the
                // block, go to the error info's handler. Anything else falls through to the
                // generic database exception mapping.
                ModelDbMappings.HandleOracleError(errorInfo.Error, AppErrorCode, new ModelDbMappings.ErrorAction(errorInfo.HandleError));
                ModelDbMappings.HandleDatabaseException(errorInfo.Error);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Reads the bulk BLOB of one relationship into a byte array. As a read, it does not check
        /// for an active transaction.
        /// </summary>
        public void RelationshipGetAttrBulk_Xpm(string id, out byte[] aDbAttrBulk)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);

            int localid;
            string tableSuffix;
            ModelDbMappings.ParseDottedOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnNotFound), out localid, out tableSuffix);

            // The output stays null when no row matches or when the stored LOB is empty, so
            // callers must handle null rather than an empty array.
            aDbAttrBulk = null;

            OracleConnection conn = CreateConnection();
            try
            {
                string s = "SELECT c_bulk FROM t_xr_" + tableSuffix + " WHERE c_localid = :localid";

                OracleCommand cmd = CreateCommand(conn);
                cmd.CommandText = s;

                AddInputParameter(cmd, ":localid", IdParam, localid);
                OpenConnectionInternal(conn);

                OracleDataReader reader = cmd.ExecuteReader();
                // Only the first row is read, because the query filters on the single local id.
                if (reader.Read())
                {
                    OracleLob lob = reader.GetOracleLob(0);
                    if (lob.Length > 0)
                    {
                        aDbAttrBulk = new byte[lob.Length];
                        // The LOB length is a long but the buffer is sized and read with an int.
                        // The whole value is copied in one Read call.
                        lob.Read(aDbAttrBulk, 0, (int)lob.Length);
                    }
                }
                reader.Close();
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
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Writes the bulk BLOB of an existing relationship, choosing between two paths by payload
        /// size.
        /// </summary>
        public void RelationshipSetAttrBulk_Xpm(string id, byte[] aDbAttrBulk)
        {
            SetAttrBulkState state = new SetAttrBulkState();
            state.Id = id;

            TraceCaller();
            ArgumentChecker.RequireArgument("id", state.Id, true);
            ArgumentChecker.RequireArgument("aDbAttrBulk", aDbAttrBulk);
            RequireActiveTransaction();

            int localid;
            string tableSuffix;
            ModelDbMappings.ParseDottedOrNotify(state.Id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnNotFound), out localid, out tableSuffix);

            OracleLob tempBlob = null;
            OracleConnection conn = CreateConnection();
            try
            {
                // The connection is opened before the branch because the large-payload path runs
                // two commands on the same connection, and the temporary LOB it creates is tied to
                // that session.
                OpenConnectionInternal(conn);
                // Payloads under 8192 bytes are bound directly as a BLOB parameter. For example,
                // 8191 bytes go inline, while 8192 bytes or more take the temporary-LOB path.
                if (aDbAttrBulk.Length < 8192)
                {
                    StringBuilder sqlString = new StringBuilder();
                    // The block repeats the existence check from RelationshipRemoveAttrValues_Xpm.
                    // It then updates c_bulk, and inserts a new row only if the update changed no
                    // rows.
                    sqlString.Append(@"DECLARE
    l_nb_entries NUMBER;
BEGIN

    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_xr_" + tableSuffix + @" ri
    WHERE  ri.c_localid = :localid;
" + @"
    IF l_nb_entries = 0 THEN
        raise_application_error(-" + AppErrorCode + @", 'PDTX_INS_RELTN_NEX');
    END IF;
" + @"
    UPDATE t_xr_" + tableSuffix + @" SET c_bulk = :p_blob WHERE c_localid = :localid;
    IF SQL%ROWCOUNT = 0 THEN
        INSERT INTO t_xr_" + tableSuffix + @" (c_localid, c_bulk) VALUES (:localid, :p_blob);
    END IF;
" + @"
END;");
                    string s = sqlString.ToString();
                    LogSql(s);

                    OracleCommand cmd = CreateCommand(conn);
                    cmd.CommandText = s;

                    AddInputParameter(cmd, ":localid", IdParam, localid);
                    AddInputParameter(cmd, ":p_blob", BlobParam, aDbAttrBulk);
                    cmd.ExecuteNonQuery();
                }
                else
                {
                    // Creates a server-side temporary BLOB and returns it through the output
                    // parameter, so the large payload can be streamed into a LOB instead of being
                    // bound as one value.
                    string s = "DECLARE l_blob BLOB; BEGIN dbms_lob.createtemporary(l_blob, false, 0); :p_tempblob := l_blob; END;";
                    LogSql(s);

                    OracleCommand cmd = CreateCommand(conn);
                    cmd.CommandText = s;

                    OracleParameter p_lob = AddOutputParameter(cmd, "p_tempblob", BlobParam);

                    cmd.ExecuteNonQuery();

                    tempBlob = (OracleLob)p_lob.Value;
                    // Batching the write between BeginBatch and EndBatch opens the LOB once for
                    // the whole copy.
                    tempBlob.BeginBatch(OracleLobOpenMode.ReadWrite);
                    tempBlob.Write(aDbAttrBulk, 0, aDbAttrBulk.Length);
                    tempBlob.EndBatch();

                    StringBuilder sqlString = new StringBuilder();
                    sqlString.Append(@"DECLARE
    l_nb_entries NUMBER;
BEGIN

    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_xr_" + tableSuffix + @" ri
    WHERE  ri.c_localid = :localid;
" + @"
    IF l_nb_entries = 0 THEN
        raise_application_error(-" + AppErrorCode + @", 'PDTX_INS_RELTN_NEX');
    END IF;
" + @"
    UPDATE t_xr_" + tableSuffix + @" SET c_bulk = :p_blob WHERE c_localid = :localid;
    IF SQL%ROWCOUNT = 0 THEN
        INSERT INTO t_xr_" + tableSuffix + @" (c_localid, c_bulk) VALUES (:localid, :p_blob);
    END IF;
" + @"
END;");
                    string s2 = sqlString.ToString();
                    LogSql(s2);

                    OracleCommand cmd2 = CreateCommand(conn);
                    cmd2.CommandText = s2;

                    AddInputParameter(cmd2, ":localid", IdParam, localid);
                    // The filled temporary LOB is bound as :p_blob, and the same update-or-insert
                    // block as the small path copies it into the row.
                    AddInputParameter(cmd2, ":p_blob", BlobParam, tempBlob);
                    cmd2.ExecuteNonQuery();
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
                SetAttrBulkErrorInfo errorInfo = new SetAttrBulkErrorInfo();
                errorInfo.Request = state;
                errorInfo.Error = e;
                ModelDbMappings.HandleOracleError(errorInfo.Error, AppErrorCode, new ModelDbMappings.ErrorAction(errorInfo.HandleError));
                ModelDbMappings.HandleDatabaseException(errorInfo.Error);
            }
            finally
            {
                // The temporary LOB is disposed before the connection is released, because it
                // belongs to that connection's session.
                if (tempBlob != null)
                    tempBlob.Dispose();
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Sets the bulk column of a relationship to NULL. There is no existence check, so an
        /// unknown local id simply updates zero rows without an error.
        /// </summary>
        public void RelationshipRemoveAttrBulk_Xpm(string id)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            RequireActiveTransaction();

            int localid;
            string tableSuffix;
            ModelDbMappings.ParseDottedOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnNotFound), out localid, out tableSuffix);

            OracleConnection conn = CreateConnection();
            try
            {
                string s = @"DECLARE
BEGIN
    UPDATE t_xr_" + tableSuffix + @"
    SET c_bulk = NULL
    WHERE c_localid = :localid;
END;
";
                LogSql(s);

                OracleCommand cmd = CreateCommand(conn);
                cmd.CommandText = s;
                AddInputParameter(cmd, ":localid", IdParam, localid);
                OpenConnectionInternal(conn);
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
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Maps an attribute value type to the Oracle column type used for it. Strings and object
        /// ids share NVARCHAR2(256), booleans and ints share NUMBER(22, 0), and any other type is
        /// reported as a mismatch.
        /// </summary>
        private static string GetOracleColumnType(AttrValueType valueType)
        {
            string attr_type = null;
            switch (valueType)
            {
                case (AttrValueType.String):
                case (AttrValueType.AVT_OBJECTID):

                    attr_type = "NVARCHAR2(256)";
                    break;

                case (AttrValueType.AVT_BOOL):
                case (AttrValueType.AVT_INT):

                    attr_type = "NUMBER(22, 0)";
                    break;

                case (AttrValueType.AVT_REAL):

                    attr_type = "FLOAT";
                    break;

                case (AttrValueType.AVT_DATE):

                    attr_type = "DATE";
                    break;

                default:
                    throw ErrorLogger.CreateException(null, "AttrValueType mismatch.");
            }
            return attr_type;
        }

        /// <summary>
        /// Picks the attribute instance table for a value type, using the same grouping as
        /// GetOracleColumnType. For example, both AVT_BOOL and AVT_INT map to t_attrinst_int.
        /// </summary>
        private static string GetAttrInstanceTable(AttrValueType valueType)
        {
            string attr_type = null;
            switch (valueType)
            {
                case (AttrValueType.String):
                case (AttrValueType.AVT_OBJECTID):

                    attr_type = "t_attrinst";
                    break;

                case (AttrValueType.AVT_BOOL):
                case (AttrValueType.AVT_INT):

                    attr_type = "t_attrinst_int";
                    break;

                case (AttrValueType.AVT_REAL):

                    attr_type = "t_attrinst_real";
                    break;

                case (AttrValueType.AVT_DATE):

                    attr_type = "t_attrinst_date";
                    break;

                default:
                    throw ErrorLogger.CreateException(null, "AttrValueType mismatch.");
            }
            return attr_type;
        }

        /// <summary>
        /// The read-side counterpart of GetAttrInstanceTable, with the same grouping and "_r" added
        /// to each table name. For example, AVT_DATE maps to t_attrinst_r_date.
        /// </summary>
        private static string GetAttrInstanceReadTable(AttrValueType valueType)
        {
            string attr_type = null;
            switch (valueType)
            {
                case (AttrValueType.String):
                case (AttrValueType.AVT_OBJECTID):

                    attr_type = "t_attrinst_r";
                    break;

                case (AttrValueType.AVT_BOOL):
                case (AttrValueType.AVT_INT):

                    attr_type = "t_attrinst_r_int";
                    break;

                case (AttrValueType.AVT_REAL):

                    attr_type = "t_attrinst_r_real";
                    break;

                case (AttrValueType.AVT_DATE):

                    attr_type = "t_attrinst_r_date";
                    break;

                default:
                    throw ErrorLogger.CreateException(null, "AttrValueType mismatch.");
            }
            return attr_type;
        }

        /// <summary>
        /// Identifies the database by its encoded connection string, so two instances with the same
        /// connection string report the same id.
        /// </summary>
        public string DatabaseId
        {
            get
            {
                return EncodedConnectionString;
            }
        }

        public DatabaseFamily DatabaseFamily
        {
            get
            {
                return DatabaseFamily.DF_OCI;
            }
        }

        /// <summary>
        /// Zero is accepted, and CreateCommand then leaves the driver's default timeout in place.
        /// Only negative values are rejected.
        /// </summary>
        public int CommandTimeout
        { 
            get { return Timeout; }
            set {
                if (value < 0)
                    throw new System.ArgumentException("IDatabase.CommandTimeout cannot be negative.", "CommandTimeout");
                Timeout = value;
            }
        }

        /// <summary>
        /// Raises the command's timeout to at least 3600 seconds and never lowers it. A value of 30
        /// becomes 3600, while 7200 stays 7200.
        /// </summary>
        private void EnsureMinimumTimeout(OracleCommand cmd)
        {
            cmd.CommandTimeout = Math.Max(cmd.CommandTimeout, 3600); 
        }

        public IUpdateContext UpdateContext
        {
            get { return Session2; }
        }

        /// <summary>
        /// Creates the update context lazily on first access and reuses it afterwards.
        /// </summary>
        internal UpdateContext Session2
        {
            get
            {
                if (Session == null)
                {
                    Session = new UpdateContext(this);
                }
                return Session;
            }
        }

        /// <summary>
        /// Resets the timestamp only if the update context already exists, so it does not create
        /// one as a side effect.
        /// </summary>
        internal void FlushUpdateContext()
        {
            if (Session != null)
            {
                Session.ResetTimestamp();
            }
        }

        public ITransactionContext BeginTransaction()
        {
            return BeginTransaction(System.Data.IsolationLevel.Unspecified);
        }

        /// <summary>
        /// Only one transaction context may be pending at a time. A second call while Options is
        /// set is logged and reported as an invalid state.
        /// </summary>
        public ITransactionContext BeginTransaction(System.Data.IsolationLevel isolationLevel)
        {
            Log.Debug("Create transaction context...");

            if (Options != null)
            {
                Log.Fatal("Call to CDatabaseImpl.BeginTransaction() while transaction is still pending.");
                ErrorLogger.ReportInvalidState(null);
            }
            
            // The new context becomes the shared Options that CreateConnection, CreateCommand and
            // RequireActiveTransaction all consult. The update context's timestamp is reset for
            // the new transaction.
            Options = OracleTransactionContext.Begin(this, isolationLevel);
            FlushUpdateContext();

            return Options;
        }

        public ITransactionContext TransactionContext 
        {
            get
            {
                return Options;
            }
        }

        /// <summary>
        /// Inside a transaction this returns the context's own connection, which the caller must
        /// not dispose; ReleaseConnectionInternal accounts for that. Outside a transaction it
        /// returns a new, unopened connection.
        /// </summary>
        public OracleConnection CreateConnection()
        {
            Log.Debug("Request DB connection (internally)...");

            if (Options != null)
            {
                Log.Debug("...retrieve from transaction context...");
                if (Options.connection == null)
                {
                    Log.Fatal("CreateConnectionInternally(): m_pContext.m_pOracleConnection == (null)");
                    ErrorLogger.Report(null, "CreateConnectionInternally(): m_pContext.m_pOracleConnection == (null)");
                }
                return Options.connection;
            }
            else
            {
                Log.Debug("...create without transaction context...");
                return new OracleConnection(ConnectionString);
            }
        }

        /// <summary>
        /// Opens only connections created outside a transaction. A connection that does not match
        /// the pending context is logged and reported, and it is not opened.
        /// </summary>
        public void OpenConnectionInternal(OracleConnection conn)
        {
            if (Options != null)
            {
                if (Options.connection != conn)
                {
                    Log.Fatal("OpenConnectionInternally: Oracle connection does not match current context.");
                    ErrorLogger.Report(null, "OpenConnectionInternally: Oracle connection does not match current context.");
                    return;
                }
            }
            else
            {
                conn.Open();
            }
        }

        /// <summary>
        /// Disposes only connections created outside a transaction, leaving the transaction's
        /// shared connection open for later commands.
        /// </summary>
        public void ReleaseConnectionInternal(OracleConnection conn)
        {
            Log.Debug("...release DB connection (internally)...");

            if (Options != null)
            {
                if (Options.connection != conn)
                {
                    Log.Fatal("ReleaseConnectionInternally: Oracle connection does not match current context.");
                    ErrorLogger.Report(null, "ReleaseConnectionInternally: Oracle connection does not match current context.");
                    return;
                }
            }
            else
            {
                conn.Dispose();
            }
        }

        /// <summary>
        /// Sets up a command in the same way as CreateCommand, but with CommandType.StoredProcedure
        /// so that cmdText is the procedure name.
        /// </summary>
        protected OracleCommand CreateStoredProcedureCommand(OracleConnection conn, string cmdText)
        {
            OracleCommand cmd = new OracleCommand(cmdText, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            if (Options != null && Options.transaction != null)
            {
                cmd.Transaction = Options.transaction;
            }

            if (Timeout > 0)
            {
                cmd.CommandTimeout = Timeout;
            }

            return cmd;
        }

        /// <summary>
        /// Enlists the command in the pending transaction when there is one. A positive Timeout
        /// overrides the driver default.
        /// </summary>
        protected OracleCommand CreateCommand(OracleConnection conn)
        {
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;

            if (Options != null && Options.transaction != null)
            {
                cmd.Transaction = Options.transaction;
            }

            if (Timeout > 0)
                cmd.CommandTimeout = Timeout;

            return cmd;
        }

        /// <summary>
        /// Size and Oracle type come from the parameter-type descriptor, so the same descriptor,
        /// such as IdParam or BlobParam, binds the same way at every call site.
        /// </summary>
        internal OracleParameter AddInputParameter(OracleCommand cmd, string ora_pname, OracleParamType pgtype, object value)
        {
            OracleParameter ret = cmd.Parameters.Add(new OracleParameter(ora_pname, pgtype.DbType, pgtype.Size));
            ret.Direction = ParameterDirection.Input;
            ret.Value = value;

            return ret;
        }

        /// <summary>
        /// The caller reads the parameter's Value after executing the command, as
        /// RelationshipSetAttrBulk_Xpm does with the temporary BLOB.
        /// </summary>
        internal static OracleParameter AddOutputParameter(OracleCommand cmd, string ora_pname, OracleParamType pgtype)
        {
            OracleParameter ret = cmd.Parameters.Add(new OracleParameter(ora_pname, pgtype.DbType, pgtype.Size));
            ret.Direction = ParameterDirection.Output;

            return ret;
        }

        /// <summary>
        /// Logs the calling method's name only when debug logging is on, so the stack walk costs
        /// nothing otherwise.
        /// </summary>
        protected void TraceCaller()
        {
            if (Log.IsDebugEnabled)
            {
                // Frame 1 is the method that called TraceCaller, such as
                // RelationshipGetAttrBulk_Xpm, not TraceCaller itself.
                MethodBase method = new System.Diagnostics.StackTrace().GetFrame(1).GetMethod();
                Log.Debug("Calling " + method.DeclaringType + "." + method.Name);
                CallTracer.InsertNextStatement(this);
            }
        }

        /// <summary>
        /// A transaction counts as active only when a context exists and has not been rolled back.
        /// Otherwise a missing-transaction error is reported.
        /// </summary>
        private void RequireActiveTransaction()
        {
            bool active = false;
            if (Options != null && !Options.rolledBack)
                active = true;

            if (!active)
                ErrorLogger.ReportNoTransaction(null);
        }

        /// <summary>
        /// Registering the same action twice keeps a single entry, so it runs once.
        /// </summary>
        private void RegisterPreCommitAction(AccessMode action)
        {
            if (Items == null)
                Items = new List<AccessMode>();

            if (!Items.Contains(action))
                Items.Add(action);
        }

        /// <summary>
        /// Does nothing unless the action was registered. After it runs, the action is removed, so
        /// a repeated call without a new registration is a no-op.
        /// </summary>
        internal void ExecutePreCommitAction(AccessMode action)
        {
            if (Items == null || !Items.Contains(action))
                return;

            switch (action)
            {
                case (AccessMode.CrossDb_InitializeUserCache):
                    PartyInitializeUserCache();
                    break;

                case (AccessMode.GenerateObjTypeCache):
                    GenerateObjTypeCache();
                    break;

                default:
                    ErrorLogger.Report(null, "ExecuteRegisteredPreCommitAction: Unknown PreCommitAction.");
                    break;
            }

            // The action is removed even when the switch reported it as unknown, so it is not
            // attempted again.
            Items.Remove(action);
        }
    }
}
