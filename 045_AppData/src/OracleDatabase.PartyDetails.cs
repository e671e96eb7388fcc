using System;
using System.Collections.Generic;
using System.Globalization;

using System.Data;
using System.Data.OracleClient;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace App.Data
{
  /// <summary>
  /// This class implements the access to the underlying Oracle database.
  /// </summary>
  ///  
  public partial class OracleDatabase : IDatabase, ICommandFactory
  {
    /// <summary>
    /// <b>PartyGetDetails</b> implements the functionality of getting the details of a Party using the Id (required input)
    /// as search criteria 
    /// <p>
    /// Method from interface <code>IDatabase</code>
    /// </p>
    /// </summary>
    /// <param name="id">Identification of the Party to retrieve (in)</param>
    /// <param name="isFound">Party found indicator (out)</param>
    /// <param name="sParty">Record for Party details (out)</param>
    /// 
    public void PartyGetDetails(string id, out bool isFound, out PartyRecord sParty)
    {
      TraceCaller();

      // Validate mandatory parameter
      ArgumentChecker.RequireArgument("id", id, true);

      isFound = false;
      sParty = new PartyRecord();

      int iId;
      // A non-numeric id cannot match any party, so the call returns not found instead of raising
      // an argument error.
      if (!ModelDbMappings.TryParseInt(id, out iId)) { return; }

      OracleConnection oDBConnection = CreateConnection();
      try
      {
        // Create and parameterize command
        OracleCommand oCommand = CreateStoredProcedureCommand(oDBConnection, "spdm_procs.up_spdm_party_getdetail");
        OracleParameter oP2_OutputId = AddInputParameter(oCommand, "p_id", IdParam, iId);
        OracleParameter oP2_OutputName = AddOutputParameter(oCommand, "p_name", NameParam2);
        OracleParameter oP2_OutputPartyType = AddOutputParameter(oCommand, "p_pty_type", PartyTypeParam);
        OracleParameter oP2_OutputDescr = AddOutputParameter(oCommand, "p_descr", DescriptionParam);
        OracleParameter oP2_OutputExternalId = AddOutputParameter(oCommand, "p_externalid", ExternalIdParam);
        OracleParameter oP2_OutputPasswordHash = AddOutputParameter(oCommand, "p_pwdhash", PwdHashParam);
        OracleParameter oP2_OutputPasswordSalt = AddOutputParameter(oCommand, "p_pwdsalt", PwdSaltParam);
        OracleParameter oP2_OutputIsInactive = AddOutputParameter(oCommand, "p_is_inactive", FlagParam);
        OracleParameter oP2_OutputLastActiveOn = AddOutputParameter(oCommand, "p_lastactive", DateParam); 
        OracleParameter oP2_CreatedBy = AddOutputParameter(oCommand, "p_crtd_by", NameParam2);
        OracleParameter oP2_CreatedOn = AddOutputParameter(oCommand, "p_crtd_on", DateParam);
        OracleParameter oP2_ChangedBy = AddOutputParameter(oCommand, "p_mdfd_by", NameParam2);
        OracleParameter oP2_ChangedOn = AddOutputParameter(oCommand, "p_mdfd_on", DateParam);

        // Execute command
        OpenConnectionInternal(oDBConnection);
        oCommand.ExecuteNonQuery();

        // The stored procedure leaves every output NULL when no row matches, so a NULL party type
        // is the not-found signal; the other fields are only read after this test because the
        // unconditional casts below would fail on DBNull.
        isFound = !Convert.IsDBNull(oP2_OutputPartyType.Value);
        if (isFound)
        {
          // The id is formatted with the invariant culture so the string round-trips through the
          // integer parsing used on input.
          sParty.Id = ((int)oP2_OutputId.Value).ToString(CultureInfo.InvariantCulture);
          sParty.Name = (string)oP2_OutputName.Value;
          // The party type arrives padded with trailing blanks, so it is trimmed before parsing.
          sParty.PartyType = ModelDbMappings.ParsePartyType(((string)oP2_OutputPartyType.Value).TrimEnd());
          sParty.Description = Convert.IsDBNull(oP2_OutputDescr.Value) ? "" : (string)oP2_OutputDescr.Value;
          sParty.ExternalId = Convert.IsDBNull(oP2_OutputExternalId.Value) ? "" : (string)oP2_OutputExternalId.Value;
          sParty.PasswordHash = Convert.IsDBNull(oP2_OutputPasswordHash.Value) ? "" : (string)oP2_OutputPasswordHash.Value;
          sParty.PasswordSalt = Convert.IsDBNull(oP2_OutputPasswordSalt.Value) ? "" : (string)oP2_OutputPasswordSalt.Value;
          // The flag maps any non-zero value to inactive; only 0 means active.
          sParty.IsInactive = ((int)oP2_OutputIsInactive.Value) != 0 ? true : false;
          sParty.LastActiveOn = DateConverter.NormalizeDate((DateTime)oP2_OutputLastActiveOn.Value);
          sParty.CreatedBy = (string)oP2_CreatedBy.Value;
          sParty.CreatedOn = DateConverter.NormalizeDate((DateTime)oP2_CreatedOn.Value);
          sParty.ChangedBy = (string)oP2_ChangedBy.Value;
          sParty.ChangedOn = DateConverter.NormalizeDate((DateTime)oP2_ChangedOn.Value);
        }
      }
      // Exception treatment
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        // Other exceptions are translated by the shared handler, while the two library exception
        // types pass through unchanged.
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        // Close DB connection
        ReleaseConnectionInternal(oDBConnection);
      }
    }


    /// <summary>
    /// <b>PartyGetDetailsByName</b> implements the functionality of getting the details of a Party using the Name (required input)
    /// as search criteria 
    /// <p>
    /// Method from interface <code>IDatabase</code>
    /// </p>
    /// </summary>
    /// <param name="name">Name of the Party to retrieve (in)</param>
    /// <param name="isFound">Party found indicator (out)</param>
    /// <param name="sParty">Record for Party details (out)</param>
    /// 
    public void PartyGetDetailsByName(string name, out bool isFound, out PartyRecord sParty)
    {
      TraceCaller();

      // Validate mandatory parameter
      ArgumentChecker.RequireArgument("name", name, true);

      isFound = false;
      sParty = new PartyRecord();

      OracleConnection oDBConnection = CreateConnection();
      try
      {
        // Create and parameterize command

        OracleCommand oCommand = CreateStoredProcedureCommand(oDBConnection, "spdm_procs.up_spdm_party_getdetail_byname");
        OracleParameter oP2_OutputId = AddOutputParameter(oCommand, "p_id", IdParam);
        OracleParameter oP2_OutputName = AddInputParameter(oCommand, "p_name", NameParam2, name);
        OracleParameter oP2_OutputPartyType = AddOutputParameter(oCommand, "p_pty_type", PartyTypeParam);
        OracleParameter oP2_OutputDescr = AddOutputParameter(oCommand, "p_descr", DescriptionParam);
        OracleParameter oP2_OutputExternalId = AddOutputParameter(oCommand, "p_externalid", ExternalIdParam);
        OracleParameter oP2_OutputPasswordHash = AddOutputParameter(oCommand, "p_pwdhash", PwdHashParam);
        OracleParameter oP2_OutputPasswordSalt = AddOutputParameter(oCommand, "p_pwdsalt", PwdSaltParam);
        OracleParameter oP2_OutputIsInactive = AddOutputParameter(oCommand, "p_is_inactive", FlagParam);
        OracleParameter oP2_OutputLastActiveOn = AddOutputParameter(oCommand, "p_lastactive", DateParam);
        OracleParameter oP2_CreatedBy = AddOutputParameter(oCommand, "p_crtd_by", NameParam2);
        OracleParameter oP2_CreatedOn = AddOutputParameter(oCommand, "p_crtd_on", DateParam);
        OracleParameter oP2_ChangedBy = AddOutputParameter(oCommand, "p_mdfd_by", NameParam2);
        OracleParameter oP2_ChangedOn = AddOutputParameter(oCommand, "p_mdfd_on", DateParam);

        // Execute command
        OpenConnectionInternal(oDBConnection);
        oCommand.ExecuteNonQuery();

        // A NULL party type means no party carries this name; the casts below assume a found row
        // and would throw on DBNull otherwise.
        isFound = !Convert.IsDBNull(oP2_OutputPartyType.Value);
        if (isFound)
        {
          sParty.Id = ((int)oP2_OutputId.Value).ToString(CultureInfo.InvariantCulture);
          // The name is read back from the parameter after execution, so the stored value replaces
          // the one passed in.
          sParty.Name = (string)oP2_OutputName.Value;
          // The party type is trimmed of trailing blanks before parsing, as in PartyGetDetails.
          sParty.PartyType = ModelDbMappings.ParsePartyType(((string)oP2_OutputPartyType.Value).TrimEnd());
          sParty.Description = Convert.IsDBNull(oP2_OutputDescr.Value) ? "" : (string)oP2_OutputDescr.Value;
          sParty.ExternalId = Convert.IsDBNull(oP2_OutputExternalId.Value) ? "" : (string)oP2_OutputExternalId.Value;
          sParty.PasswordHash = Convert.IsDBNull(oP2_OutputPasswordHash.Value) ? "" : (string)oP2_OutputPasswordHash.Value;
          sParty.PasswordSalt = Convert.IsDBNull(oP2_OutputPasswordSalt.Value) ? "" : (string)oP2_OutputPasswordSalt.Value;
          sParty.IsInactive = ((int)oP2_OutputIsInactive.Value) != 0 ? true : false;
          sParty.LastActiveOn = DateConverter.NormalizeDate((DateTime)oP2_OutputLastActiveOn.Value);
          sParty.CreatedBy = (string)oP2_CreatedBy.Value;
          sParty.CreatedOn = DateConverter.NormalizeDate((DateTime)oP2_CreatedOn.Value);
          sParty.ChangedBy = (string)oP2_ChangedBy.Value;
          sParty.ChangedOn = DateConverter.NormalizeDate((DateTime)oP2_ChangedOn.Value);
        }
      }
      // Exception treatment
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        // Close DB connection
        ReleaseConnectionInternal(oDBConnection);
      }
    }


    /// <summary>
    /// <b>PartyGetList</b> implements the functionality of getting a list of Parties
    /// <p>
    /// Besides filtering by PartyRole it is also possible to filter by base PartyId to return the Super- or Subordinated
    /// Parties information
    /// </p>
    /// Method from interface <code>IDatabase</code>
    /// </summary>
    /// <param name="partyRole">Type of Parties to retrieve, using the PartyRole constant (in)</param>
    /// <param name="basePartyId">Identification of a base Party to retrieve all Super- or Subordinated Parties,
    ///                           empty means no filter (in)</param>
    /// <param name="aParties">Array for Party records (out)</param>
    /// 
    public void PartyGetList(PartyRole partyRole, string basePartyId, out PartyRecord[] aParties)
    {
      TraceCaller(); 

      // Validate optional parameter
      ArgumentChecker.RequireArgument("basePartyId", basePartyId, false);

      aParties = null;

      // Parse base Party Id
      int baseInternalPartyId = -1;
      // Only the hierarchy roles use a base party; for every other role the id stays -1 and a
      // non-numeric basePartyId is never parsed.
      if ((partyRole == PartyRole.Subordinated)
        || (partyRole == PartyRole.Superordinated))
      {
        // An unparsable id goes to the error policy; whether execution continues afterwards
        // depends on that policy.
        baseInternalPartyId = ModelDbMappings.ParseIntOrNotify(basePartyId, ArgumentChecker.ErrorPolicy);
      }

      OracleConnection oDBConnection = CreateConnection();
      try
      {
        // Translate PartyRole for use in command
        string partyRoleTLA = "";
        // These strings must match the role codes the stored procedure accepts; a role not listed
        // here is sent as an empty string.
        switch (partyRole)
        {
          case PartyRole.All:
            partyRoleTLA = "ALL";
            break;

          case PartyRole.User:
            partyRoleTLA = "USERS";
            break;

          case PartyRole.Team:
            partyRoleTLA = "TEAMS";
            break;

          case PartyRole.Group:
            partyRoleTLA = "GROUPS";
            break;

          case PartyRole.UserRoles:
            partyRoleTLA = "ROLES";
            break;

          case PartyRole.Superordinated:
            partyRoleTLA = "SUPER";
            break;

          case PartyRole.Subordinated:
            partyRoleTLA = "SUB";
            break;
        };

        // Create and parameterize command
        OracleCommand oCommand = CreateStoredProcedureCommand(oDBConnection, "spdm_procs.up_spdm_party_getlist");
        AddInputParameter(oCommand, "p_role", RoleParam, partyRoleTLA);
        AddInputParameter(oCommand, "p_basepartyid", IdParam, baseInternalPartyId);
        AddOutputParameter(oCommand, "io_cursor", CursorParam);
        // Execute command
        List<PartyRecord> lParties = new List<PartyRecord>();
        OpenConnectionInternal(oDBConnection);
        using (OracleDataReader oReader = oCommand.ExecuteReader())
        {
          // Column order follows the procedure's cursor: id, name, type, description, external id,
          // hash, salt, inactive flag, last active, creator, creation date, modifier, modification
          // date.
          while (oReader.Read())
          {
            PartyRecord sParty = new PartyRecord();
            sParty.Id = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            sParty.Name = oReader.GetString(1);
            // The type column is blank-padded like the output parameter in PartyGetDetails, hence
            // the TrimEnd.
            sParty.PartyType = ModelDbMappings.ParsePartyType(oReader.GetString(2).TrimEnd());
            sParty.Description = oReader.IsDBNull(3) ? "" : oReader.GetString(3);
            sParty.ExternalId = oReader.IsDBNull(4) ? "" : oReader.GetString(4);
            sParty.PasswordHash = oReader.IsDBNull(5) ? "" : oReader.GetString(5);
            sParty.PasswordSalt = oReader.IsDBNull(6) ? "" : oReader.GetString(6);
            sParty.IsInactive = oReader.GetInt32(7) != 0 ? true : false;
            sParty.LastActiveOn = DateConverter.NormalizeDate(oReader.GetDateTime(8));
            sParty.CreatedBy = oReader.GetString(9);
            sParty.CreatedOn = DateConverter.NormalizeDate(oReader.GetDateTime(10));
            sParty.ChangedBy = oReader.GetString(11);
            sParty.ChangedOn = DateConverter.NormalizeDate(oReader.GetDateTime(12));
            lParties.Add(sParty);
          }
        }
        // The array is assigned only after every row is read, so a failure part way leaves
        // aParties null rather than partial.
        aParties = lParties.ToArray();
      }
      // Exception treatment
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        // Close DB connection
        ReleaseConnectionInternal(oDBConnection);
      }
    }


    /// <summary>
    /// <b>PartyGetListHistoric</b> implements the functionality of getting a list of historic Parties, i.e. Parties
    /// for which profile data still exists but that are no longer in use. 
    /// <p>
    /// Method from interface <code>IDatabase</code>
    /// </p>
    /// </summary>
    /// <param name="aHistoricParties">Array for historic Party entries (out)</param>
    /// 
    public void PartyGetListHistoric(out HistoricPartyEntry[] aHistoricParties)
    {
      TraceCaller();

      List<HistoricPartyEntry> lHistoricParties = new List<HistoricPartyEntry>();

      OracleConnection oDBConnection = CreateConnection();
      try
      {
        // Create command
        OracleCommand oCommand = CreateCommand(oDBConnection);
        // Historic parties are those with a row in t_partyinfo but no matching id in t_party.
        oCommand.CommandText = "SELECT c_id, c_name, c_descr FROM t_partyinfo pi WHERE c_id NOT IN ( SELECT c_id FROM t_party )";            
        // Execute command
        OpenConnectionInternal(oDBConnection);
        using (OracleDataReader oReader = oCommand.ExecuteReader())
        {
          while (oReader.Read())
          {
            HistoricPartyEntry sHistoricParty = new HistoricPartyEntry();
            sHistoricParty.Id = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            sHistoricParty.Name = oReader.GetString(1);
            sHistoricParty.Description = oReader.IsDBNull(2) ? "" : oReader.GetString(2);
            lHistoricParties.Add(sHistoricParty);
          }
        }
      }
      // Exception treatment
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        // Close DB connection
        ReleaseConnectionInternal(oDBConnection);
      }

      // Assigned after the finally block, so the result is an empty array, not null, when the
      // query yields no rows or a handled exception is swallowed.
      aHistoricParties = lHistoricParties.ToArray();
    }


    /// <summary>
    /// <b>PartyGetAuths</b> implements the functionality of getting a list of Authorizations for a particular Party
    /// using the Id (required input) as search criteria 
    /// <p>
    /// Method from interface <code>IDatabase</code>
    /// </p>
    /// </summary>
    /// <param name="id">Identification of the Party to retrieve (in)</param>
    /// <param name="itemType">Type of the authorized items (in)</param>
    /// <param name="aAuthorizations">Array for Authorization records (out)</param>
    /// 
    public void PartyGetAuths(string id, AuthorizedItemType itemType, out AuthRecord[] aAuthorizations)
    {
      TraceCaller();

      // Validate mandatory parameter
      ArgumentChecker.RequireArgument("id", id, true);
      int iId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ErrorPolicy);

      List<AuthRecord> lAuths = new List<AuthRecord>();

      OracleConnection oDBConnection = CreateConnection();
      try
      {
        // Create and parameterize command
        OracleCommand oCommand = CreateStoredProcedureCommand(oDBConnection, "spdm_procs.up_spdm_party_get_auths");
        AddInputParameter(oCommand, "p_partyid", IdParam, iId);
        AddInputParameter(oCommand, "p_itemtype", ItemTypeParam, ModelDbMappings.FormatAuthorizedItemType(itemType));
        AddOutputParameter(oCommand, "io_cursor", CursorParam);

        // Execute command
        OpenConnectionInternal(oDBConnection);
        using (OracleDataReader oReader = oCommand.ExecuteReader())
        {
          while (oReader.Read())
          {
            AuthRecord sAuth = new AuthRecord();
            // The party id is taken from the argument rather than the cursor, whose column 0 is
            // skipped.
            sAuth.PartyId = id;
            sAuth.PartyName = oReader.GetString(1);
            sAuth.PartyType = ModelDbMappings.ParsePartyType(oReader.GetString(2).TrimEnd());
            // Every returned record carries the requested item type, since the procedure filters
            // by it.
            sAuth.ItemType = itemType;
            sAuth.ItemId = oReader.GetInt32(3).ToString(CultureInfo.InvariantCulture);
            sAuth.Authorization = oReader.GetInt32(4);
            lAuths.Add(sAuth);
          }
        }
      }
      // Exception treatment
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        // Close DB connection
        ReleaseConnectionInternal(oDBConnection);
      }

      // As in PartyGetListHistoric, this yields an empty array rather than null when nothing is
      // read.
      aAuthorizations = lAuths.ToArray();
    }


    /// <summary>
    /// <b>PartyGetUserCache</b> implements the functionality of getting the cached mapping of User Ids to Party Ids
    /// <p>
    /// Method from interface <code>IDatabase</code>
    /// </p>
    /// </summary>
    /// <param name="aUserCache">Array for User cache records (out)</param>
    /// 
    public void PartyGetUserCache(out UserCacheRecord[] aUserCache)
    {
      TraceCaller();

      aUserCache = null;

      OracleConnection oDBConnection = CreateConnection();
      try
      {
        // Create and parameterize command
        OracleCommand oCommand = CreateStoredProcedureCommand(oDBConnection, "spdm_procs.up_spdm_party_get_user_cache");
        AddOutputParameter(oCommand, "io_cursor", CursorParam);

        // Execute command
        List<UserCacheRecord> lUserCache = new List<UserCacheRecord>();
        OpenConnectionInternal(oDBConnection);
        using (OracleDataReader oReader = oCommand.ExecuteReader())
        {
          while (oReader.Read())
          {
            UserCacheRecord sUser = new UserCacheRecord();
            sUser.UserId = oReader.GetString(0);
            sUser.PartyId = oReader.GetString(1);
            lUserCache.Add(sUser);
          }
        }
        // Unlike the other list methods, this result stays null if reading fails and the exception
        // handler does not throw.
        aUserCache = lUserCache.ToArray();
      }
      // Exception treatment
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        // Close DB connection
        ReleaseConnectionInternal(oDBConnection);
      }
    }


    /// <summary>
    /// <b>PartyInitializeUserCache</b> implements the functionality of initializing the cached mapping of User Ids
    /// to Party Ids.
    /// <p>
    /// Method from interface <code>IDatabase</code>
    /// </p>
    /// </summary>
    public void PartyInitializeUserCache()
    {
      TraceCaller();

      // Check for required transaction
      RequireActiveTransaction();

      OracleConnection oDBConnection = CreateConnection();
      try
      {
        // Create command
        OracleCommand oCommand = CreateStoredProcedureCommand(oDBConnection, "spdm_procs.up_spdm_user_cache_initialize");
        OpenConnectionInternal(oDBConnection);
        oCommand.ExecuteNonQuery();
      }
      // Exception treatment
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        // Close DB connection
        ReleaseConnectionInternal(oDBConnection);
      }
    }
    
    // ----------- SYSTEM RELATED -------------------------
    /// <summary>
    /// Returns the Party with the given Id, failing when it does not exist
    /// </summary>
    /// 
    internal PartyRecord FindPartyOrFail(string partyId)
    {
      bool bPartyFound;
      PartyRecord sParty;
      PartyGetDetails(partyId, out bPartyFound, out sParty);
      if (!bPartyFound)
      {
        // The error policy is handed the id that was not found; null is passed as the exception
        // because there is none.
        ArgumentChecker.ErrorPolicy(null, partyId);
      }
      // Returns the empty record from PartyGetDetails if the error policy does not throw.
      return sParty;
    }


    /// <summary>
    /// <b>SysAuthCreate</b> implements the functionality of creating a new System Authorization with name and
    /// description passed with return of the created object Id
    /// <p>
    /// Method from interface <code>IDatabase</code>
    /// </p>
    /// </summary>
    /// <param name="name">Name of the new System Authorization, unique for each entry (in)</param>
    /// <param name="description">Description of the new System Authorization (in)</param>
    /// <param name="id">Identification of the new System Authorization (out)</param>
    /// 
    public void SysAuthCreate(string name, string description, out string id)
    {
      TraceCaller();

      // Validate parameters
      ArgumentChecker.RequireArgument("name", name, true);
      // Description is checked through the object overload, unlike name which is required with the
      // flag set.
      ArgumentChecker.RequireArgument("description", (object)description);

      // Check for required transaction
      RequireActiveTransaction();
      
      // Validate name against reserved names
      if (name.StartsWith("System."))
      {
        ArgumentChecker.ThrowValidationError(null, "Cannot create profiles in namespace 'System'");
      }

      id = "";

      OracleConnection oDBConnection = CreateConnection();
      try
      {
        // Create and parameterize command
        OracleCommand oCommand = CreateStoredProcedureCommand(oDBConnection, "spdm_procs.up_spdm_sys_auth_create");
        AddInputParameter(oCommand, "p_name", NameParam, name);
        AddInputParameter(oCommand, "p_descr", DescriptionParam, description);
        OracleParameter oP2_OutputId = AddOutputParameter(oCommand, "p_id", IdParam);

        // Execute command
        OpenConnectionInternal(oDBConnection);
        oCommand.ExecuteNonQuery();
        // The new id is only available after execution through the output parameter.
        id = ((int)oP2_OutputId.Value).ToString(CultureInfo.InvariantCulture);
      }
      // Exception treatment
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        // Known Oracle error codes, such as a duplicate name, are mapped first to the argument
        // error policy for this name; anything else falls through to the general handler.
        ModelDbMappings.HandleOracleError(ex, ErrorCode, () => ArgumentChecker.ErrorPolicy(ex, name));
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        // Close DB connection
        ReleaseConnectionInternal(oDBConnection);
      }
    }
  }
}
