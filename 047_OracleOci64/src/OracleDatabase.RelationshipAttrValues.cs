/*
 * Writes and removes the attribute values of one relationship in an Oracle database, plus a single
 * bulk blob per relationship. RelationshipSetAttrValues and RelationshipRemoveAttrValues each
 * prepare four stored-procedure commands on one connection, one for each storage type
 * (string/enum, integer/bool, real, datetime), and then run one pass over the input array per
 * type, reusing the bound parameters for every row. The bulk methods read, upsert or delete a row
 * of t_attrinst_r_bulk keyed by the numeric relationship id. Every method validates its arguments
 * and parses the id before it takes a connection, and releases that connection in a finally block.
 * Exceptions that are not IceNetRuntimeException or DatabaseImplException go to the DbConversions
 * handlers.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase
{
    #region IDatabase_Rel implementation

    /// <summary>
    /// Stores each record's value through the stored procedure that matches its ValueType, inside
    /// the active transaction. Records are written grouped by type rather than in array order: for
    /// [Real a, String b, Integer c] the order is b, then c, then a. Records whose ValueType is
    /// none of String, Enum, Integer, Bool, Real or DateTime match no pass and are skipped.
    /// </summary>
    public void RelationshipSetAttrValues(string id, RelAttrValueRecord[] aAttrValues)
    {
        // The context carries the relationship id as its signature and, later, the attribute
        // definition id of the row being executed, so the error handlers can report against either
        // one.
        var context = new SignedNamedFailureContext();
        context.Signature = id;
        LogCallerIfDebugEnabled();

        #region argument check

        // Validation runs before the transaction check, so a null or empty id or a null array
        // fails without touching the database.
        ArgumentValidator.AssertArgumentNotNullOrEmpty("id", id, true);
        ArgumentValidator.AssertArgumentNotNull("aAttrValues", aAttrValues);

        #endregion

        // Writes require an open transaction, and this is checked before any parsing or connection
        // work.
        EnsureTransactionActive();

        // The relationship id is parsed before the empty-array check, so a malformed id is still
        // rejected when there is nothing to write.
        var relid = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidRelationshipId);

        // exit if nothing to insert
        if (aAttrValues.Length == 0)
        {
            // An empty array returns here, before a connection is taken, so no release is needed.
            return;
        }

        // open the connection to database
        var sqlConnection = GetConnection();
        // Cleared so that a failure during opening or command setup carries no stale attribute
        // name into the name-based error report.
        context.Name = "";
        try
        {
            OpenConnection(sqlConnection);
            // Each command is created once with placeholder parameter values (-1 for ids, "" or 0
            // for values); the loops below only overwrite Value and execute again.
            var command = CreateProcedureCommand(sqlConnection,
                                                 "spdm_procs.up_spdm_rel_setattrval");

            var pId = AddInputParameter2(command, "p_id",
                                         IdParam, -1);
            var pAttrDefId = AddInputParameter2(command, "p_attrdefid",
                                                IdParam, -1);
            var pValue = AddInputParameter2(command, "p_value",
                                            BinarySpec256G, "");

            // create shared command for integer attributes
            var command_int = CreateProcedureCommand(sqlConnection,
                                                     "spdm_procs.up_spdm_rel_setattrval_int");
            var pId_int = AddInputParameter2(command_int, "p_id",
                                             IdParam, -1);
            var pAttrDefId_int = AddInputParameter2(command_int, "p_attrdefid",
                                                    IdParam, -1);
            var pValue_int = AddInputParameter2(command_int, "p_value",
                                                Int64ParamType, 0);

            // create shared command for real attributes
            var command_real = CreateProcedureCommand(sqlConnection,
                                                      "spdm_procs.up_spdm_rel_setattrval_real");
            var pId_real = AddInputParameter2(command_real, "p_id",
                                              IdParam, -1);
            var pAttrDefId_real = AddInputParameter2(command_real, "p_attrdefid",
                                                     IdParam, -1);
            var pValue_real = AddInputParameter2(command_real, "p_value",
                                                 DoubleBindType, 0.0);

            // create shared command for datetime attributes
            var command_date = CreateProcedureCommand(sqlConnection,
                                                      "spdm_procs.up_spdm_rel_setattrval_date");
            var pId_date = AddInputParameter2(command_date, "p_id",
                                              IdParam, -1);
            var pAttrDefId_date = AddInputParameter2(command_date, "p_attrdefid",
                                                     IdParam, -1);
            var pValue_date = AddInputParameter2(command_date, "p_value",
                                                 DateValueParam,
                                                 DateConverter.CoreNullValueDateTime);

            #region string and complex attribute

            // write the string and complex attributes
            foreach (var sAttr in aAttrValues)
            {
                // String and Enum share the generic procedure, and their AttrValue is bound
                // unchanged to the binary parameter.
                if ((sAttr.ValueType != AttrValueType.String) && (sAttr.ValueType != AttrValueType.Enum))
                {
                    continue;
                }

                // get the type id
                var attrDefId = DbConversions.ParseIdOrThrow(sAttr.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                // The relationship id is reassigned on every row, but it is the same for all of
                // them.
                pId.Value = relid;
                pAttrDefId.Value = attrDefId;
                pValue.Value = sAttr.AttrValue;

                // Set just before execution, so if this call throws, the context names the
                // attribute whose write failed.
                context.Name = sAttr.AttrDefId;
                command.ExecuteNonQuery();
            }

            #endregion

            #region integer and boolean attribute

            // write the integer and boolean attributes
            foreach (var sAttr in aAttrValues)
            {
                // Bool values share the integer procedure and are stored as 64-bit numbers.
                if ((sAttr.ValueType != AttrValueType.Integer) && (sAttr.ValueType != AttrValueType.Bool))
                {
                    continue;
                }

                // get the type id
                var attrDefId = DbConversions.ParseIdOrThrow(sAttr.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                pId_int.Value = relid;
                pAttrDefId_int.Value = attrDefId;
                // A Bool is converted to a long, with true becoming 1 and false becoming 0; an
                // Integer's AttrValue is passed through as given. The cast to bool assumes a Bool
                // record holds a boxed bool.
                pValue_int.Value = (sAttr.ValueType == AttrValueType.Bool)
                                       ? (object) (long) (((bool) sAttr.AttrValue) ? 1 : 0)
                                       : sAttr.AttrValue;

                context.Name = sAttr.AttrDefId;
                command_int.ExecuteNonQuery();
            }

            #endregion

            #region real attribute

            // write the real attributes
            foreach (var sAttr in aAttrValues)
            {
                // Real values go to the procedure bound with the double parameter type.
                if (sAttr.ValueType != AttrValueType.Real)
                {
                    continue;
                }

                // get the type id
                var attrDefId = DbConversions.ParseIdOrThrow(sAttr.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                pId_real.Value = relid;
                pAttrDefId_real.Value = attrDefId;
                pValue_real.Value = sAttr.AttrValue;

                context.Name = sAttr.AttrDefId;
                command_real.ExecuteNonQuery();
            }

            #endregion

            #region datetime attribute

            // write the datetime attributes
            foreach (var sAttr in aAttrValues)
            {
                // DateTime values go to the date procedure, whose parameter was created with
                // DateConverter.CoreNullValueDateTime as its placeholder.
                if (sAttr.ValueType != AttrValueType.DateTime)
                {
                    continue;
                }

                // get the type id
                var attrDefId = DbConversions.ParseIdOrThrow(sAttr.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                pId_date.Value = relid;
                pAttrDefId_date.Value = attrDefId;
                pValue_date.Value = sAttr.AttrValue;

                context.Name = sAttr.AttrDefId;
                command_date.ExecuteNonQuery();
            }

            #endregion
        }
        catch (IceNetRuntimeException)
        {
            // Exceptions already in the project's own types are rethrown unchanged, so they never
            // reach the Oracle error mapping below.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Any other exception is stored on the context and offered first to HandleOracleError
            // with ErrorCode20032 and the signature reporter, then with AttrDefErrorCode and the
            // name reporter, and finally to HandleDatabaseException.
            context.Error = ex;
            DbConversions.HandleOracleError(context.Error, ErrorCode20032, context.ReportSignature);
            DbConversions.HandleOracleError(context.Error, AttrDefErrorCode, context.ReportName);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally
        {
            // The connection is released on every path once it has been obtained, including after
            // rows have already been written.
            ReleaseConnection(sqlConnection);
        }
    }

    /// <summary>
    /// Mirrors RelationshipSetAttrValues but calls the removeattrval procedures with only the
    /// relationship and attribute definition ids. Each record's AttrValue is ignored, and its
    /// ValueType only chooses which of the four procedures removes it.
    /// </summary>
    public void RelationshipRemoveAttrValues(string id, RelAttrValueRecord[] aAttrValues)
    {
        // This context uses the same Signature, Name and Error members and the same two reporters
        // as the set method.
        var context = new RelRemoveAttrValuesContext();
        context.Signature = id;
        LogCallerIfDebugEnabled();

        #region argument check

        ArgumentValidator.AssertArgumentNotNullOrEmpty("id", id, true);
        ArgumentValidator.AssertArgumentNotNull("aAttrValues", aAttrValues);

        #endregion

        EnsureTransactionActive();

        // As in the set method, the id is parsed before the empty check, so a bad id fails even
        // when the array is empty.
        var relid = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidRelationshipId);

        // exit if nothing to insert
        if (aAttrValues.Length == 0)
        {
            return;
        }

        // open the connection to database
        var sqlConnection = GetConnection();
        context.Name = "";
        try
        {
            OpenConnection(sqlConnection);
            // There is no p_value parameter, because removal is keyed only by relationship and
            // attribute definition.
            var command = CreateProcedureCommand(sqlConnection,
                                                 "spdm_procs.up_spdm_rel_removeattrval");

            var pId = AddInputParameter2(command, "p_id",
                                         IdParam, -1);
            var pAttrDefId = AddInputParameter2(command, "p_attrdefid",
                                                IdParam, -1);

            // create shared command for integer attributes
            var command_int = CreateProcedureCommand(sqlConnection,
                                                     "spdm_procs.up_spdm_rel_removeattrval_int");
            var pId_int = AddInputParameter2(command_int, "p_id",
                                             IdParam, -1);
            var pAttrDefId_int = AddInputParameter2(command_int, "p_attrdefid",
                                                    IdParam, -1);

            // create shared command for real attributes
            var command_real = CreateProcedureCommand(sqlConnection,
                                                      "spdm_procs.up_spdm_rel_removeattrval_real");
            var pId_real = AddInputParameter2(command_real, "p_id",
                                              IdParam, -1);
            var pAttrDefId_real = AddInputParameter2(command_real, "p_attrdefid",
                                                     IdParam, -1);

            // create shared command for datetime attributes
            var command_date = CreateProcedureCommand(sqlConnection,
                                                      "spdm_procs.up_spdm_rel_removeattrval_date");
            var pId_date = AddInputParameter2(command_date, "p_id",
                                              IdParam, -1);
            var pAttrDefId_date = AddInputParameter2(command_date, "p_attrdefid",
                                                     IdParam, -1);

            #region string and complex attribute

            // remove the string and complex attributes
            foreach (var sAttr in aAttrValues)
            {
                // String and Enum records are removed through the generic procedure, like their
                // writes.
                if ((sAttr.ValueType != AttrValueType.String) && (sAttr.ValueType != AttrValueType.Enum))
                {
                    continue;
                }

                // get the type id
                var attrDefId = DbConversions.ParseIdOrThrow(sAttr.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                pId.Value = relid;
                pAttrDefId.Value = attrDefId;

                context.Name = sAttr.AttrDefId;
                command.ExecuteNonQuery();
            }

            #endregion

            #region integer attribute

            // remove the integer attributes
            foreach (var sAttr in aAttrValues)
            {
                // Bool records are removed through the integer procedure, matching where the set
                // method stored them.
                if ((sAttr.ValueType != AttrValueType.Integer) && (sAttr.ValueType != AttrValueType.Bool))
                {
                    continue;
                }

                // get the type id
                var attrDefId = DbConversions.ParseIdOrThrow(sAttr.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                pId_int.Value = relid;
                pAttrDefId_int.Value = attrDefId;

                // Recorded before execution so that an attribute-definition error can be reported
                // for this record.
                context.Name = sAttr.AttrDefId;
                command_int.ExecuteNonQuery();
            }

            #endregion

            #region real attribute

            // remove the real attributes
            foreach (var sAttr in aAttrValues)
            {
                if (sAttr.ValueType != AttrValueType.Real)
                {
                    continue;
                }

                // get the type id
                var attrDefId = DbConversions.ParseIdOrThrow(sAttr.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                pId_real.Value = relid;
                pAttrDefId_real.Value = attrDefId;

                context.Name = sAttr.AttrDefId;
                command_real.ExecuteNonQuery();
            }

            #endregion

            #region datetime attribute

            // remove the datetime attributes
            foreach (var sAttr in aAttrValues)
            {
                if (sAttr.ValueType != AttrValueType.DateTime)
                {
                    continue;
                }

                // get the type id
                var attrDefId = DbConversions.ParseIdOrThrow(sAttr.AttrDefId, ArgumentValidator.ReportInvalidAttrDefId);

                pId_date.Value = relid;
                pAttrDefId_date.Value = attrDefId;

                context.Name = sAttr.AttrDefId;
                command_date.ExecuteNonQuery();
            }

            #endregion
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
            // Failures are mapped the same way as in the set method: signature error code first,
            // then attribute-definition code, then the general handler.
            context.Error = ex;
            DbConversions.HandleOracleError(context.Error, ErrorCode20032, context.ReportSignature);
            DbConversions.HandleOracleError(context.Error, AttrDefErrorCode, context.ReportName);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally
        {
            ReleaseConnection(sqlConnection);
        }
    }

    /// <summary>
    /// Reads the bulk attribute blob for a relationship into a byte array. It does not call
    /// EnsureTransactionActive, and it leaves the output null when no row exists.
    /// </summary>
    public void RelationshipGetAttrBulk(string id, out byte[] aDbAttrBulk)
    {
        LogCallerIfDebugEnabled();

        // argument check
        ArgumentValidator.AssertArgumentNotNullOrEmpty("id", id, true);

        // The id must parse as a relationship id, otherwise ReportInvalidRelationshipId is used to
        // throw before any connection is taken.
        var relid = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidRelationshipId);

        // Assigned before the try, so the out parameter is defined even when the query finds
        // nothing.
        aDbAttrBulk = null;

        var sqlConnection = GetConnection();
        try
        {
            const string query = "SELECT ai.c_content FROM t_attrinst_r_bulk ai WHERE ai.c_relid = :p_relid";

            var command = CreateCommand2(sqlConnection);
            command.CommandText = query;
            AddInputParameter2(command, "p_relid", IdParam, relid);

            OpenConnection(sqlConnection);
            using (var attrReader = command.ExecuteReader())
            {
                // Only the first row is read; further rows for the same relationship id would be
                // ignored.
                if (attrReader.Read())
                {
                    var oBlob = attrReader.GetOracleBlob(0);
                    // The buffer is sized to the blob's full length, and the whole blob is read in
                    // one call starting at offset 0.
                    aDbAttrBulk = new byte[oBlob.Length];
                    oBlob.Read(aDbAttrBulk, 0, (int) oBlob.Length);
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
            // No failure context exists here, so every other error goes straight to the general
            // handler.
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            ReleaseConnection(sqlConnection);
        }
    }

    /// <summary>
    /// Replaces the relationship's bulk blob, or creates the row when none exists. A null array is
    /// rejected, but an empty array is passed on and stored as given.
    /// </summary>
    public void RelationshipSetAttrBulk(string id, byte[] aDbAttrBulk)
    {
        LogCallerIfDebugEnabled();

        #region argument check

        ArgumentValidator.AssertArgumentNotNullOrEmpty("id", id, true);
        ArgumentValidator.AssertArgumentNotNull("aDbAttrBulk", aDbAttrBulk);

        #endregion

        EnsureTransactionActive();

        var relid = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidRelationshipId);

        var sqlConnection = GetConnection();
        try
        {
            OpenConnection(sqlConnection);
            // An anonymous PL/SQL block performs the upsert: the UPDATE runs first, and only if
            // SQL%ROWCOUNT shows that no row matched does it INSERT. With no existing row for
            // relid 5, the update affects 0 rows and a new (5, blob) row is inserted.
            const string query = "BEGIN\n" +
                                 "    UPDATE t_attrinst_r_bulk SET c_content = :p_blob WHERE c_relid = :p_relid;\n" +
                                 "    IF SQL%ROWCOUNT = 0 THEN\n" +
                                 "        INSERT INTO t_attrinst_r_bulk (c_relid, c_content) VALUES (:p_relid, :p_blob);\n" +
                                 "    END IF;\n" +
                                 "END;";
            var command = CreateCommand2(sqlConnection);
            command.CommandText = query;
            AddInputParameter2(command, "p_relid", IdParam, relid);
            // The blob is bound with BlobParamType, and the same named parameter is used by both
            // the UPDATE and the INSERT.
            AddInputParameter2(command, "p_blob", BlobParamType, aDbAttrBulk);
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
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            ReleaseConnection(sqlConnection);
        }
    }

    /// <summary>
    /// Deletes the bulk blob row for a relationship within the active transaction. If no row
    /// exists, the DELETE affects zero rows, and the count is not checked.
    /// </summary>
    public void RelationshipRemoveAttrBulk(string id)
    {
        LogCallerIfDebugEnabled();

        #region argument check

        ArgumentValidator.AssertArgumentNotNullOrEmpty("id", id, true);

        #endregion

        EnsureTransactionActive();

        var relid = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidRelationshipId);

        var sqlConnection = GetConnection();
        try
        {
            const string query = "DELETE FROM t_attrinst_r_bulk WHERE c_relid = :p_relid";

            var command = CreateCommand2(sqlConnection);
            command.CommandText = query;
            // The relationship id is bound as a parameter instead of being placed into the SQL
            // text.
            AddInputParameter2(command, "p_relid", IdParam, relid);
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
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            ReleaseConnection(sqlConnection);
        }
    }

    #endregion
}
