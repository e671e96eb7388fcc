using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Logging;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base.Security;
using RaltaDor.IceNet.CoreImpl.Base.Util;
using Npgsql;
using NpgsqlTypes;
using RaltaDor.IceNet.CoreImpl.Database.PostgreSQL.Util;
using ExpressionX = RaltaDor.IceNet.CoreImpl.Database.PostgreSQL.Util.ExpressionX;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

    public partial class XDatabase
    {
        /// <summary>
        /// Needs the administration right. The name is checked locally before anything is sent to
        /// the database. The password hash and salt must be non-null, though the false flag
        /// suggests they may be empty.
        /// </summary>
        public void PartyCreate(String name, PartyType partyType, String description, String externalId, String pwdHash, String pwdSalt, Boolean isInactive, out String id)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("name", name, true);
            IceNetArgChk.CheckNotNull("description", description);
            IceNetArgChk.CheckNotNull("externalId", externalId);
            IceNetArgChk.CheckNotNull("pwdHash", pwdHash, false);
            IceNetArgChk.CheckNotNull("pwdSalt", pwdSalt, false);
            this.CheckIsOperational();
            this.CheckUserHasProcessRight(ProcessRightID.ADMINISTRATION);
            id = "";

            if (!PartyValidator.IsValidPartyName(name))
            {
                IceNetArgChk.ThrowGeneralException(null, "Create party: [" + name + "] is not a valid party name.");
            }

            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_party_create");

                this.CAnyNotNull(cmd, "p_name", jqpvwy, name);
                this.CAnyNotNull(cmd, "p_type", jqpvwz, ConvertX.GetPartyTypeDbValue(partyType));
                this.CAnyNotNull(cmd, "p_descr", jqpvwo, description);
                this.CAnyNotNull(cmd, "p_externalid", jqpvxa, externalId);
                this.CAnyNotNull(cmd, "p_pwdhash", jqpvxb, pwdHash);
                this.CAnyNotNull(cmd, "p_pwdsalt", jqpvxc, pwdSalt);
                this.CAnyNotNull(cmd, "p_inactive", jqpvxt, isInactive);
                // last-active is set from DateTimeProvider.Now, while the audit timestamp comes
                // from the request context, so the two values can differ.
                this.CAnyNotNull(cmd, "p_lastactive", jqpvxs, DateTimeProvider.Now);
                this.CAnyNotNull(cmd, "p_userid", jqpvwk, this.jnnxca.RequestUserId);
                this.CAnyNotNull(cmd, "p_timestamp", jqpvxs, this.jnnxca.Timestamp);

                NpgsqlParameter pId = this.CAOut(cmd, "p_id", jqpvwk);

                this.CPrepare(connection);
                cmd.ExecuteNonQuery();
                // The new id is read before Everyone is added, because PartyInclude needs it.
                id = ((int)pId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);

                // Automatically add all newly created user parties to the built-in "Everyone" group
                if (partyType == PartyType.USER)
                {
                    // Users are added to Everyone through separate calls on their own connections.
                    // If the lookup or the include fails, the party already created is not rolled
                    // back.
                    PartyGetDetailsByName("Everyone", out bool isEveryoneFound, out PartyRecord everyoneRecord);
                    if (!isEveryoneFound)
                    {
                        // The exception is thrown directly as DatabaseImplException so the catch
                        // below passes it on without any tag mapping.
                        throw new DatabaseImplException("Built-in group [Name=Everyone] not found.", default(DatabaseImplErrorCode), new string[0], "", null);
                    }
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
                // A duplicate name on the server is mapped to a party-already-exists error; a
                // request user unknown to the database is mapped to a user-not-found error.
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_ADM_PARTY_AEX", () => ("Party Create", "Named", name));
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_ADM_USRID_NEX", () => ("Request User", "Having Id", this.jnnxca.RequestUserId.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e);
            }
            finally
            {
                this.CClose(connection);
            }
        }

        /// <summary>
        /// Needs the administration right. The record is fetched first so that built-in parties can
        /// be refused by name before any delete is sent.
        /// </summary>
        public void PartyDelete(String id)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("id", id, true);
            this.CheckIsOperational();
            this.CheckUserHasProcessRight(ProcessRightID.ADMINISTRATION);
            int iPartyId = ConvertX.ToI_CheckGt0(id, IceNetArgChk.ThrowInvalidPartyId);
            PartyRecord retrievedPartyRec = this.CPartyFetchRecord(id);
            if (PartyValidator.IsBuiltInPartyName(retrievedPartyRec.Name))
            {
                IceNetArgChk.ThrowGeneralException(null, "Cannot delete built-in party [" + retrievedPartyRec.Name + "]");
            }
            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_party_delete");

                this.CAnyNotNull(cmd, "p_id", jqpvwk, iPartyId);
                
                this.CPrepare(connection);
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
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_ADM_PARTY_NEX", () => ("Deletion of Party", "Having Id", id));
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e);
            }
            finally
            {
                this.CClose(connection);
            }
        }
 
        /// <summary>
        /// Built-in parties may still be updated as long as the name stays the same, so a
        /// description or the inactive flag can change. Unlike create and delete, this does not
        /// check the administration right.
        /// </summary>
        public void PartyUpdate(String id, String name, String description, String externalId, Boolean isInactive, DateTime lastActiveOn)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("id", id, true);
            IceNetArgChk.CheckNotNull("name", name, true);
            IceNetArgChk.CheckNotNull("description", description);
            IceNetArgChk.CheckNotNull("externalId", externalId);
            this.CheckIsOperational();
            int iPartyId = ConvertX.ToI_CheckGt0(id, IceNetArgChk.ThrowInvalidPartyId);
            PartyRecord retrievedPartyRec = this.CPartyFetchRecord(id);
            if (PartyValidator.IsBuiltInPartyName(retrievedPartyRec.Name) && name != retrievedPartyRec.Name)
            {
                IceNetArgChk.ThrowGeneralException(null, "Cannot modify built-in party [" + retrievedPartyRec.Name + "]");
            }
            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_party_update");
                
                this.CAnyNotNull(cmd, "p_id", jqpvwk, iPartyId);
                this.CAnyNotNull(cmd, "p_name", jqpvwy, name);
                this.CAnyNotNull(cmd, "p_descr", jqpvwo, description);
                this.CAnyNotNull(cmd, "p_externalid", jqpvxa, externalId);
                this.CAnyNotNull(cmd, "p_inactive", jqpvxt, isInactive);
                // lastActiveOn is passed through from the caller instead of being set to the
                // current time here.
                this.CAnyNotNull(cmd, "p_lastactive", jqpvxs, lastActiveOn);
                this.CAnyNotNull(cmd, "p_userid", jqpvwk, this.jnnxca.RequestUserId);
                this.CAnyNotNull(cmd, "p_timestamp", jqpvxs, this.jnnxca.Timestamp);
                
                this.CPrepare(connection);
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
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_ADM_PARTY_NEX", () => ("Updating Party", "Having Id", id));
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_ADM_PARTY_AEX", () => ("Party with name is already registered", "Having Name", name));
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_ADM_USRID_NEX", () => ("Request User", "Having Id", this.jnnxca.RequestUserId.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e);
            }
            finally
            {
                this.CClose(connection);
            }
        }

        /// <summary>
        /// Only the hash and salt are stored; hashing is left to the caller. There is no
        /// administration-right check, and the built-in check is skipped too, so built-in parties
        /// can have their password changed.
        /// </summary>
        public void PartyChangePwd(String id, String pwdHash, String pwdSalt)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("id", id, true);
            IceNetArgChk.CheckNotNull("pwdHash", pwdHash, false);
            IceNetArgChk.CheckNotNull("pwdSalt", pwdSalt, false);
            this.CheckIsOperational();
            int iPartyId = ConvertX.ToI_CheckGt0(id, IceNetArgChk.ThrowInvalidPartyId);
            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_party_change_pwd");
                
                this.CAnyNotNull(cmd, "p_id", jqpvwk, iPartyId);
                this.CAnyNotNull(cmd, "p_pwdhash", jqpvxb, pwdHash);
                this.CAnyNotNull(cmd, "p_pwdsalt", jqpvxc, pwdSalt);
                this.CAnyNotNull(cmd, "p_userid", jqpvwk, this.jnnxca.RequestUserId);
                this.CAnyNotNull(cmd, "p_timestamp", jqpvxs, this.jnnxca.Timestamp);

                this.CPrepare(connection);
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
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_ADM_PARTY_NEX", () => ("Changing Hash of Party's Pwd ", "Having Id", id));
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_ADM_USRID_NEX", () => ("Request User", "Having Id", this.jnnxca.RequestUserId.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e);
            }
            finally
            {
                this.CClose(connection);
            }
        }
    }
