/*
 * Manages parties (users, groups, roles, teams), their memberships and folder and object alias
 * lookups through stored procedures in the spdm_procs package. Each public method validates its
 * arguments and takes a connection from GetConnection. It builds a procedure command with typed
 * input and output parameters, opens the connection, executes, maps output values back to strings
 * or records, and releases the connection in finally on every path. Write methods first require an
 * active transaction. Domain exceptions are rethrown untouched, and other failures are mapped from
 * specific database error codes before falling back to HandleDatabaseException. PartyInclude walks
 * the membership graph in both directions to reject cycles, and PartyCreate relies on it to put
 * every new user into the built-in Everyone group.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

#pragma warning disable S1200 // Classes should not be coupled to too many other classes

public partial class OracleDatabase : IDatabase, RaltaDor.IceNet.Core.Database.Query.ICommandFactory
{
  #region PARTY
  #region PARTY_ADD
  /// <summary>
  /// Create a new party (user, team, group).
  /// </summary>
  public void PartyCreate(
    string name, PartyType partyType, string description,
    string externalId, string pwdHash, string pwdSalt, bool isInactive, out string id)
  {
    LogCallerIfDebugEnabled();

    // The name and both password values go through Requires with different flags, while
    // description and externalId are only checked for null, so empty strings are accepted for
    // those two.
    ArgumentValidator.Requires(nameof(name), name, true);
    ArgumentValidator.RequiresNotNull(nameof(description), description);
    ArgumentValidator.RequiresNotNull(nameof(externalId), externalId);
    ArgumentValidator.Requires(nameof(pwdHash), pwdHash, false);
    ArgumentValidator.Requires(nameof(pwdSalt), pwdSalt, false);

    // The transaction check and the pre-commit registration run before the name is validated, so
    // they are already in place even when the name is rejected just below.
    EnsureTransactionActive();
    RegisterPreCommitAction(ToggleState.On);

    // The out parameter must have a value on every path. It stays empty unless the procedure
    // returns a new id.
    id = "";

    // The name rule is checked before a connection is taken, so an invalid name costs no database
    // work.
    if (!PartyNameRules.IsValidName(name))
      ArgumentValidator.ThrowHere(null, $"Create party: [{name}] is not a valid party name.");

    var conn = GetConnection();
    try
    {
      var cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_party_create");
      AddInputParameter2(cmd,
        "p_name", UserNameParam, name);
      AddInputParameter2(cmd,
        "p_pty_type", FlagSpecB, DbConversions.FormatPartyType(partyType));
      AddInputParameter2(cmd,
        "p_descr", DescriptionParam, description);
      AddInputParameter2(cmd,
        "p_externalid", BinarySpec256E, externalId);
      AddInputParameter2(cmd,
        "p_pwdhash", ParamPwdHashType, pwdHash);
      AddInputParameter2(cmd,
        "p_pwdsalt", ParamPwdSaltType, pwdSalt);
      AddInputParameter2(cmd,
        "p_is_inactive", FlagParamType, (isInactive ? 1 : 0));
      // A new party starts with the empty date value from DateConverter instead of a real
      // last-active time.
      AddInputParameter2(cmd,
        "p_lastactive", TimestampParam, DateConverter.SqlEmptyDateTime);
      // The acting session user and the session timestamp are passed with every write in this
      // file.
      AddInputParameter2(cmd,
        "p_userid", IdParam, Session.UserIdInteger);
      AddInputParameter2(cmd,
        "p_timestamp", TimestampParam, Session.Timestamp);
      var createdId = AddOutputParameter2(cmd,
        "p_id", IdParam);
      OpenConnection(conn);
      cmd.ExecuteNonQuery();

      // The output id arrives boxed as an int and is turned into an invariant-culture string, so
      // 42 becomes "42" regardless of locale.
      id = ((int)createdId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);

      // Every new user is added to Everyone inside the same call. PartyInclude takes its own
      // connection while this one is still held, and because the type is User it passes the
      // users-only check for Everyone.
      if (partyType == PartyType.User)
      {
        PartyGetDetailsByName("Everyone", out var isExists, out var everyoneRecord);
        if (!isExists)
        {
          // A missing Everyone group stops the create with this exception, which the
          // DatabaseImplException catch below rethrows unchanged.
          throw new DatabaseImplException(
            "Built-in group [Name=Everyone] not found.",
            DatabaseImplErrorCode.PartyNameNotFound, new[] { "Everyone" }, "", null);
        }

        PartyInclude(everyoneRecord.Id, id);
      }
    }
    catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
    {
      // Domain exceptions are rethrown as they are so the generic handler below does not remap
      // them.
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception e)
    {
      // Two different database error codes both mean a duplicate name. The lambda builds the
      // message only when that code matches, and anything left unmatched ends in
      // HandleDatabaseException.
      DbConversions.HandleOracleError(e, ErrorCode20036, () => $"Party name \"{name}\" is not unique.");
      DbConversions.HandleOracleError(e, ErrorCode20066, () => $"Party name \"{name}\" is not unique.");
      DbConversions.HandleDatabaseException(e);
    }
    finally
    {
      // The connection is released whether the procedure, the Everyone lookup or the include
      // fails.
      ReleaseConnection(conn);
    }
  }
  #endregion

  #region PARTY_DELETE
  /// <summary>
  /// Delete a party using it's id.
  /// </summary>
  public void PartyDelete(string id)
  {
    LogCallerIfDebugEnabled();
    ArgumentValidator.Requires(nameof(id), id, true);

    EnsureTransactionActive();
    RegisterPreCommitAction(ToggleState.On);

    // The id is parsed before the lookup, so a non-numeric id fails before any query runs.
    int partyId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.InvalidIdMessage);

    var record = PartyGetDetailsOrThrow(id);
    // Built-in parties are recognised by name, not by id, using the record just loaded.
    if (PartyNameRules.IsBuiltInParty(record.Name))
      ArgumentValidator.ThrowHere(null, $"Cannot delete built-in party [{record.Name}]");

    var conn = GetConnection();
    try
    {
      var cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_party_delete");
      AddInputParameter2(cmd,
        "p_id", IdParam, partyId);
      OpenConnection(conn);
      cmd.ExecuteNonQuery();
    }
    catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception e)
    {
      // This error code is reported as the party still being in use.
      DbConversions.HandleOracleError(e, ErrorCode20037, () => $"Cannot delete [{id}] because it is in use");
      DbConversions.HandleDatabaseException(e);
    }
    finally
    {
      ReleaseConnection(conn);
    }
  }
  #endregion

  #region PARTY_UPDATE
  /// <summary>
  /// Update a party (user, team, group) details using it's id.
  /// </summary>
  public void PartyUpdate(
    string id, string name, string description, string externalId,
    bool isInactive, DateTime lastActiveOn)
  {
    LogCallerIfDebugEnabled();
    ArgumentValidator.Requires(nameof(id), id, true);
    ArgumentValidator.Requires(nameof(name), name, true);
    ArgumentValidator.RequiresNotNull(nameof(description), description);
    ArgumentValidator.RequiresNotNull(nameof(externalId), externalId);

    // Unlike create and delete, this update does not register the pre-commit action.
    EnsureTransactionActive();

    int partyId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.InvalidIdMessage);

    var record = PartyGetDetailsOrThrow(id);
    // A built-in party may still be updated as long as its name stays the same, so its description
    // or inactive flag can change.
    if (PartyNameRules.IsBuiltInParty(record.Name) && name != record.Name)
      ArgumentValidator.ThrowHere(null, $"Cannot modify built-in party [{record.Name}]");
    // The validity rule applies only when the name changes. A stored name that no longer passes
    // IsValidName can still be saved with other edits.
    if (name != record.Name && !PartyNameRules.IsValidName(name))
      ArgumentValidator.ThrowHere(null, $"Update party: [{name}] is not a valid party name.");

    var conn = GetConnection();
    try
    {
      var cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_party_update");
      AddInputParameter2(cmd,
        "p_id", IdParam, partyId);
      AddInputParameter2(cmd,
        "p_name", UserNameParam, name);
      AddInputParameter2(cmd,
        "p_descr", DescriptionParam, description);
      AddInputParameter2(cmd,
        "p_externalid", BinarySpec256E, externalId);
      AddInputParameter2(cmd,
        "p_is_inactive", FlagParamType, (isInactive ? 1 : 0));
      // The caller's last-active time is stored as given, with no conversion here.
      AddInputParameter2(cmd,
        "p_lastactive", TimestampParam, lastActiveOn);
      AddInputParameter2(cmd,
        "p_userid", IdParam, Session.UserIdInteger);
      AddInputParameter2(cmd,
        "p_timestamp", TimestampParam, Session.Timestamp);
      OpenConnection(conn);
      cmd.ExecuteNonQuery();
    }
    catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception e)
    {
      DbConversions.HandleOracleError(e, ErrorCode20037, () => $"Cannot set [{id}] to another value");
      DbConversions.HandleOracleError(e, ErrorCode20036, () => $"Cannot set [{name}] to another value");
      DbConversions.HandleOracleError(e, ErrorCode20066, () => $"Cannot set [{name}] to another value");
      DbConversions.HandleDatabaseException(e);
    }
    finally
    {
      ReleaseConnection(conn);
    }
  }
  #endregion

  #region PARTY_CHANGE_PASSWORD
  /// <summary>
  /// Change password for a party.
  /// </summary>
  public void PartyChangePwd(string id, string pwdHash, string pwdSalt)
  {
    LogCallerIfDebugEnabled();
    ArgumentValidator.Requires(nameof(id), id, true);
    ArgumentValidator.Requires(nameof(pwdHash), pwdHash, false);
    ArgumentValidator.Requires(nameof(pwdSalt), pwdSalt, false);

    EnsureTransactionActive();
    // No lookup is made first. A missing party shows up as one of the procedure errors mapped
    // below to "not found".
    int partyId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.InvalidIdMessage);

    var conn = GetConnection();
    try
    {
      var cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_party_change_pwd");
      AddInputParameter2(cmd,
        "p_id", IdParam, partyId);
      AddInputParameter2(cmd,
        "p_pwdhash", ParamPwdHashType, pwdHash);
      AddInputParameter2(cmd,
        "p_pwdsalt", ParamPwdSaltType, pwdSalt);
      AddInputParameter2(cmd,
        "p_userid", IdParam, Session.UserIdInteger);
      AddInputParameter2(cmd,
        "p_timestamp", TimestampParam, Session.Timestamp);
      OpenConnection(conn);
      cmd.ExecuteNonQuery();
    }
    catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception e)
    {
      DbConversions.HandleOracleError(e, ErrorCode20037, () => $"Party [{id}] not found");
      DbConversions.HandleOracleError(e, ErrorCode20066, () => $"Party [{id}] not found");
      DbConversions.HandleDatabaseException(e);
    }
    finally
    {
      ReleaseConnection(conn);
    }
  }
  #endregion

  /// <summary>
  /// Depth-first walk that gathers every party reachable from id by repeatedly asking the getlist
  /// procedure for parties linked in the given role direction. visited serves both as the loop
  /// guard and as the result, and it includes the starting id itself. For example, with links
  /// A→B→C, starting at A yields {A, B, C}. The connection must already be open, and recursion
  /// depth grows with the length of the chain.
  /// </summary>
  private void CollectRelatedParties(string id,
    string role, UniqueSet<string> visited, OracleConnection connection)
  {
    if (!visited.Contains(id))
    {
      visited.Add(id);
      int partyId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.InvalidIdMessage);

      // Child ids are buffered and the reader is disposed before recursing, because each recursive
      // call runs a new command on the same connection.
      var toParse = new List<string>();
      var command = CreateProcedureCommand(connection, "spdm_procs.up_spdm_party_getlist");
      AddInputParameter2(command,
        "p_role", DateSpecD, role);
      AddInputParameter2(command,
        "p_basepartyid", IdParam, partyId);
      AddOutputParameter2(command,
        "io_cursor", CursorParam);

      using (var dr = command.ExecuteReader())
      {
        while (dr.Read())
        {
          // The first column holds the related party's integer id, converted to the same invariant
          // string form used for visited.
          string val = dr.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
          toParse.Add(val);
        }
      }


      foreach (string s in toParse)
      {
        CollectRelatedParties(s, role, visited, connection);
      }
    }
  }

  /// <summary>
  /// Only Role and Group parties can contain members, so passing a user as the container is
  /// rejected here.
  /// </summary>
  private void ValidateIncludable(string id)
  {
    var record = PartyGetDetailsOrThrow(id);
    if (record.PartyType != PartyType.Role && record.PartyType != PartyType.Group)
      ArgumentValidator.ThrowHere(null, $"PartyInclude: Only groups/roles can include other parties");
  }

  public void PartyInclude(string roleId, string memberId)
  {
    LogCallerIfDebugEnabled();
    ArgumentValidator.Requires(nameof(roleId), roleId, true);
    ArgumentValidator.Requires(nameof(memberId), memberId, true);
    EnsureTransactionActive();
    RegisterPreCommitAction(ToggleState.On);
    int roleintId = DbConversions.ParseIdOrThrow(roleId, ArgumentValidator.InvalidIdMessage);
    int memberintId = DbConversions.ParseIdOrThrow(memberId, ArgumentValidator.InvalidIdMessage);

    var conn = GetConnection();
    try
    {
      // Validation runs inside try so the connection taken above is still released when it throws.
      ValidateIncludable(roleId);

      // The member is loaded only when the container is Everyone, because && short-circuits.
      // Non-users can never join Everyone.
      if (PartyGetDetailsOrThrow(roleId).Name == "Everyone"
        && PartyGetDetailsOrThrow(memberId).PartyType != PartyType.User)
      {
        ArgumentValidator.ThrowHere(null, $"PartyInclude: Only users can be included in [Everyone]");
      }

      // The connection is opened before the traversal because CollectRelatedParties runs its
      // commands without opening it.
      OpenConnection(conn);

      UniqueSet<string> reachableByRole = new UniqueSet<string>();
      CollectRelatedParties(roleId, "SUPER", reachableByRole, conn);

      UniqueSet<string> reachableByMember = new UniqueSet<string>();
      CollectRelatedParties(memberId, "SUB", reachableByMember, conn);

      // Adding the link would close a loop if the member is reachable from the role through SUPER
      // links, or the role is reachable from the member through SUB links. Including a party in
      // itself is also caught, because each visited set already contains its own starting id.
      if (reachableByRole.Contains(memberId)
          || reachableByMember.Contains(roleId)
          || roleId == memberId)
      {
        var xMsg = RaltaDor.IceNet.Core.CoreTexts.E_PartyMembershipNameCycle(memberId, roleId);
        throw new DatabaseImplException(
          xMsg, DatabaseImplErrorCode.PartyMembershipCycle, new[] { memberId, roleId });
      }

      var cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_party_include");
      AddInputParameter2(cmd,
        "p_roleid", IdParam, roleintId);
      AddInputParameter2(cmd,
        "p_memberid", IdParam, memberintId);
      cmd.ExecuteNonQuery();
    }
    catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception e)
    {
      // Three procedure error codes map to missing party, missing team and an existing membership.
      DbConversions.HandleOracleError(e, ErrorCode20038, () => $"Party not found");
      DbConversions.HandleOracleError(e, ErrorCode20039, () => $"Team not found");
      DbConversions.HandleOracleError(e, ErrorCode20040, () => $"Party is already included");
      DbConversions.HandleDatabaseException(e);
    }
    finally
    {
      ReleaseConnection(conn);
    }
  }
  #region PARTY_REMOVE
  /// <summary>
  /// Remove a party from another party.
  /// </summary>
  public void PartyRemove(string roleId, string memberId)
  {
    LogCallerIfDebugEnabled();
    ArgumentValidator.Requires(nameof(roleId), roleId, true);
    ArgumentValidator.Requires(nameof(memberId), memberId, true);
    EnsureTransactionActive();
    RegisterPreCommitAction(ToggleState.On);
    int roleintId = DbConversions.ParseIdOrThrow(roleId, ArgumentValidator.InvalidIdMessage);
    int memberintId = DbConversions.ParseIdOrThrow(memberId, ArgumentValidator.InvalidIdMessage);

    // Both parties are loaded before the connection is taken, so unknown ids fail through
    // PartyGetDetailsOrThrow.
    var parentParty = PartyGetDetailsOrThrow(roleId);
    var memberParty = PartyGetDetailsOrThrow(memberId);
    // The Administrator party can never leave Administrators. Other members of Administrators can
    // be removed.
    if (parentParty.Name == "Administrators" && memberParty.Name == "Administrator")
    {
      ArgumentValidator.ThrowHere(null, $"Cannot remove [Administrator] from [Administrators]");
    }
    // Nothing can be removed from Everyone, whatever the member type.
    if (parentParty.Name == "Everyone")
    {
      ArgumentValidator.ThrowHere(null, $"Cannot remove user from [Everyone]");
    }

    var conn = GetConnection();
    try
    {
      OpenConnection(conn);
      var cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_party_remove");
      AddInputParameter2(cmd,
        "p_roleid", IdParam, roleintId);
      AddInputParameter2(cmd,
        "p_memberid", IdParam, memberintId);
      cmd.ExecuteNonQuery();
    }
    catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception e)
    {
      // This error code means the link did not exist.
      DbConversions.HandleOracleError(e, ErrorCode20041, () => $"Member [{memberId}] not found in team [{roleId}]");
      DbConversions.HandleDatabaseException(e);
    }
    finally
    {
      ReleaseConnection(conn);
    }
  }
  #endregion

  #region PARTY_ISMEMBER
  /// <summary>
  /// Check party for membership in the given group/team, which can be a role.
  /// </summary>
  public void PartyIsMemberOf(string partyId, string teamId, out bool isMember)
  {
    LogCallerIfDebugEnabled();

    ArgumentValidator.Requires(nameof(partyId), partyId, true);
    ArgumentValidator.Requires(nameof(teamId), teamId, true);

    // The pre-commit step is executed right away rather than registered, and this read does not
    // require an active transaction.
    ExecutePreCommitAction(ToggleState.On);

    int intpartyId = DbConversions.ParseIdOrThrow(partyId, ArgumentValidator.InvalidIdMessage);
    int inttargetID = DbConversions.ParseIdOrThrow(teamId, ArgumentValidator.InvalidIdMessage);
    isMember = false;

    var conn = GetConnection();
    try
    {
      var command = CreateCommand2(conn);

      // An anonymous PL/SQL block counts rows in t_member_cache that pair the party with the team
      // and returns the count through the :nb_entries output bind instead of a result set.
      command.CommandText = @"BEGIN SELECT COUNT(*) INTO :nb_entries FROM t_member_cache mc WHERE mc.c_userid = :p_partyid AND mc.c_partyid = :p_teamid; END;";

      AddInputParameter2(command,
       "p_partyid", IdParam, intpartyId);
      AddInputParameter2(command,
        "p_teamid", IdParam, inttargetID);

      var nbEntries = AddOutputParameter2(command,
        "nb_entries", CountParamType);

      OpenConnection(conn);
      command.ExecuteNonQuery();

      // Any count of one or more means membership, and a count of 0 leaves isMember false. The
      // cast assumes the count parameter type yields an int.
      isMember = (int)nbEntries.Value > 0;

    }
    catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception e)
    {
      DbConversions.HandleDatabaseException(e);
    }
    finally
    {
      ReleaseConnection(conn);
    }
  }
  #endregion

  #region PARTY_GETLIST
  /// <summary>
  /// Return the details of a party.
  /// </summary>
  public void PartyGetDetails(string id, out bool isFound, out PartyRecord sParty)
  {
    LogCallerIfDebugEnabled();

    ArgumentValidator.Requires(nameof(id), id, true);

    // The defaults are returned as they are when the id is not numeric. For example, "abc" gives
    // isFound false without a query, unlike the other methods, which throw through ParseIdOrThrow.
    isFound = false;
    sParty = new PartyRecord();
    if (!DbConversions.TryParseId(id, out var partyId))
      return;

    var conn = GetConnection();
    try
    {
      var cmd = CreateProcedureCommand(conn, @"spdm_procs.up_spdm_party_getdetail");
      var p_id = AddInputParameter2(cmd,
        "p_id", IdParam, partyId);
      var p_name = AddOutputParameter2(cmd,
        "p_name", UserNameParam);
      var p_pty_type = AddOutputParameter2(cmd,
        "p_pty_type", FlagSpecB);
      var p_descr = AddOutputParameter2(cmd,
        "p_descr", DescriptionParam);
      var p_externalid = AddOutputParameter2(cmd,
        "p_externalid", BinarySpec256E);
      var p_pwdhash = AddOutputParameter2(cmd,
        "p_pwdhash", ParamPwdHashType);
      var p_pwdsalt = AddOutputParameter2(cmd,
        "p_pwdsalt", ParamPwdSaltType);
      var p_is_inactive = AddOutputParameter2(cmd,
        "p_is_inactive", FlagParamType);
      var p_lastactive = AddOutputParameter2(cmd,
        "p_lastactive", TimestampParam);
      var p_crtd_by = AddOutputParameter2(cmd,
        "p_crtd_by", UserNameParam);
      var p_crtd_on = AddOutputParameter2(cmd,
        "p_crtd_on", TimestampParam);
      var p_mdfd_by = AddOutputParameter2(cmd,
        "p_mdfd_by", UserNameParam);
      var p_mdfd_on = AddOutputParameter2(cmd,
        "p_mdfd_on", TimestampParam);
      OpenConnection(conn);
      cmd.ExecuteNonQuery();

      // The party is treated as found when the type output is not DBNull.
      isFound = !(p_pty_type.Value is DBNull);
      if (isFound)
      {
        sParty.Id = ((int)p_id.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
        sParty.Name = (string)p_name.Value;
        // Trailing whitespace is removed from the type value before ParsePartyType sees it.
        sParty.PartyType = DbConversions.ParsePartyType(((string)p_pty_type.Value).TrimEnd());
        // Description, external id and password fields may be null and become "". Name, type,
        // flags, dates and the created/changed-by names are cast directly, so a null in any of
        // those would throw.
        sParty.Description = (p_descr.Value is DBNull) ? "" : (string)p_descr.Value;
        sParty.ExternalId = (p_externalid.Value is DBNull) ? "" : (string)p_externalid.Value;
        sParty.PasswordHash = (p_pwdhash.Value is DBNull) ? "" : (string)p_pwdhash.Value;
        sParty.PasswordSalt = (p_pwdsalt.Value is DBNull) ? "" : (string)p_pwdsalt.Value;
        sParty.IsInactive = ((int)p_is_inactive.Value) != 0;
        // Stored timestamps are converted to local time through DateConverter.
        sParty.LastActiveOn = DateConverter.ToLocalTime((DateTime)p_lastactive.Value);
        sParty.CreatedBy = (string)p_crtd_by.Value;
        sParty.CreatedOn = DateConverter.ToLocalTime((DateTime)p_crtd_on.Value);
        sParty.ChangedBy = (string)p_mdfd_by.Value;
        sParty.ChangedOn = DateConverter.ToLocalTime((DateTime)p_mdfd_on.Value);
      }
    }
    catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
    {
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception e)
    {
      DbConversions.HandleDatabaseException(e);
    }
    finally
    {
      ReleaseConnection(conn);
    }
  }
  #endregion

  #endregion

  #region FOLDER_ALIAS
  #region FOLDER_ALIAS_FIND
  /// <summary>
  /// Find a folder by its alias. If not found, returns false. If found returns true and populates the descriptor.
  /// </summary>
  public void FolderAliasFind(string aliasId, out bool isFound, out string itemId)
  {
    LogCallerIfDebugEnabled();

    ArgumentValidator.Requires(nameof(aliasId), aliasId, true);

    isFound = false;
    itemId = "";
    var conn = GetConnection();
    try
    {
      var command = CreateProcedureCommand(conn, "spdm_procs.up_spdm_folder_alias_find");
      AddInputParameter2(command,
        "p_aliasid", AliasIdParameter, aliasId);
      var outputParameter = AddOutputParameter2(command,
        "p_id", IdParam);

      OpenConnection(conn);
      command.ExecuteNonQuery();

      // A DBNull id means no alias matched, so isFound stays false and itemId keeps its empty
      // default.
      isFound = !System.Convert.IsDBNull(outputParameter.Value);
      if (isFound)
      {
        // The matched id is returned in the same invariant-culture string form used for party ids.
        itemId = ((int)outputParameter.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
      }
    }
    catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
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
      ReleaseConnection(conn);
    }
  }
  #endregion
  #endregion

  #region OBJECT_ALIAS
  #region OBJECT_ALIAS_FIND
  /// <summary>
  /// Find an object by its alias. If not found, returns false. If found returns true and populates the descriptor.
  /// </summary>
  public void ObjectAliasFind(string aliasId, out bool isFound, out string itemId)
  {
    LogCallerIfDebugEnabled();

    ArgumentValidator.Requires(nameof(aliasId), aliasId, true);

    isFound = false;
    itemId = "";
    var conn = GetConnection();
    try
    {
      // Same pattern as FolderAliasFind, but it calls the object alias procedure.
      var command = CreateProcedureCommand(conn, "spdm_procs.up_spdm_object_alias_find");
      AddInputParameter2(command,
        "p_aliasid", AliasIdParameter, aliasId);
      var outputParameter = AddOutputParameter2(command,
        "p_id", IdParam);

      OpenConnection(conn);
      command.ExecuteNonQuery();

      // The object is found only when the procedure sets p_id to a non-null value.
      isFound = !System.Convert.IsDBNull(outputParameter.Value);
      if (isFound)
      {
        itemId = ((int)outputParameter.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
      }
    }
    catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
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
      ReleaseConnection(conn);
    }
  }
  #endregion
  #endregion
}
