/*
 * Implements alias and party operations on Oracle by calling stored procedures in the spdm_procs
 * package. Each method checks its arguments, builds a stored-procedure command on a fresh
 * connection, opens the connection only after the parameters are bound, and executes the command.
 * The connection is released in a finally block. IceNetRuntimeException and DatabaseImplException
 * are rethrown unchanged, and any other exception goes through the general database handler,
 * sometimes after per-code Oracle handlers. Create and delete methods require an active
 * transaction, while list and find methods do not; PartyCreate also calls PartyGetDetailsByName
 * and PartyInclude on this same instance.
 */
namespace App.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Data;
    using System.Data.OracleClient;
    using System.Globalization;
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Database.Query;
    using RaltaDor.IceNet.Core.Database.Implementation;
    using RaltaDor.IceNet.Core.Runtime;

    // Error ranges [20000 - 29999]
    public partial class OracleDatabase : IDatabase, ICommandFactory {

        #region Alias (single item)

        /// <summary>
        /// Links an alias to an existing object. The arguments are first copied into an
        /// ObjectAliasCreateArgs so that, if the procedure fails, the error context can report the
        /// request that caused it.
        /// </summary>
        public void ObjectAliasCreate(string itemId, string aliasId) {

            ObjectAliasCreateArgs request = new ObjectAliasCreateArgs();
            request.ItemId = itemId;
            request.AliasId = aliasId;

            this.TraceCaller();
            ArgumentChecker.RequireArgument("aliasId", aliasId);
            ArgumentChecker.RequireArgument("itemId", itemId);
            this.RequireActiveTransaction();
            // The string id is converted to the integer that the p_id parameter expects, using the
            // IdPattern handler, before any connection is created.
            int itemIdLongForm = ModelDbMappings.ParseIntOrNotify(itemId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            OracleConnection dbConn = CreateConnection();
            try {

                OracleCommand dbComm = CreateStoredProcedureCommand(dbConn, "spdm_procs.up_spdm_object_alias_create");

                AddInputParameter(dbComm, "p_aliasid", AliasIdParam, aliasId);
                AddInputParameter(dbComm, "p_id", IdParam, itemIdLongForm);

                // Opening happens only after the command and its parameters are fully built, which
                // keeps the connection open for as short a time as possible.
                OpenConnectionInternal(dbConn);

                dbComm.ExecuteNonQuery();

            } catch (IceNetRuntimeException) {
                throw;
            } catch (DatabaseImplException) {
                throw;
            } catch (System.Exception e) {
                // The error context holds both the request and the exception. Each
                // HandleOracleError call compares the error against one Oracle code and wires that
                // code to its own handler on the context. HandleDatabaseException always runs last
                // on the same error.
                ObjectAliasCreateErrorContext errorContext = new ObjectAliasCreateErrorContext();
                errorContext.Request = request;
                errorContext.Error = e;
                ModelDbMappings.HandleOracleError(errorContext.Error, ObjectNotFoundCode, new ModelDbMappings.ErrorAction(errorContext.OnObjectNotFound));
                ModelDbMappings.HandleOracleError(errorContext.Error, ErrorCode20048, new ModelDbMappings.ErrorAction(errorContext.OnErrorCode20048));
                ModelDbMappings.HandleDatabaseException(errorContext.Error);
            } finally {
                // Running in finally means the connection is released on success and on every
                // exception path, including the two plain rethrows.
                ReleaseConnectionInternal(dbConn);
            }
        }

        /// <summary>
        /// Removes a folder alias by the alias id alone, so no item id is parsed, and requires an
        /// active transaction.
        /// </summary>
        public void FolderAliasDelete(string aliasId) {

            FolderAliasDeleteArgs request = new FolderAliasDeleteArgs();
            request.AliasId = aliasId;

            this.TraceCaller();
            ArgumentChecker.RequireArgument("aliasId", aliasId);
            this.RequireActiveTransaction();

            OracleConnection dbConn = CreateConnection();
            try {

                OracleCommand dbComm = CreateStoredProcedureCommand(dbConn, "spdm_procs.up_spdm_folder_alias_delete");

                AddInputParameter(dbComm, "p_aliasid", AliasIdParam, aliasId);

                OpenConnectionInternal(dbConn);

                dbComm.ExecuteNonQuery();

            } catch (IceNetRuntimeException) {
                throw;
            } catch (DatabaseImplException) {
                throw;
            } catch (System.Exception e) {
                FolderAliasDeleteErrorContext errorContext = new FolderAliasDeleteErrorContext();
                errorContext.Request = request;
                errorContext.Error = e;
                // The same AliasDeleteErrorCode and handler name are used by ObjectAliasDelete
                // below; only the stored procedure differs.
                ModelDbMappings.HandleOracleError(errorContext.Error, AliasDeleteErrorCode, new ModelDbMappings.ErrorAction(errorContext.OnAliasDeleteError));
                ModelDbMappings.HandleDatabaseException(errorContext.Error);
            } finally {
                ReleaseConnectionInternal(dbConn);
            }
        }

        /// <summary>
        /// Object counterpart of FolderAliasDelete, with the same checks, transaction requirement
        /// and error mapping.
        /// </summary>
        public void ObjectAliasDelete(string aliasId) {

            ObjectAliasDeleteArgs request = new ObjectAliasDeleteArgs();
            request.AliasId = aliasId;

            this.TraceCaller();
            ArgumentChecker.RequireArgument("aliasId", aliasId);
            this.RequireActiveTransaction();

            OracleConnection dbConn = CreateConnection();
            try {

                OracleCommand dbComm = CreateStoredProcedureCommand(dbConn, "spdm_procs.up_spdm_object_alias_delete");

                AddInputParameter(dbComm, "p_aliasid", AliasIdParam, aliasId);

                OpenConnectionInternal(dbConn);

                dbComm.ExecuteNonQuery();

            } catch (IceNetRuntimeException) {
                throw;
            } catch (DatabaseImplException) {
                throw;
            } catch (System.Exception e) {
                ObjectAliasDeleteErrorContext errorContext = new ObjectAliasDeleteErrorContext();
                errorContext.Request = request;
                errorContext.Error = e;
                ModelDbMappings.HandleOracleError(errorContext.Error, AliasDeleteErrorCode, new ModelDbMappings.ErrorAction(errorContext.OnAliasDeleteError));
                ModelDbMappings.HandleDatabaseException(errorContext.Error);
            } finally {
                ReleaseConnectionInternal(dbConn);
            }
        }

        #endregion
 
        #region Aliases (list)

        /// <summary>
        /// Reads every alias of a folder into the out array. The method only reads, so no active
        /// transaction is required.
        /// </summary>
        public void FolderAliasGetList(string itemId, out string[] aAlias) {

            this.TraceCaller();
            ArgumentChecker.RequireArgument("itemId", itemId);
            // Unlike ObjectAliasGetList, a bad id here goes to the NonNullCheck handler rather
            // than IdPattern.
            int itemIdLongForm = ModelDbMappings.ParseIntOrNotify(itemId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.NonNullCheck));
            List<string> aliasList = new List<string>();

            OracleConnection dbConn = CreateConnection();
            try {

                OracleCommand dbComm = CreateStoredProcedureCommand(dbConn, "spdm_procs.up_spdm_folder_alias_getlist");

                AddInputParameter(dbComm, "p_id", IdParam, itemIdLongForm);

                // The procedure returns its rows through this ref-cursor output parameter, and
                // ExecuteReader reads them directly, so the parameter object is not read
                // afterwards.
                OracleParameter cursorParam = AddOutputParameter(dbComm, "io_cursor", CursorParam);

                OpenConnectionInternal(dbConn);

                // The using block disposes the reader before the finally block releases the
                // connection. Only column 0 of each row is read, as a string.
                using (OracleDataReader dataReader = dbComm.ExecuteReader()) {
                    while(dataReader.Read()) {
                        string itemAlias = dataReader.GetString(0);
                        aliasList.Add(itemAlias);
                    }
                }

            } catch (IceNetRuntimeException) {
                throw;
            } catch (DatabaseImplException) {
                throw;
            } catch (System.Exception e) {
                ModelDbMappings.HandleDatabaseException(e);
            } finally {
                ReleaseConnectionInternal(dbConn);
            }

            // The array is built after the try, so it reflects whatever rows were added. For
            // example, three rows give a three-element array, and no rows give an empty array, not
            // null.
            aAlias = aliasList.ToArray();
        }

        /// <summary>
        /// Object counterpart of FolderAliasGetList; a bad id here goes to the IdPattern handler.
        /// </summary>
        public void ObjectAliasGetList(string itemId, out string[] aAlias) {

            this.TraceCaller();
            ArgumentChecker.RequireArgument("itemId", itemId);
            int itemIdLongForm = ModelDbMappings.ParseIntOrNotify(itemId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));
            List<string> aliasList = new List<string>();

            OracleConnection dbConn = CreateConnection();
            try {

                OracleCommand dbComm = CreateStoredProcedureCommand(dbConn, "spdm_procs.up_spdm_object_alias_getlist");

                AddInputParameter(dbComm, "p_id", IdParam, itemIdLongForm);

                OracleParameter cursorParam = AddOutputParameter(dbComm, "io_cursor", CursorParam);

                OpenConnectionInternal(dbConn);

                using (OracleDataReader dataReader = dbComm.ExecuteReader()) {
                    while(dataReader.Read()) {
                        string itemAlias = dataReader.GetString(0);
                        aliasList.Add(itemAlias);
                    }
                }

            } catch (IceNetRuntimeException) {
                throw;
            } catch (DatabaseImplException) {
                throw;
            } catch (System.Exception e) {
                ModelDbMappings.HandleDatabaseException(e);
            } finally {
                ReleaseConnectionInternal(dbConn);
            }

            aAlias = aliasList.ToArray();
        }

        #endregion
 
        #region Resolve (find item by alias)

        /// <summary>
        /// Resolves a folder alias to its folder id. The outputs are set to false and "" before any
        /// database work, so a missing alias, or an error path that returns, leaves them with those
        /// values.
        /// </summary>
        public void FolderAliasFind(string aliasId, out bool isFound, out string itemId) {

            this.TraceCaller();
            ArgumentChecker.RequireArgument("aliasId", aliasId);

            isFound = false;
            itemId = "";

            OracleConnection dbConn = CreateConnection();
            try {

                OracleCommand dbComm = CreateStoredProcedureCommand(dbConn, "spdm_procs.up_spdm_folder_alias_find");

                AddInputParameter(dbComm, "p_aliasid", AliasIdParam, aliasId);

                // The procedure writes the matching id into this output parameter, or a database
                // null when no folder has the alias.
                OracleParameter idParam = AddOutputParameter(dbComm, "p_id", IdParam);

                OpenConnectionInternal(dbConn);

                dbComm.ExecuteNonQuery();

                // A DBNull means no match. Otherwise the integer is formatted with the invariant
                // culture, so 1234 becomes "1234" with no group separator on any locale.
                isFound = (!Convert.IsDBNull(idParam.Value));
                if (isFound) {
                    itemId = ((int)idParam.Value).ToString(CultureInfo.InvariantCulture);
                }

            } catch (IceNetRuntimeException) {
                throw;
            } catch (DatabaseImplException) {
                throw;
            } catch (System.Exception e) {
                ModelDbMappings.HandleDatabaseException(e);
            } finally {
                ReleaseConnectionInternal(dbConn);
            }
        }

        /// <summary>
        /// Object counterpart of FolderAliasFind, with the same not-found convention of false and
        /// "".
        /// </summary>
        public void ObjectAliasFind(string aliasId, out bool isFound, out string itemId) {

            this.TraceCaller();
            ArgumentChecker.RequireArgument("aliasId", aliasId);

            isFound = false;
            itemId = "";

            OracleConnection dbConn = CreateConnection();
            try {

                OracleCommand dbComm = CreateStoredProcedureCommand(dbConn, "spdm_procs.up_spdm_object_alias_find");

                AddInputParameter(dbComm, "p_aliasid", AliasIdParam, aliasId);

                OracleParameter idParam = AddOutputParameter(dbComm, "p_id", IdParam);

                OpenConnectionInternal(dbConn);

                dbComm.ExecuteNonQuery();

                isFound = (!Convert.IsDBNull(idParam.Value));
                if (isFound) {
                    itemId = ((int)idParam.Value).ToString(CultureInfo.InvariantCulture);
                }

            } catch (IceNetRuntimeException) {
                throw;
            } catch (DatabaseImplException) {
                throw;
            } catch (System.Exception e) {
                ModelDbMappings.HandleDatabaseException(e);
            } finally {
                ReleaseConnectionInternal(dbConn);
            }
        }

        #endregion

        #region Party CRUD

        /// <summary>
        /// Creates a party and returns its new id as a string. Name, description and externalId
        /// must be supplied. pwdHash and pwdSalt are checked through the overload that takes a
        /// false argument.
        /// </summary>
        public void PartyCreate(string name, PartyType partyType, string description, string externalId, string pwdHash, string pwdSalt, bool isInactive, out string id) {

            PartyCreateArgs request = new PartyCreateArgs();
            request.Name = name;
            request.Owner = this;

            this.TraceCaller();
            ArgumentChecker.RequireArgument("name", name);
            ArgumentChecker.RequireArgument("description", (object)description);
            ArgumentChecker.RequireArgument("externalId", (object)externalId);
            ArgumentChecker.RequireArgument("pwdHash", pwdHash, false);
            ArgumentChecker.RequireArgument("pwdSalt", pwdSalt, false);
            this.RequireActiveTransaction();
            // A write-mode pre-commit action is registered on the current transaction before any
            // database work. PartyDelete does the same, but the alias methods do not.
            this.RegisterPreCommitAction(AccessMode.Write);

            // The out id is assigned before validation so that it has a value on every path out of
            // the method.
            id = "";

            // The name is checked locally against PartyNameRules before a connection is created.
            if (!PartyNameRules.IsValidName(name)) {
                ArgumentChecker.Fail(null, "Create party: [" + name + "] is not a valid party name.");
            }

            OracleConnection dbConn = CreateConnection();
            try {

                OracleCommand dbComm = CreateStoredProcedureCommand(dbConn, "spdm_procs.up_spdm_party_create");

                AddInputParameter(dbComm, "p_name", NameParam2, name);
                // The party type is sent in its database form. isInactive goes as a 1 or 0 flag
                // and last-active as DateConverter.NullDate. The acting user and timestamp come
                // from Session2.
                AddInputParameter(dbComm, "p_pty_type", PartyTypeParam, ModelDbMappings.FormatPartyType(partyType));
                AddInputParameter(dbComm, "p_descr", DescriptionParam, description);
                AddInputParameter(dbComm, "p_externalid", ExternalIdParam, externalId);
                AddInputParameter(dbComm, "p_pwdhash", PwdHashParam, pwdHash);
                AddInputParameter(dbComm, "p_pwdsalt", PwdSaltParam, pwdSalt);
                AddInputParameter(dbComm, "p_is_inactive", FlagParam, (isInactive ? 1 : 0));
                AddInputParameter(dbComm, "p_lastactive", DateParam, DateConverter.NullDate);
                AddInputParameter(dbComm, "p_userid", IdParam, Session2.UserId);
                AddInputParameter(dbComm, "p_timestamp", DateParam, Session2.Timestamp);

                OracleParameter idParam = AddOutputParameter(dbComm, "p_id", IdParam);

                OpenConnectionInternal(dbConn);

                dbComm.ExecuteNonQuery();

                // The procedure returns the new key in p_id, which is converted to an
                // invariant-culture string, for example 57 becomes "57".
                id = ((int)idParam.Value).ToString(CultureInfo.InvariantCulture);

                // Only for the default PartyType value, the new party is added to the built-in
                // group named Everyone. The lookup and the include are further calls on this
                // instance, made inside the same try block.
                if (partyType == default(PartyType)) {

                    bool isFound;
                    PartyRecord partyRecord;
                    this.PartyGetDetailsByName("Everyone", out isFound, out partyRecord);
                    if (!isFound) {
                        // A missing Everyone group raises DatabaseImplException, which the catch
                        // below rethrows unchanged rather than mapping. Any exception from
                        // PartyInclude is handled by the same catch chain.
                        throw new DatabaseImplException("Built-in group [Name=Everyone] not found.", default(DatabaseImplErrorCode), new string[0], "", null);
                    }
                    this.PartyInclude(partyRecord.Id, id);
                }

            } catch (IceNetRuntimeException) {
                throw;
            } catch (DatabaseImplException) {
                throw;
            } catch (System.Exception e) {
                PartyCreateErrorContext errorContext = new PartyCreateErrorContext();
                errorContext.Request = request;
                errorContext.Error = e;
                // Oracle errors 20036 and 20066 from the create procedure are routed to their own
                // handlers before the general handler runs.
                ModelDbMappings.HandleOracleError(errorContext.Error, ErrorCode20036, new ModelDbMappings.ErrorAction(errorContext.OnErrorCode20036));
                ModelDbMappings.HandleOracleError(errorContext.Error, ErrorCode20066, new ModelDbMappings.ErrorAction(errorContext.OnErrorCode20066));
                ModelDbMappings.HandleDatabaseException(errorContext.Error);
            } finally {
                ReleaseConnectionInternal(dbConn);
            }
        }

        /// <summary>
        /// Deletes a party by id, refusing built-in parties, and requires an active transaction
        /// with a registered write action.
        /// </summary>
        public void PartyDelete(string id) {

            PartyDeleteArgs request = new PartyDeleteArgs();
            request.Id = id;

            this.TraceCaller();
            ArgumentChecker.RequireArgument("id", id);
            this.RequireActiveTransaction();
            this.RegisterPreCommitAction(AccessMode.Write);

            // The integer form is needed only for the procedure's p_id parameter. A bad id goes to
            // the ErrorPolicy handler.
            int idLongForm = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ErrorPolicy));

            // The record is loaded by its string id so that its name can be checked. This happens
            // before the delete connection is created.
            PartyRecord partyRecord = this.FindPartyOrFail(id);
            // Built-in names are rejected locally, so the delete procedure is never called for
            // them.
            if (PartyNameRules.IsBuiltInName(partyRecord.Name)) {
                ArgumentChecker.Fail(null, "Cannot delete built-in party [" + partyRecord.Name + "]");
            }

            OracleConnection dbConn = CreateConnection();
            try {

                OracleCommand dbComm = CreateStoredProcedureCommand(dbConn, "spdm_procs.up_spdm_party_delete");

                AddInputParameter(dbComm, "p_id", IdParam, idLongForm);

                OpenConnectionInternal(dbConn);

                dbComm.ExecuteNonQuery();

            } catch (IceNetRuntimeException) {
                throw;
            } catch (DatabaseImplException) {
                throw;
            } catch (System.Exception e) {
                PartyDeleteErrorContext errorContext = new PartyDeleteErrorContext();
                errorContext.Request = request;
                errorContext.Error = e;
                // Oracle error 20037 from the delete procedure is routed to its own handler before
                // the general one.
                ModelDbMappings.HandleOracleError(errorContext.Error, ErrorCode20037, new ModelDbMappings.ErrorAction(errorContext.OnErrorCode20037));
                ModelDbMappings.HandleDatabaseException(errorContext.Error);
            } finally {
                ReleaseConnectionInternal(dbConn);
            }
        }

        #endregion

    }
}
