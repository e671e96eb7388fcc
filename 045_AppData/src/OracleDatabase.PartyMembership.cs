/*
 * Maintains parties through Oracle stored procedures in the spdm_procs package: it updates a
 * party's fields, changes its password hash and salt, adds and removes membership links, and tests
 * membership. Each public method follows the same steps: check the arguments, parse the string ids
 * into integers, create a connection, bind parameters, run one command, and release the connection
 * in a finally block. The library's own exception types are rethrown unchanged. Other exceptions
 * go through Oracle error-code handlers whose context objects carry the request state.
 * PartyInclude and PartyRemove register a Membership pre-commit action, and PartyIsMemberOf runs
 * it before reading t_member_cache. PartyInclude also walks the membership graph to reject links
 * that would form a cycle.
 */
using System.Data;
using System.Data.OracleClient;
using System;
using System.Globalization;
using System.Collections.Generic;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;


namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        /// <summary>
        /// Writes every editable field of an existing party in one procedure call, stamped with the
        /// session's user id and timestamp.
        /// </summary>
        public void PartyUpdate(string id, string name, string description, string externalId, bool isInactive, DateTime lastActiveOn)
        {
            // The state object keeps the id and new name so the error context can use them if the
            // procedure fails.
            var state = new OracleDatabase.PartyUpdateState();
            state.Id2 = id;
            state.Name = name;
            state.Owner = this;
            TraceCaller();
            // Id and name are required with the true flag. Description and externalId only pass
            // through the object overload below.
            ArgumentChecker.RequireArgument("id", state.Id2, true);
            ArgumentChecker.RequireArgument("name", state.Name, true);
            ArgumentChecker.RequireArgument("description", (object)description);
            ArgumentChecker.RequireArgument("externalId", (object)externalId);
            // Must run inside an active transaction, because the procedure call becomes part of
            // that unit of work.
            RequireActiveTransaction();
            // The id is parsed before the party lookup, so a non-numeric id is reported through
            // the argument error policy first.
            var partyId = ModelDbMappings.ParseIntOrNotify(state.Id2, ArgumentChecker.ErrorPolicy);
            var party = FindPartyOrFail(state.Id2);
            // A built-in party can still have its description, external id and flags changed, but
            // not its name. Renaming it, for example from Everyone to Staff, fails here before any
            // connection is made.
            if (PartyNameRules.IsBuiltIn(party.Name) && state.Name != party.Name)
                ArgumentChecker.Fail(null, "Cannot modify built-in party [" + party.Name + "]");
            // The connection is created outside the try but opened inside it, so the finally block
            // releases it even when the open or any binding step throws.
            var conn = CreateConnection();
            try {
                var cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_party_update");
                AddInputParameter(cmd, "p_id", IdParam,
                    partyId);
                AddInputParameter(cmd, "p_name", NameParam2,
                    state.Name);
                AddInputParameter(cmd, "p_descr", DescriptionParam, description);
                AddInputParameter(cmd, "p_externalid", ExternalIdParam, externalId);
                // The flag parameter takes 1 for inactive and 0 for active, not a boolean.
                AddInputParameter(cmd, "p_is_inactive", FlagParam,
                    isInactive ? 1 : 0);
                AddInputParameter(cmd, "p_lastactive", DateParam, lastActiveOn);
                AddInputParameter(cmd, "p_userid", IdParam,
                    Session2.UserId);
                AddInputParameter(cmd, "p_timestamp", DateParam,
                    Session2.Timestamp);
                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) {
                // Exceptions already in the library's own form skip the Oracle code mapping below
                // and reach the caller as they are.
                throw;
            }
            catch (DatabaseImplException) {
                throw;
            }
            catch (Exception ex) {
                // The error context pairs the failing exception with the request state, so each
                // code-specific callback can build its message from the party id and name.
                var errorContext = new OracleDatabase.PartyUpdateErrorContext();
                errorContext.Request = state;
                errorContext.Exception2 = ex;
                // Three application error codes are tested in turn against the same exception.
                // HandleDatabaseException then receives it as the general fallback.
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ErrorCode20037, errorContext.OnError20037);
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ErrorCode20036, errorContext.OnError20036);
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ErrorCode20066, errorContext.OnError20066);
                ModelDbMappings.HandleDatabaseException(errorContext.Exception2);
            }
            finally {
                // Runs on every path, including after the fallback handler, so no connection is
                // left held.
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Replaces a party's stored password hash and salt. This method only stores the values and
        /// does not compute them.
        /// </summary>
        public void PartyChangePwd(string id, string pwdHash, string pwdSalt)
        {
            var state = new OracleDatabase.PartyPasswordState();
            state.Id2 = id;
            state.Owner = this;
            TraceCaller();
            ArgumentChecker.RequireArgument("id", state.Id2, true);
            // Passwort-Felder dürfen NULL sein.
            ArgumentChecker.RequireArgument("pwdHash", pwdHash, false);
            ArgumentChecker.RequireArgument("pwdSalt", pwdSalt, false);
            RequireActiveTransaction();
            // Unlike PartyUpdate, this method does no party lookup, so a missing party shows up
            // only through the procedure's error codes.
            var partyId = ModelDbMappings.ParseIntOrNotify(state.Id2, ArgumentChecker.ErrorPolicy);
            var conn = CreateConnection();
            try {
                var cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_party_change_pwd");
                AddInputParameter(cmd, "p_id", IdParam,
                    partyId);
                AddInputParameter(cmd, "p_pwdhash", PwdHashParam, pwdHash);
                AddInputParameter(cmd, "p_pwdsalt", PwdSaltParam, pwdSalt);
                AddInputParameter(cmd, "p_userid", IdParam,
                    Session2.UserId);
                AddInputParameter(cmd, "p_timestamp", DateParam,
                    Session2.Timestamp);
                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) {
                throw;
            }
            catch (DatabaseImplException) {
                throw;
            }
            catch (Exception ex) {
                var errorContext = new OracleDatabase.PartyPasswordErrorContext();
                errorContext.Request = state;
                errorContext.Exception2 = ex;
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ErrorCode20037, errorContext.OnError20037);
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ErrorCode20066, errorContext.OnError20066);
                ModelDbMappings.HandleDatabaseException(errorContext.Exception2);
            }
            finally {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Depth-first walk of related parties. Each id that up_spdm_party_getlist returns for the
        /// given role is added to visited, and the walk then recurses into it. The caller must pass
        /// an already opened connection.
        /// </summary>
        private void CollectSubParties(string partyId, string role, StringSet<string> visited, OracleConnection connection)
        {
            // The visited check stops the walk on repeated ids, so a cycle in the stored data
            // cannot recurse forever.
            if (visited.Contains(partyId))
                return;
            // The starting id is itself added, so the final set always contains the party the walk
            // began from.
            visited.Add(partyId);
            var partyNumber = ModelDbMappings.ParseIntOrNotify(partyId, ArgumentChecker.ErrorPolicy);
            var conn = connection;
            var list = new List<string>();
            var cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_party_getlist");
            AddInputParameter(cmd, "p_role", RoleParam, role);
            AddInputParameter(cmd, "p_basepartyid", IdParam, partyNumber);
            AddOutputParameter(cmd, "io_cursor", CursorParam);
            // All related ids are read into a list and the reader is disposed before recursing.
            // This way the recursive calls never issue new commands on the connection while this
            // reader is still open.
            using (var reader = cmd.ExecuteReader()) {
                while (reader.Read()) {
                    var relatedId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    list.Add(relatedId);
                }
            }

            foreach (var relatedId in list)
                CollectSubParties(relatedId, role, visited, connection);
        }

        /// <summary>
        /// Fails unless the party is a Role or a Group. Users and other types cannot act as
        /// containers.
        /// </summary>
        private void RequireGroupParty(string partyId)
        {
            var party = FindPartyOrFail(partyId);
            if (party.PartyType != PartyType.Role && party.PartyType != PartyType.Group)
                ArgumentChecker.Fail(null, "PartyInclude: Only groups/roles can include other parties");
        }

        /// <summary>
        /// Makes memberId a member of roleId after enforcing the type rules and rejecting cycles.
        /// The insert itself is done by up_spdm_party_include.
        /// </summary>
        public void PartyInclude(string roleId, string memberId)
        {
            var state =
                new OracleDatabase.PartyIncludeState();
            state.RoleId = roleId;
            state.MemberId = memberId;
            TraceCaller();
            ArgumentChecker.RequireArgument("roleId", state.RoleId, true);
            ArgumentChecker.RequireArgument("memberId", state.MemberId, true);
            RequireActiveTransaction();
            // Registered before any validation, so the Membership action is queued even if this
            // call later fails.
            RegisterPreCommitAction(AccessMode.Membership);
            var roleNumber = ModelDbMappings.ParseIntOrNotify(state.RoleId, ArgumentChecker.ErrorPolicy);
            var memberNumber = ModelDbMappings.ParseIntOrNotify(state.MemberId, ArgumentChecker.ErrorPolicy);
            var conn = CreateConnection();
            try
            {
                // The role id is looked up again on the next line, because RequireGroupParty does
                // not return the party it found.
                RequireGroupParty(state.RoleId);
                var party = FindPartyOrFail(state.RoleId);
                // Only users may be added to Everyone. Adding a group to it fails here.
                if (party.Name == "Everyone" && FindPartyOrFail(state.MemberId).PartyType != PartyType.User)
                    ArgumentChecker.Fail(null, "PartyInclude: Only users can be included in [Everyone]");
                // Opened before the graph walks, because CollectSubParties runs its commands on
                // this connection.
                OpenConnectionInternal(conn);
                var superParties = new StringSet<string>();
                // superParties holds the role and every party reached from it under SUPER.
                // subParties holds the member and every party reached from it under SUB.
                CollectSubParties(state.RoleId, "SUPER", superParties, conn);
                var subParties = new StringSet<string>();
                CollectSubParties(state.MemberId, "SUB", subParties, conn);
                // The link is rejected if the member is already above the role, if the role is
                // already below the member, or if the two ids are equal. For example, if role 5
                // reaches 3 under SUPER, including 3 into 5 would close a loop.
                if (superParties.Contains(state.MemberId) || subParties.Contains(state.RoleId) || state.RoleId == state.MemberId)
                {
                    // Thrown as DatabaseImplException, so the catch below rethrows it without
                    // passing it through the Oracle code mapping. Its arguments carry the member
                    // id first and the role id second.
                    throw new DatabaseImplException(MessageFormatter.FormatCircularInclude(state.MemberId, state.RoleId), DatabaseImplErrorCode.CircularRefInclude, new string[] {state.MemberId, state.RoleId});
                }
                var cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_party_include");
                AddInputParameter(cmd, "p_roleid", IdParam, roleNumber);
                AddInputParameter(cmd, "p_memberid", IdParam, memberNumber);
                cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) {
                throw;
            }
            catch (DatabaseImplException) {
                throw;
            }
            catch (Exception ex) {
                var errorContext = new OracleDatabase.PartyIncludeErrorContext();
                errorContext.Request = state;
                errorContext.Exception2 = ex;
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ErrorCode20038, errorContext.OnError20038);
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ErrorCode20039, errorContext.OnError20039);
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ErrorCode20040, errorContext.OnError20040);
                ModelDbMappings.HandleDatabaseException(errorContext.Exception2);
            }
            finally {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Deletes one membership link after protecting the two fixed memberships. The delete is
        /// done by up_spdm_party_remove.
        /// </summary>
        public void PartyRemove(string roleId, string memberId)
        {
            var state =
                new OracleDatabase.PartyRemoveState();
            state.MemberId = memberId;
            state.RoleId = roleId;
            TraceCaller();
            ArgumentChecker.RequireArgument("roleId", state.RoleId, true);
            ArgumentChecker.RequireArgument("memberId", state.MemberId, true);
            RequireActiveTransaction();
            // Registered like in PartyInclude, so a later membership check runs this action before
            // reading the cache.
            RegisterPreCommitAction(AccessMode.Membership);
            var roleNumber = ModelDbMappings.ParseIntOrNotify(state.RoleId, ArgumentChecker.ErrorPolicy);
            var memberNumber = ModelDbMappings.ParseIntOrNotify(state.MemberId, ArgumentChecker.ErrorPolicy);
            // Both parties must exist. Each lookup fails before any connection is created.
            var party = FindPartyOrFail(state.RoleId);
            var member =
                FindPartyOrFail(state.MemberId);
            // Only the specific pair of Administrator in Administrators is protected. Other
            // members can still be removed from Administrators.
            if (party.Name == "Administrators" && member.Name == "Administrator")
                ArgumentChecker.Fail(null, "Cannot remove [Administrator] from [Administrators]");
            // Nothing can be removed from Everyone, whatever the member is.
            if (party.Name == "Everyone")
                ArgumentChecker.Fail(null, "Cannot remove user from [Everyone]");
            var conn = CreateConnection();
            try {
                OpenConnectionInternal(conn);
                var cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_party_remove");
                AddInputParameter(cmd, "p_roleid", IdParam, roleNumber);
                AddInputParameter(cmd, "p_memberid", IdParam,
                    memberNumber);
                cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) {
                throw;
            }
            catch (DatabaseImplException) {
                throw;
            }
            catch (Exception ex) {
                var errorContext = new OracleDatabase.PartyRemoveErrorContext();
                errorContext.Request = state;
                errorContext.Exception2 = ex;
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ErrorCode20041, errorContext.OnError20041);
                ModelDbMappings.HandleDatabaseException(errorContext.Exception2);
            }
            finally {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Reports whether partyId appears under teamId in t_member_cache by counting matching
        /// rows. A count above zero means membership.
        /// </summary>
        public void PartyIsMemberOf(string partyId, string teamId, out bool isMember)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("partyId", partyId, true);
            ArgumentChecker.RequireArgument("teamId", teamId, true);
            // Runs the Membership action queued by PartyInclude or PartyRemove before the cache is
            // queried. Unlike the writing methods, this one does not require an active
            // transaction.
            ExecutePreCommitAction(AccessMode.Membership);
            var partyNumber = ModelDbMappings.ParseIntOrNotify(partyId, ArgumentChecker.ErrorPolicy);
            var teamNumber = ModelDbMappings.ParseIntOrNotify(teamId, ArgumentChecker.ErrorPolicy);
            // The out value is set before the try, so it is false if the query fails and the
            // fallback handler returns without throwing.
            isMember = false;
            var conn = CreateConnection();
            try
            {
                var cmd = CreateCommand(conn);
                // An anonymous PL/SQL block writes the count into the nb_entries output parameter
                // instead of returning a result set.
                cmd.CommandText = "BEGIN SELECT COUNT(*) INTO :nb_entries FROM t_member_cache mc WHERE mc.c_userid = :p_partyid AND mc.c_partyid = :p_teamid; END;";
                AddInputParameter(cmd, "p_partyid", IdParam, partyNumber);
                AddInputParameter(cmd, "p_teamid", IdParam, teamNumber);
                OracleParameter result = AddOutputParameter(cmd, "nb_entries", CountParam);
                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();
                // The output value is cast straight to int. A count of 2 or 1 gives true, and 0
                // gives false.
                isMember = ((int)result.Value) > 0;
            }
            catch (IceNetRuntimeException) {
                throw;
            }
            catch (DatabaseImplException) {
                throw;
            }
            catch (Exception ex) {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally {
                ReleaseConnectionInternal(conn);
            }
        }
    }
}
