/*
 * Creates, updates, deletes and re-passwords party records through stored routines. Create, update
 * and password change also send the acting user's integer id and timestamp from updateContext.
 * Create and delete register ktayop.eoxhro as a pre-commit action; update and password change do
 * not. Built-in parties are protected by name: delete sends any reserved name to qwqhkm.gpnvzf,
 * update does so only for a rename, and create does so for names that DbHelper.IsValidName
 * rejects. A new user party is then placed in the Everyone group within the same call.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using Npgsql;
using NpgsqlTypes;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

    public partial class CDatabase
    {
        /// <summary>
        /// Inserts a party through up_spdm_party_create and returns its new integer key as a string
        /// in id. description and externalId are checked with cwibeq, while the hash and salt go
        /// through cwiber with false rather than true.
        /// </summary>
        public void PartyCreate(String name, PartyType partyType, String description, String externalId, String pwdHash, String pwdSalt, Boolean isInactive, out String id)
        {
            this.TraceFncApi();
            qwqhki.cwiber("name", name, true);
            qwqhki.cwibeq("description", description);
            qwqhki.cwibeq("externalId", externalId);
            qwqhki.cwiber("pwdHash", pwdHash, false);
            qwqhki.cwiber("pwdSalt", pwdSalt, false);
            this.NotifyDbModification();
            this.RegisterPreCommitAction(ktayop.eoxhro);
            // id is set before the name check so the out value exists on every exit path.
            id = "";

            // The name is checked before any connection is created.
            if (!DbHelper.IsValidName(name))
            {
                qwqhkm.gpnvzf(null, "Create party: [" + name + "] is not a valid party name.");
            }

            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_party_create");

                this.AddInputParam(cmd, "p_name", Varchar128Param2, name);
                // ktayok.fubqho converts partyType into the value sent as p_type.
                this.AddInputParam(cmd, "p_type", Char1Param2, ktayok.fubqho(partyType));
                this.AddInputParam(cmd, "p_descr", Varchar256Param2, description);
                this.AddInputParam(cmd, "p_externalid", Varchar256Param5, externalId);
                this.AddInputParam(cmd, "p_pwdhash", Varchar256Param6, pwdHash);
                this.AddInputParam(cmd, "p_pwdsalt", Varchar256Param7, pwdSalt);
                this.AddInputParam(cmd, "p_inactive", BooleanParam, isInactive);
                // last-active is set from DateTime.UtcNow, while the audit timestamp comes
                // from the request context, so the two values can differ.
                this.AddInputParam(cmd, "p_lastactive", TimestampParam2, DateTime.UtcNow);
                this.AddInputParam(cmd, "p_userid", IntegerParam1, this.updateContext.UserIdInteger);
                this.AddInputParam(cmd, "p_timestamp", TimestampParam2, this.updateContext.Timestamp);

                NpgsqlParameter pId = this.AddOutputParam(cmd, "p_id", IntegerParam1);

                this.OpenConnectionInternally(connection);
                cmd.ExecuteNonQuery();
                // The output p_id is cast to int and formatted with the invariant culture, so 17
                // becomes "17". That string is what PartyInclude receives below.
                id = ((int)pId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);

                // Automatically add all newly created user parties to the built-in "Everyone" group
                if (partyType == PartyType.User)
                {
                    // Runs after the insert, while this method's connection is still held. The
                    // lookup uses the fixed name Everyone.
                    PartyGetDetailsByName("Everyone", out bool isEveryoneFound, out PartyRecord everyoneRecord);
                    if (!isEveryoneFound)
                    {
                        // Because this is a DatabaseImplException, the matching catch rethrows it
                        // unchanged and the fubqia marker checks are skipped.
                        throw new DatabaseImplException("Built-in group [Name=Everyone] not found.", default(DatabaseImplErrorCode), new string[0], "", null);
                    }
                    // Passes the Everyone record's id first and the new party id second.
                    PartyInclude(everyoneRecord.Id, id);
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
            catch (Exception e)
            {
                // PDTX_ADM_PARTY_AEX is tried first, with ThrowDatabaseError4302 for name.
                // PDTX_ADM_USRID_NEX follows, with ThrowDatabaseError4320 for the acting user's
                // name.
                ktayok.fubqia(e, "PDTX_ADM_PARTY_AEX", () => ExceptionHelper.ThrowDatabaseError4302(e, name));
                ktayok.fubqia(e, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(e, this.updateContext.UserName));
                ktayok.fubqib(e);
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }

        /// <summary>
        /// Deletes the party with integer key id. It first loads the party with GetExistingParty,
        /// before any connection is created here.
        /// </summary>
        public void PartyDelete(String id)
        {
            this.TraceFncApi();
            qwqhki.cwiber("id", id, true);
            this.NotifyDbModification();
            this.RegisterPreCommitAction(ktayop.eoxhro);
            int iPartyId = ktayok.fubqht(id, qwqhki.cwibgq);
            PartyRecord retrievedPartyRec = this.GetExistingParty(id);
            // The reserved-name test uses the stored name, not anything the caller supplies. It
            // runs after NotifyDbModification and RegisterPreCommitAction have already been
            // called.
            if (DbHelper.IsReservedName(retrievedPartyRec.Name))
            {
                qwqhkm.gpnvzf(null, "Cannot delete built-in party [" + retrievedPartyRec.Name + "]");
            }
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_party_delete");

                this.AddInputParam(cmd, "p_id", IntegerParam1, iPartyId);
                
                this.OpenConnectionInternally(connection);
                cmd.ExecuteNonQuery();
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ktayok.fubqia(e, "PDTX_ADM_PARTY_NEX", () => qwqhki.cwibgq(e, id));
                ktayok.fubqib(e);
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }
 
        /// <summary>
        /// Overwrites the name, description, external id, inactive flag and last-active time of
        /// party id. Here the last-active value comes from the caller, while PartyCreate uses
        /// DateTime.UtcNow.
        /// </summary>
        public void PartyUpdate(String id, String name, String description, String externalId, Boolean isInactive, DateTime lastActiveOn)
        {
            this.TraceFncApi();
            qwqhki.cwiber("id", id, true);
            qwqhki.cwiber("name", name, true);
            qwqhki.cwibeq("description", description);
            qwqhki.cwibeq("externalId", externalId);
            this.NotifyDbModification();
            int iPartyId = ktayok.fubqht(id, qwqhki.cwibgq);
            PartyRecord retrievedPartyRec = this.GetExistingParty(id);
            // A reserved party passes this check only if name equals its stored name. A new
            // description alone is allowed, but a rename goes to qwqhkm.gpnvzf.
            if (DbHelper.IsReservedName(retrievedPartyRec.Name) && name != retrievedPartyRec.Name)
            {
                qwqhkm.gpnvzf(null, "Cannot modify built-in party [" + retrievedPartyRec.Name + "]");
            }
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_party_update");
                
                this.AddInputParam(cmd, "p_id", IntegerParam1, iPartyId);
                this.AddInputParam(cmd, "p_name", Varchar128Param2, name);
                this.AddInputParam(cmd, "p_descr", Varchar256Param2, description);
                this.AddInputParam(cmd, "p_externalid", Varchar256Param5, externalId);
                this.AddInputParam(cmd, "p_inactive", BooleanParam, isInactive);
                this.AddInputParam(cmd, "p_lastactive", TimestampParam2, lastActiveOn);
                this.AddInputParam(cmd, "p_userid", IntegerParam1, this.updateContext.UserIdInteger);
                this.AddInputParam(cmd, "p_timestamp", TimestampParam2, this.updateContext.Timestamp);
                
                this.OpenConnectionInternally(connection);
                cmd.ExecuteNonQuery();
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                // PDTX_ADM_PARTY_NEX is paired with qwqhki.cwibgq for id, PDTX_ADM_PARTY_AEX with
                // 4302 for the new name, and PDTX_ADM_USRID_NEX with 4320 for the acting user.
                ktayok.fubqia(e, "PDTX_ADM_PARTY_NEX", () => qwqhki.cwibgq(e, id));
                ktayok.fubqia(e, "PDTX_ADM_PARTY_AEX", () => ExceptionHelper.ThrowDatabaseError4302(e, name));
                ktayok.fubqia(e, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(e, this.updateContext.UserName));
                ktayok.fubqib(e);
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }

        /// <summary>
        /// Replaces the stored password hash and salt of party id. No GetExistingParty lookup runs
        /// first, so a missing party is left to the routine's failure and the PDTX_ADM_PARTY_NEX
        /// marker.
        /// </summary>
        public void PartyChangePwd(String id, String pwdHash, String pwdSalt)
        {
            this.TraceFncApi();
            qwqhki.cwiber("id", id, true);
            qwqhki.cwiber("pwdHash", pwdHash, false);
            qwqhki.cwiber("pwdSalt", pwdSalt, false);
            this.NotifyDbModification();
            int iPartyId = ktayok.fubqht(id, qwqhki.cwibgq);
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_party_change_pwd");
                
                this.AddInputParam(cmd, "p_id", IntegerParam1, iPartyId);
                this.AddInputParam(cmd, "p_pwdhash", Varchar256Param6, pwdHash);
                this.AddInputParam(cmd, "p_pwdsalt", Varchar256Param7, pwdSalt);
                this.AddInputParam(cmd, "p_userid", IntegerParam1, this.updateContext.UserIdInteger);
                this.AddInputParam(cmd, "p_timestamp", TimestampParam2, this.updateContext.Timestamp);

                this.OpenConnectionInternally(connection);
                cmd.ExecuteNonQuery();
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ktayok.fubqia(e, "PDTX_ADM_PARTY_NEX", () => qwqhki.cwibgq(e, id));
                ktayok.fubqia(e, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(e, this.updateContext.UserName));
                ktayok.fubqib(e);
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }
    }
