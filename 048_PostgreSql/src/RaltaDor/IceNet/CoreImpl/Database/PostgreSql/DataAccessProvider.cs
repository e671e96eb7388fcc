using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Security.Cryptography;

using Npgsql;

using Thrower = RaltaDor.IceNet.Core.Runtime.IceNetThrower;

using RaltaDor.IceNet.Core.Data;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

using RaltaDor.IceNet.CoreImpl.Base.Database;


namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
    public partial class DataAccessProvider : IDatabase, ICommandFactory
    {
        #region SysAuth Related

        public void SysAuthDelete(string id)
        {
            dtocsd();
            Thrower.cwiber("id", id);
            dtocse();

            bool isFound;
            SysAuthItemRecord sRecord;
            // The lookup comes first so that an unknown or unparsable id is reported as "not
            // found", and so that the stored name exists for the namespace check below.
            SysAuthGetDetails(id, out isFound, out sRecord);
            if (!isFound) Thrower.cwibgu(null, id);

            // The check works on the name read from the database, not on caller input, so a
            // profile in the System namespace is refused whatever id form reaches it. The
            // StartsWith here is culture-sensitive and case-sensitive.
            if (sRecord.Name.StartsWith("System.")) Thrower.cwibey(null, "Cannot delete profiles in namespace 'System'");

            int idI = DataAccessHelper.fubqht(id, Thrower.cwibgu);

            NpgsqlConnection conn = dtocru();
            try
            {
                NpgsqlCommand dbCommand = dtocrx(conn, "up_spdm_sys_auth_delete");
                dtocrz(dbCommand, "p_id", jqpvwk, idI);

                dtocrv(conn);

                dbCommand.ExecuteNonQuery();
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                DataAccessHelper.fubqia(exc, "PDTX_ADM_FNCTN_NEX", () => Thrower.cwibgu(exc, id));
                DataAccessHelper.fubqib(exc);
            }
            finally
            {
                // The connection is released on every path, including after the typed exceptions
                // are rethrown above.
                dtocrw(conn);
            }
        }

        public void SysAuthGetList(out SysAuthItemRecord[] aAuthItems)
        {
            dtocsd();

            List<SysAuthItemRecord> authItemList = new List<SysAuthItemRecord>();
            NpgsqlConnection conn = dtocru();
            try
            {
                NpgsqlCommand dbCommand = dtocrx(conn, "up_spdm_sys_auth_getlist");

                dtocrv(conn);

                // Rows are read by column position: 0 is the id, 1 is the name, 2 is the
                // description. Changing the procedure's column order would break this mapping. A
                // NULL name or description would throw in GetString.
                using (NpgsqlDataReader reader = dbCommand.ExecuteReader(System.Data.CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        SysAuthItemRecord authItem = new SysAuthItemRecord();

                        authItem.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        authItem.Name = reader.GetString(1);
                        authItem.Description = reader.GetString(2);

                        authItemList.Add(authItem);
                    }
                }
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { DataAccessHelper.fubqib(exc); }
            finally
            {
                dtocrw(conn);
            }

            // The array is built after the connection is released, so callers always get an array,
            // empty when there are no rows.
            aAuthItems = authItemList.ToArray();
        }

        public void SysAuthGetDetails(string id, out bool isFound, out SysAuthItemRecord sRecord)
        {
            dtocsd();
            Thrower.cwiber("id", id);

            isFound = false;
            sRecord = new SysAuthItemRecord();

            int idI;
            // If the id does not parse as an integer, this returns with isFound false and no
            // database call. Callers therefore see a malformed id and a missing profile in the
            // same way.
            if (!DataAccessHelper.fubqhu(id, out idI)) return;

            NpgsqlConnection conn = dtocru();
            try
            {
                NpgsqlCommand dbCommand = dtocrx(conn, "up_spdm_sys_auth_getdetail");
                dtocrz(dbCommand, "p_id", jqpvwk, idI);
                NpgsqlParameter name = dtocsb(dbCommand, "p_name", jqpvwl);
                NpgsqlParameter descr = dtocsb(dbCommand, "p_descr", jqpvwo);

                dtocrv(conn);

                dbCommand.ExecuteNonQuery();

                // The procedure signals "no such profile" by leaving the name output NULL. A
                // profile whose name is NULL in the table would also read as not found.
                isFound = !Convert.IsDBNull(name.Value);
                if (isFound)
                {
                    sRecord.Id = id;
                    sRecord.Name = (string)name.Value;
                    sRecord.Description = (string)descr.Value;
                }
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { DataAccessHelper.fubqib(exc); }
            finally
            {
                dtocrw(conn);
            }
        }

        public void SysAuthGetDetailsByName(string name, out bool isFound, out SysAuthItemRecord sRecord)
        {
            dtocsd();
            Thrower.cwiber("name", name);

            isFound = false;
            sRecord = new SysAuthItemRecord();

            NpgsqlConnection conn = dtocru();
            try
            {
                NpgsqlCommand dbCommand = dtocrx(conn, "up_spdm_sys_auth_getdetail_byname");
                NpgsqlParameter id = dtocsb(dbCommand, "p_id", jqpvwk);
                dtocrz(dbCommand, "p_name", jqpvwl, name);
                NpgsqlParameter descr = dtocsb(dbCommand, "p_descr", jqpvwo);

                dtocrv(conn);

                dbCommand.ExecuteNonQuery();

                // Here the id output being NULL signals absence. When it is found, the id is
                // rendered with the invariant culture so it matches the string form used
                // elsewhere, for example 42 becomes "42".
                isFound = !Convert.IsDBNull(id.Value);
                if (isFound)
                {
                    sRecord.Id = ((int)id.Value).ToString(CultureInfo.InvariantCulture);
                    sRecord.Name = name;
                    sRecord.Description = (string)descr.Value;
                }
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { DataAccessHelper.fubqib(exc); }
            finally
            {
                dtocrw(conn);
            }
        }
        #endregion


        #region Authorization Related

        public void AuthAdd(AuthorizedItemType itemType, string itemId, string partyId, int authorization)
        {
            dtocsd();
            Thrower.cwiber("itemId", itemId);
            Thrower.cwiber("partyId", partyId);
            dtocse();

            int partyIdI = DataAccessHelper.fubqht(partyId, Thrower.cwibgq);
            int itemId2 = -1;

            // check the specified item type and then resolve it 
            if (itemType == AuthorizedItemType.Catalog)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibfx);
            else if (itemType == AuthorizedItemType.Policy)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibgb);
            else if (itemType == AuthorizedItemType.Object)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibfc);
            else if (itemType == AuthorizedItemType.Party)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibgq);
            else if (itemType == AuthorizedItemType.Package)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibhi);
            else if (itemType == AuthorizedItemType.SysAuth)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibgu);
            else Thrower.gpnvzf(null, $"Unsupported authorized item type [{itemType}]");


            NpgsqlConnection conn = dtocru();
            try
            {
                NpgsqlCommand dbCommand = dtocrx(conn, "up_spdm_auth_add");
                dtocrz(dbCommand, "p_partyid", jqpvwk, partyIdI);
                dtocrz(dbCommand, "p_itemtype", jqpvxw, DataAccessHelper.fubqhp(itemType));
                dtocrz(dbCommand, "p_itemid2", jqpvwk, itemId2);
                dtocrz(dbCommand, "p_auth", jqpvxu, authorization);

                dtocrv(conn);

                dbCommand.ExecuteNonQuery();
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                // Each mapping turns a database error code into the matching typed not-found
                // exception. Codes that no mapping recognises fall through to the general handler
                // on the next line.
                DataAccessHelper.fubqia(exc, "PDTX_ADM_PTYAU_NEX", () => Thrower.cwibgq(exc, partyId));
                DataAccessHelper.fubqia(exc, "PDTX_INS_OBJCT_NEX", () => Thrower.cwibfc(exc, itemId));
                DataAccessHelper.fubqia(exc, "PDTX_INS_FOLDR_NEX", () => Thrower.cwibfx(exc, itemId));
                DataAccessHelper.fubqia(exc, "PDTX_SCM_PACKG_NEX", () => Thrower.cwibhi(exc, itemId));
                DataAccessHelper.fubqia(exc, "PDTX_ADM_PARTY_NEX", () => Thrower.cwibgq(exc, partyId));
                DataAccessHelper.fubqia(exc, "PDTX_ADM_FNCTN_NEX", () => Thrower.cwibgu(exc, itemId));
                DataAccessHelper.fubqia(exc, "PDTX_ADM_POLCY_NEX", () => Thrower.cwibgb(exc, itemId));
                DataAccessHelper.fubqib(exc);
            }
            finally
            {
                dtocrw(conn);
            }
        }

        public void AuthRemove(AuthorizedItemType itemType, string itemId, string partyId)
        {
            dtocsd();
            Thrower.cwiber("itemId", itemId);
            Thrower.cwiber("partyId", partyId);
            dtocse();

            int partyIdI = DataAccessHelper.fubqht(partyId, Thrower.cwibgq);
            int itemId2 = -1;

            // check the specified item type and then resolve it 
            if (itemType == AuthorizedItemType.Catalog)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibfx);
            else if (itemType == AuthorizedItemType.Policy)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibgb);
            else if (itemType == AuthorizedItemType.Object)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibfc);
            else if (itemType == AuthorizedItemType.Party)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibgq);
            else if (itemType == AuthorizedItemType.Package)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibhi);
            else if (itemType == AuthorizedItemType.SysAuth)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibgu);
            else Thrower.gpnvzf(null, $"Unsupported authorized item type [{itemType}]");

            // This guard runs after the id is parsed, so a malformed id fails as "not found"
            // before any lookup. A profile id that parses but does not exist skips the guard and
            // reaches the stored procedure.
            if (itemType == AuthorizedItemType.SysAuth)
            {
                bool isFound;
                SysAuthItemRecord sRecord;
                SysAuthGetDetails(itemId, out isFound, out sRecord);
                
                // Only the pairing of the System.All profile with the party named Administrators
                // is protected; other grants of System.All, or grants to other parties, can be
                // removed. Both names are compared case-sensitively and exactly.
                if (isFound && sRecord.Name == "System.All")
                {
                    PartyRecord pRecord;
                    PartyGetDetails(partyId, out isFound, out pRecord);
                    if (isFound && pRecord.Name == "Administrators")
                        Thrower.cwibey(null, "Cannot remove [System.All] from [Administrators]");

                }
            }

            NpgsqlConnection conn = dtocru();
            try
            {
                NpgsqlCommand dbCommand = dtocrx(conn, "up_spdm_auth_remove");
                dtocrz(dbCommand, "p_partyid", jqpvwk, partyIdI);
                dtocrz(dbCommand, "p_itemtype", jqpvxw, DataAccessHelper.fubqhp(itemType));
                dtocrz(dbCommand, "p_itemid2", jqpvwk, itemId2);

                dtocrv(conn);

                dbCommand.ExecuteNonQuery();
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                DataAccessHelper.fubqia(exc, "PDTX_ADM_PTYAU_NEX", () => Thrower.cwibgq(exc, partyId));
                DataAccessHelper.fubqia(exc, "PDTX_INS_OBJCT_NEX", () => Thrower.cwibfc(exc, itemId));
                DataAccessHelper.fubqia(exc, "PDTX_INS_FOLDR_NEX", () => Thrower.cwibfx(exc, itemId));
                DataAccessHelper.fubqia(exc, "PDTX_SCM_PACKG_NEX", () => Thrower.cwibhi(exc, itemId));
                DataAccessHelper.fubqia(exc, "PDTX_ADM_PARTY_NEX", () => Thrower.cwibgq(exc, partyId));
                DataAccessHelper.fubqia(exc, "PDTX_ADM_FNCTN_NEX", () => Thrower.cwibgu(exc, itemId));
                DataAccessHelper.fubqia(exc, "PDTX_ADM_POLCY_NEX", () => Thrower.cwibgb(exc, itemId));
                DataAccessHelper.fubqib(exc);
            }
            finally
            {
                dtocrw(conn);
            }
        }

        public void AuthGet(AuthorizedItemType itemType, string itemId, string userName, out int authorization)
        {
            dtocsd();
            Thrower.cwiber("itemId", itemId);
            Thrower.cwiber("userName", userName);
            // Read-only checks call a different precondition than the write methods, which call
            // dtocse. The argument decides what this one requires.
            dtocsg(DataConnector.eoxhro);

            int itemId2 = -1;
            if (itemType == AuthorizedItemType.Catalog)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibfx);
            else if (itemType == AuthorizedItemType.Policy)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibgb);
            else if (itemType == AuthorizedItemType.Object)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibfc);
            else if (itemType == AuthorizedItemType.Party)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibgq);
            else if (itemType == AuthorizedItemType.Package)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibhi);
            else if (itemType == AuthorizedItemType.SysAuth)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibgu);
            else Thrower.gpnvzf(null, $"Unsupported authorized item type [{itemType}]");

            // The value is preset to 0 so that out parameters are assigned even if a failure is
            // handled without throwing. If it does throw, the caller never sees this value.
            authorization = 0;

            NpgsqlConnection conn = dtocru();
            try
            {
                NpgsqlCommand dbCommand = dtocrx(conn, "up_spdm_auth_get");
                dtocrz(dbCommand, "p_username", jqpvwy, userName);
                dtocrz(dbCommand, "p_itemtype", jqpvxw, DataAccessHelper.fubqhp(itemType));
                dtocrz(dbCommand, "p_itemid2", jqpvwk, itemId2);
                NpgsqlParameter auth = dtocsb(dbCommand, "p_auth", jqpvxu);

                dtocrv(conn);

                dbCommand.ExecuteNonQuery();

                // A NULL output from the procedure would make this cast throw. It is then handled
                // by the general error path rather than read as 0.
                authorization = (int)auth.Value;
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { DataAccessHelper.fubqib(exc); }
            finally
            {
                dtocrw(conn);
            }
        }

        public void PolicyAuthGet(AuthorizedItemType itemType, string itemId, string userName, out int authLevel)
        {
            dtocsd();
            Thrower.cwiber("itemId", itemId);
            Thrower.cwiber("userName", userName);
            dtocsg(DataConnector.eoxhro);

            int itemId2 = -1;
            // Only policy items are accepted here. Every other type is refused before the database
            // is called.
            if (itemType == AuthorizedItemType.Policy)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibgb);
            else Thrower.gpnvzf(null, $"Unsupported authorized item type [{itemType}]");

            authLevel = 0;

            NpgsqlConnection conn = dtocru();
            try
            {
                NpgsqlCommand dbCommand = dtocrx(conn, "up_spdm_policyauth_get");
                dtocrz(dbCommand, "p_username", jqpvwy, userName);
                dtocrz(dbCommand, "p_itemtype", jqpvxw, DataAccessHelper.fubqhp(itemType));
                dtocrz(dbCommand, "p_itemid2", jqpvwk, itemId2);
                NpgsqlParameter auth = dtocsb(dbCommand, "p_auth", jqpvxu);

                dtocrv(conn);

                dbCommand.ExecuteNonQuery();

                authLevel = (int)auth.Value;
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { DataAccessHelper.fubqib(exc); }
            finally
            {
                dtocrw(conn);
            }
        }

        /// <summary>
        /// The item is looked up by name, with no id parsing, so an unknown name is resolved
        /// entirely by the procedure.
        /// </summary>
        public void AuthGetByName(AuthorizedItemType itemType, string itemName, string userName, out int authorization)
        {
            dtocsd();
            Thrower.cwiber("itemName", itemName);
            Thrower.cwiber("userName", userName);
            dtocsg(DataConnector.eoxhro);

            authorization = 0;

            NpgsqlConnection conn = dtocru();
            try
            {
                NpgsqlCommand dbCommand = dtocrx(conn, "up_spdm_auth_get_byname");
                dtocrz(dbCommand, "p_username", jqpvwy, userName);
                dtocrz(dbCommand, "p_itemtype", jqpvxw, DataAccessHelper.fubqhp(itemType));
                dtocrz(dbCommand, "p_itemname", jqpvwl, itemName);
                NpgsqlParameter auth = dtocsb(dbCommand, "p_auth", jqpvxu);

                dtocrv(conn);

                dbCommand.ExecuteNonQuery();

                authorization = (int)auth.Value;
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { DataAccessHelper.fubqib(exc); }
            finally
            {
                dtocrw(conn);
            }
        }

        public void AuthGetList(AuthorizedItemType itemType, string itemId, out AuthRecord[] aAuthorizations)
        {
            dtocsd();
            Thrower.cwiber("itemId", itemId);

            // Unlike the other methods, this branch chain has no final else. An unsupported item
            // type passes -1 as the item id to the procedure instead of failing here.
            int itemId2 = -1;
            if (itemType == AuthorizedItemType.Catalog)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibfx);
            else if (itemType == AuthorizedItemType.Policy)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibgb);
            else if (itemType == AuthorizedItemType.Object)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibfc);
            else if (itemType == AuthorizedItemType.Party)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibgq);
            else if (itemType == AuthorizedItemType.Package)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibhi);
            else if (itemType == AuthorizedItemType.SysAuth)
                itemId2 = DataAccessHelper.fubqht(itemId, Thrower.cwibgu);

            List<AuthRecord> authList = new List<AuthRecord>();
            NpgsqlConnection conn = dtocru();
            try
            {
                NpgsqlCommand dbCommand = dtocrx(conn, "up_spdm_auth_getlist");
                dtocrz(dbCommand, "p_itemtype", jqpvxw, DataAccessHelper.fubqhp(itemType));
                dtocrz(dbCommand, "p_itemid2", jqpvwk, itemId2);

                dtocrv(conn);

                using (NpgsqlDataReader reader = dbCommand.ExecuteReader(System.Data.CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        AuthRecord dataRow = new AuthRecord();

                        // Item type and id are copied from the arguments rather than read from the
                        // row. Every record in the result refers to the requested item.
                        dataRow.ItemType = itemType;
                        dataRow.ItemId = itemId;

                        dataRow.PartyId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        dataRow.PartyName = reader.GetString(1);
                        // The party type column is trimmed before mapping, which allows for a
                        // fixed-width, space-padded value.
                        dataRow.PartyType = DataAccessHelper.fubqhn(reader.GetString(2).TrimEnd());
                        dataRow.Authorization = (int)reader.GetInt32(3);

                        authList.Add(dataRow);
                    }
                }
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc) { DataAccessHelper.fubqib(exc); }
            finally
            {
                dtocrw(conn);
            }

            aAuthorizations = authList.ToArray();
        }
        #endregion

        #region Qualification Related

        public void QualificationCreate(string name, string displayName, string description, out string id)
        {
            dtocsd();
            Thrower.cwiber("name", name);
            Thrower.cwiber("displayName", displayName);
            Thrower.cwibeq("description", description);
            dtocse();

            // New qualifications cannot be placed in the reserved System namespace. This is
            // checked before any database work.
            if (name.StartsWith("System.")) Thrower.cwibey(null, "Cannot create qualification in namespace 'System'");

            // The id stays empty unless the procedure returns a new key. On success it is the
            // invariant-culture string of that integer.
            id = "";
            NpgsqlConnection conn = dtocru();
            try
            {
                NpgsqlCommand dbCommand = dtocrx(conn, "up_spdm_quali_create");
                dtocrz(dbCommand, "p_name", jqpvwl, name);
                dtocrz(dbCommand, "p_dispname", jqpvwm, displayName);
                dtocrz(dbCommand, "p_descr", jqpvwo, description);
                NpgsqlParameter qualifId = dtocsb(dbCommand, "p_id", jqpvwk);

                dtocrv(conn);

                dbCommand.ExecuteNonQuery();

                id = ((int)qualifId.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                // A duplicate name is reported through its own exception, so callers can tell it
                // apart from other failures.
                DataAccessHelper.fubqia(exc, "PDTX_ADM_QUALI_AEX", () => Thrower.cwibjs(exc, name));

                DataAccessHelper.fubqib(exc);
            }
            finally
            {
                dtocrw(conn);
            }
        }

        public void QualificationUpdate(string id, string name, string displayName, string description)
        {
            dtocsd();
            Thrower.cwiber("id", id);
            Thrower.cwiber("name", name);
            Thrower.cwiber("displayName", displayName);
            Thrower.cwibeq("description", description);
            dtocse();

            bool isFound;
            QualificationRecord qRecord;
            // The existing record is read first so its current name can be checked against the
            // System namespace. An unknown id fails before any update is attempted.
            QualificationGetDetails(id, out isFound, out qRecord);
            if (!isFound) Thrower.cwibgw(null, id);
            // Both the new name and the stored name are checked. The first stops a rename into the
            // System namespace, the second stops edits to a qualification already in it, so
            // neither route can change a System entry.
            if (name.StartsWith("System.") || qRecord.Name.StartsWith("System.")) Thrower.cwibey(null, "Cannot modify qualifications in namespace 'System'");

            int idI = DataAccessHelper.fubqht(id, Thrower.cwibgw);

            NpgsqlConnection conn = dtocru();
            try
            {
                NpgsqlCommand dbCommand = dtocrx(conn, "up_spdm_quali_update");
                dtocrz(dbCommand, "p_id", jqpvwk, idI);
                dtocrz(dbCommand, "p_name", jqpvwl, name);
                dtocrz(dbCommand, "p_dispname", jqpvwm, displayName);
                dtocrz(dbCommand, "p_descr", jqpvwo, description);

                dtocrv(conn);

                dbCommand.ExecuteNonQuery();
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                // The row can disappear between the lookup and the update, so not-found is mapped
                // here as well as the duplicate-name case.
                DataAccessHelper.fubqia(exc, "PDTX_ADM_QUALI_NEX", () => Thrower.cwibgw(exc, id));
                DataAccessHelper.fubqia(exc, "PDTX_ADM_QUALI_AEX", () => Thrower.cwibjs(exc, name));

                DataAccessHelper.fubqib(exc);
            }
            finally
            {
                dtocrw(conn);
            }
        }
        #endregion
    }
}// end namespace
