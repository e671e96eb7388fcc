/*
 * Implements the object-type operations of the PostgreSQL database class: creating, updating,
 * deleting and moving object types, adding and removing inheritance links, preparing an
 * inheritance removal, and reading type details, type lists and where an attribute type is used.
 * Each method checks its arguments through qwqhki and turns string ids into integer keys through
 * ktayok.fubqht. It then takes a connection from CreateConnectionInternally, runs named stored
 * procedures, and calls ReleaseConnectionInternally in a finally block. Methods that change data
 * call NotifyDbModification and register ktayop.eoxhrn as a pre-commit action before the database
 * is touched. IceNetRuntimeException and DatabaseImplException pass through unchanged, while other
 * exceptions go through ktayok.fubqia with procedure code strings and then to ktayok.fubqib.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Npgsql;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

public partial class CDatabase: IDatabase, ICommandFactory
{
    /// <summary>
    /// Collects the attribute definitions that use the attribute type id, from object types into
    /// aObjAttrDefs and from relation types into aRelAttrDefs, by running two procedures in turn on
    /// one open connection.
    /// </summary>
    public void AttrTypeWhereUsedList(string id, out ObjAttrDefRecord[] aObjAttrDefs, out RelAttrDefRecord[] aRelAttrDefs)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        int myId = ktayok.fubqht(id, qwqhki.cwibfg);
        List<ObjAttrDefRecord> objAttrDefs = new List<ObjAttrDefRecord>();
        List<RelAttrDefRecord> relAttrDefs = new List<RelAttrDefRecord>();
        NpgsqlConnection conn = CreateConnectionInternally();
        try
        {
            // The connection is opened before the first command is built because both commands run
            // on it.
            OpenConnectionInternally(conn);
            NpgsqlCommand cmd1 = CreateSqlCommand(conn, "up_spdm_attrtype_wul");
            AddInputParam(cmd1, "p_id", IntegerParam1, myId);
            // Column layout of up_spdm_attrtype_wul: 0 object type id, 1 attribute type id, 2
            // definition id, 3 name, 4 display name, 5 description, 6 storage type as text, 7
            // indexed flag; integer columns become invariant-culture strings, so 17 becomes "17".
            using (NpgsqlDataReader reader = cmd1.ExecuteReader(CommandBehavior.Default))
            {
                while (reader.Read())
                {
                    ObjAttrDefRecord objAttrDef = new ObjAttrDefRecord();
                    objAttrDef.ObjTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    objAttrDef.AttrTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    objAttrDef.Id = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                    objAttrDef.Name = reader.GetString(3);
                    objAttrDef.DisplayName = reader.GetString(4);
                    objAttrDef.Description = reader.GetString(5);
                    // The storage type arrives as a string and is turned into the record's storage
                    // type by ktayok.fubqhg; the relation loop below does the same.
                    objAttrDef.StorageType = ktayok.fubqhg(reader.GetString(6));
                    objAttrDef.IsIndexed = reader.GetBoolean(7);
                    objAttrDefs.Add(objAttrDef);
                }
            }
            // The first reader is disposed by this point; Npgsql allows only one open reader per
            // connection, so the second command could not run while it was still open.
            NpgsqlCommand cmd2 = CreateSqlCommand(conn, "up_spdm_attrtype_wul_r");
            AddInputParam(cmd2, "p_id", IntegerParam1, myId);
            // up_spdm_attrtype_wul_r returns the same eight columns, with the relation type id in
            // column 0 in place of the object type id.
            using (NpgsqlDataReader reader = cmd2.ExecuteReader(CommandBehavior.Default))
            {
                while (reader.Read())
                {
                    RelAttrDefRecord relAttrDef = new RelAttrDefRecord();
                    relAttrDef.RelTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    relAttrDef.AttrTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    relAttrDef.Id = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                    relAttrDef.Name = reader.GetString(3);
                    relAttrDef.DisplayName = reader.GetString(4);
                    relAttrDef.Description = reader.GetString(5);
                    relAttrDef.StorageType = ktayok.fubqhg(reader.GetString(6));
                    relAttrDef.IsIndexed = reader.GetBoolean(7);
                    relAttrDefs.Add(relAttrDef);
                }
            }
        }
        catch (IceNetRuntimeException)
        {
            // Exceptions already of the program's own types are rethrown as they are, so they skip
            // the generic handler below.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            // Any other exception, including one from the driver, goes to ktayok.fubqib; this
            // method maps no procedure codes.
            ktayok.fubqib(e);
        }
        finally
        {
            // Runs on every path, so the connection is released whether the reads succeed or fail.
            ReleaseConnectionInternally(conn);
        }

        // The arrays are built only after the connection is released; if both procedures return no
        // rows they are empty arrays, not null.
        aObjAttrDefs = objAttrDefs.ToArray();
        aRelAttrDefs = relAttrDefs.ToArray();
    }

    /// <summary>
    /// Creates an object type in package packId through up_spdm_objtype_create and returns its new
    /// key as a string in id. Name, display name and package id go through the required-value
    /// check; the description is checked with qwqhki.cwibeq instead.
    /// </summary>
    public void ObjTypeCreate(string name, string displayName, string description, bool isAbstract, bool isBulk, string packId, bool isExtended, out string id)
    {
        TraceFncApi();
        qwqhki.cwiber("name", name, true);
        qwqhki.cwiber("displayName", displayName, true);
        qwqhki.cwibeq("description", description);
        qwqhki.cwiber("packId", packId, true);
        // Notification and the pre-commit action come before the package id is converted, so they
        // have already happened if that conversion throws.
        NotifyDbModification();
        RegisterPreCommitAction(ktayop.eoxhrn);
        // C# requires an out parameter to be set on every path, including the one through the
        // catch block, so id starts empty and is replaced only after the procedure returns.
        id = "";
        int myPackId = ktayok.fubqht(packId, qwqhki.cwibfc);
        NpgsqlConnection conn = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_create");
            AddInputParam(cmd, "p_name", Varchar128Param1, name);
            AddInputParam(cmd, "p_dispname", Varchar64Param1, displayName);
            AddInputParam(cmd, "p_descr", Varchar256Param2, description);
            AddInputParam(cmd, "p_abstract", BooleanParam, isAbstract);
            AddInputParam(cmd, "p_bulk", BooleanParam, isBulk);
            AddInputParam(cmd, "p_packid", IntegerParam1, myPackId);
            AddInputParam(cmd, "p_extended", BooleanParam, isExtended);
            // p_id is an output parameter that the procedure fills with the new key; it is read
            // only after ExecuteNonQuery.
            NpgsqlParameter pp = AddOutputParam(cmd, "p_id", IntegerParam1);
            OpenConnectionInternally(conn);
            cmd.ExecuteNonQuery();
            // The output value is cast to int and formatted with the invariant culture, so a new
            // key of 42 comes back as "42".
            id = ((int)pp.Value).ToString(CultureInfo.InvariantCulture);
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
            // Known procedure codes are offered to ktayok.fubqia in order, each with its own
            // lambda: PDTX_SCM_PACKG_NEX with the package id as given, then PDTX_SCM_OBJTP_AEX
            // with the type name; ktayok.fubqib gets the exception last.
            ktayok.fubqia(e, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(e, packId));
            ktayok.fubqia(e, "PDTX_SCM_OBJTP_AEX", () => ExceptionHelper.ThrowModelError2402(e, name));
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// <summary>
    /// Deletes the object type with key id through up_spdm_objtype_delete.
    /// </summary>
    public void ObjTypeDelete(string id)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        NotifyDbModification();
        RegisterPreCommitAction(ktayop.eoxhrn);
        int objTypeId = ktayok.fubqht(id, qwqhki.cwibfl);
        NpgsqlConnection conn = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_delete");
            AddInputParam(cmd, "p_id", IntegerParam1, objTypeId);
            OpenConnectionInternally(conn);
            // prepareCommand is called only after the connection is open; of the single-command
            // methods in this class part, only this one calls it.
            prepareCommand(cmd);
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
            // The lambda for PDTX_SCM_OBJTP_NEX receives the id string as passed in, not the
            // converted integer key.
            ktayok.fubqia(e, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(e, id));
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// <summary>
    /// Overwrites the name, display name, description and the three flags of object type id through
    /// up_spdm_objtype_update; the package is not among the parameters and is changed by
    /// ObjTypeMoveToPackage.
    /// </summary>
    public void ObjTypeUpdate(string id, string name, string displayName, string description, bool isAbstract, bool isBulk, bool isExtended)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("name", name, true);
        qwqhki.cwiber("displayName", displayName, true);
        qwqhki.cwibeq("description", description);
        NotifyDbModification();
        RegisterPreCommitAction(ktayop.eoxhrn);
        int objTypeId = ktayok.fubqht(id, qwqhki.cwibfl);
        NpgsqlConnection conn = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_update");
            AddInputParam(cmd, "p_id", IntegerParam1, objTypeId);
            AddInputParam(cmd, "p_name", Varchar128Param1, name);
            AddInputParam(cmd, "p_dispname", Varchar64Param1, displayName);
            AddInputParam(cmd, "p_descr", Varchar256Param2, description);
            AddInputParam(cmd, "p_abstract", BooleanParam, isAbstract);
            AddInputParam(cmd, "p_bulk", BooleanParam, isBulk);
            AddInputParam(cmd, "p_extended", BooleanParam, isExtended);
            OpenConnectionInternally(conn);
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
            // Two codes are tried in order: PDTX_SCM_OBJTP_NEX with the id, then
            // PDTX_SCM_OBJTP_AEX with the new name passed in.
            ktayok.fubqia(e, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(e, id));
            ktayok.fubqia(e, "PDTX_SCM_OBJTP_AEX", () => ExceptionHelper.ThrowModelError2402(e, name));
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// <summary>
    /// Moves object type id into package packId through up_spdm_objtype_movetopack; both ids are
    /// converted before a connection is created.
    /// </summary>
    public void ObjTypeMoveToPackage(string id, string packId)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("packId", packId, true);
        NotifyDbModification();
        RegisterPreCommitAction(ktayop.eoxhrn);
        // The type id is converted with qwqhki.cwibfl and the package id with qwqhki.cwibfc, the
        // same callbacks each is paired with in the catch block.
        int objTypeId = ktayok.fubqht(id, qwqhki.cwibfl);
        int myPackId = ktayok.fubqht(packId, qwqhki.cwibfc);
        NpgsqlConnection conn = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_movetopack");
            AddInputParam(cmd, "p_id", IntegerParam1, objTypeId);
            AddInputParam(cmd, "p_packid", IntegerParam1, myPackId);
            OpenConnectionInternally(conn);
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
            // The two codes mirror the two converted keys: PDTX_SCM_OBJTP_NEX for the type and
            // PDTX_SCM_PACKG_NEX for the package.
            ktayok.fubqia(e, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(e, id));
            ktayok.fubqia(e, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(e, packId));
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// <summary>
    /// Records that subtypeId inherits from supertypeId through up_spdm_inherit_create; both are
    /// object type ids and go through the same qwqhki.cwibfl conversion.
    /// </summary>
    public void ObjTypeCreateInherit(string supertypeId, string subtypeId)
    {
        TraceFncApi();
        qwqhki.cwiber("supertypeId", supertypeId, true);
        qwqhki.cwiber("subtypeId", subtypeId, true);
        NotifyDbModification();
        RegisterPreCommitAction(ktayop.eoxhrn);
        int super = ktayok.fubqht(supertypeId, qwqhki.cwibfl);
        int sub = ktayok.fubqht(subtypeId, qwqhki.cwibfl);
        NpgsqlConnection conn = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_inherit_create");
            AddInputParam(cmd, "p_super", IntegerParam1, super);
            AddInputParam(cmd, "p_sub", IntegerParam1, sub);
            OpenConnectionInternally(conn);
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
            ktayok.fubqia(e, "PDTX_SCM_SUPTP_NEX", () => qwqhki.cwibfl(e, supertypeId));
            ktayok.fubqia(e, "PDTX_SCM_SUBTP_NEX", () => qwqhki.cwibfl(e, subtypeId));
            // ThrowModelError2410 takes the subtype first and the supertype second, the reverse of
            // this method's parameter order; keep that order if the call is changed.
            ktayok.fubqia(e, "PDTX_SCM_INHER_AEX", () => ExceptionHelper.ThrowModelError2410(e, subtypeId, supertypeId));
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// <summary>
    /// Removes the inheritance link between supertypeId and subtypeId through
    /// up_spdm_inherit_delete.
    /// </summary>
    public void ObjTypeDeleteInherit(string supertypeId, string subtypeId)
    {
        TraceFncApi();
        qwqhki.cwiber("supertypeId", supertypeId, true);
        qwqhki.cwiber("subtypeId", subtypeId, true);
        NotifyDbModification();
        RegisterPreCommitAction(ktayop.eoxhrn);
        int super = ktayok.fubqht(supertypeId, qwqhki.cwibfl);
        int sub = ktayok.fubqht(subtypeId, qwqhki.cwibfl);
        NpgsqlConnection conn = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_inherit_delete");
            AddInputParam(cmd, "p_super", IntegerParam1, super);
            AddInputParam(cmd, "p_sub", IntegerParam1, sub);
            OpenConnectionInternally(conn);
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
            // Only PDTX_SCM_INHER_NEX is mapped here, and ThrowModelError2409 again takes the
            // subtype before the supertype.
            ktayok.fubqia(e, "PDTX_SCM_INHER_NEX", () => ExceptionHelper.ThrowModelError2409(e, subtypeId, supertypeId));
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// <summary>
    /// Runs clean-up procedures for object type objTypeId ahead of an inheritance removal, one
    /// procedure call per entry in each of the three arrays, all on one connection opened once. An
    /// empty array means no calls for that group.
    /// </summary>
    public void ObjTypeDeleteInheritPrepare(string objTypeId, string[] aDeleteObjTypeInfo, string[] aDeleteRelTypesFrom, string[] aDeleteRelTypesTo)
    {
        TraceFncApi();
        qwqhki.cwiber("objTypeId", objTypeId, true);
        qwqhki.cwibeq("aDeleteObjTypeInfo", aDeleteObjTypeInfo);
        qwqhki.cwibeq("aDeleteRelTypesFrom", aDeleteRelTypesFrom);
        qwqhki.cwibeq("aDeleteRelTypesTo", aDeleteRelTypesTo);
        NotifyDbModification();
        RegisterPreCommitAction(ktayop.eoxhrn);
        NpgsqlConnection conn = CreateConnectionInternally();
        try
        {
            OpenConnectionInternally(conn);
            // Each entry of aDeleteObjTypeInfo is an object type id sent with objTypeId to
            // up_spdm_inherit_delete_prep_attrs. Example: objTypeId "10" and entries {"3","4"}
            // give two calls, (10,3) then (10,4).
            foreach (string otinfo in aDeleteObjTypeInfo)
            {
                int otid = ktayok.fubqht(objTypeId, qwqhki.cwibfl);
                int otidinfo = ktayok.fubqht(otinfo, qwqhki.cwibfl);
                {
                    NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_inherit_delete_prep_attrs");
                    AddInputParam(cmd, "p_objtypeid", IntegerParam1, otid);
                    AddInputParam(cmd, "p_delobjtypeid", IntegerParam1, otidinfo);
                    prepareCommand(cmd);
                    cmd.ExecuteNonQuery();
                }
            }
            // Relation type ids from aDeleteRelTypesFrom are converted with qwqhki.cwibfr and sent
            // to up_spdm_inherit_delete_prep_rels with the From direction, which ktayok.fubqhj
            // turns into the value for the p_direction parameter.
            foreach (string rtinfofrom in aDeleteRelTypesFrom)
            {
                int otid = ktayok.fubqht(objTypeId, qwqhki.cwibfl);
                int rtidinfoFrom = ktayok.fubqht(rtinfofrom, qwqhki.cwibfr);
                {
                    NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_inherit_delete_prep_rels");
                    AddInputParam(cmd, "p_objtypeid", IntegerParam1, otid);
                    AddInputParam(cmd, "p_reltypeid", IntegerParam1, rtidinfoFrom);
                    AddInputParam(cmd, "p_direction", Char10Param1, ktayok.fubqhj(Direction.From));
                    prepareCommand(cmd);
                    cmd.ExecuteNonQuery();
                }
            }
            // Uses the same procedure as the loop above with only the direction changed, so a
            // relation type id listed in both arrays yields two calls, one per direction.
            foreach (string rtinfoto in aDeleteRelTypesTo)
            {
                int otid = ktayok.fubqht(objTypeId, qwqhki.cwibfl);
                int rtidinfoTo = ktayok.fubqht(rtinfoto, qwqhki.cwibfr);
                {
                    NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_inherit_delete_prep_rels");
                    AddInputParam(cmd, "p_objtypeid", IntegerParam1, otid);
                    AddInputParam(cmd, "p_reltypeid", IntegerParam1, rtidinfoTo);
                    AddInputParam(cmd, "p_direction", Char10Param1, ktayok.fubqhj(Direction.To));
                    // Each pass builds a new command and calls prepareCommand on it before running
                    // it; no command is reused between passes.
                    prepareCommand(cmd);
                    cmd.ExecuteNonQuery();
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
            // No procedure codes are mapped here; by the time a failure reaches this point, the
            // calls made earlier in the loops have already run.
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }

    }

    /// <summary>
    /// Reads one object type by its key. isFound stays false and sObjType stays an empty record
    /// unless the procedure returns a name.
    /// </summary>
    public void ObjTypeGetDetails(string id, out bool isFound, out ObjTypeRecord sObjType)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        isFound = false;
        sObjType = new ObjTypeRecord();
        int pid;
        // When ktayok.fubqhu reports that id cannot be turned into a key, the method returns
        // not-found without creating a connection.
        if (!ktayok.fubqhu(id, out pid))
        {
            return;
        }

        NpgsqlConnection conn = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_getdetail");
            NpgsqlParameter pid_ = AddInputParam(cmd, "p_id", IntegerParam1, pid);
            NpgsqlParameter pname_ = AddOutputParam(cmd, "p_name", Varchar128Param1);
            NpgsqlParameter pdispname_ = AddOutputParam(cmd, "p_dispname", Varchar64Param1);
            NpgsqlParameter pdescr_ = AddOutputParam(cmd, "p_descr", Varchar256Param2);
            NpgsqlParameter pabstract_ = AddOutputParam(cmd, "p_abstract", BooleanParam);
            NpgsqlParameter pbulk_ = AddOutputParam(cmd, "p_bulk", BooleanParam);
            NpgsqlParameter ppackid_ = AddOutputParam(cmd, "p_packid", IntegerParam1);
            NpgsqlParameter pextended_ = AddOutputParam(cmd, "p_extended", BooleanParam);

            OpenConnectionInternally(conn);
            cmd.ExecuteNonQuery();
            // A DBNull in p_name marks the type as missing; in that case none of the other outputs
            // are read.
            isFound = !System.Convert.IsDBNull(pname_.Value);
            if (isFound)
            {
                // p_id is an input parameter, so this reads back the key that was passed, e.g. 7
                // becomes "7".
                sObjType.Id = ((int)pid_.Value).ToString(CultureInfo.InvariantCulture);
                sObjType.Name = (string)pname_.Value;
                sObjType.DisplayName = (string)pdispname_.Value;
                sObjType.Description = (string)pdescr_.Value;
                sObjType.IsAbstract = (bool)pabstract_.Value;
                sObjType.IsBulk = (bool)pbulk_.Value;
                sObjType.PackageId = ((int)ppackid_.Value).ToString(CultureInfo.InvariantCulture);
                sObjType.IsExtended = (bool)pextended_.Value;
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
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// <summary>
    /// Same lookup as ObjTypeGetDetails but keyed by name: here p_name is the input and p_id is an
    /// output.
    /// </summary>
    public void ObjTypeGetDetailsByName(string name, out bool isFound, out ObjTypeRecord sObjType)
    {
        TraceFncApi();
        qwqhki.cwiber("name", name, true);
        isFound = false;
        sObjType = new ObjTypeRecord();

        NpgsqlConnection conn = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_getdetail_byname");
            NpgsqlParameter pid_ = AddOutputParam(cmd, "p_id", IntegerParam1);
            NpgsqlParameter pname_ = AddInputParam(cmd, "p_name", Varchar128Param1, name);
            NpgsqlParameter pdispname_ = AddOutputParam(cmd, "p_dispname", Varchar64Param1);
            NpgsqlParameter pdescr_ = AddOutputParam(cmd, "p_descr", Varchar256Param2);
            NpgsqlParameter pabstract_ = AddOutputParam(cmd, "p_abstract", BooleanParam);
            NpgsqlParameter pbulk_ = AddOutputParam(cmd, "p_bulk", BooleanParam);
            NpgsqlParameter ppackid_ = AddOutputParam(cmd, "p_packid", IntegerParam1);
            NpgsqlParameter pextended_ = AddOutputParam(cmd, "p_extended", BooleanParam);

            OpenConnectionInternally(conn);
            cmd.ExecuteNonQuery();
            // Not-found is detected on the p_id output, since p_name is the input in this method.
            isFound = !System.Convert.IsDBNull(pid_.Value);
            if (isFound)
            {
                sObjType.Id = ((int)pid_.Value).ToString(CultureInfo.InvariantCulture);
                // pname_ is an input parameter, so Name holds the name as passed in.
                sObjType.Name = (string)pname_.Value;
                sObjType.DisplayName = (string)pdispname_.Value;
                sObjType.Description = (string)pdescr_.Value;
                sObjType.IsAbstract = (bool)pabstract_.Value;
                sObjType.IsBulk = (bool)pbulk_.Value;
                sObjType.PackageId = ((int)ppackid_.Value).ToString(CultureInfo.InvariantCulture);
                sObjType.IsExtended = (bool)pextended_.Value;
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
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }
    }

    /// <summary>
    /// Lists object types that stand in the given role, relative to baseTypeId when one is given.
    /// </summary>
    public void ObjTypeGetList(ObjTypeRole role, string baseTypeId, out ObjTypeRecord[] aObjTypes)
    {
        TraceFncApi();
        // false marks baseTypeId as optional; a null or empty value is sent as -1 and is not
        // converted.
        qwqhki.cwiber("baseTypeId", baseTypeId, false);
        int basetypeId = string.IsNullOrEmpty(baseTypeId) ? -1 : ktayok.fubqht(baseTypeId, qwqhki.cwibfl);
        List<ObjTypeRecord> objTypes = new List<ObjTypeRecord>();
        string p_role = "";
        // Maps the role to the text code the procedure takes. Derived and Sub both map to "SUB",
        // and a role not listed leaves p_role empty. Example: Descendants with baseTypeId "5"
        // sends ("DESC", 5).
        switch (role)
        {
            case ObjTypeRole.Base:
                p_role = "BASE";
                break;
            case ObjTypeRole.All:
                p_role = "ALL";
                break;
            case ObjTypeRole.Super:
                p_role = "SUPER";
                break;
            case ObjTypeRole.Derived:
            case ObjTypeRole.Sub:
                p_role = "SUB";
                break;
            case ObjTypeRole.Descendants:
                p_role = "DESC";
                break;
            case ObjTypeRole.DescendantsAndSelf:
                p_role = "DESCSELF";
                break;
        }
        NpgsqlConnection conn = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_objtype_getlist");
            AddInputParam(cmd, "p_role", Char10Param4, p_role);
            AddInputParam(cmd, "p_basetypeid", IntegerParam1, basetypeId);
            OpenConnectionInternally(conn);
            // Column layout: 0 id, 1 name, 2 display name, 3 description, 4 abstract flag, 5 bulk
            // flag, 6 package id, 7 extended flag, matching the fields ObjTypeGetDetails reads
            // from its output parameters.
            using (NpgsqlDataReader reader = cmd.ExecuteReader(CommandBehavior.Default))
            {
                while (reader.Read())
                {
                    ObjTypeRecord rtype = new ObjTypeRecord();
                    rtype.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rtype.Name = reader.GetString(1);
                    rtype.DisplayName = reader.GetString(2);
                    rtype.Description = reader.GetString(3);
                    rtype.IsAbstract = reader.GetBoolean(4);
                    rtype.IsBulk = reader.GetBoolean(5);
                    rtype.PackageId = reader.GetInt32(6).ToString(CultureInfo.InvariantCulture);
                    rtype.IsExtended = reader.GetBoolean(7);
                    objTypes.Add(rtype);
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
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(conn);
        }

        // Set after the connection is released; a result with no rows gives an empty array.
        aObjTypes = objTypes.ToArray();
    }
}
