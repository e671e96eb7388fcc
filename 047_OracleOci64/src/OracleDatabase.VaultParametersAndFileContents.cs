/*
 * Vault and file-content operations for the Oracle backend. Nearly every method calls one stored
 * procedure in the spdm_procs package; FileContentHasVersions runs inline SQL instead. Each method
 * follows the same order: log the caller, validate its arguments, require an active transaction
 * (write methods only), parse the id, take a connection, bind parameters, open the connection,
 * execute, and copy the outputs back. In the catch blocks, the library's own exception types are
 * rethrown unchanged. Any other exception is offered to HandleOracleError for specific error
 * codes, then to HandleDatabaseException. The connection is released in finally on every path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Oracle.ManagedDataAccess.Client;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory {

    #region Vaults

    public void VaultGetDetailsByName(string name, out bool isFound, out VaultRecord sVault) {

        // The lookup reports a missing vault through isFound, not an exception, so no transaction
        // is required and there is no error-code mapping in the catch.
        LogCallerIfDebugEnabled();

        ArgumentValidator.AssertStringParameter("name", name, true);

        // Both outputs are set before the connection is taken, so a caller always gets a non-null
        // record. When no vault matches, the record keeps its defaults.
        isFound = false;
        sVault = new VaultRecord();

        OracleConnection conn = GetConnection();
        try {
            OracleCommand oraCmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_vault_getdetail_byname");

            // p_id is the only parameter the procedure must fill for a hit. Its null-ness is what
            // decides isFound below.
            OracleParameter paramId = AddOutputParameter2(oraCmd, "p_id", IdParam);
            // p_name is bound as input only, so reading its Value later returns the name that was
            // passed in.
            OracleParameter paramName = AddInputParameter2(oraCmd, "p_name", NameParam, name);
            OracleParameter paramDispName = AddOutputParameter2(oraCmd, "p_dispname", DisplayNameParam);
            OracleParameter paramDescr = AddOutputParameter2(oraCmd, "p_descr", DescriptionParam);
            OracleParameter paramVaultType = AddOutputParameter2(oraCmd, "p_vaulttype", IntVaultTypeParam);

            OpenConnection(conn);

            oraCmd.ExecuteNonQuery();

            // A DBNull id means the procedure found no row. In that case no other output is read,
            // because their casts could fail on null values.
            isFound = !Convert.IsDBNull(paramId.Value);
            if (isFound) {
                // The id comes back as an int and is turned into a culture-invariant string, for
                // example 42 becomes "42" whatever the thread culture is.
                sVault.Id = ((int) paramId.Value).ToString(CultureInfo.InvariantCulture);
                sVault.Name = (string) paramName.Value;
                sVault.DisplayName = (string) paramDispName.Value;
                // Description is the only nullable output here, and a DBNull value becomes an
                // empty string.
                sVault.Description = Convert.IsDBNull(paramDescr.Value) ? "" : (string) paramDescr.Value;
                sVault.VaultType = DbConversions.VaultTypeFromDbValue((int) paramVaultType.Value);
            }
        }
        catch (IceNetRuntimeException) {
            // Exceptions already in the library's own types pass straight through. Because these
            // clauses come before catch (Exception), they are never handed to
            // HandleDatabaseException a second time.
            throw;
        }
        catch (DatabaseImplException) {
            throw;
        }
        catch (Exception e) {
            DbConversions.HandleDatabaseException(e);
        }
        finally {
            // The connection was obtained outside the try, so this release runs after success, a
            // handled failure, or a rethrow.
            ReleaseConnection(conn);
        }
    }

    public void VaultSetParameter(string id, string parameterName, string parameterValue) {

        // The context holds the raw id so the error handlers can put it into a report. It is
        // filled before validation so the same value is checked and reported.
        var context = new ReferenceOnlyFailureContext();
        context.Reference = id;

        LogCallerIfDebugEnabled();

        ArgumentValidator.AssertStringParameter("id", context.Reference, true);
        ArgumentValidator.AssertStringParameter("parameterName", parameterName, true);
        // Writes need a transaction that is already open. This check runs before any connection is
        // taken.
        EnsureTransactionActive();

        // The string id is turned into a database id before GetConnection, so a malformed id fails
        // without touching the connection.
        var oraId = DbConversions.ParseIdOrThrow(context.Reference, ArgumentValidator.CreateVaultIdError);

        OracleConnection conn = GetConnection();
        try {
            OracleCommand oraCmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_vault_setparam");

            AddInputParameter2(oraCmd, "p_id", IdParam, oraId);
            AddInputParameter2(oraCmd, "p_paramname", NameParam, parameterName);
            // parameterValue is not validated, unlike id and parameterName. It is bound with the
            // BinarySpec2000 spec.
            AddInputParameter2(oraCmd, "p_paramvalue", BinarySpec2000, parameterValue);

            OpenConnection(conn);

            oraCmd.ExecuteNonQuery();

        }
        catch (IceNetRuntimeException) {
            throw;
        }
        catch (DatabaseImplException) {
            throw;
        }
        catch (Exception e) {
            context.Error = e;
            // Oracle error 20057 is matched to the vault reference first. Anything else falls
            // through to the generic handler on the next line.
            DbConversions.HandleOracleError(context.Error, ErrorCode20057, context.ReportReference);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally {
            ReleaseConnection(conn);
        }
    }

    public void VaultRemoveParameter(string id, string parameterName) {

        // Uses the same flow as VaultSetParameter, with a different context type and no value
        // parameter.
        var context = new ReferenceBareFailureContext();
        context.Reference = id;

        LogCallerIfDebugEnabled();

        ArgumentValidator.AssertStringParameter("id", context.Reference, true);
        ArgumentValidator.AssertStringParameter("parameterName", parameterName, true);
        EnsureTransactionActive();

        var oraId = DbConversions.ParseIdOrThrow(context.Reference, ArgumentValidator.CreateVaultIdError);

        OracleConnection conn = GetConnection();
        try {
            OracleCommand oraCmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_vault_removeparam");

            AddInputParameter2(oraCmd, "p_id", IdParam, oraId);
            AddInputParameter2(oraCmd, "p_paramname", NameParam, parameterName);

            OpenConnection(conn);

            oraCmd.ExecuteNonQuery();

        }
        catch (IceNetRuntimeException) {
            throw;
        }
        catch (DatabaseImplException) {
            throw;
        }
        catch (Exception e) {
            context.Error = e;
            // Uses the same error mapping as setting a parameter: code 20057 is reported against
            // the vault id.
            DbConversions.HandleOracleError(context.Error, ErrorCode20057, context.ReportReference);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally {
            ReleaseConnection(conn);
        }
    }

    public void VaultGetParameters(string id, out VaultParameter[] aParameterValues) {

        // No EnsureTransactionActive call is made here, because this method only reads.
        var context = new GetParametersState();
        context.Reference = id;

        LogCallerIfDebugEnabled();

        ArgumentValidator.AssertStringParameter("id", context.Reference, true);

        var oraId = DbConversions.ParseIdOrThrow(context.Reference, ArgumentValidator.CreateVaultIdError);

        // The list is created before the try, so an empty cursor yields an empty array rather than
        // null.
        var resultList = new List<VaultParameter>();

        OracleConnection conn = GetConnection();
        try {
            OracleCommand oraCmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_vault_getparams");

            AddInputParameter2(oraCmd, "p_id", IdParam, oraId);
            // The procedure returns its rows through a ref cursor output, which ExecuteReader then
            // exposes as the result set.
            AddOutputParameter2(oraCmd, "io_cursor", CursorParam);

            OpenConnection(conn);

            // The using block disposes the reader before the connection is released in finally.
            using (var result = oraCmd.ExecuteReader()) {
                while (result.Read()) {

                    var p = new VaultParameter();

                    p.Name = result.GetString(0);
                    // Column 0 is the parameter name and column 1 its value. A null value is
                    // stored as an empty string, so callers never see null values.
                    p.Value = result.IsDBNull(1) ? "" : result.GetString(1);

                    resultList.Add(p);
                }
            }
        }
        catch (IceNetRuntimeException) {
            throw;
        }
        catch (DatabaseImplException) {
            throw;
        }
        catch (Exception e) {
            context.Error = e;
            DbConversions.HandleOracleError(context.Error, ErrorCode20057, context.ReportReference);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally {
            ReleaseConnection(conn);
        }

        // This runs after finally. Two rows such as (colour, red) and (size, null) become two
        // VaultParameter items, the second with Value "".
        aParameterValues = resultList.ToArray();
    }

    #endregion Vaults

    #region File contents

    public void FileContentCreate(string vaultId, string uuid, long size, string hash, string cryptoKey, out string id) {

        // The context carries the vault id for error code 20057 and has Owner set; the ReportIndex
        // handler used below reads from it.
        var context = new CreateContentState();
        context.Owner = this;
        context.Reference = vaultId;

        LogCallerIfDebugEnabled();

        ArgumentValidator.AssertStringParameter("vaultId", context.Reference, true);
        ArgumentValidator.AssertStringParameter("uuid", uuid, true);
        // hash and cryptoKey are validated with false as the third argument, where the ids use
        // true.
        ArgumentValidator.AssertStringParameter("hash", hash, false);
        ArgumentValidator.AssertStringParameter("cryptoKey", cryptoKey, false);
        EnsureTransactionActive();

        // The vault id is parsed with the vault-specific error factory, because this method takes
        // a vault id and not a content id.
        var oraVaultId = DbConversions.ParseIdOrThrow(context.Reference, ArgumentValidator.CreateVaultIdError);

        // id is set to empty first so the out parameter is assigned on every path, including the
        // handled-failure path.
        id = "";

        OracleConnection conn = GetConnection();
        try {
            OracleCommand oraCmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_filecontent_create");

            AddInputParameter2(oraCmd, "p_vaultid", IdParam, oraVaultId);
            AddInputParameter2(oraCmd, "p_uuid", UuidParameter, uuid);
            AddInputParameter2(oraCmd, "p_size", NumberSpec, size);
            AddInputParameter2(oraCmd, "p_hash", HashParam, hash);
            AddInputParameter2(oraCmd, "p_cryptokey", CryptoKeyParameter, cryptoKey);

            // The session's user id and timestamp are passed in, so the creating user and time
            // come from the session rather than from the caller.
            AddInputParameter2(oraCmd, "p_userid", IdParam, Session.UserIdInteger);
            AddInputParameter2(oraCmd, "p_timestamp", TimestampParam, Session.Timestamp);

            // The new content id is returned through this output parameter after the insert.
            var paramId = AddOutputParameter2(oraCmd, "p_id", IdParam);

            OpenConnection(conn);

            oraCmd.ExecuteNonQuery();

            // The generated id arrives as an int and is formatted with the invariant culture, for
            // example 1007 becomes "1007".
            id = ((int) paramId.Value).ToString(CultureInfo.InvariantCulture);
        }
        catch (IceNetRuntimeException) {
            throw;
        }
        catch (DatabaseImplException) {
            throw;
        }
        catch (Exception e) {
            context.Error = e;
            // Two Oracle codes are mapped here: 20066 is reported through the context's index
            // handler and 20057 against the vault reference. Anything unmatched goes to the
            // generic handler.
            DbConversions.HandleOracleError(context.Error, ErrorCode20066, context.ReportIndex);
            DbConversions.HandleOracleError(context.Error, ErrorCode20057, context.ReportReference);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally {
            ReleaseConnection(conn);
        }
    }

    public void FileContentUpdate(string id, long size, string hash, string cryptoKey) {

        // Content operations keep the id in Source rather than Reference, and they parse it with
        // the content-id error factory.
        var context = new IndexedSourceFailureContext();
        context.Owner = this;
        context.Source = id;

        LogCallerIfDebugEnabled();

        ArgumentValidator.AssertStringParameter("id", context.Source, true);
        ArgumentValidator.AssertStringParameter("hash", hash, false);
        ArgumentValidator.AssertStringParameter("cryptoKey", cryptoKey, false);
        EnsureTransactionActive();

        var oraId = DbConversions.ParseIdOrThrow(context.Source, ArgumentValidator.CreateContentIdError);

        OracleConnection conn = GetConnection();
        try {
            OracleCommand oraCmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_filecontent_update");

            AddInputParameter2(oraCmd, "p_id", IdParam, oraId);
            // Size, hash and key replace the stored values, and the session user and timestamp are
            // passed alongside them.
            AddInputParameter2(oraCmd, "p_size", NumberSpec, size);
            AddInputParameter2(oraCmd, "p_hash", HashParam, hash);
            AddInputParameter2(oraCmd, "p_cryptokey", CryptoKeyParameter, cryptoKey);

            AddInputParameter2(oraCmd, "p_userid", IdParam, Session.UserIdInteger);
            AddInputParameter2(oraCmd, "p_timestamp", TimestampParam, Session.Timestamp);

            OpenConnection(conn);

            oraCmd.ExecuteNonQuery();

        }
        catch (IceNetRuntimeException) {
            throw;
        }
        catch (DatabaseImplException) {
            throw;
        }
        catch (Exception e) {
            context.Error = e;
            DbConversions.HandleOracleError(context.Error, ErrorCode20066, context.ReportIndex);
            // Code 20063 is reported against the content id, and 20066 goes through the index
            // handler, as in create.
            DbConversions.HandleOracleError(context.Error, ErrorCode20063, context.ReportSource);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally {
            ReleaseConnection(conn);
        }
    }

    public void FileContentDelete(string id) {

        // This context has no Owner set, and its handlers use only Source.
        var context = new DeleteContentState();
        context.Source = id;

        LogCallerIfDebugEnabled();

        ArgumentValidator.AssertStringParameter("id", context.Source, true);
        EnsureTransactionActive();

        var oraId = DbConversions.ParseIdOrThrow(context.Source, ArgumentValidator.CreateContentIdError);

        OracleConnection conn = GetConnection();
        try {
            OracleCommand oraCmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_filecontent_delete");

            AddInputParameter2(oraCmd, "p_id", IdParam, oraId);

            OpenConnection(conn);

            oraCmd.ExecuteNonQuery();

        }
        catch (IceNetRuntimeException) {
            throw;
        }
        catch (DatabaseImplException) {
            throw;
        }
        catch (Exception e) {
            context.Error = e;
            DbConversions.HandleOracleError(context.Error, ErrorCode20063, context.ReportSource);
            // Delete maps 20063 to ReportSource and 20064 to ReportSourceSpan. Neither code is
            // mapped by the other content methods.
            DbConversions.HandleOracleError(context.Error, ErrorCode20064, context.ReportSourceSpan);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally {
            ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// Touch sends only the id with the session user and timestamp. No size, hash or key is passed.
    /// </summary>
    public void FileContentTouch(string id) {

        var context = new IndexedSourceDetailFailureContext();
        context.Owner = this;
        context.Source = id;

        LogCallerIfDebugEnabled();

        ArgumentValidator.AssertStringParameter("id", context.Source, true);
        EnsureTransactionActive();

        var oraId = DbConversions.ParseIdOrThrow(context.Source, ArgumentValidator.CreateContentIdError);

        OracleConnection conn = GetConnection();
        try {
            OracleCommand oraCmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_filecontent_touch");

            AddInputParameter2(oraCmd, "p_id", IdParam, oraId);

            AddInputParameter2(oraCmd, "p_userid", IdParam, Session.UserIdInteger);
            AddInputParameter2(oraCmd, "p_timestamp", TimestampParam, Session.Timestamp);

            OpenConnection(conn);

            oraCmd.ExecuteNonQuery();

        }
        catch (IceNetRuntimeException) {
            throw;
        }
        catch (DatabaseImplException) {
            throw;
        }
        catch (Exception e) {
            context.Error = e;
            // This uses the same error mapping as FileContentUpdate.
            DbConversions.HandleOracleError(context.Error, ErrorCode20066, context.ReportIndex);
            DbConversions.HandleOracleError(context.Error, ErrorCode20063, context.ReportSource);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally {
            ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// isFound here means at least one t_file row refers to this content id.
    /// </summary>
    public void FileContentHasVersions(string id, out bool isFound) {

        var context = new HasVersionsState();
        context.Source = id;

        LogCallerIfDebugEnabled();

        ArgumentValidator.AssertStringParameter("id", context.Source, true);

        isFound = false;

        var oraId = DbConversions.ParseIdOrThrow(context.Source, ArgumentValidator.CreateContentIdError);

        OracleConnection conn = GetConnection();
        try {
            var oraCmd = CreateCommand2(conn);

            // ROWNUM = 1 lets Oracle stop at the first matching row. With SELECT 1, any match
            // gives a single value.
            oraCmd.CommandText = "SELECT 1\n"
                               + "FROM t_file\n"
                               + "WHERE c_contentid = :id\n"
                               + "AND ROWNUM = 1";

            // The parameter name includes the colon to match the :id placeholder in the command
            // text.
            AddInputParameter2(oraCmd, ":id", IdParam, oraId);

            OpenConnection(conn);

            // ExecuteScalar returns null when the query yields no rows, so the comparison below
            // turns "no row" into false and any row into true.
            var result = oraCmd.ExecuteScalar();

            isFound = result != null;
        }
        catch (IceNetRuntimeException) {
            throw;
        }
        catch (DatabaseImplException) {
            throw;
        }
        catch (Exception e) {
            context.Error = e;
            DbConversions.HandleOracleError(context.Error, ErrorCode20063, context.ReportSource);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally {
            ReleaseConnection(conn);
        }
    }

    public void FileContentGetVersions(string id, out ContentVersionRecord[] aVersions) {

        var context = new GetVersionsState();
        context.Source = id;

        LogCallerIfDebugEnabled();

        ArgumentValidator.AssertStringParameter("id", context.Source, true);

        var oraId = DbConversions.ParseIdOrThrow(context.Source, ArgumentValidator.CreateContentIdError);

        // aVersions starts as null and is assigned only after the reader has been read to the end.
        // An exception that is handled without rethrowing therefore leaves it null.
        aVersions = null;

        OracleConnection conn = GetConnection();
        try {
            OracleCommand oraCmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_filecontent_getversns");

            AddInputParameter2(oraCmd, "p_id", IdParam, oraId);
            AddOutputParameter2(oraCmd, "io_cursor", CursorParam);

            // Versions are collected in a list, so an empty cursor gives a zero-length array.
            var versions = new List<ContentVersionRecord>();

            OpenConnection(conn);

            using (var result = oraCmd.ExecuteReader()) {
                while (result.Read()) {

                    var v = new ContentVersionRecord();

                    // The cursor columns are read by position, 0 to 14. A change to the
                    // procedure's column order would shift every field below.
                    v.ObjectId = result.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    // Version and ContentSize are read as 64-bit values, while the ids are read as
                    // 32-bit and turned into invariant strings.
                    v.Version = result.GetInt64(1);
                    v.Description = result.IsDBNull(2) ? "" : result.GetString(2);
                    v.VaultId = result.GetInt32(3).ToString(CultureInfo.InvariantCulture);
                    v.VaultName = result.GetString(4);
                    v.VaultDisplayName = result.GetString(5);
                    v.VaultType = DbConversions.VaultTypeFromDbValue(result.GetInt32(6));
                    // The content id is not one of the columns. It is copied from the caller's
                    // input onto every row.
                    v.ContentId = context.Source;
                    v.ContentUuid = result.GetString(7);
                    v.ContentSize = result.GetInt64(8);
                    // Description (column 2) and hash (column 9) are the only columns checked for
                    // null, and a null becomes an empty string. Every other column is read
                    // directly.
                    v.ContentHash = result.IsDBNull(9) ? "" : result.GetString(9);
                    v.FileName = result.GetString(10);
                    v.CreatedBy = result.GetString(11);
                    // Created and changed dates go through SwitchToMillisecondsKind, the same
                    // conversion used in FileContentGetDetailsByUuid.
                    v.CreatedOn = DateConverter.SwitchToMillisecondsKind(result.GetDateTime(12));
                    v.ChangedBy = result.GetString(13);
                    v.ChangedOn = DateConverter.SwitchToMillisecondsKind(result.GetDateTime(14));

                    versions.Add(v);
                }
            }

            aVersions = versions.ToArray();
        }
        catch (IceNetRuntimeException) {
            throw;
        }
        catch (DatabaseImplException) {
            throw;
        }
        catch (Exception e) {
            context.Error = e;
            // Read errors map only code 20063, reported against the content id.
            DbConversions.HandleOracleError(context.Error, ErrorCode20063, context.ReportSource);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally {
            ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// Works like VaultGetDetailsByName: a missing uuid sets isFound to false instead of throwing.
    /// A new record is returned in every case.
    /// </summary>
    public void FileContentGetDetailsByUuid(string uuid, out bool isFound, out ContentRecord sContent) {

        LogCallerIfDebugEnabled();

        ArgumentValidator.AssertStringParameter("uuid", uuid, true);
        
        isFound = false;
        sContent = new ContentRecord();

        OracleConnection conn = GetConnection();
        try {
            OracleCommand oraCmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_filecontent_getdtl_bui");

            // The uuid is the only input. Every other parameter is an output that the procedure
            // fills when a row is found.
            AddInputParameter2(oraCmd, "p_uuid", UuidParameter, uuid);

            OracleParameter paramId = AddOutputParameter2(oraCmd, "p_id", IdParam);
            OracleParameter paramVaultId = AddOutputParameter2(oraCmd, "p_vaultid", IdParam);
            OracleParameter paramVaultName = AddOutputParameter2(oraCmd, "p_vaultname", NameParam);
            OracleParameter paramVaultDispName = AddOutputParameter2(oraCmd, "p_vaultdispname", DisplayNameParam);
            OracleParameter paramVaultType = AddOutputParameter2(oraCmd, "p_vaulttype", IntVaultTypeParam);
            OracleParameter paramSize = AddOutputParameter2(oraCmd, "p_size", NumberSpec);
            OracleParameter paramHash = AddOutputParameter2(oraCmd, "p_hash", HashParam);
            OracleParameter paramCryptoKey = AddOutputParameter2(oraCmd, "p_cryptokey", CryptoKeyParameter);
            OracleParameter paramCreatedBy = AddOutputParameter2(oraCmd, "p_crtd_by", UserNameParam);
            OracleParameter paramCreatedOn = AddOutputParameter2(oraCmd, "p_crtd_on", TimestampParam);
            OracleParameter paramChangedBy = AddOutputParameter2(oraCmd, "p_mdfd_by", UserNameParam);
            OracleParameter paramChangedOn = AddOutputParameter2(oraCmd, "p_mdfd_on", TimestampParam);

            OpenConnection(conn);

            oraCmd.ExecuteNonQuery();

            // Only p_id is tested for null. When it is set, the other outputs are cast without
            // null checks except hash and crypto key.
            isFound = !Convert.IsDBNull(paramId.Value);
            if (isFound) {
                sContent.Id = ((int) paramId.Value).ToString(CultureInfo.InvariantCulture);
                // Uuid is copied from the argument and not read back from the database.
                sContent.Uuid = uuid;
                sContent.VaultId = ((int) paramVaultId.Value).ToString(CultureInfo.InvariantCulture);
                sContent.VaultName = (string) paramVaultName.Value;
                sContent.VaultDisplayName = (string) paramVaultDispName.Value;
                sContent.VaultType = DbConversions.VaultTypeFromDbValue((int) paramVaultType.Value);
                // The size comes back as a decimal and is converted to long, so for example
                // 1048576 stays 1048576.
                sContent.Size = Convert.ToInt64((decimal) paramSize.Value);
                sContent.Hash = Convert.IsDBNull(paramHash.Value) ? "" : (string) paramHash.Value;
                // Hash and crypto key may be null in the database, and both become empty strings.
                sContent.CryptoKey = Convert.IsDBNull(paramCryptoKey.Value) ? "" : (string) paramCryptoKey.Value;
                sContent.CreatedBy = (string) paramCreatedBy.Value;
                // The timestamps are unboxed as DateTime and passed through
                // SwitchToMillisecondsKind, as in the versions list.
                sContent.CreatedOn = DateConverter.SwitchToMillisecondsKind((DateTime) paramCreatedOn.Value);
                sContent.ChangedBy = (string) paramChangedBy.Value;
                sContent.ChangedOn = DateConverter.SwitchToMillisecondsKind((DateTime) paramChangedOn.Value);
            }
        }
        catch (IceNetRuntimeException) {
            throw;
        }
        catch (DatabaseImplException) {
            throw;
        }
        catch (Exception e) {
            // No Oracle codes are mapped here. Every other exception goes straight to the generic
            // database handler.
            DbConversions.HandleDatabaseException(e);
        }
        finally {
            ReleaseConnection(conn);
        }
    }

    #endregion File contents
}
