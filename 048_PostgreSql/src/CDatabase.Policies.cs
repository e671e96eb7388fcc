/*
 * Implements administration of policy classes and policies on PostgreSQL through Npgsql, one
 * up_spdm_ stored procedure per public method. Each method traces, checks its arguments and parses
 * string ids to integers before connecting, then creates a connection outside the try, builds the
 * command, opens the connection, executes it, and releases the connection in finally. Results come
 * back either from a data reader, collected into a list and copied into an out array, or from
 * output parameters whose NULL state decides a miss. Integer keys are returned to callers as
 * invariant-culture strings. Writes call NotifyDbModification, map specific database error codes
 * with ktayok.fubqia and pass the rest to ktayok.fubqib; update and delete first read the stored
 * policy through PolicyGetDetails on its own connection to guard names under "System.".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using global::RaltaDor.IceNet.Core.Database;
using global::RaltaDor.IceNet.Core.Database.Implementation;
using Npgsql;
using NpgsqlTypes;
using System.Data.Common;

#pragma warning disable HAA0301 // Closure Allocation Source
#pragma warning disable HAA0401 // Allocation of a capturing lambda or local function, an instance of compiler generated class holding captured variables is created
#pragma warning disable HAA0502 // Explicit new reference type allocation
#pragma warning disable HAA0504 // Exception explicit reference type allocation
namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

public partial class CDatabase : global::RaltaDor.IceNet.Core.Database.Implementation.IDatabase, global::RaltaDor.IceNet.Core.Database.Query.ICommandFactory
{
    /// <summary>
    /// Reads every row of up_spdm_policy_class_getlist into a list, and fills the out array from
    /// that list only after the connection is released; with no rows the caller gets an empty
    /// array, not null.
    /// </summary>
    public void PolicyClassGetList(out global::RaltaDor.IceNet.Core.Database.Implementation.PolicyClassRecord[] aPolicyClasses)
    {
        TraceFncApi();
        List<global::RaltaDor.IceNet.Core.Database.Implementation.PolicyClassRecord> loMyList = [];
        // The connection is created before the try, so if creating it fails there is nothing for
        // the finally block to release.
        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            // The command is built before the connection is opened, and the open happens inside
            // the try so that a failed open still reaches ReleaseConnectionInternally.
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_class_getlist");
            // The reader on the next line is declared with using inside the try block, so it is
            // disposed when that block exits, before the finally block releases its connection.
            OpenConnectionInternally(loNpgsqlConnection);
            using NpgsqlDataReader loNpgsqlDataReader = loNpgsqlCommand.ExecuteReader(CommandBehavior.Default);
            // Columns are read by ordinal: 0 id, 1 name, 2 display name, 3 description, so the
            // procedure's select list must keep this order. GetString throws on a NULL column, and
            // that exception ends up in the general catch.
            while (loNpgsqlDataReader.Read())
            {
                global::RaltaDor.IceNet.Core.Database.Implementation.PolicyClassRecord loPolicyClassInfo;
                // The integer key is formatted with the invariant culture, so 1234 always gives
                // "1234" with no group separator, whatever the thread culture.
                loPolicyClassInfo = new()
                {
                    Id = loNpgsqlDataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                    Name = loNpgsqlDataReader.GetString(1),
                    DisplayName = loNpgsqlDataReader.GetString(2),
                    Description = loNpgsqlDataReader.GetString(3),
                };
                loMyList.Add(loPolicyClassInfo);
            }
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            // Runtime and implementation exceptions are already in the domain form and are
            // rethrown unchanged; every other exception is translated by HandleException.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // If ktayok.fubqib returns instead of throwing, control continues past finally, and
            // the out array holds the rows read before the failure.
            ktayok.fubqib(ex);
        }
        finally
        {
            // The connection is closed on every path, including the early exits through the
            // rethrows above.
            ReleaseConnectionInternally(loNpgsqlConnection);
        }

        aPolicyClasses = [.. loMyList];
    }

    /// <summary>
    /// Looks up one class through output parameters rather than a result set. isFound and an empty
    /// record are assigned first, so the early return below still leaves both out values set.
    /// </summary>
    public void PolicyClassGetDetails(string id, out bool isFound, out PolicyClassRecord sPolicyClass)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);

        isFound = false;
        // A fresh record is assigned here so that a miss or an unparsable id still hands the
        // caller a non-null object.
        sPolicyClass = new global::RaltaDor.IceNet.Core.Database.Implementation.PolicyClassRecord();

        // An id that does not parse as an integer cannot match any row, so it is reported as not
        // found without a database round trip instead of raising an error.
        if (!ktayok.fubqhu(id, out int loId))
        {
            return;
        }

        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_class_getdetail");

            // p_id is the only input. The three outputs are registered with the sizes the
            // procedure returns, and their Value properties are read only after ExecuteNonQuery.
            AddInputParam(loNpgsqlCommand, "p_id", IntegerParam1, loId);
            NpgsqlParameter loNameParam = AddOutputParam(loNpgsqlCommand, "p_name", Varchar128Param1);
            NpgsqlParameter loDisplayNameParam = AddOutputParam(loNpgsqlCommand, "p_dispname", Varchar64Param1);
            NpgsqlParameter loDescriptionParam = AddOutputParam(loNpgsqlCommand, "p_descr", Varchar256Param2);

            OpenConnectionInternally(loNpgsqlConnection);
            loNpgsqlCommand.ExecuteNonQuery();

            // The procedure signals "not found" by leaving p_name NULL rather than by raising, so
            // a NULL name is the only miss test; the out record stays empty in that case.
            isFound = !Convert.IsDBNull(loNameParam.Value);
            if (isFound)
            {
                // Id echoes the caller's string unchanged instead of reformatting the stored
                // integer, unlike the by-name lookups, which format the returned key.
                sPolicyClass.Id = id;
                sPolicyClass.Name = (string)loNameParam.Value;
                sPolicyClass.DisplayName = (string)loDisplayNameParam.Value;
                sPolicyClass.Description = (string)loDescriptionParam.Value;
            }
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }
    }

    /// <summary>
    /// Looks up a class by name. There is no parse step, so every call reaches the database, and an
    /// unknown name yields isFound false with an empty record.
    /// </summary>
    public void PolicyClassGetDetailsByName(string name, out bool isFound, out PolicyClassRecord sPolicyClass)
    {
        TraceFncApi();
        qwqhki.cwiber("name", name, true);

        isFound = false;
        sPolicyClass = new global::RaltaDor.IceNet.Core.Database.Implementation.PolicyClassRecord();

        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_class_getdetail_byname");

            NpgsqlParameter loNameParam = AddInputParam(loNpgsqlCommand, "p_name", Varchar128Param1, name);
            NpgsqlParameter loIdParam = AddOutputParam(loNpgsqlCommand, "p_id", IntegerParam1);
            NpgsqlParameter loDisplayNameParam = AddOutputParam(loNpgsqlCommand, "p_dispname", Varchar64Param1);
            NpgsqlParameter loDescriptionParam = AddOutputParam(loNpgsqlCommand, "p_descr", Varchar256Param2);

            OpenConnectionInternally(loNpgsqlConnection);
            loNpgsqlCommand.ExecuteNonQuery();

            // For the by-name lookup the procedure leaves p_id NULL on a miss, so the id output,
            // not the name echoed back, decides whether the class was found.
            isFound = !Convert.IsDBNull(loIdParam.Value);
            if (isFound)
            {
                // The integer key is returned as an invariant-culture string, e.g. 42 becomes
                // "42", so it round-trips through the integer parse used by the id-based methods.
                sPolicyClass.Id = ((int)loIdParam.Value).ToString(CultureInfo.InvariantCulture);
                // Name is taken from the p_name parameter's Value after execution rather than
                // directly from the name argument.
                sPolicyClass.Name = (string)loNameParam.Value;
                sPolicyClass.DisplayName = (string)loDisplayNameParam.Value;
                sPolicyClass.Description = (string)loDescriptionParam.Value;
            }
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }
    }

    /// <summary>
    /// Returns the policies that belong to one class; an existing class with no policies gives an
    /// empty array.
    /// </summary>
    public void PolicyClassGetPolicies(string id, out PolicyRecord[] aPolicies)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        // Unlike the detail lookups, a non-numeric class id here raises "policy class not found"
        // instead of returning an empty list.
        int loId = ktayok.fubqht(id, v => ExceptionHelper.ThrowDatabaseError4460(null, v));

        List<PolicyRecord> loMyList = [];
        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_class_getpolicies");

            // p_id carries the class key parsed above before connecting, so a bad id never opens a
            // connection.
            AddInputParam(loNpgsqlCommand, "p_id", IntegerParam1, loId);

            OpenConnectionInternally(loNpgsqlConnection);
            using NpgsqlDataReader loNpgsqlDataReader = loNpgsqlCommand.ExecuteReader(CommandBehavior.Default);
            while (loNpgsqlDataReader.Read())
            {
                global::RaltaDor.IceNet.Core.Database.Implementation.PolicyRecord loPolicyInfo;
                // Policy rows use ordinals 0 id, 1 name, 2 description, 3 class id, the same
                // layout that both PolicyGetList overloads read. All three readers must change
                // together if the procedures' columns change.
                loPolicyInfo = new()
                {
                    Id = loNpgsqlDataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                    Name = loNpgsqlDataReader.GetString(1),
                    Description = loNpgsqlDataReader.GetString(2),
                    ClassId = loNpgsqlDataReader.GetInt32(3).ToString(CultureInfo.InvariantCulture),
                };
                loMyList.Add(loPolicyInfo);
            }
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }

        aPolicies = [.. loMyList];
    }

    /// <summary>
    /// Creates a policy in an existing class and returns its new integer key as a string. The
    /// checks run in order: arguments, the System prefix, then the class id parse, all before any
    /// connection is made.
    /// </summary>
    public void PolicyCreate(string name, string description, string classId, out string id)
    {
        TraceFncApi();
        // name and classId are checked with the true flag, while description goes through cwibeq
        // without it, so the description is held to a different check than the two keys.
        qwqhki.cwiber("name", name, true);
        qwqhki.cwibeq("description", description);
        qwqhki.cwiber("classId", classId, true);
        // NotifyDbModification runs before any validation, so it is reached even when the request
        // is then rejected. The same order holds in the other write methods below.
        NotifyDbModification();

        // Names under "System." are reserved; the check is case-sensitive and ordinal only as far
        // as string.StartsWith with the current culture allows, so "system.x" is not blocked here.
        if (name.StartsWith("System."))
        {
            // For example, "System.Audit" is rejected here while "Audit.System" is accepted,
            // because only the prefix is tested.
            qwqhkm.gpnvzf(null, "Cannot create policies in namespace 'System'.");
        }

        // id stays empty if the procedure fails and the error is handled without rethrowing.
        id = "";

        // The class id is parsed before connecting; its lambda raises the same
        // ThrowDatabaseError4460 that the PDTX_ADM_PLCLS_NEX mapping below uses.
        int loClassId = ktayok.fubqht(classId, v => ExceptionHelper.ThrowDatabaseError4460(null, v));

        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_create");

            AddInputParam(loNpgsqlCommand, "p_name", Varchar128Param1, name);
            AddInputParam(loNpgsqlCommand, "p_descr", Varchar256Param2, description);
            AddInputParam(loNpgsqlCommand, "p_classid", IntegerParam1, loClassId);
            NpgsqlParameter lOutputParam = AddOutputParam(loNpgsqlCommand, "p_id", IntegerParam1);

            OpenConnectionInternally(loNpgsqlConnection);
            // After execution p_id carries the new key; for example, 57 is handed back to the
            // caller as "57".
            loNpgsqlCommand.ExecuteNonQuery();

            // The procedure must return a non-null p_id on success; the cast to int assumes this.
            id = ((int)lOutputParam.Value).ToString(CultureInfo.InvariantCulture);
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Each MapException call tests the database error for one code and, on a match, raises
            // the mapped domain exception; any error matching none of them falls through to
            // HandleException.
            ktayok.fubqia(ex, "PDTX_ADM_POLCY_AEX", () => ExceptionHelper.ThrowDatabaseError4467(ex, name));
            // The parse above only proves classId is numeric, so a number with no matching class
            // reaches the procedure and is mapped here through PDTX_ADM_PLCLS_NEX.
            ktayok.fubqia(ex, "PDTX_ADM_PLCLS_NEX", () => ExceptionHelper.ThrowDatabaseError4460(ex, name));

            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }
    }

    /// <summary>
    /// Changes a policy's name and description; the class is not an update parameter. The stored
    /// record is fetched through PolicyGetDetails on one connection, then the update runs on a new
    /// one.
    /// </summary>
    public void PolicyUpdate(string id, string name, string description)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("name", name, true);
        qwqhki.cwibeq("description", description);
        NotifyDbModification();

        // The current record is read first because protection depends on both the new name and the
        // stored name: renaming into or out of "System." is refused.
        PolicyGetDetails(id, out var policyExists, out var policy);
        // A missing id and a non-numeric id both surface here as ThrowDatabaseError4465, since
        // PolicyGetDetails reports both cases as not found.
        if (!policyExists)
        {
            ExceptionHelper.ThrowDatabaseError4465(null, id);
        }

        // For example, renaming "Sales.Read" to "System.Read" is refused by the first test, and
        // renaming "System.Read" to "Sales.Read" by the second.
        if (name.StartsWith("System.") || policy.Name.StartsWith("System."))
        {
            qwqhkm.gpnvzf(null, "Cannot modify policies in namespace 'System'.");
        }

        // The id has already parsed once inside PolicyGetDetails, since a non-numeric id would
        // have made policyExists false and thrown above.
        int loId = ktayok.fubqht(id, v => ExceptionHelper.ThrowDatabaseError4465(null, v));

        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_update");

            // The full new name and description are sent. The PDTX_ADM_POLCY_AEX mapping below
            // reports a conflict using the new name, not the stored one.
            AddInputParam(loNpgsqlCommand, "p_id", IntegerParam1, loId);
            AddInputParam(loNpgsqlCommand, "p_name", Varchar128Param1, name);
            AddInputParam(loNpgsqlCommand, "p_descr", Varchar256Param2, description);

            OpenConnectionInternally(loNpgsqlConnection);
            loNpgsqlCommand.ExecuteNonQuery();
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // A policy removed between the existence check and the update still surfaces as
            // "policy not found" through this mapping.
            ktayok.fubqia(ex, "PDTX_ADM_POLCY_NEX", () => ExceptionHelper.ThrowDatabaseError4465(ex, id));
            ktayok.fubqia(ex, "PDTX_ADM_POLCY_AEX", () => ExceptionHelper.ThrowDatabaseError4467(ex, name));

            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }
    }

    /// <summary>
    /// Deletes one policy by id after confirming that it exists and is not under "System."; the
    /// lookup and the delete use two separate connections.
    /// </summary>
    public void PolicyDelete(string id)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        NotifyDbModification();

        // The existence check runs before the System check so that a missing policy reports "not
        // found" rather than touching a null name.
        PolicyGetDetails(id, out var policyExists, out var policy);
        if (!policyExists)
        {
            ExceptionHelper.ThrowDatabaseError4465(null, id);
        }

        // Only the stored name matters for deletion; there is no new name to check.
        if (policy.Name.StartsWith("System."))
        {
            // For example, "System.Default" cannot be deleted while "Team.System.Default" can,
            // because only the start of the stored name is compared.
            qwqhkm.gpnvzf(null, "Cannot delete policies in namespace 'System'");
        }

        // This parse repeats the one inside PolicyGetDetails and supplies the integer for p_id.
        int loId = ktayok.fubqht(id, v => ExceptionHelper.ThrowDatabaseError4465(null, v));

        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_delete");
            AddInputParam(loNpgsqlCommand, "p_id", IntegerParam1, loId);

            OpenConnectionInternally(loNpgsqlConnection);
            loNpgsqlCommand.ExecuteNonQuery();
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Only the missing-policy code is mapped for delete; any other database error goes
            // straight to ktayok.fubqib.
            ktayok.fubqia(ex, "PDTX_ADM_POLCY_NEX", () => ExceptionHelper.ThrowDatabaseError4465(ex, id));

            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }
    }

    /// <summary>
    /// Returns every policy with no filter, in the row order the procedure produces, and passes no
    /// parameters to the command.
    /// </summary>
    public void PolicyGetList(out PolicyRecord[] aPolicies)
    {
        TraceFncApi();
        List<PolicyRecord> loMyList = [];
        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_getlist");
            OpenConnectionInternally(loNpgsqlConnection);
            using NpgsqlDataReader loNpgsqlDataReader = loNpgsqlCommand.ExecuteReader(CommandBehavior.Default);
            while (loNpgsqlDataReader.Read())
            {
                PolicyRecord loPolicyInfo;
                loPolicyInfo = new()
                {
                    Id = loNpgsqlDataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                    Name = loNpgsqlDataReader.GetString(1),
                    Description = loNpgsqlDataReader.GetString(2),
                    ClassId = loNpgsqlDataReader.GetInt32(3).ToString(CultureInfo.InvariantCulture),
                };
                loMyList.Add(loPolicyInfo);
            }
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }

        aPolicies = [.. loMyList];
    }

    /// <summary>
    /// Only IceNetObject items are supported; any other item type is an internal error before any
    /// database work is done.
    /// </summary>
    public void PolicyGetList(string itemId, AuthorizedItemType itemType, out PolicyRecord[] aPolicies)
    {
        TraceFncApi();
        qwqhki.cwiber("itemId", itemId, true);

        // -1 is only a placeholder to satisfy definite assignment; the else branch throws, so it
        // is never sent to the database.
        int loItemId2 = -1;
        // Only AuthorizedItemType.Object reaches the parse. Its lambda raises ThrowModelError2800,
        // the same error PolicyAddItem maps from PDTX_INS_OBJCT_NEX.
        if (itemType == AuthorizedItemType.Object)
        {
            loItemId2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowModelError2800(null, v));
        }
        else
        {
            qwqhkm.gpnvzf(null, $"Unsupported authorized item type [{itemType}]");
        }

        List<PolicyRecord> loMyList = [];
        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            // The parsed item id and the item type converted by ktayok.fubqhp are the only inputs;
            // a valid object with no policies yields an empty array.
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_getlist_byitem");

            AddInputParam(loNpgsqlCommand, "p_itemid2", IntegerParam1, loItemId2);
            AddInputParam(loNpgsqlCommand, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));

            OpenConnectionInternally(loNpgsqlConnection);
            using NpgsqlDataReader loNpgsqlDataReader = loNpgsqlCommand.ExecuteReader(CommandBehavior.Default);
            while (loNpgsqlDataReader.Read())
            {
                global::RaltaDor.IceNet.Core.Database.Implementation.PolicyRecord loPolicyInfo;
                loPolicyInfo = new()
                {
                    Id = loNpgsqlDataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                    Name = loNpgsqlDataReader.GetString(1),
                    Description = loNpgsqlDataReader.GetString(2),
                    ClassId = loNpgsqlDataReader.GetInt32(3).ToString(CultureInfo.InvariantCulture),
                };
                loMyList.Add(loPolicyInfo);
            }
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }

        aPolicies = [.. loMyList];
    }

    /// <summary>
    /// Follows the same pattern as PolicyClassGetDetails: a non-numeric id returns isFound false
    /// with no database call. PolicyUpdate and PolicyDelete rely on this method both to decide
    /// existence and to read the stored name.
    /// </summary>
    public void PolicyGetDetails(string id, out bool isFound, out PolicyRecord sPolicy)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);

        isFound = false;
        sPolicy = new global::RaltaDor.IceNet.Core.Database.Implementation.PolicyRecord();

        if (!ktayok.fubqhu(id, out int loId))
        {
            return;
        }

        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_getdetail");

            AddInputParam(loNpgsqlCommand, "p_id", IntegerParam1, loId);
            NpgsqlParameter loNameParam = AddOutputParam(loNpgsqlCommand, "p_name", Varchar128Param1);
            NpgsqlParameter loDescriptionParam = AddOutputParam(loNpgsqlCommand, "p_descr", Varchar256Param2);
            NpgsqlParameter loClassIdParam = AddOutputParam(loNpgsqlCommand, "p_classid", IntegerParam1);

            OpenConnectionInternally(loNpgsqlConnection);
            loNpgsqlCommand.ExecuteNonQuery();

            // Same miss convention as the class lookup: a NULL p_name means no policy has this id.
            isFound = !Convert.IsDBNull(loNameParam.Value);
            if (isFound)
            {
                sPolicy.Id = id;
                sPolicy.Name = (string)loNameParam.Value;
                sPolicy.Description = (string)loDescriptionParam.Value;
                // The class key output is formatted like every other key; for example, 3 becomes
                // "3".
                sPolicy.ClassId = ((int)loClassIdParam.Value).ToString(CultureInfo.InvariantCulture);
            }
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }
    }

    /// <summary>
    /// By-name lookup for a policy, mirroring PolicyClassGetDetailsByName. The name is sent as
    /// given, with no parse, so every call reaches the database.
    /// </summary>
    public void PolicyGetDetailsByName(string name, out bool isFound, out PolicyRecord sPolicy)
    {
        TraceFncApi();
        qwqhki.cwiber("name", name, true);

        isFound = false;
        sPolicy = new global::RaltaDor.IceNet.Core.Database.Implementation.PolicyRecord();

        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_getdetail_byname");

            NpgsqlParameter loNameParam = AddInputParam(loNpgsqlCommand, "p_name", Varchar128Param1, name);
            NpgsqlParameter loIdParam = AddOutputParam(loNpgsqlCommand, "p_id", IntegerParam1);
            NpgsqlParameter loDescriptionParam = AddOutputParam(loNpgsqlCommand, "p_descr", Varchar256Param2);
            NpgsqlParameter loClassIdParam = AddOutputParam(loNpgsqlCommand, "p_classid", IntegerParam1);

            OpenConnectionInternally(loNpgsqlConnection);
            loNpgsqlCommand.ExecuteNonQuery();

            // By-name lookups treat a NULL p_id as a miss.
            isFound = !Convert.IsDBNull(loIdParam.Value);
            if (isFound)
            {
                // Both Id and ClassId are formatted from integer outputs here, since there is no
                // caller-supplied id string to echo.
                sPolicy.Id = ((int)loIdParam.Value).ToString(CultureInfo.InvariantCulture);
                sPolicy.Name = (string)loNameParam.Value;
                sPolicy.Description = (string)loDescriptionParam.Value;
                sPolicy.ClassId = ((int)loClassIdParam.Value).ToString(CultureInfo.InvariantCulture);
            }
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }
    }

    /// <summary>
    /// Assigns a policy to one item; the item must be an IceNetObject and both ids must be numeric,
    /// otherwise the matching "not found" error is raised before connecting.
    /// </summary>
    public void PolicyAddItem(string policyId, AuthorizedItemType itemType, string itemId)
    {
        TraceFncApi();
        qwqhki.cwiber("policyId", policyId, true);
        qwqhki.cwiber("itemId", itemId, true);
        NotifyDbModification();

        // The policy id is parsed before the item type is examined, so its error lambda is the
        // first one reached when both inputs are bad.
        int loPolicyId = ktayok.fubqht(policyId, v => ExceptionHelper.ThrowDatabaseError4465(null, v));

        int loItemId2 = -1;
        if (itemType == AuthorizedItemType.Object)
        {
            loItemId2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowModelError2800(null, v));
        }
        else
        {
            qwqhkm.gpnvzf(null, $"Unsupported item type [{itemType}]");
        }

        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_additem");

            // The item type is converted by ktayok.fubqhp and sent alongside the numeric item id,
            // the same three inputs PolicyRemoveItem sends to its procedure.
            AddInputParam(loNpgsqlCommand, "p_policyid", IntegerParam1, loPolicyId);
            AddInputParam(loNpgsqlCommand, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));
            AddInputParam(loNpgsqlCommand, "p_itemid2", IntegerParam1, loItemId2);

            OpenConnectionInternally(loNpgsqlConnection);
            loNpgsqlCommand.ExecuteNonQuery();
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Three not-found codes are tested in order: policy, object, then folder. The folder
            // code is reported with itemId through ThrowModelError2700.
            ktayok.fubqia(ex, "PDTX_ADM_POLCY_NEX", () => ExceptionHelper.ThrowDatabaseError4465(ex, policyId));
            ktayok.fubqia(ex, "PDTX_INS_OBJCT_NEX", () => ExceptionHelper.ThrowModelError2800(ex, itemId));
            ktayok.fubqia(ex, "PDTX_INS_FOLDR_NEX", () => ExceptionHelper.ThrowModelError2700(ex, itemId));

            // The duplicate-assignment code is mapped only for object items, which are also the
            // only type that reaches this point.
            if (itemType == AuthorizedItemType.Object)
            {
                // If the procedure reports PDTX_ADM_PLASS_AEX, for example when assigning policy
                // "5" to object "40" a second time, ThrowDatabaseError4471 receives both ids.
                ktayok.fubqia(ex, "PDTX_ADM_PLASS_AEX", () => ExceptionHelper.ThrowDatabaseError4471(ex, policyId, itemId));
            }

            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }
    }

    /// <summary>
    /// Removing an assignment that does not exist is reported as "assignment not found" rather than
    /// succeeding silently.
    /// </summary>
    public void PolicyRemoveItem(string policyId, AuthorizedItemType itemType, string itemId)
    {
        TraceFncApi();
        qwqhki.cwiber("policyId", policyId, true);
        qwqhki.cwiber("itemId", itemId, true);
        NotifyDbModification();

        // The parsing and item-type checks match PolicyAddItem, so both methods reject the same
        // inputs before connecting.
        int loPolicyId = ktayok.fubqht(policyId, v => ExceptionHelper.ThrowDatabaseError4465(null, v));

        int loItemId2 = -1;
        if (itemType == AuthorizedItemType.Object)
        {
            loItemId2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowModelError2800(null, v));
        }
        else
        {
            qwqhkm.gpnvzf(null, $"Unsupported item type [{itemType}]");
        }

        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_removeitem");

            AddInputParam(loNpgsqlCommand, "p_policyid", IntegerParam1, loPolicyId);
            AddInputParam(loNpgsqlCommand, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));
            AddInputParam(loNpgsqlCommand, "p_itemid2", IntegerParam1, loItemId2);

            OpenConnectionInternally(loNpgsqlConnection);
            loNpgsqlCommand.ExecuteNonQuery();
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ktayok.fubqia(ex, "PDTX_ADM_POLCY_NEX", () => ExceptionHelper.ThrowDatabaseError4465(ex, policyId));
            ktayok.fubqia(ex, "PDTX_INS_OBJCT_NEX", () => ExceptionHelper.ThrowModelError2800(ex, itemId));

            if (itemType == AuthorizedItemType.Object)
            {
                // PDTX_ADM_PLASS_NEX maps to ThrowDatabaseError4470 with both ids, the counterpart
                // of the 4471 mapping in PolicyAddItem.
                ktayok.fubqia(ex, "PDTX_ADM_PLASS_NEX", () => ExceptionHelper.ThrowDatabaseError4470(ex, policyId, itemId));
            }

            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }
    }

    /// <summary>
    /// maxResults is passed through unchanged as p_max_count; how zero or negative values limit the
    /// rows is decided by the procedure.
    /// </summary>
    public void PolicyGetObjects(string id, int maxResults, out ObjectRecord[] aObjects)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        // A non-numeric policy id raises ThrowDatabaseError4465, the same error PolicyUpdate uses
        // for a missing policy, before any connection is made.
        int loId = ktayok.fubqht(id, v => ExceptionHelper.ThrowDatabaseError4465(null, v));

        List<ObjectRecord> loMyList = [];
        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_getobjs");

            AddInputParam(loNpgsqlCommand, "p_id", IntegerParam1, loId);
            AddInputParam(loNpgsqlCommand, "p_max_count", IntegerParam4, maxResults);

            OpenConnectionInternally(loNpgsqlConnection);
            using NpgsqlDataReader loNpgsqlDataReader = loNpgsqlCommand.ExecuteReader(CommandBehavior.Default);
            // TrimEnd strips trailing whitespace from the user columns, so "admin   " becomes
            // "admin". An unlocked row gets "" for LockedBy and qwqhkk.sjfjjl for LockedOn.
            while (loNpgsqlDataReader.Read())
            {
                ObjectRecord loObjectInfo;
                // Object rows use ordinals 0 to 10 in a fixed order. Only 9 and 10, the lock
                // columns, are tested for NULL, so a NULL in any other column makes its getter
                // throw into the general catch.
                loObjectInfo = new()
                {
                    ObjId = loNpgsqlDataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                    TypeId = loNpgsqlDataReader.GetInt32(1).ToString(CultureInfo.InvariantCulture),
                    FolderId = loNpgsqlDataReader.GetInt32(2).ToString(CultureInfo.InvariantCulture),
                    Name = loNpgsqlDataReader.GetString(3),
                    Description = loNpgsqlDataReader.GetString(4),
                    CreatedBy = loNpgsqlDataReader.GetString(5).TrimEnd(),
                    CreatedOn = qwqhkk.pypmtc(loNpgsqlDataReader.GetDateTime(6)),
                    ChangedBy = loNpgsqlDataReader.GetString(7).TrimEnd(),
                    ChangedOn = qwqhkk.pypmtc(loNpgsqlDataReader.GetDateTime(8)),
                    LockedBy = loNpgsqlDataReader.IsDBNull(9) ? "" : loNpgsqlDataReader.GetString(9).TrimEnd(),
                    LockedOn = loNpgsqlDataReader.IsDBNull(10) ? qwqhkk.sjfjjl : qwqhkk.pypmtc(loNpgsqlDataReader.GetDateTime(10)),
                };
                loMyList.Add(loObjectInfo);
            }
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }

        // The array keeps the reader's order and holds exactly the rows the procedure returned for
        // the given p_max_count.
        aObjects = [.. loMyList];
    }

    /// <summary>
    /// Counts the objects under one policy through an output parameter instead of reading a result
    /// set.
    /// </summary>
    public void PolicyGetObjsCount(string policyId, out int count)
    {
        TraceFncApi();
        qwqhki.cwiber("policyId", policyId, true);
        int loPolicyId = ktayok.fubqht(policyId, v => ExceptionHelper.ThrowDatabaseError4465(null, v));

        // -1 marks a count that was never read, which is what the caller sees if the error is
        // handled without rethrowing.
        count = -1;

        NpgsqlConnection loNpgsqlConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateSqlCommand(loNpgsqlConnection, "up_spdm_policy_getobjscount");

            AddInputParam(loNpgsqlCommand, "p_policyid", IntegerParam1, loPolicyId);
            NpgsqlParameter loCountParam = AddOutputParam(loNpgsqlCommand, "p_count", IntegerParam4);

            OpenConnectionInternally(loNpgsqlConnection);
            // After execution p_count is unboxed as int; for example, a returned 12 sets count to
            // 12.
            loNpgsqlCommand.ExecuteNonQuery();

            // The procedure must always set p_count; a NULL would fail this cast and be passed to
            // HandleException.
            count = (int)loCountParam.Value;
        }
        catch (global::RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(loNpgsqlConnection);
        }
    }
}
