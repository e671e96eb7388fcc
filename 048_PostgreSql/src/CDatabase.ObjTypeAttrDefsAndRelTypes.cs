/*
 * Implements the object-type attribute definition, role lookup, object type cache and relationship
 * type operations of CDatabase by calling PostgreSQL stored procedures through Npgsql. Each public
 * method follows the same path: check the string arguments, convert string ids to integers, create
 * a connection, build a procedure command with typed input and output parameters, open the
 * connection, execute, and map rows or output values back to records keyed by strings. Methods
 * that write call NotifyDbModification before any database work. Runtime and implementation
 * exceptions pass through unchanged. Any other exception goes to code-specific handlers and then
 * to fubqib, and the connection is released in every case.
 */
using Npgsql;
using System;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

/// PostgreSQL implementation of IceNet Meta Access Framework
public partial class CDatabase : IDatabase, ICommandFactory
{
    /// Gets all role types an object type records can be connected to
    public void ObjTypeGetRoles(string id, RelDirection direction, out RoleTypeRecord[] aRoleTypes)
    {
        TraceFncApi();
        qwqhki.cwiber(nameof(id), id, true);

        // fubqht turns the string id into the integer the procedure expects. It is given a
        // callback that receives the original string value.
        int nId = ktayok.fubqht(id, v => qwqhki.cwibfl(v));
        List<RoleTypeRecord> lRoleTypes = new List<RoleTypeRecord>();

        // The connection is created outside the try block, so the finally below only ever releases
        // a connection that was actually created.
        NpgsqlConnection conn = CreateConnectionInternally();

        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_roles_getlist");

            AddInputParam(cmd, "p_id", IntegerParam1, nId);
            // Forward maps to Direction.From, and every other RelDirection value maps to
            // Direction.To. fubqhj then turns that Direction into the value of the char parameter.
            AddInputParam(cmd, "p_direction", Char10Param1, ktayok.fubqhj(direction == RelDirection.Forward ? Direction.From : Direction.To));

            // Parameters are attached before the connection opens, so the connection stays open
            // only for execution and reading.
            OpenConnectionInternally(conn);

            using (NpgsqlDataReader reader = cmd.ExecuteReader(CommandBehavior.Default))
            {
                // Columns are read by position, so their order must match the result of
                // up_spdm_objtype_roles_getlist exactly. Adding or reordering columns there shifts
                // every mapping below. When no rows come back, the list stays empty and the caller
                // gets an empty array, not null.
                while (reader.Read())
                {
                    RoleTypeRecord sRoleType = new RoleTypeRecord();

                    // Integer ids are formatted with the invariant culture, so a value such as
                    // 12345 becomes "12345" whatever the current culture is.
                    sRoleType.RelTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    sRoleType.RelTypeName = reader.GetString(1);
                    sRoleType.RelTypeDisplayName = reader.GetString(2);
                    sRoleType.RelTypeDescription = reader.GetString(3);
                    sRoleType.RelTypeDescriptionFrom = reader.GetString(4);
                    sRoleType.RelTypeDescriptionTo = reader.GetString(5);
                    // TrimEnd removes trailing spaces, such as the padding of a fixed-width char
                    // column, before fubqhm converts the text into a Cardinality.
                    sRoleType.RelTypeCardinalityFrom = ktayok.fubqhm(reader.GetString(6).TrimEnd());
                    sRoleType.RelTypeCardinalityTo = ktayok.fubqhm(reader.GetString(7).TrimEnd());
                    sRoleType.RelTypeIsOrderedFrom = reader.GetBoolean(8);
                    sRoleType.RelTypeIsOrderedTo = reader.GetBoolean(9);
                    sRoleType.RelTypePackageId = reader.GetInt32(10).ToString(CultureInfo.InvariantCulture);
                    sRoleType.RelTypeIsExtended = reader.GetBoolean(11);

                    // Direction is copied from the argument rather than read from the row, so
                    // every record returned by one call carries the same direction.
                    sRoleType.Direction = direction;

                    lRoleTypes.Add(sRoleType);
                }
            }
        }
        catch (IceNetRuntimeException) { throw; }
        catch (DatabaseImplException) { throw; }
        catch (Exception e)
        {
            // Only exceptions other than the two types rethrown above reach this point. This
            // method passes them straight to fubqib, with no code-specific handler first.
            ktayok.fubqib(e);
        }
        finally
        {
            // Runs on success and on failure, after the reader has been disposed, so the
            // connection is handed back on every path.
            ReleaseConnectionInternally(conn);
        }

