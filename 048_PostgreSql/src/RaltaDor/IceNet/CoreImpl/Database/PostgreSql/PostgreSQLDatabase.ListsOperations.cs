using System.Data.Common;
using System.Globalization;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using Npgsql;
using NpgsqlTypes;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

public partial class CDatabase
{
    // ###################################################################
    // Policy Classes
    // ###################################################################

    /// <summary>
    /// Create a new policy class.
    /// </summary>
    /// <param name="name">
    /// The policy class name, must be unique.
    /// </param>
    /// <param name="displayName">
    /// The display name as shown by the client application.
    /// </param>
    /// <param name="description">
    /// Optional description. May be NULL or empty.
    /// </param>
    /// <param name="id">
    /// Newly created policy class' ID.
    /// </param>
    public void PolicyClassCreate(string name, string displayName, string? description, out string id)
    {
        // --- Check and prepare parameters
        TraceFncApi();
        qwqhki.cwiber("name", name);
        qwqhki.cwiber("displayName", displayName);
        qwqhki.cwibeq("description", description);
        NotifyDbModification();

        // Checked before any database work so that creating inside the reserved namespace fails
        // early; the test is case-sensitive.
        if (name.StartsWith("System."))
        {
            qwqhkm.gpnvzf(null, "Cannot create policy classes in namespace 'System'.");
        }

        // --- Execute
        id = "";
        NpgsqlConnection dbConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand dbCommand = CreateSqlCommand(dbConnection, "up_spdm_policy_class_create");
            AddInputParam(dbCommand, "p_name", Varchar128Param1, name);
            AddInputParam(dbCommand, "p_dispname", Varchar64Param1, displayName);
            AddInputParam(dbCommand, "p_descr", Varchar256Param2, description);
            NpgsqlParameter pOutId = AddOutputParam(dbCommand, "p_id", IntegerParam1);
            OpenConnectionInternally(dbConnection);
            dbCommand.ExecuteNonQuery();
            // The new ID comes back as an integer output and is formatted invariantly to match the
            // other string IDs.
            id = ((int)pOutId.Value).ToString(CultureInfo.InvariantCulture);
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (System.Exception exc)
        {
            // A duplicate name is reported with the name as the argument.
            ktayok.fubqia(exc, "PDTX_ADM_PLCLS_AEX", () => qwqhkm.gpnvzf(exc, name));
            ktayok.fubqib(exc);
        }
        finally
        {
            ReleaseConnectionInternally(dbConnection);
        }
    }

