/*
 * Wraps stored procedures in the spdm_procs package: one reads a relation-type attribute
 * definition, the rest create, delete, update, touch, move and reposition folders. Each method
 * checks its arguments, turns string ids into integers, binds a stored-procedure command on a new
 * connection, opens the connection only after binding and runs it with ExecuteNonQuery, reading
 * results from output parameters. IceNetRuntimeException and DatabaseImplException are rethrown
 * unchanged. Other exceptions are first tested against specific Oracle error codes, then passed to
 * the general handler. Every folder method requires an active transaction; the attribute lookup
 * does not.
 */
using System;
using System.Data.OracleClient;
using System.Globalization;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Toolbox;

namespace App.Data
{
    public partial class OracleDatabase
    {
        /// <summary>
        /// Looks up one attribute definition by id and fills sAttrDef with its own columns plus
        /// those of its attribute type. When nothing is found, sAttrDef is still a default record
        /// rather than null, so callers can read it without a null check.
        /// </summary>
        public void RelTypeGetAttrDef(
            string attrDefId,
            out bool isFound,
            out RelAttrDefRecord sAttrDef)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);

            // Both out values are set before the early return below, which leaves the method
            // without touching the database.
            isFound = false;
            sAttrDef = new RelAttrDefRecord(); // default;

            int nAttrDefId;

            // A non-numeric id such as "abc" is not an error here: the method returns with isFound
            // false and opens no connection.
            if (!ModelDbMappings.TryParseInt(attrDefId, out nAttrDefId))
            {
                return;
            }

            OracleConnection conn = CreateConnection();

