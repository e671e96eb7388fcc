using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Npgsql;
using NpgsqlTypes;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Base.Database.Implementation;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Query.Search;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

public partial class Implementation : IDatabase, ICommandFactory
{
    /// <summary>
    /// Changes the attribute type used by an attribute definition of a relationship type.
    /// </summary>
    public void RelTypeChangeAttrDefAttrType(string attrDefId, string attrTypeId)
    {
        // Every public method runs this check first, before any parameter is looked at.
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("attrDefId", attrDefId, true);
        Helper.CheckString("attrTypeId", attrTypeId, true);
        // Only the methods that change data call this; the read methods skip it.
        CheckForStatements();

        // convert
        int nRelTypeAttrDefId = DbHelper.ConvertToInt(attrDefId, Helper.RelTypeAttrDefIdExc);
        int nAttrTypeId = DbHelper.ConvertToInt(attrTypeId, Helper.AttrTypeIdExc);

        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_reltype_attrdef_change_attrtype");

            CreateAndAddConvertingParameter(
                dbCommand, "p_attrdefid",
                jqpvwk,
                nRelTypeAttrDefId);
            CreateAndAddConvertingParameter(
                dbCommand, "p_attrtypeid",
                jqpvwk,
                nAttrTypeId);

            // Called after all parameters are added and before the command runs; the finally block
            // below always calls CloseDetachedConn, whatever path is taken.
            AutoCloseDbConn(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            // Exceptions that are already domain exceptions pass through unchanged, so the generic
            // handler below does not map them a second time.
            throw;
        }
        catch (DatabaseImplException)
        {
            // Same as above for database implementation exceptions; these two catches must stay
            // ahead of the catch for Exception.
            throw;
        }
        catch (Exception e)
        {
            // interpret the error
            DbHelper.InterpretException(e, "PDTX_SCM_ATRDF_NEX", Helper.RelTypeAttrDefIdExc);
            DbHelper.InterpretException(e, "PDTX_SCM_ATRTP_NEX", Helper.AttrTypeIdExc);

            // default
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }
    } //RelTypeChangeAttrDefAttrType

    /// <summary>
    /// Sets the position of an attribute definition within its relationship type. The position is
    /// passed through as given, with no range check here.
    /// </summary>
    public void RelTypeSetAttrDefPos(string attrDefId, int position)
    {
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("attrDefId", attrDefId, true);
        CheckForStatements();

        // convert
        int nRelTypeAttrDefId = DbHelper.ConvertToInt(attrDefId, Helper.RelTypeAttrDefIdExc);

        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_reltype_attrdef_setpos");

            CreateAndAddConvertingParameter(
                dbCommand, "p_attrdefid",
                jqpvwk,
                nRelTypeAttrDefId);
            CreateAndAddConvertingParameter(
                dbCommand, "p_pos",
                jqpvxl,
                position);

            AutoCloseDbConn(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();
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
            // interpret the error
            DbHelper.InterpretException(e, "PDTX_SCM_ATRDF_NEX", Helper.RelTypeAttrDefIdExc);

            // default
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }
    } //RelTypeSetAttrDefPos

