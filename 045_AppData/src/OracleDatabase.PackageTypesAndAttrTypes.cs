/*
 * Reads and writes package and attribute-type metadata in Oracle through stored procedures in the
 * spdm_procs package, as part of the partial OracleDatabase class. The five read methods follow
 * the same pattern. Each parses the string id to an integer and passes it as p_id. Each reads rows
 * from the io_cursor output parameter, maps them by column position into record objects, and
 * returns them as an array through an out parameter. The three attribute-type write methods
 * require an active transaction first, and create reads the new key back from an output parameter.
 * Every method creates a connection, builds the command, opens the connection, executes, and
 * releases the connection in a finally block.
 */
using System;
using System.Data.OracleClient;
using System.Collections.Generic;
using System.Globalization;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Log;


namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        /// <summary>
        /// Returns the packages produced by up_spdm_package_dpcy_getlist for one package id. When
        /// the cursor yields no rows the caller gets an empty array, not null, because the array is
        /// built from a list created before the query.
        /// </summary>
        public void PackageGetDependencies(
            string id,
            out PackageRecord[] aTargetPackages)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            // The id is parsed before any connection is created, so a non-numeric id goes through
            // ParseIntOrNotify with the ResolveRoleKey callback without any database work.
            int iProj = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ResolveRoleKey);

            List<PackageRecord> lstPackages =
                new List<PackageRecord>();

            // The connection is created outside the try, so a failure here leaves nothing to
            // release. Everything after it sits inside the try, so the finally block can always
            // release it.
            OracleConnection conn = CreateConnection();
            try {
                OracleCommand cmd =
                    CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_package_dpcy_getlist");
                AddInputParameter(cmd, "p_id", IdParam, iProj);
                // The rows come back through this ref-cursor output parameter. ExecuteReader below
                // iterates that cursor, not a result set of a plain query.
                AddOutputParameter(cmd, "io_cursor", CursorParam);

                // The connection is opened only after the command and all its parameters are
                // built. A failure while building the command never opens it.
                OpenConnectionInternal(conn);
                using (OracleDataReader reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        PackageRecord rec = new PackageRecord();
                        // Columns are read by ordinal, so the stored procedure's column order is
                        // part of this contract. The numeric key is turned into text with the
                        // invariant culture, so its form does not depend on the thread's culture
                        // settings.
                        rec.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        rec.Name = reader.GetString(1);
                        rec.DisplayName = reader.GetString(2);
                        // Only column 3 is guarded against DBNull and mapped to an empty string. A
                        // null in columns 1, 2 or 4 makes GetString throw, which ends up in the
                        // general catch below.
                        rec.Description = (reader.IsDBNull(3)) ? "" : reader.GetString(3);
                        rec.Version = reader.GetString(4);
                        lstPackages.Add(rec);
                    }
                }
            }
            catch (IceNetRuntimeException) {
                throw;
            }
            catch (DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                // Every other exception is handed to HandleDatabaseException. If that call returns
                // instead of throwing, control passes the finally block and the out array receives
                // whatever rows were read before the failure.
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally {
                // Runs on success and on every exception path, including the rethrows, so the
                // connection is released exactly once per call.
                ReleaseConnectionInternal(conn);
            }

            aTargetPackages = lstPackages.ToArray();
        }


        /// <summary>
        /// Same flow and column layout as PackageGetDependencies, but calls
        /// up_spdm_package_getdependent. The two methods share no mapping helper, so a change to
        /// the row layout has to be made in both.
        /// </summary>
        public void PackageGetDependentPackages(
            string id,
            out PackageRecord[] aDependentPackages)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            int iProj = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ResolveRoleKey);

            List<PackageRecord> lstPackages =
                new List<PackageRecord>();

            OracleConnection conn = CreateConnection();
            try {
                OracleCommand cmd =
                    CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_package_getdependent");
                AddInputParameter(cmd, "p_id", IdParam, iProj);
                AddOutputParameter(cmd, "io_cursor", CursorParam);

                OpenConnectionInternal(conn);
                using (OracleDataReader reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        PackageRecord rec = new PackageRecord();
                        rec.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        rec.Name = reader.GetString(1);
                        rec.DisplayName = reader.GetString(2);
                        rec.Description = (reader.IsDBNull(3)) ? "" : reader.GetString(3);
                        rec.Version = reader.GetString(4);
                        lstPackages.Add(rec);
                    }
                }
            }
            catch (IceNetRuntimeException) {
                throw;
            }
            catch (DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally {
                ReleaseConnectionInternal(conn);
            }

            aDependentPackages = lstPackages.ToArray();
        }


        /// <summary>
        /// Returns the attribute types that up_spdm_package_getattrtypes yields for one package id.
        /// Each row has eight columns, and columns 3, 5 and 6 may be null.
        /// </summary>
        public void PackageGetAttrTypes(
            string id,
            out AttrTypeRecord[] aAttrTypes)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            int iPack = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ResolveRoleKey);

            List<AttrTypeRecord> lstAttrTypes =
                new List<AttrTypeRecord>();

            OracleConnection conn = CreateConnection();
            try {
                OracleCommand cmd =
                    CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_package_getattrtypes");
                AddInputParameter(cmd, "p_id", IdParam, iPack);
                AddOutputParameter(cmd, "io_cursor", CursorParam);

                OpenConnectionInternal(conn);
                using (OracleDataReader reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        AttrTypeRecord rec = new AttrTypeRecord();
                        rec.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        rec.Name = reader.GetString(1);
                        rec.DisplayName = reader.GetString(2);
                        rec.Description = (reader.IsDBNull(3)) ? "" : reader.GetString(3);
                        // Trailing blanks are trimmed before ParseAttrValueType sees the value, so
                        // a value padded with spaces on the right is parsed without them.
                        rec.ValueType = ModelDbMappings.ParseAttrValueType(reader.GetString(4).TrimEnd());
                        // A null unit or range spec becomes an empty string, the same as a null
                        // description, so callers never receive null in these fields.
                        rec.Uom = (reader.IsDBNull(5)) ? "" : reader.GetString(5);
                        rec.RangeSpec = (reader.IsDBNull(6)) ? "" : reader.GetString(6);
                        // The owning package key is read from column 7 and formatted like Id, so
                        // both keys come back as invariant-culture digit strings.
                        rec.PackageId = reader.GetInt32(7).ToString(CultureInfo.InvariantCulture);
                        lstAttrTypes.Add(rec);
                    }
                }
            }
            catch (IceNetRuntimeException) {
                throw;
            }
            catch (DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally {
                ReleaseConnectionInternal(conn);
            }

            aAttrTypes = lstAttrTypes.ToArray();
        }


        /// <summary>
        /// Returns the object types from up_spdm_package_getobjtypes for one package id. Only the
        /// description is nullable, and three integer columns become flags.
        /// </summary>
        public void PackageGetObjTypes(
            string id,
            out ObjTypeRecord[] aObjTypes)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            int iPack = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ResolveRoleKey);

            List<ObjTypeRecord> lstObjTypes =
                new List<ObjTypeRecord>();

            OracleConnection conn = CreateConnection();
            try {
                OracleCommand cmd =
                    CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_package_getobjtypes");
                AddInputParameter(cmd, "p_id", IdParam, iPack);
                AddOutputParameter(cmd, "io_cursor", CursorParam);

                OpenConnectionInternal(conn);
                using (OracleDataReader reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        ObjTypeRecord rec = new ObjTypeRecord();
                        rec.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        rec.Name = reader.GetString(1);
                        rec.DisplayName = reader.GetString(2);
                        rec.Description = (reader.IsDBNull(3)) ? "" : reader.GetString(3);
                        // Flags are derived as "not zero": 0 gives false, and any other value,
                        // such as 1 or -1, gives true. A null in these columns makes GetInt32
                        // throw.
                        rec.IsAbstract = reader.GetInt32(4) != 0;
                        rec.IsBulk = reader.GetInt32(5) != 0;
                        rec.PackageId = reader.GetInt32(6).ToString(CultureInfo.InvariantCulture);
                        rec.IsExtended = reader.GetInt32(7) != 0;
                        lstObjTypes.Add(rec);
                    }
                }
            }
            catch (IceNetRuntimeException) {
                throw;
            }
            catch (DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally {
                ReleaseConnectionInternal(conn);
            }

            aObjTypes = lstObjTypes.ToArray();
        }


        /// <summary>
        /// Returns the relationship types from up_spdm_package_getreltypes. Each row carries twelve
        /// columns: the key, the names, three nullable descriptions, then per-end cardinality and
        /// ordering, the package key and an extension flag.
        /// </summary>
        public void PackageGetRelTypes(
            string id,
            out RelTypeRecord[] aRelTypes)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            int iPack = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ResolveRoleKey);

            List<RelTypeRecord> lstRelTypes =
                new List<RelTypeRecord>();

            OracleConnection conn = CreateConnection();
            try {
                OracleCommand cmd =
                    CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_package_getreltypes");
                AddInputParameter(cmd, "p_id", IdParam, iPack);
                AddOutputParameter(cmd, "io_cursor", CursorParam);

                OpenConnectionInternal(conn);
                using (OracleDataReader reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        RelTypeRecord rec = new RelTypeRecord();
                        rec.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        rec.Name = reader.GetString(1);
                        rec.DisplayName = reader.GetString(2);
                        rec.Description = (reader.IsDBNull(3)) ? "" : reader.GetString(3);
                        rec.DescriptionFrom = (reader.IsDBNull(4)) ? "" : reader.GetString(4);
                        rec.DescriptionTo = (reader.IsDBNull(5)) ? "" : reader.GetString(5);
                        // Both cardinality columns are trimmed on the right before parsing, the
                        // same treatment as the value-type column in PackageGetAttrTypes.
                        rec.CardinalityFrom = ModelDbMappings.ParseCardinality(reader.GetString(6).TrimEnd());
                        rec.CardinalityTo = ModelDbMappings.ParseCardinality(reader.GetString(7).TrimEnd());
                        // The ordering flags for each end follow the same non-zero-means-true rule
                        // as the other flags.
                        rec.IsOrderedFrom = reader.GetInt32(8) != 0;
                        rec.IsOrderedTo = reader.GetInt32(9) != 0;
                        rec.PackageId = reader.GetInt32(10).ToString(CultureInfo.InvariantCulture);
                        rec.IsExtended = reader.GetInt32(11) != 0;
                        lstRelTypes.Add(rec);
                    }
                }
            }
            catch (IceNetRuntimeException) {
                throw;
            }
            catch (DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally {
                ReleaseConnectionInternal(conn);
            }

            aRelTypes = lstRelTypes.ToArray();
        }



        /// <summary>
        /// Creates an attribute type under the package given by packId and returns the new key as a
        /// string. Name, displayName and packId are checked with the extra true argument, while
        /// description, uom and rangeSpec are checked without it.
        /// </summary>
        public void AttrTypeCreate(
            string name,
            string displayName,
            string description,
            AttrValueType valueType,
            string uom,
            string rangeSpec,
            string packId,
            out string id)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("name", name, true);
            ArgumentChecker.RequireArgument("displayName", displayName, true);
            ArgumentChecker.RequireArgument("description", description);
            ArgumentChecker.RequireArgument("uom", uom);
            ArgumentChecker.RequireArgument("rangeSpec", rangeSpec);
            ArgumentChecker.RequireArgument("packId", packId, true);
            // Argument checks run first, then the transaction requirement, and only then is packId
            // parsed, so a missing argument is reported before the transaction state.
            RequireActiveTransaction();

            // The out parameter has to be assigned on every normal return. Setting it here means a
            // caller gets an empty string if the error handling below returns without throwing.
            id = "";

            int iPackId = ModelDbMappings.ParseIntOrNotify(packId, ArgumentChecker.ResolveRoleKey);

            OracleConnection conn = CreateConnection();
            try {
                OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_attrtype_create");
                AddInputParameter(cmd, "p_name", NameParam, name);
                AddInputParameter(cmd, "p_dispname", DisplayNameParam, displayName);
                AddInputParameter(cmd, "p_descr", DescriptionParam, description);
                // The enum value is sent as the text produced by FormatAttrValueType, not as its
                // integer value.
                AddInputParameter(cmd, "p_valtype", ValueTypeParam, ModelDbMappings.FormatAttrValueType(valueType));
                AddInputParameter(cmd, "p_uom", UomParam, uom);
                AddInputParameter(cmd, "p_rangespec", RangeSpecParam, rangeSpec);
                AddInputParameter(cmd, "p_packid", IdParam, iPackId);
                // The procedure writes the new key into p_id. That value is readable only after
                // ExecuteNonQuery has run.
                OracleParameter parId = AddOutputParameter(cmd, "p_id", IdParam);

                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();
                // The unboxing cast needs the parameter value to be a boxed int. Any other runtime
                // type makes the cast throw InvalidCastException, which falls into the general
                // catch.
                id = ((int)parId.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException) {
                throw;
            }
            catch (DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                // Each HandleOracleError call gets an error code and a lambda that throws a
                // DatabaseImplException with a specific log event. They are called in order, and
                // HandleDatabaseException is the last call for anything that passes through both.
                ModelDbMappings.HandleOracleError(e, ErrorCode20001,
                    () => throwDatabaseImplException(e, LogEvtDb.CreateRecordFailed, "attribute", name));
                ModelDbMappings.HandleOracleError(e, DeleteErrorCode,
                    () => throwDatabaseImplException(e, LogEvtDb.DbExceptionForOper, "CreateAttrType"));
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally {
                ReleaseConnectionInternal(conn);
            }
        }


        /// <summary>
        /// Deletes one attribute type by key. Unlike the read methods, the transaction check runs
        /// before the id is parsed, and a bad id goes to ReportInvalidId instead of ResolveRoleKey.
        /// </summary>
        public void AttrTypeDelete(string id)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            RequireActiveTransaction();
            int iId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ReportInvalidId);

            OracleConnection conn = CreateConnection();
            try {
                OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_attrtype_delete");
                AddInputParameter(cmd, "p_id", IdParam, iId);

                OpenConnectionInternal(conn);
                // The procedure returns nothing, so success is signalled only by the absence of an
                // exception.
                cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) {
                throw;
            }
            catch (DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                // ErrorCode20002 is mapped to a DeleteRecordFailed event that names the attribute
                // id, and ErrorCode20003 to a generic operation failure for DeleteAttrType.
                ModelDbMappings.HandleOracleError(e, ErrorCode20002,
                    () => throwDatabaseImplException(e, LogEvtDb.DeleteRecordFailed, "attribute", id));
                ModelDbMappings.HandleOracleError(e, ErrorCode20003,
                    () => throwDatabaseImplException(e, LogEvtDb.DbExceptionForOper, "DeleteAttrType"));
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally {
                ReleaseConnectionInternal(conn);
            }
        }


        /// <summary>
        /// Updates the editable fields of an existing attribute type. The value type and package
        /// are not among the parameters, so this method cannot change them.
        /// </summary>
        public void AttrTypeUpdate(
            string id,
            string name,
            string displayName,
            string description,
            string uom,
            string rangeSpec)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            ArgumentChecker.RequireArgument("name", name, true);
            ArgumentChecker.RequireArgument("displayName", displayName, true);
            ArgumentChecker.RequireArgument("description", description);
            ArgumentChecker.RequireArgument("uom", uom);
            ArgumentChecker.RequireArgument("rangeSpec", rangeSpec);
            RequireActiveTransaction();
            // As in AttrTypeDelete, the transaction is required before the id is parsed with the
            // ReportInvalidId callback.
            int iId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ReportInvalidId);

            OracleConnection conn = CreateConnection();
            try {
                OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_attrtype_update");
                AddInputParameter(cmd, "p_id", IdParam, id);
                AddInputParameter(cmd, "p_name", NameParam, name);
                AddInputParameter(cmd, "p_dispname", DisplayNameParam, displayName);
                AddInputParameter(cmd, "p_descr", DescriptionParam, description);
                AddInputParameter(cmd, "p_uom", UomParam, uom);
                AddInputParameter(cmd, "p_rangespec", RangeSpecParam, rangeSpec);

                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) {
                throw;
            }
            catch (DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                // ErrorCode20002 maps to UpdateRecordFailed for the given id, and ErrorCode20001
                // maps to a generic UpdateAttrType failure. The order matches AttrTypeDelete, but
                // the codes differ.
                ModelDbMappings.HandleOracleError(e, ErrorCode20002,
                    () => throwDatabaseImplException(e, LogEvtDb.UpdateRecordFailed, "attribute", id));
                ModelDbMappings.HandleOracleError(e, ErrorCode20001,
                    () => throwDatabaseImplException(e, LogEvtDb.DbExceptionForOper, "UpdateAttrType"));
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally {
                // Releases the connection whether the update succeeded or any of the handlers
                // above threw.
                ReleaseConnectionInternal(conn);
            }
        }
    }
}