    /// <summary>
    /// Modify an existing policy class.
    /// </summary>
    /// <param name="id">
    /// The ID of the policy class to modify.
    /// </param>
    /// <param name="name">
    /// New name of the policy class.
    /// </param>
    /// <param name="displayName">
    /// The display name as shown by the client application.
    /// </param>
    /// <param name="description">
    /// Optional description. May be NULL or empty.
    /// </param>
    /// System policy classes cannot be modified.
    /// <exception cref="IceNetRuntimeException">
    /// <list type="bullet">
    /// <item><term>PDTX_ADM_PLCLS_NEX</term>
    ///       <description>The policy class does not exist.</description></item>
    /// <item><term>PDTX_ADM_PLCLS_AEX</term>
    ///       <description>The policy class already exists.</description></item>
    /// </list>
    /// </exception>
    public void PolicyClassUpdate(string id, string name, string displayName, string? description)
    {
        // --- Check and prepare parameters
        TraceFncApi();
        qwqhki.cwiber("id", id);
        qwqhki.cwiber("name", name);
        qwqhki.cwiber("displayName", displayName);
        qwqhki.cwibeq("description", description);
        NotifyDbModification();

        bool isFound;
        PolicyClassRecord sPolicyClass;
        // The current record is needed to check its existing name, not only its existence.
        PolicyClassGetDetails(id, out isFound, out sPolicyClass);

        if (!isFound)
        {
            ExceptionHelper.ThrowDatabaseError4460(null, id);
        }

        // Both the new and the current name are checked: a system class cannot be renamed out of
        // the namespace, and no class can be renamed into it.
        if (name.StartsWith("System.") || sPolicyClass.Name.StartsWith("System."))
        {
            qwqhkm.gpnvzf(null, "Cannot modify policy classes in namespace 'System'.");
        }

        // --- Convert some parameters
        int p_id = ktayok.fubqht(id, v => ExceptionHelper.ThrowDatabaseError4460(null, v));

        // --- Execute
        NpgsqlConnection dbConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand dbCommand = CreateSqlCommand(dbConnection, "up_spdm_policy_class_update");
            AddInputParam(dbCommand, "p_id", IntegerParam1, p_id);
            AddInputParam(dbCommand, "p_name", Varchar128Param1, name);
            AddInputParam(dbCommand, "p_dispname", Varchar64Param1, displayName);
            AddInputParam(dbCommand, "p_descr", Varchar256Param2, description);
            OpenConnectionInternally(dbConnection);
            dbCommand.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (System.Exception exc)
        {
            // The class may be removed between the lookup and the update, so the procedure's
            // not-exists code is still mapped.
            ktayok.fubqia(exc, "PDTX_ADM_PLCLS_NEX", () => ExceptionHelper.ThrowDatabaseError4460(exc, id));
            // Renaming to a name that another class already uses is reported with the new name.
            ktayok.fubqia(exc, "PDTX_ADM_PLCLS_AEX", () => qwqhkm.gpnvzf(exc, name));
            ktayok.fubqib(exc);
        }
        finally
        {
            ReleaseConnectionInternally(dbConnection);
        }
    }

    /// <summary>
    /// Delete an existing policy class.
    /// </summary>
    /// System policy classes cannot be deleted.
    /// <param name="id">
    /// The ID of the policy class to delete.
    /// </param>
    /// <exception cref="IceNetRuntimeException">
    /// <list type="bullet">
    /// <item><term>PDTX_ADM_PLCLS_NEX</term>
    ///       <description>The policy class does not exist.</description></item>
    /// <item><term>PDTX_ADM_PLCLS_RFD</term>
    ///       <description>The policy class is referenced by a policy.</description></item>
    /// </list>
    /// </exception>
    public void PolicyClassDelete(string id)
    {
        // --- Check and prepare parameters
        TraceFncApi();
        qwqhki.cwiber("id", id);
        NotifyDbModification();

        bool isFound;
        PolicyClassRecord sPolicyClass;
        PolicyClassGetDetails(id, out isFound, out sPolicyClass);

        if (!isFound)
        {
            ExceptionHelper.ThrowDatabaseError4460(null, id);
        }

        // Classes in the reserved namespace cannot be deleted.
        if (sPolicyClass.Name.StartsWith("System."))
        {
            qwqhkm.gpnvzf(null, "Cannot delete policy classes in namespace 'System'.");
        }

        // --- Convert some parameters
        int p_id = ktayok.fubqht(id, v => ExceptionHelper.ThrowDatabaseError4460(null, v));

        // --- Execute
        NpgsqlConnection dbConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand dbCommand = CreateSqlCommand(dbConnection, "up_spdm_policy_class_delete");
            AddInputParam(dbCommand, "p_id", IntegerParam1, p_id);
            OpenConnectionInternally(dbConnection);
            dbCommand.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (System.Exception exc)
        {
            ktayok.fubqia(exc, "PDTX_ADM_PLCLS_NEX", () => ExceptionHelper.ThrowDatabaseError4460(exc, id));
            // A class still referenced by a policy is reported as referenced, with the class ID.
            ktayok.fubqia(exc, "PDTX_ADM_PLCLS_RFD", () => ExceptionHelper.ThrowDatabaseError4464(exc, id));
            ktayok.fubqib(exc);
        }
        finally
        {
            ReleaseConnectionInternally(dbConnection);
        }
    }
}
