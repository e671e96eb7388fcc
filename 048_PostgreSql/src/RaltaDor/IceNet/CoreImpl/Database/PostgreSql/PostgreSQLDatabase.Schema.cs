using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using Npgsql;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Runtime.Validation;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
    public partial class IceNetPostgreSQLDatabase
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
            // Every public entry point checks disposal first, before validation or any database
            // work.
            CheckIfDisposed();

            // --------------------------
            // parameter validation
            // --------------------------
            rvalid.CheckMandatoryForText("id", id);
            rvalid.CheckMandatoryForText("name", name);
            rvalid.CheckMandatoryForText("displayName", displayName);
            rvalid.CheckOptionalForText("description", description);
            rvalid.CheckOptionalForText("descrFrom", descrFrom);
            rvalid.CheckOptionalForText("descrTo", descrTo);

            // --------------------------
            // check DB access
            // --------------------------
            CheckWriteAccess();

            // The id is converted only after validation and the write-access check. Text that is
            // not an integer raises the given invalid-reltype error rather than a database error.
            int relTypeId = ToInt32(id, rvalid.InvalidRelTypeId);

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnection();

            // The command is built and its parameters bound before CommitTransaction. The stored
            // procedure runs only afterwards, and the writer methods below keep this same order.
            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateCommand(connection, "up_spdm_reltype_update");
                AddInParameter(cmd, "p_id", ColId, relTypeId);
                AddInParameter(cmd, "p_name", ColName, name);
                AddInParameter(cmd, "p_dispname", ColDisplayName, displayName);
                AddInParameter(cmd, "p_descr", ColDescription, description);
                AddInParameter(cmd, "p_roledescr_from", ColRoleDescription, descrFrom);
                AddInParameter(cmd, "p_roledescr_to", ColRoleDescription, descrTo);
                // Cardinalities travel as strings; RdbmsCrudRepository maps between the enum and
                // the stored text.
                AddInParameter(cmd, "p_card_from", ColCardinality, RdbmsCrudRepository.ToCardinalityString(cardFrom));
                AddInParameter(cmd, "p_card_to", ColCardinality, RdbmsCrudRepository.ToCardinalityString(cardTo));
                AddInParameter(cmd, "p_ordered_from", ColBoolean, isOrderedFrom);
                AddInParameter(cmd, "p_ordered_to", ColBoolean, isOrderedTo);
                AddInParameter(cmd, "p_extended", ColBoolean, isExtended);

                // This order is shared by every method in this file: CommitTransaction first, then
                // execution.
                CommitTransaction(connection);

                cmd.ExecuteNonQuery();
            }
            // --------------------------
            // error handling
            // --------------------------
            catch (IceNetRuntimeException)
            {
                // Errors that are already typed pass through unchanged, so they are not wrapped a
                // second time by the generic handler below.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception e)
            {
                // The specific procedure error codes are checked first, each becoming its own
                // typed error. Anything left falls through to CheckAndThrowUserException as the
                // last resort.
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_RELTP_NEX");
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_RELTP_AEX");
                CheckAndThrowUserException(e);
            }
            finally
            {
                // The connection is dropped on every path, including success, rethrow and mapped
                // errors.
                DropConnection(connection);
            }
        }

        // ========================================================================
        /// <summary>
        /// Implementation of method RelTypeMoveToPackage.
        /// </summary>
        // ========================================================================
        public void RelTypeMoveToPackage(string id, string packId)
        {
            CheckIfDisposed();

            // --------------------------
            // parameter validation
            // --------------------------
            rvalid.CheckMandatoryForText("id", id);
            rvalid.CheckMandatoryForText("packId", packId);

            // --------------------------
            // check DB access
            // --------------------------
            CheckWriteAccess();

            // Both ids must parse as integers. Each has its own invalid-id error, so the caller
            // learns which one was bad.
            int relTypeId = ToInt32(id, rvalid.InvalidRelTypeId);
            int newPackId = ToInt32(packId, rvalid.InvalidPackageId);

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnection();

            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateCommand(connection, "up_spdm_reltype_movetopack");
                AddInParameter(cmd, "p_id", ColId, relTypeId);
                AddInParameter(cmd, "p_packid", ColId, newPackId);

                CommitTransaction(connection);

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
                // A missing reltype and a missing target package are reported as separate typed
                // errors.
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_RELTP_NEX");
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_PACKG_NEX");
                CheckAndThrowUserException(e);
            }
            finally
            {
                DropConnection(connection);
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
            CheckIfDisposed();

            // --------------------------
            // parameter validation
            // --------------------------
            rvalid.CheckMandatoryForText("relTypeId", relTypeId);
            rvalid.CheckMandatoryForText("objTypeId", objTypeId);

            // --------------------------
            // check DB access
            // --------------------------
            CheckWriteAccess();

            // The role is keyed by reltype, direction and object type. A duplicate of that triple
            // surfaces as the ROLTP_AEX code.
            int iRelTypid = ToInt32(relTypeId, rvalid.InvalidRelTypeId);
            int iObjTypid = ToInt32(objTypeId, rvalid.InvalidObjTypeId);

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnection();

            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateCommand(connection, "up_spdm_reltype_role_create");
                AddInParameter(cmd, "p_reltypeid", ColId, iRelTypid);
                AddInParameter(cmd, "p_direction", ColDirection, RdbmsCrudRepository.DirectionToString(direction));
                AddInParameter(cmd, "p_objtypeid", ColId, iObjTypid);

                CommitTransaction(connection);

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
                // The order here decides which typed error wins if a message would match more than
                // one code.
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_RELTP_NEX");
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_OBJTP_NEX");
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_ROLTP_AEX");
                CheckAndThrowUserException(e);
            }
            finally
            {
                DropConnection(connection);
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
            CheckIfDisposed();

            // --------------------------
            // parameter validation
            // --------------------------
            rvalid.CheckMandatoryForText("relTypeId", relTypeId);
            rvalid.CheckMandatoryForText("objTypeId", objTypeId);
            // The array is only checked as optional text, but the loop below reads its length
            // directly.
            rvalid.CheckOptionalForText("aObjTypesDelete", aObjTypesDelete);

            // --------------------------
            // check DB access
            // --------------------------
            CheckWriteAccess();

            int iRelTypid = ToInt32(relTypeId, rvalid.InvalidRelTypeId);
            int iObjTypid = ToInt32(objTypeId, rvalid.InvalidObjTypeId);

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnection();

            try
            {
                // Here CommitTransaction comes before several commands, and all of them share this
                // one connection.
                CommitTransaction(connection);

                // ------------------------
                // remove the definitions for the object types
                // ------------------------
                for (int i = 0; i < aObjTypesDelete.Length; i++)
                {
                    string strObjTypid = aObjTypesDelete[i];

                    // A non-numeric entry raises the invalid-objtype error partway through the
                    // loop. Entries before it have already been executed.
                    int iObjDelTypid = ToInt32(strObjTypid, rvalid.InvalidObjTypeId);

                    // --------------------------
                    // cmd function uses stored procedure
                    // --------------------------
                    NpgsqlCommand cmdOTP = CreateCommand(connection, "up_spdm_reltype_role_prepare_delete");
                    AddInParameter(cmdOTP, "p_reltypeid", ColId, iRelTypid);
                    AddInParameter(cmdOTP, "p_objtypeid", ColId, iObjDelTypid);
                    AddInParameter(cmdOTP, "p_direction", ColDirection, RdbmsCrudRepository.DirectionToString(direction));

                    // PrepareCommand is applied to each command in this method, unlike the
                    // single-command methods.
                    PrepareCommand(cmdOTP);

                    cmdOTP.ExecuteNonQuery();
                }

                // ------------------------
                // delete the role record
                // ------------------------
                NpgsqlCommand cmd = CreateCommand(connection, "up_spdm_reltype_role_delete");
                AddInParameter(cmd, "p_reltypeid", ColId, iRelTypid);
                AddInParameter(cmd, "p_objtypeid", ColId, iObjTypid);
                AddInParameter(cmd, "p_direction", ColDirection, RdbmsCrudRepository.DirectionToString(direction));

                PrepareCommand(cmd);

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
                // A missing reltype, object type or role each maps to its own typed error.
                // Anything else becomes a user exception.
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_RELTP_NEX");
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_OBJTP_NEX");
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_ROLTP_NEX");
                CheckAndThrowUserException(e);
            }
            finally
            {
                DropConnection(connection);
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
            // No write-access check is made, because listing only reads.
            CheckIfDisposed();

            // --------------------------
            // init locals
            // --------------------------
            List<RelTypeRecord> lstRelTypes = new List<RelTypeRecord>();

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnection();

            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateCommand(connection, "up_spdm_reltype_getlist");

                CommitTransaction(connection);

                // Columns are read by position, so the column order returned by
                // up_spdm_reltype_getlist must match the indexes used below. The order is id,
                // name, display name, three descriptions, two cardinalities, two ordered flags,
                // package id, extended flag.
                using (NpgsqlDataReader reader = cmd.ExecuteReader(CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        RelTypeRecord sRelType = new RelTypeRecord();

                        // Integer ids are exposed as strings formatted with the invariant culture,
                        // so they read the same whatever the thread culture is.
                        sRelType.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sRelType.Name = reader.GetString(1);
                        sRelType.DisplayName = reader.GetString(2);

                        // The descriptions are read with GetString, which throws on a database
                        // null.
                        sRelType.Description = reader.GetString(3);
                        sRelType.DescriptionFrom = reader.GetString(4);
                        sRelType.DescriptionTo = reader.GetString(5);

                        // TrimEnd with a null array strips trailing whitespace before mapping. For
                        // example, a padded value "x   " maps the same as "x".
                        sRelType.CardinalityFrom = RdbmsCrudRepository.ToCardinality(reader.GetString(6).TrimEnd((char[])null));
                        sRelType.CardinalityTo = RdbmsCrudRepository.ToCardinality(reader.GetString(7).TrimEnd((char[])null));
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
                // Only the generic mapping is used here. No specific error codes are expected from
                // a list query.
                CheckAndThrowUserException(e);
            }
            finally
            {
                DropConnection(connection);
            }

            // The array is built after the connection is dropped. If no rows come back, the result
            // is an empty array, never null.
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
            CheckIfDisposed();

            // --------------------------
            // parameter validation
            // --------------------------
            rvalid.CheckMandatoryForText("id", id);

            // --------------------------
            // init out parameters
            // --------------------------
            isFound = false;
            // Out values are set before any early return. A caller therefore always gets a
            // non-null record, isFound false, and a null role array unless the reltype is found.
            sRelType = new RelTypeRecord();
            aArcTypes = null;

            // --------------------------
            // convert the id
            // --------------------------
            if (!ToInt32(id, out int iRelTypeId))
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
            NpgsqlConnection connection = CreateConnection();

            try
            {
                // --------------------------
                // get the reltype itself
                // --------------------------

                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateCommand(connection, "up_spdm_reltype_getdetail");
                // The id goes in, and every other field comes back through out parameters.
                NpgsqlParameter pId = AddInParameter(cmd, "p_id", ColId, iRelTypeId);
                NpgsqlParameter pName = AddOutParameter(cmd, "p_name", ColName);
                NpgsqlParameter pDispName = AddOutParameter(cmd, "p_dispname", ColDisplayName);
                NpgsqlParameter pDescription = AddOutParameter(cmd, "p_descr", ColDescription);
                NpgsqlParameter pDescrFrom = AddOutParameter(cmd, "p_roledescr_from", ColRoleDescription);
                NpgsqlParameter pDescrTo = AddOutParameter(cmd, "p_roledescr_to", ColRoleDescription);
                NpgsqlParameter pCardFrom = AddOutParameter(cmd, "p_card_from", ColCardinality);
                NpgsqlParameter pCardTo = AddOutParameter(cmd, "p_card_to", ColCardinality);
                NpgsqlParameter pOrderedFrom = AddOutParameter(cmd, "p_ordered_from", ColBoolean);
                NpgsqlParameter pOrderedTo = AddOutParameter(cmd, "p_ordered_to", ColBoolean);
                NpgsqlParameter pPackId = AddOutParameter(cmd, "p_packid", ColId);
                NpgsqlParameter pExtended = AddOutParameter(cmd, "p_extended", ColBoolean);

                CommitTransaction(connection);

                cmd.ExecuteNonQuery();

                // Since the id is an input, a found row is detected by a non-null name output.
                isFound = !Convert.IsDBNull(pName.Value);
                if (isFound)
                {
                    sRelType.Id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
                    sRelType.Name = (string)pName.Value;
                    sRelType.DisplayName = (string)pDispName.Value;

                    // These description outputs are cast directly, so a database null here would
                    // fail the cast.
                    sRelType.Description = (string)pDescription.Value;
                    sRelType.DescriptionFrom = (string)pDescrFrom.Value;
                    sRelType.DescriptionTo = (string)pDescrTo.Value;

                    // Cardinality outputs are trimmed of trailing whitespace before mapping, the
                    // same as in the list reader.
                    sRelType.CardinalityFrom = RdbmsCrudRepository.ToCardinality(((string)pCardFrom.Value).TrimEnd((char[])null));
                    sRelType.CardinalityTo = RdbmsCrudRepository.ToCardinality(((string)pCardTo.Value).TrimEnd((char[])null));
                    sRelType.IsOrderedFrom = (bool)pOrderedFrom.Value;
                    sRelType.IsOrderedTo = (bool)pOrderedTo.Value;

                    sRelType.PackageId = ((int)pPackId.Value).ToString(CultureInfo.InvariantCulture);
                    sRelType.IsExtended = (bool)pExtended.Value;
                }
                else
                {
                    // When the reltype is not found, the method returns with aArcTypes still null
                    // rather than an empty array.
                    return;
                }

                // --------------------------
                // get the roles of this reltype
                // --------------------------

                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmdAttr = CreateCommand(connection, "up_spdm_reltype_getroles");
                // The roles query reuses the same connection after the detail call.
                AddInParameter(cmdAttr, "p_id", ColId, iRelTypeId);

                using (NpgsqlDataReader reader = cmdAttr.ExecuteReader(CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        ArcTypeRecord sRole = new ArcTypeRecord();
                        // Column 1 holds the reltype id and column 0 holds the object type id. The
                        // indexes are deliberately not in field order.
                        sRole.RelTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        sRole.ObjTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        // The direction text is trimmed of trailing whitespace before ToDirection
                        // maps it.
                        sRole.Direction = RdbmsCrudRepository.ToDirection(reader.GetString(2).TrimEnd((char[])null));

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
                CheckAndThrowUserException(e);
            }
            finally
            {
                DropConnection(connection);
            }

            // When the reltype is found but has no roles, this gives an empty array, which callers
            // can tell apart from the null of "not found".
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
            CheckIfDisposed();

            // --------------------------
            // parameter validation
            // --------------------------
            rvalid.CheckMandatoryForText("name", name);

            // --------------------------
            // init out parameters
            // --------------------------
            isFound = false;
            // The out values start the same way as in RelTypeGetDetails: not found, an empty
            // record and a null role array.
            sRelType = new RelTypeRecord();
            aArcTypes = null;

            // --------------------------
            // init locals
            // --------------------------
            List<ArcTypeRecord> lstArcTypes = new List<ArcTypeRecord>();

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnection();

            try
            {
                // --------------------------
                // get the reltype itself
                // --------------------------

                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateCommand(connection, "up_spdm_reltype_getdetail_byname");
                // Here the name is the input and the id is an output, the reverse of
                // RelTypeGetDetails.
                NpgsqlParameter pId = AddOutParameter(cmd, "p_id", ColId);
                NpgsqlParameter pName = AddInParameter(cmd, "p_name", ColName, name);
                NpgsqlParameter pDispName = AddOutParameter(cmd, "p_dispname", ColDisplayName);
                NpgsqlParameter pDescription = AddOutParameter(cmd, "p_descr", ColDescription);
                NpgsqlParameter pDescrFrom = AddOutParameter(cmd, "p_roledescr_from", ColRoleDescription);
                NpgsqlParameter pDescrTo = AddOutParameter(cmd, "p_roledescr_to", ColRoleDescription);
                NpgsqlParameter pCardFrom = AddOutParameter(cmd, "p_card_from", ColCardinality);
                NpgsqlParameter pCardTo = AddOutParameter(cmd, "p_card_to", ColCardinality);
                NpgsqlParameter pOrderedFrom = AddOutParameter(cmd, "p_ordered_from", ColBoolean);
                NpgsqlParameter pOrderedTo = AddOutParameter(cmd, "p_ordered_to", ColBoolean);
                NpgsqlParameter pPackId = AddOutParameter(cmd, "p_packid", ColId);
                NpgsqlParameter pExtended = AddOutParameter(cmd, "p_extended", ColBoolean);

                CommitTransaction(connection);

                cmd.ExecuteNonQuery();

                // Since the name is an input, a found row is detected by a non-null id output
                // instead.
                isFound = !Convert.IsDBNull(pId.Value);
                if (isFound)
                {
                    sRelType.Id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
                    // The name is read back from the parameter value that was passed in.
                    sRelType.Name = (string)pName.Value;
                    sRelType.DisplayName = (string)pDispName.Value;

                    // In this lookup, database nulls in the descriptions become empty strings.
                    sRelType.Description = Convert.IsDBNull(pDescription.Value) ? "" : (string)pDescription.Value;
                    sRelType.DescriptionFrom = Convert.IsDBNull(pDescrFrom.Value) ? "" : (string)pDescrFrom.Value;
                    sRelType.DescriptionTo = Convert.IsDBNull(pDescrTo.Value) ? "" : (string)pDescrTo.Value;

                    sRelType.CardinalityFrom = RdbmsCrudRepository.ToCardinality(((string)pCardFrom.Value).TrimEnd((char[])null));
                    sRelType.CardinalityTo = RdbmsCrudRepository.ToCardinality(((string)pCardTo.Value).TrimEnd((char[])null));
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
                int relTypeId = ToInt32(sRelType.Id, rvalid.InvalidRelTypeId);

                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmdAttr = CreateCommand(connection, "up_spdm_reltype_getroles");
                AddInParameter(cmdAttr, "p_id", ColId, relTypeId);

                using (NpgsqlDataReader reader = cmdAttr.ExecuteReader(CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        ArcTypeRecord sRole = new ArcTypeRecord();
                        // The column layout is the same as in RelTypeGetDetails: column 1 is the
                        // reltype and column 0 is the object type.
                        sRole.RelTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        sRole.ObjTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sRole.Direction = RdbmsCrudRepository.ToDirection(reader.GetString(2).TrimEnd((char[])null));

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
                CheckAndThrowUserException(e);
            }
            finally
            {
                DropConnection(connection);
            }

            // The role array follows the same null-versus-empty rule as RelTypeGetDetails.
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
            CheckIfDisposed();

            // --------------------------
            // parameter validation
            // --------------------------
            rvalid.CheckMandatoryForText("relTypeId", relTypeId);
            rvalid.CheckMandatoryForText("attrTypeId", attrTypeId);
            rvalid.CheckMandatoryForText("name", name);
            rvalid.CheckMandatoryForText("displayName", displayName);
            rvalid.CheckOptionalForText("description", description);

            // --------------------------
            // check DB access
            // --------------------------
            CheckWriteAccess();

            // Both ids must parse as integers before any connection is opened.
            int relTypeIntId = ToInt32(relTypeId, rvalid.InvalidRelTypeId);
            int attrTypeIntId = ToInt32(attrTypeId, rvalid.InvalidAttrTypeId);

            // The out id is assigned before the connection is created, so it is always set. It
            // stays empty unless the procedure completes.
            id = "";

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnection();

            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateCommand(connection, "up_spdm_reltype_attrdef_create");
                AddInParameter(cmd, "p_reltypeid", ColId, relTypeIntId);
                AddInParameter(cmd, "p_attrtypeid", ColId, attrTypeIntId);
                AddInParameter(cmd, "p_name", ColName, name);
                AddInParameter(cmd, "p_dispname", ColDisplayName, displayName);
                AddInParameter(cmd, "p_descr", ColDescription, description);
                AddInParameter(cmd, "p_storagetype", ColStorageType, RdbmsCrudRepository.StorageTypeToString(storageType));
                AddInParameter(cmd, "p_indexed", ColBoolean, isIndexed);
                // The position is passed through as given, with no range check on this side.
                AddInParameter(cmd, "p_pos", ColPosition, position);

                // The new attribute definition id is produced by the procedure and returned
                // through p_id.
                NpgsqlParameter outParam = AddOutParameter(cmd, "p_id", ColId);

                CommitTransaction(connection);

                cmd.ExecuteNonQuery();

                // The generated integer id is returned as an invariant-culture string, matching
                // the other id fields.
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
                // A missing reltype, a missing attribute type and a duplicate definition each map
                // to their own typed error.
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_RELTP_NEX");
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_ATRTP_NEX");
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_ATRDF_AEX");
                CheckAndThrowUserException(e);
            }
            finally
            {
                DropConnection(connection);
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
            CheckIfDisposed();

            // --------------------------
            // parameter validation
            // --------------------------
            rvalid.CheckMandatoryForText("relTypeId", relTypeId);

            // --------------------------
            // check DB access
            // --------------------------
            CheckWriteAccess();

            int relTypeIntId = ToInt32(relTypeId, rvalid.InvalidRelTypeId);
            // The attribute definition id is converted here, so text that is not an integer raises
            // the invalid-attrdef error.
            int attrDefIntId = ToInt32(attrDefId, rvalid.InvalidAttrDefId);

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnection();

            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateCommand(connection, "up_spdm_reltype_attrdef_delete");
                AddInParameter(cmd, "p_reltypeid", ColId, relTypeIntId);
                // The delete is scoped to the given reltype as well as to the definition id.
                AddInParameter(cmd, "p_attrdefid", ColId, attrDefIntId);

                CommitTransaction(connection);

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
                // A missing reltype and a missing definition are reported separately.
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_RELTP_NEX");
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_ATRDF_NEX");
                CheckAndThrowUserException(e);
            }
            finally
            {
                DropConnection(connection);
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
            CheckIfDisposed();

            // --------------------------
            // parameter validation
            // --------------------------
            rvalid.CheckMandatoryForText("attrDefId", attrDefId);
            rvalid.CheckMandatoryForText("name", name);
            rvalid.CheckMandatoryForText("displayName", displayName);
            rvalid.CheckOptionalForText("description", description);

            // --------------------------
            // check DB access
            // --------------------------
            CheckWriteAccess();

            // This update is keyed only by the definition id. The reltype is not passed to the
            // procedure.
            int attrDefIntId = ToInt32(attrDefId, rvalid.InvalidAttrDefId);

            // --------------------------
            // create a connection
            // --------------------------
            NpgsqlConnection connection = CreateConnection();

            try
            {
                // --------------------------
                // cmd function uses stored procedure
                // --------------------------
                NpgsqlCommand cmd = CreateCommand(connection, "up_spdm_reltype_attrdef_update");
                AddInParameter(cmd, "p_attrdefid", ColId, attrDefIntId);
                AddInParameter(cmd, "p_name", ColName, name);
                AddInParameter(cmd, "p_dispname", ColDisplayName, displayName);
                AddInParameter(cmd, "p_descr", ColDescription, description);
                // The storage type is sent in the same string form used when the definition was
                // created.
                AddInParameter(cmd, "p_storagetype", ColStorageType, RdbmsCrudRepository.StorageTypeToString(storageType));
                AddInParameter(cmd, "p_indexed", ColBoolean, isIndexed);

                CommitTransaction(connection);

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
                // An unknown definition and a clash with an existing one are the two cases that
                // get specific typed errors.
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_ATRDF_NEX");
                CheckAndThrowErrorCode(e, "ALBEVEL_SCM_ATRDF_AEX");
                CheckAndThrowUserException(e);
            }
            finally
            {
                DropConnection(connection);
            }
        }
    }
}
