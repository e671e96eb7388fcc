/*
 * Object-type maintenance and attribute-type lookups for the Oracle-backed database, each done
 * through stored procedures in the spdm_procs package. Every public method checks its string
 * arguments, parses the ids to integers where it binds them, opens a connection made just for that
 * call and releases it in finally. The write methods first require an active transaction, and
 * create, delete and both inheritance methods also register a write pre-commit action. Provider
 * failures are handed to ModelDbMappings, which is given error codes paired with specific
 * DatabaseImplException factories before the generic handler runs.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Globalization;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        /// <summary>
        /// Collects every object attribute definition and every relation attribute definition that
        /// uses the given attribute type. It runs two procedures one after the other on the same
        /// open connection, and the results come back as two arrays through out parameters.
        /// </summary>
        public void AttrTypeWhereUsedList(string id, out ObjAttrDefRecord[] aObjAttrDefs, out RelAttrDefRecord[] aRelAttrDefs)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);

            // The procedures take a numeric id, so a non-numeric id is rejected here against the
            // attribute-type id format before any connection is created.
            var intId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.AttrTypeIdFormat);

            var foundObjAttrDefs = new List<ObjAttrDefRecord>();
            var foundRelAttrDefs = new List<RelAttrDefRecord>();

            // The connection is created outside the try but opened inside it, so a failed open
            // still reaches the finally that releases it.
            var connection = CreateConnection();

            try
            {
                OpenConnectionInternal(connection);

                var cmd = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_attrtype_wul");

                AddInputParameter(cmd, "p_id", IdParam, intId);
                // The procedure hands back its rows through the io_cursor output; the returned
                // parameter object is not read again, but the parameter has to be registered for
                // the call.
                var outCursorParameter = AddOutputParameter(cmd, "io_cursor", CursorParam);

                // Columns are read by position: 0 object type id, 1 attribute type id, 2
                // definition id, 3 name, 4 display name, 5 optional description, 6 storage type
                // code, 7 indexed flag. Disposing the reader at the end of this using frees the
                // connection for the second command.
                using (var reader = cmd.ExecuteReader())
                {
                    while(reader.Read())
                    {
                        var record = new ObjAttrDefRecord();

                        // Integer ids are turned into strings with the invariant culture, so the
                        // text does not depend on the thread's culture settings.
                        record.ObjTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        record.AttrTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);

                        record.Id = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);

                        record.Name = reader.GetString(3);
                        record.DisplayName = reader.GetString(4);
                        // A NULL description becomes the empty string, so callers never get null
                        // here.
                        record.Description = reader.IsDBNull(5) ? "" : reader.GetString(5);

                        // Trailing whitespace is trimmed before parsing, so a padded value such as
                        // "X   " maps the same way as "X".
                        record.StorageType = ModelDbMappings.ParseAttrStorageType(reader.GetString(6).TrimEnd());

                        // Any non-zero value counts as indexed: 1 gives true and 0 gives false.
                        record.IsIndexed = (reader.GetInt32(7) != 0);

                        foundObjAttrDefs.Add(record);
                    }
                }

                // The second procedure returns the same column layout, keyed by relation type
                // instead of object type, and its rows are read into RelAttrDefRecord.
                var cmd2 = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_attrtype_wul_r");

                AddInputParameter(cmd2, "p_id", IdParam, intId);
                var outCursorParameter2 = AddOutputParameter(cmd2, "io_cursor", CursorParam);

                using (var reader = cmd2.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var record = new RelAttrDefRecord();

                        record.RelTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        record.AttrTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);

                        record.Id = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);

                        record.Name = reader.GetString(3);
                        record.DisplayName = reader.GetString(4);
                        record.Description = reader.IsDBNull(5) ? "" : reader.GetString(5);

                        record.StorageType = ModelDbMappings.ParseAttrStorageType(reader.GetString(6).TrimEnd());

                        record.IsIndexed = (reader.GetInt32(7) != 0);

                        foundRelAttrDefs.Add(record);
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
            catch (Exception e)
            {
                // If this handler returns instead of throwing, control carries on past the
                // finally, and the out arrays then hold whatever rows were read before the
                // failure.
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            // Each out array is built from its list, so an attribute type that is used nowhere
            // gives two empty arrays rather than null.
            aObjAttrDefs = foundObjAttrDefs.ToArray();
            aRelAttrDefs = foundRelAttrDefs.ToArray();
        }

        /// <summary>
        /// Creates an object type in the given package and returns its new numeric id as a string
        /// through the id out parameter.
        /// </summary>
        public void ObjTypeCreate(string name, string displayName, string description, bool isAbstract, bool isBulk, string packId, bool isExtended, out string id)
        {
            #region Check input
            TraceCaller();
            ArgumentChecker.RequireArgument("name", name, true);
            ArgumentChecker.RequireArgument("displayName", displayName, true);
            ArgumentChecker.RequireArgument("description", (object)description);
            // The object overload only checks that the description is present, so an empty
            // description is accepted while name, display name and packId are checked more
            // strictly.
            ArgumentChecker.RequireArgument("packId", packId, true);

            RequireActiveTransaction();
            RegisterPreCommitAction(AccessMode.Write);
            #endregion

            #region Out params
            // The out parameter is given a value before the try, so if the error handling returns
            // without throwing, id comes back as "".
            id = "";
            #endregion

            #region Map database-independent params
            ModelDbMappings.ParseIntOrNotify(packId, ArgumentChecker.ResolveRoleKey);
            #endregion

            var connection = CreateConnection();

            try
            {
                #region Database Operation
                var cmd = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_objtype_create");

                AddInputParameter(cmd, "p_name", NameParam, name);
                AddInputParameter(cmd, "p_dispname", DisplayNameParam, displayName);
                AddInputParameter(cmd, "p_descr", DescriptionParam, description);
                // Booleans are bound as 1 or 0 flags, because the procedure parameters are
                // numeric.
                AddInputParameter(cmd, "p_is_abstract", FlagParam, isAbstract ? 1 : 0);
                AddInputParameter(cmd, "p_is_bulk", FlagParam, isBulk ? 1 : 0);
                AddInputParameter(cmd, "p_packid", IdParam, packId);
                AddInputParameter(cmd, "p_is_extended", FlagParam, isExtended ? 1 : 0);
                var idParameter = AddOutputParameter(cmd, "p_id", IdParam);

                // Here all the parameters are bound before the connection is opened, so nothing is
                // opened if building the command fails.
                OpenConnectionInternal(connection);

                cmd.ExecuteNonQuery();

                // The output value is unboxed as Int32 and formatted with the invariant culture; a
                // returned 42 becomes "42".
                id = Convert.ToString((Int32)idParameter.Value, CultureInfo.InvariantCulture);
                #endregion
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
                // For this procedure, ErrorCode20005 maps to a missing object type detail and
                // DeleteErrorCode to a name that already exists, each naming the type. The lambdas
                // mean an exception object is only built if the handler invokes the factory.
                ModelDbMappings.HandleOracleError(e, ErrorCode20005, () => new DatabaseImplException(ErrorCodes.NoDetailsForObjectType1CouldBeFoundInDb, new ExceptionDetailArg(name)));
                ModelDbMappings.HandleOracleError(e, DeleteErrorCode, () => new DatabaseImplException(ErrorCodes.InstanceOfObjectType1AlreadyExists, new ExceptionDetailArg(name)));
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Deletes one object type by its id, with no out value.
        /// </summary>
        public void ObjTypeDelete(string id)
        {
            #region Check input
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);

            RequireActiveTransaction();
            RegisterPreCommitAction(AccessMode.Write);
            #endregion

            #region Map database-independent params
            // The id is parsed before the connection is created, so a malformed id never reaches
            // the database.
            var intId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ObjTypeIdFormat);
            #endregion

            var connection = CreateConnection();

            try
            {
                #region Database Operation
                var cmd = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_objtype_delete");

                AddInputParameter(cmd, "p_id", IdParam, intId);
                
                OpenConnectionInternal(connection);

                cmd.ExecuteNonQuery();
                #endregion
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
                // ErrorCode20006 from the delete procedure means the type still has instances or
                // attribute values; the message carries the caller's id string.
                ModelDbMappings.HandleOracleError(e, ErrorCode20006, () => new DatabaseImplException(ErrorCodes.ObjectType1StillHasInstancesNowExistsAndOrHasAttributeValues, new ExceptionDetailArg(id)));

                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Changes the name, display name, description and the three flags of an existing object
        /// type. Unlike create and delete, it requires a transaction but registers no pre-commit
        /// action.
        /// </summary>
        public void ObjTypeUpdate(string id, string name, string displayName, string description, bool isAbstract, bool isBulk, bool isExtended)
        {
            #region Check input
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            ArgumentChecker.RequireArgument("name", name, true);
            ArgumentChecker.RequireArgument("displayName", displayName, true);
            ArgumentChecker.RequireArgument("description", (object)description);

            RequireActiveTransaction();
            #endregion

            #region Map database-independent params
            var intId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ObjTypeIdFormat);
            #endregion

            var connection = CreateConnection();

            try
            {
                #region Database Operation
                var cmd = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_objtype_update");

                AddInputParameter(cmd, "p_id", IdParam, intId);
                AddInputParameter(cmd, "p_name", NameParam, name);
                AddInputParameter(cmd, "p_dispname", DisplayNameParam, displayName);
                AddInputParameter(cmd, "p_descr", DescriptionParam, description);
                AddInputParameter(cmd, "p_is_abstract", FlagParam, isAbstract ? 1 : 0);
                AddInputParameter(cmd, "p_is_bulk", FlagParam, isBulk ? 1 : 0);
                AddInputParameter(cmd, "p_is_extended", FlagParam, isExtended ? 1 : 0);

                OpenConnectionInternal(connection);

                cmd.ExecuteNonQuery();
                #endregion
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
                // The same code carries a different meaning per procedure: here 20006 means the
                // new name clashes with an existing type, while 20005 below means the id was not
                // found.
                ModelDbMappings.HandleOracleError(e, ErrorCode20006, () => new DatabaseImplException(ErrorCodes.InstanceOfObjectType1AlreadyExists, new ExceptionDetailArg(name)));

                ModelDbMappings.HandleOracleError(e, ErrorCode20005, () => new DatabaseImplException(ErrorCodes.NoObjectTypeWithIdObjectTypeIdWasFoundInTheDatabase, new ExceptionDetailArg(id)));

                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Moves an object type into another package; both ids are parsed to integers before
        /// binding.
        /// </summary>
        public void ObjTypeMoveToPackage(string id, string packId)
        {
            #region Check input
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            ArgumentChecker.RequireArgument("packId", packId, true);

            RequireActiveTransaction();
            #endregion

            #region Map database-independent params
            var intId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ObjTypeIdFormat);
            // The package id is checked with the ResolveRoleKey format, the same check
            // ObjTypeCreate applies to packId.
            var intPackId = ModelDbMappings.ParseIntOrNotify(packId, ArgumentChecker.ResolveRoleKey);
            #endregion

            var connection = CreateConnection();

            try
            {
                #region Database Operation
                var cmd = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_objtype_movetopack");

                AddInputParameter(cmd, "p_id", IdParam, intId);
                AddInputParameter(cmd, "p_packid", IdParam, intPackId);

                OpenConnectionInternal(connection);

                cmd.ExecuteNonQuery();
                #endregion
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
                // For the move, 20006 reports the object type id as not found and DeleteErrorCode
                // reports the package id as not found, each message naming the input that failed.
                ModelDbMappings.HandleOracleError(e, ErrorCode20006, () => new DatabaseImplException(ErrorCodes.NoObjectTypeWithIdObjectTypeIdWasFoundInTheDatabase, new ExceptionDetailArg(id)));

                ModelDbMappings.HandleOracleError(e, DeleteErrorCode, () => new DatabaseImplException(ErrorCodes.NoPackId1WasFoundInTheDatabase, new ExceptionDetailArg(packId)));

                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Records that subtypeId inherits directly from supertypeId. Both ids must parse as
        /// object-type ids.
        /// </summary>
        public void ObjTypeCreateInherit(string supertypeId, string subtypeId)
        {
            #region Check input
            TraceCaller();
            ArgumentChecker.RequireArgument("supertypeId", supertypeId, true);
            ArgumentChecker.RequireArgument("subtypeId", subtypeId, true);

            RequireActiveTransaction();
            RegisterPreCommitAction(AccessMode.Write);
            #endregion

            #region Map database-independent params
            var intSupertypeId = ModelDbMappings.ParseIntOrNotify(supertypeId, ArgumentChecker.ObjTypeIdFormat);
            var intSubtypeId = ModelDbMappings.ParseIntOrNotify(subtypeId, ArgumentChecker.ObjTypeIdFormat);
            #endregion

            var connection = CreateConnection();

            try
            {
                #region Database Operation
                var cmd = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_inherit_create");

                // The procedure receives the supertype as p_super and the subtype as p_sub, so
                // swapping the two arguments would reverse the relationship.
                AddInputParameter(cmd, "p_super", IdParam, intSupertypeId);
                AddInputParameter(cmd, "p_sub", IdParam, intSubtypeId);

                OpenConnectionInternal(connection);

                cmd.ExecuteNonQuery();
                #endregion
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
                // Three codes are told apart: 20007 for a missing supertype, 20008 for a missing
                // subtype, and 20009 when the supertype already appears in the subtype's lineage.
                // All three are tried before the generic handler.
                ModelDbMappings.HandleOracleError(e, ErrorCode20007, () => new DatabaseImplException(ErrorCodes.NoObjectTypeWithIdObjectTypeIdWasFoundInTheDatabase, new ExceptionDetailArg(supertypeId)));

                ModelDbMappings.HandleOracleError(e, ErrorCode20008, () => new DatabaseImplException(ErrorCodes.NoObjectTypeWithIdObjectTypeIdWasFoundInTheDatabase, new ExceptionDetailArg(subtypeId)));

                ModelDbMappings.HandleOracleError(e, ErrorCode20009, () => new DatabaseImplException(ErrorCodes.IsASubTypeInThisSubtypesLineage, new ExceptionDetailArg(supertypeId), new ExceptionDetailArg(subtypeId)));

                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Removes a direct inheritance link between the two object types. It takes the same
        /// arguments and binding order as ObjTypeCreateInherit.
        /// </summary>
        public void ObjTypeDeleteInherit(string supertypeId, string subtypeId)
        {
            #region Check input
            TraceCaller();
            ArgumentChecker.RequireArgument("supertypeId", supertypeId, true);
            ArgumentChecker.RequireArgument("subtypeId", subtypeId, true);

            RequireActiveTransaction();
            RegisterPreCommitAction(AccessMode.Write);
            #endregion

            #region Map database-independent params
            var intSupertypeId = ModelDbMappings.ParseIntOrNotify(supertypeId, ArgumentChecker.ObjTypeIdFormat);
            var intSubtypeId = ModelDbMappings.ParseIntOrNotify(subtypeId, ArgumentChecker.ObjTypeIdFormat);
            #endregion

            var connection = CreateConnection();

            try
            {
                #region Database Operation
                var cmd = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_inherit_delete");

                AddInputParameter(cmd, "p_super", IdParam, intSupertypeId);
                AddInputParameter(cmd, "p_sub", IdParam, intSubtypeId);

                OpenConnectionInternal(connection);

                cmd.ExecuteNonQuery();
                #endregion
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
                // 20011 means the subtype is not an immediate subtype of the supertype; note that
                // the message arguments put subtypeId first, the reverse of the parameter order.
                ModelDbMappings.HandleOracleError(e, ErrorCode20011, () => new DatabaseImplException(ErrorCodes.IsNotAnImmediateSubtypeOfObjectType1, new ExceptionDetailArg(subtypeId), new ExceptionDetailArg(supertypeId)));

                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                // Releasing in finally returns the connection on success, on rethrow and after the
                // error mapping alike.
                ReleaseConnectionInternal(connection);
            }
        }
    }
}
