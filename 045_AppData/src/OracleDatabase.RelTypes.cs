/*
 * Reads one object-type attribute definition, rebuilds an object-type cache, and creates, updates,
 * deletes or moves relationship types, each through a single stored procedure in the spdm_procs
 * package. The methods share one shape: trace the caller, check arguments, require an active
 * transaction for the writing calls, parse string ids to integers, create a connection, bind typed
 * parameters, open the connection, execute, and release the connection in finally. Ids enter and
 * leave as strings, but the procedures take and return integers, so each method converts at both
 * ends. IceNetRuntimeException and DatabaseImplException pass through unchanged. Any other failure
 * goes to ModelDbMappings, which the relationship-type writers first feed specific Oracle error
 * codes through an error-context object carrying their arguments.
 */
#region

using System;
using System.Data;
using System.Data.Common;
using System.Data.OracleClient;
using System.Globalization;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

#endregion

namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        #region IDatabase Members

        /// <summary>
        /// Looks up one attribute definition by id, together with its attribute type, through
        /// output parameters of one procedure call. isFound stays false and sAttrDef stays an empty
        /// record when the id is not an integer or the procedure returns a null name. Unlike the
        /// relationship-type methods, it makes no active-transaction check.
        /// </summary>
        public void ObjTypeGetAttrDef(string attrDefId, out bool isFound, out ObjAttrDefRecord sAttrDef)
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);
            // Both out values are set before the early return below, so a caller always receives a
            // non-null record even when nothing is found.
            isFound = false;
            sAttrDef = new ObjAttrDefRecord();
            int attrDefIdInt;

            // A non-integer id such as "abc" cannot match a row, so the method returns before any
            // connection is created and no database call is made.
            if (!ModelDbMappings.TryParseInt(attrDefId, out attrDefIdInt))
            {
                return;
            }
            OracleConnection conn = CreateConnection();

            try
            {
                OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_objtype_atrdf_getdt");
                // Only p_adid is an input; its bound integer is read back later to fill the
                // record's Id.
                OracleParameter paramAdId = AddInputParameter(cmd, "p_adid", IdParam, attrDefIdInt);
                OracleParameter paramObjTypeId = AddOutputParameter(cmd, "p_objtypeid", IdParam);
                OracleParameter paramName = AddOutputParameter(cmd, "p_name", NameParam);
                OracleParameter paramDispName = AddOutputParameter(cmd, "p_dispname", DisplayNameParam);
                OracleParameter paramDescr = AddOutputParameter(cmd, "p_descr", DescriptionParam);
                OracleParameter paramStorageType = AddOutputParameter(cmd, "p_storagetype", StorageTypeParam);
                OracleParameter paramIsIndexed = AddOutputParameter(cmd, "p_is_indexed", FlagParam);
                OracleParameter paramPos = AddOutputParameter(cmd, "p_pos", PositionParam);
                OracleParameter paramAtId = AddOutputParameter(cmd, "p_at_id", IdParam);
                OracleParameter paramAtName = AddOutputParameter(cmd, "p_at_name", NameParam);
                OracleParameter paramAtDispName = AddOutputParameter(cmd, "p_at_dispname", DisplayNameParam);
                OracleParameter paramAtDescr = AddOutputParameter(cmd, "p_at_descr", DescriptionParam);
                OracleParameter paramAtValType = AddOutputParameter(cmd, "p_at_valtype", ValueTypeParam);
                OracleParameter paramAtUom = AddOutputParameter(cmd, "p_at_uom", UomParam);
                OracleParameter paramAtRangeSpec = AddOutputParameter(cmd, "p_at_rangespec", RangeSpecParam);
                OracleParameter paramAtPackId = AddOutputParameter(cmd, "p_at_packid", IdParam);
                OpenConnectionInternal(conn);
                cmd.ExecuteNonQuery();

                // Retrieve the value of the output parameter
                isFound = !Convert.IsDBNull(paramName.Value);
                if (isFound)
                {
                    // Id is rebuilt from the integer bound as input, not copied from attrDefId, so
                    // it comes back in invariant-culture integer form.
                    sAttrDef.Id = ((int)paramAdId.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrDef.ObjTypeId = ((int)paramObjTypeId.Value).ToString(CultureInfo.InvariantCulture);
                    // AttrTypeId and AttrType.Id are both filled from p_at_id, so the two always
                    // agree.
                    sAttrDef.AttrTypeId =
                        ((int)paramAtId.Value)
                        .ToString(CultureInfo.InvariantCulture);
                    sAttrDef.Name = (string)paramName.Value;
                    sAttrDef.DisplayName = (string)paramDispName.Value;
                    // Description, attribute-type description, unit of measure and range spec
                    // become "" when null, while name and display-name fields are cast directly
                    // and are expected to be present.
                    sAttrDef.Description = Convert.IsDBNull(paramDescr.Value) ? "" : (string)paramDescr.Value;
                    // Trailing whitespace is stripped before mapping the code to a storage type,
                    // so a padded value still parses; the value type below is handled the same
                    // way.
                    sAttrDef.StorageType = ModelDbMappings.ParseAttrStorageType(((string)paramStorageType.Value).TrimEnd());
                    // The flag column is an integer; any nonzero value means indexed, matching the
                    // 1/0 encoding the writers below use for flags.
                    sAttrDef.IsIndexed = (int)paramIsIndexed.Value != 0;
                    sAttrDef.Position = (int)paramPos.Value;
                    sAttrDef.AttrType.Id = ((int)paramAtId.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrDef.AttrType.Name = (string)paramAtName.Value;
                    sAttrDef.AttrType.DisplayName = (string)paramAtDispName.Value;
                    sAttrDef.AttrType.Description = Convert.IsDBNull(paramAtDescr.Value)
                                                        ? ""
                                                        : (string)paramAtDescr.Value;
                    sAttrDef.AttrType.ValueType = ModelDbMappings.ParseAttrValueType(((string)paramAtValType.Value).TrimEnd());
                    sAttrDef.AttrType.Uom = Convert.IsDBNull(paramAtUom.Value) ? "" : (string)paramAtUom.Value;
                    sAttrDef.AttrType.RangeSpec = Convert.IsDBNull(paramAtRangeSpec.Value)
                                                      ? ""
                                                      : (string)paramAtRangeSpec.Value;
                    sAttrDef.AttrType.PackageId =
                        ((int)paramAtPackId.Value)
                        .ToString(CultureInfo.InvariantCulture);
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
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                // Runs on success and on every exception path; the early return above happens
                // before a connection exists, so there is nothing to release there.
                ReleaseConnectionInternal(conn);
            }
        }


        /// <summary>
        /// Asks the database to rebuild its object-type cache; it takes no arguments, returns
        /// nothing and must run inside an active transaction.
        /// </summary>
        public void GenerateObjTypeCache()
        {
            TraceCaller();
            // If this check throws, no connection has been created yet, so nothing needs
            // releasing.
            RequireActiveTransaction();
            OracleConnection conn = CreateConnection();

            try
            {
                OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_objtypecache_generate");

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
            catch (Exception e)
            {
                ModelDbMappings.HandleDatabaseException(e);
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Creates a relationship type and returns its new database id as a string through id. Name
        /// and package id are copied into an args object so that the error handlers can report
        /// them.
        /// </summary>
        public void RelTypeCreate(string name, string displayName, string description, string descriptionFrom,
                                  string descriptionTo, Cardinality cardinalityFrom,
                                  Cardinality cardinalityTo, bool isOrderedFrom, bool isOrderedTo,
                                  string packageId, bool isExtended, out string id)
        {
            // The args object is filled before validation because the catch block hands it to the
            // error context.
            RelTypeCreateArgs args = new RelTypeCreateArgs();
            args.Name = name;
            args.PackageId = packageId;
            TraceCaller();
            ArgumentChecker.RequireArgument("name", args.Name, true);
            ArgumentChecker.RequireArgument("displayName", displayName, true);
            // The (object) casts pick a different RequireArgument overload from the name,
            // display-name and package checks, which pass true.
            ArgumentChecker.RequireArgument("description", (object)description);
            ArgumentChecker.RequireArgument("descrFrom", (object)descriptionFrom);
            ArgumentChecker.RequireArgument("descrTo", (object)descriptionTo);
            ArgumentChecker.RequireArgument("packageId", args.PackageId, true);

            RequireActiveTransaction();
            // id is set before any call that can fail, so the out value is assigned even if an
            // error handler returns instead of throwing.
            id = "";
            // The package id is parsed before the try, so a bad value is reported through
            // ResolveRoleKey rather than the Oracle error mapping, and no connection has been
            // opened yet.
            int packId = ModelDbMappings.ParseIntOrNotify(args.PackageId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ResolveRoleKey));
            OracleConnection connection = CreateConnection();

            try
            {
                OracleCommand cmd = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_reltype_create");
                AddInputParameter(cmd, "p_name", NameParam, args.Name);
                AddInputParameter(cmd, "p_dispname", DisplayNameParam, displayName);
                AddInputParameter(cmd, "p_descr", DescriptionParam, description);
                AddInputParameter(cmd, "p_roledescr_from", RoleDescriptionParam, descriptionFrom);
                AddInputParameter(cmd, "p_roledescr_to", RoleDescriptionParam, descriptionTo);
                AddInputParameter(cmd, "p_card_from", CardinalityParam, ModelDbMappings.FormatCardinality(cardinalityFrom));
                AddInputParameter(cmd, "p_card_to", CardinalityParam, ModelDbMappings.FormatCardinality(cardinalityTo));
                // Booleans are sent as 1/0 flags, the same encoding read back for IsIndexed above.
                AddInputParameter(cmd, "p_ordered_from", FlagParam, isOrderedFrom ? 1 : 0);
                AddInputParameter(cmd, "p_ordered_to", FlagParam, isOrderedTo ? 1 : 0);
                AddInputParameter(cmd, "p_packid", IdParam, packId);
                AddInputParameter(cmd, "p_is_extended", FlagParam, isExtended ? 1 : 0);
                OracleParameter idParameter = AddOutputParameter(cmd, "p_id", IdParam);
                OpenConnectionInternal(connection);
                cmd.ExecuteNonQuery();
                // The procedure's integer id is returned in invariant-culture form, so 42 becomes
                // "42" regardless of the current culture.
                id = ((int)idParameter.Value).ToString(CultureInfo.InvariantCulture);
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
                // Specific Oracle codes are tried first: ArgumentErrorCode goes to the context's
                // Detail and DeleteErrorCode to its Info. HandleDatabaseException is called last
                // for anything those two calls leave unhandled.
                CreateErrorContext errorContext = new CreateErrorContext();
                errorContext.Args = args;
                errorContext.Exception2 = e;
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ArgumentErrorCode,
                                                  new ModelDbMappings.ErrorAction(errorContext.Detail));
                ModelDbMappings.HandleOracleError(errorContext.Exception2, DeleteErrorCode,
                                                  new ModelDbMappings.ErrorAction(errorContext.Info));
                ModelDbMappings.HandleDatabaseException(errorContext.Exception2);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Deletes a relationship type by id; it needs an active transaction and returns nothing.
        /// </summary>
        public void RelTypeDelete(string id)
        {
            RelTypeDeleteArgs args = new RelTypeDeleteArgs();
            args.Id2 = id;
            TraceCaller();
            ArgumentChecker.RequireArgument("id", args.Id2, true);

            RequireActiveTransaction();
            // Relationship-type ids use the RelTypeIdFormat handler, while package ids elsewhere
            // use ResolveRoleKey, so a malformed value is reported according to which kind of id
            // it is.
            int typeId = ModelDbMappings.ParseIntOrNotify(args.Id2, new ModelDbMappings.NotFoundHandler(ArgumentChecker.RelTypeIdFormat));
            OracleConnection connection = CreateConnection();

            try
            {
                OracleCommand cmd = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_reltype_delete");
                AddInputParameter(cmd, "p_id", IdParam, typeId);
                OpenConnectionInternal(connection);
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
            catch (Exception e)
            {
                DeleteErrorContext errorContext = new DeleteErrorContext();
                errorContext.Args = args;
                errorContext.Exception2 = e;
                // Only ErrorCode20017 gets a specific mapping here; every other failure falls
                // through to the generic handler.
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ErrorCode20017,
                                                  new ModelDbMappings.ErrorAction(errorContext.Detail));
                ModelDbMappings.HandleDatabaseException(errorContext.Exception2);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Rewrites the name, descriptions, cardinalities and flags of an existing relationship
        /// type. The package is not among the parameters, because moving between packages is done
        /// by RelTypeMoveToPackage.
        /// </summary>
        public void RelTypeUpdate(string id, string name, string displayName, string description,
                                  string descrFrom, string descrTo, Cardinality cardFrom,
                                  Cardinality cardTo, bool isOrderedFrom, bool isOrderedTo, bool isExtended)
        {
            RelTypeUpdateArgs args = new RelTypeUpdateArgs();
            args.Id2 = id;
            args.Name = name;
            TraceCaller();
            ArgumentChecker.RequireArgument("id", args.Id2, true);
            ArgumentChecker.RequireArgument("name", args.Name, true);
            ArgumentChecker.RequireArgument("displayName", displayName, true);
            ArgumentChecker.RequireArgument("description", (object)description);
            ArgumentChecker.RequireArgument("descrFrom", (object)descrFrom);
            ArgumentChecker.RequireArgument("descrTo", (object)descrTo);

            RequireActiveTransaction();
            // Parsed outside the try, as in the other writers, so a malformed id fails before a
            // connection is created.
            int typeId = ModelDbMappings.ParseIntOrNotify(args.Id2, new ModelDbMappings.NotFoundHandler(ArgumentChecker.RelTypeIdFormat));
            OracleConnection connection = CreateConnection();

            try
            {
                OracleCommand cmd = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_reltype_update");
                AddInputParameter(cmd, "p_id", IdParam, typeId);
                AddInputParameter(cmd, "p_name", NameParam, args.Name);
                AddInputParameter(cmd, "p_dispname", DisplayNameParam, displayName);
                AddInputParameter(cmd, "p_descr", DescriptionParam, description);
                AddInputParameter(cmd, "p_roledescr_from", RoleDescriptionParam, descrFrom);
                AddInputParameter(cmd, "p_roledescr_to", RoleDescriptionParam, descrTo);
                AddInputParameter(cmd, "p_card_from", CardinalityParam, ModelDbMappings.FormatCardinality(cardFrom));
                AddInputParameter(cmd, "p_card_to", CardinalityParam, ModelDbMappings.FormatCardinality(cardTo));
                AddInputParameter(cmd, "p_ordered_from", FlagParam, isOrderedFrom ? 1 : 0);
                AddInputParameter(cmd, "p_ordered_to", FlagParam, isOrderedTo ? 1 : 0);
                AddInputParameter(cmd, "p_is_extended", FlagParam, isExtended ? 1 : 0);
                OpenConnectionInternal(connection);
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
            catch (Exception e)
            {
                // Mapping order differs from create: ErrorCode20017 goes to Detail and
                // ArgumentErrorCode to Info. The generic handler runs last.
                UpdateErrorContext2 errorContext = new UpdateErrorContext2();
                errorContext.Args = args;
                errorContext.Exception2 = e;
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ErrorCode20017,
                                                  new ModelDbMappings.ErrorAction(errorContext.Detail));
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ArgumentErrorCode,
                                                  new ModelDbMappings.ErrorAction(errorContext.Info));
                ModelDbMappings.HandleDatabaseException(errorContext.Exception2);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Moves a relationship type into another package; both ids are parsed to integers before
        /// the connection is created.
        /// </summary>
        public void RelTypeMoveToPackage(string id, string packageId)
        {
            RelTypeMoveArgs args = new RelTypeMoveArgs();
            args.Id2 = id;
            args.PackageId = packageId;
            TraceCaller();
            ArgumentChecker.RequireArgument("id", args.Id2, true);
            ArgumentChecker.RequireArgument("packageId", args.PackageId, true);

            RequireActiveTransaction();
            int typeId = ModelDbMappings.ParseIntOrNotify(args.Id2, new ModelDbMappings.NotFoundHandler(ArgumentChecker.RelTypeIdFormat));
            // The package id goes through the same ResolveRoleKey handler that RelTypeCreate uses
            // for its package.
            int packId = ModelDbMappings.ParseIntOrNotify(args.PackageId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ResolveRoleKey));
            OracleConnection connection = CreateConnection();

            try
            {
                OracleCommand cmd = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_reltype_movetopack");
                AddInputParameter(cmd, "p_id", IdParam, typeId);
                AddInputParameter(cmd, "p_packid", IdParam, packId);
                OpenConnectionInternal(connection);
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
            catch (Exception e)
            {
                MoveErrorContext errorContext = new MoveErrorContext();
                errorContext.Args = args;
                errorContext.Exception2 = e;
                // ErrorCode20017 is mapped to Detail and DeleteErrorCode to Info before the
                // generic handler, the same first code as delete and update.
                ModelDbMappings.HandleOracleError(errorContext.Exception2, ErrorCode20017,
                                                  new ModelDbMappings.ErrorAction(errorContext.Detail));
                ModelDbMappings.HandleOracleError(errorContext.Exception2, DeleteErrorCode,
                                                  new ModelDbMappings.ErrorAction(errorContext.Info));
                ModelDbMappings.HandleDatabaseException(errorContext.Exception2);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        #endregion
    }
}