            try
            {
                var cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_reltype_atrdf_getdt");

                // The input parameter is kept because Id is later read back from its Value, which
                // holds nAttrDefId.
                var pAdId = AddInputParameter(cmd, "p_adid", IdParam, nAttrDefId);

                var pRelTypeId = AddOutputParameter(cmd, "p_reltypeid", IdParam);
                var pName = AddOutputParameter(cmd, "p_name", NameParam);
                var pDisplayName = AddOutputParameter(cmd, "p_dispname", DisplayNameParam);
                var pDescription = AddOutputParameter(cmd, "p_descr", DescriptionParam);
                var pStorageType = AddOutputParameter(cmd, "p_storagetype", StorageTypeParam);
                var pIsIndexed = AddOutputParameter(cmd, "p_is_indexed", FlagParam);
                var pPosition = AddOutputParameter(cmd, "p_pos", PositionParam);

                // The p_at_* outputs describe the attribute type the definition points to and fill
                // sAttrDef.AttrType.
                var pAtId = AddOutputParameter(cmd, "p_at_id", IdParam);
                var pAtName = AddOutputParameter(cmd, "p_at_name", NameParam);
                var pAtDisplayName = AddOutputParameter(cmd, "p_at_dispname", DisplayNameParam);
                var pAtDescription = AddOutputParameter(cmd, "p_at_descr", DescriptionParam);
                var pAtValueType = AddOutputParameter(cmd, "p_at_valtype", ValueTypeParam);
                var pAtUom = AddOutputParameter(cmd, "p_at_uom", UomParam);
                var pAtRangeSpec = AddOutputParameter(cmd, "p_at_rangespec", RangeSpecParam);
                var pAtPackId = AddOutputParameter(cmd, "p_at_packid", IdParam);

                // Opening happens only after every parameter is bound, so the connection is held
                // for as short a time as possible.
                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();

                // A DBNull p_name is the only not-found signal. When found, ids, names, storage
                // type, flag and position are cast directly without DBNull checks.
                isFound = !Convert.IsDBNull(pName.Value);

                if (isFound)
                {
                    // Invariant culture keeps the text form stable, e.g. 1234 becomes "1234" with
                    // no group separator whatever the thread culture.
                    sAttrDef.Id = ((int) pAdId.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrDef.RelTypeId = ((int) pRelTypeId.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrDef.AttrTypeId = ((int) pAtId.Value).ToString(CultureInfo.InvariantCulture);

                    sAttrDef.Name = (string) pName.Value;
                    sAttrDef.DisplayName = (string) pDisplayName.Value;
                    // Nullable text columns (descriptions, uom, range spec) become "" instead of
                    // null.
                    sAttrDef.Description = Convert.IsDBNull(pDescription.Value) ? "" : (string) pDescription.Value;
                    // Trailing spaces are trimmed before ParseAttrStorageType sees the code; the
                    // same is done for the value type below.
                    sAttrDef.StorageType = ModelDbMappings.ParseAttrStorageType(((string) pStorageType.Value).TrimEnd());
                    // Any non-zero flag counts as indexed, e.g. 1 → true, 0 → false.
                    sAttrDef.IsIndexed = ((int) pIsIndexed.Value) != 0;
                    sAttrDef.Position = (int) pPosition.Value;

                    // AttrType.Id receives the same value as AttrTypeId above.
                    sAttrDef.AttrType.Id = ((int) pAtId.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrDef.AttrType.Name = (string) pAtName.Value;
                    sAttrDef.AttrType.DisplayName = (string) pAtDisplayName.Value;
                    sAttrDef.AttrType.Description = Convert.IsDBNull(pAtDescription.Value)
                                                        ? ""
                                                        : (string) pAtDescription.Value;
                    sAttrDef.AttrType.ValueType = ModelDbMappings.ParseAttrValueType(((string) pAtValueType.Value).TrimEnd());
                    sAttrDef.AttrType.Uom = Convert.IsDBNull(pAtUom.Value) ? "" : (string) pAtUom.Value;
                    sAttrDef.AttrType.RangeSpec = Convert.IsDBNull(pAtRangeSpec.Value) ? "" : (string) pAtRangeSpec.Value;
                    sAttrDef.AttrType.PackageId = ((int) pAtPackId.Value).ToString(CultureInfo.InvariantCulture);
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
            catch (Exception ex)
            {
                // Only exceptions not already of the two runtime types reach
                // HandleDatabaseException.
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                // Runs on success and on every exception path, so the connection is released even
                // when a handler throws.
                ReleaseConnectionInternal(conn);
            }
        }


        /// <summary>
        /// Creates a folder under parentId, stamped with the session user and timestamp, and
        /// returns the new numeric id as a string.
        /// </summary>
        public void FolderCreate(
            string parentId,
            string name,
            string description,
            out string id)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("parentId", parentId, true);
            ArgumentChecker.RequireArgument("name", name, true);
            ArgumentChecker.RequireArgument("description", description);
            RequireActiveTransaction();

            // id stays "" unless the procedure completes and its output is read.
            id = "";

            // The numeric parent id is what gets bound to p_parentid.
            var nparentId = ModelDbMappings.ParseId(parentId, ArgumentChecker.NonNullCheck);


            OracleConnection conn = CreateConnection();

            try
            {
                var cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_folder_create");

                AddInputParameter(cmd, "p_name", ColumnDefinition04, name);
                AddInputParameter(cmd, "p_descr", DescriptionParam, description);
                AddInputParameter(cmd, "p_parentid", IdParam, nparentId);
                // Session2 supplies the user and time recorded with the change; the same pair is
                // bound by FolderUpdate and FolderTouch.
                AddInputParameter(cmd, "p_userid", IdParam, Session2.UserId);
                AddInputParameter(cmd, "p_timestamp", DateParam, Session2.Timestamp);

                var pId = AddOutputParameter(cmd, "p_id", IdParam);

                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();

                // The new id comes back as an int output and is formatted with invariant culture,
                // e.g. 57 → "57".
                id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Error codes are tried in order: 20066 gives the duplicate-folder message with
                // the requested name, 20022 the move-into-subfolder message, and anything else
                // goes to the general handler. Each lambda builds its message only if its code
                // matches.
                ModelDbMappings.HandleOracleError(ex, ErrorCode20066, () => Resources.ExceptionMessages.e20066_Create_Folder_Doublet.F(name));
                ModelDbMappings.HandleOracleError(ex, ErrorCode20022, () => Resources.ExceptionMessages.e20022_Move_Folder_In_Subfolder);
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Deletes the folder with the given id inside the active transaction.
        /// </summary>
        public void FolderDelete(string id)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            RequireActiveTransaction();
            // The parsed value is not kept; p_id below is bound to the id string as passed.
            ModelDbMappings.ParseId(id, ArgumentChecker.NonNullCheck);

            OracleConnection conn = CreateConnection();

            try
            {
                var cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_folder_delete");

                AddInputParameter(cmd, "p_id", IdParam, id);

                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // 20025 maps to the folder-not-empty message and 20046 to the special-folder
                // message before the general handler.
                ModelDbMappings.HandleOracleError(ex, ErrorCode20025, () => Resources.ExceptionMessages.e20025_Delete_Folder_NotEmpty);
                ModelDbMappings.HandleOracleError(ex, ErrorCode20046, () => Resources.ExceptionMessages.e20046_Delete_Folder_Special);
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Changes a folder's name and description and records the session user and timestamp.
        /// </summary>
        public void FolderUpdate(
            string id,
            string name,
            string description)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            ArgumentChecker.RequireArgument("name", name, true);
            ArgumentChecker.RequireArgument("description", description);
            RequireActiveTransaction();
            
            // Parsing happens before a connection is created, so a bad id costs no database round
            // trip.
            var nid = ModelDbMappings.ParseId(id, ArgumentChecker.NonNullCheck);

            OracleConnection conn = CreateConnection();

            try
            {
                var cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_folder_update");

                AddInputParameter(cmd, "p_id", IdParam, nid);
                AddInputParameter(cmd, "p_name", ColumnDefinition04, name);
                AddInputParameter(cmd, "p_descr", DescriptionParam, description);
                AddInputParameter(cmd, "p_userid", IdParam, Session2.UserId);
                AddInputParameter(cmd, "p_timestamp", DateParam, Session2.Timestamp);

                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // 20066 reports the new name as a duplicate; 20025 maps to the not-empty message.
                ModelDbMappings.HandleOracleError(ex, ErrorCode20066, () => Resources.ExceptionMessages.e20066_Create_Folder_Doublet.F(name));
                ModelDbMappings.HandleOracleError(ex, ErrorCode20025, () => Resources.ExceptionMessages.e20025_Delete_Folder_NotEmpty);
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Binds only the folder id with the session user and timestamp, so the procedure gets no
        /// name or description to change.
        /// </summary>
        public void FolderTouch(string id)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            RequireActiveTransaction();
            
            var nId = ModelDbMappings.ParseId(id, ArgumentChecker.NonNullCheck);

            OracleConnection conn = CreateConnection();

            try
            {
                var cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_folder_touch");

                AddInputParameter(cmd, "p_id", IdParam, nId);
                AddInputParameter(cmd, "p_userid", IdParam, Session2.UserId);
                AddInputParameter(cmd, "p_timestamp", DateParam, Session2.Timestamp);

                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // For 20066 the message is built from a literal format string with the folder id
                // instead of a resource.
                ModelDbMappings.HandleOracleError(ex, ErrorCode20066, () => "Error Touch folder {0}".F(id));
                ModelDbMappings.HandleOracleError(ex, ErrorCode20025, () => Resources.ExceptionMessages.e20025_Delete_Folder_NotEmpty);
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Moves a folder under a new parent; unlike create and update, no user or timestamp is
        /// passed.
        /// </summary>
        public void FolderMove(
            string id,
            string parentId)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            ArgumentChecker.RequireArgument("parentId", parentId, true);
            RequireActiveTransaction();
            
            var nId = ModelDbMappings.ParseId(id, ArgumentChecker.NonNullCheck);
            // Both ids are parsed before any connection is made.
            var nParentId = ModelDbMappings.ParseId(parentId, ArgumentChecker.NonNullCheck);


            OracleConnection conn = CreateConnection();

            try
            {
                var cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_folder_move");

                AddInputParameter(cmd, "p_id", IdParam, nId);
                AddInputParameter(cmd, "p_newparentid", IdParam, nParentId);

                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleOracleError(ex, ErrorCode20025, () => Resources.ExceptionMessages.e20025_Delete_Folder_NotEmpty);
                // 20022 maps to the move-into-subfolder message; 20025 maps to the not-empty
                // message; others go to the general handler.
                ModelDbMappings.HandleOracleError(ex, ErrorCode20022, () => Resources.ExceptionMessages.e20022_Move_Folder_In_Subfolder);
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Sets a folder's position. The int is passed through unchecked, so any range rule is left
        /// to the procedure.
        /// </summary>
        public void FolderSetPos(
            string id,
            int position)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            RequireActiveTransaction();

            var nId = ModelDbMappings.ParseId(id, ArgumentChecker.NonNullCheck);


            OracleConnection conn = CreateConnection();

            try
            {
                var cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_folder_setpos");

                AddInputParameter(cmd, "p_id", IdParam, nId);
                // PositionParam is the same parameter definition used to read p_pos in
                // RelTypeGetAttrDef.
                AddInputParameter(cmd, "p_pos", PositionParam, position);

                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Only 20025 gets a specific message here; every other failure goes to
                // HandleDatabaseException.
                ModelDbMappings.HandleOracleError(ex, ErrorCode20025, () => Resources.ExceptionMessages.e20025_Delete_Folder_NotEmpty);
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }
    }
}
