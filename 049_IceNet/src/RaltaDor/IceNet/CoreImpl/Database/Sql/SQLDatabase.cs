/*
 * Reads and writes vault and file-content records in SQL Server, and every method follows the same
 * shape. Each one starts with ThrowIfInTransaction, checks its arguments and parses string ids
 * into integers, and the methods that write also call ThrowIfReadOnly. It then gets a connection
 * from GetConnection, builds a command, binds parameters, calls AssertTransactionStarted and
 * executes. Results come back as reader rows copied into records, as output parameters read after
 * ExecuteNonQuery, or as a scalar. The project's own exception types pass through unchanged; any
 * other exception is matched against known database error codes and otherwise handed to
 * ThrowAndLogDBException, and CloseRethrow closes the connection in a finally block.
 */
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    public partial class SqlDatabase
    {
        #region IDatabase Members

        /// <summary>
        /// Returns the names of the available vaults
        /// </summary>
        public void VaultGetList(out VaultRecord[] aVaults)
        {
            // precondition checks
            this.ThrowIfInTransaction();

            // Rows are collected in a list because their count is known only once the reader is
            // exhausted; when no vault exists the caller gets an empty array, not null.
            List<VaultRecord> lVaults = new List<VaultRecord>();
            // The connection is obtained before the try, so if GetConnection itself throws, the
            // finally block never runs and no close is attempted on a connection that does not
            // exist.
            SqlConnection pSQLConnection = this.GetConnection();
            try
            {
                // This procedure takes no parameters, so the command goes straight from
                // preparation to execution.
                SqlCommand pSQLCommand = PrepareSPCommand(pSQLConnection, "up_spdm_vault_getlist");
                // Called after the command is built and just before it runs, the same order every
                // method in this class keeps.
                this.AssertTransactionStarted(pSQLConnection);

                using SqlDataReader pReader = pSQLCommand.ExecuteReader();
                // Ordinals 0 to 4 are read by position, so they must stay in step with the column
                // order of the procedure's result set.
                while (pReader.Read())
                {
                    VaultRecord sVault = new VaultRecord();

                    // The integer id becomes text with the invariant culture, so the returned id
                    // text does not depend on the thread's current culture settings.
                    sVault.Id = pReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    // GetString throws on a NULL column, so a row with a NULL name, display name
                    // or description fails the whole call through the generic catch below.
                    sVault.Name = pReader.GetString(1);
                    sVault.DisplayName = pReader.GetString(2);
                    sVault.Description = pReader.GetString(3);
                    sVault.VaultType = LogHelpers.DecodeVaultType(pReader.GetInt32(4));

                    lVaults.Add(sVault);
                }
            }
            catch (IceNetRuntimeException)
            {
                // Exceptions already of the project's runtime type are rethrown unchanged, keeping
                // their stack trace, so the generic handler below does not wrap them a second
                // time.
                throw;
            }
            catch (DatabaseImplException)
            {
                // The same pass-through applies to database-layer exceptions raised by the helpers
                // called inside the try.
                throw;
            }
            catch (Exception pEx)
            {
                // Any other failure, such as a SqlException or a cast error from reading a column,
                // goes to ThrowAndLogDBException.
                LogHelpers.ThrowAndLogDBException(pEx);
            }
            finally
            {
                // Runs on success and failure alike, and only after the reader declared with using
                // inside the try has already been disposed.
                CloseRethrow(pSQLConnection);
            }

            // The out array is filled only here, after the connection has been closed.
            aVaults = lVaults.ToArray();
        } // VaultGetList()



        /// <summary>
        /// Returns the name, the display name and the description of a vault
        /// </summary>
        public void VaultGetDetailsById(string id, out bool isFound, out VaultRecord sVault)
        {
            // precondition checks
            this.ThrowIfInTransaction();
            // A missing or empty id is rejected with an exception, but an id that is present and
            // fails to parse is treated below as not found.
            ExArgs.ThrowIfStringArgNEmpty(nameof(id), id, true);

            // Outputs get their defaults first, so the early return and any failure leave the
            // caller with isFound false and an empty record.
            isFound = false;
            sVault = new VaultRecord();

            // SQL contracts
            int vaultId;
            // Unlike the methods that call ParseId with ThrowVaultIdInvalid, this lookup uses a
            // boolean parse, so an unparsable id returns not found without opening a connection.
            if (!LogHelpers.ParseVaultId(id, out vaultId))
            {
                return;
            }

            SqlConnection pSQLConnection = this.GetConnection();
            try
            {
                SqlCommand pSQLCommand = PrepareSPCommand(pSQLConnection, "up_spdm_vault_getdetail");

                // The id is the only input; every other vault field comes back as an output
                // parameter instead of a result set.
                SqlParameter parId = BindParamInput(pSQLCommand, "@id", wqydmd, vaultId);
                SqlParameter parName = BindParamOutput(pSQLCommand, "@name", wqydme);
                SqlParameter parDispName = BindParamOutput(pSQLCommand, "@dispname", wqydmf);
                SqlParameter parDescription = BindParamOutput(pSQLCommand, "@descr", wqydmh);
                SqlParameter parVaultType = BindParamOutput(pSQLCommand, "@vaulttype", wqydmw);

                this.AssertTransactionStarted(pSQLConnection);

                // ExecuteNonQuery is enough because all data arrives through the output
                // parameters, which hold their values once the call completes.
                pSQLCommand.ExecuteNonQuery();

                // A DBNull name is how the procedure signals that no vault has this id; the other
                // outputs are cast only when the name is present, since casting DBNull to string
                // or int would throw.
                isFound = !Convert.IsDBNull(parName.Value);
                if (isFound)
                {
                    // Id is read back from the input parameter, so it is the parsed integer
                    // written as invariant-culture text.
                    sVault.Id = ((Int32)parId.Value).ToString(CultureInfo.InvariantCulture);
                    sVault.Name = (string)parName.Value;
                    sVault.DisplayName = (string)parDispName.Value;
                    sVault.Description = (string)parDescription.Value;
                    sVault.VaultType = LogHelpers.DecodeVaultType((int)parVaultType.Value);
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
            catch (Exception pEx)
            {
                LogHelpers.ThrowAndLogDBException(pEx);
            }
            finally
            {
                CloseRethrow(pSQLConnection);
            }
        } // VaultGetDetailsById()

        

        /// <summary>
        /// Returns the name, the display name and the description of a vault
        /// </summary>
        public void VaultGetDetailsByName(string name, out bool isFound, out VaultRecord sVault)
        {
            // precondition checks
            this.ThrowIfInTransaction();
            // The name is passed through as text with no parsing, because the procedure looks the
            // vault up by name.
            ExArgs.ThrowIfStringArgNEmpty(nameof(name), name, true);

            isFound = false;
            sVault = new VaultRecord();

            SqlConnection pSQLConnection = this.GetConnection();
            try
            {
                SqlCommand pSQLCommand = PrepareSPCommand(pSQLConnection, "up_spdm_vault_getdetail_byname");

                // The roles are reversed from the by-id lookup: here the id is an output and the
                // name is an input.
                SqlParameter parId = BindParamOutput(pSQLCommand, "@id", wqydmd);
                SqlParameter parName = BindParamInput(pSQLCommand, "@name", wqydme, name);
                SqlParameter parDispName = BindParamOutput(pSQLCommand, "@dispname", wqydmf);
                SqlParameter parDescription = BindParamOutput(pSQLCommand, "@descr", wqydmh);
                SqlParameter parVaultType = BindParamOutput(pSQLCommand, "@vaulttype", wqydmw);

                this.AssertTransactionStarted(pSQLConnection);

                pSQLCommand.ExecuteNonQuery();

                // Presence is judged from the id output, which is DBNull when no vault has the
                // given name.
                isFound = !Convert.IsDBNull(parId.Value);
                if (isFound)
                {
                    sVault.Id = ((Int32)parId.Value).ToString(CultureInfo.InvariantCulture);
                    // Name is taken from the input parameter's value, that is, the name the caller
                    // passed in.
                    sVault.Name = (string)parName.Value;
                    sVault.DisplayName = (string)parDispName.Value;
                    sVault.Description = (string)parDescription.Value;
                    sVault.VaultType = LogHelpers.DecodeVaultType((int)parVaultType.Value);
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
            catch (Exception pEx)
            {
                LogHelpers.ThrowAndLogDBException(pEx);
            }
            finally
            {
                CloseRethrow(pSQLConnection);
            }
        } // VaultGetDetailsByName()



        /// <summary>
        /// Creates a single vault parameter in the database, providing
        /// information about the parameter (both name and value).
        /// </summary>
        public void VaultSetParameter(string id, string parameterName, string parameterValue)
        {
            // precondition checks
            this.ThrowIfInTransaction();
            ExArgs.ThrowIfStringArgNEmpty(nameof(id), id, true);
            // Only the id and the parameter name are checked; parameterValue is bound exactly as
            // given.
            ExArgs.ThrowIfStringArgNEmpty(nameof(parameterName), parameterName, true);
            // Writes are refused on a read-only instance before any id parsing or connection work
            // is done.
            this.ThrowIfReadOnly();

            // SQL contracts
            int vaultId = LogHelpers.ParseId(id, ExArgs.ThrowVaultIdInvalid);

            // ParseId has already run above, so an id it rejects never costs a database round
            // trip.
            SqlConnection pSQLConnection = this.GetConnection();
            try
            {
                SqlCommand pSQLCommand = PrepareSPCommand(pSQLConnection, "up_spdm_vault_setparam");
                BindParamInput(pSQLCommand, "@id", wqydmd, vaultId);
                BindParamInput(pSQLCommand, "@paramname", wqydme, parameterName);
                BindParamInput(pSQLCommand, "@paramvalue", wqydmx, parameterValue);

                this.AssertTransactionStarted(pSQLConnection);

                pSQLCommand.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception pEx)
            {
                // A database error carrying PDTX_INS_VAULT_NEX is checked first, with the vault
                // fields for this id as detail; that detail is passed as a delegate rather than a
                // prebuilt string.
                LogHelpers.ThrowIfDBErrorCode(
                    pEx,
                    "PDTX_INS_VAULT_NEX",
                    () => LogCommonStrings.GetVaultFields(id));
                // Reached for any error that did not match the code checked above.
                LogHelpers.ThrowAndLogDBException(pEx);
            }
            finally
            {
                CloseRethrow(pSQLConnection);
            }
        } // VaultSetParameter()



        /// <summary>
        /// Removes a single vault parameter in the database, providing
        /// information about the parameter (the name).
        /// </summary>
        public void VaultRemoveParameter(string id, string parameterName)
        {
            // precondition checks
            this.ThrowIfInTransaction();
            ExArgs.ThrowIfStringArgNEmpty(nameof(id), id, true);
            ExArgs.ThrowIfStringArgNEmpty(nameof(parameterName), parameterName, true);
            this.ThrowIfReadOnly();
            
            // SQL contracts
            int vaultId = LogHelpers.ParseId(id, ExArgs.ThrowVaultIdInvalid);

            SqlConnection pSQLConnection = this.GetConnection();
            try
            {
                // Only the vault id and the parameter name are sent; together they identify the
                // parameter to remove.
                SqlCommand pSQLCommand = PrepareSPCommand(pSQLConnection, "up_spdm_vault_removeparam");
                BindParamInput(pSQLCommand, "@id", wqydmd, vaultId);
                BindParamInput(pSQLCommand, "@paramname", wqydme, parameterName);    

                this.AssertTransactionStarted(pSQLConnection);

                pSQLCommand.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception pEx)
            {
                // Same vault error code and the same vault detail as in VaultSetParameter.
                LogHelpers.ThrowIfDBErrorCode(
                    pEx,
                    "PDTX_INS_VAULT_NEX",
                    () => LogCommonStrings.GetVaultFields(id));
                LogHelpers.ThrowAndLogDBException(pEx);
            }
            finally
            {
                CloseRethrow(pSQLConnection);
            }
        } // VaultRemoveParameter()



        /// <summary>
        /// Returns the parameters and the corresponding values of a vault
        /// </summary>
        public void VaultGetParameters(string id, out VaultParameter[] aParameterValues)
        {
            // precondition checks
            this.ThrowIfInTransaction();
            ExArgs.ThrowIfStringArgNEmpty(nameof(id), id, true);
            
            // SQL contracts
            int vaultId = LogHelpers.ParseId(id, ExArgs.ThrowVaultIdInvalid);

            // A vault that exists but has no parameters yields an empty array.
            List<VaultParameter> lParameterValues = new List<VaultParameter>();
            SqlConnection pSQLConnection = this.GetConnection();
            try
            {
                SqlCommand pSQLCommand = PrepareSPCommand(pSQLConnection, "up_spdm_vault_getparams");
                BindParamInput(pSQLCommand, "@id", wqydmd, vaultId);
                this.AssertTransactionStarted(pSQLConnection);

                using SqlDataReader pReader = pSQLCommand.ExecuteReader();
                while (pReader.Read())
                {
                    VaultParameter sParameter = new VaultParameter();

                    // Both columns are read with GetString, so a NULL name or value in any row
                    // fails the whole call.
                    sParameter.Name = pReader.GetString(0);
                    sParameter.Value = pReader.GetString(1);

                    lParameterValues.Add(sParameter);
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
            catch (Exception pEx)
            {
                // An error reported under PDTX_INS_VAULT_NEX surfaces as its own exception,
                // separate from the empty result, which returns normally.
                LogHelpers.ThrowIfDBErrorCode(
                    pEx,
                    "PDTX_INS_VAULT_NEX",
                    () => LogCommonStrings.GetVaultFields(id));
                LogHelpers.ThrowAndLogDBException(pEx);
            }
            finally
            {
                CloseRethrow(pSQLConnection);
            }

            aParameterValues = lParameterValues.ToArray();
        } // VaultGetParameters()

        #endregion
    }



    public partial class SqlDatabase
    {
        #region ICommandFactory members

        /// <summary>
        /// Inserts a file-content row for a vault and returns the new row's id as text; the acting
        /// user and the time are taken from owrnrm, not from the arguments.
        /// </summary>
        public void FileContentCreate(string vaultId, string uuid, long size, string hash, string cryptoKey, out string id)
        {
            // precondition checks
            this.ThrowIfInTransaction();
            ExArgs.ThrowIfStringArgNEmpty(nameof(vaultId), vaultId, true);
            ExArgs.ThrowIfStringArgNEmpty(nameof(uuid), uuid, true);
            ExArgs.ThrowIfStringArgNEmpty(nameof(hash), hash, false);
            ExArgs.ThrowIfStringArgNEmpty(nameof(cryptoKey), cryptoKey, false);
            this.ThrowIfReadOnly();

            // SQL contracts
            int iVaultId = LogHelpers.ParseId(vaultId, ExArgs.ThrowVaultIdInvalid);

            // id starts empty so the out parameter is assigned even when the call fails.
            id = "";
            SqlConnection pSQLConnection = this.GetConnection();
            try
            {
                SqlCommand pSQLCommand = PrepareSPCommand(pSQLConnection, "up_spdm_filecontent_create");
                BindParamInput(pSQLCommand, "@vaultid", wqydmd, iVaultId);
                // The uuid, size, hash and key each use their own type descriptor, while the user
                // id below shares wqydmd with the vault id.
                BindParamInput(pSQLCommand, "@uuid", wqydmz, uuid);
                BindParamInput(pSQLCommand, "@size", wqydmy, size);
                BindParamInput(pSQLCommand, "@hash", wqydna, hash);
                BindParamInput(pSQLCommand, "@cryptokey", wqydnb, cryptoKey);
                // owrnrm.UserId and owrnrm.Timestamp are read at bind time, so each call records
                // the values current at that moment.
                BindParamInput(pSQLCommand, "@userid", wqydmd, owrnrm.UserId);
                BindParamInput(pSQLCommand, "@timestamp", wqydnl, owrnrm.Timestamp);
                // The new row id comes back through an output parameter bound after all the
                // inputs.
                SqlParameter parId = BindParamOutput(pSQLCommand, "@id", wqydmd);

                this.AssertTransactionStarted(pSQLConnection);

                pSQLCommand.ExecuteNonQuery();

                // The output is cast straight to int, so 42 becomes "42"; a DBNull here would
                // throw InvalidCastException and go to the generic handler.
                id = ((int)parId.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception pEx)
            {
                // Two known codes are tried in order, one with the user id and one with the vault
                // fields, each as "name=value" detail text; anything else falls through to
                // ThrowAndLogDBException.
                LogHelpers.ThrowIfDBErrorCode(
                    pEx,
                    "PDTX_ADM_USRID_NEX",
                    () => string.Format("{0}={1}", LogParams.USER_ID_NAME, owrnrm.UserId));
                LogHelpers.ThrowIfDBErrorCode(
                    pEx,
                    "PDTX_INS_VAULT_NEX",
                    () => string.Format("{0}={1}", LogParams.VAULT__FIELDS, LogCommonStrings.GetVaultFields(vaultId)));
                LogHelpers.ThrowAndLogDBException(pEx);
            }
            finally
            {
                CloseRethrow(pSQLConnection);
            }
        } // FileContentCreate()

        
        
        /// <summary>
        /// Overwrites the size, hash and key of an existing content row and stamps it with the
        /// current owrnrm user and timestamp.
        /// </summary>
        public void FileContentUpdate(string id, long size, string hash, string cryptoKey)
        {
            // precondition checks
            this.ThrowIfInTransaction();
            ExArgs.ThrowIfStringArgNEmpty(nameof(id), id, true);
            ExArgs.ThrowIfStringArgNEmpty(nameof(hash), hash, false);
            ExArgs.ThrowIfStringArgNEmpty(nameof(cryptoKey), cryptoKey, false);
            this.ThrowIfReadOnly();

            // SQL contracts
            int iId = LogHelpers.ParseId(id, ExArgs.ThrowFileContentIdInvalid);

            SqlConnection pSQLConnection = this.GetConnection();
            try
            {
                SqlCommand pSQLCommand = PrepareSPCommand(pSQLConnection, "up_spdm_filecontent_update");
                BindParamInput(pSQLCommand, "@id", wqydmd, iId);
                BindParamInput(pSQLCommand, "@size", wqydmy, size);
                BindParamInput(pSQLCommand, "@hash", wqydna, hash);
                BindParamInput(pSQLCommand, "@cryptokey", wqydnb, cryptoKey);
                BindParamInput(pSQLCommand, "@userid", wqydmd, owrnrm.UserId);
                BindParamInput(pSQLCommand, "@timestamp", wqydnl, owrnrm.Timestamp);

                this.AssertTransactionStarted(pSQLConnection);

                pSQLCommand.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception pEx)
            {
                // Same checks as in FileContentCreate, except that the second code names the file
                // content instead of the vault.
                LogHelpers.ThrowIfDBErrorCode(
                    pEx,
                    "PDTX_ADM_USRID_NEX",
                    () => string.Format("{0}={1}", LogParams.USER_ID_NAME, owrnrm.UserId));
                LogHelpers.ThrowIfDBErrorCode(
                    pEx,
                    "PDTX_INS_FLCNT_NEX",
                    () => string.Format("{0}={1}", LogParams.FILE_CONTENT__FIELDS, LogCommonStrings.GetFileContentFields(id)));
                LogHelpers.ThrowAndLogDBException(pEx);
            }
            finally
            {
                CloseRethrow(pSQLConnection);
            }
        } // FileContentUpdate()

        
        /// <summary>
        /// Deletes one content row by its id; unlike update and touch, it binds no user or
        /// timestamp.
        /// </summary>
        public void FileContentDelete(string id)
        {
            // precondition checks
            this.ThrowIfInTransaction();
            ExArgs.ThrowIfStringArgNEmpty(nameof(id), id, true);
            this.ThrowIfReadOnly();

            // SQL contracts
            int iId = LogHelpers.ParseId(id, ExArgs.ThrowFileContentIdInvalid);

            SqlConnection pSQLConnection = this.GetConnection();
            try
            {
                SqlCommand pSQLCommand = PrepareSPCommand(pSQLConnection, "up_spdm_filecontent_delete");
                BindParamInput(pSQLCommand, "@id", wqydmd, iId);

                this.AssertTransactionStarted(pSQLConnection);

                pSQLCommand.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception pEx)
            {
                // PDTX_INS_FLCNT_NEX and PDTX_INS_FLCNT_RFD are checked separately, both with the
                // content id fields as detail, so each surfaces as its own exception while all
                // other errors go to ThrowAndLogDBException.
                LogHelpers.ThrowIfDBErrorCode(
                    pEx,
                    "PDTX_INS_FLCNT_NEX",
                    () => string.Format("{0}={1}", LogParams.CONTENT_ID__FIELDS, LogCommonStrings.GetContentIdFields(id)));
                LogHelpers.ThrowIfDBErrorCode(
                    pEx,
                    "PDTX_INS_FLCNT_RFD",
                    () => string.Format("{0}={1}", LogParams.CONTENT_ID__FIELDS, LogCommonStrings.GetContentIdFields(id)));
                LogHelpers.ThrowAndLogDBException(pEx);
            }
            finally
            {
                CloseRethrow(pSQLConnection);
            }
        } // FileContentDelete()

        
        
        /// <summary>
        /// Update the modification time of a record
        /// </summary>
        public void FileContentTouch(string id)
        {
            // precondition checks
            this.ThrowIfInTransaction();
            ExArgs.ThrowIfStringArgNEmpty(nameof(id), id, true);
            this.ThrowIfReadOnly();

            // SQL contracts
            int iId = LogHelpers.ParseId(id, ExArgs.ThrowFileContentIdInvalid);

            SqlConnection pSQLConnection = this.GetConnection();
            try
            {
                // Only the id, the owrnrm user and the timestamp are sent, so no content field
                // changes.
                SqlCommand pSQLCommand = PrepareSPCommand(pSQLConnection, "up_spdm_filecontent_touch");
                BindParamInput(pSQLCommand, "@id", wqydmd, iId);
                BindParamInput(pSQLCommand, "@userid", wqydmd, owrnrm.UserId);
                BindParamInput(pSQLCommand, "@timestamp", wqydnl, owrnrm.Timestamp);

                this.AssertTransactionStarted(pSQLConnection);

                pSQLCommand.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception pEx)
            {
                // Checks the user code and then the content code, in the same order as
                // FileContentUpdate.
                LogHelpers.ThrowIfDBErrorCode(
                    pEx,
                    "PDTX_ADM_USRID_NEX",
                    () => string.Format("{0}={1}", LogParams.USER_ID_NAME, owrnrm.UserId));
                LogHelpers.ThrowIfDBErrorCode(
                    pEx,
                    "PDTX_INS_FLCNT_NEX",
                    () => string.Format("{0}={1}", LogParams.CONTENT_ID__FIELDS, LogCommonStrings.GetContentIdFields(id)));
                LogHelpers.ThrowAndLogDBException(pEx);
            }
            finally
            {
                CloseRethrow(pSQLConnection);
            }
        } // FileContentTouch()

        
        
        /// <summary>
        /// Check file content for versions
        /// </summary>
        public void FileContentHasVersions(string id,
            out bool isFound)
        {
            // precondition checks
            this.ThrowIfInTransaction();
            ExArgs.ThrowIfStringArgNEmpty(nameof(id), id, true);
            
            // Starts false, so the out value is defined on every path, including failure.
            isFound = false;

            // SQL contracts
            int iId = LogHelpers.ParseId(id, ExArgs.ThrowFileContentIdInvalid);

            SqlConnection pSQLConnection = this.GetConnection();
            try
            {
                // Create query with parameters
                SqlCommand pSQLCommand = PrepareSQLCommand(pSQLConnection);

                // A plain text query rather than a stored procedure, which is why
                // PrepareSQLCommand is used; TOP(1) 1 stops at the first t_file row that
                // references the content, so the cost does not grow with the number of matches.
                pSQLCommand.CommandText = 
@"SELECT TOP(1) 1
FROM t_file
WHERE c_contentid = @id";

                // The content id is bound as a parameter and never concatenated into the SQL text.
                BindParamInput(pSQLCommand, "@id", wqydmd, iId);

                this.AssertTransactionStarted(pSQLConnection);

                // Execute query
                object? oCheckResult = pSQLCommand.ExecuteScalar();
                // ExecuteScalar returns null when the query yields no row; if, say, three files
                // reference the content, it returns 1 and isFound becomes true.
                isFound = oCheckResult != null;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception pEx)
            {
                // A content-not-found code is surfaced with the content id fields as detail.
                LogHelpers.ThrowIfDBErrorCode(
                    pEx,
                    "PDTX_INS_FLCNT_NEX",
                    () => LogCommonStrings.GetContentIdFields(id));
                LogHelpers.ThrowAndLogDBException(pEx);
            }
            finally
            {
                CloseRethrow(pSQLConnection);
            }
        } // FileContentHasVersions()

    
        /// <summary>
        /// Get versions of the content with specified ID
        /// </summary>
        public void FileContentGetVersions(string id,
            out ContentVersionRecord[] aVersions)
        {
            // precondition checks
            this.ThrowIfInTransaction();
            ExArgs.ThrowIfStringArgNEmpty(nameof(id), id, true);
            
            // SQL contracts
            int iId = LogHelpers.ParseId(id, ExArgs.ThrowFileContentIdInvalid);

            // Assigned null to satisfy the out rule; it stays null if the try block fails before
            // the array is built.
            aVersions = null!;
            SqlConnection pSQLConnection = this.GetConnection();
            try
            {
                SqlCommand pSQLCommand = PrepareSPCommand(pSQLConnection, "up_spdm_filecontent_getversions");
                BindParamInput(pSQLCommand, "@id", wqydmd, iId);

                // A fresh list is built for each call and copied to the out array only after every
                // row has been read, so a failure partway through the read never hands out a
                // partial result.
                List<ContentVersionRecord> lVersions = new List<ContentVersionRecord>();

                this.AssertTransactionStarted(pSQLConnection);

                using SqlDataReader pReader = pSQLCommand.ExecuteReader();
                // Fifteen columns, ordinals 0 to 14, are read from each row, and their order must
                // match the procedure's result set.
                while (pReader.Read())
                {
                    ContentVersionRecord sVersion = new ContentVersionRecord();

                    sVersion.ObjectId = pReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    // Version and content size are read with GetInt64, which does not convert from
                    // a narrower integer column, so those columns must be 64-bit.
                    sVersion.Version = pReader.GetInt64(1);
                    sVersion.Description = pReader.GetString(2);
                    sVersion.VaultId = pReader.GetInt32(3).ToString(CultureInfo.InvariantCulture);
                    sVersion.VaultName = pReader.GetString(4);
                    sVersion.VaultDisplayName = pReader.GetString(5);
                    sVersion.VaultType = LogHelpers.DecodeVaultType(pReader.GetInt32(6));
                    // ContentId is copied from the argument rather than read from the row, which
                    // is why column 7 holds the uuid.
                    sVersion.ContentId = id;
                    sVersion.ContentUuid = pReader.GetString(7);
                    sVersion.ContentSize = pReader.GetInt64(8);
                    sVersion.ContentHash = pReader.GetString(9);
                    sVersion.FileName = pReader.GetString(10);
                    sVersion.CreatedBy = pReader.GetString(11);
                    // CreatedOn and ChangedOn both go through ToUTCTimePoint, the same conversion
                    // FileContentGetDetailsByUuid applies to its output parameters.
                    sVersion.CreatedOn = pReader.GetDateTime(12).ToUTCTimePoint();
                    sVersion.ChangedBy = pReader.GetString(13);
                    sVersion.ChangedOn = pReader.GetDateTime(14).ToUTCTimePoint();

                    lVersions.Add(sVersion);
                }

                aVersions = lVersions.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception pEx)
            {
                LogHelpers.ThrowIfDBErrorCode(
                    pEx,
                    "PDTX_INS_FLCNT_NEX",
                    () => LogCommonStrings.GetContentIdFields(id));
                LogHelpers.ThrowAndLogDBException(pEx);
            }
            finally
            {
                CloseRethrow(pSQLConnection);
            }
        } // FileContentGetVersions()

        
        /// <summary>
        /// Get details of the specified content version
        /// </summary>
        public void FileContentGetDetailsByUuid(string uuid, out bool isFound, out ContentRecord sContent)
        {
            // precondition checks
            this.ThrowIfInTransaction();
            ExArgs.ThrowIfStringArgNEmpty(nameof(uuid), uuid, true);

            // Defaults mean an unknown uuid leaves isFound false and an empty record.
            isFound = false;
            sContent = new ContentRecord();

            SqlConnection pSQLConnection = this.GetConnection();
            try
            {
                // The uuid is the only input; the row's id, its vault and its content details all
                // come back as output parameters.
                SqlCommand pSQLCommand = PrepareSPCommand(pSQLConnection, "up_spdm_filecontent_getdetail_byuuid");
                BindParamInput(pSQLCommand, "@uuid", wqydmz, uuid);

                SqlParameter parId = BindParamOutput(pSQLCommand, "@id", wqydmd);
                SqlParameter parVaultId = BindParamOutput(pSQLCommand, "@vaultid", wqydmd);
                SqlParameter parVaultName = BindParamOutput(pSQLCommand, "@vaultname", wqydme);
                SqlParameter parVaultDispName = BindParamOutput(pSQLCommand, "@vaultdispname", wqydmf);
                SqlParameter parVaultType = BindParamOutput(pSQLCommand, "@vaulttype", wqydmw);
                SqlParameter parSize = BindParamOutput(pSQLCommand, "@size", wqydmy);
                SqlParameter parHash = BindParamOutput(pSQLCommand, "@hash", wqydna);
                SqlParameter parCryptoKey= BindParamOutput(pSQLCommand, "@cryptokey", wqydnb);
                // The creator and modifier names share wqydmr, and both times share wqydnl, the
                // descriptor that create, update and touch also use for the timestamp they write.
                SqlParameter parCrtdBy = BindParamOutput(pSQLCommand, "@crtd_by", wqydmr);
                SqlParameter parCrtdOn = BindParamOutput(pSQLCommand, "@crtd_on", wqydnl);
                SqlParameter parMdfdBy = BindParamOutput(pSQLCommand, "@mdfd_by", wqydmr);
                SqlParameter parMdfdOn = BindParamOutput(pSQLCommand, "@mdfd_on", wqydnl);

                this.AssertTransactionStarted(pSQLConnection);

                pSQLCommand.ExecuteNonQuery();

                // A DBNull id marks an unknown uuid; when the id is present, the other outputs are
                // cast with no DBNull check, so a NULL in any of them throws InvalidCastException
                // into the generic handler.
                isFound = !Convert.IsDBNull(parId.Value);
                if (isFound)
                {
                    sContent.Id = ((int)parId.Value).ToString(CultureInfo.InvariantCulture);
                    // Uuid is the argument itself, not an output parameter.
                    sContent.Uuid = uuid;
                    sContent.VaultId = ((int)parVaultId.Value).ToString(CultureInfo.InvariantCulture);
                    sContent.VaultName = (string)parVaultName.Value;
                    sContent.VaultDisplayName = (string)parVaultDispName.Value;
                    sContent.VaultType = LogHelpers.DecodeVaultType((int)parVaultType.Value);
                    sContent.Size = (Int64)parSize.Value;
                    sContent.Hash = (string)parHash.Value;
                    sContent.CryptoKey = (string)parCryptoKey.Value;
                    sContent.CreatedBy = (string)parCrtdBy.Value;
                    sContent.CreatedOn = ((DateTime)parCrtdOn.Value).ToUTCTimePoint();
                    sContent.ChangedBy = (string)parMdfdBy.Value;
                    sContent.ChangedOn = ((DateTime)parMdfdOn.Value).ToUTCTimePoint();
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
            catch (Exception pEx)
            {
                // No database error codes are matched here, so every other failure goes straight
                // to ThrowAndLogDBException.
                LogHelpers.ThrowAndLogDBException(pEx);
            }
            finally
            {
                CloseRethrow(pSQLConnection);
            }
        } // FileContentGetDetailsByUuid()
        #endregion
    } // partial class SQLDatabase
} // namespace RaltaDor.IceNet.CoreImpl.Database.Sql
