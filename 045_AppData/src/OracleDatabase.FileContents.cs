/*
 * Wraps the file-content stored procedures of the spdm_procs package: create, update, delete,
 * touch, listing versions and lookup by uuid. Every method follows one pattern. It traces the
 * caller, checks its arguments, requires an active transaction for the four writing calls, and
 * parses any string id into an integer. It then creates a connection, builds a stored-procedure
 * command, binds the parameters, opens the connection only after binding, executes, and releases
 * the connection in finally. Ids cross this boundary as invariant-culture text while the
 * procedures take and return integers. Exceptions are routed the same way throughout: the
 * library's own exception types pass through unchanged, and anything else is matched against
 * specific Oracle error codes before generic database handling.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data.OracleClient;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace App.Data
{
    partial class OracleDatabase
    {
        /// <summary>
        /// Inserts a file-content row for the given vault and returns its new id through the out
        /// parameter as invariant-culture text; the size, hash and key are passed through
        /// unchanged.
        /// </summary>
        public void FileContentCreate(string vaultId, string uuid,
                                      long size, string hash, string cryptoKey, out string id)
        {
            // Validate the arguments.
            this.TraceCaller();
            ArgumentChecker.RequireArgument("vaultId", vaultId, true);
            ArgumentChecker.RequireArgument("uuid", uuid, true);
            ArgumentChecker.RequireArgument("hash", hash, false);
            ArgumentChecker.RequireArgument("cryptoKey", cryptoKey, false);
            // Writing calls must run inside the caller's transaction; this check happens before
            // any connection is created, so a missing transaction costs no database round trip.
            this.RequireActiveTransaction();
            // A non-numeric vaultId is rejected here through the supplied throw delegate, so the
            // procedure only ever receives an integer vault id.
            int ndVaultId = ModelDbMappings.ParseIntOrNotify(vaultId, ArgumentChecker.ThrowInvalidVaultId);
            // Invoke the procedure.
            id = "";
            // The connection is created outside the try so that the finally block always has a
            // connection to release once any statement inside the try has started.
            OracleConnection oDbConnection = this.CreateConnection();
            try
            {
                OracleCommand oDbCmd = CreateStoredProcedureCommand(oDbConnection,
                                                                    "spdm_procs.up_spdm_filecontent_create");
                AddInputParameter(oDbCmd, "p_vaultid", IdParam, ndVaultId);
                AddInputParameter(oDbCmd, "p_uuid", ColumnDefinition23, uuid);
                AddInputParameter(oDbCmd, "p_size", ColumnDefinition22, size);
                AddInputParameter(oDbCmd, "p_hash", HashParam, hash);
                AddInputParameter(oDbCmd, "p_cryptokey", ColumnDefinition25, cryptoKey);
                // The current session supplies the user id and timestamp, so callers cannot pass
                // their own values for these.
                AddInputParameter(oDbCmd, "p_userid", IdParam, this.Session2.UserId);
                AddInputParameter(oDbCmd, "p_timestamp", DateParam, this.Session2.Timestamp);
                // The new id comes back only through this output parameter; keep the reference so
                // it can be read after execution.
                OracleParameter parmReturn = AddOutputParameter(oDbCmd, "p_id", IdParam);
                OpenConnectionInternal(oDbConnection);
                oDbCmd.ExecuteNonQuery();
                // The output value is cast to int and formatted without culture, so for example 42
                // becomes "42" with no group separators.
                id = ((int)parmReturn.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException)
            {
                // Exceptions already raised by the runtime layer are rethrown as-is so the generic
                // handler below does not wrap them a second time.
                throw;
            }
            catch (DatabaseImplException)
            {
                // Exceptions from the database implementation layer likewise skip remapping.
                throw;
            }
            catch (Exception ex)
            {
                // Known Oracle error codes are tried in order and translated into domain errors;
                // an exception matching neither code falls through to the generic handler on the
                // next lines.
                ModelDbMappings.HandleOracleError(ex, ErrorCode20066, () => RaiseUnknownUser(ex));
                ModelDbMappings.HandleOracleError(ex, ErrorCode20057, () => RaiseUnknownVault(vaultId, ex));
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                // Runs on success and failure alike, so a connection is never left held after the
                // call.
                this.ReleaseConnectionInternal(oDbConnection);
            }
        }
        /// <summary>
        /// Changes size, hash and key of an existing content row, stamping it with the session user
        /// and timestamp; unlike create it returns nothing.
        /// </summary>
        public void FileContentUpdate(string id,
                                      long size, string hash, string cryptoKey)
        {
            // Validate the arguments.
            this.TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            ArgumentChecker.RequireArgument("hash", hash, false);
            ArgumentChecker.RequireArgument("cryptoKey", cryptoKey, false);
            this.RequireActiveTransaction();
            // The id is parsed before the connection is created, so a malformed id never reaches
            // the database.
            int ndId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ThrowInvalidId);
            // Invoke the procedure.
            OracleConnection oDbConnection = this.CreateConnection();
            try
            {
                OracleCommand oDbCmd = CreateStoredProcedureCommand(oDbConnection,
                                                                    "spdm_procs.up_spdm_filecontent_update");
                AddInputParameter(oDbCmd, "p_id", IdParam, ndId);
                AddInputParameter(oDbCmd, "p_size", ColumnDefinition22, size);
                AddInputParameter(oDbCmd, "p_hash", HashParam, hash);
                AddInputParameter(oDbCmd, "p_cryptokey", ColumnDefinition25, cryptoKey);
                AddInputParameter(oDbCmd, "p_userid", IdParam, this.Session2.UserId);
                AddInputParameter(oDbCmd, "p_timestamp", DateParam, this.Session2.Timestamp);
                OpenConnectionInternal(oDbConnection);
                oDbCmd.ExecuteNonQuery();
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
                ModelDbMappings.HandleOracleError(ex, ErrorCode20066, () => RaiseUnknownUser(ex));
                // ErrorCode20063 maps to an unknown-content error carrying the caller's original
                // string id, not the parsed integer.
                ModelDbMappings.HandleOracleError(ex, ErrorCode20063, () => RaiseUnknownFileContent(id, ex));
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                this.ReleaseConnectionInternal(oDbConnection);
            }
        }
        /// <summary>
        /// Deletes a content row by id; unlike the other writes it passes no session user or
        /// timestamp to the procedure.
        /// </summary>
        public void FileContentDelete(string id)
        {
            // Validate the arguments.
            this.TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            this.RequireActiveTransaction();
            int ndId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ThrowInvalidId);
            // Invoke the procedure.
            OracleConnection oDbConnection = this.CreateConnection();
            try
            {
                OracleCommand oDbCmd = CreateStoredProcedureCommand(oDbConnection,
                                                                    "spdm_procs.up_spdm_filecontent_delete");
                AddInputParameter(oDbCmd, "p_id", IdParam, ndId);
                OpenConnectionInternal(oDbConnection);
                oDbCmd.ExecuteNonQuery();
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
                ModelDbMappings.HandleOracleError(ex, ErrorCode20063, () => RaiseUnknownFileContent(id, ex));
                // The procedure can refuse deletion with ErrorCode20064, which surfaces as a
                // not-deletable error rather than a generic database failure.
                ModelDbMappings.HandleOracleError(ex, ErrorCode20064, () => RaiseFileContentNotDeletable(id, ex));
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                this.ReleaseConnectionInternal(oDbConnection);
            }
        }
        /// <summary>
        /// Sends only the id plus the session user and timestamp to the touch procedure, leaving
        /// size, hash and key untouched.
        /// </summary>
        public void FileContentTouch(string id)
        {
            // Validate the arguments.
            this.TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            this.RequireActiveTransaction();
            int ndId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ThrowInvalidId);
            // Invoke the procedure.
            OracleConnection oDbConnection = this.CreateConnection();
            try
            {
                OracleCommand oDbCmd = CreateStoredProcedureCommand(oDbConnection,
                                                                    "spdm_procs.up_spdm_filecontent_touch");
                AddInputParameter(oDbCmd, "p_id", IdParam, ndId);
                AddInputParameter(oDbCmd, "p_userid", IdParam, this.Session2.UserId);
                AddInputParameter(oDbCmd, "p_timestamp", DateParam, this.Session2.Timestamp);
                OpenConnectionInternal(oDbConnection);
                oDbCmd.ExecuteNonQuery();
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
                ModelDbMappings.HandleOracleError(ex, ErrorCode20066, () => RaiseUnknownUser(ex));
                ModelDbMappings.HandleOracleError(ex, ErrorCode20063, () => RaiseUnknownFileContent(id, ex));
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                this.ReleaseConnectionInternal(oDbConnection);
            }
        }
        /// <summary>
        /// Lists version records for one content id through a ref cursor; this read does not
        /// require an active transaction.
        /// </summary>
        public void FileContentGetVersions(string id,
              out ContentVersionRecord[] aVersions)
        {
            // Validate the arguments.
            this.TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            // Parsed up front, so a bad id fails before any connection exists.
            int ndId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ThrowInvalidId);
            // Invoke the procedure.
            aVersions = null;
            OracleConnection oDbConnection = this.CreateConnection();
            try
            {
                OracleCommand oDbCmd = CreateStoredProcedureCommand(oDbConnection,
                                                                    "spdm_procs.up_spdm_filecontent_getversns");
                AddInputParameter(oDbCmd, "p_id", IdParam, ndId);
                // The procedure returns its rows through this cursor output, which ExecuteReader
                // exposes as the result set read below.
                AddOutputParameter(oDbCmd, "io_cursor", CursorParam);
                // Collected in a list because the row count is unknown until the reader is
                // exhausted.
                List<ContentVersionRecord> lstVersions = new List<ContentVersionRecord>();
                OpenConnectionInternal(oDbConnection);
                // Execute the command.
                using (OracleDataReader rowsEntities = oDbCmd.ExecuteReader())
                {
                    // Columns are read by position, so the order of fields here must match the
                    // cursor's column order exactly; a reordered select would mis-assign or fail
                    // to cast.
                    while (rowsEntities.Read())
                    {
                        ContentVersionRecord sVersion = new ContentVersionRecord();
                        // Fetch the content details.
                        sVersion.ObjectId = rowsEntities.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sVersion.Version = rowsEntities.GetInt64(1);
                        // Description and hash (ordinal 9) are the only columns checked for DBNull
                        // and become empty strings; every other column is read directly and would
                        // throw on a null.
                        sVersion.Description = (rowsEntities.IsDBNull(2)
                                                  ? "" : rowsEntities.GetString(2));
                        sVersion.VaultId = rowsEntities.GetInt32(3).ToString(CultureInfo.InvariantCulture);
                        sVersion.VaultName = rowsEntities.GetString(4);
                        sVersion.VaultDisplayName = rowsEntities.GetString(5);
                        sVersion.VaultType = ModelDbMappings.ConvertIntToVaultType(rowsEntities.GetInt32(6));
                        // ContentId is taken from the input argument rather than from a column,
                        // since every row belongs to the requested content.
                        sVersion.ContentId = id;
                        sVersion.ContentUuid = rowsEntities.GetString(7);
                        sVersion.ContentSize = rowsEntities.GetInt64(8);
                        sVersion.ContentHash = (rowsEntities.IsDBNull(9)
                                                  ? "" : rowsEntities.GetString(9));
                        sVersion.FileName = rowsEntities.GetString(10);
                        sVersion.CreatedBy = rowsEntities.GetString(11);
                        // Both created and changed dates pass through DateConverter.NormalizeDate
                        // before being stored on the record.
                        sVersion.CreatedOn = DateConverter.NormalizeDate(rowsEntities.GetDateTime(12));
                        sVersion.ChangedBy = rowsEntities.GetString(13);
                        sVersion.ChangedOn = DateConverter.NormalizeDate(rowsEntities.GetDateTime(14));
                        lstVersions.Add(sVersion);
                    }
                }
                // With no matching rows this yields an empty array; aVersions stays null only if
                // an exception reached the handlers.
                aVersions = lstVersions.ToArray();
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
                ModelDbMappings.HandleOracleError(ex, ErrorCode20063, () => RaiseUnknownFileContent(id, ex));
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                this.ReleaseConnectionInternal(oDbConnection);
            }
        }
        /// <summary>
        /// Looks up one content row by uuid and reports absence through isFound instead of raising
        /// an error.
        /// </summary>
        public void FileContentGetDetailsByUuid(string uuid,
              out bool isFound, out ContentRecord sContent)
        {
            // Validate the arguments.
            this.TraceCaller();
            ArgumentChecker.RequireArgument("uuid", uuid, true);
            // Invoke the procedure.
            isFound = false;
            // The outputs are reset first, so a miss leaves sContent at its default and isFound
            // false.
            sContent = default(ContentRecord);
            OracleConnection oDbConnection = this.CreateConnection();
            try
            {
                OracleCommand oDbCmd = CreateStoredProcedureCommand(oDbConnection,
                                                                    "spdm_procs.up_spdm_filecontent_getdtl_bui");
                AddInputParameter(oDbCmd, "p_uuid", ColumnDefinition23, uuid);
                // Every field is returned as a scalar output parameter, so one ExecuteNonQuery
                // fetches the whole row without a reader.
                OracleParameter parmId = AddOutputParameter(oDbCmd, "p_id", IdParam);
                OracleParameter parmVaultId = AddOutputParameter(oDbCmd, "p_vaultid", IdParam);
                OracleParameter parmVaultName = AddOutputParameter(oDbCmd, "p_vaultname", NameParam);
                OracleParameter parmVaultDispName = AddOutputParameter(oDbCmd, "p_vaultdispname", DisplayNameParam);
                OracleParameter parmVaultType = AddOutputParameter(oDbCmd, "p_vaulttype", VaultTypeParam);
                OracleParameter parmSize = AddOutputParameter(oDbCmd, "p_size", ColumnDefinition22);
                OracleParameter parmHash = AddOutputParameter(oDbCmd, "p_hash", HashParam);
                OracleParameter parmCryptoKey = AddOutputParameter(oDbCmd, "p_cryptokey", ColumnDefinition25);
                OracleParameter parmCrtdBy = AddOutputParameter(oDbCmd, "p_crtd_by", NameParam2);
                OracleParameter parmCrtdOn = AddOutputParameter(oDbCmd, "p_crtd_on", DateParam);
                OracleParameter parmMdfdBy = AddOutputParameter(oDbCmd, "p_mdfd_by", NameParam2);
                OracleParameter parmMdfdOn = AddOutputParameter(oDbCmd, "p_mdfd_on", DateParam);
                OpenConnectionInternal(oDbConnection);
                // Retrieve the data.
                oDbCmd.ExecuteNonQuery();
                // A null id output is the only signal that no row matched the uuid; the other
                // outputs are read only when it is present.
                isFound = (Convert.IsDBNull(parmId.Value) == false);
                if (isFound)
                {
                    sContent.Id = ((int)parmId.Value).ToString(CultureInfo.InvariantCulture);
                    sContent.Uuid = uuid;
                    sContent.VaultId = ((int)parmVaultId.Value).ToString(CultureInfo.InvariantCulture);
                    sContent.VaultName = (string)parmVaultName.Value;
                    sContent.VaultDisplayName = (string)parmVaultDispName.Value;
                    sContent.VaultType = ModelDbMappings.ConvertIntToVaultType((int)parmVaultType.Value);
                    // The size output arrives as a decimal and is converted to long, so for
                    // example 1024m becomes 1024.
                    sContent.Size = Convert.ToInt64((decimal)parmSize.Value);
                    // Hash and key may be null in the database and are normalised to empty
                    // strings, matching how the version list treats hash.
                    sContent.Hash = (Convert.IsDBNull(parmHash.Value) ? "" : (string)parmHash.Value);
                    sContent.CryptoKey = (Convert.IsDBNull(parmCryptoKey.Value) ? "" : (string)parmCryptoKey.Value);
                    sContent.CreatedBy = (string)parmCrtdBy.Value;
                    sContent.CreatedOn = DateConverter.NormalizeDate((DateTime)parmCrtdOn.Value);
                    sContent.ChangedBy = (string)parmMdfdBy.Value;
                    sContent.ChangedOn = DateConverter.NormalizeDate((DateTime)parmMdfdOn.Value);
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
                // This lookup maps no specific Oracle codes, because a missing uuid is already
                // reported through isFound.
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                this.ReleaseConnectionInternal(oDbConnection);
            }
        }
    }
}
