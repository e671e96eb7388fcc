/*
 * Stores annotation attribute values for one object in Oracle, in two forms: per-attribute values
 * written or removed through stored procedures in spdm_procs, and two whole-object BLOB payloads
 * kept in t_ann_attrinst_bulk and t_ann_attrinst_table. Every method checks the id string, parses
 * it into a local integer object id, takes a connection from GetConnection and returns it with
 * ReleaseConnection in a finally block. The writing and removing methods call
 * EnsureTransactionActive before any database work, while the two readers do not.
 * IceNetRuntimeException and DatabaseImplException are rethrown unchanged, and any other exception
 * is passed to the DbConversions handlers.
 */
using System;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Implementation;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase
{
    #region IDatabase interface

    /// <summary>
    /// Writes each record in four passes over the array, one per stored procedure, and a record can
    /// take part in more than one pass. Integer goes to both the sparse and the INT procedure,
    /// String only to sparse, Bool only to INT, Real only to REAL and DateTime only to date;
    /// records of any other value type are skipped. For example, [Integer a, Real b] makes three
    /// ExecuteNonQuery calls: sparse for a, INT for a and REAL for b.
    /// </summary>
    public void AnnotationSetAttrValues(string id, AttrValueRecord[] aAttrValues)
    {
        // Message holds the object id and Detail holds the attribute definition id being written,
        // so the catch block can report which of the two the database rejected.
        DetailedErrorLogEntry errLog = new DetailedErrorLogEntry();
        errLog.Message = id;
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckStrParam("id", id, true);
        ArgumentValidator.CheckObjectParam("aAttrValues", aAttrValues);
        // Argument checks and the transaction check run before the empty-array test, so even an
        // empty array still needs a valid id and an active transaction.
        EnsureTransactionActive();

        int objid = DbConversions.ParseLocalIdOrThrow(id, ArgumentValidator.ReportInvalidId);


        // An empty array returns before a connection is taken, so no database work happens.
        if (aAttrValues.Length == 0)
            return;

        OracleConnection oconn = GetConnection();
        // Detail starts empty so that a failure before the first record, for example while opening
        // the connection, is not tied to any attribute.
        errLog.Detail = "";
        try
        {
            OpenConnection(oconn);

            OracleCommand ocmd;

            //------------------------------------------------------------
            //Vnejsi atributy: ulozeni ridkych
            ocmd = CreateProcedureCommand(oconn, "spdm_procs.up_spdm_ann_obj_setattrval");
            // Each pass creates its parameters once with placeholder values and then rebinds them
            // for every matching record, reusing one command for the whole pass.
            OracleParameter parId = AddInputParameter2(ocmd, "p_id", IdParam, -1);
            OracleParameter parAttrDefId = AddInputParameter2(ocmd, "p_attrdefid", IdParam, -1);
            OracleParameter parValue = AddInputParameter2(ocmd, "p_value", BinarySpec256G, "");

            foreach (AttrValueRecord aAttrValue in aAttrValues)
            {
                if (aAttrValue.ValueType == AttrValueType.Integer || aAttrValue.ValueType == AttrValueType.String)
                {
                    // The attribute definition id is parsed inside the loop, so a bad id in a
                    // later record throws only after the earlier records have already been sent on
                    // this connection.
                    int iAttrDefId = DbConversions.ParseIdOrThrow(aAttrValue.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                    parId.Value = objid;
                    parAttrDefId.Value = iAttrDefId;
                    // The sparse procedure gets the raw value object unchanged for both the
                    // Integer and the String case.
                    parValue.Value = aAttrValue.AttrValue;
                    // Detail is set before the call so that a procedure failure is reported
                    // against this attribute.
                    errLog.Detail = aAttrValue.AttrDefId;

                    ocmd.ExecuteNonQuery();
                }
            }

            //------------------------------------------------------------
            //Vnejsi atributy: ulozeni vektoru INT
            ocmd = CreateProcedureCommand(oconn, "spdm_procs.up_spdm_ann_obj_setattrval_int");
            parId = AddInputParameter2(ocmd, "p_id", IdParam, -1);
            parAttrDefId = AddInputParameter2(ocmd, "p_attrdefid", IdParam, -1);
            OracleParameter parValueVecInt = AddInputParameter2(ocmd, "p_value", Int64ParamType, 0);

            foreach (AttrValueRecord aAttrValue in aAttrValues)
            {
                if (aAttrValue.ValueType == AttrValueType.Integer || aAttrValue.ValueType == AttrValueType.Bool)
                {
                    int iAttrDefId = DbConversions.ParseIdOrThrow(aAttrValue.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                    parId.Value = objid;
                    parAttrDefId.Value = iAttrDefId;
                    // Bool is turned into a long, true to 1 and false to 0, and Integer values
                    // pass through unchanged. The (bool) cast throws InvalidCastException if a
                    // Bool record does not hold a bool, and the general catch below handles it.
                    parValueVecInt.Value = (aAttrValue.ValueType == AttrValueType.Bool) ? (bool)aAttrValue.AttrValue ? 1 : (long)0 : aAttrValue.AttrValue;
                    errLog.Detail = aAttrValue.AttrDefId;

                    ocmd.ExecuteNonQuery();
                }
            }

            //------------------------------------------------------------
            //Vnejsi atributy: ulozeni vektoru REAL
            ocmd = CreateProcedureCommand(oconn, "spdm_procs.up_spdm_ann_obj_setattrval_real");
            parId = AddInputParameter2(ocmd, "p_id", IdParam, -1);
            parAttrDefId = AddInputParameter2(ocmd, "p_attrdefid", IdParam, -1);
            OracleParameter parValueVecReal = AddInputParameter2(ocmd, "p_value", DoubleBindType, 0d);

            foreach (AttrValueRecord aAttrValue in aAttrValues)
            {
                if (aAttrValue.ValueType == AttrValueType.Real)
                {
                    int iAttrDefId = DbConversions.ParseIdOrThrow(aAttrValue.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                    parId.Value = objid;
                    parAttrDefId.Value = iAttrDefId;
                    // Real values are bound without conversion, so the object in AttrValue must be
                    // one the double parameter accepts.
                    parValueVecReal.Value = aAttrValue.AttrValue;
                    errLog.Detail = aAttrValue.AttrDefId;

                    ocmd.ExecuteNonQuery();
                }
            }

            //------------------------------------------------------------
            //Vnejsi atributy: ulozeni casu
            ocmd = CreateProcedureCommand(oconn, "spdm_procs.up_spdm_ann_obj_setattrval_date");
            parId = AddInputParameter2(ocmd, "p_id", IdParam, -1);
            parAttrDefId = AddInputParameter2(ocmd, "p_attrdefid", IdParam, -1);
            // DateConverter.NullDate is only the placeholder value; each matching record
            // overwrites it before execution.
            OracleParameter parValueDate = AddInputParameter2(ocmd, "p_value", DateValueParam, DateConverter.NullDate);

            foreach (AttrValueRecord aAttrValue in aAttrValues)
            {
                if (aAttrValue.ValueType == AttrValueType.DateTime)
                {
                    int iAttrDefId = DbConversions.ParseIdOrThrow(aAttrValue.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                    parId.Value = objid;
                    parAttrDefId.Value = iAttrDefId;
                    // DateTime records pass their value object straight to the date parameter.
                    parValueDate.Value = aAttrValue.AttrValue;
                    errLog.Detail = aAttrValue.AttrDefId;

                    ocmd.ExecuteNonQuery();
                }
            }

            return;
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
            // The exception is checked first against ErrorCode20074, reported with the object id,
            // then against AttrDefErrorCode, reported with the current attribute id. Only after
            // that does the generic database handler run, so the two specific codes take priority.
            errLog.Error = e;
            DbConversions.HandleOracleError(errLog.Error, ErrorCode20074, errLog.ReportMessage);
            DbConversions.HandleOracleError(errLog.Error, AttrDefErrorCode, errLog.ReportDetail);
            DbConversions.HandleDatabaseException(errLog.Error);
            return;
        }
        finally
        {
            // Runs on success and on every caught failure. The early return for an empty array
            // happens before a connection exists, so nothing needs releasing there.
            ReleaseConnection(oconn);
        }
    }

    /// <summary>
    /// Mirrors AnnotationSetAttrValues with the same four passes and the same routing by value
    /// type, but binds only the object id and attribute definition id. An Integer record is
    /// therefore removed through both the sparse and the INT procedure.
    /// </summary>
    public void AnnotationRemoveAttrValues(string id, AttrValueRecord[] aAttrValues)
    {
        // RemoveAttrValuesContext is used here just like DetailedErrorLogEntry: Message, Detail,
        // Error, ReportMessage and ReportDetail feed the error handling in the catch block.
        RemoveAttrValuesContext errLog = new RemoveAttrValuesContext();
        errLog.Message = id;
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckStrParam("id", id, true);
        ArgumentValidator.CheckObjectParam("aAttrValues", aAttrValues);
        EnsureTransactionActive();

        int objid = DbConversions.ParseLocalIdOrThrow(id, ArgumentValidator.ReportInvalidId);

        // As in the setter, an empty array returns only after id validation and the transaction
        // check have passed.
        if (aAttrValues.Length == 0)
            return;

        OracleConnection oconn = GetConnection();
        errLog.Detail = "";
        try
        {
            OpenConnection(oconn);

            OracleCommand ocmd;


            //------------------------------------------------------------
            //Vnejsi atributy: odstraneni ridkych
            ocmd = CreateProcedureCommand(oconn, "spdm_procs.up_spdm_ann_obj_removeattrval");
            // The removal procedures take no value parameter; the object id and attribute
            // definition id are enough to select what is removed.
            OracleParameter parId = AddInputParameter2(ocmd, "p_id", IdParam, -1);
            OracleParameter parAttrDefId = AddInputParameter2(ocmd, "p_attrdefid", IdParam, -1);

            foreach (AttrValueRecord aAttrValue in aAttrValues)
            {
                if (aAttrValue.ValueType == AttrValueType.Integer || aAttrValue.ValueType == AttrValueType.String)
                {
                    int iAttrDefId = DbConversions.ParseIdOrThrow(aAttrValue.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                    parId.Value = objid;
                    parAttrDefId.Value = iAttrDefId;
                    // Detail records which attribute was being removed so that an AttrDefErrorCode
                    // failure can name it.
                    errLog.Detail = aAttrValue.AttrDefId;

                    ocmd.ExecuteNonQuery();
                }
            }


            //------------------------------------------------------------
            //Vnejsi atributy: odstraneni vektoru INT
            ocmd = CreateProcedureCommand(oconn, "spdm_procs.up_spdm_ann_obj_removeattrval_int");
            parId = AddInputParameter2(ocmd, "p_id", IdParam, -1);
            parAttrDefId = AddInputParameter2(ocmd, "p_attrdefid", IdParam, -1);

            foreach (AttrValueRecord aAttrValue in aAttrValues)
            {
                // Bool records are removed from the INT store, which matches where the setter
                // wrote them as 0 or 1.
                if (aAttrValue.ValueType == AttrValueType.Integer || aAttrValue.ValueType == AttrValueType.Bool)
                {
                    int iAttrDefId = DbConversions.ParseIdOrThrow(aAttrValue.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                    parId.Value = objid;
                    parAttrDefId.Value = iAttrDefId;
                    errLog.Detail = aAttrValue.AttrDefId;

                    ocmd.ExecuteNonQuery();
                }
            }

            //------------------------------------------------------------
            //Vnejsi atributy: odstraneni vektoru REAL
            ocmd = CreateProcedureCommand(oconn, "spdm_procs.up_spdm_ann_obj_removeattrval_real");
            parId = AddInputParameter2(ocmd, "p_id", IdParam, -1);
            parAttrDefId = AddInputParameter2(ocmd, "p_attrdefid", IdParam, -1);

            foreach (AttrValueRecord aAttrValue in aAttrValues)
            {
                if (aAttrValue.ValueType == AttrValueType.Real)
                {
                    int iAttrDefId = DbConversions.ParseIdOrThrow(aAttrValue.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                    parId.Value = objid;
                    parAttrDefId.Value = iAttrDefId;
                    errLog.Detail = aAttrValue.AttrDefId;

                    ocmd.ExecuteNonQuery();
                }
            }

            //------------------------------------------------------------
            //Vnejsi atributy: odstraneni casu
            ocmd = CreateProcedureCommand(oconn, "spdm_procs.up_spdm_ann_obj_removeattrval_date");
            parId = AddInputParameter2(ocmd, "p_id", IdParam, -1);
            parAttrDefId = AddInputParameter2(ocmd, "p_attrdefid", IdParam, -1);

            foreach (AttrValueRecord aAttrValue in aAttrValues)
            {
                if (aAttrValue.ValueType == AttrValueType.DateTime)
                {
                    int iAttrDefId = DbConversions.ParseIdOrThrow(aAttrValue.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                    parId.Value = objid;
                    parAttrDefId.Value = iAttrDefId;
                    errLog.Detail = aAttrValue.AttrDefId;

                    ocmd.ExecuteNonQuery();
                }
            }

            return;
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
            errLog.Error = e;
            // The error translation is the same as in the setter: specific Oracle codes first,
            // then the generic handler.
            DbConversions.HandleOracleError(errLog.Error, ErrorCode20074, errLog.ReportMessage);
            DbConversions.HandleOracleError(errLog.Error, AttrDefErrorCode, errLog.ReportDetail);
            DbConversions.HandleDatabaseException(errLog.Error);
            return;
        }
        finally
        {
            ReleaseConnection(oconn);
        }
    }

    /// <summary>
    /// Reads the bulk BLOB for one object. aDbAttrBulk stays null when the object has no row, which
    /// callers can tell apart from a stored empty payload. This reader does not require an active
    /// transaction.
    /// </summary>
    public void AnnotationGetAttrBulk(string id, out byte[] aDbAttrBulk)
    {
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckStrParam("id", id, true);

        int objid = DbConversions.ParseLocalIdOrThrow(id, ArgumentValidator.ReportInvalidId);

        // The out parameter is set before any database work so it has a defined value on the
        // no-row path and on any path that returns through the catch block.
        aDbAttrBulk = null;

        OracleConnection oconn = GetConnection();
        try
        {
            String sComm = "SELECT ai.c_content FROM t_ann_attrinst_bulk ai WHERE ai.c_objid = :p_objid";

            OracleCommand ocmd = CreateCommand2(oconn);
            ocmd.CommandText = sComm;
            // The object id is bound as a parameter, never concatenated into the SQL text.
            AddInputParameter2(ocmd, "p_objid", IdParam, objid);

            // The command is built before the connection is opened; opening happens just before
            // execution.
            OpenConnection(oconn);
            using (OracleDataReader oreader = ocmd.ExecuteReader())
            {
                // Only the first row is read; any further rows with the same c_objid are ignored.
                if (oreader.Read() == true)
                {
                    OracleBlob odb = oreader.GetOracleBlob(0);

                    // The buffer is sized from OracleBlob.Length and filled with a single Read of
                    // that many bytes. A 1,024-byte BLOB gives a 1,024-byte array, and a
                    // zero-length BLOB gives an empty array rather than null.
                    aDbAttrBulk = new byte[odb.Length];
                    odb.Read(aDbAttrBulk, 0, (int)odb.Length);
                }
            }

            return;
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
            DbConversions.HandleDatabaseException(e);
            return;
        }
        finally
        {
            ReleaseConnection(oconn);
        }
    }

    /// <summary>
    /// Replaces or creates the bulk BLOB for one object in a single PL/SQL round trip. A null array
    /// is rejected by CheckObjectParam, while an empty array is stored as given.
    /// </summary>
    public void AnnotationSetAttrBulk(string id, byte[] aDbAttrBulk)
    {
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckStrParam("id", id, true);
        ArgumentValidator.CheckObjectParam("aDbAttrBulk", aDbAttrBulk);
        EnsureTransactionActive();

        int objid = DbConversions.ParseLocalIdOrThrow(id, ArgumentValidator.ReportInvalidId);


        OracleConnection oconn = GetConnection();
        try
        {
            OpenConnection(oconn);

            // The block tries the UPDATE first and INSERTs only when SQL%ROWCOUNT shows no row was
            // changed, so a first write creates the row and later writes overwrite it in place.
            String sComm =
                "BEGIN\n" +
                "    UPDATE t_ann_attrinst_bulk SET c_content = :p_blob WHERE c_objid = :p_objid;\n" +
                "    IF SQL%ROWCOUNT = 0 THEN\n" +
                "        INSERT INTO t_ann_attrinst_bulk (c_objid, c_content) VALUES (:p_objid, :p_blob);\n" +
                "    END IF;\n" +                    
                "END;";

            OracleCommand ocmd = CreateCommand2(oconn);
            ocmd.CommandText = sComm;
            AddInputParameter2(ocmd, "p_objid", IdParam, objid);
            // Both placeholders appear twice in the block but are added once each, with the object
            // id first and the payload second.
            AddInputParameter2(ocmd, "p_blob", BlobParamType, aDbAttrBulk);

            ocmd.ExecuteNonQuery();

            return;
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
            DbConversions.HandleDatabaseException(e);
            return;
        }
        finally
        {
            ReleaseConnection(oconn);
        }
    }

    /// <summary>
    /// Deletes the bulk BLOB row for one object. The affected-row count is not checked, so deleting
    /// for an object with no row completes without error.
    /// </summary>
    public void AnnotationRemoveAttrBulk(string id)
    {
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckStrParam("id", id, true);
        EnsureTransactionActive();

        int objid = DbConversions.ParseLocalIdOrThrow(id, ArgumentValidator.ReportInvalidId);


        OracleConnection oconn = GetConnection();
        try
        {
            OpenConnection(oconn);

            // Only t_ann_attrinst_bulk is touched; the table payload and the per-attribute values
            // are left as they are.
            String sComm = "DELETE FROM t_ann_attrinst_bulk WHERE c_objid = :p_objid";

            OracleCommand ocmd = CreateCommand2(oconn);
            ocmd.CommandText = sComm;
            AddInputParameter2(ocmd, "p_objid", IdParam, objid);

            ocmd.ExecuteNonQuery();

            return;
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
            DbConversions.HandleDatabaseException(e);
            return;
        }
        finally
        {
            ReleaseConnection(oconn);
        }
    }

    /// <summary>
    /// Same read pattern as AnnotationGetAttrBulk but against t_ann_attrinst_table: null when no
    /// row exists, otherwise the whole BLOB copied into a new array.
    /// </summary>
    public void AnnotationGetAttrTable(string id, out byte[] aDbAttrTable)
    {
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckStrParam("id", id, true);

        int objid = DbConversions.ParseLocalIdOrThrow(id, ArgumentValidator.ReportInvalidId);

        // Set to null first for the same reason as in the bulk reader: it gives a defined result
        // when no row is found or the catch block returns.
        aDbAttrTable = null;

        OracleConnection oconn = GetConnection();
        try
        {
            String sComm = "SELECT ai.c_content FROM t_ann_attrinst_table ai WHERE ai.c_objid = :p_objid";

            OracleCommand ocmd = CreateCommand2(oconn);
            ocmd.CommandText = sComm;
            AddInputParameter2(ocmd, "p_objid", IdParam, objid);

            OpenConnection(oconn);
            using (OracleDataReader oreader = ocmd.ExecuteReader())
            {
                if (oreader.Read() == true)
                {
                    OracleBlob odb = oreader.GetOracleBlob(0);

                    // A zero-length stored BLOB comes back as an empty array, which is different
                    // from the null returned when there is no row.
                    aDbAttrTable = new byte[odb.Length];
                    odb.Read(aDbAttrTable, 0, (int)odb.Length);
                }
            }

            return;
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
            DbConversions.HandleDatabaseException(e);
            return;
        }
        finally
        {
            ReleaseConnection(oconn);
        }
    }

    /// <summary>
    /// Same update-or-insert block as AnnotationSetAttrBulk, applied to t_ann_attrinst_table; it
    /// requires an active transaction and a non-null array.
    /// </summary>
    public void AnnotationSetAttrTable(string id, byte[] aDbAttrTable)
    {
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckStrParam("id", id, true);
        ArgumentValidator.CheckObjectParam("aDbAttrTable", aDbAttrTable);
        EnsureTransactionActive();

        int objid = DbConversions.ParseLocalIdOrThrow(id, ArgumentValidator.ReportInvalidId);


        OracleConnection oconn = GetConnection();
        try
        {
            OpenConnection(oconn);

            // If the UPDATE changes no row, the INSERT creates one, so exactly one statement takes
            // effect on each call.
            String sComm =
                "BEGIN\n" +
                "    UPDATE t_ann_attrinst_table SET c_content = :p_blob WHERE c_objid = :p_objid;\n" +
                "    IF SQL%ROWCOUNT = 0 THEN\n" +
                "        INSERT INTO t_ann_attrinst_table (c_objid, c_content) VALUES (:p_objid, :p_blob);\n" +
                "    END IF;\n" +
                "END;";

            OracleCommand ocmd = CreateCommand2(oconn);
            ocmd.CommandText = sComm;
            AddInputParameter2(ocmd, "p_objid", IdParam, objid);
            AddInputParameter2(ocmd, "p_blob", BlobParamType, aDbAttrTable);

            ocmd.ExecuteNonQuery();

            return;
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
            // Non-project exceptions, including Oracle errors raised by the block, are passed to
            // the generic database handler without the attribute-specific code checks used by the
            // value methods.
            DbConversions.HandleDatabaseException(e);
            return;
        }
        finally
        {
            ReleaseConnection(oconn);
        }
    }

    #endregion
}
