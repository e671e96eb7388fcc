/*
 * Creates, deletes, retypes and updates annotations, and reads their details and attribute values,
 * for an Oracle-backed database class. Each public method logs its caller, checks its string
 * arguments and converts the textual ids to integers. It then binds them to a procedure in the
 * spdm_procs package and executes it on a connection from GetConnection, which ReleaseConnection
 * returns in a finally block. The four write methods first require an active transaction through
 * EnsureTransactionActive; the three readers do not. Library exception types pass through
 * unchanged; any other exception goes to HandleDatabaseException, which the write methods precede
 * with HandleOracleError calls for particular codes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : RaltaDor.IceNet.Core.Database.Implementation.IDatabase, RaltaDor.IceNet.Core.Database.Query.ICommandFactory
{
    private const string ProviderName = "OracleMD";

    private const string CompatibleSchemaVersionValue = "8.2.0.0";

    /// <summary>
    /// Application error numbers for the stored procedures; the annotation methods here pair 20006,
    /// 20043, 20073 and 20074 with the argument each one concerns.
    /// </summary>
    private const int ErrorCode20001 = 20001;

    private const int ErrorCode20002 = 20002;

    private const int ErrorCode20003 = 20003;

    // Package not found (the code between 20003 and 20005, raised where a package id is passed).
    private const int guylusnkoode = 20004;

    private const int ErrorCode20005 = 20005;

    private const int ErrorCode20006 = 20006;

    private const int ErrorCode20007 = 20007;

    private const int ErrorCode20008 = 20008;

    private const int ErrorCode20009 = 20009;

    private const int ErrorCode20010 = 20010;

    private const int ErrorCode20011 = 20011;

    private const int AttrDefErrorCode = 20013;

    private const int ErrorCode20014 = 20014;

    private const int ErrorCode20016 = 20016;

    private const int ErrorCode20017 = 20017;

    private const int ErrorCode20019 = 20019;

    private const int ErrorCode20020 = 20020;

    private const int ErrorCode20022 = 20022;

    private const int ErrorCode20023 = 20023;

    private const int ErrorCode20024 = 20024;

    private const int ErrorCode20025 = 20025;

    private const int ErrorCode20026 = 20026;

    private const int ErrorCode20028 = 20028;

    private const int ErrorCode20029 = 20029;

    private const int ErrorCode20031 = 20031;

    private const int ErrorCode20032 = 20032;

    private const int ErrorCode20033 = 20033;

    private const int ErrorCode20034 = 20034;

    private const int ErrorCode20036 = 20036;

    private const int ErrorCode20037 = 20037;

    private const int ErrorCode20038 = 20038;

    private const int ErrorCode20039 = 20039;

    private const int ErrorCode20040 = 20040;

    private const int ErrorCode20041 = 20041;

    private const int ErrorCode20042 = 20042;

    private const int ErrorCode20043 = 20043;

    private const int ErrorCode20044 = 20044;

    private const int ErrorCode20045 = 20045;

    private const int ErrorCode20046 = 20046;

    private const int ErrorCode20047 = 20047;

    private const int AliasCreateSecondErrorCode = 20048;

    private const int AliasDeleteErrorCode = 20049;

    private const int ErrorCode20050 = 20050;

    private const int ErrorCode20051 = 20051;

    private const int ErrorCode20052 = 20052;

    private const int ErrorCode20053 = 20053;

    private const int ErrorCode20054 = 20054;

    private const int ErrorCode20055 = 20055;

    private const int ErrorCode20056 = 20056;

    private const int ErrorCode20057 = 20057;

    private const int ErrorCode20058 = 20058;

    private const int ErrorCode20059 = 20059;

    private const int ErrorCode20060 = 20060;

    private const int ErrorCode20061 = 20061;

    private const int ErrorCode20062 = 20062;

    private const int ErrorCode20063 = 20063;

    private const int ErrorCode20064 = 20064;

    private const int ErrorCode20065 = 20065;

    private const int ErrorCode20066 = 20066;

    private const int ErrorCode20067 = 20067;

    private const int ErrorCode20068 = 20068;

    private const int ErrorCode20069 = 20069;

    private const int ErrorCode20070 = 20070;

    private const int ErrorCode20071 = 20071;

    private const int ErrorCode20072 = 20072;

    private const int ErrorCode20073 = 20073;

    private const int ErrorCode20074 = 20074;

    private const int ErrorCode20075 = 20075;

    private const int ErrorCode20076 = 20076;

    private const int ErrorCode20077 = 20077;

    private const int ErrorCode20078 = 20078;

    private const int ErrorCode20079 = 20079;

    private const int ErrorCode20080 = 20080;

    private const int ErrorCode20081 = 20081;

    private string databaseId;

    internal string connectionString;

    public OracleTransactionContext Options;

    public UpdateContext Context;

    public int SessionId;

    internal List<ToggleState> PendingCommands;

    public void AnnotationCreate(string packageId, string objTypeId, AnnotationTargetType targetType, string targetId, string name, string description, out string id)
    {
        // The args object holds the inputs in generic fields: FirstMessage is objTypeId,
        // SecondMessage is packageId and TargetValue is targetId. Its methods become the thrower
        // delegates in the catch block, each paired there with one error code.
        OracleDatabase.AnnotationCreateArgs args = new OracleDatabase.AnnotationCreateArgs();
        args.FirstMessage = objTypeId;
        args.SecondMessage = packageId;
        args.TargetType = targetType;
        args.TargetValue = targetId;

        this.LogCallerIfDebugEnabled();

        // Parameter check
        ArgumentValidator.CheckString("packageId", args.SecondMessage, true);
        ArgumentValidator.CheckString("objTypeId", args.FirstMessage, true);
        ArgumentValidator.CheckString("targetId", args.TargetValue, true);
        ArgumentValidator.CheckString("name", name, true);
        ArgumentValidator.CheckNotNull("description", description);

        // Runs only after every argument check, so a bad argument is reported before transaction
        // state is consulted or a connection is taken.
        this.EnsureTransactionActive();

        // Get values
        int packageIdInt = DbConversions.ParseIdOrThrow(args.SecondMessage, new DbConversions.IdNotFoundThrower(ArgumentValidator.ThrowPackageNotFound));
        // Each id has its own not-found thrower; the one for the target comes from
        // GetIdNotFoundHandler, selected by targetType.
        int objTypeIdInt = DbConversions.ParseIdOrThrow(args.FirstMessage, new DbConversions.IdNotFoundThrower(ArgumentValidator.ThrowObjTypeNotFound));
        int targetIdInt = DbConversions.ParseIdOrThrow(args.TargetValue, DbConversions.GetIdNotFoundHandler(args.TargetType));

        // Assigned before the try so the out parameter has a value on every way out of the method,
        // including a catch path that returns without throwing.
        id = "";
        // Obtained outside the try, so the finally block only ever releases a connection that
        // GetConnection actually returned.
        OracleConnection connection = this.GetConnection();
        try
        {
            OracleCommand command = this.CreateProcedureCommand(connection, "spdm_procs.up_spdm_ann_obj_create");
            this.AddInputParameter2(command, "p_objtypeid", IdParam, objTypeIdInt);
            this.AddInputParameter2(command, "p_packid", IdParam, packageIdInt);
            // The target kind travels as the formatted value from FormatAnnotationTargetType,
            // while its integer key goes separately in p_targetid.
            this.AddInputParameter2(command, "p_targettype", ItemTypeParamType, DbConversions.FormatAnnotationTargetType(args.TargetType));
            this.AddInputParameter2(command, "p_targetid", IdParam, targetIdInt);
            this.AddInputParameter2(command, "p_name", BinarySpec256, name);
            this.AddInputParameter2(command, "p_descr", DescriptionParam, description);
            OracleParameter idParam = this.AddOutputParameter2(command, "p_id", IdParam);

            // Opened only once every parameter is bound, so a failure while building the command
            // never opens the connection.
            this.OpenConnection(connection);

            // Afterwards p_id holds the new integer key, which is cast to int and prefixed with
            // "a."; for example 42 becomes "a.42", the same form AnnotationGetDetails gives ObjId.
            command.ExecuteNonQuery();

            // Output
            id = "a." + ((int)idParam.Value).ToString(CultureInfo.InvariantCulture);
        }
        catch (IceNetRuntimeException)
        {
            // Exceptions already in the library's own types, such as those from the helpers inside
            // the try, are rethrown as they are instead of reaching the generic handler below.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Stored on args, whose methods are the thrower delegates passed below.
            args.Error = ex;
            // Code 20006 is paired with the objTypeId field, 20043 with the packageId field and
            // 20073 with the target handler; AnnotationChangeType pairs 20006 with objTypeId in
            // the same way.
            DbConversions.HandleOracleError(args.Error, ErrorCode20006, new DbConversions.ExceptionThrower(args.LogFirstMessage));
            DbConversions.HandleOracleError(args.Error, ErrorCode20043, new DbConversions.ExceptionThrower(args.LogSecondMessage));
            DbConversions.HandleOracleError(args.Error, ErrorCode20073, new DbConversions.ExceptionThrower(args.InvokeTargetHandler));
            // Any exception that the code-specific calls above leave to it ends here.
            DbConversions.HandleDatabaseException(args.Error);
        }
        finally
        {
            // Runs on success and failure alike, so the connection is handed back even when
            // opening or execution throws.
            this.ReleaseConnection(connection);
        }
    }

    public void AnnotationDelete(string id)
    {
        OracleDatabase.AnnotationDeleteArgs args = new OracleDatabase.AnnotationDeleteArgs();
        // Scope carries the annotation id so that the 20074 handler can report it.
        args.Scope = id;

        this.LogCallerIfDebugEnabled();

        // Parameter check
        ArgumentValidator.CheckString("id", args.Scope, true);

        // Delete changes data, so it requires an active transaction like the other write methods.
        this.EnsureTransactionActive();

        // Get values
        int idInt = DbConversions.ParseLocalIdOrThrow(args.Scope, new DbConversions.IdNotFoundThrower(ArgumentValidator.ThrowObjectNotFound));

        OracleConnection connection = this.GetConnection();
        try
        {
            OracleCommand command = this.CreateProcedureCommand(connection, "spdm_procs.up_spdm_ann_obj_delete");
            this.AddInputParameter2(command, "p_id", IdParam, idInt);
            this.OpenConnection(connection);

            command.ExecuteNonQuery();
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
            args.Error = ex;
            // Code 20074 is tied to the annotation id here, in AnnotationChangeType and in
            // AnnotationUpdate.
            DbConversions.HandleOracleError(args.Error, ErrorCode20074, new DbConversions.ExceptionThrower(args.LogScope));
            DbConversions.HandleDatabaseException(args.Error);
        }
        finally
        {
            this.ReleaseConnection(connection);
        }
    }

    public void AnnotationChangeType(string id, string objTypeId)
    {
        OracleDatabase.AnnotationChangeTypeArgs args = new OracleDatabase.AnnotationChangeTypeArgs();
        // Reference holds the annotation id and Detail the new type id, matching the two throwers
        // used in the catch block.
        args.Reference = id;
        args.Detail = objTypeId;

        this.LogCallerIfDebugEnabled();

        // Parameter check
        ArgumentValidator.CheckString("id", args.Reference, true);
        ArgumentValidator.CheckString("objTypeId", args.Detail, true);

        this.EnsureTransactionActive();

        // Get values
        int idInt = DbConversions.ParseLocalIdOrThrow(args.Reference, new DbConversions.IdNotFoundThrower(ArgumentValidator.ThrowObjectNotFound));
        // The annotation id goes through ParseLocalIdOrThrow, whereas the type id uses
        // ParseIdOrThrow, the same split as in AnnotationCreate.
        int objTypeIdInt = DbConversions.ParseIdOrThrow(args.Detail, new DbConversions.IdNotFoundThrower(ArgumentValidator.ThrowObjTypeNotFound));

        OracleConnection connection = this.GetConnection();
        try
        {
            OracleCommand command = this.CreateProcedureCommand(connection, "spdm_procs.up_spdm_ann_obj_change_type");
            this.AddInputParameter2(command, "p_id", IdParam, idInt);
            this.AddInputParameter2(command, "p_otid", IdParam, objTypeIdInt);
            this.OpenConnection(connection);

            command.ExecuteNonQuery();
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
            args.Error = ex;
            // Code 20074 reports the annotation id and 20006 the type id, each through the args
            // field that holds it.
            DbConversions.HandleOracleError(args.Error, ErrorCode20074, new DbConversions.ExceptionThrower(args.ReportReference));
            DbConversions.HandleOracleError(args.Error, ErrorCode20006, new DbConversions.ExceptionThrower(args.ReportDetail));
            DbConversions.HandleDatabaseException(args.Error);
        }
        finally
        {
            this.ReleaseConnection(connection);
        }
    }

    public void AnnotationUpdate(string id, string name, string description)
    {
        OracleDatabase.AnnotationUpdateArgs args = new OracleDatabase.AnnotationUpdateArgs();
        // Only the id is put on args, since the single code-specific handler below reports the id
        // alone.
        args.Parameter = id;

        this.LogCallerIfDebugEnabled();

        // Parameter check
        ArgumentValidator.CheckString("id", args.Parameter, true);
        ArgumentValidator.CheckString("name", name, true);
        // Description only has to be non-null, unlike name, which goes through CheckString.
        ArgumentValidator.CheckNotNull("description", description);

        this.EnsureTransactionActive();

        // Get values
        int idInt = DbConversions.ParseLocalIdOrThrow(args.Parameter, new DbConversions.IdNotFoundThrower(ArgumentValidator.ThrowObjectNotFound));

        OracleConnection connection = this.GetConnection();
        try
        {
            OracleCommand command = this.CreateProcedureCommand(connection, "spdm_procs.up_spdm_ann_obj_update");
            this.AddInputParameter2(command, "p_id", IdParam, idInt);
            this.AddInputParameter2(command, "p_name", BinarySpec256, name);
            this.AddInputParameter2(command, "p_descr", DescriptionParam, description);
            this.OpenConnection(connection);

            command.ExecuteNonQuery();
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
            args.Error = ex;
            DbConversions.HandleOracleError(args.Error, ErrorCode20074, new DbConversions.ExceptionThrower(args.ThrowParameter));
            DbConversions.HandleDatabaseException(args.Error);
        }
        finally
        {
            this.ReleaseConnection(connection);
        }
    }

    public void AnnotationGetDetails(string id, out bool isFound, out AnnotationRecord sDetails)
    {
        this.LogCallerIfDebugEnabled();

        // Parameter check
        ArgumentValidator.CheckString("id", id, true);

        // Out of band
        isFound = false;
        // Both outputs are set before any parsing, so an early return still yields isFound false
        // and an empty record.
        sDetails = new RaltaDor.IceNet.Core.Database.Implementation.AnnotationRecord();

        // Get values
        int idInt;
        // An id that cannot be parsed counts as not found and the method returns normally, where
        // the other methods throw through a not-found thrower.
        bool isParsed = DbConversions.TryParseLocalId(id, out idInt);
        if (!isParsed)
        {
            return;
        }

        OracleConnection connection = this.GetConnection();
        try
        {
            OracleCommand command = this.CreateProcedureCommand(connection, "spdm_procs.up_spdm_ann_obj_getdetail");
            // The input parameter is kept so its value can be read back after execution to build
            // ObjId.
            OracleParameter idParam = this.AddInputParameter2(command, "p_id", IdParam, idInt);
            OracleParameter objTypeIdParam = this.AddOutputParameter2(command, "p_objtypeid", IdParam);
            OracleParameter packageIdParam = this.AddOutputParameter2(command, "p_packid", IdParam);
            OracleParameter nameParam = this.AddOutputParameter2(command, "p_name", BinarySpec256);
            OracleParameter descriptionParam = this.AddOutputParameter2(command, "p_descr", DescriptionParam);
            OracleParameter assPackageIdParam = this.AddOutputParameter2(command, "p_asspackid", IdParam);
            OracleParameter assAttrTypeIdParam = this.AddOutputParameter2(command, "p_assattrtypeid", IdParam);
            OracleParameter assObjTypeIdParam = this.AddOutputParameter2(command, "p_assobjtypeid", IdParam);
            OracleParameter assRelTypeIdParam = this.AddOutputParameter2(command, "p_assreltypeid", IdParam);
            OracleParameter assAttrDefIdParam = this.AddOutputParameter2(command, "p_assattrdefid", IdParam);
            OracleParameter assRelAttrDefIdParam = this.AddOutputParameter2(command, "p_assrelattrdefid", IdParam);

            this.OpenConnection(connection);

            command.ExecuteNonQuery();

            // Out the data
            isFound = !Convert.IsDBNull(nameParam.Value);

            // The annotation counts as found only when p_name comes back non-null; otherwise
            // sDetails stays the empty record.
            if (isFound)
            {
                sDetails.ObjId = "a." + ((int)idParam.Value).ToString(CultureInfo.InvariantCulture);
                sDetails.TypeId = ((int)objTypeIdParam.Value).ToString(CultureInfo.InvariantCulture);
                sDetails.PackageId = ((int)packageIdParam.Value).ToString(CultureInfo.InvariantCulture);
                sDetails.Name = (string)nameParam.Value;
                // A null description becomes an empty string rather than a null reference.
                sDetails.Description = Convert.IsDBNull(descriptionParam.Value) ? "" : (string)descriptionParam.Value;

                // The association outputs are tested in a fixed order, and the first non-null one
                // sets the target. For example, a null p_asspackid and a p_assattrtypeid of 7 give
                // TargetType AttrType and TargetId "7".
                if (!Convert.IsDBNull(assPackageIdParam.Value))
                {
                    sDetails.TargetType = AnnotationTargetType.Package;
                    sDetails.TargetId = ((int)assPackageIdParam.Value).ToString(CultureInfo.InvariantCulture);
                }
                else if (!Convert.IsDBNull(assAttrTypeIdParam.Value))
                {
                    sDetails.TargetType = AnnotationTargetType.AttrType;
                    sDetails.TargetId = ((int)assAttrTypeIdParam.Value).ToString(CultureInfo.InvariantCulture);
                }
                else if (!Convert.IsDBNull(assObjTypeIdParam.Value))
                {
                    sDetails.TargetType = AnnotationTargetType.ObjType;
                    sDetails.TargetId = ((int)assObjTypeIdParam.Value).ToString(CultureInfo.InvariantCulture);
                }
                else if (!Convert.IsDBNull(assRelTypeIdParam.Value))
                {
                    sDetails.TargetType = AnnotationTargetType.RelType;
                    sDetails.TargetId = ((int)assRelTypeIdParam.Value).ToString(CultureInfo.InvariantCulture);
                }
                else if (!Convert.IsDBNull(assAttrDefIdParam.Value))
                {
                    sDetails.TargetType = AnnotationTargetType.ObjAttrDef;
                    sDetails.TargetId = ((int)assAttrDefIdParam.Value).ToString(CultureInfo.InvariantCulture);
                }
                else if (!Convert.IsDBNull(assRelAttrDefIdParam.Value))
                {
                    sDetails.TargetType = AnnotationTargetType.RelAttrDef;
                    sDetails.TargetId = ((int)assRelAttrDefIdParam.Value).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // When every association is null the mismatch is reported, and TargetType and
                    // TargetId keep whatever values the new record started with.
                    ErrorLogger.ReportError(null, "CDatabaseImpl.AnnotationGetDetails: AnnotationTargetType mismatch.");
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
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            this.ReleaseConnection(connection);
        }
    }

    public void AnnotationGetAttrValue(string id, string attrDefId, AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned)
    {
        this.LogCallerIfDebugEnabled();

        // Parameter check
        ArgumentValidator.CheckString("id", id, true);
        ArgumentValidator.CheckString("attrDefId", attrDefId, true);

        // Out of band
        attrValue = null;
        // Both outputs start unset, so an unhandled value type leaves attrValue null and
        // isAttrValueAssigned false.
        isAttrValueAssigned = false;

        // Get values
        int idInt = DbConversions.ParseLocalIdOrThrow(id, new DbConversions.IdNotFoundThrower(ArgumentValidator.ThrowObjectNotFound));
        // The attribute definition id uses the plain parser and its own not-found thrower, while
        // the annotation id uses the local-id parser.
        int attrDefIdInt = DbConversions.ParseIdOrThrow(attrDefId, new DbConversions.IdNotFoundThrower(ArgumentValidator.ThrowAttrDefNotFound));

        OracleConnection connection = this.GetConnection();
        try
        {
            OracleCommand command = this.CreateProcedureCommand(connection, "spdm_procs.up_spdm_ann_obj_getattrval");
            this.AddInputParameter2(command, "p_id", IdParam, idInt);
            this.AddInputParameter2(command, "p_attrdefid", IdParam, attrDefIdInt);
            // The requested value type is sent to the procedure as well as used below to pick
            // which output to read.
            this.AddInputParameter2(command, "p_valuetype", ValueTypeParam, DbConversions.FormatAttrValueType(attrValueType));
            // All four value outputs are bound on every call; only the one that matches
            // attrValueType is read afterwards.
            OracleParameter stringParam = this.AddOutputParameter2(command, "p_value_string", BinarySpec256G);
            OracleParameter integerParam = this.AddOutputParameter2(command, "p_value_integer", Int64ParamType);
            OracleParameter realParam = this.AddOutputParameter2(command, "p_value_real", DoubleBindType);
            OracleParameter dateParam = this.AddOutputParameter2(command, "p_value_date", DateValueParam);

            this.OpenConnection(connection);

            command.ExecuteNonQuery();

            // String and Enum share the string output, and a null there gives "" with
            // isAttrValueAssigned false.
            if (attrValueType == AttrValueType.String || attrValueType == AttrValueType.Enum)
            {
                attrValue = Convert.IsDBNull(stringParam.Value) ? "" : (string)stringParam.Value;
                isAttrValueAssigned = !Convert.IsDBNull(stringParam.Value);
            }
            else if (attrValueType == AttrValueType.Bool)
            {
                // True only for a non-null, non-zero value: 2 gives true, while 0 gives false. A
                // null gives false too, with isAttrValueAssigned false.
                attrValue = !Convert.IsDBNull(integerParam.Value) && Convert.ToInt64((decimal)integerParam.Value) != 0;
                isAttrValueAssigned = !Convert.IsDBNull(integerParam.Value);
            }
            else if (attrValueType == AttrValueType.Integer)
            {
                // Both branches of the conditional are long, so a null value yields a boxed long
                // 0, not an int.
                attrValue = Convert.IsDBNull(integerParam.Value) ? 0 : Convert.ToInt64((decimal)integerParam.Value);
                isAttrValueAssigned = !Convert.IsDBNull(integerParam.Value);
            }
            else if (attrValueType == AttrValueType.Real)
            {
                // The conditional's type is double, so a null value yields a boxed 0.0.
                attrValue = Convert.IsDBNull(realParam.Value) ? 0 : (double)realParam.Value;
                isAttrValueAssigned = !Convert.IsDBNull(realParam.Value);
            }
            else if (attrValueType == AttrValueType.DateTime)
            {
                // A null date gives DateConverter.DefaultDate; a stored one is passed through
                // DateConverter.ToUtc before it is returned.
                attrValue = Convert.IsDBNull(dateParam.Value) ? DateConverter.DefaultDate : DateConverter.ToUtc((DateTime)dateParam.Value);
                isAttrValueAssigned = !Convert.IsDBNull(dateParam.Value);
            }
            else
            {
                ErrorLogger.ReportError(null, "CDatabaseImpl.ObjectGetAttrValue: unknown attribute value type");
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
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            this.ReleaseConnection(connection);
        }
    }

    public void AnnotationGetAttrValues(string id, out AttrValueRecord[] aAttrValues)
    {
        this.LogCallerIfDebugEnabled();

        // Parameter check
        ArgumentValidator.CheckString("id", id, true);

        // Get values
        int idInt = DbConversions.ParseLocalIdOrThrow(id, new DbConversions.IdNotFoundThrower(ArgumentValidator.ThrowObjectNotFound));

        // Read
        List<AttrValueRecord> records = new List<AttrValueRecord>();
        // The list is created before the try, and it is turned into the array only after the
        // connection has been released.
        OracleConnection connection = this.GetConnection();
        try
        {
            OracleCommand command = this.CreateProcedureCommand(connection, "spdm_procs.up_spdm_ann_obj_getattrvals");
            this.AddInputParameter2(command, "p_id", IdParam, idInt);
            // The four cursors are bound in the order the reader walks them: strings, integers,
            // reals, then dates.
            this.AddOutputParameter2(command, "io_cursor", CursorParam);
            this.AddOutputParameter2(command, "io_cursor_int", CursorParam);
            this.AddOutputParameter2(command, "io_cursor_real", CursorParam);
            this.AddOutputParameter2(command, "io_cursor_date", CursorParam);

            this.OpenConnection(connection);

            // One ExecuteReader call returns all four cursors as successive result sets; each row
            // has the attribute definition id in column 0 and the value in column 1.
            using (OracleDataReader reader = command.ExecuteReader())
            {
                // Varchar values
                while (reader.Read())
                {
                    AttrValueRecord stringRecord = new RaltaDor.IceNet.Core.Database.Implementation.AttrValueRecord();
                    // ObjId is the caller's id string exactly as given, not a form rebuilt from
                    // the parsed integer.
                    stringRecord.ObjId = id;
                    stringRecord.AttrDefId = (reader.GetInt32(0)).ToString(CultureInfo.InvariantCulture);
                    stringRecord.ValueType = AttrValueType.String;
                    // Only the string set maps a null value to ""; the other three read column 1
                    // directly.
                    stringRecord.AttrValue = reader.IsDBNull(1) ? "" : reader.GetString(1);
                    records.Add(stringRecord);
                }
                // Moves to the integer cursor; skipping this or reordering the loops would read
                // one cursor's rows as another value type.
                reader.NextResult();

                // Integer values
                while (reader.Read())
                {
                    AttrValueRecord integerRecord = new RaltaDor.IceNet.Core.Database.Implementation.AttrValueRecord();
                    integerRecord.ObjId = id;
                    integerRecord.AttrDefId = (reader.GetInt32(0)).ToString(CultureInfo.InvariantCulture);
                    integerRecord.ValueType = AttrValueType.Integer;
                    integerRecord.AttrValue = reader.GetInt64(1);
                    records.Add(integerRecord);
                }
                reader.NextResult();

                // Real values
                while (reader.Read())
                {
                    AttrValueRecord realRecord = new RaltaDor.IceNet.Core.Database.Implementation.AttrValueRecord();
                    realRecord.ObjId = id;
                    realRecord.AttrDefId = (reader.GetInt32(0)).ToString(CultureInfo.InvariantCulture);
                    realRecord.ValueType = AttrValueType.Real;
                    realRecord.AttrValue = reader.GetDouble(1);
                    records.Add(realRecord);
                }
                reader.NextResult();

                // Date values
                while (reader.Read())
                {
                    AttrValueRecord dateRecord = new RaltaDor.IceNet.Core.Database.Implementation.AttrValueRecord();
                    dateRecord.ObjId = id;
                    dateRecord.AttrDefId = (reader.GetInt32(0)).ToString(CultureInfo.InvariantCulture);
                    dateRecord.ValueType = AttrValueType.DateTime;
                    // Dates are passed through DateConverter.ToUtc, as AnnotationGetAttrValue does
                    // for a single date value.
                    dateRecord.AttrValue = DateConverter.ToUtc(reader.GetDateTime(1));
                    records.Add(dateRecord);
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
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            this.ReleaseConnection(connection);
        }

        // The collected records become the output array, in cursor order: strings first, then
        // integers, reals and dates.
        aAttrValues = records.ToArray();
    }
}
