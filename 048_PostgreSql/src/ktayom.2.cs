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
using RaltaDor.IceNet.Core.Localization;
using RaltaDor.IceNet.Core.Licence;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Security;

public partial class ktayom: IDatabase, ICommandFactory
{
    /// <summary>
    /// Lists where an attribute type is used: first as an object attribute definition, then as a
    /// relationship attribute definition. It reads only, so it checks the licence but neither the
    /// read-only state nor any user privilege.
    /// </summary>
    public void AttrTypeWhereUsedList(string id, out ObjAttrDefRecord[] aObjAttrDefs, out RelAttrDefRecord[] aRelAttrDefs)
    {
        LicCheck();
        StrAssurance.ThrowNe("id", id);
        // The id must parse as an integer. Unlike the detail lookups, a non-numeric id is reported
        // through the invalid attribute type handler and is not treated as "not found".
        int myId = StrConverter.ToInt(id, StrAssurance.OnInvalidAttrTypeId);
        List<ObjAttrDefRecord> objAttrDefs = new List<ObjAttrDefRecord>();
        List<RelAttrDefRecord> relAttrDefs = new List<RelAttrDefRecord>();
        NpgsqlConnection conn = OpenConnection();
        try
        {
            // Here the command is opened before either query is built, and both readers share this
            // one connection in turn. The first reader must be disposed before the second command
            // runs on the same connection.
            OpenCommand(conn);
            NpgsqlCommand cmd1 = CreateCommand(conn, "up_spdm_attrtype_wul");
            BindCmdParameterW(cmd1, "p_id", jqpvwk, myId);
            using (NpgsqlDataReader reader = cmd1.ExecuteReader(CommandBehavior.Default))
            {
                while (reader.Read())
                {
                    ObjAttrDefRecord objAttrDef = new ObjAttrDefRecord();
                    // The columns are read by position, so the stored procedure's column order
                    // (ids, name, display name, description, storage type, indexed flag) must stay
                    // in step with these indexes.
                    objAttrDef.ObjTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    objAttrDef.AttrTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    objAttrDef.Id = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                    objAttrDef.Name = reader.GetString(3);
                    objAttrDef.DisplayName = reader.GetString(4);
                    objAttrDef.Description = reader.GetString(5);
                    objAttrDef.StorageType = StrConverter.ToObject(reader.GetString(6));
                    objAttrDef.IsIndexed = reader.GetBoolean(7);
                    objAttrDefs.Add(objAttrDef);
                }
            }
            // This is the same shape as the object query but for relationship types. Column 0 is
            // the relationship type id here, where above it was the object type id.
            NpgsqlCommand cmd2 = CreateCommand(conn, "up_spdm_attrtype_wul_r");
            BindCmdParameterW(cmd2, "p_id", jqpvwk, myId);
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
                    relAttrDef.StorageType = StrConverter.ToObject(reader.GetString(6));
                    relAttrDef.IsIndexed = reader.GetBoolean(7);
                    relAttrDefs.Add(relAttrDef);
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
            StrConverter.OnServerOperationFailed(e);
        }
        finally
        {
            CloseConnection(conn);
        }

        // The out arrays are only assigned after the connection is closed. If no rows are found,
        // both come back empty, never null.
        aObjAttrDefs = objAttrDefs.ToArray();
        aRelAttrDefs = relAttrDefs.ToArray();
    }

