/*
 * Manages system authorization profiles and adds authorization grants for the Oracle-backed
 * database, with each operation running one stored procedure from the spdm_procs package. Each
 * operation creates its own connection, opens it only after the command and parameters are built,
 * and releases it in a finally block. Update and delete first check their arguments and require an
 * active transaction, then look the profile up through SysAuthGetDetails, which opens a separate
 * connection of its own. Reads turn the string id into an int and return ids as invariant-culture
 * strings. Exceptions of the library's own types pass through unchanged, and anything else goes
 * through Oracle error-code mappings and then a generic database handler.
 */
using System;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using System.Data.OracleClient;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        #region Private members

        #region  Private stored procedure constants

        /// <summary>
        /// Stored procedure names; the schema package prefix is part of each name.
        /// </summary>
        private const string cProcSysAuthUpdate = "spdm_procs.up_spdm_sys_auth_update";
        private const string cProcSysAuthDelete = "spdm_procs.up_spdm_sys_auth_delete";
        private const string cProcSysAuthGetList = "spdm_procs.up_spdm_sys_auth_getlist";
        private const string cProcSysAuthGetDetail = "spdm_procs.up_spdm_sys_auth_getdetail";
        private const string cProcSysAuthGetDetailByName = "spdm_procs.up_spdm_sys_auth_getdetail_bnm";

        /// <summary>
        /// Used by AuthAdd to write one authorization grant for a party on an item.
        /// </summary>
        private const string cProcAuthAdd = "spdm_procs.up_spdm_auth_add";

        #endregion

        #region Private readonly static members

        // Parameter names

        internal static readonly string pId = "p_id";
        /// <summary>
        /// Argument names for the stored procedures, bound by name, so each must match the name the
        /// procedure declares; they are internal so other parts of the partial class can share
        /// them.
        /// </summary>
        internal static readonly string pItemId2 = "p_itemid2";
        internal static readonly string pItemType = "p_itemtype";
        internal static readonly string pPartyId = "p_partyid";
        internal static readonly string pName = "p_name";
        internal static readonly string pDescr = "p_descr";

        internal static readonly string pAuth = "p_auth";

        /// <summary>
        /// Output argument that receives the ref cursor read by SysAuthGetList.
        /// </summary>
        internal static readonly string pCurs = "io_cursor";

        #endregion

        #endregion

        #region  Public interface implementation

        #region  System authorization profile functions

        /// <summary>
        /// Renames a profile and replaces its description; the caller must hold an active
        /// transaction.
        /// </summary>
        public void SysAuthUpdate(string id, string name, string description)
        {
            var lParams = new { id, name };
            
            this.TraceCaller();

            ArgumentChecker.RequireArgument("id", lParams.id, true);
            ArgumentChecker.RequireArgument("name", lParams.name, true);
            // The description is checked through the object overload, without the flag passed for
            // id and name.
            ArgumentChecker.RequireArgument("description", (object)description);

            this.RequireActiveTransaction();

            /* - check if id exists
             * - not allowed to update system profile
            */

            bool isFound;
            SysAuthItemRecord sRecord;

            // An id that is not an integer comes back as not found, so it fails here with a
            // no-such-id error before any update runs.
            SysAuthGetDetails(lParams.id, out isFound, out sRecord);

            if (!isFound)
            {
                ArgumentChecker.ThrowNoSuchId(null, lParams.id);
            }

            // Both the new name and the stored name are checked, so a profile can neither be
            // renamed into the "System." namespace nor changed once it is there; for example
            // "Editors" to "System.Editors" is rejected, as is any change to a stored
            // "System.Admin". The comparison is case-sensitive, so "system.Admin" is not matched.
            if (lParams.name.StartsWith("System.") || sRecord.Name.StartsWith("System."))
            {
                ArgumentChecker.ThrowError(null, "Cannot modify profiles in namespace 'System'");
            }

            // The lookup above already proved the id parses, so this only converts it for binding.
            int lIdValue = ModelDbMappings.ParseIntOrNotify(lParams.id, ArgumentChecker.ThrowNoSuchId);

            OracleConnection lConn = CreateConnection();
            
            try
            {
                OracleCommand lCmd = CreateStoredProcedureCommand(lConn, cProcSysAuthUpdate);

                AddInputParameter(lCmd, pId, IdParam, lIdValue);

                AddInputParameter(lCmd, pName, NameParam, lParams.name);
                AddInputParameter(lCmd, pDescr, DescriptionParam, description);

                // The connection is opened only after the command is fully built.
                OpenConnectionInternal(lConn);

                lCmd.ExecuteNonQuery();
            }
            catch(IceNetRuntimeException)
            {
                // Errors already in the library's own types are rethrown as they are, so only
                // other exceptions reach the Oracle code mappings below.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception exc)
            {
                // The mappings run in order: a missing-row code becomes a no-such-id error for the
                // id, another code becomes an error naming the new name, and anything unmatched
                // goes to the generic database handler.
                ModelDbMappings.HandleOracleError(exc, ErrorCode20051, () => ArgumentChecker.ThrowNoSuchId(exc, lParams.id));
                ModelDbMappings.HandleOracleError(exc, ErrorCode, () => ArgumentChecker.ThrowError(exc, lParams.name));
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                // Runs on success and on failure, so every path releases the connection created
                // above.
                ReleaseConnectionInternal(lConn);
            }
        }


        /// <summary>
        /// Deletes a profile by id under an active transaction, using the same existence and
        /// "System." namespace checks as SysAuthUpdate, applied here to the stored name only.
        /// </summary>
        public void SysAuthDelete(string id)
        {
            var lParams = new { id };
            
            this.TraceCaller();

            ArgumentChecker.RequireArgument("id", lParams.id, true);

            this.RequireActiveTransaction();

            bool isFound;
            SysAuthItemRecord sRecord;

            SysAuthGetDetails(lParams.id, out isFound, out sRecord);

            if (!isFound)
            {
                ArgumentChecker.ThrowNoSuchId(null, lParams.id);
            }

            if (sRecord.Name.StartsWith("System."))
            {
                ArgumentChecker.ThrowError(null, "Cannot delete profiles in namespace 'System'");
            }

            int lIdValue = ModelDbMappings.ParseIntOrNotify(lParams.id, ArgumentChecker.ThrowNoSuchId);

            OracleConnection lConn = CreateConnection();
            
            try
            {
                OracleCommand lCmd = CreateStoredProcedureCommand(lConn, cProcSysAuthDelete);

                AddInputParameter(lCmd, pId, IdParam, lIdValue);

                OpenConnectionInternal(lConn);

                lCmd.ExecuteNonQuery();
            }
            catch(IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception exc)
            {
                // A missing-row code becomes a no-such-id error, and every other failure goes to
                // the generic handler.
                ModelDbMappings.HandleOracleError(exc, ErrorCode20051, () => ArgumentChecker.ThrowNoSuchId(exc, lParams.id));
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                ReleaseConnectionInternal(lConn);
            }
        }

        /// <summary>
        /// Reads every profile from the ref cursor into a new array; an empty cursor gives an empty
        /// array, not null.
        /// </summary>
        public void SysAuthGetList(out SysAuthItemRecord[] aAuthItems)
        {
            this.TraceCaller();

            // Read set of records
            List<SysAuthItemRecord> lList = new List<SysAuthItemRecord>();

            OracleConnection lConn = CreateConnection();

            try
            {
                OracleCommand lCmd = CreateStoredProcedureCommand(lConn, cProcSysAuthGetList);
                // The cursor is bound as an output parameter and read through ExecuteReader.
                AddOutputParameter(lCmd, pCurs, CursorParam);

                OpenConnectionInternal(lConn);

                using (OracleDataReader lReader = lCmd.ExecuteReader())
                {
                    while (lReader.Read())
                    {
                        SysAuthItemRecord sRecord = new SysAuthItemRecord();

                        // Cursor columns are read by position: 0 is the integer id, 1 the name and
                        // 2 the description, which may be null.
                        sRecord.Id = lReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sRecord.Name = lReader.GetString(1);
                        // A null description becomes an empty string, as in both detail lookups.
                        sRecord.Description = lReader.IsDBNull(2) ? "" : lReader.GetString(2);

                        lList.Add(sRecord);
                    }
                }
            }
            catch(IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception exc)
            {
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                ReleaseConnectionInternal(lConn);
            }

            // The array is built after the connection is released, from whatever rows were added.
            aAuthItems = lList.ToArray();
        }


        /// <summary>
        /// Looks a profile up by id; isFound reports success, and sRecord is never null, staying an
        /// empty record when nothing is found.
        /// </summary>
        public void SysAuthGetDetails(string id, out bool isFound, out SysAuthItemRecord sRecord)
        {
            var lParams = new { id };
            
            this.TraceCaller();

            ArgumentChecker.RequireArgument("id", lParams.id, true);

            isFound = false;
            sRecord = new SysAuthItemRecord();

            int lTmpInt;

            // A non-numeric id such as "abc" returns not found without touching the database,
            // while "42" goes on with 42 bound as the id.
            if (!ModelDbMappings.TryParseInt(lParams.id, out lTmpInt))
            {
                return;
            }

            OracleConnection lConn = CreateConnection();
            
            try
            {
                OracleCommand lCmd = CreateStoredProcedureCommand(lConn, cProcSysAuthGetDetail);

                OracleParameter lPId = AddInputParameter(lCmd, pId, IdParam, lTmpInt);
                OracleParameter lPName = AddOutputParameter(lCmd, pName, NameParam);
                OracleParameter lPDescr = AddOutputParameter(lCmd, pDescr, DescriptionParam);

                OpenConnectionInternal(lConn);

                lCmd.ExecuteNonQuery();

                // The procedure signals a missing row by leaving the name output null, so that
                // null is the found test.
                isFound = !Convert.IsDBNull(lPName.Value);

                if (isFound)
                {
                    // The id is read back from the input parameter and formatted with the
                    // invariant culture, so 42 becomes "42".
                    sRecord.Id = ((int)lPId.Value).ToString(CultureInfo.InvariantCulture);
                    sRecord.Name = (string)lPName.Value;
                    sRecord.Description = Convert.IsDBNull(lPDescr.Value) ? "" : (string)lPDescr.Value;
                }
            }
            catch(IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception exc)
            {
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                ReleaseConnectionInternal(lConn);
            }
        }

        /// <summary>
        /// Looks a profile up by its exact name, with the same isFound and empty-record behaviour
        /// as SysAuthGetDetails.
        /// </summary>
        public void SysAuthGetDetailsByName(string name, out bool isFound, out SysAuthItemRecord sRecord)
        {
            var lParams = new { name };
            
            this.TraceCaller();

            ArgumentChecker.RequireArgument("name", lParams.name, true);

            isFound = false;
            sRecord = new SysAuthItemRecord();

            OracleConnection lConn = CreateConnection();
            
            try
            {
                OracleCommand lCmd = CreateStoredProcedureCommand(lConn, cProcSysAuthGetDetailByName);

                OracleParameter lPId = AddOutputParameter(lCmd, pId, IdParam);
                OracleParameter lPName = AddInputParameter(lCmd, pName, NameParam, lParams.name);
                OracleParameter lPDescr = AddOutputParameter(lCmd, pDescr, DescriptionParam);

                OpenConnectionInternal(lConn);

                lCmd.ExecuteNonQuery();

                // Here the id output is the found test, since the name is an input.
                isFound = !Convert.IsDBNull(lPId.Value);

                if (isFound)
                {
                    sRecord.Id = ((int)lPId.Value).ToString(CultureInfo.InvariantCulture);
                    // The name is read back from the input parameter, so it is the value the
                    // caller passed.
                    sRecord.Name = (string)lPName.Value;
                    sRecord.Description = Convert.IsDBNull(lPDescr.Value) ? "" : (string)lPDescr.Value;
                }
            }
            catch(IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception exc)
            {
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                ReleaseConnectionInternal(lConn);
            }
        }


        #endregion      // System authorization profile functions

        #region  Authorization functions

        /// <summary>
        /// Grants an authorization value to a party on an item of the given type; the caller must
        /// hold an active transaction.
        /// </summary>
        public void AuthAdd(AuthorizedItemType itemType, string itemId, string partyId, int authorization)
        {
            var lParams = new { partyId, itemId };
            
            this.TraceCaller();

            ArgumentChecker.RequireArgument("itemId", lParams.itemId, true);
            ArgumentChecker.RequireArgument("partyId", lParams.partyId, true);

            this.RequireActiveTransaction();

            // Resolve party Id 
            int tmpProfileId = ModelDbMappings.ParseIntOrNotify(lParams.partyId, ArgumentChecker.ErrorPolicy);
            // Item types not listed below keep -1, and that value is sent to the procedure as the
            // item id.
            int tmpItemId2 = -1;

            // Each item type passes ParseIntOrNotify a different ArgumentChecker member, used when
            // itemId does not parse as an integer.
            if (itemType == AuthorizedItemType.Object)
            {
                tmpItemId2 = ModelDbMappings.ParseIntOrNotify(lParams.itemId, ArgumentChecker.NonNullCheck);
            }
            else if (itemType == AuthorizedItemType.Property)
            {
                tmpItemId2 = ModelDbMappings.ParseIntOrNotify(lParams.itemId, ArgumentChecker.IdPattern);
            }
            else if (itemType == AuthorizedItemType.OrgUnit)
            {
                tmpItemId2 = ModelDbMappings.ParseIntOrNotify(lParams.itemId, ArgumentChecker.ResolveRoleKey);
            }
            else if (itemType == AuthorizedItemType.Query)
            {
                tmpItemId2 = ModelDbMappings.ParseIntOrNotify(lParams.itemId, ArgumentChecker.ErrorPolicy);
            }
            else if (itemType == AuthorizedItemType.File)
            {
                tmpItemId2 = ModelDbMappings.ParseIntOrNotify(lParams.itemId, ArgumentChecker.ThrowNoSuchId);
            }

            OracleConnection lConn = CreateConnection();

            try
            {
                OracleCommand lCmd = CreateStoredProcedureCommand(lConn, cProcAuthAdd);

                AddInputParameter(lCmd, pPartyId, IdParam, tmpProfileId);
                // The enum is converted to its database form by ModelDbMappings before binding.
                AddInputParameter(lCmd, pItemType, ItemTypeParam, ModelDbMappings.FormatAuthorizedItemType(itemType));
                AddInputParameter(lCmd, pItemId2, IdParam, tmpItemId2);
                // The authorization value is bound with the same parameter type as counts.
                AddInputParameter(lCmd, pAuth, CountParam, authorization);

                OpenConnectionInternal(lConn);

                lCmd.ExecuteNonQuery();
            }
            catch(IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception exc)
            {
                // Oracle error codes are mapped in order to no-such-id errors naming either the
                // party or the item, depending on which side the code concerns; anything unmatched
                // falls through to the generic handler.
                ModelDbMappings.HandleOracleError(exc, ErrorCode20065, () => ArgumentChecker.ThrowNoSuchId(exc, lParams.partyId));
                ModelDbMappings.HandleOracleError(exc, ObjectNotFoundCode, () => ArgumentChecker.ThrowNoSuchId(exc, lParams.itemId));
                ModelDbMappings.HandleOracleError(exc, ErrorCode20025, () => ArgumentChecker.ThrowNoSuchId(exc, lParams.itemId));
                ModelDbMappings.HandleOracleError(exc, DeleteErrorCode, () => ArgumentChecker.ThrowNoSuchId(exc, lParams.partyId));
                ModelDbMappings.HandleOracleError(exc, ErrorCode20037, () => ArgumentChecker.ThrowNoSuchId(exc, lParams.itemId));
                ModelDbMappings.HandleOracleError(exc, ErrorCode20051, () => ArgumentChecker.ThrowNoSuchId(exc, lParams.partyId));
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                // Releases the connection on every path, including after a mapped error.
                ReleaseConnectionInternal(lConn);
            }
        }


        #endregion      // Authorization functions

        #endregion      // Public interface implementation


    }
}
