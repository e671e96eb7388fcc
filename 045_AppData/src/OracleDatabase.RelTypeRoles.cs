/*
 * Adds and removes the end object types (roles) of a relation type and reads relation types back
 * from Oracle through stored procedures in the spdm_procs package. Every method follows the same
 * pattern: validate and parse the string ids to integers, create a connection, build a
 * stored-procedure command, open the connection, execute, and release the connection in finally.
 * The two write methods require an active transaction; the three read methods do not. In the write
 * methods, exceptions other than IceNetRuntimeException and DatabaseImplException go to
 * ModelDbMappings with an error context. The two detail methods make a second call on the same
 * open connection to read the role rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Text;
using System.Globalization;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace App.Data
{
    #region ----- RelType ---------------------------------------------------------

    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        // implementation: IDatabase -------------------------------------------------

        /// <summary>
        /// Erweitert einen Beziehungstyp um einen seinen Endtyp.
        /// </summary>
        public void RelTypeCreateRole(string relTypeId, Direction direction, string objTypeId)
        {
            // The request object is used only in the catch block, where it goes into the error
            // context so the callbacks can refer to the ids and direction of the failed call.
            RelTypeRequest lRequest = new RelTypeRequest();
            lRequest.RelTypeId = relTypeId;
            lRequest.ObjTypeId = objTypeId;
            lRequest.Direction2 = direction;

            // process parameters
            TraceCaller();

            ArgumentChecker.RequireArgument("relTypeId", relTypeId, true);
            ArgumentChecker.RequireArgument("objTypeId", objTypeId, true);
            // The check runs after the arguments are checked but before the ids are parsed or a
            // connection is created, so a call outside a transaction stops before any database
            // work.
            RequireActiveTransaction();

            // The ids arrive as strings and are parsed to integers here; a malformed value goes to
            // the format handler passed in, not into the procedure call.
            int lRelTypeId = ModelDbMappings.ParseIntOrNotify( relTypeId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.RelTypeIdFormat) );
            int lObjTypeId = ModelDbMappings.ParseIntOrNotify( objTypeId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ObjTypeIdFormat) );
            OracleConnection lConnection = CreateConnection();

            try
            {
                // The procedure gets the relation type id, the direction as formatted by
                // ModelDbMappings, and the object type id; the connection is opened only after the
                // command is fully built.
                OracleCommand lCommand = CreateStoredProcedureCommand(lConnection, "spdm_procs.up_spdm_reltype_role_create");
                AddInputParameter(lCommand, "p_reltypeid", IdParam, lRelTypeId);
                AddInputParameter(lCommand, "p_direction", DirectionParam, ModelDbMappings.FormatDirection(direction));
                AddInputParameter(lCommand, "p_objtypeid", IdParam, lObjTypeId);
                OpenConnectionInternal(lConnection);
                // execute procedure
                lCommand.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                // Exceptions already raised by the runtime or database layer are rethrown
                // unchanged, so they never reach the Oracle-error mapping in the general catch
                // below.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The context carries the request and the original exception; its GeneralInfo,
                // DetailInfo and RoleInfo methods are the callbacks handed to the error mapping.
                CreateRoleContext lContext = new CreateRoleContext();
                lContext.Request = lRequest;
                lContext.Exception2 = ex;
                // Each known Oracle error code is checked in turn against its own context
                // callback; code 20019 is tied to RoleInfo here, while the delete path uses 20020
                // for the same callback.
                ModelDbMappings.HandleOracleError(ex, ErrorCode20017, new ModelDbMappings.ErrorAction(lContext.GeneralInfo));
                ModelDbMappings.HandleOracleError(ex, ErrorCode20006, new ModelDbMappings.ErrorAction(lContext.DetailInfo));
                ModelDbMappings.HandleOracleError(ex, ErrorCode20019, new ModelDbMappings.ErrorAction(lContext.RoleInfo));
                // Exceptions that match none of the three codes are passed to the general database
                // exception mapping.
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                // The connection is released on every path, including success and each rethrow.
                ReleaseConnectionInternal(lConnection);
            }
        }

        /// <summary>
        /// Löscht für einen Beziehungstyp einen seiner Endtypen und alle diesen Endtyp betreffende
        /// Beziehungen.
        /// </summary>
        public void RelTypeDeleteRole(string relTypeId, Direction direction, string objTypeId, string[] aObjTypesDelete)
        {
            // Uses a separate request type from the create path so that DeleteRoleContext can
            // report this call's relation type, object type and direction.
            RelTypeDeleteRequest lRequest = new RelTypeDeleteRequest();
            lRequest.RelTypeId = relTypeId;
            lRequest.ObjTypeId = objTypeId;
            lRequest.Direction2 = direction;

            // process parameters
            TraceCaller();

            ArgumentChecker.RequireArgument("relTypeId", relTypeId, true);
            ArgumentChecker.RequireArgument("objTypeId", objTypeId, true);
            // The array is checked separately from the two ids with the two-argument form; an
            // empty array passes and simply skips the preparation loop.
            ArgumentChecker.RequireArgument("aObjTypesDelete", (object)aObjTypesDelete);
            RequireActiveTransaction();

            int lRelTypeId = ModelDbMappings.ParseIntOrNotify( relTypeId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.RelTypeIdFormat) );
            int lObjTypeId = ModelDbMappings.ParseIntOrNotify( objTypeId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ObjTypeIdFormat) );
            OracleConnection lConnection = CreateConnection();

            try
            {
                // The connection is opened before the loop because every preparation command in
                // the loop and the final delete run on this one open connection.
                OpenConnectionInternal(lConnection);

                // Each object type id in aObjTypesDelete is parsed and sent to the delprep
                // procedure with the same relation type and direction. All of them run before the
                // role delete, so for an array of three ids, three prep calls run and then one
                // delete call.
                foreach (string newAbjId in aObjTypesDelete)
                {
                    // A malformed entry goes to the object type format handler; prep calls for
                    // earlier entries have already executed on the connection by then.
                    int iAbj = ModelDbMappings.ParseIntOrNotify(newAbjId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ObjTypeIdFormat));
                    OracleCommand lCommandAbj = CreateStoredProcedureCommand(lConnection, "spdm_procs.up_spdm_reltype_role_delprep");
                    AddInputParameter(lCommandAbj, "p_reltypeid", IdParam, lRelTypeId);
                    AddInputParameter(lCommandAbj, "p_objtypeid", IdParam, iAbj);
                    AddInputParameter(lCommandAbj, "p_direction", DirectionParam, ModelDbMappings.FormatDirection(direction));
                    lCommandAbj.ExecuteNonQuery();
                }
                // The final delete uses objTypeId, not the array entries, so the role removed is
                // the one named by objTypeId whether or not that id also appears in
                // aObjTypesDelete.
                OracleCommand lCommand = CreateStoredProcedureCommand(lConnection, "spdm_procs.up_spdm_reltype_role_delete");
                AddInputParameter(lCommand, "p_reltypeid", IdParam, lRelTypeId);
                AddInputParameter(lCommand, "p_objtypeid", IdParam, lObjTypeId);
                AddInputParameter(lCommand, "p_direction", DirectionParam, ModelDbMappings.FormatDirection( direction));
                // execute procedure
                lCommand.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                // Layer exceptions bypass the Oracle-error mapping, as in the create path.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The context is built only when an unexpected exception occurs, combining the
                // request with the caught exception.
                DeleteRoleContext lContext = new DeleteRoleContext();
                lContext.Request = lRequest;
                lContext.Exception2 = ex;
                ModelDbMappings.HandleOracleError(ex, ErrorCode20017, new ModelDbMappings.ErrorAction(lContext.GeneralInfo));
                ModelDbMappings.HandleOracleError(ex, ErrorCode20006, new ModelDbMappings.ErrorAction(lContext.DetailInfo));
                // Role-specific errors for delete are recognised by code 20020, where create
                // checks 20019.
                ModelDbMappings.HandleOracleError(ex, ErrorCode20020, new ModelDbMappings.ErrorAction(lContext.RoleInfo));
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                // Releasing here also covers a failure partway through the prep loop.
                ReleaseConnectionInternal(lConnection);
            }
        }

        /// <summary>
        /// Liefert die Liste aller Beziehungstypen.
        /// </summary>
        public void RelTypeGetList(out RelTypeRecord[] aRelTypes)
        {
            // Reads every relation type through a returned cursor; no arguments and no transaction
            // are required.
            TraceCaller();

            List<RelTypeRecord> lList = new List<RelTypeRecord>();
            OracleConnection lConnection = CreateConnection();

            try
            {
                OracleCommand lCommand = CreateStoredProcedureCommand( lConnection, "spdm_procs.up_spdm_reltype_getlist");
                // The cursor parameter is registered as an output so that ExecuteReader returns
                // its rows.
                OracleParameter lCursorParameter = AddOutputParameter(lCommand, "io_cursor", CursorParam );
                OpenConnectionInternal(lConnection);
     
                // execute procedure
                using (OracleDataReader lReader = lCommand.ExecuteReader())
                {
                    // Column positions are fixed: 0 id, 1 name, 2 display name, 3 to 5
                    // descriptions, 6 and 7 cardinalities, 8 and 9 ordered flags, 10 package id
                    // and 11 extended flag.
                    while (lReader.Read())
                    {
                        RelTypeRecord lRecord = new RelTypeRecord();
                        // Integer ids are turned into strings with the invariant culture, so the
                        // text does not depend on the thread culture.
                        lRecord.Id = lReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        lRecord.Name  = lReader.GetString(1);
                        lRecord.DisplayName  = lReader.GetString(2);
                            // The three description columns may be NULL and are mapped to the
                            // empty string; name and display name are read without a null check.
                            lRecord.Description  = lReader.IsDBNull(3) ? "" : lReader.GetString(3);
                            lRecord.DescriptionFrom  = lReader.IsDBNull(4)? "" : lReader.GetString(4);
                            lRecord.DescriptionTo  = lReader.IsDBNull(5)? "" : lReader.GetString(5);
                        // Trailing white space is removed before the cardinality is parsed, so a
                        // value padded with spaces is parsed the same as one without.
                        lRecord.CardinalityFrom = ModelDbMappings.ParseCardinality( lReader.GetString(6).TrimEnd(null) );
                        lRecord.CardinalityTo = ModelDbMappings.ParseCardinality( lReader.GetString(7).TrimEnd(null) );
                        // Flags are stored as integers: 0 gives false and any other value, for
                        // example 1 or 2, gives true.
                        lRecord.IsOrderedFrom  = (lReader.GetInt32(8) != 0);
                        lRecord.IsOrderedTo  = (lReader.GetInt32(9) != 0);
                        lRecord.PackageId = lReader.GetInt32(10).ToString(CultureInfo.InvariantCulture);
                        lRecord.IsExtended = (lReader.GetInt32(11) != 0);
                 
                        lList.Add(lRecord);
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
                // Any other exception goes to the general database exception mapping.
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(lConnection);
            }

            // The array is built after the connection is released; with no rows it is an empty
            // array, not null.
            aRelTypes = lList.ToArray();
        }

        /// <summary>
        /// Liefert die Stammdaten und Endtypenmenge eines Beziehungstyps.
        /// </summary>
        public void RelTypeGetDetails(string id, out bool isFound, out RelTypeRecord sRelType, out ArcTypeRecord[] aArcTypes)
        {
            // Returns the master data of one relation type looked up by numeric id, plus its roles
            // as arc type records.
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
     
            // The out values are set before any check so that every early return leaves them
            // defined: not found, an empty record and a null role array.
            isFound = false;
            sRelType = new RelTypeRecord();
            aArcTypes = null;
     
            int lRelTypeId;
            // An id that is not an integer is treated as not found and returns before any
            // connection is created, instead of raising a format error as the write methods do.
            if ( !ModelDbMappings.TryParseInt( id, out lRelTypeId ) )
                return;

            List<ArcTypeRecord> lList = new List<ArcTypeRecord>();
            OracleConnection lConnection = CreateConnection();

            try
            {
                // call the procedure to get the basic data

                OracleCommand lCommand = CreateStoredProcedureCommand( lConnection, "spdm_procs.up_spdm_reltype_getdetail");
                // Only p_id is an input; the other eleven parameters are outputs that the
                // procedure fills for the requested relation type.
                OracleParameter lIdParameter = AddInputParameter(lCommand, "p_id", IdParam, lRelTypeId );
                OracleParameter lNameParameter = AddOutputParameter(lCommand, "p_name", NameParam );
                OracleParameter lDisplayNameParameter = AddOutputParameter(lCommand, "p_dispname", DisplayNameParam );
                OracleParameter lDescriptionParameter = AddOutputParameter(lCommand, "p_descr", DescriptionParam );
                OracleParameter lDescriptionFromParameter = AddOutputParameter(lCommand, "p_roledescr_from", RoleDescriptionParam );
                OracleParameter lDescriptionToParameter = AddOutputParameter(lCommand, "p_roledescr_to", RoleDescriptionParam );
                OracleParameter lCardinalityFromParameter = AddOutputParameter(lCommand, "p_card_from", CardinalityParam );
                OracleParameter lCardinalityToParameter = AddOutputParameter(lCommand, "p_card_to", CardinalityParam );
                OracleParameter lOrderedFromParameter = AddOutputParameter(lCommand, "p_ordered_from", FlagParam );
                OracleParameter lOrderedToParameter = AddOutputParameter(lCommand, "p_ordered_to", FlagParam );
                OracleParameter lPackIdParameter = AddOutputParameter(lCommand, "p_packid", IdParam );
                OracleParameter lIsExtendedParameter = AddOutputParameter(lCommand, "p_is_extended", FlagParam );
                OpenConnectionInternal(lConnection);

                // execute procedure
                lCommand.ExecuteNonQuery();

                // Existence is decided by the name output: a NULL name means no relation type with
                // this id exists.
                isFound = !Convert.IsDBNull(lNameParameter.Value);

                if (isFound)
                {
                    // The id is read back from the p_id parameter, which holds the integer passed
                    // in, and formatted with the invariant culture.
                    sRelType.Id = ((int)lIdParameter.Value).ToString(CultureInfo.InvariantCulture);
                    sRelType.Name  = (string)lNameParameter.Value;
                    sRelType.DisplayName  = (string)lDisplayNameParameter.Value;                        
                    // Nullable descriptions become empty strings; cardinalities are trimmed before
                    // parsing, and integer flags become booleans by comparison with zero.
                    sRelType.Description  = Convert.IsDBNull(lDescriptionParameter.Value)? "" : (string)lDescriptionParameter.Value;                        
                    sRelType.DescriptionFrom  = Convert.IsDBNull(lDescriptionFromParameter.Value)? "" : (string)lDescriptionFromParameter.Value;                        
                    sRelType.DescriptionTo  = Convert.IsDBNull(lDescriptionToParameter.Value)? "" : (string)lDescriptionToParameter.Value;                        
                    sRelType.CardinalityFrom  = ModelDbMappings.ParseCardinality( ((string)lCardinalityFromParameter.Value).TrimEnd(null) );
                    sRelType.CardinalityTo  = ModelDbMappings.ParseCardinality( ((string)lCardinalityToParameter.Value).TrimEnd(null) );
                    sRelType.IsOrderedFrom  = ((int)lOrderedFromParameter.Value != 0);
                    sRelType.IsOrderedTo  = ((int)lOrderedToParameter.Value != 0);
                    sRelType.PackageId = ((int)lPackIdParameter.Value).ToString(CultureInfo.InvariantCulture);                        
                    // Returning from the else branch skips the role query and the final array
                    // assignment, so a missing relation type leaves aArcTypes null, while finally
                    // still releases the connection.
                    sRelType.IsExtended = ((int)lIsExtendedParameter.Value != 0);
                }
                else
                    return;

                // read the role records

                OracleCommand lRolesCommand = CreateStoredProcedureCommand( lConnection, "spdm_procs.up_spdm_reltype_getroles");
                // The role query runs on the connection that is already open and uses the same
                // parsed id.
                AddInputParameter(lRolesCommand, "p_id", IdParam, lRelTypeId);
                AddOutputParameter(lRolesCommand, "io_cursor", CursorParam );

                // execute procedure
                using (OracleDataReader lReader = lRolesCommand.ExecuteReader())
                {
                    while (lReader.Read())
                    {
                        ArcTypeRecord lArcType = new ArcTypeRecord();
                        // In the role cursor column 0 holds the object type id and column 1 the
                        // relation type id, the reverse of the order in which the record fields
                        // are assigned.
                        lArcType.RelTypeId = lReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        lArcType.ObjTypeId = lReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        // The direction text is trimmed before parsing, as the cardinalities are.
                        lArcType.Direction = ModelDbMappings.ParseDirection(lReader.GetString(2).TrimEnd(null));

                        lList.Add( lArcType );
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
                // Other exceptions are mapped to database errors; layer exceptions were rethrown
                // above.
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(lConnection);
            }

            // Reached only when the relation type was found; an existing type with no roles yields
            // an empty array.
            aArcTypes = lList.ToArray();
        }

        /// <summary>
        /// Liefert die Stammdaten und Endtypenmenge eines Beziehungstyps (über seinen Namen).
        /// </summary>
        public void RelTypeGetDetailsByName(string name, out bool isFound, out RelTypeRecord sRelType, out ArcTypeRecord[] aArcTypes)
        {
            // Same as the lookup by id, but the name is the input and the id is an output of the
            // by-name procedure.
            TraceCaller();
            ArgumentChecker.RequireArgument("name", name, true);
     
            // Defaults match the id lookup: not found, an empty record and a null role array.
            isFound = false;
            sRelType = new RelTypeRecord();
            aArcTypes = null;
     
            List<ArcTypeRecord> lList = new List<ArcTypeRecord>();
            OracleConnection lConnection = CreateConnection();

            try
            {
                // call the procedure to get the basic data

                OracleCommand lCommand = CreateStoredProcedureCommand( lConnection, "spdm_procs.up_spdm_reltype_getdetail_bn");
                // Here p_id is an output and p_name the input, the reverse of the id lookup.
                OracleParameter lIdParameter = AddOutputParameter(lCommand, "p_id", IdParam );
                OracleParameter lNameParameter = AddInputParameter(lCommand, "p_name", NameParam, name);
                OracleParameter lDisplayNameParameter = AddOutputParameter(lCommand, "p_dispname", DisplayNameParam);
                OracleParameter lDescriptionParameter = AddOutputParameter(lCommand, "p_descr", DescriptionParam);
                OracleParameter lDescriptionFromParameter = AddOutputParameter(lCommand, "p_roledescr_from", RoleDescriptionParam);
                OracleParameter lDescriptionToParameter = AddOutputParameter(lCommand, "p_roledescr_to", RoleDescriptionParam);
                OracleParameter lCardinalityFromParameter = AddOutputParameter(lCommand, "p_card_from", CardinalityParam);
                OracleParameter lCardinalityToParameter = AddOutputParameter(lCommand, "p_card_to", CardinalityParam);
                OracleParameter lOrderedFromParameter = AddOutputParameter(lCommand, "p_ordered_from", FlagParam);
                OracleParameter lOrderedToParameter = AddOutputParameter(lCommand, "p_ordered_to", FlagParam);
                OracleParameter lPackIdParameter = AddOutputParameter(lCommand, "p_packid", IdParam);
                OracleParameter lIsExtendedParameter = AddOutputParameter(lCommand, "p_is_extended", FlagParam);
                OpenConnectionInternal(lConnection);

                // execute procedure
                lCommand.ExecuteNonQuery();

                // Existence is decided by the id output, since the name is always set as the
                // input.
                isFound = !Convert.IsDBNull(lIdParameter.Value);

                if (isFound)
                {
                    sRelType.Id = ((int)lIdParameter.Value).ToString(CultureInfo.InvariantCulture);
                    // The name is read from the parameter bound as input, so it is the value the
                    // caller passed.
                    sRelType.Name  = (string)lNameParameter.Value;
                    sRelType.DisplayName  = (string)lDisplayNameParameter.Value;                        
                    sRelType.Description  = Convert.IsDBNull(lDescriptionParameter.Value)? "" : (string)lDescriptionParameter.Value;                        
                    sRelType.DescriptionFrom  = Convert.IsDBNull(lDescriptionFromParameter.Value)? "" : (string)lDescriptionFromParameter.Value;                        
                    sRelType.DescriptionTo  = Convert.IsDBNull(lDescriptionToParameter.Value)? "" : (string)lDescriptionToParameter.Value;                        
                    sRelType.CardinalityFrom  = ModelDbMappings.ParseCardinality( ((string)lCardinalityFromParameter.Value).TrimEnd(null) );
                    sRelType.CardinalityTo  = ModelDbMappings.ParseCardinality( ((string)lCardinalityToParameter.Value).TrimEnd(null) );
                    sRelType.IsOrderedFrom  = ((int)lOrderedFromParameter.Value != 0);
                    sRelType.IsOrderedTo  = ((int)lOrderedToParameter.Value != 0);
                    sRelType.PackageId = ((int)lPackIdParameter.Value).ToString(CultureInfo.InvariantCulture);                        
                    sRelType.IsExtended = ((int)lIsExtendedParameter.Value != 0);
                }
                else
                    return;

                // read the role records

                OracleCommand lRolesCommand = CreateStoredProcedureCommand( lConnection, "spdm_procs.up_spdm_reltype_getroles");
                // The role query is keyed by the id just read from the first call, passed as its
                // invariant-culture string, because the caller only supplied a name.
                OracleParameter lRolesIdParameter = AddInputParameter(lRolesCommand, "p_id", IdParam, sRelType.Id );
                OracleParameter lRolesCursorParameter = AddOutputParameter(lRolesCommand, "io_cursor", CursorParam );

                // execute procedure
                using (OracleDataReader lReader = lRolesCommand.ExecuteReader())
                {
                    while (lReader.Read())
                    {
                        ArcTypeRecord lArcType = new ArcTypeRecord();
                        // The column order matches the id lookup: column 1 is the relation type id
                        // and column 0 the object type id.
                        lArcType.RelTypeId = lReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        lArcType.ObjTypeId = lReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        lArcType.Direction = ModelDbMappings.ParseDirection(lReader.GetString(2).TrimEnd(null));

                        lList.Add( lArcType );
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
                // Other exceptions are mapped to database errors; layer exceptions were rethrown
                // above.
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(lConnection);
            }

            // Set only when the relation type was found; it may be an empty array if the type has
            // no roles.
            aArcTypes = lList.ToArray();
        }

        #endregion ------------------------------------------------------------------
 
     }
 }
