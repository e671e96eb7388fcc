using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using Npgsql;

public partial class ktayom : IDatabase, ICommandFactory
{
	/// <summary>
	/// Walks the group graph in one direction ("SUPER" or "SUB") depth first, gathering every
	/// reachable party id, including the start id itself. The visited check means a party reached
	/// twice is never expanded again, so an existing cycle in the data cannot cause endless
	/// recursion.
	/// </summary>
	private void CollectNestedParties(string partyId, string direction, UniqueList<string> collected, NpgsqlConnection connection)
	{
		if (!collected.Contains(partyId))
		{
			collected.Add(partyId);
			var basePartyId = DbUtil.ToInt32(partyId, Error.RaiseNotExists);
			var relatedIds = new List<string>();
			var command = dtocrx(connection, "up_spdm_party_getlist");
			dtocrz(command, "p_role", jqpvxv, direction);
			dtocrz(command, "p_basepartyid", jqpvwk, basePartyId);
			// All related ids are read into a list first and the reader is closed before
			// recursing, because each recursive call runs a new command on the same connection,
			// which needs the earlier reader to be closed.
			using (var reader = command.ExecuteReader(CommandBehavior.Default))
			{
				while (reader.Read())
				{
					var relatedId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					relatedIds.Add(relatedId);
				}
			}
			foreach (var relatedId in relatedIds)
				CollectNestedParties(relatedId, direction, collected, connection);
		}
	}

	/// <summary>
	/// Raises unless the party is a role or a group. Users and teams cannot contain other parties.
	/// </summary>
	private void CheckCanIncludeParties(string partyId)
	{
		var party = GetExistingParty(partyId);
		if (party.PartyType != PartyType.Role && party.PartyType != PartyType.Group)
			Error.Raise(null, "PartyInclude: Only groups/roles can include other parties");
	}

