/*
 * Carries out the policy class and policy operations against the database through stored
 * procedures in the spdm_procs package. Each method gets a connection, builds a procedure command
 * with input and output parameters, opens the connection and executes it, then releases the
 * connection in a finally block. Read methods map cursor rows or output parameters into records.
 * They format integer ids as invariant-culture strings and turn null optional text into empty
 * strings. Write methods first require an active transaction, and update and delete use the detail
 * lookups to report missing ids and to refuse names in the "System." namespace before the
 * procedure runs. A failed write hands its exception to a state object whose handlers are paired
 * with expected error codes.
 */
using System;
using System.Globalization;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;
#pragma warning disable 1591

#region PolicyClass interface

public partial class OracleDatabase
{
    /// <summary>
    /// Deletes a policy class by id inside the active transaction. It looks the class up first, so
    /// a missing id or a "System." class is rejected before the delete procedure is called. A
    /// procedure failure is checked against two expected error codes before the generic database
    /// handler.
    /// </summary>
    public void PolicyClassDelete(string id)
    {
        // The state object carries the id and, after a failure, the caught exception; its
        // ThrowStream and ThrowStreamState members are the handlers paired with the expected error
        // codes below.
        PolicyClassDeleteState state = new PolicyClassDeleteState();
        state.Stream = id;

        // ----- Do parameter checks

        this.LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("id", state.Stream, true);

        // The transaction check runs before the existence lookup and the delete, as in every
        // mutating method here.
        this.EnsureTransactionActive();

        bool found;
        PolicyClassRecord prop;
        // The detail lookup returns not found both for an id that does not parse and for one with
        // no row, so both cases end in ThrowNotFound here.
        this.PolicyClassGetDetails(state.Stream, out found, out prop);
        if (!found)
        {
            ArgumentValidator.ThrowNotFound(
                null,
                state.Stream);
        }

        // The prefix test is case-sensitive and includes the dot: "System.Core" is refused, while
        // "Systems.Core" or "system.Core" pass.
        if (prop.Name.StartsWith("System."))
        {
            ArgumentValidator.ThrowNotAllowed(
                null,
                "Cannot delete policy classes in namespace 'System'");
        }

        // ----- Logic

        int nid = DbConversions.ParseIdOrThrow(state.Stream,
            ArgumentValidator.ThrowInvalidId);
        // The connection is acquired before the try so that the finally block can release it on
        // every path out of the try.
        OracleConnection conn = this.GetConnection();

        try
        {
            OracleCommand cmd = this.CreateProcedureCommand(conn,
                "spdm_procs.up_spdm_polcls_delete");
            // The id is sent as the parsed integer; it already parsed during the lookup above,
            // which returned found.
            this.AddInputParameter2(
                cmd, "p_id", IdParam, nid);
            this.OpenConnection(conn);

            // The affected-row count is not used; success means only that no exception was thrown.
            int num =
                cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            // Exceptions of these two types are rethrown unchanged, so they skip the error-code
            // mapping in the general catch.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // The exception is stored on the state and checked against each expected code with its
            // handler in turn; HandleDatabaseException is reached for errors those checks leave.
            state.Error = ex;
            DbConversions.HandleOracleError(state.Error, ErrorCode20076,
                state.ThrowStream);
            DbConversions.HandleOracleError(state.Error, ErrorCode20077,
                state.ThrowStreamState);

            // -----
            // Should never happen.
            //
            DbConversions.HandleDatabaseException(state.Error);
        }
        finally
        {
            // Runs even when the procedure or an error handler throws, so the connection is always
            // handed back.
            this.ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// Returns every policy class from the cursor that the list procedure opens. Columns are read
    /// by position: 0 id, 1 name, 2 display name, 3 description, and nulls in the last two become
    /// empty strings. On a normal return, a result with no rows gives an empty array, not null.
    /// </summary>
    public void PolicyClassGetList(out PolicyClassRecord[] aPolicyClasses)
    {
        // ----- Do parameter checks

        this.LogCallerIfDebugEnabled();

        // ----- Logic

        List<PolicyClassRecord> lst = new List<PolicyClassRecord>();
        OracleConnection conn = this.GetConnection();

        try
        {
            OracleCommand cmd = this.CreateProcedureCommand(conn,
                "spdm_procs.up_spdm_polcls_getlist");
            // The cursor is bound as an output parameter; ExecuteReader then iterates the rows it
            // returns.
            this.AddOutputParameter2(
                cmd, "io_cursor", CursorParam);
            this.OpenConnection(conn);
            // The using block disposes the reader before the finally block releases its
            // connection.
            using (OracleDataReader rdr = cmd.ExecuteReader())
            {
                PolicyClassRecord el;
                while (rdr.Read())
                {
                    el = new PolicyClassRecord();
                    // The integer id becomes text with the invariant culture, e.g. 42 becomes "42"
                    // on every locale.
                    el.Id = rdr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    el.Name = rdr.GetString(1);
                    el.DisplayName = rdr.IsDBNull(2) ? "" :
                        rdr.GetString(2);
                    el.Description = rdr.IsDBNull(3) ? "" :
                        rdr.GetString(3);
                    lst.Add(el);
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
            // -----
            // Should never happen.
            //
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            this.ReleaseConnection(conn);
        }


        // ----- Return results

        aPolicyClasses = lst.ToArray();
    }

    /// <summary>
    /// Looks up one policy class by id. An id that does not parse yields isFound false without any
    /// database call. Otherwise the detail procedure fills output parameters for name, display name
    /// and description. A DBNull name means no row matched.
    /// </summary>
    public void PolicyClassGetDetails(string id, out bool isFound,
        out PolicyClassRecord sPolicyClass)
    {
        // ----- Do parameter checks

        this.LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("id", id, true);


        // ----- Logic

        isFound = false;
        // Both out values are set before the early return, so they are assigned on every path.
        sPolicyClass = default(PolicyClassRecord);

        int nid;
        if (!DbConversions.TryParseId(id, out nid))
        {
            return;
        }

        OracleConnection conn = this.GetConnection();

        try
        {
            OracleCommand cmd = this.CreateProcedureCommand(conn,
                "spdm_procs.up_spdm_polcls_getdetail");
            // The returned Id is read back from this input parameter, so it is the parsed integer
            // formatted again rather than the caller's original string.
            OracleParameter pId = this.AddInputParameter2(
                cmd, "p_id", IdParam,
                nid);
            OracleParameter pName = this.AddOutputParameter2(
                cmd, "p_name", NameParam);
            OracleParameter pDispName = this.AddOutputParameter2(
                cmd, "p_dispname", DisplayNameParam);
            OracleParameter pDescr = this.AddOutputParameter2(
                cmd, "p_descr", DescriptionParam);
            this.OpenConnection(conn);
            int num =
                cmd.ExecuteNonQuery();

            // The name output is the found marker here; the by-name lookup uses the id output
            // instead, since there the name is an input.
            isFound = !Convert.IsDBNull(pName.Value);
            if (isFound)
            {
                sPolicyClass.Id =
                    ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
                sPolicyClass.Name = (string)pName.Value;
                // A null display name comes back as an empty string, as in the list method.
                sPolicyClass.DisplayName =
                    Convert.IsDBNull(pDispName.Value) ? "" :
                        (string)pDispName.Value;
                sPolicyClass.Description =
                    Convert.IsDBNull(pDescr.Value) ? "" :
                        (string)pDescr.Value;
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
            // -----
            // Should never happen.
            //
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            this.ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// Looks up one policy class by its exact name. Here the name is the input and the id is an
    /// output, so a DBNull id means no match. Null display name and description become empty
    /// strings.
    /// </summary>
    public void PolicyClassGetDetailsByName(string name, out bool isFound,
        out PolicyClassRecord sPolicyClass)
    {
        // ----- Do parameter checks

        this.LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("name", name, true);

        // ----- Logic

        isFound = false;
        sPolicyClass = default(PolicyClassRecord);

        OracleConnection conn = this.GetConnection();

        try
        {
            OracleCommand cmd = this.CreateProcedureCommand(conn,
                "spdm_procs.up_spdm_polcls_getdetail_byname");
            OracleParameter pId = this.AddOutputParameter2(
                cmd, "p_id", IdParam);
            OracleParameter pName = this.AddInputParameter2(
                cmd, "p_name", NameParam,
                name);
            OracleParameter pDispName = this.AddOutputParameter2(
                cmd, "p_dispname", DisplayNameParam);
            OracleParameter pDescr = this.AddOutputParameter2(
                cmd, "p_descr", DescriptionParam);
            this.OpenConnection(conn);
            int num =
                cmd.ExecuteNonQuery();

            // The id output is the found marker because the name parameter only carries the
            // caller's input.
            isFound = !Convert.IsDBNull(pId.Value);
            if (isFound)
            {
                sPolicyClass.Id =
                    ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
                // pName is the input parameter, so the returned Name is the caller's string as
                // passed.
                sPolicyClass.Name = (string)pName.Value;
                sPolicyClass.DisplayName =
                    Convert.IsDBNull(pDispName.Value) ? "" :
                        (string)pDispName.Value;
                sPolicyClass.Description =
                    Convert.IsDBNull(pDescr.Value) ? "" :
                        (string)pDescr.Value;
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
            // -----
            // Should never happen.
            //
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            this.ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// Lists the policies of one class. A class id that does not parse is reported through
    /// ThrowPolicyClassNotFound before a connection is taken. Columns are read by position: 0 id, 1
    /// name, 2 description with null as empty string, 3 class id. No rows gives an empty array.
    /// </summary>
    public void PolicyClassGetPolicies(string id,
        out PolicyRecord[] aPolicies)
    {
        // ----- Do parameter checks

        this.LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("id", id, true);

        // ----- Logic

        int nid = DbConversions.ParseIdOrThrow(id,
            ArgumentValidator.ThrowPolicyClassNotFound);
        List<PolicyRecord> lst = new List<PolicyRecord>();
        OracleConnection conn = this.GetConnection();

        try
        {
            OracleCommand cmd = this.CreateProcedureCommand(conn,
                "spdm_procs.up_spdm_polcls_getpolicies");
            this.AddInputParameter2(
                cmd, "p_id", IdParam, nid);
            this.AddOutputParameter2(
                cmd, "io_cursor", CursorParam);
            this.OpenConnection(conn);
            using (OracleDataReader rdr = cmd.ExecuteReader())
            {
                PolicyRecord el;
                while (rdr.Read())
                {
                    el = new PolicyRecord();
                    el.Id = rdr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    el.Name = rdr.GetString(1);
                    el.Description = rdr.IsDBNull(2) ? "" :
                        rdr.GetString(2);
                    // Each record takes its class id from the row, formatted as invariant text
                    // like the id.
                    el.ClassId = rdr.GetInt32(3).ToString(CultureInfo.InvariantCulture);
                    lst.Add(el);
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
            // -----
            // Should never happen.
            //
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            this.ReleaseConnection(conn);
        }

        // ----- Return results

        aPolicies = lst.ToArray();
    }
}

#endregion

#region Policy interface

public partial class OracleDatabase
{
    /// <summary>
    /// Creates a policy under a class and returns its new id as text. The name may not start with
    /// "System.", and description must be non-null. The class id must parse, or it is reported as a
    /// missing policy class. Procedure errors with the two expected codes go to the name or the
    /// class handler of the state.
    /// </summary>
    public void PolicyCreate(string name, string description,
        string classId, out string id)
    {
        // The state holds the name in Buffer and the class id in Segment; ThrowBuffer and
        // ThrowSegment are the handlers passed with the two expected error codes.
        BufferFault state = new BufferFault();
        state.Buffer = name;
        state.Segment = classId;

        // ----- Do parameter checks

        this.LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("name", state.Buffer, true);
        ArgumentValidator.CheckNotNull("description", description);
        ArgumentValidator.CheckString("classId", state.Segment, true);

        this.EnsureTransactionActive();

        // Only the new name is tested, e.g. "System.Audit" is refused and "App.Audit" is allowed.
        if (state.Buffer.StartsWith("System."))
        {
            ArgumentValidator.ThrowNotAllowed(
                null,
                "Cannot create policies in namespace 'System'");
        }

        // ----- Logic

        id = "";

        // An unparsable class id is reported as a missing policy class before any connection is
        // taken.
        int nclassId = DbConversions.ParseIdOrThrow(state.Segment,
            ArgumentValidator.ThrowPolicyClassNotFound);
        OracleConnection conn = this.GetConnection();

        try
        {
            OracleCommand cmd = this.CreateProcedureCommand(conn,
                "spdm_procs.up_spdm_policy_create");
            this.AddInputParameter2(
                cmd, "p_name", NameParam, state.Buffer);
            this.AddInputParameter2(
                cmd, "p_descr", DescriptionParam, description);
            this.AddInputParameter2(
                cmd, "p_classid", IdParam, nclassId);
            OracleParameter pId = this.AddOutputParameter2(
                cmd, "p_id", IdParam);
            this.OpenConnection(conn);
            int num =
                cmd.ExecuteNonQuery();
            // The new id comes from the output parameter after execution, e.g. 15 becomes "15".
            // The id stays "" if an exception leaves the method first.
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
            state.Error = ex;
            // ErrorCode20078 is paired with the name handler and ErrorCode20076 with the class id
            // handler.
            DbConversions.HandleOracleError(state.Error, ErrorCode20078,
                state.ThrowBuffer);
            DbConversions.HandleOracleError(state.Error, ErrorCode20076,
                state.ThrowSegment);

            // -----
            // Should never happen.
            //
            DbConversions.HandleDatabaseException(state.Error);
        }
        finally
        {
            this.ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// Renames a policy and replaces its description inside the active transaction. The current
    /// record is fetched first, both to report a missing id and to test the existing name.
    /// Procedure errors with the two expected codes go to the id or the name handler of the state.
    /// </summary>
    public void PolicyUpdate(string id, string name, string description)
    {
        // The state holds the id in Connection and the new name in Endpoint; their Throw members
        // are the handlers for the expected error codes.
        ConnectionFault state = new ConnectionFault();
        state.Connection = id;
        state.Endpoint = name;

        // ----- Do parameter checks

        this.LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("id", state.Connection, true);
        ArgumentValidator.CheckString("name", state.Endpoint, true);
        ArgumentValidator.CheckNotNull("description", description);


        this.EnsureTransactionActive();

        bool found;
        PolicyRecord prop;
        // An id that does not parse and an id with no row both come back as not found here.
        this.PolicyGetDetails(state.Connection, out found, out prop);
        if (!found)
        {
            ArgumentValidator.ThrowPolicyClassNotFound(
                null,
                state.Connection);
        }

        // Both the new and the current name are tested: "App.Rule" renamed to "System.Rule" is
        // refused, and so is "System.Rule" renamed to "App.Rule". A policy can thus not move into
        // or out of the namespace, nor be edited while in it.
        if (state.Endpoint.StartsWith("System.") ||
            prop.Name.StartsWith("System."))
        {
            ArgumentValidator.ThrowNotAllowed(
                null,
                "Cannot modify policies in namespace 'System'");
        }

        // ----- Logic

        int nid = DbConversions.ParseIdOrThrow(state.Connection,
            ArgumentValidator.ThrowNotFound);
        OracleConnection conn = this.GetConnection();

        try
        {
            OracleCommand cmd = this.CreateProcedureCommand(conn,
                "spdm_procs.up_spdm_policy_update");
            // The id already parsed during the lookup, so it is passed here as that integer.
            this.AddInputParameter2(
                cmd, "p_id", IdParam, nid);
            this.AddInputParameter2(
                cmd, "p_name", NameParam, state.Endpoint);
            this.AddInputParameter2(
                cmd, "p_descr", DescriptionParam, description);
            this.OpenConnection(conn);
            int num =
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
        catch (Exception ex)
        {
            state.Error = ex;
            // ErrorCode20079 is paired with the id handler and ErrorCode20078 with the name
            // handler, the same code PolicyCreate pairs with its name.
            DbConversions.HandleOracleError(state.Error, ErrorCode20079,
                state.ThrowConnection);
            DbConversions.HandleOracleError(state.Error, ErrorCode20078,
                state.ThrowEndpoint);

            // -----
            // Should never happen.
            //
            DbConversions.HandleDatabaseException(state.Error);
        }
        finally
        {
            this.ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// Deletes a policy by id inside the active transaction. It looks the policy up to report a
    /// missing id and to refuse "System." names. Only one expected error code is mapped to a
    /// handler before the generic database handler.
    /// </summary>
    public void PolicyDelete(string id)
    {
        // The state holds the id in Cursor; ThrowCursor is the handler passed with ErrorCode20079.
        CursorFault state = new CursorFault();
        state.Cursor = id;

        // ----- Do parameter checks

        this.LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("id", state.Cursor, true);

        this.EnsureTransactionActive();

        bool found;
        PolicyRecord prop;
        // Not found covers both an unparsable id and an id with no row.
        this.PolicyGetDetails(state.Cursor, out found, out prop);
        if (!found)
        {
            ArgumentValidator.ThrowNotFound(
                null,
                state.Cursor);
        }

        // The stored name is tested, e.g. a policy named "System.Default" cannot be deleted.
        if (prop.Name.StartsWith("System."))
        {
            ArgumentValidator.ThrowNotAllowed(
                null,
                "Cannot delete policies in namespace 'System'");
        }

        // ----- Logic

        int nid = DbConversions.ParseIdOrThrow(state.Cursor,
            ArgumentValidator.ThrowInvalidId);
        OracleConnection conn = this.GetConnection();

        try
        {
            OracleCommand cmd = this.CreateProcedureCommand(conn,
                "spdm_procs.up_spdm_policy_delete");
            this.AddInputParameter2(
                cmd, "p_id", IdParam, nid);
            this.OpenConnection(conn);
            int num =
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
        catch (Exception ex)
        {
            state.Error = ex;
            // ErrorCode20079 is the only mapped code here; any other error goes straight on to
            // HandleDatabaseException.
            DbConversions.HandleOracleError(state.Error, ErrorCode20079,
                state.ThrowCursor);

            // -----
            // Should never happen.
            //
            DbConversions.HandleDatabaseException(state.Error);
        }
        finally
        {
            this.ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// Returns all policies from the list procedure's cursor. Columns are read by position: 0 id, 1
    /// name, 2 description with null as empty string, 3 class id. No rows gives an empty array.
    /// </summary>
    public void PolicyGetList(out PolicyRecord[] aPolicies)
    {
        // ----- Do parameter checks

        this.LogCallerIfDebugEnabled();

        // ----- Logic

        List<PolicyRecord> lst = new List<PolicyRecord>();
        OracleConnection conn = this.GetConnection();

        try
        {
            OracleCommand cmd = this.CreateProcedureCommand(conn,
                "spdm_procs.up_spdm_policy_getlist");
            this.AddOutputParameter2(
                cmd, "io_cursor", CursorParam);
            this.OpenConnection(conn);
            using (OracleDataReader rdr = cmd.ExecuteReader())
            {
                PolicyRecord el;
                while (rdr.Read())
                {
                    el = new PolicyRecord();
                    el.Id = rdr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    el.Name = rdr.GetString(1);
                    el.Description = rdr.IsDBNull(2) ? "" :
                        rdr.GetString(2);
                    el.ClassId = rdr.GetInt32(3).ToString(CultureInfo.InvariantCulture);
                    lst.Add(el);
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
            // -----
            // Should never happen.
            //
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            this.ReleaseConnection(conn);
        }

        // ----- Return results

        aPolicies = lst.ToArray();
    }

    /// <summary>
    /// Returns the policies linked to one authorized item. The profile item type is the only one
    /// handled; any other type goes to ThrowNotSupported with the type in the message. The row
    /// mapping matches the other policy lists.
    /// </summary>
    public void PolicyGetList(string itemId, AuthorizedItemType itemType,
        out PolicyRecord[] aPolicies)
    {
        // ----- Do parameter checks

        this.LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("itemId", itemId, true);

        // ----- Logic

        int nitemId = -1;
        // nitemId starts at -1 only so the compiler sees it assigned, since the default branch
        // sets nothing. Example: Profile with itemId "12" sends 12 as p_itemid2.
        switch (itemType)
        {
            case AuthorizedItemType.Profile:
                nitemId = DbConversions.ParseIdOrThrow(itemId,
                    ArgumentValidator.ThrowServiceOperationNotFound);
                break;
            default:
                ErrorLogger.ThrowNotSupported(
                    null,
                    string.Format(
                        "Unsupported authorized item type [{0}]",
                        itemType));
                break;
        }

        List<PolicyRecord> lst = new List<PolicyRecord>();
        OracleConnection conn = this.GetConnection();

        try
        {
            OracleCommand cmd = this.CreateProcedureCommand(conn,
                "spdm_procs.up_spdm_policy_getlist_byitem");
            this.AddInputParameter2(
                cmd, "p_itemid2", IdParam,
                nitemId);
            // The item type is sent as text produced by FormatAuthorizedItemType, next to the
            // numeric item id.
            this.AddInputParameter2(
                cmd, "p_itemtype", ItemTypeParamType,
                DbConversions.FormatAuthorizedItemType(itemType));
            this.AddOutputParameter2(
                cmd, "io_cursor", CursorParam);
            this.OpenConnection(conn);
            using (OracleDataReader rdr = cmd.ExecuteReader())
            {
                PolicyRecord el;
                while (rdr.Read())
                {
                    el = new PolicyRecord();
                    el.Id = rdr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    el.Name = rdr.GetString(1);
                    el.Description = rdr.IsDBNull(2) ? "" :
                        rdr.GetString(2);
                    el.ClassId = rdr.GetInt32(3).ToString(CultureInfo.InvariantCulture);
                    lst.Add(el);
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
            // -----
            // Should never happen.
            //
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            this.ReleaseConnection(conn);
        }

        // ----- Return results

        aPolicies = lst.ToArray();
    }

    /// <summary>
    /// Looks up one policy by id. An id that does not parse yields isFound false with no database
    /// call. Otherwise the detail procedure fills name, description and class id outputs, and a
    /// DBNull name means no row matched.
    /// </summary>
    public void PolicyGetDetails(string id, out bool isFound,
        out PolicyRecord sPolicy)
    {
        // ----- Do parameter checks

        this.LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("id", id, true);

        // ----- Logic

        isFound = false;
        // Both out values are set before the early return, so they are assigned on every path.
        sPolicy = default(PolicyRecord);

        int nid;
        if (!DbConversions.TryParseId(id, out nid))
        {
            return;
        }

        OracleConnection conn = this.GetConnection();

        try
        {
            OracleCommand cmd = this.CreateProcedureCommand(conn,
                "spdm_procs.up_spdm_policy_getdetail");
            OracleParameter pId = this.AddInputParameter2(
                cmd, "p_id", IdParam,
                nid);
            OracleParameter pName = this.AddOutputParameter2(
                cmd, "p_name", NameParam);
            OracleParameter pDescr = this.AddOutputParameter2(
                cmd, "p_descr", DescriptionParam);
            OracleParameter pClassId = this.AddOutputParameter2(
                cmd, "p_classid", IdParam);
            this.OpenConnection(conn);
            int num =
                cmd.ExecuteNonQuery();

            // The name output is the found marker; the other outputs are read only when it is
            // present.
            isFound = !Convert.IsDBNull(pName.Value);
            if (isFound)
            {
                sPolicy.Id =
                    ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
                sPolicy.Name = (string)pName.Value;
                sPolicy.Description =
                    Convert.IsDBNull(pDescr.Value) ? "" :
                        (string)pDescr.Value;
                // The class id output is cast to int directly, so unlike the description it is
                // expected to be non-null for a found policy.
                sPolicy.ClassId =
                    ((int)pClassId.Value).ToString(CultureInfo.InvariantCulture);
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
            // -----
            // Should never happen.
            //
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            this.ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// Looks up one policy by exact name. The name is an input and the id an output, so a DBNull id
    /// means no match. The returned Name is the caller's input, a null description becomes an empty
    /// string, and ids become invariant text.
    /// </summary>
    public void PolicyGetDetailsByName(string name, out bool isFound, out PolicyRecord sPolicy)
    {
        // ----- Do parameter checks

        this.LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("name", name, true);

        // ----- Logic

        isFound = false;
        sPolicy = default(PolicyRecord);

        OracleConnection conn = this.GetConnection();

        try
        {
            OracleCommand cmd = this.CreateProcedureCommand(conn,
                "spdm_procs.up_spdm_policy_getdetail_byname");
            OracleParameter pId = this.AddOutputParameter2(
                cmd, "p_id", IdParam);
            OracleParameter pName = this.AddInputParameter2(
                cmd, "p_name", NameParam,
                name);
            OracleParameter pDescr = this.AddOutputParameter2(
                cmd, "p_descr", DescriptionParam);
            OracleParameter pClassId = this.AddOutputParameter2(
                cmd, "p_classid", IdParam);
            this.OpenConnection(conn);
            int num =
                cmd.ExecuteNonQuery();

            // The id output decides found here, because the name parameter only carries the
            // caller's input.
            isFound = !Convert.IsDBNull(pId.Value);
            if (isFound)
            {
                sPolicy.Id =
                    ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
                sPolicy.Name = (string)pName.Value;
                sPolicy.Description =
                    Convert.IsDBNull(pDescr.Value) ? "" :
                        (string)pDescr.Value;
                sPolicy.ClassId =
                    ((int)pClassId.Value).ToString(CultureInfo.InvariantCulture);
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
            // -----
            // Should never happen.
            //
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            this.ReleaseConnection(conn);
        }
    }
}

#endregion