    /// <summary>
    /// Lists the attribute definitions of one relationship type, read by column position, so the
    /// column order returned by the procedure must match the indexes used below.
    /// </summary>
    public void RelTypeGetAttrDefs(string id, out RelAttrDefRecord[] aAttrDefs)
    {
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("id", id, false);

        // convert
        int nId = string.IsNullOrEmpty(id) ? -1 : DbHelper.ConvertToInt(id, Helper.RelTypeIdExc);

        // Filled row by row and turned into the out array only after the connection is released.
        var recList = new List<RelAttrDefRecord>();
        
        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_reltype_attrdef_getlist");

            CreateAndAddConvertingParameter(
                dbCommand, "p_id",
                jqpvwk,
                nId);

            AutoCloseDbConn(dbConn);

            // run query
            using (var dataReader = dbCommand.ExecuteReader())
            {
                while (dataReader.Read())
                {
                    var rec = new RelAttrDefRecord();
                    
                    // get read properties

                    rec.RelTypeId = dataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    // AttrTypeId and AttrType.Id below both come from column 1.
                    rec.AttrTypeId = dataReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    rec.Id = dataReader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                    rec.Name = dataReader.GetString(3);
                    rec.DisplayName = dataReader.GetString(4);
                    rec.Description = dataReader.GetString(5);
                    // The ident is trimmed of trailing blanks before lookup, as in the detail
                    // read.
                    rec.StorageType = DbHelper.GetStorageTypeFromIdent(dataReader.GetString(6).TrimEnd());
                    rec.IsIndexed = dataReader.GetBoolean(7);
                    rec.Position = dataReader.GetInt32(8);
                    

                    // The nested attribute type is filled from the same row, columns 9 to 15.
                    rec.AttrType.Id = rec.AttrTypeId;
                    rec.AttrType.Name = dataReader.GetString(9);
                    rec.AttrType.DisplayName = dataReader.GetString(10);
                    rec.AttrType.Description = dataReader.GetString(11);
                    rec.AttrType.ValueType = DbHelper.GetValueTypeFromIdent(dataReader.GetString(12).TrimEnd());
                    rec.AttrType.Uom = dataReader.GetString(13);
                    rec.AttrType.RangeSpec = dataReader.GetString(14);
                    rec.AttrType.PackageId = dataReader.GetInt32(15).ToString(CultureInfo.InvariantCulture);
                    

                    recList.Add(rec);
                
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
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }

        // Assigned after the finally block, so it holds every row read before the reader finished.
        aAttrDefs = recList.ToArray();
    } //RelTypeGetAttrDefs

    /// <summary>
    /// Looks up one attribute definition through output parameters. A missing or non-numeric id is
    /// reported through isFound = false, never as an exception.
    /// </summary>
    public void RelTypeGetAttrDef(string attrDefId, out bool isFound, out RelAttrDefRecord sAttrDef)
    {
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("attrDefId", attrDefId, true);

        // Both out values are set before any early return, so callers always get a non-null record
        // even when nothing is found.
        isFound = false;
        sAttrDef = new RelAttrDefRecord();

        // convert
        int nRelTypeAttrDefId;
        // A non-numeric id cannot match any row, so the method returns "not found" without opening
        // a connection. The write methods throw in the same case.
        if (!DbHelper.ConvertToInt(attrDefId, out nRelTypeAttrDefId))
            return;

        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_reltype_attrdef_getdetail");

            // The input parameter is kept so the id can be read back from it once the command has
            // run.
            NpgsqlParameter outpParamId = CreateAndAddConvertingParameter(
                dbCommand, "p_adid",
                jqpvwk,
                nRelTypeAttrDefId);
            NpgsqlParameter outpParamRtId = CreateConvertingOutputParameter(
                dbCommand, "p_reltypeid",
                jqpvwk);
            NpgsqlParameter outpParamName = CreateConvertingOutputParameter(
                dbCommand, "p_name",
                jqpvwl);
            NpgsqlParameter outpParamDispName = CreateConvertingOutputParameter(
                dbCommand, "p_dispname",
                jqpvwm);
            NpgsqlParameter outpParamDescr = CreateConvertingOutputParameter(
                dbCommand, "p_descr",
                jqpvwo);
            NpgsqlParameter outpParamStorageType = CreateConvertingOutputParameter(
                dbCommand, "p_storagetype",
                jqpvwx);
            NpgsqlParameter outpParamIndexed = CreateConvertingOutputParameter(
                dbCommand, "p_indexed",
                jqpvxt);
            NpgsqlParameter outpParamPos = CreateConvertingOutputParameter(
                dbCommand, "p_pos",
                jqpvxl);
            NpgsqlParameter outpParamAtId = CreateConvertingOutputParameter(
                dbCommand, "p_at_id",
                jqpvwk);
            NpgsqlParameter outpParamAtName = CreateConvertingOutputParameter(
                dbCommand, "p_at_name",
                jqpvwl);
            NpgsqlParameter outpParamAtDispName = CreateConvertingOutputParameter(
                dbCommand, "p_at_dispname",
                jqpvwm);
            NpgsqlParameter outpParamAtDescr = CreateConvertingOutputParameter(
                dbCommand, "p_at_descr",
                jqpvwo);
            NpgsqlParameter outpParamAtValueType = CreateConvertingOutputParameter(
                dbCommand, "p_at_valtype",
                jqpvwu);
            NpgsqlParameter outpParamAtUom = CreateConvertingOutputParameter(
                dbCommand, "p_at_uom",
                jqpvwv);
            NpgsqlParameter outpParamAtRangeSpec = CreateConvertingOutputParameter(
                dbCommand, "p_at_rangespec",
                jqpvww);
            NpgsqlParameter outpParamAtPackageId = CreateConvertingOutputParameter(
                dbCommand, "p_at_packid",
                jqpvwk);

            AutoCloseDbConn(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();

            // The procedure leaves the name output null when no row matches, so a null name is the
            // only signal of "not found". The casts below depend on it.
            isFound = !Convert.IsDBNull(outpParamName.Value);

            if (isFound == true)
            {
                sAttrDef.Id = ((int)outpParamId.Value).ToString(CultureInfo.InvariantCulture);
                sAttrDef.RelTypeId = ((int)outpParamRtId.Value).ToString(CultureInfo.InvariantCulture);
                // The attribute type id is written both to the definition and to the nested
                // attribute type, from the same output.
                sAttrDef.AttrTypeId = ((int)outpParamAtId.Value).ToString(CultureInfo.InvariantCulture);
                sAttrDef.Name = (string)outpParamName.Value;
                sAttrDef.DisplayName = (string)outpParamDispName.Value;
                sAttrDef.Description = (string)outpParamDescr.Value;
                // Trailing blanks are trimmed before the ident lookup, so padding on the stored
                // value does not affect the match.
                sAttrDef.StorageType = DbHelper.GetStorageTypeFromIdent(((string)outpParamStorageType.Value).TrimEnd());
                sAttrDef.IsIndexed = (bool)outpParamIndexed.Value;
                sAttrDef.Position = (int)outpParamPos.Value;
                
                sAttrDef.AttrType.Id = ((int)outpParamAtId.Value).ToString(CultureInfo.InvariantCulture);
                sAttrDef.AttrType.Name = (string)outpParamAtName.Value;
                sAttrDef.AttrType.DisplayName = (string)outpParamAtDispName.Value;
                sAttrDef.AttrType.Description = (string)outpParamAtDescr.Value;
                sAttrDef.AttrType.ValueType = DbHelper.GetValueTypeFromIdent(((string)outpParamAtValueType.Value).TrimEnd());
                sAttrDef.AttrType.Uom = (string)outpParamAtUom.Value;
                sAttrDef.AttrType.RangeSpec = (string)outpParamAtRangeSpec.Value;
                sAttrDef.AttrType.PackageId = ((int)outpParamAtPackageId.Value).ToString(CultureInfo.InvariantCulture);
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
            // default
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }
    } //RelTypeGetAttrDef

    /// <summary>
    /// Creates a folder under parentId and returns the new id, which the procedure produces as an
    /// integer and is then formatted with the invariant culture.
    /// </summary>
    public void FolderCreate(string parentId, string name, string description, out string id)
    {
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("parentId", parentId, true);
        Helper.CheckString("name", name, true);
        // The description may be empty, while the name may not.
        Helper.CheckStringEmptyableValue("description", description);
        CheckForStatements();

        // Set before anything can fail, so the out parameter is assigned on every path.
        id = "";

        // convert
        int nParentId = DbHelper.ConvertToInt(parentId, Helper.FolderIdExc);

        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_folder_create");

            CreateAndAddConvertingParameter(
                dbCommand, "p_name",
                jqpvwn,
                name);
            CreateAndAddConvertingParameter(
                dbCommand, "p_descr",
                jqpvwo,
                description);
            CreateAndAddConvertingParameter(
                dbCommand, "p_parentid",
                jqpvwk,
                nParentId);
            // The acting user and the timestamp come from jnnxca; they are not caller arguments.
            CreateAndAddConvertingParameter(
                dbCommand, "p_userid",
                jqpvwk,
                jnnxca.UserIdent);
            CreateAndAddConvertingParameter(
                dbCommand, "p_timestamp",
                jqpvxs,
                jnnxca.Timestamp);

            NpgsqlParameter outpParamId = CreateConvertingOutputParameter(
                dbCommand, "p_id",
                jqpvwk);

            AutoCloseDbConn(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();

            // Example: an output value of 42 becomes "42", whatever the current culture is.
            id = ((int)outpParamId.Value).ToString(CultureInfo.InvariantCulture);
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
            // interpret the error
            DbHelper.InterpretException(e, "PDTX_ADM_USRID_NEX", Helper.UserUnknownExc);
            DbHelper.InterpretException(e, "PDTX_INS_PRFLD_NEX", Helper.FolderParentNotFoundExc);

            // default
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }
    } //FolderCreate

    /// <summary>
    /// Deletes a folder. The procedure signals a missing folder and a separate refusal code, and
    /// each maps to a different exception.
    /// </summary>
    public void FolderDelete(string id)
    {
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("id", id, true);
        CheckForStatements();

        // convert
        int nId = DbHelper.ConvertToInt(id, Helper.FolderIdExc);

        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_folder_delete");

            CreateAndAddConvertingParameter(
                dbCommand, "p_id",
                jqpvwk,
                nId);

            AutoCloseDbConn(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();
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
            // interpret the error
            DbHelper.InterpretException(e, "PDTX_INS_FOLDR_NEX", Helper.FolderIdExc);
            // Unlike the missing-folder case, this code maps to FolderExc rather than FolderIdExc.
            DbHelper.InterpretException(e, "PDTX_INS_FOLDR_RFD", Helper.FolderExc);

            // default
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }
    } //FolderDelete

    /// <summary>
    /// Updates the name and description and records the acting user and the timestamp.
    /// </summary>
    public void FolderUpdate(string id, string name, string description)
    {
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("id", id, true);
        Helper.CheckString("name", name, true);
        Helper.CheckStringEmptyableValue("description", description);
        CheckForStatements();

        // convert
        int nId = DbHelper.ConvertToInt(id, Helper.FolderIdExc);

        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_folder_update");

            CreateAndAddConvertingParameter(
                dbCommand, "p_id",
                jqpvwk,
                nId);
            CreateAndAddConvertingParameter(
                dbCommand, "p_name",
                jqpvwn,
                name);
            CreateAndAddConvertingParameter(
                dbCommand, "p_descr",
                jqpvwo,
                description);
            CreateAndAddConvertingParameter(
                dbCommand, "p_userid",
                jqpvwk,
                jnnxca.UserIdent);
            CreateAndAddConvertingParameter(
                dbCommand, "p_timestamp",
                jqpvxs,
                jnnxca.Timestamp);

            AutoCloseDbConn(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();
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
            // interpret the error
            DbHelper.InterpretException(e, "PDTX_ADM_USRID_NEX", Helper.UserUnknownExc);
            DbHelper.InterpretException(e, "PDTX_INS_FOLDR_NEX", Helper.FolderIdExc);

            // default
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }
    } //FolderUpdate

    /// <summary>
    /// Records only the acting user and the timestamp against the folder; name and description stay
    /// unchanged.
    /// </summary>
    public void FolderTouch(string id)
    {
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("id", id, true);
        CheckForStatements();

        // convert
        int nId = DbHelper.ConvertToInt(id, Helper.FolderIdExc);

        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_folder_touch");

            CreateAndAddConvertingParameter(
                dbCommand, "p_id",
                jqpvwk,
                nId);
            CreateAndAddConvertingParameter(
                dbCommand, "p_userid",
                jqpvwk,
                jnnxca.UserIdent);
            CreateAndAddConvertingParameter(
                dbCommand, "p_timestamp",
                jqpvxs,
                jnnxca.Timestamp);

            AutoCloseDbConn(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();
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
            // interpret the error
            DbHelper.InterpretException(e, "PDTX_ADM_USRID_NEX", Helper.UserUnknownExc);
            DbHelper.InterpretException(e, "PDTX_INS_FOLDR_NEX", Helper.FolderIdExc);

            // default
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }
    } //FolderTouch

    /// <summary>
    /// Moves a folder under a new parent.
    /// </summary>
    public void FolderMove(string id, string parentId)
    {
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("id", id, true);
        Helper.CheckString("parentId", parentId, true);
        CheckForStatements();

        // convert
        int nId = DbHelper.ConvertToInt(id, Helper.FolderIdExc);
        // A malformed parent id raises FolderIdExc here, while a well-formed id with no matching
        // folder raises FolderParentNotFoundExc through the error mapping below.
        int nParentId = DbHelper.ConvertToInt(parentId, Helper.FolderIdExc);

        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_folder_move");

            CreateAndAddConvertingParameter(
                dbCommand, "p_id",
                jqpvwk,
                nId);
            CreateAndAddConvertingParameter(
                dbCommand, "p_newparentid",
                jqpvwk,
                nParentId);

            AutoCloseDbConn(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();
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
            // interpret the error
            DbHelper.InterpretException(e, "PDTX_INS_FOLDR_NEX", Helper.FolderIdExc);
            DbHelper.InterpretException(e, "PDTX_INS_PRFLD_NEX", Helper.FolderParentNotFoundExc);

            // default
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }
    } //FolderMove

    /// <summary>
    /// Sets the folder's position; the value is passed through unchecked, as for attribute
    /// definitions.
    /// </summary>
    public void FolderSetPos(string id, int position)
    {
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("id", id, true);
        CheckForStatements();

        // convert
        int nId = DbHelper.ConvertToInt(id, Helper.FolderIdExc);

        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_folder_setpos");

            CreateAndAddConvertingParameter(
                dbCommand, "p_id",
                jqpvwk,
                nId);
            CreateAndAddConvertingParameter(
                dbCommand, "p_pos",
                jqpvxl,
                position);

            AutoCloseDbConn(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();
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
            // interpret the error
            DbHelper.InterpretException(e, "PDTX_INS_FOLDR_NEX", Helper.FolderIdExc);

            // default
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }
    } //FolderSetPos

    /// <summary>
    /// Reads one folder. A non-numeric id gives isFound = false instead of an exception.
    /// </summary>
    public void FolderGetDetails(string id, out bool isFound, out FolderRecord sFolder)
    {
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("id", id, true);

        // Out values are set first, so the early return still leaves a non-null record.
        isFound = false;
        sFolder = new FolderRecord();

        // convert
        int nId;
        if (!DbHelper.ConvertToInt(id, out nId))
            return;

        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_folder_getdetail");

            NpgsqlParameter outpParamId = CreateAndAddConvertingParameter(
                dbCommand, "p_id",
                jqpvwk,
                nId);
            NpgsqlParameter outpParamName = CreateConvertingOutputParameter(
                dbCommand, "p_name",
                jqpvwn);
            NpgsqlParameter outpParamDescr = CreateConvertingOutputParameter(
                dbCommand, "p_descr",
                jqpvwo);
            NpgsqlParameter outpParamCrtdBy = CreateConvertingOutputParameter(
                dbCommand, "p_crtd_by",
                jqpvwy);
            NpgsqlParameter outpParamCrtdOn = CreateConvertingOutputParameter(
                dbCommand, "p_crtd_on",
                jqpvxs);
            NpgsqlParameter outpParamMdfdBy = CreateConvertingOutputParameter(
                dbCommand, "p_mdfd_by",
                jqpvwy);
            NpgsqlParameter outpParamMdfdOn = CreateConvertingOutputParameter(
                dbCommand, "p_mdfd_on",
                jqpvxs);

            AutoCloseDbConn(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();

            // The name output is null only when no folder matched, so it is the found flag.
            isFound = !Convert.IsDBNull(outpParamName.Value);

            if (isFound == true)
            {
                sFolder.Id = ((int)outpParamId.Value).ToString(CultureInfo.InvariantCulture);
                sFolder.Name = (string)outpParamName.Value;
                sFolder.Description = (string)outpParamDescr.Value;
                // Trailing blanks are trimmed from the user names before they are stored.
                sFolder.CreatedBy = ((string)outpParamCrtdBy.Value).TrimEnd();
                // Database date-times are stored on the record as Unix timestamps.
                sFolder.CreatedOn = DateTimeHelper.ConvertDateTimeToUnixTimestamp((DateTime)outpParamCrtdOn.Value);
                sFolder.ChangedBy = ((string)outpParamMdfdBy.Value).TrimEnd();
                sFolder.ChangedOn = DateTimeHelper.ConvertDateTimeToUnixTimestamp((DateTime)outpParamMdfdOn.Value);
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
            // default
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }
    } //FolderGetDetails

    /// <summary>
    /// Reads the parent of a folder through output parameters; isFound is false when the procedure
    /// returns no parent name.
    /// </summary>
    public void FolderGetParent(string id, out bool isFound, out FolderRecord sParentFolder)
    {
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("id", id, true);

        isFound = false;
        sParentFolder = new FolderRecord();

        // convert
        int nId;
        if (!DbHelper.ConvertToInt(id, out nId))
            return;

        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_folder_get_parent");

            CreateAndAddConvertingParameter(
                dbCommand, "p_id",
                jqpvwk,
                nId);

            NpgsqlParameter outpParamParentId = CreateConvertingOutputParameter(
                dbCommand, "p_parentid",
                jqpvwk);
            NpgsqlParameter outpParamParentName = CreateConvertingOutputParameter(
                dbCommand, "p_parentname",
                jqpvwn);
            NpgsqlParameter outpParamParentDescr = CreateConvertingOutputParameter(
                dbCommand, "p_parentdescr",
                jqpvwo);
            NpgsqlParameter outpParamParentCrtdBy = CreateConvertingOutputParameter(
                dbCommand, "p_parentcrtd_by",
                jqpvwy);
            NpgsqlParameter outpParamParentCrtdOn = CreateConvertingOutputParameter(
                dbCommand, "p_parentcrtd_on",
                jqpvxs);
            NpgsqlParameter outpParamParentMdfdBy = CreateConvertingOutputParameter(
                dbCommand, "p_parentmdfd_by",
                jqpvwy);
            NpgsqlParameter outpParamParentMdfdOn = CreateConvertingOutputParameter(
                dbCommand, "p_parentmdfd_on",
                jqpvxs);

            AutoCloseDbConn(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();

            // The parent name is null when there is no parent row, which is also what a
            // non-numeric id leads to before any query.
            isFound = !Convert.IsDBNull(outpParamParentName.Value);

            if (isFound == true)
            {
                sParentFolder.Id = ((int)outpParamParentId.Value).ToString(CultureInfo.InvariantCulture);
                sParentFolder.Name = (string)outpParamParentName.Value;
                sParentFolder.Description = (string)outpParamParentDescr.Value;
                sParentFolder.CreatedBy = ((string)outpParamParentCrtdBy.Value).TrimEnd();
                sParentFolder.CreatedOn = DateTimeHelper.ConvertDateTimeToUnixTimestamp((DateTime)outpParamParentCrtdOn.Value);
                sParentFolder.ChangedBy = ((string)outpParamParentMdfdBy.Value).TrimEnd();
                sParentFolder.ChangedOn = DateTimeHelper.ConvertDateTimeToUnixTimestamp((DateTime)outpParamParentMdfdOn.Value);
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
            // default
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }
    } //FolderGetParent

    /// <summary>
    /// Lists the direct children by column position. Unlike the detail reads, a non-numeric id
    /// throws FolderIdExc here.
    /// </summary>
    public void FolderGetChildren(string id, out FolderRecord[] aChildFolders)
    {
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("id", id, true);

        // convert
        int nId = DbHelper.ConvertToInt(id, Helper.FolderIdExc);

        var recList = new List<FolderRecord>();

        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_folder_get_children");

            CreateAndAddConvertingParameter(
                dbCommand, "p_id",
                jqpvwk,
                nId);

            AutoCloseDbConn(dbConn);

            // run query
            using (var dataReader = dbCommand.ExecuteReader())
            {
                while (dataReader.Read())
                {
                    var rec = new FolderRecord();

                    // get read properties
                    rec.Id = dataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rec.Name = dataReader.GetString(1);
                    rec.Description = dataReader.GetString(2);
                    // User names are trimmed and dates converted the same way as in
                    // FolderGetDetails.
                    rec.CreatedBy = dataReader.GetString(3).TrimEnd();
                    rec.CreatedOn = DateTimeHelper.ConvertDateTimeToUnixTimestamp(dataReader.GetDateTime(4));
                    rec.ChangedBy = dataReader.GetString(5).TrimEnd();
                    rec.ChangedOn = DateTimeHelper.ConvertDateTimeToUnixTimestamp(dataReader.GetDateTime(6));

                    recList.Add(rec);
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
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }

        // Assigned after the connection is released; an empty list gives an empty array, never
        // null.
        aChildFolders = recList.ToArray();
    } //FolderGetChildren

    /// <summary>
    /// Returns the number of objects in a folder.
    /// </summary>
    public void FolderGetObjsCount(string id, out int count)
    {
        CheckImplementationIdValidity(); // thorough check after all on-line checks

        // check parameters
        Helper.CheckString("id", id, true);

        // convert
        int nId = DbHelper.ConvertToInt(id, Helper.FolderIdExc);

        // -1 is set before the call so the out parameter is assigned even if the procedure fails,
        // and it cannot be mistaken for a real count.
        count = -1;

        // exec. the cmd.
        NpgsqlConnection dbConn = GetAndGrantConnection();

        try
        {
            var dbCommand = CreateCommandForDbConn(
                dbConn, "up_spdm_folder_getobjscount");

            CreateAndAddConvertingParameter(
                dbCommand, "p_id",
                jqpvwk,
                nId);
            NpgsqlParameter outpParamCount = CreateConvertingOutputParameter(
                dbCommand, "p_count",
                jqpvxu);

            AutoCloseDbConn(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();

            // The cast expects the output parameter to come back as a 32-bit integer.
            count = (int)outpParamCount.Value;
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
            // default
            DbHelper.TreatException(e);
        }
        finally
        {
            CloseDetachedConn(dbConn);
        }
    } //FolderGetObjsCount
} //Implementation