        // The array is built after the finally block, from whatever rows were collected into the
        // list.
        aRoleTypes = lRoleTypes.ToArray();
    }

    /// Creates a new object type attribute definition
    public void ObjTypeCreateAttrDef(string objTypeId, string attrTypeId, string name, string displayName, string description, AttrStorageType storageType, bool isIndexed, int position, out string id)
    {
        TraceFncApi();
        qwqhki.cwiber(nameof(objTypeId), objTypeId, true);
        qwqhki.cwiber(nameof(attrTypeId), attrTypeId, true);
        qwqhki.cwiber(nameof(name), name, true);
        qwqhki.cwiber(nameof(displayName), displayName, true);
        // description is checked with cwibeq instead of cwiber, the same check used for every
        // description text in these methods.
        qwqhki.cwibeq(nameof(description), description);

        // NotifyDbModification is called before the ids are converted or the procedure runs, so
        // the modification is signalled even when a later step fails.
        NotifyDbModification();

        int nObjTypeId = ktayok.fubqht(objTypeId, v => qwqhki.cwibfl(v));
        // The attribute type id gets its own callback, cwibfg, separate from the cwibfl used for
        // object type ids, so each conversion is tied to the kind of id it handles.
        int nAttrTypeId = ktayok.fubqht(attrTypeId, v => qwqhki.cwibfg(v));

        // id is set to an empty string first, so the out parameter holds a defined value if the
        // procedure call fails and the catch block returns without throwing.
        id = "";

        NpgsqlConnection conn = CreateConnectionInternally();

        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_attrdef_create");

            AddInputParam(cmd, "p_objtypeid", IntegerParam1, nObjTypeId);
            AddInputParam(cmd, "p_attrtypeid", IntegerParam1, nAttrTypeId);
            AddInputParam(cmd, "p_name", Varchar128Param1, name);
            AddInputParam(cmd, "p_dispname", Varchar64Param1, displayName);
            AddInputParam(cmd, "p_descr", Varchar256Param2, description);
            // fubqhh converts the storage type enum into the text carried by the one-character
            // parameter.
            AddInputParam(cmd, "p_storagetype", Char1Param1, ktayok.fubqhh(storageType));
            AddInputParam(cmd, "p_indexed", BooleanParam, isIndexed);
            AddInputParam(cmd, "p_pos", IntegerParam3, position);

            // p_id is an output parameter, and its value can only be read after ExecuteNonQuery
            // has completed.
            NpgsqlParameter pId = AddOutputParam(cmd, "p_id", IntegerParam1);

            OpenConnectionInternally(conn);

            cmd.ExecuteNonQuery();

            // The output is cast straight to Int32. If it came back as DBNull, the cast would
            // throw and fall into the generic catch below.
            id = ((Int32)pId.Value).ToString(CultureInfo.InvariantCulture);
        }
        catch (IceNetRuntimeException) { throw; }
        catch (DatabaseImplException) { throw; }
        catch (Exception e)
        {
            // Each fubqia call pairs an error code string with a handler. The handlers report
            // against the object type id, the attribute type id, or the requested name through
            // ThrowModelError2407. They are tried in the order listed, before fubqib.
            ktayok.fubqia(e, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(objTypeId, e));
            ktayok.fubqia(e, "PDTX_SCM_ATRTP_NEX", () => qwqhki.cwibfg(attrTypeId, e));
            ktayok.fubqia(e, "PDTX_SCM_ATRDF_AEX", () => ExceptionHelper.ThrowModelError2407(e, "", name));

            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// Deletes an object type attribute definition
    public void ObjTypeDeleteAttrDef(string objTypeId, string attrDefId)
    {
        TraceFncApi();
        qwqhki.cwiber(nameof(objTypeId), objTypeId, true);
        qwqhki.cwiber(nameof(attrDefId), attrDefId, true);

        NotifyDbModification();

        int nObjTypeId = ktayok.fubqht(objTypeId, v => qwqhki.cwibfl(v));
        // Both ids are converted before any connection is created, so conversion happens ahead of
        // all database work.
        int nAttrDefId = ktayok.fubqht(attrDefId, v => qwqhki.cwibfp(v));

        NpgsqlConnection conn = CreateConnectionInternally();
        
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_attrdef_delete");

            // The procedure receives the owning object type id as well as the definition id.
            AddInputParam(cmd, "p_objtypeid", IntegerParam1, nObjTypeId);
            AddInputParam(cmd, "p_attrdefid", IntegerParam1, nAttrDefId);

            OpenConnectionInternally(conn);

            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException) { throw; }
        catch (DatabaseImplException) { throw; }
        catch (Exception e)
        {
            // Handlers run in the order listed: the object type code first, then the attribute
            // definition code, then fubqib.
            ktayok.fubqia(e, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(objTypeId, e));
            ktayok.fubqia(e, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(attrDefId, e));

            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// Updates an object type attribute definition
    public void ObjTypeUpdateAttrDef(string attrDefId, string name, string displayName,
        string description, AttrStorageType storageType, bool isIndexed)
    {
        TraceFncApi();
        qwqhki.cwiber(nameof(attrDefId), attrDefId, true);
        qwqhki.cwiber(nameof(name), name, true);
        qwqhki.cwiber(nameof(displayName), displayName, true);
        qwqhki.cwibeq(nameof(description), description);

        NotifyDbModification();

        // Only the definition id is converted. The owning object type and the position are not
        // sent, so this call cannot change them.
        int nAttrDefId = ktayok.fubqht(attrDefId, v => qwqhki.cwibfp(v));

        NpgsqlConnection conn = CreateConnectionInternally();

        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_attrdef_update");

            AddInputParam(cmd, "p_attrdefid", IntegerParam1, nAttrDefId);
            AddInputParam(cmd, "p_name", Varchar128Param1, name);
            AddInputParam(cmd, "p_dispname", Varchar64Param1, displayName);
            AddInputParam(cmd, "p_descr", Varchar256Param2, description);
            // Storage type goes through the same fubqhh conversion as in create, so both paths
            // send identical text for the same enum value.
            AddInputParam(cmd, "p_storagetype", Char1Param1, ktayok.fubqhh(storageType));
            AddInputParam(cmd, "p_indexed", BooleanParam, isIndexed);

            OpenConnectionInternally(conn);

            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException) { throw; }
        catch (DatabaseImplException) { throw; }
        catch (Exception e)
        {
            ktayok.fubqia(e, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(attrDefId, e));
            // The ATRDF_AEX code is reported through ThrowModelError2407 with the new name
            // supplied by the caller.
            ktayok.fubqia(e, "PDTX_SCM_ATRDF_AEX", () => ExceptionHelper.ThrowModelError2407(e, "", name));

            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// Change the attibute type of an object type attribute definition
    public void ObjTypeChangeAttrDefAttrType(string attrDefId, string attrTypeId)
    {
        TraceFncApi();
        qwqhki.cwiber(nameof(attrDefId), attrDefId, true);
        qwqhki.cwiber(nameof(attrTypeId), attrTypeId, true);

        NotifyDbModification();

        int nAttrDefId = ktayok.fubqht(attrDefId, v => qwqhki.cwibfp(v));
        // Only the definition id and the new attribute type id are sent. Name, description,
        // storage type and position are left out.
        int nAttrTypeId = ktayok.fubqht(attrTypeId, v => qwqhki.cwibfg(v));

        NpgsqlConnection conn = CreateConnectionInternally();

        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_attrdef_change_attrtype");

            AddInputParam(cmd, "p_attrdefid", IntegerParam1, nAttrDefId);
            AddInputParam(cmd, "p_attrtypeid", IntegerParam1, nAttrTypeId);

            OpenConnectionInternally(conn);

            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException) { throw; }
        catch (DatabaseImplException) { throw; }
        catch (Exception e)
        {
            // The handlers match the two ids this method converts: the definition through cwibfp
            // and the attribute type through cwibfg.
            ktayok.fubqia(e, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(attrDefId, e));
            ktayok.fubqia(e, "PDTX_SCM_ATRTP_NEX", () => qwqhki.cwibfg(attrTypeId, e));

            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// Move an object type attribute definition to another object type
    public void ObjTypeMoveAttrDef(string attrDefId, string objTypeId, int position)
    {
        TraceFncApi();
        qwqhki.cwiber(nameof(attrDefId), attrDefId, true);
        qwqhki.cwiber(nameof(objTypeId), objTypeId, true);

        NotifyDbModification();

        int nAttrDefId = ktayok.fubqht(attrDefId, v => qwqhki.cwibfp(v));
        // The target object type id is converted with the same cwibfl callback used for object
        // type ids elsewhere.
        int nObjTypeId = ktayok.fubqht(objTypeId, v => qwqhki.cwibfl(v));

        NpgsqlConnection conn = CreateConnectionInternally();

        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_attrdef_move");

            AddInputParam(cmd, "p_attrdefid", IntegerParam1, nAttrDefId);
            AddInputParam(cmd, "p_objtypeid", IntegerParam1, nObjTypeId);
            // position is passed through without any range check here, the same as in create and
            // set-position.
            AddInputParam(cmd, "p_pos", IntegerParam3, position);

            OpenConnectionInternally(conn);

            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException) { throw; }
        catch (DatabaseImplException) { throw; }
        catch (Exception e)
        {
            ktayok.fubqia(e, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(attrDefId, e));
            ktayok.fubqia(e, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(objTypeId, e));
            // Here ThrowModelError2407 receives the attribute definition id, because this method
            // has no name to pass.
            ktayok.fubqia(e, "PDTX_SCM_ATRDF_AEX", () => ExceptionHelper.ThrowModelError2407(e, "", attrDefId));

            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// Set the position of an attribute definition
    public void ObjTypeSetAttrDefPos(string attrDefId, int position)
    {
        TraceFncApi();
        qwqhki.cwiber(nameof(attrDefId), attrDefId, true);

        NotifyDbModification();

        // Only the definition id is needed; the owning object type is not sent.
        int nAttrDefId = ktayok.fubqht(attrDefId, v => qwqhki.cwibfp(v));

        NpgsqlConnection conn = CreateConnectionInternally();

        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_attrdef_setpos");

            AddInputParam(cmd, "p_attrdefid", IntegerParam1, nAttrDefId);
            // position goes to the procedure unchanged, with no range check on this side.
            AddInputParam(cmd, "p_pos", IntegerParam3, position);

            OpenConnectionInternally(conn);

            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException) { throw; }
        catch (DatabaseImplException) { throw; }
        catch (Exception e)
        {
            // Only the attribute definition code has a dedicated handler here; everything else
            // goes to fubqib.
            ktayok.fubqia(e, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(attrDefId, e));

            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// Gets the attribute definitions of an object type
    public void ObjTypeGetAttrDefs(string id, out ObjAttrDefRecord[] aAttrDefs)
    {
        TraceFncApi();
        // The false flag here differs from the true passed everywhere else in these methods, and
        // it goes with the empty-id case handled on the next line.
        qwqhki.cwiber(nameof(id), id, false);

        // A null or empty id sends -1 instead of a converted id. For example, "" gives -1 and "17"
        // gives 17 through fubqht. Which rows -1 selects is decided by the procedure.
        int nObjTypeId = String.IsNullOrEmpty(id) ? -1 : ktayok.fubqht(id, v => qwqhki.cwibfl(v));
        List<ObjAttrDefRecord> lAttrDefs = new List<ObjAttrDefRecord>();

        NpgsqlConnection conn = CreateConnectionInternally();

        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_attrdef_getlist");

            AddInputParam(cmd, "p_id", IntegerParam1, nObjTypeId);

            OpenConnectionInternally(conn);

            using (NpgsqlDataReader reader = cmd.ExecuteReader(CommandBehavior.Default))
            {
                // Columns 0 to 8 describe the definition and columns 9 to 15 its attribute type.
                // The order must match up_spdm_objtype_attrdef_getlist.
                while (reader.Read())
                {
                    ObjAttrDefRecord sAttrDef = new ObjAttrDefRecord();

                    sAttrDef.ObjTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    sAttrDef.AttrTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    sAttrDef.Id = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                    sAttrDef.Name = reader.GetString(3);
                    sAttrDef.DisplayName = reader.GetString(4);
                    sAttrDef.Description = reader.GetString(5);
                    // The storage type text is trimmed before fubqhg converts it back into the
                    // enum.
                    sAttrDef.StorageType = ktayok.fubqhg(reader.GetString(6).TrimEnd());
                    sAttrDef.IsIndexed = reader.GetBoolean(7);
                    sAttrDef.Position = reader.GetInt32(8);

                    // AttrType.Id is copied from the AttrTypeId already formatted above, so the
                    // nested record and the outer field always hold the same string.
                    sAttrDef.AttrType.Id = sAttrDef.AttrTypeId;
                    sAttrDef.AttrType.Name = reader.GetString(9);
                    sAttrDef.AttrType.DisplayName = reader.GetString(10);
                    sAttrDef.AttrType.Description = reader.GetString(11);
                    // The value type column is trimmed and converted by fubqhc, in the same way as
                    // the storage type.
                    sAttrDef.AttrType.ValueType = ktayok.fubqhc(reader.GetString(12).TrimEnd());
                    sAttrDef.AttrType.Uom = reader.GetString(13);
                    sAttrDef.AttrType.RangeSpec = reader.GetString(14);
                    sAttrDef.AttrType.PackageId = reader.GetInt32(15).ToString(CultureInfo.InvariantCulture);

                    lAttrDefs.Add(sAttrDef);
                }
            }
        }
        catch (IceNetRuntimeException) { throw; }
        catch (DatabaseImplException) { throw; }
        catch (Exception e)
        {
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }

        // Built after the finally block; an id that matches no rows gives an empty array.
        aAttrDefs = lAttrDefs.ToArray();
    }

    /// Gets the attribute definition of an object type
    public void ObjTypeGetAttrDef(string attrDefId, out bool isFound, out ObjAttrDefRecord sAttrDef)
    {
        TraceFncApi();
        qwqhki.cwiber(nameof(attrDefId), attrDefId, true);

        // Both outputs are set first, so an id that cannot be converted or a row that is missing
        // both leave isFound false and an empty record, not null.
        isFound = false;
        sAttrDef = new ObjAttrDefRecord();

        int nAttrDefId;
        // fubqhu reports through its return value whether the string converts. If it does not, the
        // method returns before any connection is created.
        if (!ktayok.fubqhu(attrDefId, out nAttrDefId))
        {
            return;
        }

        NpgsqlConnection conn = CreateConnectionInternally();

        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_attrdef_getdetail");

            // p_adid is the only input. Every other parameter is an output filled by
            // up_spdm_objtype_attrdef_getdetail, typed to match the record field it is read into.
            NpgsqlParameter pId = AddInputParam(cmd, "p_adid", IntegerParam1, nAttrDefId);
            NpgsqlParameter pObjTypeId = AddOutputParam(cmd, "p_objtypeid", IntegerParam1);
            NpgsqlParameter pName = AddOutputParam(cmd, "p_name", Varchar128Param1);
            NpgsqlParameter pDisplayName = AddOutputParam(cmd, "p_dispname", Varchar64Param1);
            NpgsqlParameter pDescription = AddOutputParam(cmd, "p_descr", Varchar256Param2);
            NpgsqlParameter pStorageType = AddOutputParam(cmd, "p_storagetype", Char1Param1);
            NpgsqlParameter pIsIndexed = AddOutputParam(cmd, "p_indexed", BooleanParam);
            NpgsqlParameter pPos = AddOutputParam(cmd, "p_pos", IntegerParam3);
            NpgsqlParameter pAtrTypeId = AddOutputParam(cmd, "p_at_id", IntegerParam1);
            NpgsqlParameter pAtrTypeName = AddOutputParam(cmd, "p_at_name", Varchar128Param1);
            NpgsqlParameter pAtrTypeDisplayName = AddOutputParam(cmd, "p_at_dispname", Varchar64Param1);
            NpgsqlParameter pAtrTypeDescription = AddOutputParam(cmd, "p_at_descr", Varchar256Param2);
            NpgsqlParameter pAtrTypeValueType = AddOutputParam(cmd, "p_at_valtype", Char10Param3);
            NpgsqlParameter pAtrTypeUom = AddOutputParam(cmd, "p_at_uom", Varchar50Param);
            NpgsqlParameter pAtrTypeRangeSpec = AddOutputParam(cmd, "p_at_rangespec", Varchar512Param);
            NpgsqlParameter pAtrTypeMpId = AddOutputParam(cmd, "p_at_packid", IntegerParam1);

            OpenConnectionInternally(conn);

            cmd.ExecuteNonQuery();

            // A DBNull name is taken to mean that no definition matched. The other outputs are
            // cast only when a name came back, since casting DBNull would throw.
            isFound = !Convert.IsDBNull(pName.Value);

            if (isFound)
            {
                // Id is read back from the input parameter, so it equals nAttrDefId formatted with
                // the invariant culture.
                sAttrDef.Id = ((Int32)pId.Value).ToString(CultureInfo.InvariantCulture);
                sAttrDef.ObjTypeId = ((Int32)pObjTypeId.Value).ToString(CultureInfo.InvariantCulture);
                sAttrDef.AttrTypeId = ((Int32)pAtrTypeId.Value).ToString(CultureInfo.InvariantCulture);
                sAttrDef.Name = (String)pName.Value;
                sAttrDef.DisplayName = (String)pDisplayName.Value;
                sAttrDef.Description = (String)pDescription.Value;
                // The char outputs are trimmed before conversion, the same as in the list method,
                // so both read paths use the same fubqhg and fubqhc conversions.
                sAttrDef.StorageType = ktayok.fubqhg(((String)pStorageType.Value).TrimEnd());
                sAttrDef.IsIndexed = (Boolean)pIsIndexed.Value;
                sAttrDef.Position = (Int32)pPos.Value;

                sAttrDef.AttrType.Id = ((Int32)pAtrTypeId.Value).ToString(CultureInfo.InvariantCulture);
                sAttrDef.AttrType.Name = (String)pAtrTypeName.Value;
                sAttrDef.AttrType.DisplayName = (String)pAtrTypeDisplayName.Value;
                sAttrDef.AttrType.Description = (String)pAtrTypeDescription.Value;
                sAttrDef.AttrType.ValueType = ktayok.fubqhc(((String)pAtrTypeValueType.Value).TrimEnd());
                sAttrDef.AttrType.Uom = (String)pAtrTypeUom.Value;
                sAttrDef.AttrType.RangeSpec = (String)pAtrTypeRangeSpec.Value;
                sAttrDef.AttrType.PackageId = ((Int32)pAtrTypeMpId.Value).ToString(CultureInfo.InvariantCulture);
            }
        }
        catch (IceNetRuntimeException) { throw; }
        catch (DatabaseImplException) { throw; }
        catch (Exception e)
        {
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }



    /// Refreshes the object type cache
    public void dtocsk()
    {
        TraceFncApi();
        // Treated as a modification like the other write operations, even though it takes no
        // arguments.
        NotifyDbModification();

        NpgsqlConnection conn = CreateConnectionInternally();

        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtypecache_generate");

            OpenConnectionInternally(conn);

            // prepareCommand runs after the connection has been opened. Besides this method, only
            // RelTypeDelete calls it.
            prepareCommand(cmd);

            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException) { throw; }
        catch (DatabaseImplException) { throw; }
        catch (Exception e)
        {
            // No code-specific handler comes first; any other exception goes straight to fubqib.
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }



    /// Create a new relationship type
    public void RelTypeCreate(string name, string displayName, string description,
        string descriptionFrom, string descriptionTo,
        Cardinality cardinalityFrom, Cardinality cardinalityTo,
        bool isOrderedFrom, bool isOrderedTo, string packageId, bool isExtended, out string id)
    {
        TraceFncApi();
        qwqhki.cwiber(nameof(name), name, true);
        qwqhki.cwiber(nameof(displayName), displayName, true);
        qwqhki.cwibeq(nameof(description), description);
        // The from and to description checks pass the literal names "descrFrom" and "descrTo"
        // instead of nameof, so cwibeq receives those strings rather than the parameter names.
        qwqhki.cwibeq("descrFrom", descriptionFrom);
        qwqhki.cwibeq("descrTo", descriptionTo);
        qwqhki.cwiber(nameof(packageId), packageId, true);

        NotifyDbModification();

        // packageId is the only id converted here, and its callback is cwibfc.
        int nPackageId = ktayok.fubqht(packageId, v => qwqhki.cwibfc(v));

        // Empty until the procedure succeeds, so a handled failure leaves id as an empty string.
        id = "";

        NpgsqlConnection conn = CreateConnectionInternally();

        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_reltype_create");

            AddInputParam(cmd, "p_name", Varchar128Param1, name);
            AddInputParam(cmd, "p_dispname", Varchar64Param1, displayName);
            AddInputParam(cmd, "p_descr", Varchar256Param2, description);
            AddInputParam(cmd, "p_roledescr_from", Varchar256Param4, descriptionFrom);
            AddInputParam(cmd, "p_roledescr_to", Varchar256Param4, descriptionTo);
            // fubqhl converts each Cardinality into the text sent through the Char10 parameters.
            AddInputParam(cmd, "p_card_from", Char10Param2, ktayok.fubqhl(cardinalityFrom));
            AddInputParam(cmd, "p_card_to", Char10Param2, ktayok.fubqhl(cardinalityTo));
            AddInputParam(cmd, "p_ordered_from", BooleanParam, isOrderedFrom);
            AddInputParam(cmd, "p_ordered_to", BooleanParam, isOrderedTo);
            AddInputParam(cmd, "p_packid", IntegerParam1, nPackageId);
            AddInputParam(cmd, "p_extended", BooleanParam, isExtended);

            // p_id is read only after execution, the same as in ObjTypeCreateAttrDef.
            NpgsqlParameter pId = AddOutputParam(cmd, "p_id", IntegerParam1);

            OpenConnectionInternally(conn);

            cmd.ExecuteNonQuery();

            id = ((Int32)pId.Value).ToString(CultureInfo.InvariantCulture);
        }
        catch (IceNetRuntimeException) { throw; }
        catch (DatabaseImplException) { throw; }
        catch (Exception e)
        {
            // Handlers map the package error code to packageId and the relationship type code to
            // ThrowModelError2502 with the requested name.
            ktayok.fubqia(e, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(packageId, e));
            ktayok.fubqia(e, "PDTX_SCM_RELTP_AEX", () => ExceptionHelper.ThrowModelError2502(e, name));

            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// Deletes a relationship type
    public void RelTypeDelete(string id)
    {
        TraceFncApi();
        qwqhki.cwiber(nameof(id), id, true);

        NotifyDbModification();

        // The relationship type id is converted with its own callback, cwibfr.
        int nId = ktayok.fubqht(id, v => qwqhki.cwibfr(v));

        NpgsqlConnection conn = CreateConnectionInternally();
        
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_reltype_delete");

            AddInputParam(cmd, "p_id", IntegerParam1, nId);

            OpenConnectionInternally(conn);

            // As in dtocsk, prepareCommand is called only once the connection is open.
            prepareCommand(cmd);

            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException) { throw; }
        catch (DatabaseImplException) { throw; }
        catch (Exception e)
        {
            // The relationship type code is reported against the id the caller passed in; other
            // exceptions go to fubqib.
            ktayok.fubqia(e, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(id, e));

            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }
}
