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
public partial class ktayom : global::RaltaDor.IceNet.Core.Database.Implementation.IDatabase, global::RaltaDor.IceNet.Core.Database.Query.ICommandFactory
{
    public void PolicyClassGetList(out global::RaltaDor.IceNet.Core.Database.Implementation.PolicyClassRecord[] aPolicyClasses)
    {
        EnsureInitialized();
        List<global::RaltaDor.IceNet.Core.Database.Implementation.PolicyClassRecord> loMyList = [];
        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_class_getlist");
            OpenConnection(loNpgsqlConnection);
            using NpgsqlDataReader loNpgsqlDataReader = loNpgsqlCommand.ExecuteReader(CommandBehavior.Default);
            while (loNpgsqlDataReader.Read())
            {
                global::RaltaDor.IceNet.Core.Database.Implementation.PolicyClassRecord loPolicyClassInfo;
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
            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            // The connection is closed on every path, including the early exits through the
            // rethrows above.
            CloseConnection(loNpgsqlConnection);
        }

        aPolicyClasses = [.. loMyList];
    }

    public void PolicyClassGetDetails(string id, out bool isFound, out PolicyClassRecord sPolicyClass)
    {
        EnsureInitialized();
        ExceptionText.CheckStringArgument("id", id, true);

        isFound = false;
        sPolicyClass = new global::RaltaDor.IceNet.Core.Database.Implementation.PolicyClassRecord();

        // An id that does not parse as an integer cannot match any row, so it is reported as not
        // found without a database round trip instead of raising an error.
        if (!DatabaseHelper.TryConvertStringToInt(id, out int loId))
        {
            return;
        }

        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_class_getdetail");

            AddInParameter(loNpgsqlCommand, "p_id", jqpvwk, loId);
            NpgsqlParameter loNameParam = AddOutParameter(loNpgsqlCommand, "p_name", jqpvwl);
            NpgsqlParameter loDisplayNameParam = AddOutParameter(loNpgsqlCommand, "p_dispname", jqpvwm);
            NpgsqlParameter loDescriptionParam = AddOutParameter(loNpgsqlCommand, "p_descr", jqpvwo);

            OpenConnection(loNpgsqlConnection);
            loNpgsqlCommand.ExecuteNonQuery();

            // The procedure signals "not found" by leaving p_name NULL rather than by raising, so
            // a NULL name is the only miss test; the out record stays empty in that case.
            isFound = !Convert.IsDBNull(loNameParam.Value);
            if (isFound)
            {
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
            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }
    }

    public void PolicyClassGetDetailsByName(string name, out bool isFound, out PolicyClassRecord sPolicyClass)
    {
        EnsureInitialized();
        ExceptionText.CheckStringArgument("name", name, true);

        isFound = false;
        sPolicyClass = new global::RaltaDor.IceNet.Core.Database.Implementation.PolicyClassRecord();

        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_class_getdetail_byname");

            NpgsqlParameter loNameParam = AddInParameter(loNpgsqlCommand, "p_name", jqpvwl, name);
            NpgsqlParameter loIdParam = AddOutParameter(loNpgsqlCommand, "p_id", jqpvwk);
            NpgsqlParameter loDisplayNameParam = AddOutParameter(loNpgsqlCommand, "p_dispname", jqpvwm);
            NpgsqlParameter loDescriptionParam = AddOutParameter(loNpgsqlCommand, "p_descr", jqpvwo);

            OpenConnection(loNpgsqlConnection);
            loNpgsqlCommand.ExecuteNonQuery();

            // For the by-name lookup the procedure leaves p_id NULL on a miss, so the id output,
            // not the name echoed back, decides whether the class was found.
            isFound = !Convert.IsDBNull(loIdParam.Value);
            if (isFound)
            {
                // The integer key is returned as an invariant-culture string, e.g. 42 becomes
                // "42", so it round-trips through the integer parse used by the id-based methods.
                sPolicyClass.Id = ((int)loIdParam.Value).ToString(CultureInfo.InvariantCulture);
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
            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }
    }

