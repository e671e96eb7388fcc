/*
 * Reads and writes parties, party authorizations, the user-to-party cache and system authorization
 * profiles by calling stored procedures in the spdm_procs package, plus one plain SQL query. Most
 * methods follow the same path: validate arguments, get a connection, build a command with named
 * input and output parameters or an io_cursor ref cursor, open the connection, execute, and map
 * the results onto record objects. Exceptions already of type IceNetRuntimeException or
 * DatabaseImplException are rethrown unchanged, and every other exception goes to DbConversions,
 * while finally always releases the connection. Single-item lookups report absence through an
 * isFound out flag that is set from a null output parameter, never through an exception. Methods
 * that write call EnsureTransactionActive first. SysAuthUpdate and SysAuthDelete look the profile
 * up with SysAuthGetDetails before writing, and all three system-auth writers reject names in the
 * "System." namespace.
 */
using System;
using System.Data;
using System.Globalization;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory
{
    //
    //===================================================
    //                 Manage Parties
    //===================================================
    //

	public void PartyGetDetailsByName(string name, out bool isFound, out PartyRecord sParty)
	{
        LogCallerIfDebugEnabled();

        // The name is the only input to the lookup procedure, so it is validated before any
        // database work starts.
        ArgumentValidator.CheckParameterStringValue("name", name, true);

        // Defaults.
        isFound = false;
        // The out record starts out empty, so a caller gets a non-null record even when isFound
        // ends up false.
        sParty = new PartyRecord();

        // --------------
        // Get DB-Records
        // --------------
        {
            // The connection is fetched outside the try block, so finally only runs, and only
            // releases it, once a connection was actually obtained.
            OracleConnection psqlc = GetConnection();

            try
            {
                // Only p_name is an input here; every other column of the party comes back through
                // its own output parameter.
                OracleCommand psqlcmd = CreateProcedureCommand(psqlc, "spdm_procs.up_spdm_party_getdetail_byname");
                OracleParameter paramOut_id = AddOutputParameter2(psqlcmd, "p_id", IdParam);
                OracleParameter paramIn_name = AddInputParameter2(psqlcmd, "p_name", UserNameParam, name);
                OracleParameter paramOut_pty_type = AddOutputParameter2(psqlcmd, "p_pty_type", FlagSpecB);
                OracleParameter paramOut_descr = AddOutputParameter2(psqlcmd, "p_descr", DescriptionParam);
                OracleParameter paramOut_externalid = AddOutputParameter2(psqlcmd, "p_externalid", BinarySpec256E);
                OracleParameter paramOut_pwdhash = AddOutputParameter2(psqlcmd, "p_pwdhash", ParamPwdHashType);
                OracleParameter paramOut_pwdsalt = AddOutputParameter2(psqlcmd, "p_pwdsalt", ParamPwdSaltType);
                OracleParameter paramOut_is_inactive = AddOutputParameter2(psqlcmd, "p_is_inactive", FlagParamType);
                OracleParameter paramOut_lastactive = AddOutputParameter2(psqlcmd, "p_lastactive", TimestampParam);
                OracleParameter paramOut_crtd_by = AddOutputParameter2(psqlcmd, "p_crtd_by", UserNameParam);
                OracleParameter paramOut_crtd_on = AddOutputParameter2(psqlcmd, "p_crtd_on", TimestampParam);
                OracleParameter paramOut_mdfd_by = AddOutputParameter2(psqlcmd, "p_mdfd_by", UserNameParam);
                OracleParameter paramOut_mdfd_on = AddOutputParameter2(psqlcmd, "p_mdfd_on", TimestampParam);

                // The connection is opened only after the command and all parameters are built,
                // right before the procedure runs.
                OpenConnection(psqlc);
                psqlcmd.ExecuteNonQuery();

                // Whether the party was found depends on p_pty_type alone. When it is non-null,
                // the id, inactive flag, creator, modifier and timestamps are cast with no null
                // checks, so the procedure must return them whenever the type is set.
                isFound = !Convert.IsDBNull(paramOut_pty_type.Value);
                if (isFound)
                {
                    // The integer key becomes a culture-independent string, so key 42 always
                    // becomes "42" whatever the thread culture is.
                    sParty.Id = ((int)paramOut_id.Value).ToString(CultureInfo.InvariantCulture);
                    // The name is read back from the input parameter, which is the name the caller
                    // passed in.
                    sParty.Name = (string)paramIn_name.Value;
                    // Trailing blanks are removed before parsing, so a space-padded type code
                    // parses the same as the unpadded code.
                    sParty.PartyType = DbConversions.ParsePartyType(((string)paramOut_pty_type.Value).TrimEnd());
                    // For each optional text column, a database null becomes an empty string, so
                    // callers never see null in these fields.
                    sParty.Description = Convert.IsDBNull(paramOut_descr.Value) ? "" : (string)paramOut_descr.Value;
                    sParty.ExternalId = Convert.IsDBNull(paramOut_externalid.Value) ? "" : (string)paramOut_externalid.Value;
                    sParty.PasswordHash = Convert.IsDBNull(paramOut_pwdhash.Value) ? "" : (string)paramOut_pwdhash.Value;
                    sParty.PasswordSalt = Convert.IsDBNull(paramOut_pwdsalt.Value) ? "" : (string)paramOut_pwdsalt.Value;
                    // Any nonzero flag value counts as inactive and only 0 counts as active; for
                    // example 1 or -1 both give true.
                    sParty.IsInactive = (int)paramOut_is_inactive.Value != 0 ? true : false;
                    // All timestamps go through DateConverter before being stored on the public
                    // record.
                    sParty.LastActiveOn = DateConverter.Convert_T_ISO8601_DateTimeToPublic((DateTime)paramOut_lastactive.Value);
                    sParty.CreatedBy = (string)paramOut_crtd_by.Value;
                    sParty.CreatedOn = DateConverter.Convert_T_ISO8601_DateTimeToPublic((DateTime)paramOut_crtd_on.Value);
                    sParty.ChangedBy = (string)paramOut_mdfd_by.Value;
                    sParty.ChangedOn = DateConverter.Convert_T_ISO8601_DateTimeToPublic((DateTime)paramOut_mdfd_on.Value);
                }
            }
            catch (IceNetRuntimeException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (DatabaseImplException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (Exception ex)
            {
                // Anything that is not already one of the two exception types above is passed to
                // DbConversions.HandleDatabaseException. The two typed catches keep those
                // exceptions out of this translation.
                DbConversions.HandleDatabaseException(ex);
            }
            finally
            {
                // Runs on success and after a rethrow alike, so the connection is returned on
                // every exit path.
                ReleaseConnection(psqlc);
            }
        }
	}

    public void PartyGetList(PartyRole partyRole, string basePartyId, out PartyRecord[] aParties)
    {
        LogCallerIfDebugEnabled();

        // The third argument here differs from the other checks in this file. basePartyId is only
        // parsed below for the Sub and Super roles.
        ArgumentValidator.CheckParameterStringValue("basePartyId", basePartyId, false);

        // Defaults.
        aParties = null;

        // -1 is the base party key sent to the procedure for every role that does not use a base
        // party.
        int pkeyBasePartyId = -1;

        // -----------------------
        // Check parameter values.
        // -----------------------
        if (partyRole == PartyRole.Sub || partyRole == PartyRole.Super)
        {
            // For Sub and Super the base id must parse as a numeric key; otherwise the
            // party-not-found exception is raised before any connection is taken.
            pkeyBasePartyId = DbConversions.ParseIdOrThrow(basePartyId, ArgumentValidator.Throw_IceNetDbPartyNotFoundException);
        }

        // --------------
        // Get DB-Records
        // --------------
        {
            OracleConnection psqlc = GetConnection();

            try
            {
                string sp_party_role;

                // Converts the role enum to the keyword the procedure expects, for example
                // PartyRole.Team gives "TEAMS". Any value not listed sends an empty string.
                switch (partyRole)
                {
                    case PartyRole.All: sp_party_role = "ALL"; break;
                    case PartyRole.User: sp_party_role = "USERS"; break;
                    case PartyRole.Team: sp_party_role = "TEAMS"; break;
                    case PartyRole.Group: sp_party_role = "GROUPS"; break;
                    case PartyRole.Role: sp_party_role = "ROLES"; break;
                    case PartyRole.Super: sp_party_role = "SUPER"; break;
                    case PartyRole.Sub: sp_party_role = "SUB"; break;
                    default: sp_party_role = ""; break;
                }

                OracleCommand psqlcmd = CreateProcedureCommand(psqlc, "spdm_procs.up_spdm_party_getlist");
                OracleParameter paramIn_role = AddInputParameter2(psqlcmd, "p_role", DateSpecD, sp_party_role);
                OracleParameter paramIn_basepartyid = AddInputParameter2(psqlcmd, "p_basepartyid", IdParam, pkeyBasePartyId);
                // The rows come back through the io_cursor ref-cursor output, and ExecuteReader
                // below reads that cursor.
                OracleParameter paramOut_cursor = AddOutputParameter2(psqlcmd, "io_cursor", CursorParam);

                List<PartyRecord> parties = new List<PartyRecord>();

                OpenConnection(psqlc);
                // The using block disposes the reader before the finally block releases the
                // connection.
                using (OracleDataReader psqlReader = psqlcmd.ExecuteReader())
                {
                    while (psqlReader.Read())
                    {
                        PartyRecord sParty = new PartyRecord();
                        // Column ordinals 0 to 12 must match the cursor's column order: id, name,
                        // type, description, external id, hash, salt, inactive flag, last active,
                        // created by/on, changed by/on.
                        sParty.Id = psqlReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sParty.Name = psqlReader.GetString(1);
                        sParty.PartyType = DbConversions.ParsePartyType(psqlReader.GetString(2).TrimEnd());
                        sParty.Description = psqlReader.IsDBNull(3) ? "" : psqlReader.GetString(3);
                        sParty.ExternalId = psqlReader.IsDBNull(4) ? "" : psqlReader.GetString(4);
                        sParty.PasswordHash = psqlReader.IsDBNull(5) ? "" : psqlReader.GetString(5);
                        sParty.PasswordSalt = psqlReader.IsDBNull(6) ? "" : psqlReader.GetString(6);
                        // As in the single lookup, any nonzero value means inactive.
                        sParty.IsInactive = psqlReader.GetInt32(7) != 0 ? true : false;
                        sParty.LastActiveOn = DateConverter.Convert_T_ISO8601_DateTimeToPublic(psqlReader.GetDateTime(8));
                        sParty.CreatedBy = psqlReader.GetString(9);
                        sParty.CreatedOn = DateConverter.Convert_T_ISO8601_DateTimeToPublic(psqlReader.GetDateTime(10));
                        sParty.ChangedBy = psqlReader.GetString(11);
                        sParty.ChangedOn = DateConverter.Convert_T_ISO8601_DateTimeToPublic(psqlReader.GetDateTime(12));

                        // Rows are added in the order the cursor returns them; no sorting or
                        // de-duplication happens here.
                        parties.Add(sParty);
                    }
                }

                // Finish.
                aParties = parties.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (DatabaseImplException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (Exception ex)
            {
                DbConversions.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnection(psqlc);
            }
        }
    }

    public void PartyGetListHistoric(out HistoricPartyEntry[] aHistoricParties)
    {
        LogCallerIfDebugEnabled();

        // The list is created before the try block, so the result can be assigned after finally;
        // when there are no rows the caller gets an empty array.
        List<HistoricPartyEntry> entries = new List<HistoricPartyEntry>();

        OracleConnection psqlc = GetConnection();

        try
        {
            // This method runs plain SQL text through CreateCommand2 instead of calling a stored
            // procedure.
            OracleCommand psqlcmdSelect = CreateCommand2(psqlc);
            // Selects the info rows whose c_id has no matching c_id in t_party, that is, ids
            // present in t_partyinfo but absent from t_party.
            psqlcmdSelect.CommandText = "SELECT c_id, c_name, c_descr FROM t_partyinfo pi WHERE c_id NOT IN ( SELECT c_id FROM t_party )";

            OpenConnection(psqlc);
            using (OracleDataReader psqlReader = psqlcmdSelect.ExecuteReader())
            {
                while (psqlReader.Read())
                {
                    HistoricPartyEntry entry = new HistoricPartyEntry();
                    entry.Id = psqlReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    entry.Name = psqlReader.GetString(1);
                    // The description is the only column checked for null; id and name are read
                    // directly.
                    entry.Description = psqlReader.IsDBNull(2) ? "" : psqlReader.GetString(2);

                    entries.Add(entry);
                }
            }
        }
        catch (IceNetRuntimeException)
        {
            // Exception from top level; as is.
            throw;
        }
        catch (DatabaseImplException)
        {
            // Exception from top level; as is.
            throw;
        }
        catch (Exception ex)
        {
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            ReleaseConnection(psqlc);
        }

        // Finish.
        aHistoricParties = entries.ToArray();
    }

    //
    //===================================================
    //           Party Authorization Management
    //===================================================
    //

    public void PartyGetAuths(string id, AuthorizedItemType itemType, out AuthRecord[] aAuthorizations)
    {
        // The returned records carry the caller's id string, not a value read from the cursor.
        LogCallerIfDebugEnabled();

        ArgumentValidator.CheckParameterStringValue("id", id, true);

        // Check parameters.
        int pkeyId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.Throw_IceNetDbPartyNotFoundException);

        // Defaults.
        List<AuthRecord> recordsCollector = new List<AuthRecord>();

        // -----------------------------
        // Retrieve Auth Items from DB.
        // -----------------------------
        {
            // The id was parsed above, so an id that is not numeric raises party-not-found without
            // touching the database.
            OracleConnection psqlc = GetConnection();

            try
            {
                OracleCommand psqlcmd = CreateProcedureCommand(psqlc, "spdm_procs.up_spdm_party_get_auths");
                OracleParameter paramIn_partyid = AddInputParameter2(psqlcmd, "p_partyid", IdParam, pkeyId);
                // DbConversions.FormatAuthorizedItemType converts the enum into the value the
                // procedure expects for p_itemtype.
                OracleParameter paramIn_itemtype = AddInputParameter2(psqlcmd, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType(itemType));
                OracleParameter paramOut_cursor = AddOutputParameter2(psqlcmd, "io_cursor", CursorParam);

                OpenConnection(psqlc);
                using (OracleDataReader psqlReader = psqlcmd.ExecuteReader())
                {
                    while (psqlReader.Read())
                    {
                        AuthRecord rec = new AuthRecord();
                        // Column 0 is never read. PartyId is copied from the argument, so it keeps
                        // the caller's exact string.
                        rec.PartyId = id;
                        rec.PartyName = psqlReader.GetString(1);
                        rec.PartyType = DbConversions.ParsePartyType(psqlReader.GetString(2).TrimEnd());
                        // Every record gets the requested item type, because the cursor's rows are
                        // not asked for a type.
                        rec.ItemType = itemType;
                        rec.ItemId = psqlReader.GetInt32(3).ToString(CultureInfo.InvariantCulture);
                        // The authorization value is passed on as the raw integer from column 4,
                        // with no decoding here.
                        rec.Authorization = psqlReader.GetInt32(4);

                        recordsCollector.Add(rec);
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (DatabaseImplException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (Exception ex)
            {
                DbConversions.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnection(psqlc);
            }
        }

        // Finish.
        aAuthorizations = recordsCollector.ToArray();
    }

    //
    //===================================================
    //         Manage Association User <-> Party
    //===================================================
    //

    public void PartyGetUserCache(out UserCacheRecord[] aUserCache)
    {
        LogCallerIfDebugEnabled();

        // Defaults.
        aUserCache = null;

        // --------------
        // Get DB-Records
        // --------------
        {
            OracleConnection psqlc = GetConnection();

            try
            {
                // The procedure takes no inputs; it only opens the io_cursor for the whole cache.
                OracleCommand psqlcmd = CreateProcedureCommand(psqlc, "spdm_procs.up_spdm_party_get_user_cache");
                OracleParameter paramOut_cursor = AddOutputParameter2(psqlcmd, "io_cursor", CursorParam);

                List<UserCacheRecord> records = new List<UserCacheRecord>();

                OpenConnection(psqlc);
                using (OracleDataReader psqlReader = psqlcmd.ExecuteReader())
                {
                    while (psqlReader.Read())
                    {
                        UserCacheRecord sRecord = new UserCacheRecord();
                        // Both columns are read as strings with no null check, so each cache row
                        // must have both a user id and a party id.
                        sRecord.UserId = psqlReader.GetString(0);
                        sRecord.PartyId = psqlReader.GetString(1);

                        records.Add(sRecord);
                    }
                }

                // Finish.
                aUserCache = records.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (DatabaseImplException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (Exception ex)
            {
                DbConversions.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnection(psqlc);
            }
        }
    }

    public void PartyInitializeUserCache()
    {
        LogCallerIfDebugEnabled();
        // Called before any database work, as in the other write methods in this file.
        EnsureTransactionActive();

        // --------------------
        // Initialize DB-Records
        // --------------------
        {
            OracleConnection psqlc = GetConnection();

            try
            {
                // A parameterless procedure run with ExecuteNonQuery; this method reads back no
                // result.
                OracleCommand psqlcmd = CreateProcedureCommand(psqlc, "spdm_procs.up_spdm_user_cache_initialize");

                OpenConnection(psqlc);
                psqlcmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (DatabaseImplException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (Exception ex)
            {
                DbConversions.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnection(psqlc);
            }
        }
    }

    //
    //===========
    // $Private$
    //===========
    //

    internal PartyRecord PartyGetDetailsOrThrow(string id)
    {
        // Looks the party up by id through PartyGetDetails and turns a miss into an exception, so
        // callers of this helper never deal with the isFound flag.
        PartyGetDetails(id, out bool isFound, out PartyRecord sParty);
        if (!isFound)
        {
            // The id is passed on so the party-not-found exception can name the key that was
            // looked up.
            ArgumentValidator.Throw_IceNetDbPartyNotFoundException(null, id);
        }
        // Reached with a populated record when the lookup found the party.
        return sParty;
    }

	//
	//===================================================
	//                 Manage System Auth
	//===================================================
	//

	public void SysAuthCreate(string name, string description, out string id)
	{
        // The state is created before anything else and given the name, so the catch block below
        // can report a database error using that name.
        SysAuthCreateState state = new SysAuthCreateState();
        state.Text = name;

        LogCallerIfDebugEnabled();

        ArgumentValidator.CheckParameterStringValue("name", name, true);
        // The description must be non-null but, unlike the name, gets no further string check.
        ArgumentValidator.CheckParameterNotNull("description", description);

        EnsureTransactionActive();

        // Uses the culture-sensitive, case-sensitive StartsWith(string) overload. "System.Foo" is
        // rejected; "system.Foo" is not.
        if (name.StartsWith("System."))
            ArgumentValidator.Throw_IceNetInvalidArgumentException(null,"Cannot create profiles in namespace 'System'");

        // Defaults.
        id = "";

        // -----------------------
        // Push Data Down To DB.
        // -----------------------
        {
            OracleConnection psqlc = GetConnection();

            try
            {
                // The new profile's key comes back through the p_id output parameter.
                OracleCommand psqlcmd = CreateProcedureCommand(psqlc, "spdm_procs.up_spdm_sys_auth_create");
                OracleParameter paramIn_name = AddInputParameter2(psqlcmd, "p_name", NameParam, name);
                OracleParameter paramIn_descr = AddInputParameter2(psqlcmd, "p_descr", DescriptionParam, description);
                OracleParameter paramOut_id = AddOutputParameter2(psqlcmd, "p_id", IdParam);

                OpenConnection(psqlc);
                psqlcmd.ExecuteNonQuery();

                // The generated integer key is returned as an invariant-culture string, for
                // example 7 gives "7".
                id = ((int)paramOut_id.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (DatabaseImplException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (Exception ex)
            {
                // The exception is stored on the state first. HandleOracleError is called with
                // ErrorCode20050 and state.ThrowText, so that error can be reported with the name;
                // anything else falls through to HandleDatabaseException.
                state.Error = ex;
                DbConversions.HandleOracleError(state.Error, ErrorCode20050, state.ThrowText);

                DbConversions.HandleDatabaseException(state.Error);
            }
            finally
            {
                ReleaseConnection(psqlc);
            }
        }
    }

    public void SysAuthUpdate(string id, string name, string description)
    {
        // Label holds the id and Detail holds the new name, so each error code handled in the
        // catch block below can be reported with the matching value.
        LabelDetailFault state = new LabelDetailFault();
        state.Label = id;
        state.Detail = name;

        LogCallerIfDebugEnabled();

        ArgumentValidator.CheckParameterStringValue("id", id, true);
        ArgumentValidator.CheckParameterStringValue("name", name, true);
        ArgumentValidator.CheckParameterNotNull("description", description);

        EnsureTransactionActive();

        // Check profile record.
        SysAuthGetDetails(id, out bool isFound, out SysAuthItemRecord sAuthRecord);
        // SysAuthGetDetails sets isFound to false for an id that does not parse, so an unparsable
        // id also ends here as object-not-found.
        if (!isFound)
        {
            ArgumentValidator.Throw_IceNetDbObjectNotFoundException(null, id);
        }

        // Both the new and the stored name are checked, so a profile can neither be renamed into
        // "System." nor moved out of it.
        if (name.StartsWith("System.") || sAuthRecord.Name.StartsWith("System."))
            ArgumentValidator.Throw_IceNetInvalidArgumentException(null,"Cannot modify profiles in namespace 'System'");

        // -----------------------
        // Push Data Down To DB.
        // -----------------------
        {
            // By this point the lookup above has already proved the id parses, so this call only
            // provides the integer key.
            int pkeyId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.Throw_IceNetDbObjectNotFoundException);

            OracleConnection psqlc = GetConnection();

            try
            {
                OracleCommand psqlcmd = CreateProcedureCommand(psqlc, "spdm_procs.up_spdm_sys_auth_update");
                OracleParameter paramIn_id = AddInputParameter2(psqlcmd, "p_id", IdParam, pkeyId);
                OracleParameter paramIn_name = AddInputParameter2(psqlcmd, "p_name", NameParam, name);
                OracleParameter paramIn_descr = AddInputParameter2(psqlcmd, "p_descr", DescriptionParam, description);

                OpenConnection(psqlc);
                psqlcmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (DatabaseImplException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (Exception ex)
            {
                state.Error = ex;
                // The codes are tried in order: ErrorCode20051 is handled with ThrowLabel (the
                // id), then ErrorCode20050 with ThrowDetail (the new name), and only then the
                // generic handler.
                DbConversions.HandleOracleError(state.Error, ErrorCode20051, state.ThrowLabel);

                DbConversions.HandleOracleError(state.Error, ErrorCode20050, state.ThrowDetail);

                DbConversions.HandleDatabaseException(state.Error);
            }
            finally
            {
                ReleaseConnection(psqlc);
            }
        }
	}

	public void SysAuthDelete(string id)
	{
        // NameFault's Name holds the id, not a profile name, so the error handled below reports
        // the id.
        NameFault state = new NameFault();
        state.Name = id;

        LogCallerIfDebugEnabled();

        ArgumentValidator.CheckParameterStringValue("id", id, true);

        EnsureTransactionActive();

        // Check profile record.
        SysAuthGetDetails(id, out bool isFound, out SysAuthItemRecord sAuthRecord);
        if (!isFound)
        {
            ArgumentValidator.Throw_IceNetDbObjectNotFoundException(null, id);
        }

        // Only the stored name matters here, since a delete carries no new name.
        if (sAuthRecord.Name.StartsWith("System."))
            ArgumentValidator.Throw_IceNetInvalidArgumentException(null,"Cannot delete profiles in namespace 'System'");

        // -----------------------
        // Push Data Down To DB.
        // -----------------------
        {
            // The lookup above already rejected any unparsable id, so this parse only supplies the
            // integer key.
            int pkeyId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.Throw_IceNetDbObjectNotFoundException);

            OracleConnection psqlc = GetConnection();

            try
            {
                OracleCommand psqlcmd = CreateProcedureCommand(psqlc, "spdm_procs.up_spdm_sys_auth_delete");
                OracleParameter paramIn_id = AddInputParameter2(psqlcmd, "p_id", IdParam, pkeyId);

                OpenConnection(psqlc);
                psqlcmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (DatabaseImplException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (Exception ex)
            {
                state.Error = ex;
                // ErrorCode20051 is handled through state.ThrowName with the id, before the
                // generic translation.
                DbConversions.HandleOracleError(state.Error, ErrorCode20051, state.ThrowName);

                DbConversions.HandleDatabaseException(state.Error);
            }
            finally
            {
                ReleaseConnection(psqlc);
            }
        }
	}

	public void SysAuthGetList(out SysAuthItemRecord[] aAuthItems)
	{
        LogCallerIfDebugEnabled();

		// Collected outside the try block and turned into an array after finally, so an empty
		// table gives an empty array.
		List<SysAuthItemRecord> aryItemsCollected = new List<SysAuthItemRecord>();

        OracleConnection psqlc = GetConnection();

        try
        {
            OracleCommand psqlcmd = CreateProcedureCommand(psqlc, "spdm_procs.up_spdm_sys_auth_getlist");
            OracleParameter paramOut_cursor = AddOutputParameter2(psqlcmd, "io_cursor", CursorParam);

            OpenConnection(psqlc);
            using (OracleDataReader psqlReader = psqlcmd.ExecuteReader())
            {
                while (psqlReader.Read())
                {
                    SysAuthItemRecord rec = new SysAuthItemRecord();
                    // Ids are returned as invariant-culture strings, the same form
                    // SysAuthGetDetails expects as input.
                    rec.Id = psqlReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rec.Name = psqlReader.GetString(1);
                    rec.Description = psqlReader.IsDBNull(2) ? "" : psqlReader.GetString(2);

                    aryItemsCollected.Add(rec);
                }
            }
        }
        catch (IceNetRuntimeException)
        {
            // Exception from top level; as is.
            throw;
        }
        catch (DatabaseImplException)
        {
            // Exception from top level; as is.
            throw;
        }
        catch (Exception ex)
        {
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            ReleaseConnection(psqlc);
        }

        // Finish.
        aAuthItems = aryItemsCollected.ToArray();
	}

	public void SysAuthGetDetails(string id, out bool isFound, out SysAuthItemRecord sRecord)
	{
        LogCallerIfDebugEnabled();

        ArgumentValidator.CheckParameterStringValue("id", id, true);

        // Defaults.
        isFound = false;
        // The empty record is returned even when isFound is false, including for an id that does
        // not parse.
        sRecord = new SysAuthItemRecord();

        // Check parameters.
        if (!DbConversions.TryParseId(id, out int pkeyId))
            return;

        // ------------------
        // Retrieve from DB.
        // ------------------
        {
            // An id that failed TryParseId has already returned with isFound false, so no
            // connection is taken and no exception is raised for it.
            OracleConnection psqlc = GetConnection();

            try
            {
                OracleCommand psqlcmd = CreateProcedureCommand(psqlc, "spdm_procs.up_spdm_sys_auth_getdetail");
                OracleParameter paramIn_id = AddInputParameter2(psqlcmd, "p_id", IdParam, pkeyId);
                OracleParameter paramOut_name = AddOutputParameter2(psqlcmd, "p_name", NameParam);
                OracleParameter paramOut_descr = AddOutputParameter2(psqlcmd, "p_descr", DescriptionParam);

                OpenConnection(psqlc);
                psqlcmd.ExecuteNonQuery();

                // A null p_name is what tells a missing profile apart from an existing one.
                isFound = !Convert.IsDBNull(paramOut_name.Value);
                if (isFound)
                {
                    // The id is rebuilt from the parsed input key, so an input like "007" comes
                    // back as "7".
                    sRecord.Id = ((int)paramIn_id.Value).ToString(CultureInfo.InvariantCulture);
                    sRecord.Name = (string)paramOut_name.Value;
                    sRecord.Description = Convert.IsDBNull(paramOut_descr.Value) ? "" : (string)paramOut_descr.Value;
                }
            }
            catch (IceNetRuntimeException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (DatabaseImplException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (Exception ex)
            {
                DbConversions.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnection(psqlc);
            }
        }
    }

    public void SysAuthGetDetailsByName(string name, out bool isFound, out SysAuthItemRecord sRecord)
    {
        LogCallerIfDebugEnabled();

        ArgumentValidator.CheckParameterStringValue("name", name, true);

        // Defaults.
        isFound = false;
        // As in SysAuthGetDetails, the caller always gets a non-null record object.
        sRecord = new SysAuthItemRecord();

        // ------------------
        // Retrieve from DB.
        // ------------------
        {
            OracleConnection psqlc = GetConnection();

            try
            {
                // Looks a profile up by name; its id comes back as an output parameter.
                OracleCommand psqlcmd = CreateProcedureCommand(psqlc, "spdm_procs.up_spdm_sys_auth_getdetail_bnm");
                OracleParameter paramOut_id = AddOutputParameter2(psqlcmd, "p_id", IdParam);
                OracleParameter paramIn_name = AddInputParameter2(psqlcmd, "p_name", NameParam, name);
                OracleParameter paramOut_descr = AddOutputParameter2(psqlcmd, "p_descr", DescriptionParam);

                OpenConnection(psqlc);
                psqlcmd.ExecuteNonQuery();

                // Here a null p_id, not a null name, marks the profile as missing.
                isFound = !Convert.IsDBNull(paramOut_id.Value);
                if (isFound)
                {
                    sRecord.Id = ((int)paramOut_id.Value).ToString(CultureInfo.InvariantCulture);
                    // The name is read back from the input parameter, which is the name the caller
                    // passed in.
                    sRecord.Name = (string)paramIn_name.Value;
                    sRecord.Description = Convert.IsDBNull(paramOut_descr.Value) ? "" : (string)paramOut_descr.Value;
                }
            }
            catch (IceNetRuntimeException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (DatabaseImplException)
            {
                // Exception from top level; as is.
                throw;
            }
            catch (Exception ex)
            {
                DbConversions.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnection(psqlc);
            }
        }
    }
}
