/*
 * Maps relationship-type attribute definitions (create, delete, update, attribute type change,
 * reorder and list) onto Oracle stored procedures in the spdm_procs package. The write methods
 * follow the same sequence: build a request object, trace the caller, validate string arguments,
 * require an active transaction, parse string ids to integers, then bind parameters and run the
 * procedure on a fresh connection. Exceptions already of type IceNetRuntimeException or
 * DatabaseImplException pass through unchanged; any other exception is wrapped in a
 * method-specific failure object and offered to ModelDbMappings handlers. The listing method reads
 * a ref cursor into records and needs no transaction.
 */
using System;
using System.Data.OracleClient;
using System.Collections.Generic;
using System.Globalization;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        #region Public Interface Implementation: IDatabase

        /// <summary>
        /// Creates an attribute definition on a relationship type and returns the new id from the
        /// procedure's output parameter as an invariant-culture string.
        /// </summary>
        public void RelTypeCreateAttrDef(string relTypeId,
                                         string attrTypeId,
                                         string name,
                                         string displayName,
                                         string description,
                                         RaltaDor.IceNet.Core.Model.AttrStorageType storageType,
                                         bool isIndexed,
                                         int position,
                                         out string id)
        {
            // The request is filled before validation so that a failure object built in the catch
            // block can carry the caller's relTypeId, attrTypeId and name.
            AttrDefCreateRequest request = new AttrDefCreateRequest();
            request.RelTypeId = relTypeId;
            request.AttrTypeId = attrTypeId;
            request.Name = name;

            TraceCaller();

            // Validate arguments

            ArgumentChecker.RequireArgument("relTypeId", relTypeId, true);

            ArgumentChecker.RequireArgument("attrTypeId", attrTypeId, true);

            ArgumentChecker.RequireArgument("name", name, true);

            ArgumentChecker.RequireArgument("displayName", displayName, true);

            ArgumentChecker.RequireArgument("description", description);

            // The transaction check and the integer parsing both come before CreateConnection, so
            // a missing transaction or a badly formatted id fails without taking a connection.
            RequireActiveTransaction();

            // Initialize

            int iRelTypeId = ModelDbMappings.ParseIntOrNotify(relTypeId, ArgumentChecker.RelTypeIdFormat);

            int iAttrTypeId = ModelDbMappings.ParseIntOrNotify(attrTypeId, ArgumentChecker.AttrTypeIdFormat);

            // Gives the out parameter a value before the try block, so it is assigned on every
            // path that returns; it stays "" unless the procedure completes and the cast succeeds.
            id = "";

            OracleConnection conn = CreateConnection();

            try
            {
                OracleCommand cmd;

                cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_reltype_attrdef_create");

                AddInputParameter(cmd, "p_reltypeid", IdParam, iRelTypeId);

                AddInputParameter(cmd, "p_attrtypeid", IdParam, iAttrTypeId);

                AddInputParameter(cmd, "p_name", NameParam, name);

                AddInputParameter(cmd, "p_dispname", DisplayNameParam, displayName);

                AddInputParameter(cmd, "p_descr", DescriptionParam, description);

                // The enum is converted through ModelDbMappings.FormatAttrStorageType rather than
                // bound directly, so the database receives the mapped storage form.
                AddInputParameter(cmd, "p_storagetype", StorageTypeParam, ModelDbMappings.FormatAttrStorageType(storageType));

                // The flag is bound as a number: true is sent as 1 and false as 0.
                AddInputParameter(cmd, "p_is_indexed", FlagParam, isIndexed ? 1 : 0);

                // The position is passed through unchanged; no range check is made on it in this
                // method.
                AddInputParameter(cmd, "p_pos", PositionParam, position);

                OracleParameter p;

                // The output parameter must be added before execution; its Value is only read
                // after ExecuteNonQuery returns.
                p = AddOutputParameter(cmd, "p_id", IdParam);

                // The connection is opened only after every parameter is bound, so an error while
                // building the command never opens it.
                OpenConnectionInternal(conn);

                cmd.ExecuteNonQuery();

                // The output value is cast to int and formatted with the invariant culture, so an
                // output of 1234 becomes "1234", with no group separators.
                id = ((int)p.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException)
            {
                // Exceptions of these two types are rethrown as they are, so they never reach the
                // generic mapping below.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other error is wrapped with the request and passed to the HandleOracleError
                // calls in turn, each paired with one error code and the matching handler on the
                // failure object; HandleDatabaseException comes last.
                CreateAttrDefFailure failure = new CreateAttrDefFailure();
                failure.Request = request;
                failure.Error = ex;
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20017, failure.OnCode20017);
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20002, failure.OnCode20002);
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20014, failure.OnCode20014);
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                // Runs on every exit, including the rethrow paths, so the connection from
                // CreateConnection is always handed back.
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Deletes one attribute definition from a relationship type; the first argument is the
        /// relationship type id and is parsed with the relationship type id format.
        /// </summary>
        public void RelTypeDeleteAttrDef(string id,
                                         string attrDefId)
        {
            AttrDefDeleteRequest request = new AttrDefDeleteRequest();
            request.RelTypeId = id;
            request.AttrDefId = attrDefId;

            TraceCaller();

            // Validate arguments

            ArgumentChecker.RequireArgument("id", id, true);

            RequireActiveTransaction();

            // Initialize

            int iId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.RelTypeIdFormat);

            // attrDefId is parsed here with the attribute definition id format; of the two ids,
            // only the relationship type id goes through RequireArgument above.
            int iAttrDefId = ModelDbMappings.ParseIntOrNotify(attrDefId, ArgumentChecker.AttrDefIdFormat);

            OracleConnection conn = CreateConnection();

            try
            {
                OracleCommand cmd;

                cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_reltype_attrdef_delete");

                AddInputParameter(cmd, "p_reltypeid", IdParam, iId);

                AddInputParameter(cmd, "p_attrdefid", IdParam, iAttrDefId);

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
                // Codes 20017 and AttrFailureCode are checked here; the failure object carries
                // both ids from the request.
                DeleteAttrDefFailure2 failure = new DeleteAttrDefFailure2();
                failure.Request = request;
                failure.Error = ex;
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20017, failure.OnCode20017);
                ModelDbMappings.HandleOracleError(failure.Error, AttrFailureCode, failure.OnCode20013);
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Updates an attribute definition's name, display name, description, storage type and
        /// index flag; its position and attribute type are changed by separate methods.
        /// </summary>
        public void RelTypeUpdateAttrDef(string attrDefId,
                                         string name,
                                         string displayName,
                                         string description,
                                         RaltaDor.IceNet.Core.Model.AttrStorageType storageType,
                                         bool isIndexed)
        {
            AttrDefUpdateRequest request = new AttrDefUpdateRequest();
            request.AttrDefId = attrDefId;
            request.Name = name;

            TraceCaller();

            // Validate arguments

            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);

            // name and displayName are checked with the same true flag as the id, while
            // description is checked without that flag, as in the create method.
            ArgumentChecker.RequireArgument("name", name, true);

            ArgumentChecker.RequireArgument("displayName", displayName, true);

            ArgumentChecker.RequireArgument("description", description);

            RequireActiveTransaction();

            // Initialize

            int iAttrDefId = ModelDbMappings.ParseIntOrNotify(attrDefId, ArgumentChecker.AttrDefIdFormat);

            OracleConnection conn = CreateConnection();

            try
            {
                OracleCommand cmd;

                cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_reltype_attrdef_update");

                AddInputParameter(cmd, "p_attrdefid", IdParam, iAttrDefId);

                AddInputParameter(cmd, "p_name", NameParam, name);

                AddInputParameter(cmd, "p_dispname", DisplayNameParam, displayName);

                AddInputParameter(cmd, "p_descr", DescriptionParam, description);

                AddInputParameter(cmd, "p_storagetype", StorageTypeParam, ModelDbMappings.FormatAttrStorageType(storageType));

                AddInputParameter(cmd, "p_is_indexed", FlagParam, isIndexed ? 1 : 0);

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
                UpdateAttrDefFailure2 failure = new UpdateAttrDefFailure2();
                failure.Request = request;
                failure.Error = ex;
                // Unlike create and delete, this update path does not check ErrorCode20017; it
                // checks AttrFailureCode and then ErrorCode20014.
                ModelDbMappings.HandleOracleError(failure.Error, AttrFailureCode, failure.OnCode20013);
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20014, failure.OnCode20014);
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Switches an existing attribute definition to another attribute type; both ids are
        /// required and both are parsed before a connection is taken.
        /// </summary>
        public void RelTypeChangeAttrDefAttrType(string attrDefId,
                                                 string attrTypeId)
        {
            AttrDefTypeChangeRequest request = new AttrDefTypeChangeRequest();
            request.AttrDefId = attrDefId;
            request.AttrTypeId = attrTypeId;

            TraceCaller();

            // Validate arguments

            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);
            ArgumentChecker.RequireArgument("attrTypeId", attrTypeId, true);

            RequireActiveTransaction();

            // Initialize

            int iAttrDefId = ModelDbMappings.ParseIntOrNotify(attrDefId, ArgumentChecker.AttrDefIdFormat);
            int iAttrTypeId = ModelDbMappings.ParseIntOrNotify(attrTypeId, ArgumentChecker.AttrTypeIdFormat);

            OracleConnection conn = CreateConnection();

            try
            {
                OracleCommand cmd;

                cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_reltype_attrdef_chatp");

                AddInputParameter(cmd, "p_attrdefid", IdParam, iAttrDefId);

                AddInputParameter(cmd, "p_attrtypeid", IdParam, iAttrTypeId);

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
                // The failure object gets the request with both the definition id and the new
                // attribute type id.
                TypeChangeFailure failure = new TypeChangeFailure();
                failure.Request = request;
                failure.Error = ex;
                ModelDbMappings.HandleOracleError(failure.Error, AttrFailureCode, failure.OnCode20013);
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20002, failure.OnCode20002);
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Moves an attribute definition to a new position; the request records only the definition
        /// id, not the position.
        /// </summary>
        public void RelTypeSetAttrDefPos(string attrDefId,
                                         int position)
        {
            AttrDefPositionRequest request = new AttrDefPositionRequest();
            request.AttrDefId = attrDefId;

            TraceCaller();

            // Validate arguments

            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);

            RequireActiveTransaction();

            // Initialize

            int iAttrDefId = ModelDbMappings.ParseIntOrNotify(attrDefId, ArgumentChecker.AttrDefIdFormat);

            OracleConnection conn = CreateConnection();

            try
            {
                OracleCommand cmd;

                cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_reltype_attrdef_setpos");

                AddInputParameter(cmd, "p_attrdefid", IdParam, iAttrDefId);

                // The position is bound as given, with no range or sign check in this method.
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
                PositionFailure failure = new PositionFailure();
                failure.Request = request;
                failure.Error = ex;
                ModelDbMappings.HandleOracleError(failure.Error, AttrFailureCode, failure.OnCode20013);
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Lists attribute definitions, each with its attribute type details, from the ref cursor
        /// returned by the list procedure.
        /// </summary>
        public void RelTypeGetAttrDefs(string id,
                                       out RelAttrDefRecord[] aAttrDefs)
        {
            TraceCaller();

            // Validate arguments

            ArgumentChecker.RequireArgument("id", id, false);

            // Initialize

            int iId = String.IsNullOrEmpty(id) ? -1 : ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.RelTypeIdFormat);

            // This name must match the cursor parameter of the stored procedure, because the
            // reader is opened from that output cursor.
            const string CursorId = "io_cursor";

            List<RaltaDor.IceNet.Core.Database.Implementation.RelAttrDefRecord> cc = new List<RaltaDor.IceNet.Core.Database.Implementation.RelAttrDefRecord>();

            OracleConnection conn = CreateConnection();

            try
            {
                OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_reltype_atrdf_getlist");

                AddInputParameter(cmd, "p_id", IdParam, iId);

                // The cursor is bound as an output parameter; ExecuteReader then returns its rows.
                AddOutputParameter(cmd, CursorId, CursorParam);

                OpenConnectionInternal(conn);

                // The reader is disposed by the using block before the finally block releases the
                // connection.
                using (OracleDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        // Each row is read by column position, so the cursor must return columns 0
                        // to 15 in exactly this order.
                        RelAttrDefRecord r = new RelAttrDefRecord();

                        r.RelTypeId = rdr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        r.AttrTypeId = rdr.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        r.Id = rdr.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                        r.Name = rdr.GetString(3);
                        r.DisplayName = rdr.GetString(4);
                        // Columns 5, 11, 13 and 14 may be NULL, and those become empty strings;
                        // the other columns are read directly.
                        r.Description = rdr.IsDBNull(5) ? "" : rdr.GetString(5);
                        // TrimEnd(null) removes trailing whitespace, so a storage type value
                        // returned with trailing spaces is parsed as if they were not there.
                        r.StorageType = ModelDbMappings.ParseAttrStorageType(rdr.GetString(6).TrimEnd(null));
                        r.IsIndexed = rdr.GetInt32(7) != 0;
                        r.Position = rdr.GetInt32(8);

                        // The attribute type id is copied from the value already read in column 1
                        // rather than read again.
                        r.AttrType.Id = r.AttrTypeId;
                        r.AttrType.Name = rdr.GetString(9);
                        r.AttrType.DisplayName = rdr.GetString(10);
                        r.AttrType.Description = rdr.IsDBNull(11) ? "" : rdr.GetString(11);
                        // The value type gets the same trailing-whitespace trimming as the storage
                        // type before ModelDbMappings parses it.
                        r.AttrType.ValueType = ModelDbMappings.ParseAttrValueType(rdr.GetString(12).TrimEnd(null));
                        r.AttrType.Uom = rdr.IsDBNull(13) ? "" : rdr.GetString(13);
                        r.AttrType.RangeSpec = rdr.IsDBNull(14) ? "" : rdr.GetString(14);
                        r.AttrType.PackageId = rdr.GetInt32(15).ToString(CultureInfo.InvariantCulture);

                        cc.Add(r);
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
            catch (Exception ex)
            {
                // This path has no failure object, so only the general database exception mapping
                // is applied.
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }

            // The array is built after the finally block, so a cursor with no rows gives an empty
            // array rather than null.
            aAttrDefs = cc.ToArray();
        }

        #endregion
    }
}
