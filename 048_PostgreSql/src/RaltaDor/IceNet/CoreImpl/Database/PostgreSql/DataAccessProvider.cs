/*
 * Implements the PostgreSQL (Npgsql) data access for system authorization profiles, per-party
 * authorizations on folders, policies, objects, parties, packages and profiles, and
 * qualifications, as one part of the partial CDatabase class. Each method follows the same path:
 * trace the call, check arguments, turn string ids into integers, build a stored-procedure command
 * with named parameters, open the connection, execute, then copy output parameters or reader rows
 * into records whose ids are strings. The writing methods call NotifyDbModification before
 * touching the database, and the three level lookups run the registered pre-commit action first.
 * Database errors are matched by code string to specific not-found or already-exists errors, and
 * every method releases its connection in finally.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Security.Cryptography;

using Npgsql;


using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;



namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
    public partial class CDatabase : IDatabase, ICommandFactory
    {
        #region SysAuth Related

        /// <summary>
        /// Deletes a system authorization profile by id. It looks the profile up first so that a
        /// missing id and a protected name are both rejected before any connection is opened.
        /// </summary>
        public void SysAuthDelete(string id)
        {
            TraceFncApi();
            qwqhki.cwiber("id", id);
            // Runs after the argument check but before the existence and namespace checks, so a
            // call that is later refused has still been reported as a modification.
            NotifyDbModification();

            bool isFound;
            SysAuthItemRecord sRecord;
            // Reuses SysAuthGetDetails for the existence check. That method opens and releases its
            // own connection, so this lookup and the delete below run on separate connections.
            SysAuthGetDetails(id, out isFound, out sRecord);
            if (!isFound) ExceptionHelper.ThrowDatabaseError4200(null, id);

            // Profiles whose stored name begins with "System." are built-in and are refused here,
            // whatever the caller passes. The prefix test is case-sensitive, so "system.X" would
            // not be caught by it.
            if (sRecord.Name.StartsWith("System.")) qwqhkm.gpnvzf(null, "Cannot delete profiles in namespace 'System'");

            // The integer returned here goes into p_id. The lambda hands any value fubqht rejects
            // to the same not-found error that is used when the lookup fails.
            int idI = ktayok.fubqht(id, v => ExceptionHelper.ThrowDatabaseError4200(null, v));

            // The connection is created outside the try block so that the finally clause can
            // always release it. It is opened only after the command and its parameters have been
            // built.
            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                NpgsqlCommand dbCommand = CreateSqlCommand(conn, "up_spdm_sys_auth_delete");
                AddInputParam(dbCommand, "p_id", IntegerParam1, idI);

                OpenConnectionInternally(conn);

                // The stored procedure returns nothing that is read back, so a successful delete
                // is just the absence of an exception.
                dbCommand.ExecuteNonQuery();
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                // If the database reports the code PDTX_ADM_FNCTN_NEX (the profile disappeared
                // between the lookup and the delete), the handler raises the same not-found error
                // as the earlier check. Any exception that does not match is then passed to
                // fubqib.
                ktayok.fubqia(exc, "PDTX_ADM_FNCTN_NEX", () => ExceptionHelper.ThrowDatabaseError4200(exc, id));
                ktayok.fubqib(exc);
            }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Reads every system authorization profile into an array. When the procedure returns no
        /// rows, the result is an empty array, not null.
        /// </summary>
        public void SysAuthGetList(out SysAuthItemRecord[] aAuthItems)
        {
            TraceFncApi();

            List<SysAuthItemRecord> authItemList = new List<SysAuthItemRecord>();
            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                NpgsqlCommand dbCommand = CreateSqlCommand(conn, "up_spdm_sys_auth_getlist");

                OpenConnectionInternally(conn);

                using (NpgsqlDataReader reader = dbCommand.ExecuteReader(System.Data.CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        SysAuthItemRecord authItem = new SysAuthItemRecord();

                        // Columns are read by position (0 id, 1 name, 2 description), so the order
                        // of the procedure's result columns must stay the same. The integer id is
                        // turned into a string with the invariant culture: for example, 7 becomes
                        // "7" under every locale.
                        authItem.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        authItem.Name = reader.GetString(1);
                        authItem.Description = reader.GetString(2);

                        authItemList.Add(authItem);
                    }
                }
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { ktayok.fubqib(exc); }
            finally
            {
                ReleaseConnectionInternally(conn);
            }

            // The array is built only after the connection has been released, from the rows that
            // were read up to that point.
            aAuthItems = authItemList.ToArray();
        }

        /// <summary>
        /// Looks up one profile by id. isFound starts as false and sRecord as an empty record, so
        /// callers get well-defined output values on every path that returns normally.
        /// </summary>
        public void SysAuthGetDetails(string id, out bool isFound, out SysAuthItemRecord sRecord)
        {
            TraceFncApi();
            qwqhki.cwiber("id", id);

            isFound = false;
            sRecord = new SysAuthItemRecord();

            int idI;
            // If fubqhu does not accept the id string, the method returns with isFound false and
            // never touches the database. A malformed id is therefore treated as "not found", not
            // as an error.
            if (!ktayok.fubqhu(id, out idI)) return;

            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                NpgsqlCommand dbCommand = CreateSqlCommand(conn, "up_spdm_sys_auth_getdetail");
                AddInputParam(dbCommand, "p_id", IntegerParam1, idI);
                NpgsqlParameter name = AddOutputParam(dbCommand, "p_name", Varchar128Param1);
                NpgsqlParameter descr = AddOutputParam(dbCommand, "p_descr", Varchar256Param2);

                OpenConnectionInternally(conn);

                dbCommand.ExecuteNonQuery();

                // The procedure signals "no such row" by leaving p_name NULL, so a DBNull name is
                // what decides isFound.
                isFound = !Convert.IsDBNull(name.Value);
                if (isFound)
                {
                    // The caller's id string is stored as given, not rebuilt from the database
                    // value.
                    sRecord.Id = id;
                    sRecord.Name = (string)name.Value;
                    sRecord.Description = (string)descr.Value;
                }
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { ktayok.fubqib(exc); }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Looks up one profile by its exact name. Unlike the id lookup, it has no pre-check step,
        /// so every call goes to the database.
        /// </summary>
        public void SysAuthGetDetailsByName(string name, out bool isFound, out SysAuthItemRecord sRecord)
        {
            TraceFncApi();
            qwqhki.cwiber("name", name);

            isFound = false;
            sRecord = new SysAuthItemRecord();

            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                NpgsqlCommand dbCommand = CreateSqlCommand(conn, "up_spdm_sys_auth_getdetail_byname");
                // p_id is an output here, and the name is the only input. The order in which the
                // parameters are added follows the procedure's parameter order.
                NpgsqlParameter id = AddOutputParam(dbCommand, "p_id", IntegerParam1);
                AddInputParam(dbCommand, "p_name", Varchar128Param1, name);
                NpgsqlParameter descr = AddOutputParam(dbCommand, "p_descr", Varchar256Param2);

                OpenConnectionInternally(conn);

                dbCommand.ExecuteNonQuery();

                // A NULL p_id means that no profile has this name.
                isFound = !Convert.IsDBNull(id.Value);
                if (isFound)
                {
                    // The integer id is turned into an invariant string, for example 12 becomes
                    // "12". The name is taken from the argument rather than read back.
                    sRecord.Id = ((int)id.Value).ToString(CultureInfo.InvariantCulture);
                    sRecord.Name = name;
                    sRecord.Description = (string)descr.Value;
                }
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { ktayok.fubqib(exc); }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }
        #endregion


        #region Authorization Related

        /// <summary>
        /// Grants a party an authorization value on an item of the given type. Both ids are turned
        /// into integers before the call, and each kind of failure is routed to an error that names
        /// the party or the item.
        /// </summary>
        public void AuthAdd(AuthorizedItemType itemType, string itemId, string partyId, int authorization)
        {
            TraceFncApi();
            qwqhki.cwiber("itemId", itemId);
            qwqhki.cwiber("partyId", partyId);
            NotifyDbModification();

            // The party id is checked before the item type. A bad party id therefore fails first,
            // even when the item type is also unsupported.
            int partyIdI = ktayok.fubqht(partyId, qwqhki.cwibgq);
            // -1 is only the starting value. Every supported type overwrites it, and any other
            // type goes to the gpnvzf call before the database is reached.
            int itemId2 = -1;

            // check the specified item type and then resolve it 
            if (itemType == AuthorizedItemType.Folder)
                itemId2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowModelError2700(null, v));
            else if (itemType == AuthorizedItemType.Policy)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
            else if (itemType == AuthorizedItemType.Object)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibfc);
            else if (itemType == AuthorizedItemType.Party)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibgq);
            else if (itemType == AuthorizedItemType.Package)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibfc);
            else if (itemType == AuthorizedItemType.Profile)
                itemId2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowDatabaseError4200(null, v));
            else qwqhkm.gpnvzf(null, $"Unsupported authorized item type [{itemType}]");


            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                NpgsqlCommand dbCommand = CreateSqlCommand(conn, "up_spdm_auth_add");
                AddInputParam(dbCommand, "p_partyid", IntegerParam1, partyIdI);
                // The enum value is passed as a char(10) code produced by fubqhp. fubqhp is given
                // the item type again, not the resolved id.
                AddInputParam(dbCommand, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));
                AddInputParam(dbCommand, "p_itemid2", IntegerParam1, itemId2);
                AddInputParam(dbCommand, "p_auth", IntegerParam4, authorization);

                OpenConnectionInternally(conn);

                dbCommand.ExecuteNonQuery();
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                // Each fubqia call pairs one database error code with a handler. Party codes
                // (PTYAU, PARTY) report partyId, and the other codes report itemId. Object and
                // package codes share the cwibfc handler, matching how those two types are
                // resolved above. An exception that matches none of the codes is passed to fubqib.
                ktayok.fubqia(exc, "PDTX_ADM_PTYAU_NEX", () => qwqhki.cwibgq(exc, partyId));
                ktayok.fubqia(exc, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibfc(exc, itemId));
                ktayok.fubqia(exc, "PDTX_INS_FOLDR_NEX", () => ExceptionHelper.ThrowModelError2700(exc, itemId));
                ktayok.fubqia(exc, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(exc, itemId));
                ktayok.fubqia(exc, "PDTX_ADM_PARTY_NEX", () => qwqhki.cwibgq(exc, partyId));
                ktayok.fubqia(exc, "PDTX_ADM_FNCTN_NEX", () => ExceptionHelper.ThrowDatabaseError4200(exc, itemId));
                ktayok.fubqia(exc, "PDTX_ADM_POLCY_NEX", () => qwqhki.cwibgb(exc, itemId));
                ktayok.fubqib(exc);
            }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Revokes a party's authorization on an item. It uses the same id resolution and error
        /// mapping as AuthAdd, plus one protected pairing that can never be removed.
        /// </summary>
        public void AuthRemove(AuthorizedItemType itemType, string itemId, string partyId)
        {
            TraceFncApi();
            qwqhki.cwiber("itemId", itemId);
            qwqhki.cwiber("partyId", partyId);
            NotifyDbModification();

            int partyIdI = ktayok.fubqht(partyId, qwqhki.cwibgq);
            int itemId2 = -1;

            // check the specified item type and then resolve it 
            if (itemType == AuthorizedItemType.Folder)
                itemId2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowModelError2700(null, v));
            else if (itemType == AuthorizedItemType.Policy)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
            else if (itemType == AuthorizedItemType.Object)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibfc);
            else if (itemType == AuthorizedItemType.Party)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibgq);
            else if (itemType == AuthorizedItemType.Package)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibfc);
            else if (itemType == AuthorizedItemType.Profile)
                itemId2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowDatabaseError4200(null, v));
            else qwqhkm.gpnvzf(null, $"Unsupported authorized item type [{itemType}]");

            // This guard stops the "System.All" profile from being removed from the
            // "Administrators" party. Both names must match exactly, so removing System.All from
            // any other party, or any other profile from Administrators, goes ahead.
            if (itemType == AuthorizedItemType.Profile)
            {
                bool isFound;
                SysAuthItemRecord sRecord;
                // The profile is looked up by the caller's itemId string, while the procedure
                // receives itemId2. Both come from the same input.
                SysAuthGetDetails(itemId, out isFound, out sRecord);
                
                if (isFound && sRecord.Name == "System.All")
                {
                    PartyRecord pRecord;
                    // The party lookup reuses isFound. It only runs once the profile has matched,
                    // so the earlier value is no longer needed at this point.
                    PartyGetDetails(partyId, out isFound, out pRecord);
                    if (isFound && pRecord.Name == "Administrators")
                        qwqhkm.gpnvzf(null, "Cannot remove [System.All] from [Administrators]");

                }
            }

            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                NpgsqlCommand dbCommand = CreateSqlCommand(conn, "up_spdm_auth_remove");
                AddInputParam(dbCommand, "p_partyid", IntegerParam1, partyIdI);
                AddInputParam(dbCommand, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));
                AddInputParam(dbCommand, "p_itemid2", IntegerParam1, itemId2);

                OpenConnectionInternally(conn);

                dbCommand.ExecuteNonQuery();
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                ktayok.fubqia(exc, "PDTX_ADM_PTYAU_NEX", () => qwqhki.cwibgq(exc, partyId));
                ktayok.fubqia(exc, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibfc(exc, itemId));
                ktayok.fubqia(exc, "PDTX_INS_FOLDR_NEX", () => ExceptionHelper.ThrowModelError2700(exc, itemId));
                ktayok.fubqia(exc, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(exc, itemId));
                ktayok.fubqia(exc, "PDTX_ADM_PARTY_NEX", () => qwqhki.cwibgq(exc, partyId));
                ktayok.fubqia(exc, "PDTX_ADM_FNCTN_NEX", () => ExceptionHelper.ThrowDatabaseError4200(exc, itemId));
                ktayok.fubqia(exc, "PDTX_ADM_POLCY_NEX", () => qwqhki.cwibgb(exc, itemId));
                ktayok.fubqib(exc);
            }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Returns the authorization value a named user has on an item. The user is identified by
        /// user name, not by party id; resolving the name into an effective value is left to the
        /// stored procedure.
        /// </summary>
        public void AuthGet(AuthorizedItemType itemType, string itemId, string userName, out int authorization)
        {
            TraceFncApi();
            qwqhki.cwiber("itemId", itemId);
            qwqhki.cwiber("userName", userName);
            // The registered pre-commit action runs before the read. This is the only extra step
            // the lookup methods take before the usual argument checks.
            ExecuteRegisteredPreCommitAction(ktayop.eoxhro);

            int itemId2 = -1;
            if (itemType == AuthorizedItemType.Folder)
                itemId2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowModelError2700(null, v));
            else if (itemType == AuthorizedItemType.Policy)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
            else if (itemType == AuthorizedItemType.Object)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibfc);
            else if (itemType == AuthorizedItemType.Party)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibgq);
            else if (itemType == AuthorizedItemType.Package)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibfc);
            else if (itemType == AuthorizedItemType.Profile)
                itemId2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowDatabaseError4200(null, v));
            else qwqhkm.gpnvzf(null, $"Unsupported authorized item type [{itemType}]");

            // authorization is set to 0 before the call, so it has a defined value even when the
            // code below does not assign it.
            authorization = 0;

            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                NpgsqlCommand dbCommand = CreateSqlCommand(conn, "up_spdm_auth_get");
                AddInputParam(dbCommand, "p_username", Varchar128Param2, userName);
                AddInputParam(dbCommand, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));
                AddInputParam(dbCommand, "p_itemid2", IntegerParam1, itemId2);
                NpgsqlParameter auth = AddOutputParam(dbCommand, "p_auth", IntegerParam4);

                OpenConnectionInternally(conn);

                dbCommand.ExecuteNonQuery();

                // The output is cast to int directly, so the procedure is expected to always fill
                // p_auth with a non-NULL value.
                authorization = (int)auth.Value;
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { ktayok.fubqib(exc); }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Returns the level a user gets on an object through the policies that object belongs to.
        /// It goes through its own procedure, separate from the direct lookup in AuthGet.
        /// </summary>
        public void PolicyAuthGet(AuthorizedItemType itemType, string itemId, string userName, out int authLevel)
        {
            TraceFncApi();
            qwqhki.cwiber("itemId", itemId);
            qwqhki.cwiber("userName", userName);
            ExecuteRegisteredPreCommitAction(ktayop.eoxhro);

            int itemId2 = -1;
            // Only objects are accepted here (the repository asks for an object's level over the
            // policies it belongs to). Every other type is refused before the database is called.
            if (itemType == AuthorizedItemType.Object)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibfc);
            else qwqhkm.gpnvzf(null, $"Unsupported authorized item type [{itemType}]");

            authLevel = 0;

            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                NpgsqlCommand dbCommand = CreateSqlCommand(conn, "up_spdm_policyauth_get");
                AddInputParam(dbCommand, "p_username", Varchar128Param2, userName);
                AddInputParam(dbCommand, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));
                AddInputParam(dbCommand, "p_itemid2", IntegerParam1, itemId2);
                NpgsqlParameter auth = AddOutputParam(dbCommand, "p_auth", IntegerParam4);

                OpenConnectionInternally(conn);

                dbCommand.ExecuteNonQuery();

                authLevel = (int)auth.Value;
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { ktayok.fubqib(exc); }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Same lookup as AuthGet, but the item is identified by name and type. This skips the step
        /// of turning an id into an integer, so any item type is sent straight to fubqhp.
        /// </summary>
        public void AuthGetByName(AuthorizedItemType itemType, string itemName, string userName, out int authorization)
        {
            TraceFncApi();
            qwqhki.cwiber("itemName", itemName);
            qwqhki.cwiber("userName", userName);
            ExecuteRegisteredPreCommitAction(ktayop.eoxhro);

            authorization = 0;

            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                NpgsqlCommand dbCommand = CreateSqlCommand(conn, "up_spdm_auth_get_byname");
                AddInputParam(dbCommand, "p_username", Varchar128Param2, userName);
                AddInputParam(dbCommand, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));
                AddInputParam(dbCommand, "p_itemname", Varchar128Param1, itemName);
                NpgsqlParameter auth = AddOutputParam(dbCommand, "p_auth", IntegerParam4);

                OpenConnectionInternally(conn);

                dbCommand.ExecuteNonQuery();

                authorization = (int)auth.Value;
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { ktayok.fubqib(exc); }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Lists every party that has an authorization on one item. Each row records the party's
        /// id, name, type and authorization value.
        /// </summary>
        public void AuthGetList(AuthorizedItemType itemType, string itemId, out AuthRecord[] aAuthorizations)
        {
            TraceFncApi();
            qwqhki.cwiber("itemId", itemId);

            // Unlike the other methods in this region, this chain has no final else. For an item
            // type not listed, itemId2 stays -1 and is sent to the procedure as is.
            int itemId2 = -1;
            if (itemType == AuthorizedItemType.Folder)
                itemId2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowModelError2700(null, v));
            else if (itemType == AuthorizedItemType.Policy)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
            else if (itemType == AuthorizedItemType.Object)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibfc);
            else if (itemType == AuthorizedItemType.Party)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibgq);
            else if (itemType == AuthorizedItemType.Package)
                itemId2 = ktayok.fubqht(itemId, qwqhki.cwibfc);
            else if (itemType == AuthorizedItemType.Profile)
                itemId2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowDatabaseError4200(null, v));

            List<AuthRecord> authList = new List<AuthRecord>();
            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                NpgsqlCommand dbCommand = CreateSqlCommand(conn, "up_spdm_auth_getlist");
                AddInputParam(dbCommand, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));
                AddInputParam(dbCommand, "p_itemid2", IntegerParam1, itemId2);

                OpenConnectionInternally(conn);

                using (NpgsqlDataReader reader = dbCommand.ExecuteReader(System.Data.CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        AuthRecord dataRow = new AuthRecord();

                        // ItemType and ItemId are copied from the arguments into each row, because
                        // the procedure returns only party columns.
                        dataRow.ItemType = itemType;
                        dataRow.ItemId = itemId;

                        dataRow.PartyId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        dataRow.PartyName = reader.GetString(1);
                        // The party type column is trimmed at the end before fubqhn converts it.
                        // This removes the trailing spaces that a fixed-width char column can
                        // carry, so for example "USER      " reaches fubqhn as "USER".
                        dataRow.PartyType = ktayok.fubqhn(reader.GetString(2).TrimEnd());
                        dataRow.Authorization = reader.GetInt32(3);

                        authList.Add(dataRow);
                    }
                }
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { ktayok.fubqib(exc); }
            finally
            {
                ReleaseConnectionInternally(conn);
            }

            aAuthorizations = authList.ToArray();
        }
        #endregion

        #region Qualification Related

        /// <summary>
        /// Creates a qualification and returns its new id as a string. Names in the "System."
        /// namespace are refused before any database work.
        /// </summary>
        public void QualificationCreate(string name, string displayName, string description, out string id)
        {
            TraceFncApi();
            qwqhki.cwiber("name", name);
            qwqhki.cwiber("displayName", displayName);
            // The description goes through cwibeq instead of the cwiber check used for the other
            // arguments.
            qwqhki.cwibeq("description", description);
            NotifyDbModification();

            if (name.StartsWith("System.")) qwqhkm.gpnvzf(null, "Cannot create qualification in namespace 'System'");

            // id starts as an empty string and is replaced only after the procedure succeeds.
            id = "";
            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                NpgsqlCommand dbCommand = CreateSqlCommand(conn, "up_spdm_quali_create");
                AddInputParam(dbCommand, "p_name", Varchar128Param1, name);
                AddInputParam(dbCommand, "p_dispname", Varchar64Param1, displayName);
                AddInputParam(dbCommand, "p_descr", Varchar256Param2, description);
                NpgsqlParameter qualifId = AddOutputParam(dbCommand, "p_id", IntegerParam1);

                OpenConnectionInternally(conn);

                dbCommand.ExecuteNonQuery();

                // The new key comes back in the p_id output and is turned into an invariant
                // string, for example 305 becomes "305".
                id = ((int)qualifId.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                // The code PDTX_ADM_QUALI_AEX (a qualification with this name already exists)
                // becomes error 4802, which is reported with the requested name. Any other failure
                // is passed to fubqib.
                ktayok.fubqia(exc, "PDTX_ADM_QUALI_AEX", () => ExceptionHelper.ThrowDatabaseError4802(exc, name));

                ktayok.fubqib(exc);
            }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Renames or redescribes an existing qualification. Both its current name and its new name
        /// must stay outside the "System." namespace.
        /// </summary>
        public void QualificationUpdate(string id, string name, string displayName, string description)
        {
            TraceFncApi();
            qwqhki.cwiber("id", id);
            qwqhki.cwiber("name", name);
            qwqhki.cwiber("displayName", displayName);
            qwqhki.cwibeq("description", description);
            NotifyDbModification();

            bool isFound;
            QualificationRecord qRecord;
            // QualificationGetDetails runs first so that the existing name is known. A missing id
            // is reported through cwibgw before the namespace check.
            QualificationGetDetails(id, out isFound, out qRecord);
            if (!isFound) qwqhki.cwibgw(null, id);
            // Both names are checked, so a built-in qualification cannot be renamed out of
            // "System." and an ordinary one cannot be moved into it.
            if (name.StartsWith("System.") || qRecord.Name.StartsWith("System.")) qwqhkm.gpnvzf(null, "Cannot modify qualifications in namespace 'System'");

            int idI = ktayok.fubqht(id, qwqhki.cwibgw);

            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                NpgsqlCommand dbCommand = CreateSqlCommand(conn, "up_spdm_quali_update");
                AddInputParam(dbCommand, "p_id", IntegerParam1, idI);
                AddInputParam(dbCommand, "p_name", Varchar128Param1, name);
                AddInputParam(dbCommand, "p_dispname", Varchar64Param1, displayName);
                AddInputParam(dbCommand, "p_descr", Varchar256Param2, description);

                OpenConnectionInternally(conn);

                dbCommand.ExecuteNonQuery();
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                // PDTX_ADM_QUALI_NEX covers a row removed after the lookup and is reported with
                // the id. PDTX_ADM_QUALI_AEX covers a new name that collides with another
                // qualification and is reported with that name.
                ktayok.fubqia(exc, "PDTX_ADM_QUALI_NEX", () => qwqhki.cwibgw(exc, id));
                ktayok.fubqia(exc, "PDTX_ADM_QUALI_AEX", () => ExceptionHelper.ThrowDatabaseError4802(exc, name));

                ktayok.fubqib(exc);
            }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }
        #endregion
    }
}// end namespace
