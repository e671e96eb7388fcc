/*
 * Implements the vault and file-content operations of the SQL Server database layer as one part of
 * the partial SqlDatabase class. Each method calls one stored procedure, except the version check,
 * which runs an inline query. Every method follows the same sequence: the XxMthAInit hook,
 * argument checks, XxMthBInit for the methods that write, mapping string ids to integer keys where
 * needed, then acquiring a connection, building and preparing a command, executing it, and
 * releasing the connection in a finally block. Ids cross this API as invariant-culture strings but
 * are bound as integers. Failures other than IceNetRuntimeException and DatabaseImplException are
 * offered to XxSqlHandleDatabaseException under named error codes, and then to
 * XxSqlUnknownException.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using System.Data;
using System.Globalization;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    /// <summary>
    /// IceNet database Sql implementation
    /// </summary>
    public partial class SqlDatabase
    {
        #region IceNetDatabase

        /// <inheritdoc/>
        public void VaultCreate(string name, string displayName, string description, VaultType vaultType, out string? id) {
            // initialize
            XxMthAInit();

            // check parameters
            Check.Argument("name", name, true);
            // Name and display name are checked with the extra true flag and description without
            // it. VaultUpdate uses the same pairing, so a change to what a vault requires belongs
            // in both methods.
            Check.Argument("displayName", displayName, true);
            Check.Argument("description", description);

            // initialize
            XxMthBInit();

            // target
            id = "";
            // The enum is sent as its underlying integer. For example, a VaultType member with
            // value 2 reaches @vaulttype as 2. VaultGetList and the detail lookups cast the stored
            // integer back in the same way.
            int nVaultType = (int)vaultType;

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            // The connection is acquired before the try block, so the finally block releases only
            // a connection that was actually obtained. If acquisition itself throws, nothing is
            // released.
            try
            {
                // get stored procedure
                SqlCommand DbCommand = XxSqlGetNamedCommand(DbConnection, "up_spdm_vault_create");

                // setup parameters
                XxSqlSetParameter(DbCommand, "@name", xSqlParameterNvarchar450, name);
                // @dispname uses the display-name descriptor and @descr uses the ntext descriptor.
                // Update and both detail lookups reuse the same descriptors for these fields.
                XxSqlSetParameter(DbCommand, "@dispname", xSqlParameterDisplayName, displayName);
                XxSqlSetParameter(DbCommand, "@descr", xSqlParameterNtext, description);
                XxSqlSetParameter(DbCommand, "@vaulttype", xSqlParameterVaultType, nVaultType);
                // @id is an Int32 output parameter. It is read only after ExecuteNonQuery returns,
                // because output parameter values are filled in once the procedure completes.
                SqlParameter sqlOut = XxSqlSetOutputParameter(DbCommand, "@id", xSqlParameterInt32);

                // call proc
                XxSqlPrepareCommand(DbConnection);
                // XxSqlPrepareCommand runs after all parameters are bound and just before
                // execution, in every method of this class part. New parameters go above it.
                _ = DbCommand.ExecuteNonQuery();

                // get output arguments
                id = ((int)sqlOut.Value)!.ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException)
            {
                // The library's own runtime and implementation exceptions are rethrown with a bare
                // throw. They bypass the error-code translation below and keep their type and
                // stack trace.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // handle database exceptions
                XxSqlHandleDatabaseException(ex, "PDTX_INS_VAULT_AEX", () => new { name });
                // Each handler call pairs an error code with a delegate that returns an anonymous
                // object naming the related argument, here the vault name. XxSqlUnknownException
                // is always the last call in the chain.
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }
        }

        /// <inheritdoc/>
        public void VaultUpdate(string id, string name, string displayName, string description) {
            // initialize
            XxMthAInit();

            // check parameters
            Check.Argument("id", id, true);
            // The vault type is not accepted here, so an update sends only the key, name, display
            // name and description.
            Check.Argument("name", name, true);
            Check.Argument("displayName", displayName, true);
            Check.Argument("description", description);

            // initialize
            XxMthBInit();

            // target
            int nVaultId = XxSqlMapId(id, Check.RaiseVaultNotExists);
            // Vault key 0 is treated specially. It may be updated only while its name stays
            // exactly "System.Database", compared ordinally and case-sensitively. For example, key
            // 0 with name "System.Database" passes, while key 0 with "Archive" goes to
            // Check.RaiseException. Any other key skips this test.
            if (nVaultId == 0 && name != "System.Database") {
                Check.RaiseException(null, "Cannot rename System.Database vault");
            }

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            try
            {
                // get stored procedure
                SqlCommand DbCommand = XxSqlGetNamedCommand(DbConnection, "up_spdm_vault_update");

                // setup parameters
                XxSqlSetParameter(DbCommand, "@id", xSqlParameterInt32, nVaultId);
                XxSqlSetParameter(DbCommand, "@name", xSqlParameterNvarchar450, name);
                XxSqlSetParameter(DbCommand, "@dispname", xSqlParameterDisplayName, displayName);
                XxSqlSetParameter(DbCommand, "@descr", xSqlParameterNtext, description);

                // call proc
                XxSqlPrepareCommand(DbConnection);
                _ = DbCommand.ExecuteNonQuery();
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
                // handle database exceptions
                XxSqlHandleDatabaseException(ex, "PDTX_INS_VAULT_NEX", () => new { id });
                // Two codes are checked here. The first is paired with the id; the second is the
                // code VaultCreate also checks, paired with the new name. These match the two
                // inputs that identify a vault.
                XxSqlHandleDatabaseException(ex, "PDTX_INS_VAULT_AEX", () => new { name });
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }
        }

        /// <inheritdoc/>
        public void VaultDelete(string id) {
            // initialize
            XxMthAInit();

            // check parameters
            Check.Argument("id", id, true);

            // initialize
            XxMthBInit();

            // target
            int nVaultId = XxSqlMapId(id, Check.RaiseVaultNotExists);
            // Key 0 is refused for deletion whatever its name. The check runs before any
            // connection is acquired.
            if (nVaultId == 0) {
                Check.RaiseException(null, "Cannot delete System.Database vault");
            }

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            try
            {
                // get stored procedure
                SqlCommand DbCommand = XxSqlGetNamedCommand(DbConnection, "up_spdm_vault_delete");

                // setup parameters
                XxSqlSetParameter(DbCommand, "@id", xSqlParameterInt32, nVaultId);

                // call proc
                XxSqlPrepareCommand(DbConnection);
                _ = DbCommand.ExecuteNonQuery();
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
                // handle database exceptions
                XxSqlHandleDatabaseException(ex, "PDTX_INS_VAULT_NEX", () => new { id });
                // Both codes carry the caller's string id rather than the mapped integer. The
                // object given to the handler therefore holds the value the caller passed.
                XxSqlHandleDatabaseException(ex, "PDTX_INS_VAULT_RFD", () => new { id });
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }
        }

        /// <inheritdoc/>
        public void VaultGetList(out VaultRecord[]? aVaults)
        {
            // initialize
            XxMthAInit();

            // target
            List<VaultRecord> aVaultsInt = new List<VaultRecord>();

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            // This method takes no arguments and does not call XxMthBInit; only the methods that
            // write call that hook.
            try
            {
                // get stored procedure
                SqlCommand DbCommand = XxSqlGetNamedCommand(DbConnection, "up_spdm_vault_getlist");

                // call proc and convert results
                XxSqlPrepareCommand(DbConnection);
                // The using block disposes the reader before the finally block releases the
                // connection. The connection is therefore returned with no reader still open on
                // it.
                using (SqlDataReader reader = DbCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Columns are read by ordinal: 0 integer id, 1 name, 2 display name, 3
                        // description, 4 integer vault type. The procedure's column order must
                        // match. For example, a row (7, "Main", "Main vault", "", 1) becomes Id
                        // "7" with VaultType cast from 1. GetString throws on a database NULL, so
                        // the text columns must hold values.
                        VaultRecord sVaultRecItem = new()
                        {
                            Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                            Name = reader.GetString(1),
                            DisplayName = reader.GetString(2),
                            Description = reader.GetString(3),
                            VaultType = (VaultType)reader.GetInt32(4)
                        };
                        // Rows accumulate in a list that is copied to the out array after the
                        // connection is released. Zero rows yield an empty array rather than null.
                        aVaultsInt.Add(sVaultRecItem);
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
                // No database error codes are checked for the list read. Any other exception goes
                // directly to XxSqlUnknownException.
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }

            // return array
            aVaults = aVaultsInt.ToArray();
        }

        /// <inheritdoc/>
        public void VaultGetDetailsById(string id, out bool isFound, out VaultRecord sVault)
        {
            // initialize
            XxMthAInit();

            // check parameters
            Check.Argument("id", id, true);

            // target
            isFound = false;
            // The out values start as "not found" with an empty record. The early return and the
            // no-match path both leave callers with isFound false and a default VaultRecord.
            sVault = new VaultRecord();
            // An id that XxSqlTryMapId cannot map returns early as not found, before any
            // connection is acquired or any procedure is called.
            if (!XxSqlTryMapId(id, out int nVaultId))
            {
                return;
            }

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            try
            {
                // get stored procedure
                SqlCommand DbCommand = XxSqlGetNamedCommand(DbConnection, "up_spdm_vault_getdetail");

                // setup parameters
                SqlParameter sqlHandleParameter = XxSqlSetParameter(DbCommand, "@id", xSqlParameterInt32, nVaultId);
                // @id is the only input. The four descriptive fields come back as output
                // parameters, not a result set, which is why ExecuteNonQuery is enough.
                SqlParameter sqlNameParameter = XxSqlSetOutputParameter(DbCommand, "@name", xSqlParameterNvarchar450);
                SqlParameter sqlDisplayNameParameter = XxSqlSetOutputParameter(DbCommand, "@dispname", xSqlParameterDisplayName);
                SqlParameter sqlDescriptionParameter = XxSqlSetOutputParameter(DbCommand, "@descr", xSqlParameterNtext);
                SqlParameter sqlVaultTypeParameter = XxSqlSetOutputParameter(DbCommand, "@vaulttype", xSqlParameterVaultType);

                // call proc
                XxSqlPrepareCommand(DbConnection);
                _ = DbCommand.ExecuteNonQuery();

                // check result
                isFound = !Convert.IsDBNull(sqlNameParameter.Value);
                // Presence is judged solely by @name after execution. DBNull there means not
                // found, and the other outputs are then left unread.
                if (isFound)
                {
                    // Id is formatted from the input parameter, so it is the mapped key; for
                    // example, 12 becomes "12". The remaining outputs are unboxed directly with
                    // casts, so each must hold a value whenever @name does.
                    sVault.Id = ((int)sqlHandleParameter.Value)!.ToString(CultureInfo.InvariantCulture);
                    sVault.Name = (string)sqlNameParameter.Value;
                    sVault.DisplayName = (string)sqlDisplayNameParameter.Value;
                    sVault.Description = (string)sqlDescriptionParameter.Value;
                    sVault.VaultType = (VaultType)(int)sqlVaultTypeParameter.Value;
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
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }
        }

        /// <inheritdoc/>
        public void VaultGetDetailsByName(string name, out bool isFound, out VaultRecord sVault)
        {
            // initialize
            XxMthAInit();

            // check parameters
            Check.Argument("name", name, true);

            // target
            isFound = false;
            // No id mapping happens here. The name goes straight to the procedure, which returns
            // the key and the details as outputs.
            sVault = new VaultRecord();

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            try
            {
                // get stored procedure
                SqlCommand DbCommand = XxSqlGetNamedCommand(DbConnection, "up_spdm_vault_getdetail_byname");

                // setup parameters
                SqlParameter sqlHandleParameter = XxSqlSetOutputParameter(DbCommand, "@id", xSqlParameterInt32);
                // Here @name is the input and @id is an output, the reverse of
                // VaultGetDetailsById.
                SqlParameter sqlNameParameter = XxSqlSetParameter(DbCommand, "@name", xSqlParameterNvarchar450, name);
                SqlParameter sqlDisplayNameParameter = XxSqlSetOutputParameter(DbCommand, "@dispname", xSqlParameterDisplayName);
                SqlParameter sqlDescriptionParameter = XxSqlSetOutputParameter(DbCommand, "@descr", xSqlParameterNtext);
                SqlParameter sqlVaultTypeParameter = XxSqlSetOutputParameter(DbCommand, "@vaulttype", xSqlParameterVaultType);

                // call proc
                XxSqlPrepareCommand(DbConnection);
                _ = DbCommand.ExecuteNonQuery();

                // check result
                isFound = !Convert.IsDBNull(sqlHandleParameter.Value);
                // Presence is judged by the @id output rather than @name, because @name was
                // supplied by the caller and is never DBNull when a name was given.
                if (isFound)
                {
                    // The key is formatted with the invariant culture, so 305 becomes "305"
                    // regardless of the current thread culture.
                    sVault.Id = ((int)sqlHandleParameter.Value)!.ToString(CultureInfo.InvariantCulture);
                    sVault.Name = (string)sqlNameParameter.Value;
                    sVault.DisplayName = (string)sqlDisplayNameParameter.Value;
                    sVault.Description = (string)sqlDescriptionParameter.Value;
                    sVault.VaultType = (VaultType)(int)sqlVaultTypeParameter.Value;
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
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }
        }

        /// <inheritdoc/>
        public void VaultSetParameter(string id, string parameterName, string parameterValue)
        {
            // initialize
            XxMthAInit();

            // check parameters
            Check.Argument("id", id, true);
            // Only id and parameterName get the required check. parameterValue is not checked at
            // all and is handed to XxSqlSetParameter as given.
            Check.Argument("parameterName", parameterName, true);

            // initialize
            XxMthBInit();

            // target
            int nVaultId = XxSqlMapId(id, Check.RaiseVaultNotExists);

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            try
            {
                // get stored procedure
                SqlCommand DbCommand = XxSqlGetNamedCommand(DbConnection, "up_spdm_vault_setparam");

                // setup parameters
                XxSqlSetParameter(DbCommand, "@id", xSqlParameterInt32, nVaultId);
                XxSqlSetParameter(DbCommand, "@paramname", xSqlParameterNvarchar450, parameterName);
                // The value has its own xSqlParameterParamValue descriptor. The parameter name
                // shares xSqlParameterNvarchar450 with vault names.
                XxSqlSetParameter(DbCommand, "@paramvalue", xSqlParameterParamValue, parameterValue);

                // call proc
                XxSqlPrepareCommand(DbConnection);
                _ = DbCommand.ExecuteNonQuery();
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
                // handle database exceptions
                XxSqlHandleDatabaseException(ex, "PDTX_INS_VAULT_NEX", () => new { id });
                // Only the vault-level error code, paired with the caller's id, is tried before
                // XxSqlUnknownException.
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }
        }

        /// <inheritdoc/>
        public void VaultRemoveParameter(string id, string parameterName)
        {
            // initialize
            XxMthAInit();

            // check parameters
            Check.Argument("id", id, true);
            // This has the same shape as VaultSetParameter without a value. The procedure receives
            // only the mapped key and the parameter name.
            Check.Argument("parameterName", parameterName, true);

            // initialize
            XxMthBInit();

            // target
            int nVaultId = XxSqlMapId(id, Check.RaiseVaultNotExists);

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            try
            {
                // get stored procedure
                SqlCommand DbCommand = XxSqlGetNamedCommand(DbConnection, "up_spdm_vault_removeparam");

                // setup parameters
                XxSqlSetParameter(DbCommand, "@id", xSqlParameterInt32, nVaultId);
                XxSqlSetParameter(DbCommand, "@paramname", xSqlParameterNvarchar450, parameterName);

                // call proc
                XxSqlPrepareCommand(DbConnection);
                _ = DbCommand.ExecuteNonQuery();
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
                // handle database exceptions
                XxSqlHandleDatabaseException(ex, "PDTX_INS_VAULT_NEX", () => new { id });
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }
        }

        /// <inheritdoc/>
        public void VaultGetParameters(string id, out VaultParameter[]? aParameterValues)
        {
            // initialize
            XxMthAInit();

            // check parameters
            Check.Argument("id", id, true);

            // target
            int nVaultId = XxSqlMapId(id, Check.RaiseVaultNotExists);
            // XxSqlMapId runs before a connection is acquired, so an id it rejects is dealt with
            // before any database work. As a read, this method skips XxMthBInit.
            List<VaultParameter> aVaultParamInt = new List<VaultParameter>();

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            try
            {
                // get stored procedure
                SqlCommand DbCommand = XxSqlGetNamedCommand(DbConnection, "up_spdm_vault_getparams");

                // setup parameters
                XxSqlSetParameter(DbCommand, "@id", xSqlParameterInt32, nVaultId);

                // call proc and convert results
                XxSqlPrepareCommand(DbConnection);
                using (SqlDataReader reader = DbCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each entry is filled field by field from column 0 (name) and column 1
                        // (value). Both are read with GetString, which throws on a database NULL.
                        VaultParameter citem = default;
                        citem.Name = reader.GetString(0);
                        citem.Value = reader.GetString(1);
                        aVaultParamInt.Add(citem);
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
                // handle database exceptions
                XxSqlHandleDatabaseException(ex, "PDTX_INS_VAULT_NEX", () => new { id });
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }
            // The array is built after the connection is released. A vault with no parameters
            // yields an empty array rather than null.
            aParameterValues = aVaultParamInt.ToArray();
        }

        /// <inheritdoc/>
        public void FileContentCreate(string vaultId, string uuid, long size, string hash, string cryptoKey, out string? id)
        {
            // initialize
            XxMthAInit();

            // check parameters
            Check.Argument("vaultId", vaultId, true);
            Check.Argument("uuid", uuid, true);
            // hash and cryptoKey use the false flag explicitly, the same form FileContentUpdate
            // uses for them, while vaultId and uuid use true.
            Check.Argument("hash", hash, false);
            Check.Argument("cryptoKey", cryptoKey, false);

            // initialize
            XxMthBInit();

            // target
            int nVaultId = XxSqlMapId(vaultId, Check.RaiseVaultNotExists);
            // C# requires an out parameter to be assigned on every normal exit. Because the
            // general catch block can complete without a visible throw, id is preset to an empty
            // string.
            id = "";

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            try
            {
                // get stored procedure
                SqlCommand DbCommand = XxSqlGetNamedCommand(DbConnection, "up_spdm_filecontent_create");

                // setup parameters
                XxSqlSetParameter(DbCommand, "@vaultid", xSqlParameterInt32, nVaultId);
                XxSqlSetParameter(DbCommand, "@uuid", xSqlParameterNvarchar64, uuid);
                XxSqlSetParameter(DbCommand, "@size", xSqlParameterInt64, size);
                XxSqlSetParameter(DbCommand, "@hash", xSqlParameterHash, hash);
                XxSqlSetParameter(DbCommand, "@cryptokey", xSqlParameterCryptoKey, cryptoKey);

                // Every content write that records an actor (create, update, touch) sends m_user's
                // UserId and Timestamp. The null-forgiving operator assumes m_user is set by this
                // point.
                XxSqlSetParameter(DbCommand, "@userid", xSqlParameterInt32, m_user!.UserId);
                XxSqlSetParameter(DbCommand, "@timestamp", xSqlParameterTimestamp, m_user!.Timestamp);

                SqlParameter sqlOut = XxSqlSetOutputParameter(DbCommand, "@id", xSqlParameterInt32);

                // call proc
                XxSqlPrepareCommand(DbConnection);
                _ = DbCommand.ExecuteNonQuery();

                // return output
                id = ((int)sqlOut.Value)!.ToString(CultureInfo.InvariantCulture);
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
                // handle database exceptions
                XxSqlHandleDatabaseException(ex, "PDTX_ADM_USRID_NEX", () => new { id = m_user!.UserId });
                // The user-id code is tried first, paired with m_user's UserId, then the vault
                // code paired with vaultId. The anonymous property is named id in both.
                XxSqlHandleDatabaseException(ex, "PDTX_INS_VAULT_NEX", () => new { id = vaultId });
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }

        }

        /// <inheritdoc/>
        public void FileContentUpdate(string id, long size, string hash, string cryptoKey)
        {
            // initialize
            XxMthAInit();

            // check parameters
            Check.Argument("id", id, true);
            // The vault is not passed again. Content is located only by its own key, which is
            // mapped with the file-content raise method instead of the vault one.
            Check.Argument("hash", hash, false);
            Check.Argument("cryptoKey", cryptoKey, false);

            // initialize
            XxMthBInit();

            // target
            int nVaultFileId = XxSqlMapId(id, Check.RaiseFileContentNotExists);

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            try
            {
                // get stored procedure
                SqlCommand DbCommand = XxSqlGetNamedCommand(DbConnection, "up_spdm_filecontent_update");

                // setup parameters
                XxSqlSetParameter(DbCommand, "@id", xSqlParameterInt32, nVaultFileId);
                XxSqlSetParameter(DbCommand, "@size", xSqlParameterInt64, size);
                XxSqlSetParameter(DbCommand, "@hash", xSqlParameterHash, hash);
                XxSqlSetParameter(DbCommand, "@cryptokey", xSqlParameterCryptoKey, cryptoKey);

                // As in FileContentCreate, the acting user and timestamp are sent along with the
                // new size, hash and crypto key.
                XxSqlSetParameter(DbCommand, "@userid", xSqlParameterInt32, m_user!.UserId);
                XxSqlSetParameter(DbCommand, "@timestamp", xSqlParameterTimestamp, m_user!.Timestamp);

                XxSqlPrepareCommand(DbConnection);
                _ = DbCommand.ExecuteNonQuery();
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
                // handle database exceptions
                XxSqlHandleDatabaseException(ex, "PDTX_ADM_USRID_NEX", () => new { id = m_user!.UserId });
                // The user code is tried before the content code, the same order FileContentCreate
                // uses.
                XxSqlHandleDatabaseException(ex, "PDTX_INS_FLCNT_NEX", () => new { id });
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }
        }

        /// <inheritdoc/>
        public void FileContentDelete(string id)
        {
            // initialize
            XxMthAInit();

            // check parameters
            Check.Argument("id", id, true);

            // initialize
            XxMthBInit();

            // target
            int nFileId = XxSqlMapId(id, Check.RaiseFileContentNotExists);

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            // Unlike update and touch, delete sends no user or timestamp, only the mapped content
            // key.
            try
            {
                // get stored procedure
                SqlCommand DbCommand = XxSqlGetNamedCommand(DbConnection, "up_spdm_filecontent_delete");

                // setup parameters
                XxSqlSetParameter(DbCommand, "@id", xSqlParameterInt32, nFileId);

                // call proc
                XxSqlPrepareCommand(DbConnection);
                _ = DbCommand.ExecuteNonQuery();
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
                // handle database exceptions
                XxSqlHandleDatabaseException(ex, "PDTX_INS_FLCNT_NEX", () => new { id });
                // Both codes carry the caller's string id, so the object handed to the handler
                // holds that value rather than the integer key.
                XxSqlHandleDatabaseException(ex, "PDTX_INS_FLCNT_RFD", () => new { id });
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }
        }

        /// <inheritdoc/>
        public void FileContentTouch(string id)
        {
            // initialize
            XxMthAInit();

            // check parameters
            Check.Argument("id", id, true);

            // initialize
            XxMthBInit();

            // target
            int nFileId = XxSqlMapId(id, Check.RaiseFileContentNotExists);

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            // Only the key, user id and timestamp are sent. Size, hash and crypto key are left
            // unchanged by this call.
            try
            {
                // get stored procedure
                SqlCommand DbCommand = XxSqlGetNamedCommand(DbConnection, "up_spdm_filecontent_touch");

                // setup parameters
                XxSqlSetParameter(DbCommand, "@id", xSqlParameterInt32, nFileId);

                XxSqlSetParameter(DbCommand, "@userid", xSqlParameterInt32, m_user!.UserId);
                XxSqlSetParameter(DbCommand, "@timestamp", xSqlParameterTimestamp, m_user!.Timestamp);

                // call proc
                XxSqlPrepareCommand(DbConnection);
                _ = DbCommand.ExecuteNonQuery();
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
                // handle database exceptions
                XxSqlHandleDatabaseException(ex, "PDTX_ADM_USRID_NEX", () => new { id = m_user!.UserId });
                XxSqlHandleDatabaseException(ex, "PDTX_INS_FLCNT_NEX", () => new { id });
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }
        }

        /// <inheritdoc/>
        public void FileContentHasVersions(string id, out bool isFound)
        {
            // initialize
            XxMthAInit();

            // check parameters
            Check.Argument("id", id, true);

            // target
            isFound = false;
            // The id is mapped before the query. isFound is preset to false and set only after
            // ExecuteScalar succeeds, so a handled failure leaves it false.
            int nFileId = XxSqlMapId(id, Check.RaiseFileContentNotExists);

            // execute command
            SqlConnection DbConnection = XxSqlAcquireConnection();
            // This is the only method here that uses XxSqlGetCommand with inline SQL instead of a
            // named stored procedure. The key is still bound as a parameter, not concatenated into
            // the text.
            try
            {
                // get command
                SqlCommand DbCommand = XxSqlGetCommand(DbConnection);

                // setup SQL
                DbCommand.CommandText =
                "SELECT TOP(1) 1\n" +
                "FROM t_file\n" +
                "WHERE c_contentid = @id";

                // setup parameters
                XxSqlSetParameter(DbCommand, "@id", xSqlParameterInt32, nFileId);

                // call proc
                XxSqlPrepareCommand(DbConnection);
                // TOP(1) 1 stops at the first t_file row that references this content.
                // ExecuteScalar returns null when there is no row and the literal 1 otherwise, so
                // two referencing rows still give isFound true.
                object? value = DbCommand.ExecuteScalar();
                isFound = value != null;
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
                // handle database exceptions
                XxSqlHandleDatabaseException(ex, "PDTX_INS_FLCNT_NEX", () => new { id = id });
                XxSqlUnknownException(ex);
            }
            finally
            {
                // release connection
                XxSqlReleaseConnection(DbConnection);
            }
        }

        #endregion
    }
}