	public void PartyInclude(string roleId, string memberId)
	{
		dtocsd();
		Guard.Value("roleId", roleId, true);
		Guard.Value("memberId", memberId, true);
		dtocse();
		dtocsf(Permission.PartiesUpdate);
		var roleIdValue = DbUtil.ToInt32(roleId, Error.RaiseNotExists);
		var memberIdValue = DbUtil.ToInt32(memberId, Error.RaiseNotExists);
		var connection = dtocru();
		try
		{
			CheckCanIncludeParties(roleId);
			// [Everyone] may hold only users. The check runs before the connection is opened, and
			// GetExistingParty raises a not-exists error if either id is unknown.
			if (GetExistingParty(roleId).Name == "Everyone" && GetExistingParty(memberId).PartyType != PartyType.User)
				Error.Raise(null, "PartyInclude: Only users can be included in [Everyone]");
			dtocrv(connection);
			var superParties = new UniqueList<string>();
			// Parties above the role, for example A contains role R gives { R, A }. If the member
			// appears in this set, including it would close a loop.
			CollectNestedParties(roleId, "SUPER", superParties, connection);
			var subParties = new UniqueList<string>();
			CollectNestedParties(memberId, "SUB", subParties, connection);
			// The nesting is circular if the member already sits above the role, the role already
			// sits below the member, or both are the same party. Without this check a group could
			// end up containing itself, directly or through a chain of groups.
			if (superParties.Contains(memberId) || subParties.Contains(roleId) || roleId == memberId)
				throw new DatabaseImplException(Messages.GroupCircularNesting(memberId, roleId), DatabaseImplErrorCode.GroupCircularNesting, new string[] { memberId, roleId }, "", null);
			var command = dtocrx(connection, "up_spdm_party_include");
			dtocrz(command, "p_roleid", jqpvwk, roleIdValue);
			dtocrz(command, "p_memberid", jqpvwk, memberIdValue);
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
		catch (Exception exception)
		{
			// Database error codes from the stored procedure are mapped to argument errors. The
			// member id is reported both for an unknown member and for one already included.
			DbUtil.TranslateError(exception, "PDTX_ADM_PTYSP_NEX", () => Error.Argument("RoleId", roleId));
			DbUtil.TranslateError(exception, "PDTX_ADM_PTYSB_NEX", () => Error.Argument("MemberId", memberId));
			DbUtil.TranslateError(exception, "PDTX_ADM_PTYRL_AEX", () => Error.Argument("MemberId", memberId));
			DbUtil.RaiseError(exception);
		}
		finally
		{
			dtocrw(connection);
		}
	}

	public void PartyRemove(string roleId, string memberId)
	{
		dtocsd();
		Guard.Value("roleId", roleId, true);
		Guard.Value("memberId", memberId, true);
		dtocse();
		dtocsf(Permission.PartiesUpdate);
		var roleIdValue = DbUtil.ToInt32(roleId, Error.RaiseNotExists);
		var memberIdValue = DbUtil.ToInt32(memberId, Error.RaiseNotExists);
		var role = GetExistingParty(roleId);
		var member = GetExistingParty(memberId);
		// Protected memberships. The built-in [Administrator] must stay in [Administrators], and
		// nobody can be taken out of [Everyone]. These are checked by name before any database
		// work starts.
		if (role.Name == "Administrators" && member.Name == "Administrator")
			Error.Raise(null, "Cannot remove [Administrator] from [Administrators]");
		if (role.Name == "Everyone")
			Error.Raise(null, "Cannot remove user from [Everyone]");
		var connection = dtocru();
		try
		{
			dtocrv(connection);
			var command = dtocrx(connection, "up_spdm_party_remove");
			dtocrz(command, "p_roleid", jqpvwk, roleIdValue);
			dtocrz(command, "p_memberid", jqpvwk, memberIdValue);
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
		catch (Exception exception)
		{
			DbUtil.TranslateError(exception, "PDTX_ADM_PTYRL_NEX", () => Error.Argument("MemberId", memberId));
			DbUtil.RaiseError(exception);
		}
		finally
		{
			dtocrw(connection);
		}
	}

	/// <summary>
	/// Answers from the precomputed member cache table rather than walking the group graph, so the
	/// result depends on that cache being current (see PartyInitializeUserCache).
	/// </summary>
	public void PartyIsMemberOf(string partyId, string teamId, out bool isMember)
	{
		dtocsd();
		Guard.Value("partyId", partyId, true);
		Guard.Value("teamId", teamId, true);
		dtocsg(Permission.PartiesUpdate);
		var partyIdValue = DbUtil.ToInt32(partyId, Error.RaiseNotExists);
		var teamIdValue = DbUtil.ToInt32(teamId, Error.RaiseNotExists);
		isMember = false;
		var connection = dtocru();
		try
		{
			var command = dtocry(connection);
			command.CommandText = "SELECT mc.c_userid FROM t_member_cache mc WHERE mc.c_userid = @p_partyid AND mc.c_partyid = @p_teamid";
			dtocrz(command, "p_partyid", jqpvwk, partyIdValue);
			dtocrz(command, "p_teamid", jqpvwk, teamIdValue);
			dtocrv(connection);
			var result = command.ExecuteScalar();
			// ExecuteScalar returns null when no row matches, so any returned row, and only a
			// returned row, means membership.
			isMember = (result != null && !Convert.IsDBNull(result));
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception exception)
		{
			DbUtil.RaiseError(exception);
		}
		finally
		{
			dtocrw(connection);
		}
	}

	/// <summary>
	/// Ids that are not integers are reported as not found instead of raising, so callers such as
	/// GetExistingParty can turn this into a not-exists error themselves.
	/// </summary>
	public void PartyGetDetails(string id, out bool isFound, out PartyRecord sParty)
	{
		dtocsd();
		Guard.Value("id", id, true);
		isFound = false;
		sParty = default(PartyRecord);
		int idValue;
		if (!DbUtil.TryToInt32(id, out idValue))
			return;
		var connection = dtocru();
		try
		{
			var command = dtocrx(connection, "up_spdm_party_getdetail");
			var idParameter = dtocrz(command, "p_id", jqpvwk, idValue);
			var nameParameter = dtocsb(command, "p_name", jqpvwy);
			var typeParameter = dtocsb(command, "p_type", jqpvwz);
			var descriptionParameter = dtocsb(command, "p_descr", jqpvwo);
			var externalIdParameter = dtocsb(command, "p_externalid", jqpvxa);
			var passwordHashParameter = dtocsb(command, "p_pwdhash", jqpvxb);
			var passwordSaltParameter = dtocsb(command, "p_pwdsalt", jqpvxc);
			var inactiveParameter = dtocsb(command, "p_inactive", jqpvxt);
			var lastActiveParameter = dtocsb(command, "p_lastactive", jqpvxs);
			var createdByParameter = dtocsb(command, "p_crtd_by", jqpvwy);
			var createdOnParameter = dtocsb(command, "p_crtd_on", jqpvxs);
			var changedByParameter = dtocsb(command, "p_mdfd_by", jqpvwy);
			var changedOnParameter = dtocsb(command, "p_mdfd_on", jqpvxs);
			dtocrv(connection);
			command.ExecuteNonQuery();
			// The procedure fills output parameters instead of returning rows. A DBNull type
			// signals that no party has that id; the other outputs are read only when it is
			// present.
			isFound = !Convert.IsDBNull(typeParameter.Value);
			if (isFound)
			{
				sParty.Id = ((int)idParameter.Value).ToString(CultureInfo.InvariantCulture);
				sParty.Name = (string)nameParameter.Value;
				// The type and the creator and changer names are padded, so they are trimmed
				// before use.
				sParty.PartyType = DbUtil.ToPartyType(((string)typeParameter.Value).TrimEnd());
				sParty.Description = (string)descriptionParameter.Value;
				sParty.ExternalId = (string)externalIdParameter.Value;
				sParty.PasswordHash = (string)passwordHashParameter.Value;
				sParty.PasswordSalt = (string)passwordSaltParameter.Value;
				sParty.IsInactive = (bool)inactiveParameter.Value;
				// Last-active time uses ToIceNetDateTime, while created and changed times use
				// ToRuntimeDateTime, so the two kinds of time are converted differently.
				sParty.LastActiveOn = DateTimeUtc.ToIceNetDateTime((DateTime)lastActiveParameter.Value);
				sParty.CreatedBy = ((string)createdByParameter.Value).TrimEnd();
				sParty.CreatedOn = DateTimeUtc.ToRuntimeDateTime((DateTime)createdOnParameter.Value);
				sParty.ChangedBy = ((string)changedByParameter.Value).TrimEnd();
				sParty.ChangedOn = DateTimeUtc.ToRuntimeDateTime((DateTime)changedOnParameter.Value);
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
		catch (Exception exception)
		{
			DbUtil.RaiseError(exception);
		}
		finally
		{
			dtocrw(connection);
		}
	}

	/// <summary>
	/// Same output layout as PartyGetDetails, but the lookup is by name. The name parameter is
	/// passed in and also read back, so the stored spelling is returned.
	/// </summary>
	public void PartyGetDetailsByName(string name, out bool isFound, out PartyRecord sParty)
	{
		dtocsd();
		Guard.Value("name", name, true);
		isFound = false;
		sParty = default(PartyRecord);
		var connection = dtocru();
		try
		{
			var command = dtocrx(connection, "up_spdm_party_getdetail_byname");
			var idParameter = dtocsb(command, "p_id", jqpvwk);
			var nameParameter = dtocrz(command, "p_name", jqpvwy, name);
			var typeParameter = dtocsb(command, "p_type", jqpvwz);
			var descriptionParameter = dtocsb(command, "p_descr", jqpvwo);
			var externalIdParameter = dtocsb(command, "p_externalid", jqpvxa);
			var passwordHashParameter = dtocsb(command, "p_pwdhash", jqpvxb);
			var passwordSaltParameter = dtocsb(command, "p_pwdsalt", jqpvxc);
			var inactiveParameter = dtocsb(command, "p_inactive", jqpvxt);
			var lastActiveParameter = dtocsb(command, "p_lastactive", jqpvxs);
			var createdByParameter = dtocsb(command, "p_crtd_by", jqpvwy);
			var createdOnParameter = dtocsb(command, "p_crtd_on", jqpvxs);
			var changedByParameter = dtocsb(command, "p_mdfd_by", jqpvwy);
			var changedOnParameter = dtocsb(command, "p_mdfd_on", jqpvxs);
			dtocrv(connection);
			command.ExecuteNonQuery();
			isFound = !Convert.IsDBNull(typeParameter.Value);
			if (isFound)
			{
				sParty.Id = ((int)idParameter.Value).ToString(CultureInfo.InvariantCulture);
				sParty.Name = (string)nameParameter.Value;
				sParty.PartyType = DbUtil.ToPartyType(((string)typeParameter.Value).TrimEnd());
				sParty.Description = (string)descriptionParameter.Value;
				sParty.ExternalId = (string)externalIdParameter.Value;
				sParty.PasswordHash = (string)passwordHashParameter.Value;
				sParty.PasswordSalt = (string)passwordSaltParameter.Value;
				sParty.IsInactive = (bool)inactiveParameter.Value;
				sParty.LastActiveOn = DateTimeUtc.ToIceNetDateTime((DateTime)lastActiveParameter.Value);
				sParty.CreatedBy = ((string)createdByParameter.Value).TrimEnd();
				sParty.CreatedOn = DateTimeUtc.ToRuntimeDateTime((DateTime)createdOnParameter.Value);
				sParty.ChangedBy = ((string)changedByParameter.Value).TrimEnd();
				sParty.ChangedOn = DateTimeUtc.ToRuntimeDateTime((DateTime)changedOnParameter.Value);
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
		catch (Exception exception)
		{
			DbUtil.RaiseError(exception);
		}
		finally
		{
			dtocrw(connection);
		}
	}

	public void PartyGetList(PartyRole partyRole, string basePartyId, out PartyRecord[] aParties)
	{
		dtocsd();
		// The base party id is optional here. It is parsed only for Super and Sub listings; every
		// other role passes -1 instead.
		Guard.Value("basePartyId", basePartyId, false);
		aParties = null;
		var basePartyIdValue = -1;
		if (partyRole == PartyRole.Super || partyRole == PartyRole.Sub)
			basePartyIdValue = DbUtil.ToInt32(basePartyId, Error.RaiseNotExists);
		var connection = dtocru();
		try
		{
			// If a PartyRole value is not handled below, the code stays empty and is passed to the
			// procedure as it is.
			var roleCode = "";
			switch (partyRole)
			{
				case PartyRole.All:
					roleCode = "ALL";
					break;
				case PartyRole.User:
					roleCode = "USERS";
					break;
				case PartyRole.Team:
					roleCode = "TEAMS";
					break;
				case PartyRole.Group:
					roleCode = "GROUPS";
					break;
				case PartyRole.Role:
					roleCode = "ROLES";
					break;
				case PartyRole.Super:
					roleCode = "SUPER";
					break;
				case PartyRole.Sub:
					roleCode = "SUB";
					break;
			}
			var command = dtocrx(connection, "up_spdm_party_getlist");
			dtocrz(command, "p_role", jqpvxv, roleCode);
			dtocrz(command, "p_basepartyid", jqpvwk, basePartyIdValue);
			var parties = new List<PartyRecord>();
			dtocrv(connection);
			using (var reader = command.ExecuteReader(CommandBehavior.Default))
			{
				while (reader.Read())
				{
					PartyRecord party;
					party = default(PartyRecord);
					party.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					party.Name = reader.GetString(1);
					party.PartyType = DbUtil.ToPartyType(reader.GetString(2).TrimEnd());
					party.Description = reader.GetString(3);
					party.ExternalId = reader.GetString(4);
					party.PasswordHash = reader.GetString(5);
					party.PasswordSalt = reader.GetString(6);
					party.IsInactive = reader.GetBoolean(7);
					party.LastActiveOn = DateTimeUtc.ToIceNetDateTime(reader.GetDateTime(8));
					// Unlike the detail lookups, the creator and changer names are not trimmed
					// here.
					party.CreatedBy = reader.GetString(9);
					party.CreatedOn = DateTimeUtc.ToRuntimeDateTime(reader.GetDateTime(10));
					party.ChangedBy = reader.GetString(11);
					party.ChangedOn = DateTimeUtc.ToRuntimeDateTime(reader.GetDateTime(12));
					parties.Add(party);
				}
			}
			aParties = parties.ToArray();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception exception)
		{
			DbUtil.RaiseError(exception);
		}
		finally
		{
			dtocrw(connection);
		}
	}

	public void PartyGetListHistoric(out HistoricPartyEntry[] aHistoricParties)
	{
		dtocsd();
		var entries = new List<HistoricPartyEntry>();
		var connection = dtocru();
		try
		{
			var command = dtocry(connection);
			// Historic entries are party info rows whose party no longer exists, so names of
			// deleted parties can still be shown.
			command.CommandText = "SELECT c_id, c_name, c_descr FROM t_partyinfo pi WHERE c_id NOT IN ( SELECT c_id FROM t_party )";
			dtocrv(connection);
			using (var reader = command.ExecuteReader(CommandBehavior.Default))
			{
				while (reader.Read())
				{
					HistoricPartyEntry entry;
					entry = default(HistoricPartyEntry);
					entry.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					entry.Name = reader.GetString(1);
					entry.Description = reader.GetString(2);
					entries.Add(entry);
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
		catch (Exception exception)
		{
			DbUtil.RaiseError(exception);
		}
		finally
		{
			dtocrw(connection);
		}
		// The array is built after the finally block, so it holds whatever rows were read.
		aHistoricParties = entries.ToArray();
	}

	public void PartyGetAuths(string id, AuthorizedItemType itemType, out AuthRecord[] aAuthorizations)
	{
		dtocsd();
		Guard.Value("id", id, true);
		var idValue = DbUtil.ToInt32(id, Error.RaiseNotExists);
		var authorizations = new List<AuthRecord>();
		var connection = dtocru();
		try
		{
			var command = dtocrx(connection, "up_spdm_party_get_auths");
			dtocrz(command, "p_partyid", jqpvwk, idValue);
			dtocrz(command, "p_itemtype", jqpvxw, DbUtil.ToItemTypeCode(itemType));
			dtocrv(connection);
			using (var reader = command.ExecuteReader(CommandBehavior.Default))
			{
				while (reader.Read())
				{
					AuthRecord authorization;
					authorization = default(AuthRecord);
					// The party id comes from the caller's argument rather than from column 0.
					// Item type is also the requested type, not read from the row.
					authorization.PartyId = id;
					authorization.PartyName = reader.GetString(1);
					authorization.PartyType = DbUtil.ToPartyType(reader.GetString(2).TrimEnd());
					authorization.ItemType = itemType;
					authorization.ItemId = reader.GetInt32(3).ToString(CultureInfo.InvariantCulture);
					authorization.Authorization = reader.GetInt32(4);
					authorizations.Add(authorization);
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
		catch (Exception exception)
		{
			DbUtil.RaiseError(exception);
		}
		finally
		{
			dtocrw(connection);
		}
		aAuthorizations = authorizations.ToArray();
	}

	public void PartyGetUserCache(out UserCacheRecord[] aUserCache)
	{
		dtocsd();
		aUserCache = null;
		var connection = dtocru();
		try
		{
			var command = dtocrx(connection, "up_spdm_party_get_user_cache");
			var entries = new List<UserCacheRecord>();
			dtocrv(connection);
			using (var reader = command.ExecuteReader(CommandBehavior.Default))
			{
				while (reader.Read())
				{
					UserCacheRecord entry;
					entry = default(UserCacheRecord);
					entry.UserId = reader.GetString(0);
					entry.PartyId = reader.GetString(1);
					entries.Add(entry);
				}
			}
			aUserCache = entries.ToArray();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception exception)
		{
			DbUtil.RaiseError(exception);
		}
		finally
		{
			dtocrw(connection);
		}
	}

	/// <summary>
	/// Rebuilds the member cache that PartyIsMemberOf and PartyGetUserCache read. Call it after
	/// membership changes if those readers must see them.
	/// </summary>
	public void PartyInitializeUserCache()
	{
		dtocsd();
		dtocse();
		var connection = dtocru();
		try
		{
			var command = dtocrx(connection, "up_spdm_user_cache_initialize");
			dtocrv(connection);
			dtocrs(command);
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
		catch (Exception exception)
		{
			DbUtil.RaiseError(exception);
		}
		finally
		{
			dtocrw(connection);
		}
	}

	/// <summary>
	/// Returns the party or raises a not-exists error. It never returns an empty record.
	/// </summary>
	internal PartyRecord GetExistingParty(string id)
	{
		bool isFound;
		PartyRecord party;
		PartyGetDetails(id, out isFound, out party);
		if (!isFound)
			Error.RaiseNotExists(null, id);
		return party;
	}

	public void SysAuthCreate(string name, string description, out string id)
	{
		dtocsd();
		Guard.Value("name", name, true);
		Guard.ValueOptional("description", description);
		dtocse();
		// Names starting with "System." are reserved, and the check is case-sensitive.
		if (name.StartsWith("System."))
			Error.Raise(null, "Cannot create profiles in namespace 'System'");
		id = "";
		var connection = dtocru();
		try
		{
			var command = dtocrx(connection, "up_spdm_sys_auth_create");
			dtocrz(command, "p_name", jqpvwl, name);
			dtocrz(command, "p_descr", jqpvwo, description);
			var idParameter = dtocsb(command, "p_id", jqpvwk);
			dtocrv(connection);
			command.ExecuteNonQuery();
			// The new id comes back as an integer output parameter and is returned as
			// invariant-culture text.
			id = ((int)idParameter.Value).ToString(CultureInfo.InvariantCulture);
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception exception)
		{
			DbUtil.TranslateError(exception, "PDTX_ADM_FNCTN_AEX", () => Error.Argument("Name", name));
			DbUtil.RaiseError(exception);
		}
		finally
		{
			dtocrw(connection);
		}
	}

	public void SysAuthUpdate(string id, string name, string description)
	{
		dtocsd();
		Guard.Value("id", id, true);
		Guard.Value("name", name, true);
		Guard.ValueOptional("description", description);
		dtocse();
		bool isFound;
		SysAuthItemRecord item;
		// The current record is loaded first so that renaming a "System." profile is refused as
		// well as renaming a profile into that namespace.
		SysAuthGetDetails(id, out isFound, out item);
		if (!isFound)
			Error.RaiseNotFoundByCode(null, id);
		if (name.StartsWith("System.") || item.Name.StartsWith("System."))
			Error.Raise(null, "Cannot modify profiles in namespace 'System'");
		// Parsing happens after the lookup, so a non-integer id has already been reported as not
		// found by the code above.
		var idValue = DbUtil.ToInt32(id, Error.RaiseNotFoundByCode);
		var connection = dtocru();
		try
		{
			var command = dtocrx(connection, "up_spdm_sys_auth_update");
			dtocrz(command, "p_id", jqpvwk, idValue);
			dtocrz(command, "p_name", jqpvwl, name);
			dtocrz(command, "p_descr", jqpvwo, description);
			dtocrv(connection);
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
		catch (Exception exception)
		{
			DbUtil.TranslateError(exception, "PDTX_ADM_FNCTN_NEX", () => Error.Argument("Id", id));
			DbUtil.TranslateError(exception, "PDTX_ADM_FNCTN_AEX", () => Error.Argument("Name", name));
			DbUtil.RaiseError(exception);
		}
		finally
		{
			dtocrw(connection);
		}
	}
}
