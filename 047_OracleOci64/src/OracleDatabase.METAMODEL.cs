/*
 * Implements the object-type and attribute-type metamodel operations of the Oracle database class
 * by calling stored procedures in the spdm_procs package. Each method checks its arguments and
 * parses string ids to integers. It then takes a connection with GetConnection, binds typed
 * parameters, runs the procedure, and turns cursor rows or output parameters back into record
 * objects with ids formatted as invariant-culture strings. All methods share one error path:
 * IceNetRuntimeException and DatabaseImplException are rethrown unchanged, while any other
 * exception goes through the DbConversions handlers, and the connection is released in finally.
 * Methods that change the metamodel first call EnsureTransactionActive, and some also call
 * RegisterPreCommitAction.
 */
using System;
using System.Collections.Generic;
using Model = RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.Globalization;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

#pragma warning disable 1591,1573

/// <summary>
/// Database implementation for Oracle-based databases included definition of metamodel methods (not IBase methods).
/// </summary>
public partial class OracleDatabase : IDatabase, ICommandFactory
{
    #region IDatabase METAMODEL Methods

    #region Type Methods

    /// <summary>
    /// Returns every object-type and relationship-type attribute definition that uses the given
    /// attribute type, read through two separate where-used procedures. It makes no
    /// EnsureTransactionActive call, unlike the create, update and delete methods below. If nothing
    /// uses the type, both output arrays come back empty rather than null.
    /// </summary>
    public void AttrTypeWhereUsedList(string id, out ObjAttrDefRecord[] aObjAttrDefs, out RelAttrDefRecord[] aRelAttrDefs)
    {
        LogCallerIfDebugEnabled();

        // Input argument checks
        ArgumentValidator.CheckNotEmpty("id", id, true);

        // The id is parsed before a connection is taken, so a malformed id never acquires one.
        int intId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.IsAttrTypeId);

        // Rows are collected into lists and turned into arrays only after the try block, so both
        // out parameters get assigned whether the reads succeed or the catch path returns
        // normally.
        List<ObjAttrDefRecord> canObjAttrDefs = new List<ObjAttrDefRecord>();
        List<RelAttrDefRecord> canRelAttrDefs = new List<RelAttrDefRecord>();