    public void PolicyClassGetPolicies(string id, out PolicyRecord[] aPolicies)
    {
        EnsureInitialized();
        ExceptionText.CheckStringArgument("id", id, true);
        // Unlike the detail lookups, a non-numeric class id here raises "policy class not found"
        // instead of returning an empty list.
        int loId = DatabaseHelper.ConvertStringToInt(id, ExceptionText.ThrowPolicyClassNotFound);

        List<PolicyRecord> loMyList = [];
        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_class_getpolicies");

            AddInParameter(loNpgsqlCommand, "p_id", jqpvwk, loId);

            OpenConnection(loNpgsqlConnection);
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
            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }

        aPolicies = [.. loMyList];
    }

    public void PolicyCreate(string name, string description, string classId, out string id)
    {
        EnsureInitialized();
        ExceptionText.CheckStringArgument("name", name, true);
        ExceptionText.CheckArgumentNotNull("description", description);
        ExceptionText.CheckStringArgument("classId", classId, true);
        EnsureWritable();

        // Names under "System." are reserved; the check is case-sensitive and ordinal only as far
        // as string.StartsWith with the current culture allows, so "system.x" is not blocked here.
        if (name.StartsWith("System."))
        {
            ExceptionText.ThrowOperationNotAllowed(null, "Cannot create policies in namespace 'System'.");
        }

        // id stays empty if the procedure fails and the error is handled without rethrowing.
        id = "";

        int loClassId = DatabaseHelper.ConvertStringToInt(classId, ExceptionText.ThrowPolicyClassNotFound);

        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_create");

            AddInParameter(loNpgsqlCommand, "p_name", jqpvwl, name);
            AddInParameter(loNpgsqlCommand, "p_descr", jqpvwo, description);
            AddInParameter(loNpgsqlCommand, "p_classid", jqpvwk, loClassId);
            NpgsqlParameter lOutputParam = AddOutParameter(loNpgsqlCommand, "p_id", jqpvwk);

            OpenConnection(loNpgsqlConnection);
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
            DatabaseHelper.MapException(ex, "PDTX_ADM_POLCY_AEX", () => ExceptionText.ThrowPolicyAlreadyExists(ex, name));
            DatabaseHelper.MapException(ex, "PDTX_ADM_PLCLS_NEX", () => ExceptionText.ThrowPolicyClassNotFound(ex, name));

            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }
    }

    public void PolicyUpdate(string id, string name, string description)
    {
        EnsureInitialized();
        ExceptionText.CheckStringArgument("id", id, true);
        ExceptionText.CheckStringArgument("name", name, true);
        ExceptionText.CheckArgumentNotNull("description", description);
        EnsureWritable();

        // The current record is read first because protection depends on both the new name and the
        // stored name: renaming into or out of "System." is refused.
        PolicyGetDetails(id, out var policyExists, out var policy);
        if (!policyExists)
        {
            ExceptionText.ThrowPolicyNotFound(null, id);
        }

        if (name.StartsWith("System.") || policy.Name.StartsWith("System."))
        {
            ExceptionText.ThrowOperationNotAllowed(null, "Cannot modify policies in namespace 'System'.");
        }

        // The id has already parsed once inside PolicyGetDetails, since a non-numeric id would
        // have made policyExists false and thrown above.
        int loId = DatabaseHelper.ConvertStringToInt(id, ExceptionText.ThrowPolicyNotFound);

        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_update");

            AddInParameter(loNpgsqlCommand, "p_id", jqpvwk, loId);
            AddInParameter(loNpgsqlCommand, "p_name", jqpvwl, name);
            AddInParameter(loNpgsqlCommand, "p_descr", jqpvwo, description);

            OpenConnection(loNpgsqlConnection);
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
            DatabaseHelper.MapException(ex, "PDTX_ADM_POLCY_NEX", () => ExceptionText.ThrowPolicyNotFound(ex, id));
            DatabaseHelper.MapException(ex, "PDTX_ADM_POLCY_AEX", () => ExceptionText.ThrowPolicyAlreadyExists(ex, name));

            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }
    }

    public void PolicyDelete(string id)
    {
        EnsureInitialized();
        ExceptionText.CheckStringArgument("id", id, true);
        EnsureWritable();

        // The existence check runs before the System check so that a missing policy reports "not
        // found" rather than touching a null name.
        PolicyGetDetails(id, out var policyExists, out var policy);
        if (!policyExists)
        {
            ExceptionText.ThrowPolicyNotFound(null, id);
        }

        // Only the stored name matters for deletion; there is no new name to check.
        if (policy.Name.StartsWith("System."))
        {
            ExceptionText.ThrowOperationNotAllowed(null, "Cannot delete policies in namespace 'System'");
        }

        int loId = DatabaseHelper.ConvertStringToInt(id, ExceptionText.ThrowPolicyNotFound);

        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_delete");
            AddInParameter(loNpgsqlCommand, "p_id", jqpvwk, loId);

            OpenConnection(loNpgsqlConnection);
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
            DatabaseHelper.MapException(ex, "PDTX_ADM_POLCY_NEX", () => ExceptionText.ThrowPolicyNotFound(ex, id));

            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }
    }

    public void PolicyGetList(out PolicyRecord[] aPolicies)
    {
        EnsureInitialized();
        List<PolicyRecord> loMyList = [];
        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_getlist");
            OpenConnection(loNpgsqlConnection);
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
            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }

        aPolicies = [.. loMyList];
    }

    /// <summary>
    /// Only IceNetObject items are supported; any other item type is an internal error before any
    /// database work is done.
    /// </summary>
    public void PolicyGetList(string itemId, AuthorizedItemType itemType, out PolicyRecord[] aPolicies)
    {
        EnsureInitialized();
        ExceptionText.CheckStringArgument("itemId", itemId, true);

        // -1 is only a placeholder to satisfy definite assignment; the else branch throws, so it
        // is never sent to the database.
        int loItemId2 = -1;
        if (itemType == AuthorizedItemType.IceNetObject)
        {
            loItemId2 = DatabaseHelper.ConvertStringToInt(itemId, ExceptionText.ThrowObjectNotFound);
        }
        else
        {
            InternalExceptionText.ThrowInternalError(null, $"Unsupported authorized item type [{itemType}]");
        }

        List<PolicyRecord> loMyList = [];
        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_getlist_byitem");

            AddInParameter(loNpgsqlCommand, "p_itemid2", jqpvwk, loItemId2);
            AddInParameter(loNpgsqlCommand, "p_itemtype", jqpvxw, DatabaseHelper.ToDatabaseItemType(itemType));

            OpenConnection(loNpgsqlConnection);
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
            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }

        aPolicies = [.. loMyList];
    }

    public void PolicyGetDetails(string id, out bool isFound, out PolicyRecord sPolicy)
    {
        EnsureInitialized();
        ExceptionText.CheckStringArgument("id", id, true);

        isFound = false;
        sPolicy = new global::RaltaDor.IceNet.Core.Database.Implementation.PolicyRecord();

        if (!DatabaseHelper.TryConvertStringToInt(id, out int loId))
        {
            return;
        }

        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_getdetail");

            AddInParameter(loNpgsqlCommand, "p_id", jqpvwk, loId);
            NpgsqlParameter loNameParam = AddOutParameter(loNpgsqlCommand, "p_name", jqpvwl);
            NpgsqlParameter loDescriptionParam = AddOutParameter(loNpgsqlCommand, "p_descr", jqpvwo);
            NpgsqlParameter loClassIdParam = AddOutParameter(loNpgsqlCommand, "p_classid", jqpvwk);

            OpenConnection(loNpgsqlConnection);
            loNpgsqlCommand.ExecuteNonQuery();

            // Same miss convention as the class lookup: a NULL p_name means no policy has this id.
            isFound = !Convert.IsDBNull(loNameParam.Value);
            if (isFound)
            {
                sPolicy.Id = id;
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
            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }
    }

    public void PolicyGetDetailsByName(string name, out bool isFound, out PolicyRecord sPolicy)
    {
        EnsureInitialized();
        ExceptionText.CheckStringArgument("name", name, true);

        isFound = false;
        sPolicy = new global::RaltaDor.IceNet.Core.Database.Implementation.PolicyRecord();

        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_getdetail_byname");

            NpgsqlParameter loNameParam = AddInParameter(loNpgsqlCommand, "p_name", jqpvwl, name);
            NpgsqlParameter loIdParam = AddOutParameter(loNpgsqlCommand, "p_id", jqpvwk);
            NpgsqlParameter loDescriptionParam = AddOutParameter(loNpgsqlCommand, "p_descr", jqpvwo);
            NpgsqlParameter loClassIdParam = AddOutParameter(loNpgsqlCommand, "p_classid", jqpvwk);

            OpenConnection(loNpgsqlConnection);
            loNpgsqlCommand.ExecuteNonQuery();

            // By-name lookups treat a NULL p_id as a miss.
            isFound = !Convert.IsDBNull(loIdParam.Value);
            if (isFound)
            {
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
            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }
    }

    /// <summary>
    /// Assigns a policy to one item; the item must be an IceNetObject and both ids must be numeric,
    /// otherwise the matching "not found" error is raised before connecting.
    /// </summary>
    public void PolicyAddItem(string policyId, AuthorizedItemType itemType, string itemId)
    {
        EnsureInitialized();
        ExceptionText.CheckStringArgument("policyId", policyId, true);
        ExceptionText.CheckStringArgument("itemId", itemId, true);
        EnsureWritable();

        int loPolicyId = DatabaseHelper.ConvertStringToInt(policyId, ExceptionText.ThrowPolicyNotFound);

        int loItemId2 = -1;
        if (itemType == AuthorizedItemType.IceNetObject)
        {
            loItemId2 = DatabaseHelper.ConvertStringToInt(itemId, ExceptionText.ThrowObjectNotFound);
        }
        else
        {
            InternalExceptionText.ThrowInternalError(null, $"Unsupported item type [{itemType}]");
        }

        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_additem");

            AddInParameter(loNpgsqlCommand, "p_policyid", jqpvwk, loPolicyId);
            AddInParameter(loNpgsqlCommand, "p_itemtype", jqpvxw, DatabaseHelper.ToDatabaseItemType(itemType));
            AddInParameter(loNpgsqlCommand, "p_itemid2", jqpvwk, loItemId2);

            OpenConnection(loNpgsqlConnection);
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
            DatabaseHelper.MapException(ex, "PDTX_ADM_POLCY_NEX", () => ExceptionText.ThrowPolicyNotFound(ex, policyId));
            DatabaseHelper.MapException(ex, "PDTX_INS_OBJCT_NEX", () => ExceptionText.ThrowObjectNotFound(ex, itemId));
            DatabaseHelper.MapException(ex, "PDTX_INS_FOLDR_NEX", () => ExceptionText.ThrowFolderNotFound(ex, itemId));

            // The duplicate-assignment code is mapped only for object items, which are also the
            // only type that reaches this point.
            if (itemType == AuthorizedItemType.IceNetObject)
            {
                DatabaseHelper.MapException(ex, "PDTX_ADM_PLASS_AEX", () => ExceptionText.ThrowPolicyAssignmentAlreadyExists(ex, policyId, itemId));
            }

            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }
    }

    /// <summary>
    /// Removing an assignment that does not exist is reported as "assignment not found" rather than
    /// succeeding silently.
    /// </summary>
    public void PolicyRemoveItem(string policyId, AuthorizedItemType itemType, string itemId)
    {
        EnsureInitialized();
        ExceptionText.CheckStringArgument("policyId", policyId, true);
        ExceptionText.CheckStringArgument("itemId", itemId, true);
        EnsureWritable();

        int loPolicyId = DatabaseHelper.ConvertStringToInt(policyId, ExceptionText.ThrowPolicyNotFound);

        int loItemId2 = -1;
        if (itemType == AuthorizedItemType.IceNetObject)
        {
            loItemId2 = DatabaseHelper.ConvertStringToInt(itemId, ExceptionText.ThrowObjectNotFound);
        }
        else
        {
            InternalExceptionText.ThrowInternalError(null, $"Unsupported item type [{itemType}]");
        }

        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_removeitem");

            AddInParameter(loNpgsqlCommand, "p_policyid", jqpvwk, loPolicyId);
            AddInParameter(loNpgsqlCommand, "p_itemtype", jqpvxw, DatabaseHelper.ToDatabaseItemType(itemType));
            AddInParameter(loNpgsqlCommand, "p_itemid2", jqpvwk, loItemId2);

            OpenConnection(loNpgsqlConnection);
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
            DatabaseHelper.MapException(ex, "PDTX_ADM_POLCY_NEX", () => ExceptionText.ThrowPolicyNotFound(ex, policyId));
            DatabaseHelper.MapException(ex, "PDTX_INS_OBJCT_NEX", () => ExceptionText.ThrowObjectNotFound(ex, itemId));

            if (itemType == AuthorizedItemType.IceNetObject)
            {
                DatabaseHelper.MapException(ex, "PDTX_ADM_PLASS_NEX", () => ExceptionText.ThrowPolicyAssignmentNotFound(ex, policyId, itemId));
            }

            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }
    }

    /// <summary>
    /// maxResults is passed through unchanged as p_max_count; how zero or negative values limit the
    /// rows is decided by the procedure.
    /// </summary>
    public void PolicyGetObjects(string id, int maxResults, out ObjectRecord[] aObjects)
    {
        EnsureInitialized();
        ExceptionText.CheckStringArgument("id", id, true);
        int loId = DatabaseHelper.ConvertStringToInt(id, ExceptionText.ThrowPolicyNotFound);

        List<ObjectRecord> loMyList = [];
        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_getobjs");

            AddInParameter(loNpgsqlCommand, "p_id", jqpvwk, loId);
            AddInParameter(loNpgsqlCommand, "p_max_count", jqpvxu, maxResults);

            OpenConnection(loNpgsqlConnection);
            using NpgsqlDataReader loNpgsqlDataReader = loNpgsqlCommand.ExecuteReader(CommandBehavior.Default);
            while (loNpgsqlDataReader.Read())
            {
                ObjectRecord loObjectInfo;
                loObjectInfo = new()
                {
                    ObjId = loNpgsqlDataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                    TypeId = loNpgsqlDataReader.GetInt32(1).ToString(CultureInfo.InvariantCulture),
                    FolderId = loNpgsqlDataReader.GetInt32(2).ToString(CultureInfo.InvariantCulture),
                    Name = loNpgsqlDataReader.GetString(3),
                    Description = loNpgsqlDataReader.GetString(4),
                    CreatedBy = loNpgsqlDataReader.GetString(5),
                    CreatedOn = DateConversion.FromDatabase(loNpgsqlDataReader.GetDateTime(6)),
                    ChangedBy = loNpgsqlDataReader.GetString(7),
                    ChangedOn = DateConversion.FromDatabase(loNpgsqlDataReader.GetDateTime(8)),
                    LockedBy = loNpgsqlDataReader.IsDBNull(9) ? "" : loNpgsqlDataReader.GetString(9),
                    LockedOn = loNpgsqlDataReader.IsDBNull(10) ? DateConversion.MinValue : DateConversion.FromDatabase(loNpgsqlDataReader.GetDateTime(10)),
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
            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }

        aObjects = [.. loMyList];
    }

    public void PolicyGetObjsCount(string policyId, out int count)
    {
        EnsureInitialized();
        ExceptionText.CheckStringArgument("policyId", policyId, true);
        int loPolicyId = DatabaseHelper.ConvertStringToInt(policyId, ExceptionText.ThrowPolicyNotFound);

        // -1 marks a count that was never read, which is what the caller sees if the error is
        // handled without rethrowing.
        count = -1;

        NpgsqlConnection loNpgsqlConnection = CreateConnection();
        try
        {
            NpgsqlCommand loNpgsqlCommand = CreateProcedureCommand(loNpgsqlConnection, "up_spdm_policy_getobjscount");

            AddInParameter(loNpgsqlCommand, "p_policyid", jqpvwk, loPolicyId);
            NpgsqlParameter loCountParam = AddOutParameter(loNpgsqlCommand, "p_count", jqpvxu);

            OpenConnection(loNpgsqlConnection);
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
            DatabaseHelper.HandleException(ex);
        }
        finally
        {
            CloseConnection(loNpgsqlConnection);
        }
    }
}
