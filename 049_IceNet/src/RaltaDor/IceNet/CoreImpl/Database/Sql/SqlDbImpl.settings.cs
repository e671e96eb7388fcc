/*
 * Manages object and folder aliases and the parties (users, groups, roles) stored in SQL Server,
 * as one part of the partial SqlDatabase class. Most methods follow one sequence: Init, argument
 * and repository checks, conversion of string ids to ints, GetConnection, a stored-procedure
 * command with typed parameters, Connect, execute, then Cleanup in finally. Exceptions already of
 * the framework's own types are rethrown unchanged. Other exceptions pass through
 * BaseDb.ThrowDbImplException calls that pair a server error tag with a factory for a descriptive
 * DatabaseImplException, and ThrowDefDbImplException is the last resort. The party methods call
 * one another: PartyCreate puts new users into the built-in Everyone group through PartyInclude,
 * and PartyInclude walks the membership graph to refuse cycles before it inserts.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;

using RaltaDor.IceNet.Core.Database.Implementation;

using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database;


#pragma warning disable CS0618
namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    public partial class SqlDatabase : IDatabase, ICommandFactory
    {
        #region Alias handling: object aliases

        /// <summary>
        /// Removes one object alias by its alias id. CheckRepo runs before any connection is
        /// opened. A server error tagged "PDTX_INS_ALIAS_NEX" is reported as an alias that does not
        /// exist.
        /// </summary>
        public void ObjectAliasDelete(string aliasId)
        {
            Init();
            StringTools.CheckArg("aliasId", aliasId, true);
            CheckRepo();

            SqlConnection cnn = GetConnection();
            try
            {
                SqlCommand cmd = GetCommand(cnn, "up_spdm_object_alias_delete");

                // The alias id goes to the procedure as the raw string, with no id conversion,
                // unlike the item ids used elsewhere in this class.
                AddInParameter(cmd, "@aliasid", xsbynebqtoqn, aliasId);

                // The connection is opened only after the command and its parameters are fully
                // built.
                Connect(cnn);
                cmd.ExecuteNonQuery();

            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                // Framework exceptions are rethrown as they are, so the generic handler below does
                // not wrap them a second time.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {

                // Each tagged mapping is tried in turn. ThrowDefDbImplException follows them and
                // handles any error that none of the tags match.
                BaseDb.ThrowDbImplException(ex, "PDTX_INS_ALIAS_NEX", delegate (DatabaseImplErrorCode ec)
                {
                    return new DatabaseImplException("Object Alias [" + aliasId + "] does not exist.", ec, new string[] { aliasId });
                });
                BaseDb.ThrowDefDbImplException(ex);
            }
            finally
            {
                // Cleanup runs on both success and failure, so the connection from GetConnection
                // is released on every path out of the method.
                Cleanup(cnn);
            }
        }

        public void FolderAliasGetList(string itemId, out string[] aAlias)
        {
            Init();
            StringTools.CheckArg("itemId", itemId, true);

            // Folders use FolderIdToInt32Inv, while the object variant below uses
            // ObjectIdToInt32Inv. The string form of the two id kinds is therefore converted
            // differently.
            int iid = DatabaseBaseTools.ConvertItemId(itemId, StringConvert.FolderIdToInt32Inv);
            List<string> al = new List<string>();
            SqlConnection cnn = GetConnection();
            try
            {
                SqlCommand cmd = GetCommand(cnn, "up_spdm_folder_alias_getlist");

                AddInParameter(cmd, "@id", xsbynebqtoqi, iid);

                Connect(cnn);
                // execute command
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    // The reader is drained completely inside the using block. This closes it
                    // before Cleanup releases the connection.
                    while (dr.Read())
                    {
                        string a = dr.GetString(0);
                        al.Add(a);
                    }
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
                BaseDb.ThrowDefDbImplException(ex);
            }
            finally
            {
                Cleanup(cnn);
            }

            // The out array is filled only after the finally block, when the connection is already
            // released. A folder with no aliases yields an empty array, not null.
            aAlias = al.ToArray();
        }

        /// <summary>
        /// Object counterpart of FolderAliasGetList, with the same flow. It differs only in the id
        /// converter and the procedure it calls.
        /// </summary>
        public void ObjectAliasGetList(string itemId, out string[] aAlias)
        {
            Init();
            StringTools.CheckArg("itemId", itemId, true);

            int iid = DatabaseBaseTools.ConvertItemId(itemId, StringConvert.ObjectIdToInt32Inv);
            List<string> al = new List<string>();
            SqlConnection cnn = GetConnection();
            try
            {
                SqlCommand cmd = GetCommand(cnn, "up_spdm_object_alias_getlist");

                AddInParameter(cmd, "@id", xsbynebqtoqi, iid);

                Connect(cnn);

                // execute command
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        string a = dr.GetString(0);
                        al.Add(a);
                    }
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
                BaseDb.ThrowDefDbImplException(ex);
            }
            finally
            {
                Cleanup(cnn);
            }

            aAlias = al.ToArray();
        }

        public void FolderAliasFind(string aliasId, out bool isFound, out string itemId)
        {
            Init();
            StringTools.CheckArg("aliasId", aliasId, true);

            // Defaults are set before the query, so a miss returns isFound false and an empty
            // itemId.
            isFound = false;
            itemId = "";

            SqlConnection cnn = GetConnection();
            try
            {
                SqlCommand cmd = GetCommand(cnn, "up_spdm_folder_alias_find");

                AddInParameter(cmd, "@aliasid", xsbynebqtoqn, aliasId);
                SqlParameter p = AddOutParameter(cmd, "@id", xsbynebqtoqi);

                Connect(cnn);

                // execute command
                cmd.ExecuteNonQuery();

                // A DBNull output means the alias was not found. For example, if the procedure
                // sets @id to 42, isFound becomes true and itemId becomes "42".
                isFound = !Convert.IsDBNull(p.Value);
                if (isFound)
                {
                    // Invariant culture keeps the digits free of culture-specific formatting, so
                    // the string converts back cleanly through the Inv converters.
                    itemId = ((int)p.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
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
                BaseDb.ThrowDefDbImplException(ex);
            }
            finally
            {
                Cleanup(cnn);
            }
        }

        /// <summary>
        /// Object counterpart of FolderAliasFind. It uses the same output-parameter convention:
        /// DBNull means no object has that alias.
        /// </summary>
        public void ObjectAliasFind(string aliasId, out bool isFound, out string itemId)
        {
            Init();
            StringTools.CheckArg("aliasId", aliasId, true);

            isFound = false;
            itemId = "";

            SqlConnection cnn = GetConnection();
            try
            {
                SqlCommand cmd = GetCommand(cnn, "up_spdm_object_alias_find");

                AddInParameter(cmd, "@aliasid", xsbynebqtoqn, aliasId);
                SqlParameter p = AddOutParameter(cmd, "@id", xsbynebqtoqi);

                Connect(cnn);

                // execute command
                cmd.ExecuteNonQuery();


                isFound = !Convert.IsDBNull(p.Value);
                if (isFound)
                {
                    itemId = ((int)p.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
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
                BaseDb.ThrowDefDbImplException(ex);
            }
            finally
            {
                Cleanup(cnn);
            }
        }

        #endregion

        /// <summary>
        /// Creates a party and returns its new numeric id as a string. For a user, the method also
        /// adds the new party to the built-in Everyone group. The write-level consistency check and
        /// the name validation both run before any connection is opened.
        /// </summary>
        public void PartyCreate(string name, PartyType partyType
            , string description, string externalId
            , string pwdHash, string pwdSalt
            , bool isInactive
            , out string id)
        {
            Init();
            StringTools.CheckArg("name", name, true);
            StringTools.CheckArg("description", description);
            StringTools.CheckArg("externalId", externalId);
            StringTools.CheckArg("pwdHash", pwdHash, false);
            StringTools.CheckArg("pwdSalt", pwdSalt, false);

            CheckRepo();
            CheckConsistent(ConsistencyCheckLevel.CheckLevelWrite);

            // id stays empty unless the insert completes and the output parameter is read.
            id = "";

            // An invalid name is rejected here, before the database is contacted at all.
            if (!SpDm.IsValidPartyName(name))
            {
                BaseDb.ThrowErrorNoExc(null, "Create party: [" + name + "] is not a valid party name.");
            }

            SqlConnection cnn = GetConnection();
            try
            {
                SqlCommand cmd = GetCommand(cnn, "up_spdm_party_create");

                AddInParameter(cmd, "@name", xsbynebqtoqw, name);
                AddInParameter(cmd, "@type", xsbynebqtoqx, DatabaseBaseTools.ConvertPartyType(partyType));
                AddInParameter(cmd, "@descr", xsbynebqtoqm, description);
                AddInParameter(cmd, "@externalid", xsbynebqtoqy, externalId);
                AddInParameter(cmd, "@pwdhash", xsbynebqtoqz, pwdHash);
                AddInParameter(cmd, "@pwdsalt", xsbynebqtora, pwdSalt);

                AddInParameter(cmd, "@inactive", xsbynebqtorr, isInactive);
                // A new party starts with the smallest datetime SQL Server accepts, because
                // DateTime.MinValue lies outside the range of the datetime type.
                AddInParameter(cmd, "@lastactive", xsbynebqtorq, (DateTime)SqlDateTime.MinValue);

                // The acting user id and the timestamp come from waskdqranyqi. They are passed
                // with every write in this file that records who made the change.
                AddInParameter(cmd, "@userid", xsbynebqtoqi, waskdqranyqi.UserId);
                AddInParameter(cmd, "@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp);

                SqlParameter outId = AddOutParameter(cmd, "@id", xsbynebqtoqi);

                Connect(cnn);

                // execute command
                cmd.ExecuteNonQuery();

                // The procedure returns the new identity through @id as an int. It is turned into
                // an invariant string so it matches the id format used by the other methods.
                id = ((int)outId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);

                // Membership in Everyone is added by a separate PartyInclude call, which opens its
                // own connection. This happens after the insert has already run on this one.
                if (partyType == PartyType.User)
                {
                    bool isFound;
                    PartyRecord pr;
                    PartyGetDetailsByName("Everyone", out isFound, out pr);
                    if (!isFound)
                    {
                        // A missing Everyone group is thrown as DatabaseImplException, so the
                        // catch below passes it through without remapping it.
                        throw new DatabaseImplException("Built-in group [Name=Everyone] not found.", default(DatabaseImplErrorCode), new string[0]);
                    }

                    PartyInclude(pr.Id, id);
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
                // The tags map to two errors: a duplicate party name, or an acting user id that
                // the server does not know.
                BaseDb.ThrowDbImplException(ex, "PDTX_ADM_PARTY_AEX", delegate (DatabaseImplErrorCode ec)
                {
                    return new DatabaseImplException("Party [" + name + "] already exists.", ec, new string[] { name });
                });
                BaseDb.ThrowDbImplException(ex, "PDTX_ADM_USRID_NEX", delegate (DatabaseImplErrorCode ec)
                {
                    return new DatabaseImplException("UserId [" + waskdqranyqi.UserId + "] not found", ec, new string[] { waskdqranyqi.UserId.ToString() });
                });
                BaseDb.ThrowDefDbImplException(ex);
            }
            finally
            {
                Cleanup(cnn);
            }
        }

        /// <summary>
        /// Deletes a party by id. The record is loaded first so that built-in parties can be
        /// refused by name before the delete procedure is called.
        /// </summary>
        public void PartyDelete(string id)
        {
            Init();
            StringTools.CheckArg("id", id, true);
            CheckRepo();
            CheckConsistent(ConsistencyCheckLevel.CheckLevelWrite);

            // The id is converted before the lookup, so a malformed id fails before any database
            // call.
            int pid = DatabaseBaseTools.ConvertItemId(id, StringConvert.ToInt32Inv);

            PartyRecord pr = PartyGetDetailsById(id);

            if (SpDm.IsBuiltInParty(pr.Name))
            {
                BaseDb.ThrowErrorNoExc(null, "Cannot delete built-in party [" + pr.Name + "]");
            }

            SqlConnection cnn = GetConnection();
            try
            {
                SqlCommand cmd = GetCommand(cnn, "up_spdm_party_delete");

                AddInParameter(cmd, "@id", xsbynebqtoqi, pid);

                Connect(cnn);

                // execute command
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
            catch (Exception ex)
            {
                BaseDb.ThrowDbImplException(ex, "PDTX_ADM_PARTY_NEX", delegate (DatabaseImplErrorCode ec)
                {
                    return new DatabaseImplException("Party [" + id + "] does not exist.", ec, new string[] { id });
                });
                BaseDb.ThrowDefDbImplException(ex);
            }
            finally
            {
                Cleanup(cnn);
            }
        }

        /// <summary>
        /// Updates a party's name, description, external id, inactive flag and last-active time. A
        /// built-in party may be updated only if its name stays the same. For example, keeping the
        /// name "Everyone" while changing the description passes, but renaming it fails.
        /// </summary>
        public void PartyUpdate(string id, string name, string description, string externalId
            , bool isInactive, DateTime lastActiveOn)
        {
            Init();
            StringTools.CheckArg("id", id, true);
            StringTools.CheckArg("name", name, true);
            StringTools.CheckArg("description", description);
            StringTools.CheckArg("externalId", externalId);

            CheckRepo();

            int pid = DatabaseBaseTools.ConvertItemId(id, StringConvert.ToInt32Inv);

            PartyRecord pr = PartyGetDetailsById(id);

            if (SpDm.IsBuiltInParty(pr.Name) && name != pr.Name)
            {
                BaseDb.ThrowErrorNoExc(null, "Cannot modify built-in party [" + pr.Name + "]");
            }

            SqlConnection cnn = GetConnection();
            try
            {
                SqlCommand cmd = GetCommand(cnn, "up_spdm_party_update");

                AddInParameter(cmd, "@id", xsbynebqtoqi, pid);
                AddInParameter(cmd, "@name", xsbynebqtoqw, name);
                AddInParameter(cmd, "@descr", xsbynebqtoqm, description);
                AddInParameter(cmd, "@externalid", xsbynebqtoqy, externalId);
                AddInParameter(cmd, "@inactive", xsbynebqtorr, isInactive);
                // The parameter is kept in la so that its value can be replaced after it has been
                // added.
                SqlParameter la = AddInParameter(cmd, "@lastactive", xsbynebqtorq, lastActiveOn);

                AddInParameter(cmd, "@userid", xsbynebqtoqi, waskdqranyqi.UserId);
                AddInParameter(cmd, "@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp);

                // Dates below the SQL datetime minimum, such as default(DateTime), are raised to
                // SqlDateTime.MinValue. The server would otherwise reject the out-of-range value.
                if (lastActiveOn < (DateTime)SqlDateTime.MinValue)
                {
                    la.Value = SqlDateTime.MinValue;
                }

                Connect(cnn);

                // execute command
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
            catch (Exception ex)
            {
                BaseDb.ThrowDbImplException(ex, "PDTX_ADM_PARTY_NEX", delegate (DatabaseImplErrorCode ec)
                {
                    return new DatabaseImplException("Party [" + id + "] does not exist.", ec, new string[] { id });
                });
                BaseDb.ThrowDbImplException(ex, "PDTX_ADM_PARTY_AEX", delegate (DatabaseImplErrorCode ec)
                {
                    return new DatabaseImplException("Party [" + name + "] already exists.", ec, new string[] { name });
                });
                BaseDb.ThrowDbImplException(ex, "PDTX_ADM_USRID_NEX", delegate (DatabaseImplErrorCode ec)
                {
                    return new DatabaseImplException("UserId [" + waskdqranyqi.UserId + "] not found", ec, new string[] { waskdqranyqi.UserId.ToString() });
                });
                BaseDb.ThrowDefDbImplException(ex);
            }
            finally
            {
                Cleanup(cnn);
            }
        }

        /// <summary>
        /// Stores a new password hash and salt for a party. Both values arrive already computed; no
        /// hashing happens in this method.
        /// </summary>
        public void PartyChangePwd(string id, string pwdHash, string pwdSalt)
        {
            Init();
            StringTools.CheckArg("id", id, true);
            StringTools.CheckArg("pwdHash", pwdHash, false);
            StringTools.CheckArg("pwdSalt", pwdSalt, false);

            CheckRepo();

            int pid = DatabaseBaseTools.ConvertItemId(id, StringConvert.ToInt32Inv);

            SqlConnection cnn = GetConnection();
            try
            {
                SqlCommand cmd = GetCommand(cnn, "up_spdm_party_change_pwd");

                AddInParameter(cmd, "@id", xsbynebqtoqi, pid);
                AddInParameter(cmd, "@pwdhash", xsbynebqtoqz, pwdHash);
                AddInParameter(cmd, "@pwdsalt", xsbynebqtora, pwdSalt);

                AddInParameter(cmd, "@userid", xsbynebqtoqi, waskdqranyqi.UserId);
                AddInParameter(cmd, "@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp);

                Connect(cnn);

                // execute command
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
            catch (Exception ex)
            {
                BaseDb.ThrowDbImplException(ex, "PDTX_ADM_PARTY_NEX", delegate (DatabaseImplErrorCode ec)
                {
                    return new DatabaseImplException("Party [" + id + "] does not exist.", ec, new string[] { id });
                });
                BaseDb.ThrowDbImplException(ex, "PDTX_ADM_USRID_NEX", delegate (DatabaseImplErrorCode ec)
                {
                    return new DatabaseImplException("UserId [" + waskdqranyqi.UserId + "] not found", ec, new string[] { waskdqranyqi.UserId.ToString() });
                });
                BaseDb.ThrowDefDbImplException(ex);
            }
            finally
            {
                Cleanup(cnn);
            }
        }

        /// <summary>
        /// Collects into lstid the starting party plus every party reachable from it, depth first,
        /// along the direction that mode selects. lstid doubles as the visited set, so a party seen
        /// twice is not expanded again, and the walk ends even on a cyclic graph. For example, if A
        /// links to B and B links to C, starting at A gives {A, B, C}. The caller's open connection
        /// is used; this method neither opens nor closes it.
        /// </summary>
        private void GetSubsuperMemberIds(string parpid, string mode, UniqueSet<string> lstid, SqlConnection cnn)
        {
            // The id is added before its neighbours are read, so a path back to it stops at this
            // check.
            if (!lstid.Contains(parpid))
            {
                lstid.Add(parpid);

                int pid = DatabaseBaseTools.ConvertItemId(parpid, StringConvert.ToInt32Inv);

                List<string> al = new List<string>();
                SqlCommand cmd = GetCommand(cnn, "up_spdm_party_getlist");

                AddInParameter(cmd, "@role", xsbynebqtort, mode);
                AddInParameter(cmd, "@basepartyid", xsbynebqtoqi, pid);

                // All child ids are buffered in al and the reader is closed before recursing.
                // Without MultipleActiveResultSets, a SqlConnection can have only one open reader
                // at a time.
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        string a = dr.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        al.Add(a);
                    }
                }

                // now recurse
                foreach (string a in al)
                {
                    GetSubsuperMemberIds(a, mode, lstid, cnn);
                }
            }
        }

        /// <summary>
        /// Only a Role or a Group may contain other parties. A User as the parent is rejected.
        /// </summary>
        private void VerifyValidParentParty(string parpid)
        {
            PartyRecord pr = PartyGetDetailsById(parpid);
            if (pr.PartyType != PartyType.Role && pr.PartyType != PartyType.Group)
            {
                BaseDb.ThrowErrorNoExc(null, "PartyInclude: Only groups/roles can include other parties");
            }
        }

        /// <summary>
        /// Adds memberId as a direct member of roleId. It first checks the parent's type and the
        /// Everyone restriction, then refuses the inclusion if it would create a membership cycle,
        /// and only then calls the include procedure.
        /// </summary>
        public void PartyInclude(string roleId, string memberId)
        {
            Init();
            StringTools.CheckArg("roleId", roleId, true);
            StringTools.CheckArg("memberId", memberId, true);

            CheckRepo();
            CheckConsistent(ConsistencyCheckLevel.CheckLevelWrite);

            int rid = DatabaseBaseTools.ConvertItemId(roleId, StringConvert.ToInt32Inv);
            int pid = DatabaseBaseTools.ConvertItemId(memberId, StringConvert.ToInt32Inv);

            SqlConnection cnn = GetConnection();
            try
            {
                // does rolid refer to a valid entry?
                VerifyValidParentParty(roleId);

                // Everyone may contain only users. This costs two more detail lookups.
                if (PartyGetDetailsById(roleId).Name == "Everyone" && PartyGetDetailsById(memberId).PartyType != PartyType.User)
                {
                    BaseDb.ThrowErrorNoExc(null, "PartyInclude: Only users can be included in [Everyone]");
                }


                // The connection is opened before the traversal because GetSubsuperMemberIds
                // expects an open connection.
                Connect(cnn);

                // Loop checking (we need a connection because this will be executed when
                // openeing the database)
                UniqueSet<string> superMemberIds = new UniqueSet<string>();
                // The SUPER walk starts at the role, and the SUB walk below starts at the member.
                // Each result set also contains its own starting id.
                GetSubsuperMemberIds(roleId, "SUPER", superMemberIds, cnn);

                UniqueSet<string> subMemberIds = new UniqueSet<string>();
                GetSubsuperMemberIds(memberId, "SUB", subMemberIds, cnn);

                // The inclusion is refused if the role's SUPER walk reaches the member, if the
                // member's SUB walk reaches the role, or if both ids are equal. Any of these would
                // close a loop in the membership graph.
                if (superMemberIds.Contains(memberId) || subMemberIds.Contains(roleId) || (roleId == memberId))
                {
                    throw new DatabaseImplException(DatabaseMessages.PartyIncludeInverse(memberId, roleId)
                        , DatabaseImplErrorCode.PartyMembershipCycle
                        , new string[] { memberId, roleId });
                }

                // OK we can include:
                SqlCommand cmd = GetCommand(cnn, "up_spdm_party_include");

                // The insert runs on the same connection that the cycle check just used.
                AddInParameter(cmd, "@roleid", xsbynebqtoqi, rid);
                AddInParameter(cmd, "@memberid", xsbynebqtoqi, pid);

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
            catch (Exception ex)
            {
                // The three tags report an unknown parent id, an unknown member id, or a
                // membership that already exists.
                BaseDb.ThrowDbImplException(ex, "PDTX_ADM_PTYSP_NEX", delegate (DatabaseImplErrorCode ec)
                {
                    return new DatabaseImplException("Invalid group/role id  [" + roleId + "].", ec, new string[] { roleId });
                });
                BaseDb.ThrowDbImplException(ex, "PDTX_ADM_PTYSB_NEX", delegate (DatabaseImplErrorCode ec)
                {
                    return new DatabaseImplException("Invalid party id  [" + memberId + "].", ec, new string[] { memberId });
                });

                BaseDb.ThrowDbImplException(ex, "PDTX_ADM_PTYRL_AEX", delegate (DatabaseImplErrorCode ec)
                {
                    return new DatabaseImplException("Party [" + memberId + "] already included in team Id [" + roleId + "].", ec, new string[] { memberId, roleId });
                });

                BaseDb.ThrowDefDbImplException(ex);
            }
            finally
            {
                Cleanup(cnn);
            }
        }

        /// <summary>
        /// Removes a direct membership. Administrator cannot leave Administrators, and no party can
        /// be removed from Everyone. These name checks run before any connection is opened.
        /// </summary>
        public void PartyRemove(string roleId, string memberId)
        {
            Init();
            StringTools.CheckArg("roleId", roleId, true);
            StringTools.CheckArg("memberId", memberId, true);

            CheckRepo();
            CheckConsistent(ConsistencyCheckLevel.CheckLevelWrite);

            int rid = DatabaseBaseTools.ConvertItemId(roleId, StringConvert.ToInt32Inv);
            int pid = DatabaseBaseTools.ConvertItemId(memberId, StringConvert.ToInt32Inv);

            PartyRecord prRole = PartyGetDetailsById(roleId);
            PartyRecord prMember = PartyGetDetailsById(memberId);

            if (prRole.Name == "Administrators" && prMember.Name == "Administrator")
            {

                BaseDb.ThrowErrorNoExc(null, "Cannot remove [Administrator] from [Administrators]");
            }
            if (prRole.Name == "Everyone")
            {
                BaseDb.ThrowErrorNoExc(null, "Cannot remove user from [Everyone]");
            }

            SqlConnection cnn = GetConnection();
            try
            {
                // The connection is opened here before the command is built. Building the command
                // first, as elsewhere, would work the same way.
                Connect(cnn);

                SqlCommand cmd = GetCommand(cnn, "up_spdm_party_remove");

                AddInParameter(cmd, "@roleid", xsbynebqtoqi, rid);
                AddInParameter(cmd, "@memberid", xsbynebqtoqi, pid);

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
            catch (Exception ex)
            {
                BaseDb.ThrowDbImplException(ex, "PDTX_ADM_PTYRL_NEX", delegate (DatabaseImplErrorCode ec)
                {
                    return new DatabaseImplException("Party [" + memberId + "] is not a member of role [" + roleId + "].", ec, new string[] { memberId, roleId });
                });
                BaseDb.ThrowDefDbImplException(ex);
            }
            finally
            {
                Cleanup(cnn);
            }
        }

        /// <summary>
        /// Checks membership with a single lookup in t_member_cache instead of calling a stored
        /// procedure. It uses the read-side consistency check.
        /// </summary>
        public void PartyIsMemberOf(string partyId, string teamId, out bool isMember)
        {
            Init();
            StringTools.CheckArg("partyId", partyId, true);
            StringTools.CheckArg("teamId", teamId, true);

            CheckConsistentRead(ConsistencyCheckLevel.CheckLevelWrite);

            int pid = DatabaseBaseTools.ConvertItemId(partyId, StringConvert.ToInt32Inv);
            int rid = DatabaseBaseTools.ConvertItemId(teamId, StringConvert.ToInt32Inv);

            isMember = false;

            SqlConnection cnn = GetConnection();
            try
            {
                // CreateCommand is used instead of GetCommand because the command text is an
                // inline SELECT, not a procedure name.
                SqlCommand cmd = CreateCommand(cnn);

                // now check inclusion. Because the member cache is up to date
                // we don"t have to do any group traversal here
                cmd.CommandText = @"SELECT @userid = mc.c_userid FROM t_member_cache mc WHERE mc.c_userid = @partyid AND mc.c_partyid = @teamid";

                AddInParameter(cmd, "@partyid", xsbynebqtoqi, pid);
                AddInParameter(cmd, "@teamid", xsbynebqtoqi, rid);
                // @userid goes out as NULL. If no cache row matches, the SELECT assigns nothing
                // and the NULL remains, so isMember ends up false.
                SqlParameter p = AddOutParameter(cmd, "@userid", xsbynebqtoqi);

                Connect(cnn);

                cmd.ExecuteNonQuery();

                isMember = !Convert.IsDBNull(p.Value);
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
                BaseDb.ThrowDefDbImplException(ex);
            }
            finally
            {
                Cleanup(cnn);
            }
        }
    }
}
#pragma warning restore CS0618
