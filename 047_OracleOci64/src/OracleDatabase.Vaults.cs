/*
 * Manages vault records through the spdm_procs stored procedures: create, update, delete, list and
 * lookup by id. Write methods require an active transaction, turn the string id into a number, and
 * refuse changes to vault 0 (System.Database) that would rename or delete it. Reads map database
 * columns or output parameters into VaultRecord values and convert the vault type with
 * DbConversions. Errors follow the same rethrow-or-map pattern, and each method chooses its own
 * error codes and failure-context reporter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Oracle.ManagedDataAccess.Client;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase
{
    #region IDatabase_Vault implementation

    /// <summary>
    /// Creates a vault and returns the id the database generated, formatted as an invariant-culture
    /// decimal string. A null description is rejected, but an empty one is allowed.
    /// </summary>
    public void VaultCreate(string name, string displayName, string description, VaultType vaultType, out string id)
    {
        // The context reports failures against the requested name, which is the only identifier
        // that exists before the insert.
        var context = new ReferenceFailureContext();
        context.Reference = name;
        LogCallerIfDebugEnabled();

        #region argument check

        ArgumentValidator.AssertArgumentNotNullOrEmpty("name", name, true);
        ArgumentValidator.AssertArgumentNotNullOrEmpty("displayName", displayName, true);
        ArgumentValidator.AssertArgumentNotNull("description", description);

        #endregion

        EnsureTransactionActive();

        // Assigned before any database work so the out parameter has a value if the handlers
        // return instead of throwing.
        id = "";

        // The enum is converted to its database value before a connection is taken.
        var liVaultType = DbConversions.VaultTypeToDbValue(vaultType);

        var sqlConnection = GetConnection();
        try
        {
            var command = CreateProcedureCommand(sqlConnection,
                                                 "spdm_procs.up_spdm_vault_create");

            AddInputParameter2(command, "p_name", NameParam, name);
            AddInputParameter2(command, "p_dispname", DisplayNameParam, displayName);
            AddInputParameter2(command, "p_descr", DescriptionParam, description);
            AddInputParameter2(command, "p_vaulttype", IntVaultTypeParam, liVaultType);
            // The procedure fills the new id into this output parameter.
            var pId = AddOutputParameter2(command, "p_id", IdParam);

            OpenConnection(sqlConnection);
            command.ExecuteNonQuery();

            // The output value is cast to int, so the id parameter type must yield an Int32 here;
            // a returned 42 becomes "42".
            id = ((int) pId.Value).ToString(CultureInfo.InvariantCulture);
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
            context.Error = ex;
            // ErrorCode20056 is reported against the requested name, and everything else goes to
            // the general handler.
            DbConversions.HandleOracleError(context.Error, ErrorCode20056, context.ReportReference);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally
        {
            ReleaseConnection(sqlConnection);
        }
    }

    /// <summary>
    /// Updates a vault's name, display name and description; the vault type is not changed.
    /// </summary>
    public void VaultUpdate(string id, string name, string displayName, string description)
    {
        var context = new ReferencedFailureContext();
        context.Reference = id;
        // The reference holds the id and the detail holds the new name, so the two error codes
        // below can each be reported against the relevant value.
        context.Detail = name;
        LogCallerIfDebugEnabled();

        #region argument check

        ArgumentValidator.AssertArgumentNotNullOrEmpty("id", id, true);
        ArgumentValidator.AssertArgumentNotNullOrEmpty("name", name, true);
        ArgumentValidator.AssertArgumentNotNullOrEmpty("displayName", displayName, true);
        ArgumentValidator.AssertArgumentNotNull("description", description);

        #endregion

        EnsureTransactionActive();

        var liVaultId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidVaultId);

        // Vault 0 may only be updated while its name stays "System.Database". Renaming vault 0 to
        // "X" is refused, but changing only its display name or description passes.
        if ((liVaultId == 0) && (name != "System.Database"))
        {
            ArgumentValidator.AssertArgumentFails(null, "Cannot modify System.Database vault");
        }

        var sqlConnection = GetConnection();
        try
        {
            var command = CreateProcedureCommand(sqlConnection,
                                                 "spdm_procs.up_spdm_vault_update");

            AddInputParameter2(command, "p_id", IdParam, liVaultId);

            AddInputParameter2(command, "p_name", NameParam, name);
            AddInputParameter2(command, "p_dispname", DisplayNameParam, displayName);
            AddInputParameter2(command, "p_descr", DescriptionParam, description);

            OpenConnection(sqlConnection);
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
        catch (Exception ex)
        {
            context.Error = ex;
            DbConversions.HandleOracleError(context.Error, ErrorCode20057, context.ReportReference);
            // ErrorCode20057 is reported against the id and ErrorCode20056 against the new name,
            // followed by the general handler.
            DbConversions.HandleOracleError(context.Error, ErrorCode20056, context.ReportDetail);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally
        {
            ReleaseConnection(sqlConnection);
        }
    }

    /// <summary>
    /// Deletes a vault by id. Vault 0 can never be deleted.
    /// </summary>
    public void VaultDelete(string id)
    {
        var context = new ReferenceSpanFailureContext();
        context.Reference = id;
        LogCallerIfDebugEnabled();

        #region argument check

        ArgumentValidator.AssertArgumentNotNullOrEmpty("id", id, true);

        #endregion

        EnsureTransactionActive();

        var liVaultId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidVaultId);

        // Refused before a connection is taken.
        if (liVaultId == 0)
        {
            ArgumentValidator.AssertArgumentFails(null, "Cannot delete System.Database vault");
        }

        var sqlConnection = GetConnection();
        try
        {
            var command = CreateProcedureCommand(sqlConnection,
                                                 "spdm_procs.up_spdm_vault_delete");

            AddInputParameter2(command, "p_id", IdParam, liVaultId);

            OpenConnection(sqlConnection);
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
        catch (Exception ex)
        {
            context.Error = ex;
            DbConversions.HandleOracleError(context.Error, ErrorCode20057, context.ReportReference);
            // ErrorCode20057 is reported against the reference, and ErrorCode20058 through the
            // reference-span reporter.
            DbConversions.HandleOracleError(context.Error, ErrorCode20058, context.ReportReferenceSpan);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally
        {
            ReleaseConnection(sqlConnection);
        }
    }

    /// <summary>
    /// Returns all vaults in the order the procedure's cursor produces them. No transaction is
    /// required.
    /// </summary>
    public void VaultGetList(out VaultRecord[] aVaults)
    {
        LogCallerIfDebugEnabled();

        var ltVaults = new List<VaultRecord>();
        var sqlConnection = GetConnection();
        try
        {
            var command = CreateProcedureCommand(sqlConnection,
                                                 "spdm_procs.up_spdm_vault_getlist");

            // The procedure returns its rows through this REF CURSOR output parameter, which
            // ExecuteReader exposes as the reader.
            AddOutputParameter2(command, "io_cursor", CursorParam);

            OpenConnection(sqlConnection);
            using (var vReader = command.ExecuteReader())
            {
                while (vReader.Read())
                {
                    var vault = new VaultRecord();
                    // Columns are read by position: 0 id, 1 name, 2 display name, 3 description, 4
                    // vault type. Only the description is treated as nullable.
                    vault.Id = vReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    vault.Name = vReader.GetString(1);
                    vault.DisplayName = vReader.GetString(2);
                    // A NULL description becomes an empty string, matching what create and update
                    // accept.
                    vault.Description = vReader.IsDBNull(3) ? "" : vReader.GetString(3);
                    vault.VaultType = DbConversions.VaultTypeFromDbValue(vReader.GetInt32(4));

                    ltVaults.Add(vault);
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
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            ReleaseConnection(sqlConnection);
        }

        // Converted after the finally block, so the output is whatever rows were collected before
        // the method left the try.
        aVaults = ltVaults.ToArray();
    }

    /// <summary>
    /// Looks up one vault. A missing vault is signalled through isFound and not by an exception,
    /// and sVault is always a non-null record.
    /// </summary>
    public void VaultGetDetailsById(string id, out bool isFound, out VaultRecord sVault)
    {
        LogCallerIfDebugEnabled();

        #region argument check

        ArgumentValidator.AssertArgumentNotNullOrEmpty("id", id, true);

        #endregion

        isFound = false;
        sVault = new VaultRecord();

        int liVaultId;
        // An id that does not parse is treated as not found, with no database call.
        if (!DbConversions.TryParseId(id, out liVaultId))
        {
            return;
        }

        var sqlConnection = GetConnection();
        try
        {
            var command = CreateProcedureCommand(sqlConnection,
                                                 "spdm_procs.up_spdm_vault_getdetail");

            var idNumber = AddInputParameter2(command, "p_id",
                                              IdParam, liVaultId);
            var pName = AddOutputParameter2(command, "p_name", NameParam);
            var pDisplayName = AddOutputParameter2(command, "p_dispname", DisplayNameParam);
            var pDescription = AddOutputParameter2(command, "p_descr", DescriptionParam);
            var pVaultType = AddOutputParameter2(command, "p_vaulttype", IntVaultTypeParam);


            OpenConnection(sqlConnection);
            command.ExecuteNonQuery();

            // A NULL name output marks the vault as absent; the other outputs are read only when
            // it is present.
            isFound = !Convert.IsDBNull(pName.Value);

            if (isFound)
            {
                // The id is read back from the input parameter's value, so it matches the parsed
                // input, for example "7" giving "7".
                sVault.Id = ((int) idNumber.Value).ToString(CultureInfo.InvariantCulture);
                sVault.Name = (string) pName.Value;
                sVault.DisplayName = (string) pDisplayName.Value;
                sVault.Description = Convert.IsDBNull(pDescription.Value) ? "" : (string) pDescription.Value;
                sVault.VaultType = DbConversions.VaultTypeFromDbValue((int) pVaultType.Value);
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
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            ReleaseConnection(sqlConnection);
        }
    }

    #endregion
}