    /// <summary>
    /// Creates an object type in a package and returns its new database id as an invariant-culture
    /// string. The description may be empty but not null, while the name, display name and package
    /// id must be non-empty.
    /// </summary>
    public void ObjTypeCreate(string name, string displayName, string description, bool isAbstract, bool isBulk, string packId, bool isExtended, out string id)
    {
        LicCheck();
        StrAssurance.ThrowNe("name", name);
        StrAssurance.ThrowNe("displayName", displayName);
        StrAssurance.ThrowNull("description", description);
        StrAssurance.ThrowNe("packId", packId);
        CheckNotReadOnly();
        CheckUserPrivileges(ScmPrivileges.SchemaModify);
        // Set before any database work so the out parameter has a value on every path. If the
        // failure handler does not throw, the caller gets an empty id.
        id = "";
        int myPackId = StrConverter.ToInt(packId, StrAssurance.OnInvalidPackageId);
        NpgsqlConnection conn = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(conn, "up_spdm_objtype_create");
            BindCmdParameterW(cmd, "p_name", jqpvwl, name);
            BindCmdParameterW(cmd, "p_dispname", jqpvwm, displayName);
            BindCmdParameterW(cmd, "p_descr", jqpvwo, description);
            BindCmdParameterW(cmd, "p_abstract", jqpvxt, isAbstract);
            BindCmdParameterW(cmd, "p_bulk", jqpvxt, isBulk);
            BindCmdParameterW(cmd, "p_packid", jqpvwk, myPackId);
            BindCmdParameterW(cmd, "p_extended", jqpvxt, isExtended);
            // This is an output parameter with no value bound. It is filled by the procedure and
            // read back as an int after execution.
            NpgsqlParameter pp = BindCmdParameter(cmd, "p_id", jqpvwk);
            OpenCommand(conn);
            cmd.ExecuteNonQuery();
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
            // The database error codes are mapped to typed exceptions in turn: a missing package
            // becomes "not found" and a duplicate type name becomes "already exists". Anything
            // unmatched falls through to the generic failure.
            StrConverter.AssureSCException(e, "PDTX_SCM_PACKG_NEX", OnExNamedObjNfound);
            StrConverter.AssureSCException(e, "PDTX_SCM_OBJTP_AEX", OnExNamedObjAlreadyExist);
            StrConverter.OnServerOperationFailed(e);
        }
        finally
        {
            CloseConnection(conn);
        }
    }

    public void ObjTypeDelete(string id)
    {
        LicCheck();
        StrAssurance.ThrowNe("id", id);
        CheckNotReadOnly();
        CheckUserPrivileges(ScmPrivileges.SchemaModify);
        int objTypeId = StrConverter.ToInt(id, StrAssurance.OnInvalidObjTypeId);
        NpgsqlConnection conn = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(conn, "up_spdm_objtype_delete");
            BindCmdParameterW(cmd, "p_id", jqpvwk, objTypeId);
            OpenCommand(conn);
            // Delete is the only single-statement change here that sets auto-commit on the
            // command. The other changes run without it, so moving this call changes how the
            // delete is committed.
            SetAutoCommit(cmd);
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
            StrConverter.AssureSCException(e, "PDTX_SCM_OBJTP_NEX", OnExNamedObjNfound);
            StrConverter.OnServerOperationFailed(e);
        }
        finally
        {
            CloseConnection(conn);
        }
    }

    /// <summary>
    /// Overwrites every editable field of an object type. The package is not among them and is
    /// changed only through ObjTypeMoveToPackage.
    /// </summary>
    public void ObjTypeUpdate(string id, string name, string displayName, string description, bool isAbstract, bool isBulk, bool isExtended)
    {
        LicCheck();
        StrAssurance.ThrowNe("id", id);
        StrAssurance.ThrowNe("name", name);
        StrAssurance.ThrowNe("displayName", displayName);
        StrAssurance.ThrowNull("description", description);
        CheckNotReadOnly();
        CheckUserPrivileges(ScmPrivileges.SchemaModify);
        int objTypeId = StrConverter.ToInt(id, StrAssurance.OnInvalidObjTypeId);
        NpgsqlConnection conn = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(conn, "up_spdm_objtype_update");
            BindCmdParameterW(cmd, "p_id", jqpvwk, objTypeId);
            BindCmdParameterW(cmd, "p_name", jqpvwl, name);
            BindCmdParameterW(cmd, "p_dispname", jqpvwm, displayName);
            BindCmdParameterW(cmd, "p_descr", jqpvwo, description);
            BindCmdParameterW(cmd, "p_abstract", jqpvxt, isAbstract);
            BindCmdParameterW(cmd, "p_bulk", jqpvxt, isBulk);
            BindCmdParameterW(cmd, "p_extended", jqpvxt, isExtended);
            OpenCommand(conn);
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
            // One update can fail for two reasons: the id does not exist, or the new name clashes
            // with another type.
            StrConverter.AssureSCException(e, "PDTX_SCM_OBJTP_NEX", OnExNamedObjNfound);
            StrConverter.AssureSCException(e, "PDTX_SCM_OBJTP_AEX", OnExNamedObjAlreadyExist);
            StrConverter.OnServerOperationFailed(e);
        }
        finally
        {
            CloseConnection(conn);
        }
    }

    public void ObjTypeMoveToPackage(string id, string packId)
    {
        LicCheck();
        StrAssurance.ThrowNe("id", id);
        StrAssurance.ThrowNe("packId", packId);
        CheckNotReadOnly();
        CheckUserPrivileges(ScmPrivileges.SchemaModify);
        int objTypeId = StrConverter.ToInt(id, StrAssurance.OnInvalidObjTypeId);
        int myPackId = StrConverter.ToInt(packId, StrAssurance.OnInvalidPackageId);
        NpgsqlConnection conn = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(conn, "up_spdm_objtype_movetopack");
            BindCmdParameterW(cmd, "p_id", jqpvwk, objTypeId);
            BindCmdParameterW(cmd, "p_packid", jqpvwk, myPackId);
            OpenCommand(conn);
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
            StrConverter.AssureSCException(e, "PDTX_SCM_OBJTP_NEX", OnExNamedObjNfound);
            // Both a missing type and a missing target package map to the same "not found"
            // exception, so a caller cannot tell which one was absent.
            StrConverter.AssureSCException(e, "PDTX_SCM_PACKG_NEX", OnExNamedObjNfound);
            StrConverter.OnServerOperationFailed(e);
        }
        finally
        {
            CloseConnection(conn);
        }
    }

    /// <summary>
    /// Adds a supertype-to-subtype link. Both ids must parse as object type ids. Missing ends and a
    /// link that already exists are reported by distinct database codes.
    /// </summary>
    public void ObjTypeCreateInherit(string supertypeId, string subtypeId)
    {
        LicCheck();
        StrAssurance.ThrowNe("supertypeId", supertypeId);
        StrAssurance.ThrowNe("subtypeId", subtypeId);
        CheckNotReadOnly();
        CheckUserPrivileges(ScmPrivileges.SchemaModify);
        int super = StrConverter.ToInt(supertypeId, StrAssurance.OnInvalidObjTypeId);
        int sub = StrConverter.ToInt(subtypeId, StrAssurance.OnInvalidObjTypeId);
        NpgsqlConnection conn = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(conn, "up_spdm_inherit_create");
            BindCmdParameterW(cmd, "p_super", jqpvwk, super);
            BindCmdParameterW(cmd, "p_sub", jqpvwk, sub);
            OpenCommand(conn);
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
            StrConverter.AssureSCException(e, "PDTX_SCM_SUPTP_NEX", OnExNamedObjNfound);
            StrConverter.AssureSCException(e, "PDTX_SCM_SUBTP_NEX", OnExNamedObjNfound);
            StrConverter.AssureSCException(e, "PDTX_SCM_INHER_AEX", OnExNamedObjAlreadyExist);
            StrConverter.OnServerOperationFailed(e);
        }
        finally
        {
            CloseConnection(conn);
        }
    }

    public void ObjTypeDeleteInherit(string supertypeId, string subtypeId)
    {
        LicCheck();
        StrAssurance.ThrowNe("supertypeId", supertypeId);
        StrAssurance.ThrowNe("subtypeId", subtypeId);
        CheckNotReadOnly();
        CheckUserPrivileges(ScmPrivileges.SchemaModify);
        int super = StrConverter.ToInt(supertypeId, StrAssurance.OnInvalidObjTypeId);
        int sub = StrConverter.ToInt(subtypeId, StrAssurance.OnInvalidObjTypeId);
        NpgsqlConnection conn = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(conn, "up_spdm_inherit_delete");
            BindCmdParameterW(cmd, "p_super", jqpvwk, super);
            BindCmdParameterW(cmd, "p_sub", jqpvwk, sub);
            OpenCommand(conn);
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
            StrConverter.AssureSCException(e, "PDTX_SCM_INHER_NEX", OnExNamedObjNfound);
            StrConverter.OnServerOperationFailed(e);
        }
        finally
        {
            CloseConnection(conn);
        }
    }

    /// <summary>
    /// This runs before removing an inheritance link. It clears, one call per entry, the attributes
    /// taken from each listed object type and the relationship types in each direction. Each call
    /// is auto-committed, so if a later entry fails, the earlier removals stay done.
    /// </summary>
    public void ObjTypeDeleteInheritPrepare(string objTypeId, string[] aDeleteObjTypeInfo, string[] aDeleteRelTypesFrom, string[] aDeleteRelTypesTo)
    {
        LicCheck();
        StrAssurance.ThrowNe("objTypeId", objTypeId);
        StrAssurance.ThrowNull("aDeleteObjTypeInfo", aDeleteObjTypeInfo);
        StrAssurance.ThrowNull("aDeleteRelTypesFrom", aDeleteRelTypesFrom);
        StrAssurance.ThrowNull("aDeleteRelTypesTo", aDeleteRelTypesTo);
        CheckNotReadOnly();
        CheckUserPrivileges(ScmPrivileges.SchemaModify);
        NpgsqlConnection conn = OpenConnection();
        try
        {
            OpenCommand(conn);
            foreach (string otinfo in aDeleteObjTypeInfo)
            {
                // The same objTypeId is parsed again on every pass. With an empty array, a
                // malformed objTypeId is never checked, because no loop body runs.
                int otid = StrConverter.ToInt(objTypeId, StrAssurance.OnInvalidObjTypeId);
                int otidinfo = StrConverter.ToInt(otinfo, StrAssurance.OnInvalidObjTypeId);
                {
                    NpgsqlCommand cmd = CreateCommand(conn, "up_spdm_inherit_delete_prep_attrs");
                    BindCmdParameterW(cmd, "p_objtypeid", jqpvwk, otid);
                    BindCmdParameterW(cmd, "p_delobjtypeid", jqpvwk, otidinfo);
                    SetAutoCommit(cmd);
                    cmd.ExecuteNonQuery();
                }
            }
            foreach (string rtinfofrom in aDeleteRelTypesFrom)
            {
                int otid = StrConverter.ToInt(objTypeId, StrAssurance.OnInvalidObjTypeId);
                int rtidinfoFrom = StrConverter.ToInt(rtinfofrom, StrAssurance.OnInvalidRelTypeId);
                {
                    NpgsqlCommand cmd = CreateCommand(conn, "up_spdm_inherit_delete_prep_rels");
                    BindCmdParameterW(cmd, "p_objtypeid", jqpvwk, otid);
                    BindCmdParameterW(cmd, "p_reltypeid", jqpvwk, rtidinfoFrom);
                    // The same procedure serves both directions. Only the direction string tells
                    // "from" and "to" relationship types apart, so the two loops must pass
                    // different Direction values.
                    BindCmdParameterW(cmd, "p_direction", jqpvws, StrConverter.DirectionToDbString(Direction.From));
                    SetAutoCommit(cmd);
                    cmd.ExecuteNonQuery();
                }
            }
            foreach (string rtinfoto in aDeleteRelTypesTo)
            {
                int otid = StrConverter.ToInt(objTypeId, StrAssurance.OnInvalidObjTypeId);
                int rtidinfoTo = StrConverter.ToInt(rtinfoto, StrAssurance.OnInvalidRelTypeId);
                {
                    NpgsqlCommand cmd = CreateCommand(conn, "up_spdm_inherit_delete_prep_rels");
                    BindCmdParameterW(cmd, "p_objtypeid", jqpvwk, otid);
                    BindCmdParameterW(cmd, "p_reltypeid", jqpvwk, rtidinfoTo);
                    BindCmdParameterW(cmd, "p_direction", jqpvws, StrConverter.DirectionToDbString(Direction.To));
                    SetAutoCommit(cmd);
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
            StrConverter.OnServerOperationFailed(e);
        }
        finally
        {
            CloseConnection(conn);
        }

    }

    /// <summary>
    /// A missing type never raises an error here. isFound stays false and sObjType stays an empty
    /// record, both for a non-numeric id and for an id the database does not know.
    /// </summary>
    public void ObjTypeGetDetails(string id, out bool isFound, out ObjTypeRecord sObjType)
    {
        LicCheck();
        StrAssurance.ThrowNe("id", id);
        isFound = false;
        sObjType = new ObjTypeRecord();
        int pid;
        if (!StrConverter.TryParseInt(id, out pid))
        {
            return;
        }

        NpgsqlConnection conn = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(conn, "up_spdm_objtype_getdetail");
            NpgsqlParameter pid_ = BindCmdParameterW(cmd, "p_id", jqpvwk, pid);
            NpgsqlParameter pname_ = BindCmdParameter(cmd, "p_name", jqpvwl);
            NpgsqlParameter pdispname_ = BindCmdParameter(cmd, "p_dispname", jqpvwm);
            NpgsqlParameter pdescr_ = BindCmdParameter(cmd, "p_descr", jqpvwo);
            NpgsqlParameter pabstract_ = BindCmdParameter(cmd, "p_abstract", jqpvxt);
            NpgsqlParameter pbulk_ = BindCmdParameter(cmd, "p_bulk", jqpvxt);
            NpgsqlParameter ppackid_ = BindCmdParameter(cmd, "p_packid", jqpvwk);
            NpgsqlParameter pextended_ = BindCmdParameter(cmd, "p_extended", jqpvxt);

            OpenCommand(conn);
            cmd.ExecuteNonQuery();
            // The procedure signals "not found" by returning a null name, so the name output is
            // the field that is tested. The other outputs are only cast when a row exists, because
            // casting a null would throw.
            isFound = !System.Convert.IsDBNull(pname_.Value);
            if (isFound)
            {
                // The id comes from the bound parameter and so echoes the parsed input.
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
            StrConverter.OnServerOperationFailed(e);
        }
        finally
        {
            CloseConnection(conn);
        }
    }

    /// <summary>
    /// This mirrors ObjTypeGetDetails but looks the type up by name. Here the id output is the null
    /// test, since the name is an input.
    /// </summary>
    public void ObjTypeGetDetailsByName(string name, out bool isFound, out ObjTypeRecord sObjType)
    {
        LicCheck();
        StrAssurance.ThrowNe("name", name);
        isFound = false;
        sObjType = new ObjTypeRecord();

        NpgsqlConnection conn = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(conn, "up_spdm_objtype_getdetail_byname");
            NpgsqlParameter pid_ = BindCmdParameter(cmd, "p_id", jqpvwk);
            NpgsqlParameter pname_ = BindCmdParameterW(cmd, "p_name", jqpvwl, name);
            NpgsqlParameter pdispname_ = BindCmdParameter(cmd, "p_dispname", jqpvwm);
            NpgsqlParameter pdescr_ = BindCmdParameter(cmd, "p_descr", jqpvwo);
            NpgsqlParameter pabstract_ = BindCmdParameter(cmd, "p_abstract", jqpvxt);
            NpgsqlParameter pbulk_ = BindCmdParameter(cmd, "p_bulk", jqpvxt);
            NpgsqlParameter ppackid_ = BindCmdParameter(cmd, "p_packid", jqpvwk);
            NpgsqlParameter pextended_ = BindCmdParameter(cmd, "p_extended", jqpvxt);

            OpenCommand(conn);
            cmd.ExecuteNonQuery();
            isFound = !System.Convert.IsDBNull(pid_.Value);
            if (isFound)
            {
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
            StrConverter.OnServerOperationFailed(e);
        }
        finally
        {
            CloseConnection(conn);
        }
    }

    public void ObjTypeGetList(ObjTypeRole role, string baseTypeId, out ObjTypeRecord[] aObjTypes)
    {
        LicCheck();
        // The trailing false lets baseTypeId be empty. An empty or null value becomes -1, which
        // passes "no base type" to the procedure, while any other value must parse as an id.
        StrAssurance.ThrowNe("baseTypeId", baseTypeId, false);
        int basetypeId = string.IsNullOrEmpty(baseTypeId) ? -1 : StrConverter.ToInt(baseTypeId, StrAssurance.OnInvalidObjTypeId);
        List<ObjTypeRecord> objTypes = new List<ObjTypeRecord>();
        // A role value not in the switch leaves p_role empty, and the empty string is sent to the
        // procedure as it is.
        string p_role = "";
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
            case ObjTypeRole.Sub:
                p_role = "SUB";
                break;
        }
        NpgsqlConnection conn = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(conn, "up_spdm_objtype_getlist");
            BindCmdParameterW(cmd, "p_role", jqpvxv, p_role);
            BindCmdParameterW(cmd, "p_basetypeid", jqpvwk, basetypeId);
            OpenCommand(conn);
            using (NpgsqlDataReader reader = cmd.ExecuteReader(CommandBehavior.Default))
            {
                while (reader.Read())
                {
                    ObjTypeRecord rtype = new ObjTypeRecord();
                    // As above, the columns are positional and must match the procedure's output
                    // order: id, name, display name, description, abstract, bulk, package id,
                    // extended.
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
            StrConverter.OnServerOperationFailed(e);
        }
        finally
        {
            CloseConnection(conn);
        }

        // This is assigned after the connection is closed. An empty result gives an empty array.
        aObjTypes = objTypes.ToArray();
    }
}
