using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Globalization;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
  /// <summary>IceNet database layer implementation for Microsoft SQL Server.</summary>
  public partial class SqlDatabase
  {
    // PROFILES

    /// <summary>Reads a party's details by its identifier.</summary>
    /// <param name="id">The party's identifier.</param>
    /// <param name="isFound">Whether the party exists.</param>
    /// <param name="sParty">Party details.</param>
    public void PartyGetDetails(string id, out bool isFound, out PartyRecord sParty)
    {
      // Checks.
      this.CheckConnection();
      ThrowHelper.CheckStringArgument("id", id, true);

      // The out values are set before any early return or exception, so callers always see a
      // defined not-found state.
      isFound = false;
      sParty = new PartyRecord();

      int partyId;
      // An identifier that is not an integer cannot name a stored party, so it is reported as not
      // found rather than thrown; callers get isFound false and an empty record.
      bool isIntConverted = DbApiSql.TryConvertIdToInt(id, out partyId);
      if (!isIntConverted)
      {
        return;
      }

      SqlConnection coCon = this.NewConnection();
      try
      {
        SqlCommand coCmd = this.NewStoredProcCommand(coCon, "up_spdm_party_getdetail");
        SqlParameter parId = this.BindParameterIn(coCmd, "@id", xsbynebqtoqi, partyId);
        SqlParameter parName = this.BindParameter(coCmd, "@name", xsbynebqtoqw);
        SqlParameter parPartyType = this.BindParameter(coCmd, "@type", xsbynebqtoqx);
        SqlParameter parDesc = this.BindParameter(coCmd, "@descr", xsbynebqtoqm);
        SqlParameter parExteranlId = this.BindParameter(coCmd, "@externalid", xsbynebqtoqy);
        SqlParameter parPasswordHash = this.BindParameter(coCmd, "@pwdhash", xsbynebqtoqz);
        SqlParameter parPasswordSalt = this.BindParameter(coCmd, "@pwdsalt", xsbynebqtora);
        SqlParameter parInactive = this.BindParameter(coCmd, "@inactive", xsbynebqtorr);
        SqlParameter parLastActiveOn = this.BindParameter(coCmd, "@lastactive", xsbynebqtorq);
        SqlParameter parCrtdBy = this.BindParameter(coCmd, "@crtd_by", xsbynebqtoqw);
        SqlParameter parCrtdOn = this.BindParameter(coCmd, "@crtd_on", xsbynebqtorq);
        SqlParameter parMdfdBy = this.BindParameter(coCmd, "@mdfd_by", xsbynebqtoqw);
        SqlParameter parMdfdOn = this.BindParameter(coCmd, "@mdfd_on", xsbynebqtorq);

        this.OpenConnection(coCon);
        coCmd.ExecuteNonQuery();

        // Extract output.
        isFound = !Convert.IsDBNull(parPartyType.Value);
        if (isFound)
        {
          sParty.Id = ((int)parId.Value).ToString(CultureInfo.InvariantCulture);
          sParty.Name = (string)parName.Value;
          // The type comes back fixed-width and padded with spaces, so it is trimmed before
          // mapping; an untrimmed value would not match the known type strings.
          sParty.PartyType = DbApiSql.SpdmPartyTypeStringToPartyType(((string)parPartyType.Value).TrimEnd());
          sParty.Description = (string)parDesc.Value;
          sParty.ExternalId = (string)parExteranlId.Value;
          sParty.PasswordHash = (string)parPasswordHash.Value;
          sParty.PasswordSalt = (string)parPasswordSalt.Value;
          sParty.IsInactive = (bool)parInactive.Value;
          // Last-active is mapped through the nullable helper while created and modified use the
          // non-nullable one, so only this field may come back empty.
          sParty.LastActiveOn = DateTimeHelper.GetNullableUtcDateTime((DateTime)parLastActiveOn.Value);
          sParty.CreatedBy = ((string)parCrtdBy.Value).TrimEnd();
          sParty.CreatedOn = DateTimeHelper.GetUtcDateTime((DateTime)parCrtdOn.Value);
          sParty.ChangedBy = ((string)parMdfdBy.Value).TrimEnd();
          sParty.ChangedOn = DateTimeHelper.GetUtcDateTime((DateTime)parMdfdOn.Value);
        }
      }
      catch (IceNetRuntimeException)
      {
        // IceNetRuntimeException thrown by ThrowHelper is not to be catched here.
        throw;
      }
      catch (DatabaseImplException)
      {
        // No need to wrap DatabaseImplException issued by our DbApiSql impl methods.
        throw;
      }
      catch (Exception theEx)
      {
        DbApiSql.SqlExceptionHandler(theEx);
      }
      finally
      {
        // The connection is closed on every path, including when a throw helper exits early inside
        // the try.
        this.CloseConnection(coCon);
      }
    }

    /// <summary>Reads a party's details by its name.</summary>
    /// <param name="name">The party's name.</param>
    /// <param name="isFound">Whether the party exists.</param>
    /// <param name="sParty">Party details.</param>
    public void PartyGetDetailsByName(string name, out bool isFound, out PartyRecord sParty)
    {
      // Checks.
      this.CheckConnection();
      ThrowHelper.CheckStringArgument("name", name, true);

      isFound = false;
      sParty = new PartyRecord();

      SqlConnection coCon = this.NewConnection();
      try
      {
        SqlCommand coCmd = this.NewStoredProcCommand(coCon, "up_spdm_party_getdetail_byname");
        SqlParameter parId = this.BindParameter(coCmd, "@id", xsbynebqtoqi);
        SqlParameter parName = this.BindParameterIn(coCmd, "@name", xsbynebqtoqw, name);
        SqlParameter parPartyType = this.BindParameter(coCmd, "@type", xsbynebqtoqx);
        SqlParameter parDesc = this.BindParameter(coCmd, "@descr", xsbynebqtoqm);
        SqlParameter parExteranlId = this.BindParameter(coCmd, "@externalid", xsbynebqtoqy);
        SqlParameter parPasswordHash = this.BindParameter(coCmd, "@pwdhash", xsbynebqtoqz);
        SqlParameter parPasswordSalt = this.BindParameter(coCmd, "@pwdsalt", xsbynebqtora);
        SqlParameter parInactive = this.BindParameter(coCmd, "@inactive", xsbynebqtorr);
        SqlParameter parLastActiveOn = this.BindParameter(coCmd, "@lastactive", xsbynebqtorq);
        SqlParameter parCrtdBy = this.BindParameter(coCmd, "@crtd_by", xsbynebqtoqw);
        SqlParameter parCrtdOn = this.BindParameter(coCmd, "@crtd_on", xsbynebqtorq);
        SqlParameter parMdfdBy = this.BindParameter(coCmd, "@mdfd_by", xsbynebqtoqw);
        SqlParameter parMdfdOn = this.BindParameter(coCmd, "@mdfd_on", xsbynebqtorq);

        this.OpenConnection(coCon);
        coCmd.ExecuteNonQuery();

        // Extract output.
        isFound = !Convert.IsDBNull(parPartyType.Value);
        if (isFound)
        {
          sParty.Id = ((int)parId.Value).ToString(CultureInfo.InvariantCulture);
          sParty.Name = (string)parName.Value;
          sParty.PartyType = DbApiSql.SpdmPartyTypeStringToPartyType(((string)parPartyType.Value).TrimEnd());
          sParty.Description = (string)parDesc.Value;
          sParty.ExternalId = (string)parExteranlId.Value;
          sParty.PasswordHash = (string)parPasswordHash.Value;
          sParty.PasswordSalt = (string)parPasswordSalt.Value;
          sParty.IsInactive = (bool)parInactive.Value;
          sParty.LastActiveOn = DateTimeHelper.GetNullableUtcDateTime((DateTime)parLastActiveOn.Value);
          sParty.CreatedBy = ((string)parCrtdBy.Value).TrimEnd();
          sParty.CreatedOn = DateTimeHelper.GetUtcDateTime((DateTime)parCrtdOn.Value);
          sParty.ChangedBy = ((string)parMdfdBy.Value).TrimEnd();
          sParty.ChangedOn = DateTimeHelper.GetUtcDateTime((DateTime)parMdfdOn.Value);
        }
      }
      catch (IceNetRuntimeException)
      {
        // IceNetRuntimeException thrown by ThrowHelper is not to be catched here.
        throw;
      }
      catch (DatabaseImplException)
      {
        // No need to wrap DatabaseImplException issued by our DbApiSql impl methods.
        throw;
      }
      catch (Exception theEx)
      {
        DbApiSql.SqlExceptionHandler(theEx);
      }
      finally
      {
        this.CloseConnection(coCon);
      }
    }

    /// <summary>Gets the list of parties in the given role.</summary>
    /// <param name="partyRole">The role of the parties to list.</param>
    /// <param name="basePartyId">The base party for super and sub party lists.</param>
    /// <param name="aParties">List of parties.</param>
    public void PartyGetList(PartyRole partyRole, string basePartyId, out PartyRecord[] aParties)
    {
      // Checks.
      this.CheckConnection();
      ThrowHelper.CheckStringArgument("basePartyId", basePartyId, false);

      // Stays null if the exception handler returns without throwing.
      aParties = null;

      int basePartyIdInternal = -1;
      // The base party only matters for super and sub lists; for other roles it stays -1 and a
      // non-numeric value is ignored instead of raising a missing-party error.
      if (partyRole == PartyRole.Super || partyRole == PartyRole.Sub)
      {
        // Only attempt conversion for value for these roles.
        basePartyIdInternal = DbApiSql.TryConvertIdToInt(basePartyId, ThrowHelper.ThrowFatalPartyDoesNotExist);
      }
      
      SqlConnection coCon = this.NewConnection();
      try
      {
        // A role outside the switch leaves the role string empty and the procedure decides what
        // that returns.
        string strPartyRole = "";
        switch (partyRole)
        {
          case PartyRole.All:
            strPartyRole = "ALL";
            break;
          case PartyRole.User:
            strPartyRole = "USERS";
            break;
          case PartyRole.Team:
            strPartyRole = "TEAMS";
            break;
          case PartyRole.Group:
            strPartyRole = "GROUPS";
            break;
          case PartyRole.Role:
            strPartyRole = "ROLES";
            break;
          case PartyRole.Super:
            strPartyRole = "SUPER";
            break;
          case PartyRole.Sub:
            strPartyRole = "SUB";
            break;
        }

        SqlCommand coCmd = this.NewStoredProcCommand(coCon, "up_spdm_party_getlist");
        SqlParameter parRole = this.BindParameterIn(coCmd, "@role", xsbynebqtort, strPartyRole);
        // Always bound, even when unused, because the procedure takes the parameter for every
        // role.
        SqlParameter parBasePartyId = this.BindParameterIn(coCmd, "@basepartyid", xsbynebqtoqi, basePartyIdInternal);

        List<PartyRecord> partyRecords = new List<PartyRecord>();

        this.OpenConnection(coCon);
        using (SqlDataReader coDr = coCmd.ExecuteReader())
        {
          while (coDr.Read())
          {
            PartyRecord sRec = new PartyRecord();
            sRec.Id = coDr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            sRec.Name = coDr.GetString(1);
            sRec.PartyType = DbApiSql.SpdmPartyTypeStringToPartyType(coDr.GetString(2).TrimEnd());
            sRec.Description = coDr.GetString(3);
            sRec.ExternalId = coDr.GetString(4);
            sRec.PasswordHash = coDr.GetString(5);
            sRec.PasswordSalt = coDr.GetString(6);
            sRec.IsInactive = coDr.GetBoolean(7);
            sRec.LastActiveOn = DateTimeHelper.GetNullableUtcDateTime(coDr.GetDateTime(8));
            sRec.CreatedBy = coDr.GetString(9);
            sRec.CreatedOn = DateTimeHelper.GetUtcDateTime(coDr.GetDateTime(10));
            sRec.ChangedBy = coDr.GetString(11);
            sRec.ChangedOn = DateTimeHelper.GetUtcDateTime(coDr.GetDateTime(12));
            partyRecords.Add(sRec);
          }
        }
        // Assigned only after the reader finishes, so on failure the output stays null rather than
        // a partial list.
        aParties = partyRecords.ToArray();
      }
      catch (IceNetRuntimeException)
      {
        // IceNetRuntimeException thrown by ThrowHelper is not to be catched here.
        throw;
      }
      catch (DatabaseImplException)
      {
        // No need to wrap DatabaseImplException issued by our DbApiSql impl methods.
        throw;
      }
      catch (Exception theEx)
      {
        DbApiSql.SqlExceptionHandler(theEx);
      }
      finally
      {
        this.CloseConnection(coCon);
      }
    }

    // HISTORIC OBJECTS

    /// <summary>Gets the list of parties that no longer exist.</summary>
    /// <param name="aHistoricParties">List of historic parties.</param>
    public void PartyGetListHistoric(out HistoricPartyEntry[] aHistoricParties)
    {
      // Checks.
      this.CheckConnection();
      
      List<HistoricPartyEntry> partyRecords = new List<HistoricPartyEntry>();

      SqlConnection coCon = this.NewConnection();
      try
      {
        SqlCommand coCmd = this.NewCommand(coCon);
        // Plain SQL rather than a procedure: party info rows whose id is no longer in the party
        // table are the parties that were removed.
        coCmd.CommandText = "SELECT c_id, c_name, c_descr FROM t_partyinfo pi WHERE c_id NOT IN ( SELECT c_id FROM t_party )";

        this.OpenConnection(coCon);
        using (SqlDataReader coDr = coCmd.ExecuteReader())
        {
          while (coDr.Read())
          {
            HistoricPartyEntry sRec = new HistoricPartyEntry();
            sRec.Id = coDr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            sRec.Name = coDr.GetString(1);
            sRec.Description = coDr.GetString(2);
            partyRecords.Add(sRec);
          }
        }
      }
      catch (IceNetRuntimeException)
      {
        // IceNetRuntimeException thrown by ThrowHelper is not to be catched here.
        throw;
      }
      catch (DatabaseImplException)
      {
        // No need to wrap DatabaseImplException issued by our DbApiSql impl methods.
        throw;
      }
      catch (Exception theEx)
      {
        DbApiSql.SqlExceptionHandler(theEx);
      }
      finally
      {
        this.CloseConnection(coCon);
      }

      // Built outside the try, so this output is an empty array, not null, if the handler swallows
      // an error.
      aHistoricParties = partyRecords.ToArray();
    }

    // AUTHORIZATIONS

    /// <summary>Gets a party's authorizations for items of the given type.</summary>
    /// <param name="id">The party's identifier.</param>
    /// <param name="itemType">The type of the authorized items.</param>
    /// <param name="aAuthorizations">List of authorizations.</param>
    public void PartyGetAuths(string id, AuthorizedItemType itemType, out AuthRecord[] aAuthorizations)
    {
      // Checks.
      this.CheckConnection();
      ThrowHelper.CheckStringArgument("id", id, true);

      // Unlike the detail lookups, a non-numeric id here throws the missing-party error instead of
      // returning an empty list.
      int partyId = DbApiSql.TryConvertIdToInt(id, ThrowHelper.ThrowFatalPartyDoesNotExist);
      List<AuthRecord> authRecords = new List<AuthRecord>();

      SqlConnection coCon = this.NewConnection();
      try
      {
        SqlCommand coCmd = this.NewStoredProcCommand(coCon, "up_spdm_party_get_auths");
        SqlParameter parPartyId = this.BindParameterIn(coCmd, "@partyid", xsbynebqtoqi, partyId);
        SqlParameter parItemType = this.BindParameterIn(coCmd, "@itemtype", xsbynebqtoru, DbApiSql.SpdmAuthorizedItemTypeStringValue(itemType));

        this.OpenConnection(coCon);
        using (SqlDataReader coDr = coCmd.ExecuteReader())
        {
          while (coDr.Read())
          {
            AuthRecord recAuth = new AuthRecord();
            // The caller's id string is reused instead of column 0, which the loop never reads.
            recAuth.PartyId = id;
            recAuth.PartyName = coDr.GetString(1);
            recAuth.PartyType = DbApiSql.SpdmPartyTypeStringToPartyType(coDr.GetString(2).TrimEnd());
            // The item type is taken from the argument, since the procedure is filtered by it.
            recAuth.ItemType = itemType;
            recAuth.ItemId = coDr.GetInt32(3).ToString(CultureInfo.InvariantCulture);
            recAuth.Authorization = coDr.GetInt32(4);
            authRecords.Add(recAuth);
          }
        }

      }
      catch (IceNetRuntimeException)
      {
        // IceNetRuntimeException thrown by ThrowHelper is not to be catched here.
        throw;
      }
      catch (DatabaseImplException)
      {
        // No need to wrap DatabaseImplException issued by our DbApiSql impl methods.
        throw;
      }
      catch (Exception theEx)
      {
        DbApiSql.SqlExceptionHandler(theEx);
      }
      finally
      {
        this.CloseConnection(coCon);
      }

      aAuthorizations = authRecords.ToArray();
    }

    // USER CACHE HANDLING

    /// <summary>Gets the user cache.</summary>
    /// <param name="aUserCache">List of user cache records.</param>
    public void PartyGetUserCache(out UserCacheRecord[] aUserCache)
    {
      // Checks.
      this.CheckConnection();
      
      // Null on failure paths that do not throw; an empty array means a cache with no entries.
      aUserCache = null;

      SqlConnection coCon = this.NewConnection();
      try
      {
        SqlCommand coCmd = this.NewStoredProcCommand(coCon, "up_spdm_party_get_user_cache");

        List<UserCacheRecord> userCacheRecords = new List<UserCacheRecord>();

        this.OpenConnection(coCon);
        using (SqlDataReader coDr = coCmd.ExecuteReader())
        {
          while (coDr.Read())
          {
            UserCacheRecord sRec = new UserCacheRecord();
            // Both cache columns are read as strings, unlike the integer party ids elsewhere.
            sRec.UserId = coDr.GetString(0);
            sRec.PartyId = coDr.GetString(1);
            userCacheRecords.Add(sRec);
          }
        }
        aUserCache = userCacheRecords.ToArray();
      }
      catch (IceNetRuntimeException)
      {
        // IceNetRuntimeException thrown by ThrowHelper is not to be catched here.
        throw;
      }
      catch (DatabaseImplException)
      {
        // No need to wrap DatabaseImplException issued by our DbApiSql impl methods.
        throw;
      }
      catch (Exception theEx)
      {
        DbApiSql.SqlExceptionHandler(theEx);
      }
      finally
      {
        this.CloseConnection(coCon);
      }
    }

    /// <summary>
    /// Initializes the user cache.
    /// </summary>
    public void PartyInitializeUserCache()
    {
      // Checks.
      this.CheckConnection();
      // Rebuilding the cache writes data, so an open write transaction is required first.
      this.CheckOpenWriteTransactionToInteract();

      SqlConnection coCon = this.NewConnection();
      try
      {
        SqlCommand coCmd = this.NewStoredProcCommand(coCon, "up_spdm_user_cache_initialize");

        this.OpenConnection(coCon);
        // The command timeout is raised after opening because the rebuild may run longer than a
        // plain query.
        this.InitTransactionTimeoutToDefault(coCmd);
        coCmd.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        // IceNetRuntimeException thrown by ThrowHelper is not to be catched here.
        throw;
      }
      catch (DatabaseImplException)
      {
        // No need to wrap DatabaseImplException issued by our DbApiSql impl methods.
        throw;
      }
      catch (Exception theEx)
      {
        DbApiSql.SqlExceptionHandler(theEx);
      }
      finally
      {
        this.CloseConnection(coCon);
      }
    }

    /// <summary>
    /// Reads profile details by its identifier.
    /// </summary>
    /// <param name="id">
    /// The profile's identifier.
    /// </param>
    /// <returns>
    /// Profile details.
    /// </returns>
    internal PartyRecord GetPartyDetailsById(string id)
    {
      bool isFound;
      PartyRecord sParty;

      this.PartyGetDetails(id, out isFound, out sParty);
      if (!isFound)
      {
        // Turns the not-found flag into the missing-party error, so callers of this helper never
        // see an empty record.
        ThrowHelper.ThrowFatalPartyDoesNotExist(null, id);
      }

      return sParty;
    }

    // SYSTEM AUTH

    /// <summary>
    /// Create an authorization
    /// </summary>
    /// <param name="name">
    /// Name of the profile.
    /// </param>
    /// <param name="description">
    /// Profile description.
    /// </param>
    /// <param name="id">
    /// The created profile's identifier.
    /// </param>
    public void SysAuthCreate(string name, string description, out string id)
    {
      // Checks.
      this.CheckConnection();
      ThrowHelper.CheckStringArgument("name", name, true);
      ThrowHelper.CheckArgumentNotNull("description", description);
      // The namespace check below runs after argument and transaction checks, so bad arguments are
      // reported first.
      this.CheckOpenWriteTransactionToInteract();

      // Checks.
      if (name.StartsWith("System."))
      {
        ThrowHelper.ThrowFatalCannotModifySystemAuthItem(null, "Cannot create profiles in namespace 'System'");
      }

      // Empty until the insert succeeds.
      id = "";

      SqlConnection coCon = this.NewConnection();
      try
      {
        SqlCommand coCmd = this.NewStoredProcCommand(coCon, "up_spdm_sys_auth_create");
        SqlParameter parName = this.BindParameterIn(coCmd, "@name", xsbynebqtoqj, name);
        SqlParameter parDescr = this.BindParameterIn(coCmd, "@descr", xsbynebqtoqm, description);
        SqlParameter parId = this.BindParameter(coCmd, "@id", xsbynebqtoqi);

        this.OpenConnection(coCon);
        coCmd.ExecuteNonQuery();

        // The procedure returns the new identifier as an output integer; it is handed back as an
        // invariant-culture string like all ids here.
        id = ((int)parId.Value).ToString(CultureInfo.InvariantCulture);
      }
      catch (IceNetRuntimeException)
      {
        // IceNetRuntimeException thrown by ThrowHelper is not to be catched here.
        throw;
      }
      catch (DatabaseImplException)
      {
        // No need to wrap DatabaseImplException issued by our DbApiSql impl methods.
        throw;
      }
      catch (Exception theEx)
      {
        // A duplicate-name failure from the procedure is turned into its own error before the
        // generic handler gets a chance to wrap it.
        DbApiSql.RaiseThrowErrorDataFor_ExceptionForSqlExceptionError(theEx,
          "PDTX_ADM_FNCTN_AEX", () => new SqlExceptionErrorDataPayload(new SqlExceptionErrorData(theEx)));
        DbApiSql.SqlExceptionHandler(theEx);
      }
      finally
      {
        this.CloseConnection(coCon);
      }
    }

    /// <summary>
    /// Updates profile's details.
    /// </summary>
    /// <param name="id">
    /// The profile's identifier.
    /// </param>
    /// <param name="name">
    /// Name of the profile.
    /// </param>
    /// <param name="description">
    /// Profile description.
    /// </param>
    public void SysAuthUpdate(string id, string name, string description)
    {
      // Checks.
      this.CheckConnection();
      ThrowHelper.CheckStringArgument("id", id, true);
      ThrowHelper.CheckStringArgument("name", name, true);
      ThrowHelper.CheckArgumentNotNull("description", description);
      this.CheckOpenWriteTransactionToInteract();

      // Additional checks
      bool isFound;
      SysAuthItemRecord currentValue;
      // The existence lookup runs before the namespace check because the check needs the stored
      // name; on not found the throw helper ends the method before currentValue is read.
      this.SysAuthGetDetails(id, out isFound, out currentValue);
      if (!isFound)
      {
        ThrowHelper.ThrowFatalSysAuthItemDoesNotExist(null, id);
      }
      // Both the new name and the stored name are checked: renaming into the System namespace and
      // renaming a built-in entry out of it are both refused.
      if (name.StartsWith("System.") || currentValue.Name.StartsWith("System."))
      {
        ThrowHelper.ThrowFatalCannotModifySystemAuthItem(null, "Cannot modify profiles in namespace 'System'");
      }

      # region DB Stuff
      // SysAuthGetDetails already returned found for this id, so it converts; the throwing
      // overload only guards a mismatch between the two conversions.
      int iId = DbApiSql.TryConvertIdToInt(id, ThrowHelper.ThrowFatalSysAuthItemDoesNotExist);

      SqlConnection coCon = this.NewConnection();
      try
      {
        SqlCommand coCmd = this.NewStoredProcCommand(coCon, "up_spdm_sys_auth_update");
        SqlParameter parId = this.BindParameterIn(coCmd, "@id", xsbynebqtoqi, iId);
        SqlParameter parName = this.BindParameterIn(coCmd, "@name", xsbynebqtoqj, name);
        SqlParameter parDescr = this.BindParameterIn(coCmd, "@descr", xsbynebqtoqm, description);

        this.OpenConnection(coCon);
        coCmd.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        // IceNetRuntimeException thrown by ThrowHelper is not to be catched here.
        throw;
      }
      catch (DatabaseImplException)
      {
        // No need to wrap DatabaseImplException issued by our DbApiSql impl methods.
        throw;
      }
      catch (Exception theEx)
      {
        // Each call maps the named SQL error to a typed exception and throws if it matches; only
        // when neither matches does the generic handler run, so these must stay before it.
        DbApiSql.RaiseThrowErrorDataFor_ExceptionForSqlExceptionError(theEx,
          "PDTX_ADM_FNCTN_NEX", () => new SqlExceptionErrorDataPayload(new SqlExceptionErrorData(theEx)));
        DbApiSql.RaiseThrowErrorDataFor_ExceptionForSqlExceptionError(theEx,
          "PDTX_ADM_FNCTN_AEX", () => new SqlExceptionErrorDataPayload(new SqlExceptionErrorData(theEx)));
        DbApiSql.SqlExceptionHandler(theEx);
      }
      finally
      {
        this.CloseConnection(coCon);
      }
    # endregion DB Stuff
    }

    /// <summary>
    /// Deletes a profile.
    /// </summary>
    /// <param name="id">
    /// The profile's identifier.
    /// </param>
    public void SysAuthDelete(string id)
    {
      // Checks.
      this.CheckConnection();
      ThrowHelper.CheckStringArgument("id", id, true);
      this.CheckOpenWriteTransactionToInteract();

      // Additional checks
      bool isFound;
      SysAuthItemRecord currentValue;
      this.SysAuthGetDetails(id, out isFound, out currentValue);
      if (!isFound)
      {
        ThrowHelper.ThrowFatalSysAuthItemDoesNotExist(null, id);
      }
      // Built-in entries are recognised only by the stored name's prefix, so deleting them is
      // refused before any database call.
      if (currentValue.Name.StartsWith("System."))
      {
        ThrowHelper.ThrowFatalCannotModifySystemAuthItem(null, "Cannot delete profiles in namespace 'System'");
      }

      # region DB Stuff
      int iId = DbApiSql.TryConvertIdToInt(id, ThrowHelper.ThrowFatalSysAuthItemDoesNotExist);

      SqlConnection coCon = this.NewConnection();
      try
      {
        SqlCommand coCmd = this.NewStoredProcCommand(coCon, "up_spdm_sys_auth_delete");
        SqlParameter parId = this.BindParameterIn(coCmd, "@id", xsbynebqtoqi, iId);

        this.OpenConnection(coCon);
        coCmd.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        // IceNetRuntimeException thrown by ThrowHelper is not to be catched here.
        throw;
      }
      catch (DatabaseImplException)
      {
        // No need to wrap DatabaseImplException issued by our DbApiSql impl methods.
        throw;
      }
      catch (Exception theEx)
      {
        // A not-found error raised by the procedure, for a row removed after the lookup above,
        // becomes the typed does-not-exist error.
        DbApiSql.RaiseThrowErrorDataFor_ExceptionForSqlExceptionError(theEx,
          "PDTX_ADM_FNCTN_NEX", () => new SqlExceptionErrorDataPayload(new SqlExceptionErrorData(theEx)));
        DbApiSql.SqlExceptionHandler(theEx);
      }
      finally
      {
        this.CloseConnection(coCon);
      }
    # endregion DB Stuff
    }

    /// <summary>
    /// Gets the list of authorization auth_item records.
    /// </summary>
    /// <param name="aAuthItems">
    /// List of profiles.
    /// </param>
    public void SysAuthGetList(out SysAuthItemRecord[] aAuthItems)
    {
      // Checks.
      this.CheckConnection();

      List<SysAuthItemRecord> authItems = new List<SysAuthItemRecord>();

      SqlConnection coCon = this.NewConnection();
      try
      {
        SqlCommand coCmd = this.NewStoredProcCommand(coCon, "up_spdm_sys_auth_getlist");

        this.OpenConnection(coCon);
        using (SqlDataReader coDr = coCmd.ExecuteReader())
        {
          while (coDr.Read())
          {
            SysAuthItemRecord sAuthRec = new SysAuthItemRecord();
            sAuthRec.Id = coDr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            sAuthRec.Name = coDr.GetString(1);
            sAuthRec.Description = coDr.GetString(2);
            authItems.Add(sAuthRec);
          }
        }
      }
      catch (IceNetRuntimeException)
      {
        // IceNetRuntimeException thrown by ThrowHelper is not to be catched here.
        throw;
      }
      catch (DatabaseImplException)
      {
        // No need to wrap DatabaseImplException issued by our DbApiSql impl methods.
        throw;
      }
      catch (Exception theEx)
      {
        DbApiSql.SqlExceptionHandler(theEx);
      }
      finally
      {
        this.CloseConnection(coCon);
      }

      aAuthItems = authItems.ToArray();
    }

    /// <summary>Reads an authorization item's details by its identifier.</summary>
    /// <param name="id">The item's identifier.</param>
    /// <param name="isFound">Whether the item exists.</param>
    /// <param name="sRecord">Item details.</param>
    public void SysAuthGetDetails(string id, out bool isFound, out SysAuthItemRecord sRecord)
    {
      // Checks.
      this.CheckConnection();
      ThrowHelper.CheckStringArgument("id", id, true);
      
      isFound = false;
      sRecord = new SysAuthItemRecord();

      int recordId;
      // Same rule as for parties: a non-integer id means not found, with no database round trip.
      bool isIntConverted = DbApiSql.TryConvertIdToInt(id, out recordId);
      if (!isIntConverted)
      {
        return;
      }

      SqlConnection coCon = this.NewConnection();
      try
      {
        SqlCommand coCmd = this.NewStoredProcCommand(coCon, "up_spdm_sys_auth_getdetail");
        SqlParameter parId = this.BindParameterIn(coCmd, "@id", xsbynebqtoqi, recordId);
        SqlParameter parName = this.BindParameter(coCmd, "@name", xsbynebqtoqj);
        SqlParameter parDescr = this.BindParameter(coCmd, "@descr", xsbynebqtoqm);

        this.OpenConnection(coCon);
        coCmd.ExecuteNonQuery();

        // Extract output
        isFound = !Convert.IsDBNull(parName.Value);
        if (isFound)
        {
          // The caller's string is kept as the id since it converted to the looked-up integer.
          sRecord.Id = id;
          sRecord.Name = (string)parName.Value;
          sRecord.Description = (string)parDescr.Value;
        }
      }
      catch (IceNetRuntimeException)
      {
        // IceNetRuntimeException thrown by ThrowHelper is not to be catched here.
        throw;
      }
      catch (DatabaseImplException)
      {
        // No need to wrap DatabaseImplException issued by our DbApiSql impl methods.
        throw;
      }
      catch (Exception theEx)
      {
        DbApiSql.SqlExceptionHandler(theEx);
      }
      finally
      {
        this.CloseConnection(coCon);
      }
    }
  }
}
