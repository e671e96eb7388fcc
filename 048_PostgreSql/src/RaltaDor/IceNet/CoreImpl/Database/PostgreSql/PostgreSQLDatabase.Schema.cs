/*
 * Maps the relationship-type schema operations of CDatabase onto PostgreSQL stored procedures
 * through Npgsql. These cover updating a type, moving it to a package, adding and removing roles,
 * listing types, reading one type by id or by name, and creating, deleting and updating attribute
 * definitions. The methods share one shape: trace the call, check any arguments through qwqhki,
 * call NotifyDbModification when the method writes, and turn string ids into integers through
 * ktayok. They then create a connection, add the parameters, open it, execute, and release it in
 * finally. Exceptions of type IceNetRuntimeException or DatabaseImplException pass through
 * unchanged; any other exception goes to ktayok.fubqia once per procedure code and then to
 * ktayok.fubqib.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using Npgsql;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
    public partial class CDatabase
    {
        // ========================================================================
        /// <summary>
        /// Implementation of method RelTypeUpdate.
        /// </summary>
        // ========================================================================
        public void RelTypeUpdate(
            string id,
            string name,
            string displayName,
            string description,
            string descrFrom,
            string descrTo,
            Cardinality cardFrom,
            Cardinality cardTo,
            bool isOrderedFrom,
            bool isOrderedTo,
            bool isExtended)
        {
            // This is a write. After the argument checks it calls NotifyDbModification before any
            // id is converted or any connection is created, so nothing reaches the database if
            // that call throws.
            TraceFncApi();

            // --------------------------
            // parameter validation
            // --------------------------
            qwqhki.cwiber("id", id);
            // id, name and displayName go through qwqhki.cwiber, while the three description texts
            // go through the separate qwqhki.cwibeq check.
            qwqhki.cwiber("name", name);
            qwqhki.cwiber("displayName", displayName);
            qwqhki.cwibeq("description", description);
            qwqhki.cwibeq("descrFrom", descrFrom);
            qwqhki.cwibeq("descrTo", descrTo);

            // --------------------------
            // check DB access
            // --------------------------
            NotifyDbModification();

            // The string id becomes the integer key here, outside the try block. A failure in
            // ktayok.fubqht therefore never reaches the error mapping below, and no connection
            // exists yet that would need releasing. qwqhki.cwibfr is the same member the catch
            // block pairs with PDTX_SCM_RELTP_NEX.
            int relTypeId = ktayok.fubqht(id, qwqhki.cwibfr);

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnectionInternally();

            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateSqlCommand(connection, "up_spdm_reltype_update");
                // The names given here are the argument names up_spdm_reltype_update receives. The
                // Integer, Varchar, Char and Boolean descriptors fix the type and size sent for
                // each value, matching the descriptors the read methods use for the same fields.
                AddInputParam(cmd, "p_id", IntegerParam1, relTypeId);
                AddInputParam(cmd, "p_name", Varchar128Param1, name);
                AddInputParam(cmd, "p_dispname", Varchar64Param1, displayName);
                AddInputParam(cmd, "p_descr", Varchar256Param2, description);
                AddInputParam(cmd, "p_roledescr_from", Varchar256Param4, descrFrom);
                AddInputParam(cmd, "p_roledescr_to", Varchar256Param4, descrTo);
                // Cardinalities are written through ktayok.fubqhl into a Char10 parameter. The
                // read methods below turn the stored text back into a Cardinality with
                // ktayok.fubqhm, after trimming it.
                AddInputParam(cmd, "p_card_from", Char10Param2, ktayok.fubqhl(cardFrom));
                AddInputParam(cmd, "p_card_to", Char10Param2, ktayok.fubqhl(cardTo));
                AddInputParam(cmd, "p_ordered_from", BooleanParam, isOrderedFrom);
                AddInputParam(cmd, "p_ordered_to", BooleanParam, isOrderedTo);
                AddInputParam(cmd, "p_extended", BooleanParam, isExtended);

                // The connection is opened only once the command is fully built, right before it
                // runs.
                OpenConnectionInternally(connection);

                // The returned row count is not inspected. Success here means only that the
                // procedure raised no error.
                cmd.ExecuteNonQuery();
            }
            // --------------------------
            // error handling
            // --------------------------
            catch (IceNetRuntimeException)
            {
                // Exceptions of the program's own runtime and database-implementation types are
                // rethrown as they are, so the generic handler below never sees them.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is offered to ktayok.fubqia once per procedure code. Each
                // code is paired with a lambda that receives the caught exception and the caller's
                // original string, not the converted integer, so anything built from it shows the
                // text the caller passed.
                ktayok.fubqia(e, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(e, id));
                ktayok.fubqia(e, "PDTX_SCM_RELTP_AEX", () => ExceptionHelper.ThrowModelError2502(e, name));
                // ktayok.fubqib is called last, after every code-specific mapping has had its
                // turn.
                ktayok.fubqib(e);
            }
            finally
            {
                // The release runs on success, on each rethrow and on any other exception, so the
                // connection created above is handed back once on every path.
                ReleaseConnectionInternally(connection);
            }
        }

        // ========================================================================
        /// <summary>
        /// Implementation of method RelTypeMoveToPackage.
        /// </summary>
        // ========================================================================
        public void RelTypeMoveToPackage(string id, string packId)
        {
            TraceFncApi();

            // --------------------------
            // parameter validation
            // --------------------------
            qwqhki.cwiber("id", id);
            qwqhki.cwiber("packId", packId);

            // --------------------------
            // check DB access
            // --------------------------
            NotifyDbModification();

            int relTypeId = ktayok.fubqht(id, qwqhki.cwibfr);
            // packId is converted through qwqhki.cwibfc, the same member the catch block pairs
            // with PDTX_SCM_PACKG_NEX. Both conversions finish before a connection exists.
            int newPackId = ktayok.fubqht(packId, qwqhki.cwibfc);

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnectionInternally();

            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateSqlCommand(connection, "up_spdm_reltype_movetopack");
                // Only the two integer keys are sent; the procedure receives no other field of the
                // relationship type.
                AddInputParam(cmd, "p_id", IntegerParam1, relTypeId);
                AddInputParam(cmd, "p_packid", IntegerParam1, newPackId);

                OpenConnectionInternally(connection);

                cmd.ExecuteNonQuery();
            }
            // --------------------------
            // error handling
            // --------------------------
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
                // Two codes are mapped here, one for each id, and each is reported with the
                // caller's original string rather than its integer form.
                ktayok.fubqia(e, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(e, id));
                ktayok.fubqia(e, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(e, packId));
                ktayok.fubqib(e);
            }
            finally
            {
                ReleaseConnectionInternally(connection);
            }
        }

        // ========================================================================
        /// <summary>
        /// Implementation of method RelTypeCreateRole.
        /// </summary>
        // ========================================================================
        public void RelTypeCreateRole(
            string relTypeId,
            Direction direction,
            string objTypeId)
        {
            TraceFncApi();

            // --------------------------
            // parameter validation
            // --------------------------
            qwqhki.cwiber("relTypeId", relTypeId);
            qwqhki.cwiber("objTypeId", objTypeId);

            // --------------------------
            // check DB access
            // --------------------------
            NotifyDbModification();

            int iRelTypid = ktayok.fubqht(relTypeId, qwqhki.cwibfr);
            // objTypeId is converted with qwqhki.cwibfl, the member the catch block pairs with
            // PDTX_SCM_OBJTP_NEX. Both conversions happen before the connection is created.
            int iObjTypid = ktayok.fubqht(objTypeId, qwqhki.cwibfl);

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnectionInternally();

            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateSqlCommand(connection, "up_spdm_reltype_role_create");
                AddInputParam(cmd, "p_reltypeid", IntegerParam1, iRelTypid);
                // The Direction value is written as text through ktayok.fubqhj into a Char10
                // parameter. RelTypeGetDetails reads it back with ktayok.ParseDirection after
                // trimming.
                AddInputParam(cmd, "p_direction", Char10Param1, ktayok.fubqhj(direction));
                AddInputParam(cmd, "p_objtypeid", IntegerParam1, iObjTypid);

                OpenConnectionInternally(connection);

                cmd.ExecuteNonQuery();
            }
            // --------------------------
            // error handling
            // --------------------------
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
                ktayok.fubqia(e, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(e, relTypeId));
                ktayok.fubqia(e, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(e, objTypeId));
                // For PDTX_SCM_ROLTP_AEX the lambda hands both string ids and the direction to
                // DatabaseImplUtil.ThrowRelationshipTypeDirectionModificationFailed, so the mapped
                // error names the whole role: relationship type, object type and side.
                ktayok.fubqia(e, "PDTX_SCM_ROLTP_AEX", () => DatabaseImplUtil.ThrowRelationshipTypeDirectionModificationFailed(e, relTypeId, objTypeId, direction));
                ktayok.fubqib(e);
            }
            finally
            {
                ReleaseConnectionInternally(connection);
            }
        }

        // ========================================================================
        /// <summary>
        /// Implementation of method RelTypeDeleteRole.
        /// </summary>
        // ========================================================================
        public void RelTypeDeleteRole(
            string relTypeId,
            Direction direction,
            string objTypeId,
            string[] aObjTypesDelete)
        {
            TraceFncApi();

            // --------------------------
            // parameter validation
            // --------------------------
            qwqhki.cwiber("relTypeId", relTypeId);
            qwqhki.cwiber("objTypeId", objTypeId);
            // The array is only checked as optional text, and the loop below skips a null array.
            qwqhki.cwibeq("aObjTypesDelete", aObjTypesDelete);

            // --------------------------
            // check DB access
            // --------------------------
            NotifyDbModification();

            // The two main ids are converted here, outside the try block. The entries of
            // aObjTypesDelete are converted later, inside it.
            int iRelTypid = ktayok.fubqht(relTypeId, qwqhki.cwibfr);
            int iObjTypid = ktayok.fubqht(objTypeId, qwqhki.cwibfl);

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnectionInternally();

            try
            {
                // Unlike the single-command methods, this one opens the connection before any
                // command is built, because the loop below runs several commands on it. Each
                // command then goes through prepareCommand instead of opening the connection
                // again.
                OpenConnectionInternally(connection);

                // ------------------------
                // remove the definitions for the object types
                // ------------------------
                for (int i = 0; aObjTypesDelete != null && i < aObjTypesDelete.Length; i++)
                {
                    // With aObjTypesDelete = {"7", "9"}, up_spdm_reltype_role_prepare_delete runs
                    // twice, for object types 7 and 9, and then the role delete runs once for
                    // objTypeId. With a null or empty array, only the role delete runs.
                    string strObjTypid = aObjTypesDelete[i];

                    // Each entry is converted inside the try block, so a bad entry goes through
                    // the catch chain below. By then, the prepare-delete calls for the entries
                    // before it have already been executed.
                    int iObjDelTypid = ktayok.fubqht(strObjTypid, qwqhki.cwibfl);

                    // --------------------------
                    // cmd function uses stored procedure
                    // --------------------------
                    NpgsqlCommand cmdOTP = CreateSqlCommand(connection, "up_spdm_reltype_role_prepare_delete");
                    AddInputParam(cmdOTP, "p_reltypeid", IntegerParam1, iRelTypid);
                    AddInputParam(cmdOTP, "p_objtypeid", IntegerParam1, iObjDelTypid);
                    AddInputParam(cmdOTP, "p_direction", Char10Param1, ktayok.fubqhj(direction));

                    // prepareCommand is applied to each command right before it executes, in place
                    // of the OpenConnectionInternally call the other methods make at this point.
                    prepareCommand(cmdOTP);

                    cmdOTP.ExecuteNonQuery();
                }

                // ------------------------
                // delete the role record
                // ------------------------
                NpgsqlCommand cmd = CreateSqlCommand(connection, "up_spdm_reltype_role_delete");
                // The role record is deleted only after every prepare-delete call has run. It is
                // addressed by the role's own objTypeId, not by any entry of the array, with the
                // same direction text.
                AddInputParam(cmd, "p_reltypeid", IntegerParam1, iRelTypid);
                AddInputParam(cmd, "p_objtypeid", IntegerParam1, iObjTypid);
                AddInputParam(cmd, "p_direction", Char10Param1, ktayok.fubqhj(direction));

                prepareCommand(cmd);

                cmd.ExecuteNonQuery();
            }
            // --------------------------
            // error handling
            // --------------------------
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
                ktayok.fubqia(e, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(e, relTypeId));
                ktayok.fubqia(e, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(e, objTypeId));
                // For PDTX_SCM_ROLTP_NEX the failure is reported through
                // DatabaseImplUtil.ThrowRelationshipTypeDirectionUnsettingFailed, with both string
                // ids and the direction.
                ktayok.fubqia(e, "PDTX_SCM_ROLTP_NEX", () => DatabaseImplUtil.ThrowRelationshipTypeDirectionUnsettingFailed(e, relTypeId, objTypeId, direction));
                ktayok.fubqib(e);
            }
            finally
            {
                ReleaseConnectionInternally(connection);
            }
        }

        // ========================================================================
        /// <summary>
        /// Implementation of method RelTypeGetList.
        /// </summary>
        // ========================================================================
        public void RelTypeGetList(
            out RelTypeRecord[] aRelTypes)
        {
            // This is a read: there are no arguments to check, and NotifyDbModification is not
            // called.
            TraceFncApi();

            // --------------------------
            // init locals
            // --------------------------
            List<RelTypeRecord> lstRelTypes = new List<RelTypeRecord>();

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnectionInternally();

            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateSqlCommand(connection, "up_spdm_reltype_getlist");

                OpenConnectionInternally(connection);

                // The reader is disposed by the using block before the connection is released in
                // finally.
                using (NpgsqlDataReader reader = cmd.ExecuteReader(CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        RelTypeRecord sRelType = new RelTypeRecord();

                        // Columns are read by position, so the result of up_spdm_reltype_getlist
                        // must keep this order: 0 id, 1 name, 2 display name, 3 to 5 descriptions,
                        // 6 and 7 cardinalities, 8 and 9 ordering flags, 10 package id, 11
                        // extended flag. Integer keys become invariant-culture strings, so 1234 is
                        // always "1234", with no group separator.
                        sRelType.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        // Name and display name are read without a null check. GetString on a
                        // database null throws, and that exception lands in the generic catch.
                        sRelType.Name = reader.GetString(1);
                        sRelType.DisplayName = reader.GetString(2);

                        // Database nulls in the descriptions become empty strings.
                        sRelType.Description = reader.IsDBNull(3) ? "" : reader.GetString(3);
                        sRelType.DescriptionFrom = reader.IsDBNull(4) ? "" : reader.GetString(4);
                        sRelType.DescriptionTo = reader.IsDBNull(5) ? "" : reader.GetString(5);

                        // Fixed-width character values come back padded with trailing blanks.
                        // TrimEnd(null) removes all trailing white space, so ktayok.fubqhm sees
                        // only the stored text.
                        sRelType.CardinalityFrom = ktayok.fubqhm(reader.GetString(6).TrimEnd(null));
                        sRelType.CardinalityTo = ktayok.fubqhm(reader.GetString(7).TrimEnd(null));
                        sRelType.IsOrderedFrom = reader.GetBoolean(8);
                        sRelType.IsOrderedTo = reader.GetBoolean(9);

                        sRelType.PackageId = reader.GetInt32(10).ToString(CultureInfo.InvariantCulture);
                        sRelType.IsExtended = reader.GetBoolean(11);

                        lstRelTypes.Add(sRelType);
                    }
                }
            }
            // --------------------------
            // error handling
            // --------------------------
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
                // A list has no procedure codes to map, so every other exception goes straight to
                // ktayok.fubqib.
                ktayok.fubqib(e);
            }
            finally
            {
                ReleaseConnectionInternally(connection);
            }

            // The array is built only after the connection has been released. When the method
            // returns normally it is never null; with no rows it is empty.
            aRelTypes = lstRelTypes.ToArray();
        }

        // ========================================================================
        /// <summary>
        /// Implementation of method RelTypeGetDetails.
        /// </summary>
        // ========================================================================
        public void RelTypeGetDetails(
            string id,
            out bool isFound,
            out RelTypeRecord sRelType,
            out ArcTypeRecord[] aArcTypes)
        {
            TraceFncApi();

            // --------------------------
            // parameter validation
            // --------------------------
            qwqhki.cwiber("id", id);

            // --------------------------
            // init out parameters
            // --------------------------
            isFound = false;
            // All out parameters get values first, so each early return below leaves isFound
            // false, an empty RelTypeRecord and a null arc array.
            sRelType = new RelTypeRecord();
            aArcTypes = null;

            // --------------------------
            // convert the id
            // --------------------------
            if (!ktayok.fubqhu(id, out int iRelTypeId))
            {
                // --------------------------
                // Id is not a valid reltype id
                // --------------------------
                return;
            }

            // --------------------------
            // init locals
            // --------------------------
            List<ArcTypeRecord> lstArcTypes = new List<ArcTypeRecord>();

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnectionInternally();

            // An id that ktayok.fubqhu does not accept returns above as not found, before any
            // connection is created. Unlike the writers, no ktayok.fubqht conversion is used for
            // this id.
            try
            {
                // --------------------------
                // get the reltype itself
                // --------------------------

                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateSqlCommand(connection, "up_spdm_reltype_getdetail");
                // pId is the only input. The other parameters are outputs filled by
                // up_spdm_reltype_getdetail, with the same descriptors RelTypeUpdate uses when
                // writing these fields.
                NpgsqlParameter pId = AddInputParam(cmd, "p_id", IntegerParam1, iRelTypeId);
                NpgsqlParameter pName = AddOutputParam(cmd, "p_name", Varchar128Param1);
                NpgsqlParameter pDispName = AddOutputParam(cmd, "p_dispname", Varchar64Param1);
                NpgsqlParameter pDescription = AddOutputParam(cmd, "p_descr", Varchar256Param2);
                NpgsqlParameter pDescrFrom = AddOutputParam(cmd, "p_roledescr_from", Varchar256Param4);
                NpgsqlParameter pDescrTo = AddOutputParam(cmd, "p_roledescr_to", Varchar256Param4);
                NpgsqlParameter pCardFrom = AddOutputParam(cmd, "p_card_from", Char10Param2);
                NpgsqlParameter pCardTo = AddOutputParam(cmd, "p_card_to", Char10Param2);
                NpgsqlParameter pOrderedFrom = AddOutputParam(cmd, "p_ordered_from", BooleanParam);
                NpgsqlParameter pOrderedTo = AddOutputParam(cmd, "p_ordered_to", BooleanParam);
                NpgsqlParameter pPackId = AddOutputParam(cmd, "p_packid", IntegerParam1);
                NpgsqlParameter pExtended = AddOutputParam(cmd, "p_extended", BooleanParam);

                OpenConnectionInternally(connection);

                cmd.ExecuteNonQuery();

                // A database null in p_name is treated as not found. In that case isFound stays
                // false, and the method returns with the defaults set above.
                isFound = !Convert.IsDBNull(pName.Value);
                if (isFound)
                {
                    // pId is an input parameter, so its Value is still the boxed integer passed
                    // in, and the cast recovers it.
                    sRelType.Id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
                    sRelType.Name = (string)pName.Value;
                    sRelType.DisplayName = (string)pDispName.Value;

                    // Database nulls in the descriptions become empty strings.
                    sRelType.Description = Convert.IsDBNull(pDescription.Value) ? "" : (string)pDescription.Value;
                    sRelType.DescriptionFrom = Convert.IsDBNull(pDescrFrom.Value) ? "" : (string)pDescrFrom.Value;
                    sRelType.DescriptionTo = Convert.IsDBNull(pDescrTo.Value) ? "" : (string)pDescrTo.Value;

                    // The cardinality, flag and package outputs are cast without null checks, so
                    // they must be non-null whenever p_name is set. The cardinality text is
                    // trimmed of padding before parsing.
                    sRelType.CardinalityFrom = ktayok.fubqhm(((string)pCardFrom.Value).TrimEnd(null));
                    sRelType.CardinalityTo = ktayok.fubqhm(((string)pCardTo.Value).TrimEnd(null));
                    sRelType.IsOrderedFrom = (bool)pOrderedFrom.Value;
                    sRelType.IsOrderedTo = (bool)pOrderedTo.Value;

                    sRelType.PackageId = ((int)pPackId.Value).ToString(CultureInfo.InvariantCulture);
                    sRelType.IsExtended = (bool)pExtended.Value;
                }
                else
                {
                    // Returning from inside try still runs the finally block, so the connection is
                    // released. aArcTypes stays null because the assignment after finally is
                    // skipped.
                    return;
                }

                // --------------------------
                // get the roles of this reltype
                // --------------------------

                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmdAttr = CreateSqlCommand(connection, "up_spdm_reltype_getroles");
                // The roles query reuses the connection opened for the detail call, which is still
                // open, so it is not opened again.
                AddInputParam(cmdAttr, "p_id", IntegerParam1, iRelTypeId);

                using (NpgsqlDataReader reader = cmdAttr.ExecuteReader(CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        ArcTypeRecord sRole = new ArcTypeRecord();
                        // In the roles result, column 1 holds the relationship type id and column
                        // 0 the object type id, the reverse of the order they are assigned here.
                        // Column 2 is the direction text, trimmed before ktayok.ParseDirection.
                        sRole.RelTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        sRole.ObjTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sRole.Direction = ktayok.ParseDirection(reader.GetString(2).TrimEnd(null));

                        lstArcTypes.Add(sRole);
                    }
                }
            }
            // --------------------------
            // error handling
            // --------------------------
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
                ktayok.fubqib(e);
            }
            finally
            {
                ReleaseConnectionInternally(connection);
            }

            // This is reached only when the type was found. A found type with no roles gives an
            // empty array, while not found leaves null.
            aArcTypes = lstArcTypes.ToArray();
        }

        // ========================================================================
        /// <summary>
        /// Implementation of method RelTypeGetDetailsByName.
        /// </summary>
        // ========================================================================
        public void RelTypeGetDetailsByName(
            string name,
            out bool isFound,
            out RelTypeRecord sRelType,
            out ArcTypeRecord[] aArcTypes)
        {
            TraceFncApi();

            // --------------------------
            // parameter validation
            // --------------------------
            qwqhki.cwiber("name", name);

            // --------------------------
            // init out parameters
            // --------------------------
            isFound = false;
            // There is no id conversion step here, so any name, even one that matches nothing,
            // costs one procedure call on a new connection.
            sRelType = new RelTypeRecord();
            aArcTypes = null;

            // --------------------------
            // init locals
            // --------------------------
            List<ArcTypeRecord> lstArcTypes = new List<ArcTypeRecord>();

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnectionInternally();

            try
            {
                // --------------------------
                // get the reltype itself
                // --------------------------

                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateSqlCommand(connection, "up_spdm_reltype_getdetail_byname");
                // Here p_id is the output and p_name the input, the reverse of RelTypeGetDetails.
                // All other outputs are read the same way.
                NpgsqlParameter pId = AddOutputParam(cmd, "p_id", IntegerParam1);
                NpgsqlParameter pName = AddInputParam(cmd, "p_name", Varchar128Param1, name);
                NpgsqlParameter pDispName = AddOutputParam(cmd, "p_dispname", Varchar64Param1);
                NpgsqlParameter pDescription = AddOutputParam(cmd, "p_descr", Varchar256Param2);
                NpgsqlParameter pDescrFrom = AddOutputParam(cmd, "p_roledescr_from", Varchar256Param4);
                NpgsqlParameter pDescrTo = AddOutputParam(cmd, "p_roledescr_to", Varchar256Param4);
                NpgsqlParameter pCardFrom = AddOutputParam(cmd, "p_card_from", Char10Param2);
                NpgsqlParameter pCardTo = AddOutputParam(cmd, "p_card_to", Char10Param2);
                NpgsqlParameter pOrderedFrom = AddOutputParam(cmd, "p_ordered_from", BooleanParam);
                NpgsqlParameter pOrderedTo = AddOutputParam(cmd, "p_ordered_to", BooleanParam);
                NpgsqlParameter pPackId = AddOutputParam(cmd, "p_packid", IntegerParam1);
                NpgsqlParameter pExtended = AddOutputParam(cmd, "p_extended", BooleanParam);

                OpenConnectionInternally(connection);

                cmd.ExecuteNonQuery();

                // A database null in p_id is treated as no relationship type with that name.
                isFound = !Convert.IsDBNull(pId.Value);
                if (isFound)
                {
                    sRelType.Id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
                    // pName is an input parameter, so Name is the text the caller passed, not a
                    // value read back from the database.
                    sRelType.Name = (string)pName.Value;
                    sRelType.DisplayName = (string)pDispName.Value;

                    sRelType.Description = Convert.IsDBNull(pDescription.Value) ? "" : (string)pDescription.Value;
                    sRelType.DescriptionFrom = Convert.IsDBNull(pDescrFrom.Value) ? "" : (string)pDescrFrom.Value;
                    sRelType.DescriptionTo = Convert.IsDBNull(pDescrTo.Value) ? "" : (string)pDescrTo.Value;

                    sRelType.CardinalityFrom = ktayok.fubqhm(((string)pCardFrom.Value).TrimEnd(null));
                    sRelType.CardinalityTo = ktayok.fubqhm(((string)pCardTo.Value).TrimEnd(null));
                    sRelType.IsOrderedFrom = (bool)pOrderedFrom.Value;
                    sRelType.IsOrderedTo = (bool)pOrderedTo.Value;

                    sRelType.PackageId = ((int)pPackId.Value).ToString(CultureInfo.InvariantCulture);
                    sRelType.IsExtended = (bool)pExtended.Value;
                }
                else
                {
                    return;
                }

                // --------------------------
                // get the roles of this reltype
                // --------------------------
                int relTypeId = ktayok.fubqht(sRelType.Id, qwqhki.cwibfr);

                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmdAttr = CreateSqlCommand(connection, "up_spdm_reltype_getroles");
                // The roles call needs the integer key, so the Id string just built from p_id is
                // converted back through ktayok.fubqht above. That conversion sits inside try, so
                // a failure goes through the catch chain.
                AddInputParam(cmdAttr, "p_id", IntegerParam1, relTypeId);

                using (NpgsqlDataReader reader = cmdAttr.ExecuteReader(CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        ArcTypeRecord sRole = new ArcTypeRecord();
                        // This uses the same column layout as RelTypeGetDetails: column 1 is the
                        // relationship type id, column 0 the object type id, and column 2 the
                        // direction text, trimmed.
                        sRole.RelTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        sRole.ObjTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sRole.Direction = ktayok.ParseDirection(reader.GetString(2).TrimEnd(null));

                        lstArcTypes.Add(sRole);
                    }
                }
            }
            // --------------------------
            // error handling
            // --------------------------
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
                ktayok.fubqib(e);
            }
            finally
            {
                ReleaseConnectionInternally(connection);
            }

            // The result is null when not found and an array otherwise, as in RelTypeGetDetails.
            aArcTypes = lstArcTypes.ToArray();
        }

        // ========================================================================
        /// <summary>
        /// Implementation of method RelTypeCreateAttrDef.
        /// </summary>
        // ========================================================================
        public void RelTypeCreateAttrDef(
            string relTypeId,
            string attrTypeId,
            string name,
            string displayName,
            string description,
            AttrStorageType storageType,
            bool isIndexed,
            int position,
            out string id)
        {
            TraceFncApi();

            // --------------------------
            // parameter validation
            // --------------------------
            qwqhki.cwiber("relTypeId", relTypeId);
            qwqhki.cwiber("attrTypeId", attrTypeId);
            // The relationship type, attribute type, name and display name go through
            // qwqhki.cwiber, and the description through qwqhki.cwibeq.
            qwqhki.cwiber("name", name);
            qwqhki.cwiber("displayName", displayName);
            qwqhki.cwibeq("description", description);

            // --------------------------
            // check DB access
            // --------------------------
            NotifyDbModification();

            int relTypeIntId = ktayok.fubqht(relTypeId, qwqhki.cwibfr);
            // attrTypeId is converted with qwqhki.cwibfg, the member the catch block pairs with
            // PDTX_SCM_ATRTP_NEX.
            int attrTypeIntId = ktayok.fubqht(attrTypeId, qwqhki.cwibfg);

            // id is set to an empty string before the try block, so the out parameter has a value
            // on every path. It is replaced only after the procedure returns.
            id = "";

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnectionInternally();

            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateSqlCommand(connection, "up_spdm_reltype_attrdef_create");
                AddInputParam(cmd, "p_reltypeid", IntegerParam1, relTypeIntId);
                AddInputParam(cmd, "p_attrtypeid", IntegerParam1, attrTypeIntId);
                AddInputParam(cmd, "p_name", Varchar128Param1, name);
                AddInputParam(cmd, "p_dispname", Varchar64Param1, displayName);
                AddInputParam(cmd, "p_descr", Varchar256Param2, description);
                // The storage type goes through ktayok.fubqhh into a one-character parameter. The
                // position is sent as given, with no range check in this method.
                AddInputParam(cmd, "p_storagetype", Char1Param1, ktayok.fubqhh(storageType));
                AddInputParam(cmd, "p_indexed", BooleanParam, isIndexed);
                AddInputParam(cmd, "p_pos", IntegerParam3, position);

                // p_id is an output filled by up_spdm_reltype_attrdef_create with the new
                // definition's integer key.
                NpgsqlParameter outParam = AddOutputParam(cmd, "p_id", IntegerParam1);

                OpenConnectionInternally(connection);

                cmd.ExecuteNonQuery();

                // The key is cast to int and formatted with the invariant culture, so 42 becomes
                // "42". A database null here would make the cast throw into the generic catch,
                // leaving id empty.
                id = ((int)outParam.Value).ToString(CultureInfo.InvariantCulture);
            }
            // --------------------------
            // error handling
            // --------------------------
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
                ktayok.fubqia(e, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(e, relTypeId));
                ktayok.fubqia(e, "PDTX_SCM_ATRTP_NEX", () => qwqhki.cwibfg(e, attrTypeId));
                // PDTX_SCM_ATRDF_AEX is reported through ExceptionHelper.ThrowModelError2505, with
                // the relationship type id string and the requested name.
                ktayok.fubqia(e, "PDTX_SCM_ATRDF_AEX", () => ExceptionHelper.ThrowModelError2505(e, relTypeId, name));
                ktayok.fubqib(e);
            }
            finally
            {
                ReleaseConnectionInternally(connection);
            }
        }

        // ========================================================================
        /// <summary>
        /// Implementation of method RelTypeDeleteAttrDef.
        /// </summary>
        // ========================================================================
        public void RelTypeDeleteAttrDef(
            string relTypeId,
            string attrDefId)
        {
            TraceFncApi();

            // --------------------------
            // parameter validation
            // --------------------------
            qwqhki.cwiber("relTypeId", relTypeId);

            // --------------------------
            // check DB access
            // --------------------------
            NotifyDbModification();

            int relTypeIntId = ktayok.fubqht(relTypeId, qwqhki.cwibfr);
            // attrDefId is converted with qwqhki.cwibfp, the same member RelTypeUpdateAttrDef
            // uses.
            int attrDefIntId = ktayok.fubqht(attrDefId, qwqhki.cwibfp);

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnectionInternally();

            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateSqlCommand(connection, "up_spdm_reltype_attrdef_delete");
                // Both keys are sent, so the procedure receives the relationship type together
                // with the definition to delete.
                AddInputParam(cmd, "p_reltypeid", IntegerParam1, relTypeIntId);
                AddInputParam(cmd, "p_attrdefid", IntegerParam1, attrDefIntId);

                OpenConnectionInternally(connection);

                cmd.ExecuteNonQuery();
            }
            // --------------------------
            // error handling
            // --------------------------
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
                ktayok.fubqia(e, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(e, relTypeId));
                // PDTX_SCM_ATRDF_NEX is reported with the caller's attrDefId string, through
                // ExceptionHelper.ThrowModelError2504.
                ktayok.fubqia(e, "PDTX_SCM_ATRDF_NEX", () => ExceptionHelper.ThrowModelError2504(e, attrDefId));
                ktayok.fubqib(e);
            }
            finally
            {
                ReleaseConnectionInternally(connection);
            }
        }

        // ========================================================================
        /// <summary>
        /// Implementation of method RelTypeUpdateAttrDef.
        /// </summary>
        // ========================================================================
        public void RelTypeUpdateAttrDef(
            string attrDefId,
            string name,
            string displayName,
            string description,
            AttrStorageType storageType,
            bool isIndexed)
        {
            TraceFncApi();

            // --------------------------
            // parameter validation
            // --------------------------
            qwqhki.cwiber("attrDefId", attrDefId);
            qwqhki.cwiber("name", name);
            qwqhki.cwiber("displayName", displayName);
            qwqhki.cwibeq("description", description);

            // --------------------------
            // check DB access
            // --------------------------
            NotifyDbModification();

            // Only the definition's own key is converted. No relationship type id is passed, so
            // the update is addressed by attrDefId alone.
            int attrDefIntId = ktayok.fubqht(attrDefId, qwqhki.cwibfp);

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnectionInternally();

            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateSqlCommand(connection, "up_spdm_reltype_attrdef_update");
                AddInputParam(cmd, "p_attrdefid", IntegerParam1, attrDefIntId);
                AddInputParam(cmd, "p_name", Varchar128Param1, name);
                AddInputParam(cmd, "p_dispname", Varchar64Param1, displayName);
                AddInputParam(cmd, "p_descr", Varchar256Param2, description);
                // Storage type and indexing flag are written the same way as in
                // RelTypeCreateAttrDef. There is no position parameter, so the position cannot be
                // changed through this method.
                AddInputParam(cmd, "p_storagetype", Char1Param1, ktayok.fubqhh(storageType));
                AddInputParam(cmd, "p_indexed", BooleanParam, isIndexed);

                OpenConnectionInternally(connection);

                cmd.ExecuteNonQuery();
            }
            // --------------------------
            // error handling
            // --------------------------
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
                ktayok.fubqia(e, "PDTX_SCM_ATRDF_NEX", () => ExceptionHelper.ThrowModelError2504(e, attrDefId));
                // This ThrowModelError2505 call receives attrDefId where RelTypeCreateAttrDef
                // passes the relationship type id, together with the new name.
                ktayok.fubqia(e, "PDTX_SCM_ATRDF_AEX", () => ExceptionHelper.ThrowModelError2505(e, attrDefId, name));
                ktayok.fubqib(e);
            }
            finally
            {
                ReleaseConnectionInternally(connection);
            }
        }
    }
}
