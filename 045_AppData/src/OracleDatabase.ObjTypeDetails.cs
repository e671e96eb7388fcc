/*
 * Reads and changes object-type metadata by calling stored procedures in the spdm_procs package
 * over a connection from CreateConnection. Each method follows the same order: check arguments,
 * turn string IDs into integers, build the command and its parameters, open the connection,
 * execute, then map output parameters or cursor rows into records. The connection is always
 * released in a finally block. IceNetRuntimeException and DatabaseImplException are rethrown
 * unchanged, and any other exception goes to ModelDbMappings for handling. The methods that write
 * (deleting inherited definitions and creating attribute definitions) first require an active
 * transaction.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Data.OracleClient;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Update;
using RaltaDor.IceNet.Core.Database.Registration;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Query.Expression;
using RaltaDor.IceNet.Core.Index;
using RaltaDor.IceNet.Core.Factory;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Query;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Factory.Specification;
using RaltaDor.IceNet.Core.Types;

namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {

        #region Metamodel Methods
        #region ObjTypes

        /// <summary>
        /// Removes inherited attribute definitions and inherited relation types, in both
        /// directions, from one object type. It makes one stored-procedure call for each ID in the
        /// three arrays, so an empty array adds no calls.
        /// </summary>
        public void ObjTypeDeleteInheritPrepare(string objTypeId, string[] aDeleteObjTypeInfo, string[] aDeleteRelTypesFrom, string[] aDeleteRelTypesTo)
        {
            #region Eingabe prüfen
            // Arrays are checked only as objects, so empty arrays pass and a null array fails here
            // before any database work.
            TraceCaller();
            ArgumentChecker.RequireArgument("objTypeId", objTypeId, true);
            ArgumentChecker.RequireArgument("aDeleteObjTypeInfo", (object)aDeleteObjTypeInfo);
            ArgumentChecker.RequireArgument("aDeleteRelTypesFrom", (object)aDeleteRelTypesFrom);
            ArgumentChecker.RequireArgument("aDeleteRelTypesTo", (object)aDeleteRelTypesTo);

            // The transaction check runs before the pre-commit action is registered, so a call
            // outside a transaction fails without registering anything.
            RequireActiveTransaction();
            RegisterPreCommitAction(AccessMode.Write);
            #endregion

            // The object type ID is parsed once and reused as p_objtypeid in every call of the
            // three loops.
            int intObjTypeId = ModelDbMappings.ParseIntOrNotify(objTypeId, ArgumentChecker.ObjTypeIdFormat);
            OracleConnection cnMetaModelSchema = CreateConnection();
            try
            {
                // The connection is opened once before the loops, so all procedure calls in this
                // method run on the same open connection.
                OpenConnectionInternal(cnMetaModelSchema);

                // Each entry names an attribute definition, passed as p_delobjtypeid, to remove
                // from the object type.
                foreach (string attrTypeId in aDeleteObjTypeInfo)
                {
                    int intAttrTypeId = ModelDbMappings.ParseIntOrNotify(attrTypeId, ArgumentChecker.ObjTypeIdFormat);
                    OracleCommand cmd = CreateStoredProcedureCommand(cnMetaModelSchema, "spdm_procs.up_spdm_inherit_delete_prattr");
                    AddInputParameter(cmd, "p_objtypeid", IdParam, intObjTypeId);
                    AddInputParameter(cmd, "p_delobjtypeid", IdParam, intAttrTypeId);
                    cmd.ExecuteNonQuery();
                }

                // Relation types in the "from" direction and the "to" direction share one
                // procedure. Only p_direction, made by FormatDirection, tells the two loops apart.
                foreach (string relTypeId in aDeleteRelTypesFrom)
                {
                    int intRelTypeId = ModelDbMappings.ParseIntOrNotify(relTypeId, ArgumentChecker.RelTypeIdFormat);
                    OracleCommand cmd = CreateStoredProcedureCommand(cnMetaModelSchema, "spdm_procs.up_spdm_inherit_delete_prrels");
                    AddInputParameter(cmd, "p_objtypeid", IdParam, intObjTypeId);
                    AddInputParameter(cmd, "p_reltypeid", IdParam, intRelTypeId);
                    AddInputParameter(cmd, "p_direction", DirectionParam, ModelDbMappings.FormatDirection(Direction.From));
                    cmd.ExecuteNonQuery();
                }

                foreach (string relTypeId in aDeleteRelTypesTo)
                {
                    int intRelTypeId = ModelDbMappings.ParseIntOrNotify(relTypeId, ArgumentChecker.RelTypeIdFormat);
                    OracleCommand cmd = CreateStoredProcedureCommand(cnMetaModelSchema, "spdm_procs.up_spdm_inherit_delete_prrels");
                    AddInputParameter(cmd, "p_objtypeid", IdParam, intObjTypeId);
                    AddInputParameter(cmd, "p_reltypeid", IdParam, relTypeId);
                    AddInputParameter(cmd, "p_direction", DirectionParam, ModelDbMappings.FormatDirection(Direction.To));
                    cmd.ExecuteNonQuery();
                }
            }
            catch (IceNetRuntimeException)
            {
                // Exceptions already in the library's own types pass through unchanged, so the
                // generic handler below does not handle them a second time.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception, such as an OracleException, goes to
                // HandleDatabaseException. The same pattern is repeated in every method below.
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                // Runs on success and on failure, so the connection created above is always handed
                // back.
                ReleaseConnectionInternal(cnMetaModelSchema);
            }
        }

        /// <summary>
        /// Looks up one object type by numeric ID through output parameters. A missing type is
        /// reported through isFound rather than as an exception.
        /// </summary>
        public void ObjTypeGetDetails(string id, out bool isFound, out ObjTypeRecord sObjType)
        {
            #region Eingabe prüfen
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            #endregion

            // The out values are set before the try so that they are definitely assigned even if
            // the generic catch returns without throwing.
            isFound = false;
            sObjType = default(ObjTypeRecord);

            int intId;
            // An ID that does not parse as an integer counts as "not found" and no query runs.
            // Other methods here use ParseIntOrNotify instead.
            if (!ModelDbMappings.TryParseInt(id, out intId))
            {
                return;
            }

            OracleConnection cnMetaModelSchema = CreateConnection();
            try
            {
                OracleCommand cmd = CreateStoredProcedureCommand(cnMetaModelSchema, "spdm_procs.up_spdm_objtype_getdetail");
                OracleParameter pId = AddInputParameter(cmd, "p_id", IdParam, intId);
                OracleParameter pName = AddOutputParameter(cmd, "p_name", NameParam);
                OracleParameter pDisplayName = AddOutputParameter(cmd, "p_dispname", DisplayNameParam);
                OracleParameter pDescription = AddOutputParameter(cmd, "p_descr", DescriptionParam);
                OracleParameter pIsAbstract = AddOutputParameter(cmd, "p_is_abstract", FlagParam);
                OracleParameter pIsBulk = AddOutputParameter(cmd, "p_is_bulk", FlagParam);
                OracleParameter pPackageId = AddOutputParameter(cmd, "p_packid", IdParam);
                OracleParameter pIsExtended = AddOutputParameter(cmd, "p_is_extended", FlagParam);

                // The connection opens only after all parameters are bound, so a failure while
                // building the command never opens it.
                OpenConnectionInternal(cnMetaModelSchema);
                cmd.ExecuteNonQuery();

                // The procedure leaves p_name as DBNull when no row matches, so a null name means
                // "not found" and the other outputs are not read.
                isFound = !Convert.IsDBNull(pName.Value);
                if (isFound)
                {
                    sObjType.Id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
                    sObjType.Name = (string)pName.Value;
                    sObjType.DisplayName = (string)pDisplayName.Value;
                    // A null description becomes an empty string, so callers never get null in
                    // Description.
                    sObjType.Description = Convert.IsDBNull(pDescription.Value) ? "" : (string)pDescription.Value;
                    // Flags come back as integers, and any nonzero value counts as true. For
                    // example, 1 gives true and 0 gives false.
                    sObjType.IsAbstract = (int)pIsAbstract.Value != 0;
                    sObjType.IsBulk = (int)pIsBulk.Value != 0;
                    sObjType.PackageId = ((int)pPackageId.Value).ToString(CultureInfo.InvariantCulture);
                    sObjType.IsExtended = (int)pIsExtended.Value != 0;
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
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(cnMetaModelSchema);
            }
        }

        /// <summary>
        /// Works the same way as ObjTypeGetDetails, but the name is the input and the ID is an
        /// output.
        /// </summary>
        public void ObjTypeGetDetailsByName(string name, out bool isFound, out ObjTypeRecord sObjType)
        {
            #region Eingabe prüfen
            TraceCaller();
            ArgumentChecker.RequireArgument("name", name, true);
            #endregion

            // The out values are assigned early so that they are definitely assigned on every path
            // out of the method.
            isFound = false;
            sObjType = default(ObjTypeRecord);

            OracleConnection cnMetaModelSchema = CreateConnection();
            try
            {
                OracleCommand cmd = CreateStoredProcedureCommand(cnMetaModelSchema, "spdm_procs.up_spdm_objtype_getdetail_bn");
                OracleParameter pId = AddOutputParameter(cmd, "p_id", IdParam);
                OracleParameter pName = AddInputParameter(cmd, "p_name", NameParam, name);
                OracleParameter pDisplayName = AddOutputParameter(cmd, "p_dispname", DisplayNameParam);
                OracleParameter pDescription = AddOutputParameter(cmd, "p_descr", DescriptionParam);
                OracleParameter pIsAbstract = AddOutputParameter(cmd, "p_is_abstract", FlagParam);
                OracleParameter pIsBulk = AddOutputParameter(cmd, "p_is_bulk", FlagParam);
                OracleParameter pPackageId = AddOutputParameter(cmd, "p_packid", IdParam);
                OracleParameter pIsExtended = AddOutputParameter(cmd, "p_is_extended", FlagParam);

                OpenConnectionInternal(cnMetaModelSchema);
                cmd.ExecuteNonQuery();

                // Here the ID output is the "found" marker. When no row matches it stays DBNull
                // and the record keeps its default values.
                isFound = !Convert.IsDBNull(pId.Value);
                if (isFound)
                {
                    sObjType.Id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
                    // p_name is an input parameter, so Name is read back from the value that was
                    // bound above, which is the name the caller passed in.
                    sObjType.Name = (string)pName.Value;
                    sObjType.DisplayName = (string)pDisplayName.Value;
                    sObjType.Description = Convert.IsDBNull(pDescription.Value) ? "" : (string)pDescription.Value;
                    sObjType.IsAbstract = (int)pIsAbstract.Value != 0;
                    sObjType.IsBulk = (int)pIsBulk.Value != 0;
                    sObjType.PackageId = ((int)pPackageId.Value).ToString(CultureInfo.InvariantCulture);
                    sObjType.IsExtended = (int)pIsExtended.Value != 0;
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
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(cnMetaModelSchema);
            }
        }

        /// <summary>
        /// Lists object types by role, optionally relative to a base type, by reading rows from a
        /// cursor returned through io_cursor.
        /// </summary>
        public void ObjTypeGetList(ObjTypeRole role, string baseTypeId, out ObjTypeRecord[] aObjTypes)
        {
            #region Eingabe prüfen
            TraceCaller();
            ArgumentChecker.RequireArgument("baseTypeId", baseTypeId, false);
            #endregion

            // A null or empty baseTypeId becomes -1 and any other value must parse. For example,
            // null gives -1 and "42" gives 42.
            int intBaseTypeId = string.IsNullOrEmpty(baseTypeId) ? -1 : ModelDbMappings.ParseIntOrNotify(baseTypeId, ArgumentChecker.ObjTypeIdFormat);
            List<ObjTypeRecord> lstObjTypes = new List<ObjTypeRecord>();

            // Maps the enum to the string the procedure expects. A role value not listed here
            // leaves strRole empty.
            string strRole = "";
            switch (role)
            {
                case ObjTypeRole.Base:
                    strRole = "BASE";
                    break;
                case ObjTypeRole.All:
                    strRole = "ALL";
                    break;
                case ObjTypeRole.Super:
                    strRole = "SUPER";
                    break;
                case ObjTypeRole.Sub:
                    strRole = "SUB";
                    break;
            }

            OracleConnection cnMetaModelSchema = CreateConnection();
            try
            {
                OracleCommand cmd = CreateStoredProcedureCommand(cnMetaModelSchema, "spdm_procs.up_spdm_objtype_getlist");
                AddInputParameter(cmd, "p_role", RoleParam, strRole);
                AddInputParameter(cmd, "p_basetypeid", IdParam, intBaseTypeId);
                // The cursor output parameter is read through ExecuteReader. It is not read
                // through pName-style Value access.
                AddOutputParameter(cmd, "io_cursor", CursorParam);

                OpenConnectionInternal(cnMetaModelSchema);
                // The using block disposes the reader before the finally block releases the
                // connection.
                using (OracleDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ObjTypeRecord sObjType = default(ObjTypeRecord);
                        // Columns are read by position, so the procedure's select list must keep
                        // this order: id, name, display name, description, abstract, bulk,
                        // package, extended.
                        sObjType.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sObjType.Name = reader.GetString(1);
                        sObjType.DisplayName = reader.GetString(2);
                        sObjType.Description = reader.IsDBNull(3) ? "" : reader.GetString(3);
                        sObjType.IsAbstract = reader.GetInt32(4) != 0;
                        sObjType.IsBulk = reader.GetInt32(5) != 0;
                        sObjType.PackageId = reader.GetInt32(6).ToString(CultureInfo.InvariantCulture);
                        sObjType.IsExtended = reader.GetInt32(7) != 0;
                        lstObjTypes.Add(sObjType);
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
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(cnMetaModelSchema);
            }

            // The array is built only after the finally block has run. If the procedure returns no
            // rows, the result is an empty array, not null.
            aObjTypes = lstObjTypes.ToArray();
        }

        /// <summary>
        /// Lists the relation roles an object type takes part in, for one direction, as
        /// RoleTypeRecord entries.
        /// </summary>
        public void ObjTypeGetRoles(string id, RelDirection direction, out RoleTypeRecord[] aRoleTypes)
        {
            #region Eingabe prüfen
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            #endregion

            // Unlike ObjTypeGetDetails, an ID that cannot be parsed goes to ParseIntOrNotify
            // instead of being treated as "not found".
            int intId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ObjTypeIdFormat);
            List<RoleTypeRecord> lstRoleTypes = new List<RoleTypeRecord>();

            OracleConnection cnMetaModelSchema = CreateConnection();
            try
            {
                OracleCommand cmd = CreateStoredProcedureCommand(cnMetaModelSchema, "spdm_procs.up_spdm_objtype_roles_getlist");
                AddInputParameter(cmd, "p_id", IdParam, intId);
                // Forward maps to Direction.From, and every other RelDirection value maps to
                // Direction.To.
                AddInputParameter(cmd, "p_direction", DirectionParam, ModelDbMappings.FormatDirection(direction == RelDirection.Forward ? Direction.From : Direction.To));
                AddOutputParameter(cmd, "io_cursor", CursorParam);

                OpenConnectionInternal(cnMetaModelSchema);
                using (OracleDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        RoleTypeRecord sRoleType = default(RoleTypeRecord);
                        sRoleType.RelTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sRoleType.RelTypeName = reader.GetString(1);
                        sRoleType.RelTypeDisplayName = reader.GetString(2);
                        sRoleType.RelTypeDescription = reader.IsDBNull(3) ? "" : reader.GetString(3);
                        sRoleType.RelTypeDescriptionFrom = reader.IsDBNull(4) ? "" : reader.GetString(4);
                        sRoleType.RelTypeDescriptionTo = reader.IsDBNull(5) ? "" : reader.GetString(5);
                        // Trailing blanks are trimmed before parsing, so a cardinality value
                        // padded with spaces still parses.
                        sRoleType.RelTypeCardinalityFrom = ModelDbMappings.ParseCardinality(reader.GetString(6).TrimEnd());
                        sRoleType.RelTypeCardinalityTo = ModelDbMappings.ParseCardinality(reader.GetString(7).TrimEnd());
                        sRoleType.RelTypeIsOrderedFrom = reader.GetInt32(8) != 0;
                        sRoleType.RelTypeIsOrderedTo = reader.GetInt32(9) != 0;
                        sRoleType.RelTypePackageId = reader.GetInt32(10).ToString(CultureInfo.InvariantCulture);
                        sRoleType.RelTypeIsExtended = reader.GetInt32(11) != 0;
                        // Each record gets the caller's direction argument, not a value read from
                        // the cursor.
                        sRoleType.Direction = direction;
                        lstRoleTypes.Add(sRoleType);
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
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(cnMetaModelSchema);
            }

            // Returns an empty array when the cursor has no rows.
            aRoleTypes = lstRoleTypes.ToArray();
        }

        #endregion
        #endregion

        #region Obj-Typen
        #region Attribute

        /// <summary>
        /// Definiert einen Attributtypen für einen Objekttyp im Meta-Modell.
        /// </summary>
        /// <param name="objTypeId">Die ID des Objekttyps.</param>
        /// <param name="attrTypeId">Die ID des Attributtyps.</param>
        /// <param name="name">Der Name des Attributtyps.</param>
        /// <param name="displayName">Der Anzeigenamen des Attributtyps.</param>
        /// <param name="description">Die Beschreibung des Attributtyps.</param>
        /// <param name="storageType">Der Typ der Attributwertspeicherung.</param>
        /// <param name="isIndexed">Gibt an, ob der Attributtyp indiziert werden soll.</param>
        /// <param name="position">Die Position des Attributtyps.</param>
        /// <param name="id">Rückgabe der ID des definieren Attributtyps.</param>
        public void ObjTypeCreateAttrDef(
            string objTypeId, string attrTypeId, string name, string displayName, string description,
            AttrStorageType storageType, bool isIndexed, int position, out string id)
        {
            // The first three arguments are bundled into an AttrDefInput so the generic catch can
            // attach them to the error context as the failed request.
            AttrDefInput input = new AttrDefInput();
            input.ObjTypeId = objTypeId;
            input.AttrTypeId = attrTypeId;
            input.Name = name;

            #region Eingabe prüfen
            TraceCaller();
            ArgumentChecker.RequireArgument("objTypeId", input.ObjTypeId, true);
            ArgumentChecker.RequireArgument("attrTypeId", input.AttrTypeId, true);
            ArgumentChecker.RequireArgument("name", input.Name, true);
            ArgumentChecker.RequireArgument("displayName", displayName, true);
            ArgumentChecker.RequireArgument("description", (object)description);

            // Creating a definition needs an active transaction. Unlike
            // ObjTypeDeleteInheritPrepare, no pre-commit action is registered here.
            RequireActiveTransaction();
            #endregion

            int intObjTypeId = ModelDbMappings.ParseIntOrNotify(input.ObjTypeId, ArgumentChecker.ObjTypeIdFormat);
            int intAttrTypeId = ModelDbMappings.ParseIntOrNotify(input.AttrTypeId, ArgumentChecker.AttrTypeIdFormat);

            // id is set to an empty string before the try so that it is definitely assigned if the
            // catch returns without throwing.
            id = "";
            OracleConnection cnMetaModelSchema = CreateConnection();
            try
            {
                OracleCommand cmd = CreateStoredProcedureCommand(cnMetaModelSchema, "spdm_procs.up_spdm_objtype_attrdef_create");
                AddInputParameter(cmd, "p_objtypeid", IdParam, intObjTypeId);
                AddInputParameter(cmd, "p_attrtypeid", IdParam, intAttrTypeId);
                AddInputParameter(cmd, "p_name", NameParam, input.Name);
                AddInputParameter(cmd, "p_dispname", DisplayNameParam, displayName);
                AddInputParameter(cmd, "p_descr", DescriptionParam, description);
                AddInputParameter(cmd, "p_storagetype", StorageTypeParam, ModelDbMappings.FormatAttrStorageType(storageType));
                // The boolean is sent as 1 or 0 to match the integer flag convention the read
                // methods decode with "!= 0".
                AddInputParameter(cmd, "p_is_indexed", FlagParam, isIndexed ? 1 : 0);
                AddInputParameter(cmd, "p_pos", PositionParam, position);
                OracleParameter pId = AddOutputParameter(cmd, "p_id", IdParam);

                OpenConnectionInternal(cnMetaModelSchema);
                cmd.ExecuteNonQuery();

                // The new definition's ID comes back through the p_id output parameter and is
                // formatted with the invariant culture.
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
                // ErrorContext pairs the failing request with the exception so the code-specific
                // handlers below can use both.
                ErrorContext context = new ErrorContext();
                context.Request = input;
                context.Error = ex;
                // Each Oracle error code is checked in turn against its own handler on the
                // context: 20006, then 20002, then 20014.
                ModelDbMappings.HandleOracleError(context.Error, ErrorCode20006, context.HandleError20006);
                ModelDbMappings.HandleOracleError(context.Error, ErrorCode20002, context.HandleError20002);
                ModelDbMappings.HandleOracleError(context.Error, ErrorCode20014, context.HandleError20014);
                // After the code-specific checks, the exception still goes to the general
                // database-exception handler used by the other methods.
                ModelDbMappings.HandleDatabaseException(context.Error);
            }
            finally
            {
                ReleaseConnectionInternal(cnMetaModelSchema);
            }
        }

        #endregion
        #endregion
    }
}
