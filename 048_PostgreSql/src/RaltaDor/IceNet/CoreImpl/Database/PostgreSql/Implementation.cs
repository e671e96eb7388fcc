using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using Npgsql;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Metadata;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Base;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
    public partial class Implementation : IDatabase, ICommandFactory
    {
        // PGSCM - SCHEMA MANAGEMENT
        public void PackageGetObjTypes(string id, out ObjTypeRecord[] aObjTypes)
        {
            // Fails early when the database is not open, before any argument is parsed or a
            // connection is taken.
            CheckOpen();
            Check.NotNullOrEmpty(nameof(id), id, true);

            // A package id that cannot be parsed is reported as a missing package rather than as a
            // format error.
            var idValue = DbUtil.ParseId(id, Check.PackageNotFound);
            var result = new List<ObjTypeRecord>();

            var dbConnection = OpenConnection();

            try
            {
                var cmd = BuildCommand(dbConnection, "up_spdm_package_getobjtypes");

                AddParameter(cmd, "p_id", jqpvwk, idValue);

                // The connection is registered only after the command is built, just before it
                // runs, and the finally block always undoes it.
                RegisterDbConnection(dbConnection);

                using (NpgsqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        ObjTypeRecord sObjType = new ObjTypeRecord();

                        sObjType.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sObjType.Name = reader.GetString(1);
                        sObjType.DisplayName = reader.GetString(2);
                        sObjType.Description = reader.GetString(3);
                        sObjType.IsAbstract = reader.GetBoolean(4);
                        sObjType.IsBulk = reader.GetBoolean(5);
                        sObjType.PackageId = reader.GetInt32(6).ToString(CultureInfo.InvariantCulture);
                        sObjType.IsExtended = reader.GetBoolean(7);

                        result.Add(sObjType);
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
                DbUtil.ThrowDbException(ex);
            }
            finally
            {
                // Runs on every path, including failures, so a registered connection is never left
                // behind.
                UnregisterDbConnection(dbConnection);
            }

            // The out array is assigned only after a successful read, so an empty package yields
            // an empty array, never null.
            aObjTypes = result.ToArray();
        }

        public void PackageGetRelTypes(string id, out RelTypeRecord[] aRelTypes)
        {
            CheckOpen();
            Check.NotNullOrEmpty(nameof(id), id, true);

            var idValue = DbUtil.ParseId(id, Check.PackageNotFound);
            var result = new List<RelTypeRecord>();

            var dbConnection = OpenConnection();

            try
            {
                var cmd = BuildCommand(dbConnection, "up_spdm_package_getreltypes");

                AddParameter(cmd, "p_id", jqpvwk, idValue);

                RegisterDbConnection(dbConnection);

                using (NpgsqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        RelTypeRecord sRelType = new RelTypeRecord();

                        sRelType.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sRelType.Name = reader.GetString(1);
                        sRelType.DisplayName = reader.GetString(2);
                        sRelType.Description = reader.GetString(3);
                        sRelType.DescriptionFrom = reader.GetString(4);
                        sRelType.DescriptionTo = reader.GetString(5);
                        // Cardinality text comes back padded with trailing spaces, so it is
                        // trimmed before conversion.
                        sRelType.CardinalityFrom = DbUtil.ToCardinality(reader.GetString(6).TrimEnd());
                        sRelType.CardinalityTo = DbUtil.ToCardinality(reader.GetString(7).TrimEnd());
                        sRelType.IsOrderedFrom = reader.GetBoolean(8);
                        sRelType.IsOrderedTo = reader.GetBoolean(9);
                        sRelType.PackageId = reader.GetInt32(10).ToString(CultureInfo.InvariantCulture);
                        sRelType.IsExtended = reader.GetBoolean(11);

                        result.Add(sRelType);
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
                DbUtil.ThrowDbException(ex);
            }
            finally
            {
                UnregisterDbConnection(dbConnection);
            }

            aRelTypes = result.ToArray();
        }

        // PGSCM - ATTR TYPE MANAGEMENT
        public void AttrTypeCreate(string name, string displayName, string description, AttrValueType valueType, string uom, string rangeSpec, string packId, out string id)
        {
            CheckOpen();
            Check.NotNullOrEmpty(nameof(name), name, true);
            Check.NotNullOrEmpty(nameof(displayName), displayName, true);
            Check.NotNull(nameof(description), description);
            Check.NotNull(nameof(uom), uom);
            Check.NotNull(nameof(rangeSpec), rangeSpec);
            Check.NotNullOrEmpty(nameof(packId), packId, true);

            // Write permission is checked after argument validation, so bad arguments are reported
            // first.
            CheckWrite();

            // Ensures the out value is set even when the call fails before the procedure returns
            // an id.
            id = "";

            var packIdValue = DbUtil.ParseId(packId, Check.PackageNotFound);

            var dbConnection = OpenConnection();

            try
            {
                var cmd = BuildCommand(dbConnection, "up_spdm_attrtype_create");

                AddParameter(cmd, "p_name", jqpvwl, name);
                AddParameter(cmd, "p_dispname", jqpvwm, displayName);
                AddParameter(cmd, "p_descr", jqpvwo, description);
                AddParameter(cmd, "p_valtype", jqpvwu, DbUtil.ToDbValueType(valueType));
                AddParameter(cmd, "p_uom", jqpvwv, uom);
                AddParameter(cmd, "p_rangespec", jqpvww, rangeSpec);
                AddParameter(cmd, "p_packid", jqpvwk, packIdValue);

                var idOut = AddOutputParameter(cmd, "p_id", jqpvwk);

                RegisterDbConnection(dbConnection);

                cmd.ExecuteNonQuery();

                // The new id is produced by the procedure and returned as invariant-culture text,
                // as ids are everywhere else in this class.
                id = ((int)idOut.Value).ToString(CultureInfo.InvariantCulture);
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
                // Each check converts only a matching database error code into its specific
                // exception; anything unmatched falls through to the generic database exception
                // below.
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_PACKG_NEX", () => Check.PackageNotFound(packId, ex));
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_ATRTP_AEX", () => Check.AttrTypeAlreadyExists(name, ex));
                DbUtil.ThrowDbException(ex);
            }
            finally
            {
                UnregisterDbConnection(dbConnection);
            }
        }

        /// <summary>
        /// Deleting fails when the attribute type is still referenced elsewhere in the schema.
        /// </summary>
        public void AttrTypeDelete(string id)
        {
            CheckOpen();
            Check.NotNullOrEmpty(nameof(id), id, true);

            CheckWrite();

            var idValue = DbUtil.ParseId(id, Check.AttrTypeNotFound);

            var dbConnection = OpenConnection();

            try
            {
                var cmd = BuildCommand(dbConnection, "up_spdm_attrtype_delete");

                AddParameter(cmd, "p_id", jqpvwk, idValue);

                // The output check lets the procedure report failure through a result value rather
                // than only by raising an error.
                AddOutputCheck(cmd);

                RegisterDbConnection(dbConnection);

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
                // A type still in use is reported separately from a missing one, so callers can
                // tell a refused delete from a bad id.
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_ATRTP_NEX", () => Check.AttrTypeNotFound(id, ex));
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_ATRTP_RFD", () => Check.AttrTypeReferenced(id, ex));
                DbUtil.ThrowDbException(ex);
            }
            finally
            {
                UnregisterDbConnection(dbConnection);
            }
        }

        /// <summary>
        /// The value type cannot be changed here; only names, description, unit and range
        /// specification are updated.
        /// </summary>
        public void AttrTypeUpdate(string id, string name, string displayName, string description, string uom, string rangeSpec)
        {
            CheckOpen();
            Check.NotNullOrEmpty(nameof(id), id, true);
            Check.NotNullOrEmpty(nameof(name), name, true);
            Check.NotNullOrEmpty(nameof(displayName), displayName, true);
            Check.NotNull(nameof(description), description);
            Check.NotNull(nameof(uom), uom);
            Check.NotNull(nameof(rangeSpec), rangeSpec);

            CheckWrite();

            var idValue = DbUtil.ParseId(id, Check.AttrTypeNotFound);

            var dbConnection = OpenConnection();

            try
            {
                var cmd = BuildCommand(dbConnection, "up_spdm_attrtype_update");

                AddParameter(cmd, "p_id", jqpvwk, idValue);
                AddParameter(cmd, "p_name", jqpvwl, name);
                AddParameter(cmd, "p_dispname", jqpvwm, displayName);
                AddParameter(cmd, "p_descr", jqpvwo, description);
                AddParameter(cmd, "p_uom", jqpvwv, uom);
                AddParameter(cmd, "p_rangespec", jqpvww, rangeSpec);

                RegisterDbConnection(dbConnection);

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
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_ATRTP_NEX", () => Check.AttrTypeNotFound(id, ex));
                // A rename can collide with another existing attribute type name.
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_ATRTP_AEX", () => Check.AttrTypeAlreadyExists(name, ex));
                DbUtil.ThrowDbException(ex);
            }
            finally
            {
                UnregisterDbConnection(dbConnection);
            }
        }

        /// <summary>
        /// Moves an attribute type to another package; both ids must resolve, or the matching
        /// not-found exception is raised.
        /// </summary>
        public void AttrTypeMoveToPackage(string id, string packId)
        {
            CheckOpen();
            Check.NotNullOrEmpty(nameof(id), id, true);
            Check.NotNullOrEmpty(nameof(packId), packId, true);

            CheckWrite();

            var idValue = DbUtil.ParseId(id, Check.AttrTypeNotFound);
            var packIdValue = DbUtil.ParseId(packId, Check.PackageNotFound);

            var dbConnection = OpenConnection();

            try
            {
                var cmd = BuildCommand(dbConnection, "up_spdm_attrtype_movetopack");

                AddParameter(cmd, "p_id", jqpvwk, idValue);
                AddParameter(cmd, "p_packid", jqpvwk, packIdValue);

                RegisterDbConnection(dbConnection);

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
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_ATRTP_NEX", () => Check.AttrTypeNotFound(id, ex));
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_PACKG_NEX", () => Check.PackageNotFound(packId, ex));
                DbUtil.ThrowDbException(ex);
            }
            finally
            {
                UnregisterDbConnection(dbConnection);
            }
        }

        public void AttrTypeGetDetails(string id, out bool isFound, out AttrTypeRecord sAttrType)
        {
            CheckOpen();
            Check.NotNullOrEmpty(nameof(id), id, true);

            isFound = false;
            // An empty record is always returned, so callers must check isFound before using it.
            sAttrType = new AttrTypeRecord();

            // An id that does not parse cannot match any row, so this returns not found instead of
            // throwing as the mutating methods do.
            if (!DbUtil.TryParseId(id, out int idValue))
                return;

            var dbConnection = OpenConnection();

            try
            {
                var cmd = BuildCommand(dbConnection, "up_spdm_attrtype_getdetail");

                var idOut = AddParameter(cmd, "p_id", jqpvwk, idValue);
                var nameOut = AddOutputParameter(cmd, "p_name", jqpvwl);
                var displayNameOut = AddOutputParameter(cmd, "p_dispname", jqpvwm);
                var descriptionOut = AddOutputParameter(cmd, "p_descr", jqpvwo);
                var valueTypeOut = AddOutputParameter(cmd, "p_valtype", jqpvwu);
                var uomOut = AddOutputParameter(cmd, "p_uom", jqpvwv);
                var rangeSpecOut = AddOutputParameter(cmd, "p_rangespec", jqpvww);
                var packIdOut = AddOutputParameter(cmd, "p_packid", jqpvwk);

                RegisterDbConnection(dbConnection);

                cmd.ExecuteNonQuery();

                // A missing attribute type is reported through a null name rather than an error,
                // so only the name output decides whether the record is filled.
                isFound = !Convert.IsDBNull(nameOut.Value);
                if (isFound)
                {
                    sAttrType.Id = ((int)idOut.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrType.Name = (string)nameOut.Value;
                    sAttrType.DisplayName = (string)displayNameOut.Value;
                    sAttrType.Description = (string)descriptionOut.Value;
                    // The value type is stored as fixed-width text, so padding is trimmed before
                    // mapping it to the enum.
                    sAttrType.ValueType = DbUtil.ToAttrValueType(((string)valueTypeOut.Value).TrimEnd());
                    sAttrType.Uom = (string)uomOut.Value;
                    sAttrType.RangeSpec = (string)rangeSpecOut.Value;
                    sAttrType.PackageId = ((int)packIdOut.Value).ToString(CultureInfo.InvariantCulture);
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
                DbUtil.ThrowDbException(ex);
            }
            finally
            {
                UnregisterDbConnection(dbConnection);
            }
        }

        public void AttrTypeGetDetailsByName(string name, out bool isFound, out AttrTypeRecord sAttrType)
        {
            CheckOpen();
            Check.NotNullOrEmpty(nameof(name), name, true);

            isFound = false;
            sAttrType = new AttrTypeRecord();

            var dbConnection = OpenConnection();

            try
            {
                var cmd = BuildCommand(dbConnection, "up_spdm_attrtype_getdetail_byname");

                var idOut = AddOutputParameter(cmd, "p_id", jqpvwk);
                var nameOut = AddParameter(cmd, "p_name", jqpvwl, name);
                var displayNameOut = AddOutputParameter(cmd, "p_dispname", jqpvwm);
                var descriptionOut = AddOutputParameter(cmd, "p_descr", jqpvwo);
                var valueTypeOut = AddOutputParameter(cmd, "p_valtype", jqpvwu);
                var uomOut = AddOutputParameter(cmd, "p_uom", jqpvwv);
                var rangeSpecOut = AddOutputParameter(cmd, "p_rangespec", jqpvww);
                var packIdOut = AddOutputParameter(cmd, "p_packid", jqpvwk);

                RegisterDbConnection(dbConnection);

                cmd.ExecuteNonQuery();

                // Lookup by name signals absence through a null id; the name output just echoes
                // the input because it is an input parameter.
                isFound = !Convert.IsDBNull(idOut.Value);
                if (isFound)
                {
                    sAttrType.Id = ((int)idOut.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrType.Name = (string)nameOut.Value;
                    sAttrType.DisplayName = (string)displayNameOut.Value;
                    sAttrType.Description = (string)descriptionOut.Value;
                    sAttrType.ValueType = DbUtil.ToAttrValueType(((string)valueTypeOut.Value).TrimEnd());
                    sAttrType.Uom = (string)uomOut.Value;
                    sAttrType.RangeSpec = (string)rangeSpecOut.Value;
                    sAttrType.PackageId = ((int)packIdOut.Value).ToString(CultureInfo.InvariantCulture);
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
                DbUtil.ThrowDbException(ex);
            }
            finally
            {
                UnregisterDbConnection(dbConnection);
            }
        }

        public void AttrTypeGetList(out AttrTypeRecord[] aAttrTypes)
        {
            CheckOpen();

            var result = new List<AttrTypeRecord>();

            var dbConnection = OpenConnection();

            try
            {
                var cmd = BuildCommand(dbConnection, "up_spdm_attrtype_getlist");

                RegisterDbConnection(dbConnection);

                using (NpgsqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        AttrTypeRecord sAttrType = new AttrTypeRecord();

                        sAttrType.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sAttrType.Name = reader.GetString(1);
                        sAttrType.DisplayName = reader.GetString(2);
                        sAttrType.Description = reader.GetString(3);
                        sAttrType.ValueType = DbUtil.ToAttrValueType(reader.GetString(4).TrimEnd());
                        sAttrType.Uom = reader.GetString(5);
                        sAttrType.RangeSpec = reader.GetString(6);
                        sAttrType.PackageId = reader.GetInt32(7).ToString(CultureInfo.InvariantCulture);

                        result.Add(sAttrType);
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
                DbUtil.ThrowDbException(ex);
            }
            finally
            {
                UnregisterDbConnection(dbConnection);
            }

            aAttrTypes = result.ToArray();
        }

        /// <summary>
        /// Adds an allowed value to the end of the type's ordered list; a duplicate value is
        /// rejected by the database.
        /// </summary>
        public void AttrTypeAddEnum(string id, string enumValue)
        {
            CheckOpen();
            Check.NotNullOrEmpty(nameof(id), id, true);
            Check.NotNullOrEmpty(nameof(enumValue), enumValue, true);

            CheckWrite();

            var idValue = DbUtil.ParseId(id, Check.AttrTypeNotFound);

            var dbConnection = OpenConnection();

            try
            {
                var cmd = BuildCommand(dbConnection, "up_spdm_attrtype_add_enum");

                AddParameter(cmd, "p_atid", jqpvwk, idValue);
                AddParameter(cmd, "p_value", jqpvxm, enumValue);
                // A position of -1 asks the procedure to append the value at the end of the
                // ordered list.
                AddParameter(cmd, "p_pos", jqpvxl, -1);

                RegisterDbConnection(dbConnection);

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
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_ATRTP_NEX", () => Check.AttrTypeNotFound(id, ex));
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_ENMVL_AEX", () => Check.EnumValueAlreadyExists(enumValue, ex));
                DbUtil.ThrowDbException(ex);
            }
            finally
            {
                UnregisterDbConnection(dbConnection);
            }
        }

        /// <summary>
        /// Removes one allowed value; the value must exist on that type.
        /// </summary>
        public void AttrTypeRemoveEnum(string id, string enumValue)
        {
            CheckOpen();
            Check.NotNullOrEmpty(nameof(id), id, true);
            Check.NotNullOrEmpty(nameof(enumValue), enumValue, true);

            CheckWrite();

            var idValue = DbUtil.ParseId(id, Check.AttrTypeNotFound);

            var dbConnection = OpenConnection();

            try
            {
                var cmd = BuildCommand(dbConnection, "up_spdm_attrtype_remove_enum");

                AddParameter(cmd, "p_atid", jqpvwk, idValue);
                AddParameter(cmd, "p_value", jqpvxm, enumValue);

                RegisterDbConnection(dbConnection);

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
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_ATRTP_NEX", () => Check.AttrTypeNotFound(id, ex));
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_ENMVL_NEX", () => Check.EnumValueNotFound(enumValue, ex));
                DbUtil.ThrowDbException(ex);
            }
            finally
            {
                UnregisterDbConnection(dbConnection);
            }
        }

        /// <summary>
        /// Values are returned in the order the procedure gives them, which is the list order that
        /// AttrTypeSetEnumPos maintains.
        /// </summary>
        public void AttrTypeGetEnums(string id, out string[] aEnumValues)
        {
            CheckOpen();
            Check.NotNullOrEmpty(nameof(id), id, true);

            // Unlike AttrTypeGetDetails, an unparsable id here raises attribute-type-not-found
            // instead of returning an empty result.
            var idValue = DbUtil.ParseId(id, Check.AttrTypeNotFound);
            var result = new List<string>();

            var dbConnection = OpenConnection();

            try
            {
                var cmd = BuildCommand(dbConnection, "up_spdm_attrtype_get_enums");

                AddParameter(cmd, "p_atid", jqpvwk, idValue);

                RegisterDbConnection(dbConnection);

                using (NpgsqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        string enumValue = reader.GetString(0);
                        result.Add(enumValue);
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
                DbUtil.ThrowDbException(ex);
            }
            finally
            {
                UnregisterDbConnection(dbConnection);
            }

            aEnumValues = result.ToArray();
        }

        /// <summary>
        /// Moves an existing allowed value to the given position; the range of valid positions is
        /// enforced by the procedure, not here.
        /// </summary>
        public void AttrTypeSetEnumPos(string id, string enumValue, int position)
        {
            CheckOpen();
            Check.NotNullOrEmpty(nameof(id), id, true);
            Check.NotNullOrEmpty(nameof(enumValue), enumValue, true);

            CheckWrite();

            var idValue = DbUtil.ParseId(id, Check.AttrTypeNotFound);

            var dbConnection = OpenConnection();

            try
            {
                var cmd = BuildCommand(dbConnection, "up_spdm_attrtype_enum_setpos");

                AddParameter(cmd, "p_atid", jqpvwk, idValue);
                AddParameter(cmd, "p_value", jqpvxm, enumValue);
                AddParameter(cmd, "p_pos", jqpvxl, position);

                RegisterDbConnection(dbConnection);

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
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_ATRTP_NEX", () => Check.AttrTypeNotFound(id, ex));
                DbUtil.ThrowOnDbError(ex, "PDTX_SCM_ENMVL_NEX", () => Check.EnumValueNotFound(enumValue, ex));
                DbUtil.ThrowDbException(ex);
            }
            finally
            {
                UnregisterDbConnection(dbConnection);
            }
        }
    }
}
