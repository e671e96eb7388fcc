/*
 * Reads and changes parties (users, teams, groups, roles) and system authorization profiles in a
 * PostgreSQL database through Npgsql, mostly by calling stored procedures and in two places by
 * inline SQL. Most public methods follow one pattern: trace the call, check arguments, create a
 * connection, open it, run one command, map the result columns or output parameters into records,
 * and release the connection in a finally block. Methods that change data call
 * NotifyDbModification first. PartyInclude and PartyRemove also register the pre-commit action
 * ktayop.eoxhro, and PartyIsMemberOf runs any registered one before it reads t_member_cache.
 * PartyInclude relies on CollectNestedParties, and several checks rely on GetExistingParty, which
 * goes through PartyGetDetails.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using Npgsql;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

public partial class CDatabase : IDatabase, ICommandFactory
{
	/// <summary>
	/// Depth-first walk that gathers partyId and every party reachable from it by repeatedly
	/// listing the direction ("SUPER" or "SUB") through up_spdm_party_getlist. The caller must pass
	/// an already open connection. Adding an id to the set before visiting its neighbours makes
	/// each id visited once, which also ends the walk on cycles. For example, if A lists B and B
	/// lists A, the walk visits A, then B, finds A already in the set and stops with {A, B}. The
	/// start id is always in the result.
	/// </summary>
	private void CollectNestedParties(string partyId, string direction, UniqueSet<string> collected, NpgsqlConnection connection)
	{
		if (!collected.Contains(partyId))
		{
			collected.Add(partyId);
			// Turns the text id into the integer value the procedure expects, with qwqhki.cwibgq
			// passed as the second argument.
			var basePartyId = ktayok.fubqht(partyId, qwqhki.cwibgq);
			var relatedIds = new List<string>();
			var command = CreateSqlCommand(connection, "up_spdm_party_getlist");
			AddInputParam(command, "p_role", Char10Param4, direction);
			AddInputParam(command, "p_basepartyid", IntegerParam1, basePartyId);
			// All related ids are buffered and the reader is disposed before recursing, because
			// Npgsql allows only one open reader per connection and the recursive calls reuse the
			// same connection.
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
	/// Only a Role or Group party may contain others; any other type goes to qwqhkm.gpnvzf with a
	/// message. A missing id is handled inside GetExistingParty.
	/// </summary>
	private void CheckCanIncludeParties(string partyId)
	{
		var party = GetExistingParty(partyId);
		if (party.PartyType != PartyType.Role && party.PartyType != PartyType.Group)
			qwqhkm.gpnvzf(null, "PartyInclude: Only groups/roles can include other parties");
	}

	/// <summary>
	/// Makes memberId a member of roleId once the party type rules and a cycle check over existing
	/// memberships pass.
	/// </summary>
	public void PartyInclude(string roleId, string memberId)
	{
		TraceFncApi();
		qwqhki.cwiber("roleId", roleId, true);
		qwqhki.cwiber("memberId", memberId, true);
		NotifyDbModification();
		// Registers the pre-commit action that PartyIsMemberOf later executes before it reads the
		// membership cache.
		RegisterPreCommitAction(ktayop.eoxhro);
		var roleIdValue = ktayok.fubqht(roleId, qwqhki.cwibgq);
		var memberIdValue = ktayok.fubqht(memberId, qwqhki.cwibgq);
		// The connection is created outside the try so that the finally block can always release
		// it. The type checks below run before it is opened, and each GetExistingParty call uses
		// its own connection through PartyGetDetails.
		var connection = CreateConnectionInternally();
		try
		{
			CheckCanIncludeParties(roleId);
			// The party named "Everyone" accepts only User members, so a group or role cannot be
			// nested inside it.
			if (GetExistingParty(roleId).Name == "Everyone" && GetExistingParty(memberId).PartyType != PartyType.User)
				qwqhkm.gpnvzf(null, "PartyInclude: Only users can be included in [Everyone]");
			OpenConnectionInternally(connection);
			// superParties holds roleId and everything above it, and subParties holds memberId and
			// everything below it. If memberId is already above roleId, or roleId is already below
			// memberId, adding the link would close a loop. For example, if listing SUPER from R
			// returns M and M is the member, then superParties is {R, M} and the include is
			// refused.
			var superParties = new UniqueSet<string>();
			CollectNestedParties(roleId, "SUPER", superParties, connection);
			var subParties = new UniqueSet<string>();
			CollectNestedParties(memberId, "SUB", subParties, connection);
			if (superParties.Contains(memberId) || subParties.Contains(roleId) || roleId == memberId)
				throw new DatabaseImplException(CoreTexts.E_PartyMembershipNameCycle(memberId, roleId), DatabaseImplErrorCode.PartyMembershipCycle, new string[] { memberId, roleId }, "", null);
			var command = CreateSqlCommand(connection, "up_spdm_party_include");
			AddInputParam(command, "p_roleid", IntegerParam1, roleIdValue);
			AddInputParam(command, "p_memberid", IntegerParam1, memberIdValue);
			command.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			// Exceptions of the project's own types pass through unchanged, so only other failures
			// reach the code-based mapping below.
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception exception)
		{
			// Each ktayok.fubqia call pairs the exception with a code string and a callback that
			// raises a specific error for the affected ids. ktayok.fubqib receives the exception
			// last.
			ktayok.fubqia(exception, "PDTX_ADM_PTYSP_NEX", () => qwqhki.cwibgq(exception, roleId));
			ktayok.fubqia(exception, "PDTX_ADM_PTYSB_NEX", () => qwqhki.cwibgq(exception, memberId));
			ktayok.fubqia(exception, "PDTX_ADM_PTYRL_AEX", () => ExceptionHelper.ThrowDatabaseError4305(exception, memberId, roleId));
			ktayok.fubqib(exception);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Removes the membership of memberId in roleId. The rule checks run before any connection is
	/// created.
	/// </summary>
	public void PartyRemove(string roleId, string memberId)
	{
		TraceFncApi();
		qwqhki.cwiber("roleId", roleId, true);
		qwqhki.cwiber("memberId", memberId, true);
		NotifyDbModification();
		RegisterPreCommitAction(ktayop.eoxhro);
		var roleIdValue = ktayok.fubqht(roleId, qwqhki.cwibgq);
		var memberIdValue = ktayok.fubqht(memberId, qwqhki.cwibgq);
		var role = GetExistingParty(roleId);
		var member = GetExistingParty(memberId);
		// These two memberships are protected: [Administrator] must stay in [Administrators], and
		// no member may leave [Everyone].
		if (role.Name == "Administrators" && member.Name == "Administrator")
			qwqhkm.gpnvzf(null, "Cannot remove [Administrator] from [Administrators]");
		if (role.Name == "Everyone")
			qwqhkm.gpnvzf(null, "Cannot remove user from [Everyone]");
		var connection = CreateConnectionInternally();
		try
		{
			OpenConnectionInternally(connection);
			var command = CreateSqlCommand(connection, "up_spdm_party_remove");
			AddInputParam(command, "p_roleid", IntegerParam1, roleIdValue);
			AddInputParam(command, "p_memberid", IntegerParam1, memberIdValue);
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
			// The code string is mapped to error 4304 with both ids; any other failure goes to
			// ktayok.fubqib.
			ktayok.fubqia(exception, "PDTX_ADM_PTYRL_NEX", () => ExceptionHelper.ThrowDatabaseError4304(exception, memberId, roleId));
			ktayok.fubqib(exception);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Answers membership from t_member_cache rather than by walking nested parties.
	/// </summary>
	public void PartyIsMemberOf(string partyId, string teamId, out bool isMember)
	{
		TraceFncApi();
		qwqhki.cwiber("partyId", partyId, true);
		qwqhki.cwiber("teamId", teamId, true);
		// Runs the action that PartyInclude or PartyRemove registered, if any, before the query.
		ExecuteRegisteredPreCommitAction(ktayop.eoxhro);
		var partyIdValue = ktayok.fubqht(partyId, qwqhki.cwibgq);
		var teamIdValue = ktayok.fubqht(teamId, qwqhki.cwibgq);
		// Starts as false, so the result is true only after a successful query.
		isMember = false;
		var connection = CreateConnectionInternally();
		try
		{
			var command = CreateBlankSqlCommand(connection);
			// The @p_partyid and @p_teamid placeholders bind to the parameters added below under
			// the same names without the @ sign.
			command.CommandText = "SELECT mc.c_userid FROM t_member_cache mc WHERE mc.c_userid = @p_partyid AND mc.c_partyid = @p_teamid";
			AddInputParam(command, "p_partyid", IntegerParam1, partyIdValue);
			AddInputParam(command, "p_teamid", IntegerParam1, teamIdValue);
			OpenConnectionInternally(connection);
			var result = command.ExecuteScalar();
			// ExecuteScalar gives null when no row matches and DBNull when the first column is
			// null, and both mean "not a member".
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
			ktayok.fubqib(exception);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Loads one party by numeric id through output parameters of up_spdm_party_getdetail.
	/// </summary>
	public void PartyGetDetails(string id, out bool isFound, out PartyRecord sParty)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);
		isFound = false;
		sParty = default(PartyRecord);
		int idValue;
		// An id that ktayok.fubqhu cannot read as an int returns isFound = false with the default
		// record and runs no query, instead of raising as the other methods do.
		if (!ktayok.fubqhu(id, out idValue))
			return;
		var connection = CreateConnectionInternally();
		try
		{
			var command = CreateSqlCommand(connection, "up_spdm_party_getdetail");
			var idParameter = AddInputParam(command, "p_id", IntegerParam1, idValue);
			var nameParameter = AddOutputParam(command, "p_name", Varchar128Param2);
			var typeParameter = AddOutputParam(command, "p_type", Char1Param2);
			var descriptionParameter = AddOutputParam(command, "p_descr", Varchar256Param2);
			var externalIdParameter = AddOutputParam(command, "p_externalid", Varchar256Param5);
			var passwordHashParameter = AddOutputParam(command, "p_pwdhash", Varchar256Param6);
			var passwordSaltParameter = AddOutputParam(command, "p_pwdsalt", Varchar256Param7);
			var inactiveParameter = AddOutputParam(command, "p_inactive", BooleanParam);
			var lastActiveParameter = AddOutputParam(command, "p_lastactive", TimestampParam2);
			var createdByParameter = AddOutputParam(command, "p_crtd_by", Varchar128Param2);
			var createdOnParameter = AddOutputParam(command, "p_crtd_on", TimestampParam2);
			var changedByParameter = AddOutputParam(command, "p_mdfd_by", Varchar128Param2);
			var changedOnParameter = AddOutputParam(command, "p_mdfd_on", TimestampParam2);
			OpenConnectionInternally(connection);
			command.ExecuteNonQuery();
			// The party counts as found exactly when the procedure returned a non-null type code,
			// and only then are the other output values cast.
			isFound = !Convert.IsDBNull(typeParameter.Value);
			if (isFound)
			{
				// Id is rebuilt from the value that was sent, using invariant culture so that 1234
				// always becomes "1234".
				sParty.Id = ((int)idParameter.Value).ToString(CultureInfo.InvariantCulture);
				sParty.Name = (string)nameParameter.Value;
				// The type code is trimmed before ktayok.fubqhn maps it, because fixed-width char
				// values can carry trailing padding.
				sParty.PartyType = ktayok.fubqhn(((string)typeParameter.Value).TrimEnd());
				sParty.Description = (string)descriptionParameter.Value;
				sParty.ExternalId = (string)externalIdParameter.Value;
				sParty.PasswordHash = (string)passwordHashParameter.Value;
				sParty.PasswordSalt = (string)passwordSaltParameter.Value;
				sParty.IsInactive = (bool)inactiveParameter.Value;
				// Each timestamp output passes through qwqhkk.pypmtc before it is stored.
				// CreatedBy and ChangedBy are trimmed, while the other strings are stored as
				// returned.
				sParty.LastActiveOn = qwqhkk.pypmtc((DateTime)lastActiveParameter.Value);
				sParty.CreatedBy = ((string)createdByParameter.Value).TrimEnd();
				sParty.CreatedOn = qwqhkk.pypmtc((DateTime)createdOnParameter.Value);
				sParty.ChangedBy = ((string)changedByParameter.Value).TrimEnd();
				sParty.ChangedOn = qwqhkk.pypmtc((DateTime)changedOnParameter.Value);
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
			ktayok.fubqib(exception);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Same mapping as PartyGetDetails, but the name is the input and the id is an output
	/// parameter.
	/// </summary>
	public void PartyGetDetailsByName(string name, out bool isFound, out PartyRecord sParty)
	{
		TraceFncApi();
		qwqhki.cwiber("name", name, true);
		isFound = false;
		sParty = default(PartyRecord);
		var connection = CreateConnectionInternally();
		try
		{
			var command = CreateSqlCommand(connection, "up_spdm_party_getdetail_byname");
			var idParameter = AddOutputParam(command, "p_id", IntegerParam1);
			var nameParameter = AddInputParam(command, "p_name", Varchar128Param2, name);
			var typeParameter = AddOutputParam(command, "p_type", Char1Param2);
			var descriptionParameter = AddOutputParam(command, "p_descr", Varchar256Param2);
			var externalIdParameter = AddOutputParam(command, "p_externalid", Varchar256Param5);
			var passwordHashParameter = AddOutputParam(command, "p_pwdhash", Varchar256Param6);
			var passwordSaltParameter = AddOutputParam(command, "p_pwdsalt", Varchar256Param7);
			var inactiveParameter = AddOutputParam(command, "p_inactive", BooleanParam);
			var lastActiveParameter = AddOutputParam(command, "p_lastactive", TimestampParam2);
			var createdByParameter = AddOutputParam(command, "p_crtd_by", Varchar128Param2);
			var createdOnParameter = AddOutputParam(command, "p_crtd_on", TimestampParam2);
			var changedByParameter = AddOutputParam(command, "p_mdfd_by", Varchar128Param2);
			var changedOnParameter = AddOutputParam(command, "p_mdfd_on", TimestampParam2);
			OpenConnectionInternally(connection);
			command.ExecuteNonQuery();
			isFound = !Convert.IsDBNull(typeParameter.Value);
			if (isFound)
			{
				sParty.Id = ((int)idParameter.Value).ToString(CultureInfo.InvariantCulture);
				// nameParameter is the input parameter, so Name holds the name that was passed in.
				sParty.Name = (string)nameParameter.Value;
				sParty.PartyType = ktayok.fubqhn(((string)typeParameter.Value).TrimEnd());
				sParty.Description = (string)descriptionParameter.Value;
				sParty.ExternalId = (string)externalIdParameter.Value;
				sParty.PasswordHash = (string)passwordHashParameter.Value;
				sParty.PasswordSalt = (string)passwordSaltParameter.Value;
				sParty.IsInactive = (bool)inactiveParameter.Value;
				sParty.LastActiveOn = qwqhkk.pypmtc((DateTime)lastActiveParameter.Value);
				sParty.CreatedBy = ((string)createdByParameter.Value).TrimEnd();
				sParty.CreatedOn = qwqhkk.pypmtc((DateTime)createdOnParameter.Value);
				sParty.ChangedBy = ((string)changedByParameter.Value).TrimEnd();
				sParty.ChangedOn = qwqhkk.pypmtc((DateTime)changedOnParameter.Value);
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
			ktayok.fubqib(exception);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Lists parties by category, or the parties above or below basePartyId when partyRole is Super
	/// or Sub.
	/// </summary>
	public void PartyGetList(PartyRole partyRole, string basePartyId, out PartyRecord[] aParties)
	{
		TraceFncApi();
		// basePartyId is checked with the flag false, and it is converted only for Super and Sub.
		// For every other role the procedure receives -1.
		qwqhki.cwiber("basePartyId", basePartyId, false);
		aParties = null;
		var basePartyIdValue = -1;
		if (partyRole == PartyRole.Super || partyRole == PartyRole.Sub)
			basePartyIdValue = ktayok.fubqht(basePartyId, qwqhki.cwibgq);
		var connection = CreateConnectionInternally();
		try
		{
			// A partyRole value not handled in the switch leaves the code as an empty string.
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
			var command = CreateSqlCommand(connection, "up_spdm_party_getlist");
			AddInputParam(command, "p_role", Char10Param4, roleCode);
			AddInputParam(command, "p_basepartyid", IntegerParam1, basePartyIdValue);
			var parties = new List<PartyRecord>();
			OpenConnectionInternally(connection);
			// Columns 0 to 12 are read by position, so their order must match the procedure's
			// result set. The type code in column 2 is trimmed before mapping.
			using (var reader = command.ExecuteReader(CommandBehavior.Default))
			{
				while (reader.Read())
				{
					PartyRecord party;
					party = default(PartyRecord);
					party.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					party.Name = reader.GetString(1);
					party.PartyType = ktayok.fubqhn(reader.GetString(2).TrimEnd());
					party.Description = reader.GetString(3);
					party.ExternalId = reader.GetString(4);
					party.PasswordHash = reader.GetString(5);
					party.PasswordSalt = reader.GetString(6);
					party.IsInactive = reader.GetBoolean(7);
					party.LastActiveOn = qwqhkk.pypmtc(reader.GetDateTime(8));
					party.CreatedBy = reader.GetString(9);
					party.CreatedOn = qwqhkk.pypmtc(reader.GetDateTime(10));
					party.ChangedBy = reader.GetString(11);
					party.ChangedOn = qwqhkk.pypmtc(reader.GetDateTime(12));
					parties.Add(party);
				}
			}
			// The out array is assigned only after every row has been read without error.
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
			ktayok.fubqib(exception);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Lists parties that still have a row in t_partyinfo but no longer exist in t_party.
	/// </summary>
	public void PartyGetListHistoric(out HistoricPartyEntry[] aHistoricParties)
	{
		TraceFncApi();
		var entries = new List<HistoricPartyEntry>();
		var connection = CreateConnectionInternally();
		try
		{
			var command = CreateBlankSqlCommand(connection);
			command.CommandText = "SELECT c_id, c_name, c_descr FROM t_partyinfo pi WHERE c_id NOT IN ( SELECT c_id FROM t_party )";
			OpenConnectionInternally(connection);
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
			ktayok.fubqib(exception);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
		// The array is built after the finally block from whatever rows were collected.
		aHistoricParties = entries.ToArray();
	}

	/// <summary>
	/// Lists the authorizations the procedure returns for one party and one item type.
	/// </summary>
	public void PartyGetAuths(string id, AuthorizedItemType itemType, out AuthRecord[] aAuthorizations)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);
		var idValue = ktayok.fubqht(id, qwqhki.cwibgq);
		var authorizations = new List<AuthRecord>();
		var connection = CreateConnectionInternally();
		try
		{
			var command = CreateSqlCommand(connection, "up_spdm_party_get_auths");
			AddInputParam(command, "p_partyid", IntegerParam1, idValue);
			// The item type enum is converted to its char code by ktayok.fubqhp.
			AddInputParam(command, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));
			OpenConnectionInternally(connection);
			using (var reader = command.ExecuteReader(CommandBehavior.Default))
			{
				while (reader.Read())
				{
					AuthRecord authorization;
					authorization = default(AuthRecord);
					// PartyId and ItemType are copied from the arguments instead of being read
					// from the row, and column 0 is skipped.
					authorization.PartyId = id;
					authorization.PartyName = reader.GetString(1);
					authorization.PartyType = ktayok.fubqhn(reader.GetString(2).TrimEnd());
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
			ktayok.fubqib(exception);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
		aAuthorizations = authorizations.ToArray();
	}

	/// <summary>
	/// Reads the user-to-party pairs of the user cache as two string columns.
	/// </summary>
	public void PartyGetUserCache(out UserCacheRecord[] aUserCache)
	{
		TraceFncApi();
		aUserCache = null;
		var connection = CreateConnectionInternally();
		try
		{
			var command = CreateSqlCommand(connection, "up_spdm_party_get_user_cache");
			var entries = new List<UserCacheRecord>();
			OpenConnectionInternally(connection);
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
			ktayok.fubqib(exception);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Asks the database to rebuild the user cache with up_spdm_user_cache_initialize.
	/// </summary>
	public void PartyInitializeUserCache()
	{
		TraceFncApi();
		NotifyDbModification();
		var connection = CreateConnectionInternally();
		try
		{
			var command = CreateSqlCommand(connection, "up_spdm_user_cache_initialize");
			OpenConnectionInternally(connection);
			// prepareCommand is applied after the connection is opened and before execution.
			prepareCommand(command);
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
			ktayok.fubqib(exception);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Returns the party for id through PartyGetDetails, or passes a missing id to qwqhki.cwibgq.
	/// The include and remove rules use it.
	/// </summary>
	internal PartyRecord GetExistingParty(string id)
	{
		bool isFound;
		PartyRecord party;
		PartyGetDetails(id, out isFound, out party);
		if (!isFound)
			qwqhki.cwibgq(null, id);
		return party;
	}

	/// <summary>
	/// Creates a system authorization profile and returns the database-assigned id as text.
	/// </summary>
	public void SysAuthCreate(string name, string description, out string id)
	{
		TraceFncApi();
		qwqhki.cwiber("name", name, true);
		qwqhki.cwibeq("description", description);
		NotifyDbModification();
		// Names under the "System." prefix are reserved. For example, "System.Admin" is rejected
		// while "SystemAdmin" is accepted.
		if (name.StartsWith("System."))
			qwqhkm.gpnvzf(null, "Cannot create profiles in namespace 'System'");
		id = "";
		var connection = CreateConnectionInternally();
		try
		{
			var command = CreateSqlCommand(connection, "up_spdm_sys_auth_create");
			AddInputParam(command, "p_name", Varchar128Param1, name);
			AddInputParam(command, "p_descr", Varchar256Param2, description);
			var idParameter = AddOutputParam(command, "p_id", IntegerParam1);
			OpenConnectionInternally(connection);
			command.ExecuteNonQuery();
			// The integer output parameter is formatted with invariant culture into the returned
			// id.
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
			// A duplicate-name code maps to error 4202 with the name.
			ktayok.fubqia(exception, "PDTX_ADM_FNCTN_AEX", () => ExceptionHelper.ThrowDatabaseError4202(exception, name));
			ktayok.fubqib(exception);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Renames a profile or changes its description after checking that it exists and that it is
	/// outside the reserved namespace.
	/// </summary>
	public void SysAuthUpdate(string id, string name, string description)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);
		qwqhki.cwiber("name", name, true);
		qwqhki.cwibeq("description", description);
		NotifyDbModification();
		bool isFound;
		SysAuthItemRecord item;
		// The profile is loaded first so that its current name can be checked, not only the new
		// one.
		SysAuthGetDetails(id, out isFound, out item);
		if (!isFound)
			ExceptionHelper.ThrowDatabaseError4200(null, id);
		// Checking both names blocks renaming a profile into "System." as well as changing one
		// that already sits there.
		if (name.StartsWith("System.") || item.Name.StartsWith("System."))
			qwqhkm.gpnvzf(null, "Cannot modify profiles in namespace 'System'");
		// Unlike most id conversions here, this one passes a callback that raises error 4200 with
		// the value.
		var idValue = ktayok.fubqht(id, v => ExceptionHelper.ThrowDatabaseError4200(null, v));
		var connection = CreateConnectionInternally();
		try
		{
			var command = CreateSqlCommand(connection, "up_spdm_sys_auth_update");
			AddInputParam(command, "p_id", IntegerParam1, idValue);
			AddInputParam(command, "p_name", Varchar128Param1, name);
			AddInputParam(command, "p_descr", Varchar256Param2, description);
			OpenConnectionInternally(connection);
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
			// A not-found code maps to error 4200 with the id, and a duplicate-name code maps to
			// error 4202 with the name.
			ktayok.fubqia(exception, "PDTX_ADM_FNCTN_NEX", () => ExceptionHelper.ThrowDatabaseError4200(exception, id));
			ktayok.fubqia(exception, "PDTX_ADM_FNCTN_AEX", () => ExceptionHelper.ThrowDatabaseError4202(exception, name));
			ktayok.fubqib(exception);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}
}
