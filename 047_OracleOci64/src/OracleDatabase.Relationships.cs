/*
 * Implements the relationship operations of the Oracle database class by calling stored procedures
 * in the spdm_procs package. Each method checks its string arguments, parses ids to integers, gets
 * a connection, builds a procedure command with typed parameters, opens the connection and
 * executes it, then reads output parameters or a multi-cursor reader. The connection is released
 * in a finally block. Create, Delete, Update, Touch and SetPos call EnsureTransactionActive, and
 * Create, Update and Touch also send the session user id and timestamp. The getters skip the
 * transaction check. IceNetRuntimeException and DatabaseImplException are rethrown unchanged, and
 * any other exception goes through code-specific Oracle error mappings and then the generic
 * database handler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Oracle.ManagedDataAccess.Client;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory
{
    /// <summary>
    /// Creates a relationship of type relTypeId from objFromId to objToId at the given positions
    /// and returns the new id as a string. The three ids are required and must parse as integers;
    /// description is only length-checked.
    /// </summary>
    public void RelationshipCreate(string relTypeId, string objFromId, string objToId, string description,
      int posFrom, int posTo, out string id)
    {
        // The context keeps the raw id strings in Name, Label and Detail. Its Report members are
        // handed to the Oracle error mappings in the catch block, so these must be set before
        // anything can fail.
        var oContext = new IndexedQuadFailureContext();
        oContext.Owner = this;
        oContext.Name = relTypeId;
        oContext.Label = objFromId;
        oContext.Detail = objToId;
        LogCallerIfDebugEnabled();

        // Check function parameters
        ArgumentValidator.CheckParameter("relTypeId", oContext.Name, true);
        ArgumentValidator.CheckParameter("objFromId", oContext.Label, true);
        ArgumentValidator.CheckParameter("objToId", oContext.Detail, true);
        ArgumentValidator.CheckParameterLength("description", description);
        // This is called after the argument checks and before any connection is taken or any id is
        // parsed.
        EnsureTransactionActive();
        // The relationship type id and the two object ids are parsed with different throw
        // callbacks. A bad string therefore fails through the callback that matches the argument
        // it came from.
        int iSafeRelTypeId = DbConversions.ParseIdOrThrow(oContext.Name, ArgumentValidator.ThrowInvalidRelTypeId);
        int iSafeObjFromId = DbConversions.ParseIdOrThrow(oContext.Label, ArgumentValidator.ThrowInvalidObjId);
        int iSafeObjToId = DbConversions.ParseIdOrThrow(oContext.Detail, ArgumentValidator.ThrowInvalidObjId);

        // Output parameter 
        id = string.Empty;

        //// Perform database action
        // Get database connection
        OracleConnection hConnection = GetConnection();
        // The try starts only after GetConnection has returned, so the finally releases only a
        // connection that was actually obtained. id is set to empty above because the generic
        // catch branch may complete normally, and an out parameter must be assigned on every path
        // that returns.
        try
        {
            // Create database command
            var oCommand = CreateProcedureCommand(hConnection, "spdm_procs.up_spdm_rel_create");

            // Parameters are added by name, and each one is bound with a type constant (IdParam,
            // DescriptionParam, PositionParam, TimestampParam) that sets how the value is sent.
            AddInputParameter2(oCommand, "p_reltypeid", IdParam, iSafeRelTypeId);
            AddInputParameter2(oCommand, "p_objfromid", IdParam, iSafeObjFromId);
            AddInputParameter2(oCommand, "p_objtoid", IdParam, iSafeObjToId);
            AddInputParameter2(oCommand, "p_descr", DescriptionParam, description);
            AddInputParameter2(oCommand, "p_posfrom", PositionParam, posFrom);
            AddInputParameter2(oCommand, "p_posto", PositionParam, posTo);
            // The session user id and timestamp are sent with the new row, so they must be set on
            // Session before Create is called.
            AddInputParameter2(oCommand, "p_userid", IdParam, Session.UserIdInteger);
            AddInputParameter2(oCommand, "p_timestamp", TimestampParam, Session.Timestamp);
            // p_id is an output-only parameter that receives the id of the created relationship.
            // Its Value can be read only after execution.
            var pRes_Id = AddOutputParameter2(oCommand, "p_id", IdParam);
            // The connection is opened only after the command is fully built, so a failure while
            // binding parameters never opens it.
            OpenConnection(hConnection);

            // Afterwards the output value is unboxed with a direct int cast, not converted, and
            // formatted with the invariant culture. For example, a boxed 4711 becomes "4711"
            // regardless of the thread culture.
            oCommand.ExecuteNonQuery();

            // Assign results to out parameters
            id = ((int)pRes_Id.Value).ToString(CultureInfo.InvariantCulture);
        }
        catch (IceNetRuntimeException)
        {
            // Database error.
            throw;
        }
        catch (DatabaseImplException)
        {
            // IceNet database error.
            throw;
        }
        catch (Exception oException)
        {
            // Everything else.
            oContext.Error = oException;
            // The mappings run in this order. Each one pairs a single ErrorCode constant with the
            // context Report member for the argument it concerns: Name for relTypeId, Label for
            // objFromId and Detail for objToId.
            DbConversions.HandleOracleError(oContext.Error, ErrorCode20066, oContext.ReportIndex);
            DbConversions.HandleOracleError(oContext.Error, ErrorCode20017, oContext.ReportName);
            DbConversions.HandleOracleError(oContext.Error, ErrorCode20033, oContext.ReportLabel);
            DbConversions.HandleOracleError(oContext.Error, ErrorCode20034, oContext.ReportDetail);
            // This runs after the code-specific mappings for any exception that reaches this
            // branch.
            DbConversions.HandleDatabaseException(oContext.Error);
        }
        finally
        {
            // This runs on success and on every failure path, including the rethrows above.
            ReleaseConnection(hConnection);
        }
    }

    /// <summary>
    /// Deletes the relationship with the given id through up_spdm_rel_delete. Only the parsed id is
    /// sent, with no user or timestamp.
    /// </summary>
    public void RelationshipDelete(string id)
    {
        // The context holds the raw id string as Signature, and its ReportSignature is the only
        // code-specific mapping used for a delete.
        var oContext = new RelationshipDeleteContext();
        oContext.Signature = id;
        LogCallerIfDebugEnabled();

        // Check function parameters
        ArgumentValidator.CheckParameter("id", oContext.Signature, true);
        EnsureTransactionActive();
        int iSafeId = DbConversions.ParseIdOrThrow(oContext.Signature, ArgumentValidator.ThrowInvalidId);

        //// Perform database action
        // Get database connection
        OracleConnection hConnection = GetConnection();
        try
        {
            // Create database command
            var oCommand = CreateProcedureCommand(hConnection, "spdm_procs.up_spdm_rel_delete");

            AddInputParameter2(oCommand, "p_id", IdParam, iSafeId);
            OpenConnection(hConnection);

            oCommand.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            // Database error.
            throw;
        }
        catch (DatabaseImplException)
        {
            // IceNet database error.
            throw;
        }
        catch (Exception oException)
        {
            // Everything else.
            oContext.Error = oException;
            // A delete maps just this one error code before falling back to the generic handler.
            DbConversions.HandleOracleError(oContext.Error, ErrorCode20032, oContext.ReportSignature);
            DbConversions.HandleDatabaseException(oContext.Error);
        }
        finally
        {
            ReleaseConnection(hConnection);
        }
    }

    /// <summary>
    /// Replaces a relationship's description and records the session user and timestamp with the
    /// change. The id must parse as an integer, and the description is length-checked before the
    /// transaction check.
    /// </summary>
    public void RelationshipUpdate(string id, string description)
    {
        // Signature is set from the raw id so that ReportSignature in the catch block refers to
        // the value the caller passed.
        var oContext = new IndexedSignatureFailureContext();
        oContext.Owner = this;
        oContext.Signature = id;
        LogCallerIfDebugEnabled();

        // Check function parameters
        ArgumentValidator.CheckParameter("id", oContext.Signature, true);
        ArgumentValidator.CheckParameterLength("description", description);
        EnsureTransactionActive();
        int iSafeId = DbConversions.ParseIdOrThrow(oContext.Signature, ArgumentValidator.ThrowInvalidId);

        //// Perform database action
        // Get database connection
        OracleConnection hConnection = GetConnection();
        try
        {
            // Create database command
            var oCommand = CreateProcedureCommand(hConnection, "spdm_procs.up_spdm_rel_update");

            AddInputParameter2(oCommand, "p_id", IdParam, iSafeId);
            AddInputParameter2(oCommand, "p_descr", DescriptionParam, description);
            // As in Create, the session user id and timestamp are sent, so Session must be set up
            // before this call.
            AddInputParameter2(oCommand, "p_userid", IdParam, Session.UserIdInteger);
            AddInputParameter2(oCommand, "p_timestamp", TimestampParam, Session.Timestamp);
            OpenConnection(hConnection);

            oCommand.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            // Database error.
            throw;
        }
        catch (DatabaseImplException)
        {
            // IceNet database error.
            throw;
        }
        catch (Exception oException)
        {
            // Everything else.
            oContext.Error = oException;
            // The same two codes are mapped as in Touch: first the one paired with ReportIndex,
            // then the one paired with ReportSignature.
            DbConversions.HandleOracleError(oContext.Error, ErrorCode20066, oContext.ReportIndex);
            DbConversions.HandleOracleError(oContext.Error, ErrorCode20032, oContext.ReportSignature);
            DbConversions.HandleDatabaseException(oContext.Error);
        }
        finally
        {
            ReleaseConnection(hConnection);
        }
    }

    /// <summary>
    /// Calls up_spdm_rel_touch with only the relationship id and the session user and timestamp. No
    /// relationship data is changed through parameters here.
    /// </summary>
    public void RelationshipTouch(string id)
    {
        var oContext = new IndexedSignedFailureContext();
        oContext.Owner = this;
        oContext.Signature = id;
        LogCallerIfDebugEnabled();

        // Check function parameters
        ArgumentValidator.CheckParameter("id", oContext.Signature, true);
        EnsureTransactionActive();
        int iSafeId = DbConversions.ParseIdOrThrow(oContext.Signature, ArgumentValidator.ThrowInvalidId);

        //// Perform database action
        // Get database connection
        var oConnection = GetConnection();
        // The try begins after GetConnection, matching the other methods, so the finally releases
        // only a connection that was obtained.
        try
        {
            // Create database command
            var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_rel_touch");

            AddInputParameter2(oCommand, "p_id", IdParam, iSafeId);
            AddInputParameter2(oCommand, "p_userid", IdParam, Session.UserIdInteger);
            AddInputParameter2(oCommand, "p_timestamp", TimestampParam, Session.Timestamp);

            OpenConnection(oConnection);

            oCommand.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            // Database error.
            throw;
        }
        catch (DatabaseImplException)
        {
            // IceNet database error.
            throw;
        }
        catch (Exception oException)
        {
            // Everything else.
            oContext.Error = oException;
            // The error mappings are identical to Update, so both operations report failures the
            // same way.
            DbConversions.HandleOracleError(oContext.Error, ErrorCode20066, oContext.ReportIndex);
            DbConversions.HandleOracleError(oContext.Error, ErrorCode20032, oContext.ReportSignature);
            DbConversions.HandleDatabaseException(oContext.Error);
        }
        finally
        {
            ReleaseConnection(oConnection);
        }
    }

    /// <summary>
    /// Sets a relationship's position for one direction through up_spdm_rel_setpos. Unlike Create,
    /// Update and Touch, no user or timestamp is sent.
    /// </summary>
    public void RelationshipSetPos(string id, Direction direction, int pos)
    {
        // This context gets only Signature, with no Owner assigned, and in the catch block it is
        // used just for ReportSignature.
        var oContext = new RelationshipSetPosContext();
        oContext.Signature = id;
        LogCallerIfDebugEnabled();

        // Check function parameters
        ArgumentValidator.CheckParameter("id", oContext.Signature, true);
        EnsureTransactionActive();
        int iSafeId = DbConversions.ParseIdOrThrow(oContext.Signature, ArgumentValidator.ThrowInvalidId);

        //// Perform database action
        // Get database connection
        var oConnection = GetConnection();
        try
        {
            // Create database command
            var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_rel_setpos");

            AddInputParameter2(oCommand, "p_id", IdParam, iSafeId);
            // The Direction enum is not bound directly. FormatDirection turns it into the value
            // sent with DirectionParam.
            AddInputParameter2(oCommand, "p_direction", DirectionParam, DbConversions.FormatDirection(direction));
            // pos is passed through unchanged, with no range check in this method.
            AddInputParameter2(oCommand, "p_pos", PositionParam, pos);

            OpenConnection(oConnection);

            oCommand.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            // Database error.
            throw;
        }
        catch (DatabaseImplException)
        {
            // IceNet database error.
            throw;
        }
        catch (Exception oException)
        {
            // Everything else.
            oContext.Error = oException;
            // Only the error code paired with ReportSignature is mapped before the generic
            // handler.
            DbConversions.HandleOracleError(oContext.Error, ErrorCode20032, oContext.ReportSignature);
            DbConversions.HandleDatabaseException(oContext.Error);
        }
        finally
        {
            ReleaseConnection(oConnection);
        }
    }

    /// <summary>
    /// Reads one relationship's details. There is no transaction check, and a missing or
    /// unparseable id yields isFound false rather than an exception from parsing.
    /// </summary>
    public void RelationshipGetDetails(string id, out bool isFound, out RelRecord sRelationship)
    {
        LogCallerIfDebugEnabled();

        // Check function parameters
        ArgumentValidator.CheckParameter("id", id, true);

        // The out values get not-found defaults before parsing, so the early return below hands
        // back isFound false and an empty record.
        isFound = false;
        sRelationship = new RelRecord();

        int iSafeId;
        // TryParseId is used here instead of ParseIdOrThrow. For example, "abc" returns at once
        // without opening a connection.
        if (!DbConversions.TryParseId(id, out iSafeId))
        {
            return;
        }

        //// Perform database action
        // Get database connection
        var oConnection = GetConnection();
        try
        {
            // Create database command
            var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_rel_getdetail");

            // The input parameter is kept so that RelId can be read back from its Value after
            // execution.
            var pIn_Id = AddInputParameter2(oCommand, "p_id", IdParam, iSafeId);
            var pOut_RelTypeId = AddOutputParameter2(oCommand, "p_reltypeid", IdParam);
            var pOut_ObjFromId = AddOutputParameter2(oCommand, "p_objfromid", IdParam);
            var pOut_ObjToId = AddOutputParameter2(oCommand, "p_objtoid", IdParam);
            var pOut_Descr = AddOutputParameter2(oCommand, "p_descr", DescriptionParam);
            var pOut_CrtdBy = AddOutputParameter2(oCommand, "p_crtd_by", UserNameParam);
            var pOut_CrtdOn = AddOutputParameter2(oCommand, "p_crtd_on", TimestampParam);
            var pOut_MdfyBy = AddOutputParameter2(oCommand, "p_mdfd_by", UserNameParam);
            var pOut_MdfyOn = AddOutputParameter2(oCommand, "p_mdfd_on", TimestampParam);

            OpenConnection(oConnection);

            // All eight outputs are filled by this one procedure call.
            oCommand.ExecuteNonQuery();

            // Assign results to out parameters
            isFound = (!Convert.IsDBNull(pOut_RelTypeId.Value));
            // Found is decided solely by whether p_reltypeid came back as DBNull.
            if (isFound)
            {
                sRelationship.RelId = ((int)(pIn_Id.Value)).ToString(CultureInfo.InvariantCulture);
                sRelationship.RelTypeId = ((int)(pOut_RelTypeId.Value)).ToString(CultureInfo.InvariantCulture);
                // Description is the only field checked for DBNull, and it falls back to an empty
                // string. The other fields are cast directly from their output values.
                sRelationship.Description = Convert.IsDBNull(pOut_Descr.Value) ? string.Empty : (string)(pOut_Descr.Value);
                sRelationship.ObjIdFrom = ((int)(pOut_ObjFromId.Value)).ToString(CultureInfo.InvariantCulture);
                sRelationship.ObjIdTo = ((int)(pOut_ObjToId.Value)).ToString(CultureInfo.InvariantCulture);
                sRelationship.CreatedBy = (string)(pOut_CrtdBy.Value);
                // Both timestamps pass through DateConverter.ToBaseTimestamp, so the record holds
                // the converted form rather than the provider DateTime.
                sRelationship.CreatedOn = DateConverter.ToBaseTimestamp((DateTime)(pOut_CrtdOn.Value));
                sRelationship.ChangedBy = (string)(pOut_MdfyBy.Value);
                sRelationship.ChangedOn = DateConverter.ToBaseTimestamp((DateTime)(pOut_MdfyOn.Value));
            }
        }
        catch (IceNetRuntimeException)
        {
            // Database error.
            throw;
        }
        catch (DatabaseImplException)
        {
            // IceNet database error.
            throw;
        }
        catch (Exception oException)
        {
            // Everything else.
            DbConversions.HandleDatabaseException(oException);
        }
        finally
        {
            ReleaseConnection(oConnection);
        }
    }

    /// <summary>
    /// Reads one attribute value of a relationship. The procedure fills four typed outputs, and
    /// attrValueType alone decides which one is read and how it is boxed into attrValue.
    /// </summary>
    public void RelationshipGetAttrValue(string id, string attrDefId, AttrValueType attrValueType,
      out object attrValue, out bool isAttrValueAssigned)
    {
        LogCallerIfDebugEnabled();

        // Check function parameters
        ArgumentValidator.CheckParameter("id", id, true);
        ArgumentValidator.CheckParameter("attrDefId", attrDefId, true);

        //initialize OUT parameters
        attrValue = null;
        // Both out values are assigned before the ids are parsed, which gives every return path a
        // defined value.
        isAttrValueAssigned = false;

        // Here, unlike RelationshipGetDetails, a bad id or attribute definition id goes to a throw
        // callback rather than returning quietly.
        int iSafeId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidId);
        int iSafeAttrDefId = DbConversions.ParseIdOrThrow(attrDefId, ArgumentValidator.ThrowInvalidAttrDefId);

        //// Perform database action
        // Get database connection
        var oConnection = GetConnection();
        try
        {
            // Create database command
            var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_rel_getattrval");

            AddInputParameter2(oCommand, "p_id", IdParam, iSafeId);
            AddInputParameter2(oCommand, "p_attrdefid", IdParam, iSafeAttrDefId);
            // The requested type is sent to the procedure as well, after FormatAttrValueType
            // converts it.
            AddInputParameter2(oCommand, "p_valuetype", ValueTypeParam, DbConversions.FormatAttrValueType(attrValueType));
            // All four outputs are bound on every call, and only the one matching attrValueType is
            // inspected afterwards.
            var pOut_ValueString = AddOutputParameter2(oCommand, "p_value_string", BinarySpec256G);
            var pOut_ValueInteger = AddOutputParameter2(oCommand, "p_value_integer", Int64ParamType);
            var pOut_ValueReal = AddOutputParameter2(oCommand, "p_value_real", DoubleBindType);
            var pOut_ValueDate = AddOutputParameter2(oCommand, "p_value_date", DateValueParam);

            OpenConnection(oConnection);

            oCommand.ExecuteNonQuery();

            // Assign results to out parameters           
            switch (attrValueType)
            {
                // String and Enum share the string output. A DBNull gives an empty string with
                // isAttrValueAssigned false, which separates an unset value from an assigned empty
                // one.
                case AttrValueType.String: // fallthrough
                case AttrValueType.Enum:
                    attrValue = (Convert.IsDBNull(pOut_ValueString.Value)) ? string.Empty : ((string)(pOut_ValueString.Value));
                    isAttrValueAssigned = !(Convert.IsDBNull(pOut_ValueString.Value));
                    break;

                // The integer output is unboxed as Decimal before conversion, so the cast requires
                // the provider to return a boxed decimal. Any nonzero value is true: 2 gives true,
                // 0 gives false, and DBNull gives false with isAttrValueAssigned false.
                case AttrValueType.Bool:
                    attrValue = !Convert.IsDBNull(pOut_ValueInteger.Value)
                      && (Convert.ToInt64((Decimal)(pOut_ValueInteger.Value)) != 0);
                    isAttrValueAssigned = !(Convert.IsDBNull(pOut_ValueInteger.Value));
                    break;

                // DBNull becomes a boxed Int64 zero. A decimal 42 becomes 42L, so attrValue always
                // holds a long for this type.
                case AttrValueType.Integer:
                    attrValue = (Convert.IsDBNull(pOut_ValueInteger.Value)) ? (Int64)(0) :
                        Convert.ToInt64((Decimal)(pOut_ValueInteger.Value));
                    isAttrValueAssigned = !Convert.IsDBNull(pOut_ValueInteger.Value);
                    break;

                // DBNull becomes 0.0, and otherwise the value is unboxed directly as a double.
                case AttrValueType.Real:
                    attrValue = (Convert.IsDBNull(pOut_ValueReal.Value)) ? (Double)(0.0) : ((Double)(pOut_ValueReal.Value));
                    isAttrValueAssigned = !(Convert.IsDBNull(pOut_ValueReal.Value));
                    break;

                // DBNull becomes DateConverter.InvalidTimestamp rather than a default date, and
                // any other value goes through ToBaseTimestamp.
                case AttrValueType.DateTime:
                    attrValue = (Convert.IsDBNull(pOut_ValueDate.Value)) ? DateConverter.InvalidTimestamp :
                        DateConverter.ToBaseTimestamp((DateTime)(pOut_ValueDate.Value));
                    isAttrValueAssigned = !(Convert.IsDBNull(pOut_ValueDate.Value));
                    break;

                // For an unrecognised type this is logged as fatal, and the method leaves
                // attrValue null and isAttrValueAssigned false.
                default:
                    ErrorLogger.LogFatal(null, "CDatabaseImpl.RelationshipGetAttrValue: unknown attribute value type");
                    break;
            }
        }
        catch (IceNetRuntimeException)
        {
            // Database error.
            throw;
        }
        catch (DatabaseImplException)
        {
            // IceNet database error.
            throw;
        }

        catch (Exception oException)
        {
            // Everything else.
            DbConversions.HandleDatabaseException(oException);
        }
        finally
        {
            ReleaseConnection(oConnection);
        }
    }

    /// <summary>
    /// Reads all attribute values of a relationship from four result sets in the order text,
    /// integer, real and date. Each row gives the attribute definition id in column 0 and the value
    /// in column 1.
    /// </summary>
    public void RelationshipGetAttrValues(string id, out RelAttrValueRecord[] aAttrValues)
    {
        LogCallerIfDebugEnabled();

        // Check function parameters
        ArgumentValidator.CheckParameter("id", id, true);
        int iSafeId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowInvalidId);

        // Rows from all four sets are collected in one list, which is turned into the out array
        // only after the connection has been released.
        List<RelAttrValueRecord> aAttrValues_List = new List<RelAttrValueRecord>();

        //// Perform database action
        // Get database connection
        var oConnection = GetConnection();
        try
        {
            // Create database command
            var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_rel_getattrvals");

            AddInputParameter2(oCommand, "p_id", IdParam, iSafeId);
            // Four cursor outputs are bound. The loops below take the result sets in this order,
            // advancing with NextResult after the text, integer and real sets.
            AddOutputParameter2(oCommand, "io_cursor", CursorParam);
            AddOutputParameter2(oCommand, "io_cursor_int", CursorParam);
            AddOutputParameter2(oCommand, "io_cursor_real", CursorParam);
            AddOutputParameter2(oCommand, "io_cursor_date", CursorParam);

            OpenConnection(oConnection);

            // The using block closes the reader before the finally releases the connection.
            using (OracleDataReader oReader = oCommand.ExecuteReader())
            {
                // iterate over result from text cursor
                while (oReader.Read())
                {
                    RelAttrValueRecord oAttrValue;
                    // RelId is filled from the caller's original id string, not from the parsed
                    // integer.
                    oAttrValue = new RelAttrValueRecord
                    {
                        RelId = id,
                        AttrDefId = (oReader.GetInt32(0)).ToString(CultureInfo.InvariantCulture),
                        ValueType = AttrValueType.String,
                        AttrValue = (oReader.IsDBNull(1)) ? string.Empty : oReader.GetString(1)
                    };
                    aAttrValues_List.Add(oAttrValue);
                }

                // The return value of NextResult is not examined. The next while loop simply reads
                // whatever the reader now points at.
                oReader.NextResult();

                // iterate over result from integer cursor
                while (oReader.Read())
                {
                    RelAttrValueRecord oAttrValue;
                    oAttrValue = new RelAttrValueRecord
                    {
                        RelId = id,
                        AttrDefId = (oReader.GetInt32(0)).ToString(CultureInfo.InvariantCulture),
                        ValueType = AttrValueType.Integer,
                        AttrValue = oReader.GetInt64(1)
                    };
                    aAttrValues_List.Add(oAttrValue);
                }

                oReader.NextResult();

                // iterate over result from real cursor
                while (oReader.Read())
                {
                    RelAttrValueRecord oAttrValue;
                    oAttrValue = new RelAttrValueRecord
                    {
                        RelId = id,
                        AttrDefId = (oReader.GetInt32(0)).ToString(CultureInfo.InvariantCulture),
                        ValueType = AttrValueType.Real,
                        AttrValue = oReader.GetDouble(1)
                    };
                    // Real values are stored as boxed doubles from GetDouble.
                    aAttrValues_List.Add(oAttrValue);
                }

                oReader.NextResult();

                // iterate over result from date cursor
                while (oReader.Read())
                {
                    RelAttrValueRecord oAttrValue;
                    oAttrValue = new RelAttrValueRecord
                    {
                        RelId = id,
                        AttrDefId = (oReader.GetInt32(0)).ToString(CultureInfo.InvariantCulture),
                        ValueType = AttrValueType.DateTime,
                        AttrValue = DateConverter.ToBaseTimestamp(oReader.GetDateTime(1))
                    };
                    aAttrValues_List.Add(oAttrValue);
                }
            }

        }
        catch (IceNetRuntimeException)
        {
            // Database error.
            throw;
        }
        catch (DatabaseImplException)
        {
            // IceNet database error.
            throw;
        }

        catch (Exception oException)
        {
            // Everything else.
            DbConversions.HandleDatabaseException(oException);
        }
        finally
        {
            ReleaseConnection(oConnection);
        }

        // An empty list produces an empty array rather than null.
        aAttrValues = aAttrValues_List.ToArray();
    }
}
