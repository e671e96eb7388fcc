/*
 * Implements the relationship-type attribute-definition and folder operations of CDatabase on
 * PostgreSQL, running one stored procedure per operation. Every method checks its string arguments
 * with qwqhki.cwiber and converts the ids to ints through ktayok helpers. It then creates a
 * connection, binds input and output parameters, opens the connection only just before executing,
 * and releases it in a finally block. Single-record reads take their values from output parameters
 * and report absence through isFound. List reads map result-set columns by ordinal into records.
 * Exceptions of IceNetRuntimeException or DatabaseImplException pass through unchanged; other
 * exceptions may first be matched against procedure error codes, and every method then hands them
 * to ktayok.fubqib.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Npgsql;
using NpgsqlTypes;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

public partial class CDatabase : IDatabase, ICommandFactory
{
    /// <summary>
    /// Points an existing relationship-type attribute definition at a different attribute type by
    /// running up_spdm_reltype_attrdef_change_attrtype with both ids converted to ints. Both ids
    /// are required (the true flag passed to cwiber). A missing definition is reported as model
    /// error 2504 and a missing attribute type through qwqhki.cwibfg. Nothing is returned.
    /// </summary>
    public void RelTypeChangeAttrDefAttrType(string attrDefId, string attrTypeId)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("attrDefId", attrDefId, true);
        qwqhki.cwiber("attrTypeId", attrTypeId, true);
        TraceFncApi();

        // convert
        int nRelTypeAttrDefId = ktayok.fubqht(attrDefId, v => ExceptionHelper.ThrowModelError2504(null, v));
        // The attribute type id goes through the same converter, but with qwqhki.cwibfg as the
        // callback. The catch block below uses that same method for the database-side code of a
        // missing attribute type.
        int nAttrTypeId = ktayok.fubqht(attrTypeId, qwqhki.cwibfg);

        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        // Command building, opening and execution all sit inside try, so the finally clause
        // releases the connection on any failure, even one raised before the connection was
        // opened.
        try
        {
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_reltype_attrdef_change_attrtype");

            AddInputParam(
                dbCommand, "p_attrdefid",
                IntegerParam1,
                nRelTypeAttrDefId);
            AddInputParam(
                dbCommand, "p_attrtypeid",
                IntegerParam1,
                nAttrTypeId);

            // The connection is opened only after every parameter is bound, which keeps it open
            // for the shortest time the call needs.
            OpenConnectionInternally(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            // These two clauses must stay ahead of catch (Exception). Without them the program's
            // own exceptions would fall into the general handler and be run through the error-code
            // mapping again.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            // interpret the error
            ktayok.fubqia(e, "PDTX_SCM_ATRDF_NEX", () => ExceptionHelper.ThrowModelError2504(e, attrDefId));
            // Each fubqia call pairs a procedure error code with a lambda that throws the matching
            // error and passes e along as the inner cause. The codes are checked in the written
            // order, and whatever neither of them handles goes on to fubqib(e).
            ktayok.fubqia(e, "PDTX_SCM_ATRTP_NEX", () => qwqhki.cwibfg(e, attrTypeId));

            // default
            ktayok.fubqib(e);
        }
        finally
        {
            // Runs on success and on every exception path, so each connection made by
            // CreateConnectionInternally is released exactly once per call.
            ReleaseConnectionInternally(dbConn);
        }
    } //RelTypeChangeAttrDefAttrType

    /// <summary>
    /// Sets the position of one attribute definition within its relationship type through
    /// up_spdm_reltype_attrdef_setpos. position is passed to the procedure as given, with no range
    /// check in this method. Only a missing definition is translated (to model error 2504), and all
    /// other failures go to the default handler.
    /// </summary>
    public void RelTypeSetAttrDefPos(string attrDefId, int position)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("attrDefId", attrDefId, true);
        TraceFncApi();

        // convert
        int nRelTypeAttrDefId = ktayok.fubqht(attrDefId, v => ExceptionHelper.ThrowModelError2504(null, v));

        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        try
        {
            // Same shape as RelTypeChangeAttrDefAttrType: one required id, one extra input, no
            // output parameters.
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_reltype_attrdef_setpos");

            AddInputParam(
                dbCommand, "p_attrdefid",
                IntegerParam1,
                nRelTypeAttrDefId);
            AddInputParam(
                dbCommand, "p_pos",
                IntegerParam3,
                position);

            OpenConnectionInternally(dbConn);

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
            ktayok.fubqia(e, "PDTX_SCM_ATRDF_NEX", () => ExceptionHelper.ThrowModelError2504(e, attrDefId));

            // default
            ktayok.fubqib(e);
        }
        finally
        {
            // Releases the connection whether or not the procedure ran.
            ReleaseConnectionInternally(dbConn);
        }
    } //RelTypeSetAttrDefPos

    /// <summary>
    /// Lists the attribute definitions of a relationship type, each joined with its attribute type,
    /// from the rows returned by up_spdm_reltype_attrdef_getlist. Unlike the other methods here, id
    /// is optional: cwiber is called with false. A null or empty id is sent as -1. A non-empty id
    /// is converted with qwqhki.cwibfr as the callback.
    /// </summary>
    public void RelTypeGetAttrDefs(string id, out RelAttrDefRecord[] aAttrDefs)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("id", id, false);

        // convert
        int nId = string.IsNullOrEmpty(id) ? -1 : ktayok.fubqht(id, qwqhki.cwibfr);

        // Records collect here and become the out array only after the finally clause, so the out
        // parameter is assigned on every normal return.
        var recList = new List<RelAttrDefRecord>();
        
        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        try
        {
            // The procedure returns a result set rather than output parameters, so ExecuteReader
            // is used below instead of ExecuteNonQuery.
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_reltype_attrdef_getlist");

            AddInputParam(
                dbCommand, "p_id",
                IntegerParam1,
                nId);

            // Opened immediately before the reader is created, matching the other methods.
            OpenConnectionInternally(dbConn);

            // run query
            using (var dataReader = dbCommand.ExecuteReader())
            {
                while (dataReader.Read())
                {
                    // Columns are read strictly by ordinal. Columns 0 to 2 are the relationship
                    // type, attribute type and definition ids. Columns 3 to 8 are the definition
                    // fields and 9 to 15 the attribute type fields. Any change to the procedure's
                    // select list must keep this order. GetString and GetInt32 throw on a NULL
                    // column, and that exception reaches the default handler.
                    var rec = new RelAttrDefRecord();
                    
                    // get read properties

                    rec.RelTypeId = dataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rec.AttrTypeId = dataReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    rec.Id = dataReader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                    rec.Name = dataReader.GetString(3);
                    rec.DisplayName = dataReader.GetString(4);
                    rec.Description = dataReader.GetString(5);
                    // The storage type comes back as a fixed-width character value, and PostgreSQL
                    // pads such values with spaces. TrimEnd strips the padding before fubqhg maps
                    // the text, so a stored "X" padded to "X   " reaches fubqhg as "X".
                    rec.StorageType = ktayok.fubqhg(dataReader.GetString(6).TrimEnd());
                    rec.IsIndexed = dataReader.GetBoolean(7);
                    rec.Position = dataReader.GetInt32(8);
                    

                    // The nested attribute type gets its id from column 1, the same value as
                    // AttrTypeId, so the two always agree for a row.
                    rec.AttrType.Id = rec.AttrTypeId;
                    rec.AttrType.Name = dataReader.GetString(9);
                    rec.AttrType.DisplayName = dataReader.GetString(10);
                    rec.AttrType.Description = dataReader.GetString(11);
                    // The value type is trimmed for the same reason as the storage type before
                    // fubqhc maps it.
                    rec.AttrType.ValueType = ktayok.fubqhc(dataReader.GetString(12).TrimEnd());
                    rec.AttrType.Uom = dataReader.GetString(13);
                    rec.AttrType.RangeSpec = dataReader.GetString(14);
                    // Like the other ids, the package id is turned into a string with the
                    // invariant culture, so 7 becomes "7" whatever the thread culture is.
                    rec.AttrType.PackageId = dataReader.GetInt32(15).ToString(CultureInfo.InvariantCulture);
                    

                    // Rows keep the order in which the procedure returns them.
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
            // No procedure error codes are mapped here, so every failure goes straight to the
            // default handler.
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(dbConn);
        }

        // A query with no rows yields an empty array, never null.
        aAttrDefs = recList.ToArray();
    } //RelTypeGetAttrDefs

    /// <summary>
    /// Reads one attribute definition together with its attribute type from the output parameters
    /// of up_spdm_reltype_attrdef_getdetail. A definition that is absent, or an id that cannot be
    /// converted, gives isFound false and an empty record rather than an exception.
    /// </summary>
    public void RelTypeGetAttrDef(string attrDefId, out bool isFound, out RelAttrDefRecord sAttrDef)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("attrDefId", attrDefId, true);

        // The outputs are preset before anything can return. The early return below relies on
        // them, and so does the general catch, whose handler may complete normally: C# requires
        // out parameters to be assigned on every normal exit.
        isFound = false;
        sAttrDef = new RelAttrDefRecord();

        // convert
        int nRelTypeAttrDefId;
        // Uses the non-throwing converter fubqhu. An id that does not convert is treated as not
        // found and returns without touching the database, unlike the fubqht calls elsewhere,
        // which run an error callback.
        if (!ktayok.fubqhu(attrDefId, out nRelTypeAttrDefId))
            return;

        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        try
        {
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_reltype_attrdef_getdetail");

            // Despite its name, this is the input parameter. Its Value still holds the int bound
            // here, and that is what is later copied into sAttrDef.Id.
            NpgsqlParameter outpParamId = AddInputParam(
                dbCommand, "p_adid",
                IntegerParam1,
                nRelTypeAttrDefId);
            // Each output below must be declared with a name the procedure assigns. The values are
            // read only after ExecuteNonQuery returns.
            NpgsqlParameter outpParamRtId = AddOutputParam(
                dbCommand, "p_reltypeid",
                IntegerParam1);
            NpgsqlParameter outpParamName = AddOutputParam(
                dbCommand, "p_name",
                Varchar128Param1);
            NpgsqlParameter outpParamDispName = AddOutputParam(
                dbCommand, "p_dispname",
                Varchar64Param1);
            NpgsqlParameter outpParamDescr = AddOutputParam(
                dbCommand, "p_descr",
                Varchar256Param2);
            NpgsqlParameter outpParamStorageType = AddOutputParam(
                dbCommand, "p_storagetype",
                Char1Param1);
            NpgsqlParameter outpParamIndexed = AddOutputParam(
                dbCommand, "p_indexed",
                BooleanParam);
            NpgsqlParameter outpParamPos = AddOutputParam(
                dbCommand, "p_pos",
                IntegerParam3);
            NpgsqlParameter outpParamAtId = AddOutputParam(
                dbCommand, "p_at_id",
                IntegerParam1);
            NpgsqlParameter outpParamAtName = AddOutputParam(
                dbCommand, "p_at_name",
                Varchar128Param1);
            NpgsqlParameter outpParamAtDispName = AddOutputParam(
                dbCommand, "p_at_dispname",
                Varchar64Param1);
            NpgsqlParameter outpParamAtDescr = AddOutputParam(
                dbCommand, "p_at_descr",
                Varchar256Param2);
            NpgsqlParameter outpParamAtValueType = AddOutputParam(
                dbCommand, "p_at_valtype",
                Char10Param3);
            NpgsqlParameter outpParamAtUom = AddOutputParam(
                dbCommand, "p_at_uom",
                Varchar50Param);
            NpgsqlParameter outpParamAtRangeSpec = AddOutputParam(
                dbCommand, "p_at_rangespec",
                Varchar512Param);
            NpgsqlParameter outpParamAtPackageId = AddOutputParam(
                dbCommand, "p_at_packid",
                IntegerParam1);

            OpenConnectionInternally(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();

            // Whether the record exists is decided only by p_name. If the procedure leaves p_name
            // NULL, isFound stays false and sAttrDef stays the empty record built above.
            isFound = !Convert.IsDBNull(outpParamName.Value);

            if (isFound == true)
            {
                // Once p_name is set, every other output is cast directly. A NULL in any of them
                // would make the cast throw, and the exception would go to the default handler.
                sAttrDef.Id = ((int)outpParamId.Value).ToString(CultureInfo.InvariantCulture);
                sAttrDef.RelTypeId = ((int)outpParamRtId.Value).ToString(CultureInfo.InvariantCulture);
                sAttrDef.AttrTypeId = ((int)outpParamAtId.Value).ToString(CultureInfo.InvariantCulture);
                sAttrDef.Name = (string)outpParamName.Value;
                sAttrDef.DisplayName = (string)outpParamDispName.Value;
                sAttrDef.Description = (string)outpParamDescr.Value;
                // Fixed-width storage type text is trimmed before mapping, as in the list query.
                sAttrDef.StorageType = ktayok.fubqhg(((string)outpParamStorageType.Value).TrimEnd());
                sAttrDef.IsIndexed = (bool)outpParamIndexed.Value;
                sAttrDef.Position = (int)outpParamPos.Value;
                
                // AttrType.Id and AttrTypeId both come from p_at_id, so they hold the same string.
                sAttrDef.AttrType.Id = ((int)outpParamAtId.Value).ToString(CultureInfo.InvariantCulture);
                sAttrDef.AttrType.Name = (string)outpParamAtName.Value;
                sAttrDef.AttrType.DisplayName = (string)outpParamAtDispName.Value;
                sAttrDef.AttrType.Description = (string)outpParamAtDescr.Value;
                // The value type arrives padded from a fixed-width output and is trimmed before
                // fubqhc.
                sAttrDef.AttrType.ValueType = ktayok.fubqhc(((string)outpParamAtValueType.Value).TrimEnd());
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
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(dbConn);
        }
    } //RelTypeGetAttrDef

    /// <summary>
    /// Creates a folder under parentId through up_spdm_folder_create and returns the new folder's
    /// id as a string. The current user id and timestamp from updateContext are sent with the row.
    /// A missing user becomes database error 4320 and a missing parent folder becomes model error
    /// 2700. description is checked with cwibeq instead of the required-value check used for name.
    /// </summary>
    public void FolderCreate(string parentId, string name, string description, out string id)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("parentId", parentId, true);
        qwqhki.cwiber("name", name, true);
        qwqhki.cwibeq("description", description);
        TraceFncApi();

        // Assigned up front so the out parameter is set even if the general catch handler returns
        // normally.
        id = "";

        // convert
        int nParentId = ktayok.fubqht(parentId, v => ExceptionHelper.ThrowModelError2700(null, v));

        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        try
        {
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_folder_create");

            // Name and description are bound as given. Length limits, if any, come from the
            // parameter definitions, not from a check in this method.
            AddInputParam(
                dbCommand, "p_name",
                Varchar256Param1,
                name);
            AddInputParam(
                dbCommand, "p_descr",
                Varchar256Param2,
                description);
            AddInputParam(
                dbCommand, "p_parentid",
                IntegerParam1,
                nParentId);
            // updateContext is shared state of this class. The user id and timestamp it holds at
            // call time are what gets recorded for the creation.
            AddInputParam(
                dbCommand, "p_userid",
                IntegerParam1,
                updateContext.UserIdInteger);
            AddInputParam(
                dbCommand, "p_timestamp",
                TimestampParam2,
                updateContext.Timestamp);

            // The procedure reports the generated id through this output, which is read after
            // execution.
            NpgsqlParameter outpParamId = AddOutputParam(
                dbCommand, "p_id",
                IntegerParam1);

            OpenConnectionInternally(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();

            // The int id is formatted with the invariant culture, so 42 becomes "42" regardless of
            // locale.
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
            ktayok.fubqia(e, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(e, updateContext.UserName));
            // The first mapping reports a missing user by user name. This one reports a missing
            // parent folder with the same model error 2700 used for missing folders, carrying
            // parentId.
            ktayok.fubqia(e, "PDTX_INS_PRFLD_NEX", () => ExceptionHelper.ThrowModelError2700(e, parentId));

            // default
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(dbConn);
        }
    } //FolderCreate

    /// <summary>
    /// Deletes one folder through up_spdm_folder_delete. Two procedure error codes are told apart:
    /// a folder that does not exist gives model error 2700, and the code ending in RFD gives model
    /// error 2704. Both carry the original id string.
    /// </summary>
    public void FolderDelete(string id)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("id", id, true);
        TraceFncApi();

        // convert
        int nId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2700(null, v));

        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        try
        {
            // Only the folder id is sent; no user or timestamp is passed for a delete.
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_folder_delete");

            AddInputParam(
                dbCommand, "p_id",
                IntegerParam1,
                nId);

            OpenConnectionInternally(dbConn);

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
            ktayok.fubqia(e, "PDTX_INS_FOLDR_NEX", () => ExceptionHelper.ThrowModelError2700(e, id));
            // Kept separate from the not-existing case so callers can distinguish the two failures
            // by error number.
            ktayok.fubqia(e, "PDTX_INS_FOLDR_RFD", () => ExceptionHelper.ThrowModelError2704(e, id));

            // default
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(dbConn);
        }
    } //FolderDelete

    /// <summary>
    /// Replaces a folder's name and description through up_spdm_folder_update and stamps the change
    /// with the user and timestamp from updateContext. As in FolderCreate, name is required and
    /// description goes through cwibeq.
    /// </summary>
    public void FolderUpdate(string id, string name, string description)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("name", name, true);
        qwqhki.cwibeq("description", description);
        TraceFncApi();

        // convert
        int nId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2700(null, v));

        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        try
        {
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_folder_update");

            AddInputParam(
                dbCommand, "p_id",
                IntegerParam1,
                nId);
            AddInputParam(
                dbCommand, "p_name",
                Varchar256Param1,
                name);
            AddInputParam(
                dbCommand, "p_descr",
                Varchar256Param2,
                description);
            // The modifying user and time come from the shared updateContext, not from the
            // caller's arguments.
            AddInputParam(
                dbCommand, "p_userid",
                IntegerParam1,
                updateContext.UserIdInteger);
            AddInputParam(
                dbCommand, "p_timestamp",
                TimestampParam2,
                updateContext.Timestamp);

            OpenConnectionInternally(dbConn);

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
            ktayok.fubqia(e, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(e, updateContext.UserName));
            // A missing user is checked first and a missing folder second; whatever matches
            // neither falls to the default handler.
            ktayok.fubqia(e, "PDTX_INS_FOLDR_NEX", () => ExceptionHelper.ThrowModelError2700(e, id));

            // default
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(dbConn);
        }
    } //FolderUpdate

    /// <summary>
    /// Records a modification of a folder through up_spdm_folder_touch without changing its name or
    /// description. Only the id, the user and the timestamp are sent.
    /// </summary>
    public void FolderTouch(string id)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("id", id, true);
        TraceFncApi();

        // convert
        int nId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2700(null, v));

        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        try
        {
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_folder_touch");

            AddInputParam(
                dbCommand, "p_id",
                IntegerParam1,
                nId);
            // Same user and timestamp source as FolderUpdate, so a touch is attributed like any
            // other change.
            AddInputParam(
                dbCommand, "p_userid",
                IntegerParam1,
                updateContext.UserIdInteger);
            AddInputParam(
                dbCommand, "p_timestamp",
                TimestampParam2,
                updateContext.Timestamp);

            OpenConnectionInternally(dbConn);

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
            ktayok.fubqia(e, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(e, updateContext.UserName));
            ktayok.fubqia(e, "PDTX_INS_FOLDR_NEX", () => ExceptionHelper.ThrowModelError2700(e, id));

            // default
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(dbConn);
        }
    } //FolderTouch

    /// <summary>
    /// Moves a folder under a new parent through up_spdm_folder_move. Both ids are required.
    /// </summary>
    public void FolderMove(string id, string parentId)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("parentId", parentId, true);
        TraceFncApi();

        // convert
        int nId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2700(null, v));
        // The parent id uses the same 2700 callback as the folder id. A bad value in either
        // argument therefore gives the same error number, differing only in the value carried.
        int nParentId = ktayok.fubqht(parentId, v => ExceptionHelper.ThrowModelError2700(null, v));

        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        try
        {
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_folder_move");

            AddInputParam(
                dbCommand, "p_id",
                IntegerParam1,
                nId);
            AddInputParam(
                dbCommand, "p_newparentid",
                IntegerParam1,
                nParentId);

            OpenConnectionInternally(dbConn);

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
            ktayok.fubqia(e, "PDTX_INS_FOLDR_NEX", () => ExceptionHelper.ThrowModelError2700(e, id));
            // A missing parent is checked after a missing folder, and both report model error 2700
            // with the respective id.
            ktayok.fubqia(e, "PDTX_INS_PRFLD_NEX", () => ExceptionHelper.ThrowModelError2700(e, parentId));

            // default
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(dbConn);
        }
    } //FolderMove

    /// <summary>
    /// Sets a folder's position through up_spdm_folder_setpos. position is bound as given, with no
    /// range check in this method. Only a missing folder is translated.
    /// </summary>
    public void FolderSetPos(string id, int position)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("id", id, true);
        TraceFncApi();

        // convert
        int nId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2700(null, v));

        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        try
        {
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_folder_setpos");

            AddInputParam(
                dbCommand, "p_id",
                IntegerParam1,
                nId);
            AddInputParam(
                dbCommand, "p_pos",
                IntegerParam3,
                position);

            OpenConnectionInternally(dbConn);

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
            ktayok.fubqia(e, "PDTX_INS_FOLDR_NEX", () => ExceptionHelper.ThrowModelError2700(e, id));

            // default
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(dbConn);
        }
    } //FolderSetPos

    /// <summary>
    /// Reads one folder, including who created and last changed it and when, from the output
    /// parameters of up_spdm_folder_getdetail. It follows the pattern of RelTypeGetAttrDef: outputs
    /// are preset, an unconvertible id returns not found without a database call, and existence is
    /// decided by the name output.
    /// </summary>
    public void FolderGetDetails(string id, out bool isFound, out FolderRecord sFolder)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("id", id, true);

        isFound = false;
        sFolder = new FolderRecord();

        // convert
        int nId;
        // fubqhu does not raise an error callback, so a malformed id looks exactly like a folder
        // that does not exist.
        if (!ktayok.fubqhu(id, out nId))
            return;

        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        try
        {
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_folder_getdetail");

            // The input parameter is kept so its bound value can be copied into sFolder.Id after
            // execution.
            NpgsqlParameter outpParamId = AddInputParam(
                dbCommand, "p_id",
                IntegerParam1,
                nId);
            NpgsqlParameter outpParamName = AddOutputParam(
                dbCommand, "p_name",
                Varchar256Param1);
            NpgsqlParameter outpParamDescr = AddOutputParam(
                dbCommand, "p_descr",
                Varchar256Param2);
            NpgsqlParameter outpParamCrtdBy = AddOutputParam(
                dbCommand, "p_crtd_by",
                Varchar128Param2);
            NpgsqlParameter outpParamCrtdOn = AddOutputParam(
                dbCommand, "p_crtd_on",
                TimestampParam2);
            NpgsqlParameter outpParamMdfdBy = AddOutputParam(
                dbCommand, "p_mdfd_by",
                Varchar128Param2);
            NpgsqlParameter outpParamMdfdOn = AddOutputParam(
                dbCommand, "p_mdfd_on",
                TimestampParam2);

            OpenConnectionInternally(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();

            // Only p_name being NULL marks the folder as absent; the other outputs are not
            // consulted for this.
            isFound = !Convert.IsDBNull(outpParamName.Value);

            if (isFound == true)
            {
                sFolder.Id = ((int)outpParamId.Value).ToString(CultureInfo.InvariantCulture);
                sFolder.Name = (string)outpParamName.Value;
                sFolder.Description = (string)outpParamDescr.Value;
                // The user names are trimmed of trailing spaces before storing, the same as in the
                // child listing.
                sFolder.CreatedBy = ((string)outpParamCrtdBy.Value).TrimEnd();
                // Both timestamps are passed through qwqhkk.pypmtc before being stored, here and
                // in the other folder reads.
                sFolder.CreatedOn = qwqhkk.pypmtc((DateTime)outpParamCrtdOn.Value);
                sFolder.ChangedBy = ((string)outpParamMdfdBy.Value).TrimEnd();
                sFolder.ChangedOn = qwqhkk.pypmtc((DateTime)outpParamMdfdOn.Value);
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
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(dbConn);
        }
    } //FolderGetDetails

    /// <summary>
    /// Finds the parent of a folder through up_spdm_folder_get_parent and returns it as a full
    /// FolderRecord. If the procedure leaves the parent name NULL, isFound is false and an empty
    /// record is returned. An id that does not convert is handled the same way, without a database
    /// call.
    /// </summary>
    public void FolderGetParent(string id, out bool isFound, out FolderRecord sParentFolder)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("id", id, true);

        isFound = false;
        sParentFolder = new FolderRecord();

        // convert
        int nId;
        if (!ktayok.fubqhu(id, out nId))
            return;

        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        try
        {
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_folder_get_parent");

            AddInputParam(
                dbCommand, "p_id",
                IntegerParam1,
                nId);

            // Unlike FolderGetDetails, the parent's own id comes from a separate output, not from
            // the input parameter.
            NpgsqlParameter outpParamParentId = AddOutputParam(
                dbCommand, "p_parentid",
                IntegerParam1);
            NpgsqlParameter outpParamParentName = AddOutputParam(
                dbCommand, "p_parentname",
                Varchar256Param1);
            NpgsqlParameter outpParamParentDescr = AddOutputParam(
                dbCommand, "p_parentdescr",
                Varchar256Param2);
            NpgsqlParameter outpParamParentCrtdBy = AddOutputParam(
                dbCommand, "p_parentcrtd_by",
                Varchar128Param2);
            NpgsqlParameter outpParamParentCrtdOn = AddOutputParam(
                dbCommand, "p_parentcrtd_on",
                TimestampParam2);
            NpgsqlParameter outpParamParentMdfdBy = AddOutputParam(
                dbCommand, "p_parentmdfd_by",
                Varchar128Param2);
            NpgsqlParameter outpParamParentMdfdOn = AddOutputParam(
                dbCommand, "p_parentmdfd_on",
                TimestampParam2);

            OpenConnectionInternally(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();

            // Existence is decided by the parent name alone, mirroring FolderGetDetails.
            isFound = !Convert.IsDBNull(outpParamParentName.Value);

            if (isFound == true)
            {
                // When a parent is found, each output is cast directly, so a NULL in any of them
                // throws into the default handler.
                sParentFolder.Id = ((int)outpParamParentId.Value).ToString(CultureInfo.InvariantCulture);
                sParentFolder.Name = (string)outpParamParentName.Value;
                sParentFolder.Description = (string)outpParamParentDescr.Value;
                sParentFolder.CreatedBy = ((string)outpParamParentCrtdBy.Value).TrimEnd();
                sParentFolder.CreatedOn = qwqhkk.pypmtc((DateTime)outpParamParentCrtdOn.Value);
                sParentFolder.ChangedBy = ((string)outpParamParentMdfdBy.Value).TrimEnd();
                sParentFolder.ChangedOn = qwqhkk.pypmtc((DateTime)outpParamParentMdfdOn.Value);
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
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(dbConn);
        }
    } //FolderGetParent

    /// <summary>
    /// Lists the direct child folders returned by up_spdm_folder_get_children. Unlike the
    /// single-folder reads, the id is converted with fubqht and the 2700 callback, so a malformed
    /// id is not silently treated as having no children.
    /// </summary>
    public void FolderGetChildren(string id, out FolderRecord[] aChildFolders)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("id", id, true);

        // convert
        int nId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2700(null, v));

        var recList = new List<FolderRecord>();

        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        try
        {
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_folder_get_children");

            AddInputParam(
                dbCommand, "p_id",
                IntegerParam1,
                nId);

            OpenConnectionInternally(dbConn);

            // run query
            using (var dataReader = dbCommand.ExecuteReader())
            {
                // Columns are read by ordinal: 0 id, 1 name, 2 description, 3 and 4 creator and
                // creation time, 5 and 6 modifier and modification time. The procedure's select
                // list must keep this order.
                while (dataReader.Read())
                {
                    var rec = new FolderRecord();

                    // get read properties
                    rec.Id = dataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rec.Name = dataReader.GetString(1);
                    rec.Description = dataReader.GetString(2);
                    // Creator and modifier names are trimmed of trailing padding, as in
                    // FolderGetDetails.
                    rec.CreatedBy = dataReader.GetString(3).TrimEnd();
                    rec.CreatedOn = qwqhkk.pypmtc(dataReader.GetDateTime(4));
                    rec.ChangedBy = dataReader.GetString(5).TrimEnd();
                    rec.ChangedOn = qwqhkk.pypmtc(dataReader.GetDateTime(6));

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
            // No error codes are mapped, so even a missing folder id goes to the default handler.
            ktayok.fubqib(e);
        }
        finally
        {
            ReleaseConnectionInternally(dbConn);
        }

        // Produces an empty array, never null, when the folder has no children.
        aChildFolders = recList.ToArray();
    } //FolderGetChildren

    /// <summary>
    /// Returns the count reported by up_spdm_folder_getobjscount for one folder. The id is
    /// converted with the 2700 callback.
    /// </summary>
    public void FolderGetObjsCount(string id, out int count)
    {
        TraceFncApi(); // thorough check after all on-line checks

        // check parameters
        qwqhki.cwiber("id", id, true);

        // convert
        int nId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2700(null, v));

        // -1 is the value left in count if execution fails and the default handler returns
        // normally. It also satisfies C#'s out-parameter rule.
        count = -1;

        // exec. the cmd.
        NpgsqlConnection dbConn = CreateConnectionInternally();

        try
        {
            var dbCommand = CreateSqlCommand(
                dbConn, "up_spdm_folder_getobjscount");

            AddInputParam(
                dbCommand, "p_id",
                IntegerParam1,
                nId);
            // The count comes back through this output rather than as a result row.
            NpgsqlParameter outpParamCount = AddOutputParam(
                dbCommand, "p_count",
                IntegerParam4);

            OpenConnectionInternally(dbConn);

            // do it
            dbCommand.ExecuteNonQuery();

            // The output is cast to int directly, so a NULL count would throw into the default
            // handler and leave count at -1.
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
            ktayok.fubqib(e);
        }
        finally
        {
            // Released on every path, as in all the other operations.
            ReleaseConnectionInternally(dbConn);
        }
    } //FolderGetObjsCount
} //Implementation