        // GetConnection sits outside the try, so the finally block only runs ReleaseConnection for
        // a connection that was actually obtained.
        OracleConnection oraConn = GetConnection();
        try
        {
            // The connection is opened once, before both commands, because the two where-used
            // queries run one after the other on it.
            OpenConnection(oraConn);

            // Build Up_Spdm_AttrType_Wul statement
            OracleCommand cmd = CreateProcedureCommand(oraConn, "spdm_procs.up_spdm_attrtype_wul");
            // The attribute type id is the only input; the results come back through the
            // ref-cursor output bound next.
            AddInputParameter2(cmd, "p_id", IdParam, intId);
            AddOutputParameter2(cmd, "io_cursor", CursorParam);
            // The using block disposes this reader before the second command runs on the same
            // connection.
            using (OracleDataReader cursor = cmd.ExecuteReader())
            {
                while (cursor.Read())
                {
                    ObjAttrDefRecord canAttrType = new ObjAttrDefRecord();

                    // Cursor columns are read by position: 0 is the owning object type, 1 the
                    // attribute type, 2 the definition's own id, 3 and 4 the names, 5 the
                    // description, 6 the storage type and 7 the index flag. For example, an
                    // integer 42 in column 0 becomes the string "42".
                    canAttrType.ObjTypeId = cursor.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    canAttrType.AttrTypeId = cursor.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    canAttrType.Id = cursor.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                    canAttrType.Name = cursor.GetString(3);
                    canAttrType.DisplayName = cursor.GetString(4);
                    // Only the description column is checked for DBNull, and a null description
                    // becomes an empty string.
                    canAttrType.Description = cursor.IsDBNull(5) ? "" : cursor.GetString(5);
                    // Trailing blanks are stripped before parsing, so a blank-padded storage-type
                    // code still matches what ParseAttrStorageType expects.
                    canAttrType.StorageType = DbConversions.ParseAttrStorageType(cursor.GetString(6).TrimEnd());
                    // Any non-zero flag means indexed: 1 gives true and 0 gives false.
                    canAttrType.IsIndexed = cursor.GetInt32(7) != 0;

                    canObjAttrDefs.Add(canAttrType);
                }
            }

            // Build Up_Spdm_AttrType_Wul_r statement
            OracleCommand cmd1 = CreateProcedureCommand(oraConn, "spdm_procs.up_spdm_attrtype_wul_r");
            AddInputParameter2(cmd1, "p_id", IdParam, intId);
            AddOutputParameter2(cmd1, "io_cursor", CursorParam);
            // The second cursor has the same column layout as the first, except that column 0 is
            // the relationship type id.
            using (OracleDataReader cursor1 = cmd1.ExecuteReader())
            {
                while (cursor1.Read())
                {
                    var relAttrType = new RelAttrDefRecord();

                    relAttrType.RelTypeId = cursor1.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    relAttrType.AttrTypeId = cursor1.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    relAttrType.Id = cursor1.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                    relAttrType.Name = cursor1.GetString(3);
                    relAttrType.DisplayName = cursor1.GetString(4);
                    relAttrType.Description = cursor1.IsDBNull(5) ? "" : cursor1.GetString(5);
                    relAttrType.StorageType = DbConversions.ParseAttrStorageType(cursor1.GetString(6).TrimEnd());
                    relAttrType.IsIndexed = cursor1.GetInt32(7) != 0;

                    canRelAttrDefs.Add(relAttrType);
                }
            }
        }
        catch (IceNetRuntimeException)
        {
            // Exceptions this layer has already translated pass through untouched, so the generic
            // handler below never wraps them again.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            // Process an unexpected Oracle exception
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            // Runs on success and on every exception path, including the rethrows above.
            ReleaseConnection(oraConn);
        }
        aObjAttrDefs = canObjAttrDefs.ToArray();
        aRelAttrDefs = canRelAttrDefs.ToArray();
    }


    /// <summary>
    /// Creates an object type in the given package and returns the new id that the procedure
    /// generates. Both name and displayName must be non-empty, and description may be empty but not
    /// null.
    /// </summary>
    public void ObjTypeCreate(string name, string displayName, string description, bool isAbstract, bool isBulk, string packId, bool isExtended, out string id)
    {
        LogCallerIfDebugEnabled();

        // Input argument checks
        ArgumentValidator.CheckNotEmpty("name", name, true);
        ArgumentValidator.CheckNotEmpty("displayName", displayName, true);
        ArgumentValidator.CheckNotNull("description", description);
        ArgumentValidator.CheckNotEmpty("packId", packId, true);

        // A transaction must be active before the metamodel changes. This method also registers a
        // pre-commit action with ToggleState.Off, as the delete and inheritance methods do, but
        // the update and move methods do not.
        EnsureTransactionActive();
        RegisterPreCommitAction(ToggleState.Off);

        // The out id is set to an empty string up front, so it still has a value if the catch path
        // returns without throwing.
        id = "";

        // The package id is checked with IsPackageId rather than IsObjTypeId.
        int intPackId = DbConversions.ParseIdOrThrow(packId, ArgumentValidator.IsPackageId);

        OracleConnection oraConn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(oraConn, "spdm_procs.up_spdm_objtype_create");
            AddInputParameter2(cmd, "p_name", NameParam, name);
            AddInputParameter2(cmd, "p_dispname", DisplayNameParam, displayName);
            AddInputParameter2(cmd, "p_descr", DescriptionParam, description);
            // The three booleans go to the procedure as integer flags: true becomes 1 and false
            // becomes 0.
            AddInputParameter2(cmd, "p_is_abstract", FlagParamType, (isAbstract ? 1 : 0));
            AddInputParameter2(cmd, "p_is_bulk", FlagParamType, (isBulk ? 1 : 0));
            AddInputParameter2(cmd, "p_packid", IdParam, intPackId);
            AddInputParameter2(cmd, "p_is_extended", FlagParamType, (isExtended ? 1 : 0));
            // The new id is returned through this output parameter, which is read only after
            // ExecuteNonQuery.
            OracleParameter _p_id = AddOutputParameter2(cmd, "p_id", IdParam);

            // Here the connection is opened only after the command is fully built, the reverse of
            // the where-used and prepare methods.
            OpenConnection(oraConn);
            cmd.ExecuteNonQuery();

            // The output value is unboxed as an int and formatted invariantly; a generated id of
            // 17, for example, yields "17".
            id = ((int)_p_id.Value).ToString(CultureInfo.InvariantCulture);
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
            // Process an unexpected Oracle exception
            ObjTypeCreateContext errorContext = new ObjTypeCreateContext();
            // The name and package id are captured so that the log text for each Oracle error code
            // can name the value involved.
            errorContext.Value = name;
            errorContext.Text = packId;
            errorContext.Error = e;
            // Two specific Oracle error codes are checked in turn, each paired with its own log
            // text: the name for ErrorCode20005 and the package id for guylusnkoode.
            // HandleDatabaseException comes last for anything else.
            DbConversions.HandleOracleError(errorContext.Error, ErrorCode20005, errorContext.LogValue);
            DbConversions.HandleOracleError(errorContext.Error, guylusnkoode, errorContext.LogText);
            DbConversions.HandleDatabaseException(errorContext.Error);
        }
        finally
        {
            ReleaseConnection(oraConn);
        }
    }


    /// <summary>
    /// Deletes an object type by id through a single procedure call. It takes the same transaction
    /// and pre-commit registration steps as create.
    /// </summary>
    public void ObjTypeDelete(string id)
    {
        LogCallerIfDebugEnabled();

        // Input argument checks
        ArgumentValidator.CheckNotEmpty("id", id, true);

        EnsureTransactionActive();
        RegisterPreCommitAction(ToggleState.Off);

        // The id must pass IsObjTypeId; parsing happens before a connection is taken.
        int intId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.IsObjTypeId);

        OracleConnection oraConn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(oraConn, "spdm_procs.up_spdm_objtype_delete");
            AddInputParameter2(cmd, "p_id", IdParam, intId);

            OpenConnection(oraConn);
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
            // Process an unexpected Oracle exception
            ItemErrorContext errorContext = new ItemErrorContext();
            // The id is the only context recorded, and it is logged for ErrorCode20006.
            errorContext.Item = id;
            errorContext.Error = e;
            DbConversions.HandleOracleError(errorContext.Error, ErrorCode20006, errorContext.LogItem);
            DbConversions.HandleDatabaseException(errorContext.Error);
        }
        finally
        {
            ReleaseConnection(oraConn);
        }
    }


    /// <summary>
    /// Replaces the name, display name, description and the three flags of an existing object type.
    /// The package cannot be changed here; ObjTypeMoveToPackage handles that.
    /// </summary>
    public void ObjTypeUpdate(string id, string name, string displayName, string description, bool isAbstract, bool isBulk, bool isExtended)
    {
        LogCallerIfDebugEnabled();

        // Input argument checks
        ArgumentValidator.CheckNotEmpty("id", id, true);
        ArgumentValidator.CheckNotEmpty("name", name, true);
        ArgumentValidator.CheckNotEmpty("displayName", displayName, true);
        ArgumentValidator.CheckNotNull("description", description);

        // Unlike create and delete, update makes no RegisterPreCommitAction call.
        EnsureTransactionActive();

        int intId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.IsObjTypeId);

        OracleConnection oraConn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(oraConn, "spdm_procs.up_spdm_objtype_update");
            AddInputParameter2(cmd, "p_id", IdParam, intId);
            AddInputParameter2(cmd, "p_name", NameParam, name);
            AddInputParameter2(cmd, "p_dispname", DisplayNameParam, displayName);
            AddInputParameter2(cmd, "p_descr", DescriptionParam, description);
            AddInputParameter2(cmd, "p_is_abstract", FlagParamType, (isAbstract ? 1 : 0));
            AddInputParameter2(cmd, "p_is_bulk", FlagParamType, (isBulk ? 1 : 0));
            AddInputParameter2(cmd, "p_is_extended", FlagParamType, (isExtended ? 1 : 0));

            OpenConnection(oraConn);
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
            // Process an unexpected Oracle exception
            ColumnErrorContext errorContext = new ColumnErrorContext();
            // The id is logged for ErrorCode20006 and the new name for ErrorCode20005, the same
            // code that create pairs with the name.
            errorContext.Column = id;
            errorContext.Detail = name;
            errorContext.Error = e;
            DbConversions.HandleOracleError(errorContext.Error, ErrorCode20006, errorContext.LogColumn);
            DbConversions.HandleOracleError(errorContext.Error, ErrorCode20005, errorContext.LogDetail);
            DbConversions.HandleDatabaseException(errorContext.Error);
        }
        finally
        {
            ReleaseConnection(oraConn);
        }
    }


    /// <summary>
    /// Moves an object type to another package. Both ids are parsed, with different validators,
    /// before any connection is used.
    /// </summary>
    public void ObjTypeMoveToPackage(string id, string packId)
    {
        LogCallerIfDebugEnabled();

        // Input argument checks
        ArgumentValidator.CheckNotEmpty("id", id, true);
        ArgumentValidator.CheckNotEmpty("packId", packId, true);

        EnsureTransactionActive();

        int intId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.IsObjTypeId);

        // If the type id fails to parse, the package id is never parsed.
        int intPackId = DbConversions.ParseIdOrThrow(packId, ArgumentValidator.IsPackageId);

        OracleConnection oraConn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(oraConn, "spdm_procs.up_spdm_objtype_movetopack");
            AddInputParameter2(cmd, "p_id", IdParam, intId);
            AddInputParameter2(cmd, "p_packid", IdParam, intPackId);

            OpenConnection(oraConn);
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
            // Process an unexpected Oracle exception
            ObjTypeMoveContext errorContext = new ObjTypeMoveContext();
            // The type id and package id are logged for ErrorCode20006 and guylusnkoode
            // respectively, the same codes that update and create use for those values.
            errorContext.Table = id;
            errorContext.Schema = packId;
            errorContext.Error = e;
            DbConversions.HandleOracleError(errorContext.Error, ErrorCode20006, errorContext.LogTable);
            DbConversions.HandleOracleError(errorContext.Error, guylusnkoode, errorContext.LogSchema);
            DbConversions.HandleDatabaseException(errorContext.Error);
        }
        finally
        {
            ReleaseConnection(oraConn);
        }
    }


    /// <summary>
    /// Records that subtypeId inherits from supertypeId. Both ids are validated as object-type ids,
    /// and a pre-commit action is registered.
    /// </summary>
    public void ObjTypeCreateInherit(string supertypeId, string subtypeId)
    {
        LogCallerIfDebugEnabled();

        // Input argument checks
        ArgumentValidator.CheckNotEmpty("supertypeId", supertypeId, true);
        ArgumentValidator.CheckNotEmpty("subtypeId", subtypeId, true);

        EnsureTransactionActive();
        RegisterPreCommitAction(ToggleState.Off);

        // The supertype is parsed first, so when both ids are malformed the supertype is the one
        // reported.
        int intSupertypeId = DbConversions.ParseIdOrThrow(supertypeId, ArgumentValidator.IsObjTypeId);

        int intSubtypeId = DbConversions.ParseIdOrThrow(subtypeId, ArgumentValidator.IsObjTypeId);

        OracleConnection oraConn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(oraConn, "spdm_procs.up_spdm_inherit_create");
            AddInputParameter2(cmd, "p_super", IdParam, intSupertypeId);
            AddInputParameter2(cmd, "p_sub", IdParam, intSubtypeId);

            OpenConnection(oraConn);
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
            // Process an unexpected Oracle exception
            ObjTypeCreateInheritContext errorContext = new ObjTypeCreateInheritContext();
            // Three error codes are checked in order: one logged with the supertype alone, one
            // with the subtype alone, and one with the pair.
            errorContext.Primary = supertypeId;
            errorContext.Secondary = subtypeId;
            errorContext.Error = e;
            DbConversions.HandleOracleError(errorContext.Error, ErrorCode20007, errorContext.LogPrimary);
            DbConversions.HandleOracleError(errorContext.Error, ErrorCode20008, errorContext.LogSecondary);
            DbConversions.HandleOracleError(errorContext.Error, ErrorCode20009, errorContext.LogPrimarySecondary);
            DbConversions.HandleDatabaseException(errorContext.Error);
        }
        finally
        {
            ReleaseConnection(oraConn);
        }
    }


    /// <summary>
    /// Removes the inheritance link between the two object types, with the same validation and
    /// pre-commit registration as ObjTypeCreateInherit.
    /// </summary>
    public void ObjTypeDeleteInherit(string supertypeId, string subtypeId)
    {
        LogCallerIfDebugEnabled();

        // Input argument checks
        ArgumentValidator.CheckNotEmpty("supertypeId", supertypeId, true);
        ArgumentValidator.CheckNotEmpty("subtypeId", subtypeId, true);

        EnsureTransactionActive();
        RegisterPreCommitAction(ToggleState.Off);

        int intSupertypeId = DbConversions.ParseIdOrThrow(supertypeId, ArgumentValidator.IsObjTypeId);

        int intSubtypeId = DbConversions.ParseIdOrThrow(subtypeId, ArgumentValidator.IsObjTypeId);

        OracleConnection oraConn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(oraConn, "spdm_procs.up_spdm_inherit_delete");
            AddInputParameter2(cmd, "p_super", IdParam, intSupertypeId);
            AddInputParameter2(cmd, "p_sub", IdParam, intSubtypeId);

            OpenConnection(oraConn);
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
            // Process an unexpected Oracle exception
            ObjTypeDeleteInheritContext errorContext = new ObjTypeDeleteInheritContext();
            // In this context the subtype is stored as First and the supertype as Second, the
            // reverse of the parameter order, and LogPair logs both for ErrorCode20011.
            errorContext.First = subtypeId;
            errorContext.Second = supertypeId;
            errorContext.Error = e;
            DbConversions.HandleOracleError(errorContext.Error, ErrorCode20011, errorContext.LogPair);
            DbConversions.HandleDatabaseException(errorContext.Error);
        }
        finally
        {
            ReleaseConnection(oraConn);
        }
    }


    /// <summary>
    /// Runs the cleanup procedures for an object type, one call per entry in each of the three id
    /// arrays. The arrays may be empty, which skips that step, but none may be null.
    /// </summary>
    public void ObjTypeDeleteInheritPrepare(string objTypeId, string[] aDeleteObjTypeInfo, string[] aDeleteRelTypesFrom, string[] aDeleteRelTypesTo)
    {
        LogCallerIfDebugEnabled();

        // Input argument checks
        ArgumentValidator.CheckNotEmpty("objTypeId", objTypeId, true);
        // Each array is checked only for null here; the entries are validated one by one inside
        // the loops.
        ArgumentValidator.CheckNotNull("aDeleteObjTypeInfo", aDeleteObjTypeInfo);
        ArgumentValidator.CheckNotNull("aDeleteRelTypesFrom", aDeleteRelTypesFrom);
        ArgumentValidator.CheckNotNull("aDeleteRelTypesTo", aDeleteRelTypesTo);

        EnsureTransactionActive();
        RegisterPreCommitAction(ToggleState.Off);

        int intObjTypeId = DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.IsObjTypeId);

        OracleConnection oraConn = GetConnection();
        try
        {
            // All the procedure calls in the three loops share this one connection, which is
            // opened once before the first of them.
            OpenConnection(oraConn);

            // Build Up_Spdm_Inherit_Delete_PrAttr statement
            foreach (string delPrAttrInfo in aDeleteObjTypeInfo)
            {
                // An entry is parsed just before its own call, so a malformed entry stops the loop
                // after the earlier entries have already been executed in the active transaction.
                // The exception then goes through the catch chain below.
                int intDelPrAttrInfoId = DbConversions.ParseIdOrThrow(delPrAttrInfo, ArgumentValidator.IsObjTypeId);
                OracleCommand cmd = CreateProcedureCommand(oraConn, "spdm_procs.up_spdm_inherit_delete_prattr");
                AddInputParameter2(cmd, "p_objtypeid", IdParam, intObjTypeId);
                AddInputParameter2(cmd, "p_delobjtypeid", IdParam, intDelPrAttrInfoId);
                cmd.ExecuteNonQuery();
            }

            // The relationship-type arrays are validated with IsRelTypeId and both run the same
            // prrels procedure, which is told the side through p_direction.
            foreach (string delPrRelFrom in aDeleteRelTypesFrom)
            {
                int intDelPrRelFromId = DbConversions.ParseIdOrThrow(delPrRelFrom, ArgumentValidator.IsRelTypeId);
                OracleCommand cmd = CreateProcedureCommand(oraConn, "spdm_procs.up_spdm_inherit_delete_prrels");
                AddInputParameter2(cmd, "p_objtypeid", IdParam, intObjTypeId);
                AddInputParameter2(cmd, "p_reltypeid", IdParam, intDelPrRelFromId);
                // This loop passes Direction.From and the next one passes Direction.To, each
                // formatted by DbConversions.FormatDirection.
                AddInputParameter2(cmd, "p_direction", DirectionParam, DbConversions.FormatDirection(Model.Direction.From));
                cmd.ExecuteNonQuery();
            }
            foreach (string delPrRelTo in aDeleteRelTypesTo)
            {
                int intDelPrRelToId = DbConversions.ParseIdOrThrow(delPrRelTo, ArgumentValidator.IsRelTypeId);
                OracleCommand cmd = CreateProcedureCommand(oraConn, "spdm_procs.up_spdm_inherit_delete_prrels");
                AddInputParameter2(cmd, "p_objtypeid", IdParam, intObjTypeId);
                AddInputParameter2(cmd, "p_reltypeid", IdParam, intDelPrRelToId);
                AddInputParameter2(cmd, "p_direction", DirectionParam, DbConversions.FormatDirection(Model.Direction.To));
                cmd.ExecuteNonQuery();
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
            // Process an unexpected Oracle exception
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(oraConn);
        }
    }


    /// <summary>
    /// Looks up an object type by id. A missing type is reported through isFound = false and an
    /// empty record, not as an exception.
    /// </summary>
    public void ObjTypeGetDetails(string id, out bool isFound, out ObjTypeRecord sObjType)
    {
        LogCallerIfDebugEnabled();

        // Input argument checks
        ArgumentValidator.CheckNotEmpty("id", id, true);

        // Both out values get their not-found defaults first, so every early return and every
        // normal catch path leaves them set.
        isFound = false;
        sObjType = new ObjTypeRecord();

        int intId;
        // An id that does not parse is treated as not found, and the method returns without
        // opening a connection, unlike the ParseIdOrThrow methods.
        if (!DbConversions.TryParseId(id, out intId))
            return;

        OracleConnection oraConn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(oraConn, "spdm_procs.up_spdm_objtype_getdetail");
            // Only p_id is an input; every other field comes back through an output parameter.
            OracleParameter r_id = AddInputParameter2(cmd, "p_id", IdParam, intId);
            OracleParameter r_name = AddOutputParameter2(cmd, "p_name", NameParam);
            OracleParameter r_dispName = AddOutputParameter2(cmd, "p_dispname", DisplayNameParam);
            OracleParameter r_descr = AddOutputParameter2(cmd, "p_descr", DescriptionParam);
            OracleParameter r_isAbstract = AddOutputParameter2(cmd, "p_is_abstract", FlagParamType);
            OracleParameter r_isBulk = AddOutputParameter2(cmd, "p_is_bulk", FlagParamType);
            OracleParameter r_packId = AddOutputParameter2(cmd, "p_packid", IdParam);
            OracleParameter r_isExtended = AddOutputParameter2(cmd, "p_is_extended", FlagParamType);

            OpenConnection(oraConn);
            cmd.ExecuteNonQuery();

            // A DBNull name marks a missing type, and the other output values are read only when
            // the name is present.
            isFound = !Convert.IsDBNull(r_name.Value);
            if (isFound)
            {
                // Id is read back from the input parameter, so it is the parsed integer
                // reformatted; a parsed value of 42 gives "42".
                sObjType.Id = ((int)r_id.Value).ToString(CultureInfo.InvariantCulture);
                sObjType.Name = (string)r_name.Value;
                sObjType.DisplayName = (string)r_dispName.Value;
                sObjType.Description = Convert.IsDBNull(r_descr.Value) ? "" : (string)r_descr.Value;
                // The flag outputs are unboxed as int; any non-zero value means true.
                sObjType.IsAbstract = (int)r_isAbstract.Value != 0;
                sObjType.IsBulk = (int)r_isBulk.Value != 0;
                sObjType.PackageId = ((int)r_packId.Value).ToString(CultureInfo.InvariantCulture);
                sObjType.IsExtended = (int)r_isExtended.Value != 0;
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
            // Process an unexpected Oracle exception
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(oraConn);
        }
    }


    /// <summary>
    /// Looks up an object type by its exact name through the _bn procedure. It returns the same
    /// record shape as ObjTypeGetDetails, with isFound = false when no match exists.
    /// </summary>
    public void ObjTypeGetDetailsByName(string name, out bool isFound, out ObjTypeRecord sObjType)
    {
        LogCallerIfDebugEnabled();

        // Input argument checks
        ArgumentValidator.CheckNotEmpty("name", name, true);

        isFound = false;
        sObjType = new ObjTypeRecord();

        OracleConnection oraConn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(oraConn, "spdm_procs.up_spdm_objtype_getdetail_bn");
            OracleParameter r_id = AddOutputParameter2(cmd, "p_id", IdParam);
            // Here the name is the input and p_id is the output, the reverse of the by-id lookup.
            OracleParameter r_name = AddInputParameter2(cmd, "p_name", NameParam, name);
            OracleParameter r_dispName = AddOutputParameter2(cmd, "p_dispname", DisplayNameParam);
            OracleParameter r_descr = AddOutputParameter2(cmd, "p_descr", DescriptionParam);
            OracleParameter r_isAbstract = AddOutputParameter2(cmd, "p_is_abstract", FlagParamType);
            OracleParameter r_isBulk = AddOutputParameter2(cmd, "p_is_bulk", FlagParamType);
            OracleParameter r_packId = AddOutputParameter2(cmd, "p_packid", IdParam);
            OracleParameter r_isExtended = AddOutputParameter2(cmd, "p_is_extended", FlagParamType);

            OpenConnection(oraConn);
            cmd.ExecuteNonQuery();

            // The found test uses the id output, since the name parameter is an input and never
            // comes back as DBNull.
            isFound = !Convert.IsDBNull(r_id.Value);
            if (isFound)
            {
                sObjType.Id = ((int)r_id.Value).ToString(CultureInfo.InvariantCulture);
                // Name is taken from the input parameter, so the record carries the name exactly
                // as the caller supplied it.
                sObjType.Name = (string)r_name.Value;
                sObjType.DisplayName = (string)r_dispName.Value;
                sObjType.Description = Convert.IsDBNull(r_descr.Value) ? "" : (string)r_descr.Value;
                sObjType.IsAbstract = (int)r_isAbstract.Value != 0;
                sObjType.IsBulk = (int)r_isBulk.Value != 0;
                sObjType.PackageId = ((int)r_packId.Value).ToString(CultureInfo.InvariantCulture);
                sObjType.IsExtended = (int)r_isExtended.Value != 0;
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
            // Process an unexpected Oracle exception
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(oraConn);
        }
    }


    #endregion

    #endregion
}
#pragma warning restore 1573,1591
