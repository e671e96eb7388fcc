/*
 * Implements the query, number-range and shared-cache members of OracleDatabase, plus the
 * ICommandFactory helpers that build Oracle commands and parameters. Most members follow one
 * pattern. They validate arguments, take a connection from GetConnection, build a stored-procedure
 * or PL/SQL command with AddInputParameter2 and AddOutputParameter2, open the connection and
 * execute, then hand the connection back through ReleaseConnection in a finally block.
 * IceNetRuntimeException and DatabaseImplException pass through unchanged, and any other exception
 * goes to DbConversions for translation. Range create, update, delete and reset mark the current
 * transaction as having changed ranges. The two next-value methods check that mark first and then
 * work on their own short-lived connections built from connectionString.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory
{
  #region IDatabase interface
  /// <summary>
  /// Runs a compiled query by handing its ICompiledQueryImpl.Execute an open connection and this
  /// object, which also implements ICommandFactory, so the query can build commands through the
  /// factory members at the end of the class.
  /// </summary>
  public IQueryResult ExecuteQuery(
    IDatabaseRepository pRepository, 
    ICompiledQuery pQuery, 
    IQueryParameters pParameters)
  {
    LogCallerIfDebugEnabled();
    // The pre-commit action is run with Off and then On, in this order, before any connection is
    // taken.
    ExecutePreCommitAction(ToggleState.Off);
    ExecutePreCommitAction(ToggleState.On);

    IQueryResult r = null;
    ICompiledQueryImpl queryImpl = pQuery as ICompiledQueryImpl;
    // A query of any other implementation is rejected here, before a connection is taken, since
    // Execute is only reachable through ICompiledQueryImpl.
    if (null == queryImpl) ErrorLogger.ThrowDbImpl(null, "Compiled query does not implement ICompiledQueryImpl");

    OracleConnection connection = GetConnection();
    try
    {
      OpenConnection(connection);
      r = queryImpl.Execute(pRepository, connection, this, pParameters);
      logger.Debug("ExecuteQuery completed.");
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
      // Other failures are translated by DbConversions; if that handler returns instead of
      // throwing, r is still null when returned below.
      DbConversions.HandleDatabaseException(ex);
    }
    finally
    {
      // Runs on every path, including the rethrows above, so the connection from GetConnection is
      // handed back even when the query fails.
      ReleaseConnection(connection);
    }
    return r;
  }
  #endregion

  #region NumberRange support
  public void NumberRangeCreate(
    string  name, 
    string  displayName, 
    string  description, 
    long    minValue, 
    long    maxValue, 
    out string id)
  {
    // The fault keeps the range name in its Session field, so the ThrowSession callback passed to
    // the error handling below has the name at hand.
    SessionFault fault = new SessionFault();
    fault.Session = name;
    LogCallerIfDebugEnabled();
    ArgumentValidator.RequiredString("name", name, true);
    ArgumentValidator.RequiredString("displayName", displayName, true);
    ArgumentValidator.Required("description", description);
    EnsureTransactionActive();
    MarkTransactionNumberRangeUpdated();

    // id is assigned before the try so the out parameter holds a value even if the error handler
    // returns without throwing.
    id = "";
    OracleConnection oracleConnection = GetConnection();
    try
    {
      // Creation goes through the up_spdm_numberrange_create procedure, which hands the new range
      // id back in p_id.
      OracleCommand command = CreateProcedureCommand(oracleConnection, "spdm_procs.up_spdm_numberrange_create");
      AddInputParameter2(command, "p_name",     NameParam,        name);
      AddInputParameter2(command, "p_dispname", DisplayNameParam, displayName);
      AddInputParameter2(command, "p_descr",    DescriptionParam, description);
      AddInputParameter2(command, "p_minval",   Int64ParamType,   minValue);
      AddInputParameter2(command, "p_maxval",   Int64ParamType,   maxValue);
      OracleParameter idParam = AddOutputParameter2(command, "p_id", IdParam);

      OpenConnection(oracleConnection);
      command.ExecuteNonQuery();
      // The output is unboxed as int and formatted with the invariant culture, so an id of 12345
      // becomes "12345" with no group separator whatever the current locale.
      id = ((int)idParam.Value).ToString(CultureInfo.InvariantCulture);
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
      fault.Error = ex;
      // Errors are first offered to HandleOracleError with ErrorCode20071 and the fault's
      // ThrowSession callback; if that call returns, the generic handler on the next line takes
      // the error.
      DbConversions.HandleOracleError(fault.Error, ErrorCode20071, fault.ThrowSession);
      DbConversions.HandleDatabaseException(fault.Error);
    }
    finally
    {
      ReleaseConnection(oracleConnection);
    }
  }

  ///<exception cref="IceNetRuntimeException"> When error occured.</exception>
  public void NumberRangeUpdate(
    string  id, 
    string  name, 
    string  displayName, 
    string  description, 
    long    minValue, 
    long    maxValue)
  {
    // The id goes into Transaction and the name into Savepoint, so the error handling below can
    // route ErrorCode20072 to ThrowTransaction, which has the id, and ErrorCode20071 to
    // ThrowSavepoint, which has the name.
    TransactionFault fault = new TransactionFault();
    fault.Transaction = id;
    fault.Savepoint = name;
    LogCallerIfDebugEnabled();
    ArgumentValidator.RequiredString("id", id, true);
    ArgumentValidator.RequiredString("name", name, true);
    ArgumentValidator.RequiredString("displayName", displayName, true);
    ArgumentValidator.Required("description", description);
    EnsureTransactionActive();
    // Like the other range writers, this requires an active transaction and marks it, and the
    // next-value methods check that mark through VerifyTransactionNumberRangeNotUpdated.
    MarkTransactionNumberRangeUpdated();

    // The id is parsed before any connection is taken, with InvalidParameterValue handed in for
    // text that is not an id. The lookup by id below instead answers such text with not-found.
    int intValue = DbConversions.ParseIdOrThrow(id, ArgumentValidator.InvalidParameterValue);
    OracleConnection oracleConnection = GetConnection();
    try
    {
      OracleCommand command = CreateProcedureCommand(oracleConnection, "spdm_procs.up_spdm_numberrange_update");
      AddInputParameter2(command, "p_id",       IdParam,          intValue);
      AddInputParameter2(command, "p_name",     NameParam,        name);
      AddInputParameter2(command, "p_dispname", DisplayNameParam, displayName);
      AddInputParameter2(command, "p_descr",    DescriptionParam, description);
      AddInputParameter2(command, "p_minval",   Int64ParamType,   minValue);
      AddInputParameter2(command, "p_maxval",   Int64ParamType,   maxValue);

      OpenConnection(oracleConnection);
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
      fault.Error = ex;
      // Both codes are checked in turn, 20072 before 20071; the generic handler only sees the
      // error if both calls return.
      DbConversions.HandleOracleError(fault.Error, ErrorCode20072, fault.ThrowTransaction);
      DbConversions.HandleOracleError(fault.Error, ErrorCode20071, fault.ThrowSavepoint);
      DbConversions.HandleDatabaseException(fault.Error);
    }
    finally
    {
      ReleaseConnection(oracleConnection);
    }
  }

  /// <summary>
  /// Deletes a range by numeric id through up_spdm_numberrange_delete, under the same transaction
  /// rules and id parsing as NumberRangeUpdate.
  /// </summary>
  public void NumberRangeDelete(string id)
  {
    SchemaNameFault fault = new SchemaNameFault();
    // The id is kept in SchemaName so that an ErrorCode20072 error can be routed to
    // ThrowSchemaName with it.
    fault.SchemaName = id;
    LogCallerIfDebugEnabled();
    ArgumentValidator.RequiredString("id", id, true);
    EnsureTransactionActive();
    MarkTransactionNumberRangeUpdated();

    int intValue = DbConversions.ParseIdOrThrow(id, ArgumentValidator.InvalidParameterValue);
    OracleConnection oracleConnection = GetConnection();
    try
    {
      OracleCommand command = CreateProcedureCommand(oracleConnection, "spdm_procs.up_spdm_numberrange_delete");
      AddInputParameter2(command, "p_id",       IdParam,  intValue);

      OpenConnection(oracleConnection);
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
      fault.Error = ex;
      DbConversions.HandleOracleError(fault.Error, ErrorCode20072, fault.ThrowSchemaName);
      DbConversions.HandleDatabaseException(fault.Error);
    }
    finally
    {
      ReleaseConnection(oracleConnection);
    }
  }

  /// <summary>
  /// Resets a range through up_spdm_numberrange_reset; like the other writers it needs an active
  /// transaction and marks it as having changed ranges.
  /// </summary>
  public void NumberRangeReset(string id)
  {
    ObjectFault fault = new ObjectFault();
    // The id is kept in ObjectName for the ErrorCode20072 route in the catch block below.
    fault.ObjectName = id;
    LogCallerIfDebugEnabled();
    ArgumentValidator.RequiredString("id", id, true);
    EnsureTransactionActive();
    MarkTransactionNumberRangeUpdated();

    int intValue = DbConversions.ParseIdOrThrow(id, ArgumentValidator.InvalidParameterValue);
    OracleConnection oracleConnection = GetConnection();
    try
    {
      OracleCommand command = CreateProcedureCommand(oracleConnection, "spdm_procs.up_spdm_numberrange_reset");
      AddInputParameter2(command, "p_id",       IdParam,  intValue);

      OpenConnection(oracleConnection);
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
      fault.Error = ex;
      DbConversions.HandleOracleError(fault.Error, ErrorCode20072, fault.ThrowObjectName);
      DbConversions.HandleDatabaseException(fault.Error);
    }
    finally
    {
      ReleaseConnection(oracleConnection);
    }
  }


  ///<exception cref="IceNetRuntimeException"> When error occured.</exception>
  public void NumberRangeGetList(out NumberRangeRecord[] aNumberRanges)
  {
    LogCallerIfDebugEnabled();
    // Rows are gathered in a list and only turned into the out array after the connection is
    // released; with no rows the result is an empty array, not null.
    List<NumberRangeRecord> items = new List<NumberRangeRecord>();
    OracleConnection oracleConnection = GetConnection();
    try
    {
      OracleCommand command = CreateProcedureCommand(oracleConnection, "spdm_procs.up_spdm_numberrange_getlist");
      // The io_cursor output parameter returns a cursor, and ExecuteReader reads its rows. Columns
      // are then read by position: id, name, display name, description, min, max.
      AddOutputParameter2(command, "io_cursor", CursorParam);

      OpenConnection(oracleConnection);
      using (OracleDataReader dataReader = command.ExecuteReader())
      {
        while (dataReader.Read())
        {
          NumberRangeRecord record = new NumberRangeRecord();
          record.Id = dataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
          record.Name = dataReader.GetString(1);
          record.DisplayName = dataReader.GetString(2);
          // A NULL description becomes "", matching the detail lookups, so callers get an empty
          // string rather than null.
          record.Description = (dataReader.IsDBNull(3)) ? "" : dataReader.GetString(3);
          // Min and max are read as Int64 straight from the cursor, whereas the detail lookups
          // unbox their output parameters as decimal.
          record.MinValue = dataReader.GetInt64(4);
          record.MaxValue = dataReader.GetInt64(5);
          items.Add(record);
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
      ReleaseConnection(oracleConnection);
    }
    aNumberRanges = items.ToArray();
  }

  ///<exception cref="IceNetRuntimeException"> When error occured.</exception>
  public void NumberRangeGetDetailsById(
    string id, 
    out bool isFound, 
    out NumberRangeRecord sNumberRange)
  {
    LogCallerIfDebugEnabled();
    ArgumentValidator.RequiredString("id", id, true);

    // Defaults are set first, so an unparsable id, a missing range or a handled error all leave
    // isFound false with an empty record.
    isFound = false;
    sNumberRange = new NumberRangeRecord();

    int intValue;
    // Text that does not parse as an id cannot name a range, so the method returns not-found
    // without querying the database.
    if (!DbConversions.TryParseId(id, out intValue)) 
    {
      return;
    }

    OracleConnection oracleConnection = GetConnection();
    try
    {
      OracleCommand   command = CreateProcedureCommand(oracleConnection, "spdm_procs.up_spdm_numberrange_getdetail");
      OracleParameter pId     = AddInputParameter2 (command, "p_id",      IdParam,  intValue);
      OracleParameter pName   = AddOutputParameter2(command, "p_name",    NameParam);
      OracleParameter pDispN  = AddOutputParameter2(command, "p_dispname",DisplayNameParam);
      OracleParameter pDescr  = AddOutputParameter2(command, "p_descr",   DescriptionParam);
      OracleParameter pMinVal = AddOutputParameter2(command, "p_minval",  Int64ParamType);
      OracleParameter pMaxVal = AddOutputParameter2(command, "p_maxval",  Int64ParamType);

      OpenConnection(oracleConnection);
      command.ExecuteNonQuery();

      // A NULL p_name is taken as not-found; the other outputs are read only when it holds a
      // value.
      isFound = !Convert.IsDBNull(pName.Value);
      if(isFound)
      {
        // The id is formatted from the parsed int held by the input parameter, not copied from the
        // caller's string.
        sNumberRange.Id           = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
        sNumberRange.Name         = (string) pName.Value;
        sNumberRange.DisplayName  = (string) pDispN.Value;
        sNumberRange.Description  = Convert.IsDBNull(pDescr.Value) ? "" : (string) pDescr.Value;
        // The unboxing casts need the numeric outputs to arrive as boxed decimal. Convert.ToInt64
        // then rounds any fraction to the nearest integer with halves going to even, so 2.5
        // becomes 2, and throws OverflowException outside the long range.
        sNumberRange.MinValue     = Convert.ToInt64((decimal) pMinVal.Value);
        sNumberRange.MaxValue     = Convert.ToInt64((decimal) pMaxVal.Value);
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
      ReleaseConnection(oracleConnection);
    }
  }

  ///<exception cref="IceNetRuntimeException"> When error occured.</exception>
  public void NumberRangeGetDetailsByName(
    string name, 
    out bool isFound, 
    out NumberRangeRecord sNumberRange)
  {
    LogCallerIfDebugEnabled();
    ArgumentValidator.RequiredString("name", name, true);

    // Same defaults as the lookup by id; here the name is the input and the id comes back as an
    // output.
    isFound = false;
    sNumberRange = new NumberRangeRecord();

    OracleConnection oracleConnection = GetConnection();
    try
    {
      OracleCommand   command = CreateProcedureCommand(oracleConnection, "spdm_procs.up_spdm_numberrange_getdtl_bn");
      OracleParameter pId     = AddOutputParameter2(command, "p_id",      IdParam);
      OracleParameter pName   = AddInputParameter2 (command, "p_name",    NameParam, name);
      OracleParameter pDispN  = AddOutputParameter2(command, "p_dispname",DisplayNameParam);
      OracleParameter pDescr  = AddOutputParameter2(command, "p_descr",   DescriptionParam);
      OracleParameter pMinVal = AddOutputParameter2(command, "p_minval",  Int64ParamType);
      OracleParameter pMaxVal = AddOutputParameter2(command, "p_maxval",  Int64ParamType);

      OpenConnection(oracleConnection);
      command.ExecuteNonQuery();

      // A NULL p_id marks not-found, mirroring the p_name check in the lookup by id.
      isFound = !Convert.IsDBNull(pId.Value);
      if(isFound)
      {
        sNumberRange.Id           = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
        // Name is read back from the input parameter, so it is the caller's string as passed.
        sNumberRange.Name         = (string) pName.Value;
        sNumberRange.DisplayName  = (string) pDispN.Value;
        sNumberRange.Description  = Convert.IsDBNull(pDescr.Value) ? "" : (string) pDescr.Value;
        sNumberRange.MinValue     = Convert.ToInt64((decimal) pMinVal.Value);
        sNumberRange.MaxValue     = Convert.ToInt64((decimal) pMaxVal.Value);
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
      ReleaseConnection(oracleConnection);
    }
  }

  ///<exception cref="IceNetRuntimeException"> When error occured.</exception>
  public void NumberRangeGetNextValuePreview(
    string id, 
    out long nextValuePreview)
  {
    LogCallerIfDebugEnabled();
    ArgumentValidator.RequiredString("id", id, true);
    // Checked before any work. The counter below is read on a separate connection, which as its
    // own Oracle session cannot see range changes that this transaction has not yet committed.
    VerifyTransactionNumberRangeNotUpdated();

    nextValuePreview = -1;
    int intValue = DbConversions.ParseIdOrThrow(id, ArgumentValidator.InvalidParameterValue);
    try
    {
      logger.Debug("Create separate NumberRanges database connection...");
      // A new connection built from connectionString and disposed by the using block, rather than
      // the shared one from GetConnection.
      using (OracleConnection connection = new OracleConnection(connectionString))
      {
        using (OracleCommand command = new OracleCommand())
        {
          command.Connection  = connection;
          // A positive SessionId is applied as the command timeout in seconds; otherwise the
          // provider's default stays.
          if(SessionId > 0) 
          {
            command.CommandTimeout = SessionId;
          }

          // Reads c_nextval without a lock and without changing it, so the value is only a
          // preview: two previews can return the same number, and another caller can take it
          // first. A missing row becomes a NULL output instead of an error.
          command.CommandText = "DECLARE\n  l_nextval NUMBER;\nBEGIN\n  SELECT c_nextval INTO l_nextval FROM t_numberrange_ctr WHERE c_id = :p_id;\n  :p_nextval := l_nextval;\nEXCEPTION\n  WHEN no_data_found THEN\n    :p_nextval := NULL;\n  WHEN OTHERS THEN\n    RAISE;\nEND;";

          OracleParameter prmId      = AddInputParameter2 (command, ":p_id",      IdParam,  intValue);
          OracleParameter prmNextVal = AddOutputParameter2(command, ":p_nextval", Int64ParamType);

          connection.Open();
          command.ExecuteNonQuery();
          // A NULL output means there is no counter row for the id, which is reported as an
          // invalid parameter value.
          if (Convert.IsDBNull(prmNextVal.Value))
          {
            ArgumentValidator.InvalidParameterValue(null, id);
          }
          nextValuePreview = Convert.ToInt64((decimal) prmNextVal.Value);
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
  }

  ///<exception cref="IceNetRuntimeException"> When error occured.</exception>
  public void NumberRangeGetNextValue(
    string id, 
    int    blockSize, 
    out long   nextValue)
  {
    LogCallerIfDebugEnabled();
    ArgumentValidator.RequiredString("id", id, true);
    // Same order as the preview: the transaction mark is checked before the separate connection is
    // opened.
    VerifyTransactionNumberRangeNotUpdated();

    // -1 stays in nextValue if the error handler returns without throwing.
    nextValue = -1;
    int intValue = DbConversions.ParseIdOrThrow(id, ArgumentValidator.InvalidParameterValue);
    try
    {
      logger.Debug("Create separate NumberRanges database connection...");
      using (OracleConnection connection = new OracleConnection(connectionString))
      {
        connection.Open();
        // The counter change runs in its own local transaction on this connection, so it commits
        // on its own and is not undone if the caller's transaction later rolls back.
        using (OracleTransaction oracleTransaction = connection.BeginTransaction())
        {
          OracleCommand command        = new OracleCommand();
          command.Connection           = connection;
          command.Transaction          = oracleTransaction;
          if(SessionId > 0) 
          {
            command.CommandTimeout = SessionId;
          }

          // SELECT ... FOR UPDATE locks the counter row until commit, so concurrent callers wait
          // for each other and, with a positive blockSize, each gets its own block. The value
          // returned is the one before the increment: with c_nextval 100 and blockSize 10 the
          // caller gets 100, may use 100 to 109, and the row holds 110 afterwards.
          command.CommandText = "DECLARE\n  l_nextval NUMBER;\nBEGIN\n  SELECT c_nextval INTO l_nextval FROM t_numberrange_ctr WHERE c_id = :p_id FOR UPDATE;\n  UPDATE t_numberrange_ctr SET c_nextval = c_nextval + :p_blocksize WHERE c_id = :p_id;\n  :p_nextval := l_nextval;\nEXCEPTION\n  WHEN no_data_found THEN\n    :p_nextval := NULL;\n  WHEN OTHERS THEN\n    RAISE;\nEND;";

          OracleParameter prmId        = AddInputParameter2 (command, "@id",        IdParam,        intValue);
          OracleParameter prmBlockSize = AddInputParameter2 (command, "@blocksize", CountParamType, blockSize);
          OracleParameter prmNextVal   = AddOutputParameter2(command, "@nextval",   Int64ParamType);

          command.ExecuteNonQuery();
          // As in the preview, a NULL output means no counter row exists for the id; the commit
          // below is only reached after a value has been read.
          if (Convert.IsDBNull(prmNextVal.Value))
          {
            ArgumentValidator.InvalidParameterValue(null, id);
          }
          nextValue = Convert.ToInt64((decimal) prmNextVal.Value);
          // Committing releases the row lock; leaving the using block without reaching this line
          // disposes the transaction uncommitted.
          oracleTransaction.Commit();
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
  }
  #endregion

  #region Common cache
  ///<exception cref="IceNetRuntimeException"> When error occured.</exception>
  public void CommonCacheDataSet(
    string   key, 
    DateTime expiration, 
    byte[]   data)
  {
    LogCallerIfDebugEnabled();
    ArgumentValidator.RequiredString("key", key, true);
    // The key must pass RequiredString and the data must pass Required before any connection is
    // taken.
    ArgumentValidator.Required("data", data);

    OracleConnection oracleConnection = GetConnection();
    try
    {
      OracleCommand command = CreateCommand2(oracleConnection);
      // Insert-or-update: the INSERT is tried first, and when it raises DUP_VAL_ON_INDEX the
      // existing row for the key gets the new expiration and data. That exception comes only from
      // a unique constraint or index, so the update branch depends on one covering c_key.
      command.CommandText = "BEGIN\n    INSERT INTO t_common_cache (c_key, c_expiration, c_data)\n    VALUES (:p_key, :p_expiration, :p_data);\nEXCEPTION\n    WHEN DUP_VAL_ON_INDEX THEN\n        UPDATE t_common_cache\n        SET    c_expiration = :p_expiration,\n               c_data       = :p_data\n        WHERE  c_key        = :p_key;\nEND;";

      AddInputParameter2(command, "p_key",        AliasIdParameter, key);
      AddInputParameter2(command, "p_expiration", DateValueParam,   expiration);
      AddInputParameter2(command, "p_data",       BlobParamType,    data);

      OpenConnection(oracleConnection);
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
      ReleaseConnection(oracleConnection);
    }
  }

  ///<exception cref="IceNetRuntimeException"> When error occured.</exception>
  public void CommonCacheDataGet(
    string   key, 
    out bool isFound, 
    out DateTime expiration, 
    out byte[]   data)
  {
    LogCallerIfDebugEnabled();
    ArgumentValidator.RequiredString("key", key, true);

    // Defaults hold when no row matches: isFound false, expiration DateConverter.MinValue and data
    // null.
    isFound    = false;
    expiration = DateConverter.MinValue;
    data       = null;

    OracleConnection oracleConnection = GetConnection();
    try
    {
      OracleCommand command = CreateCommand2(oracleConnection);
      command.CommandText = "SELECT c_expiration, c_data FROM t_common_cache where c_key = :p_key";
      AddInputParameter2(command, "p_key",  AliasIdParameter, key);

      OpenConnection(oracleConnection);
      using (OracleDataReader    dataReader = command.ExecuteReader())
      {
        // Only the first matching row is read, and its expiration passes through
        // DateConverter.Normalize before being returned.
        if (dataReader.Read())
        {
          isFound    = true;
          expiration = DateConverter.Normalize(dataReader.GetDateTime(0));
          OracleBlob blob = dataReader.GetOracleBlob(1);
          // The buffer is sized from the BLOB length and filled in one Read; a zero-length BLOB
          // yields an empty array, not null.
          data = new byte[blob.Length];
          blob.Read(data, 0, (int)blob.Length);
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
      ReleaseConnection(oracleConnection);
    }
  }

  ///<exception cref="IceNetRuntimeException"> When error occured.</exception>
  public void CommonCacheDataDelete(string key)
  {
    LogCallerIfDebugEnabled();
    ArgumentValidator.RequiredString("key", key, true);

    OracleConnection oracleConnection = GetConnection();
    try
    {
      OracleCommand command = CreateCommand2(oracleConnection);
      // Deleting a key that is not present affects no rows and raises no error.
      command.CommandText = "DELETE FROM t_common_cache where c_key = :p_key";
      AddInputParameter2(command, "p_key",  AliasIdParameter, key);
      OpenConnection(oracleConnection);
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
      ReleaseConnection(oracleConnection);
    }
  }

  ///<exception cref="IceNetRuntimeException"> When error occured.</exception>
  public void CommonCacheDataClean(DateTime expiration)
  {
    LogCallerIfDebugEnabled();
    OracleConnection oracleConnection = GetConnection();
    try
    {
      OracleCommand command = CreateCommand2(oracleConnection);
      // Only strictly earlier expirations are removed: cleaning with 12:00 deletes an entry
      // expiring at 11:59 but keeps one expiring exactly at 12:00.
      command.CommandText = "DELETE FROM t_common_cache where c_expiration < :p_expiration";
      AddInputParameter2(command, "p_expiration",  DateValueParam, expiration);
      OpenConnection(oracleConnection);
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
      ReleaseConnection(oracleConnection);
    }
  }
  #endregion

  #region Implementation of SPJET base interface
  public IDbCommand CreateCommand(IDbConnection pConnection)
  {
    // The cast means any IDbConnection other than an OracleConnection fails with
    // InvalidCastException before CreateCommand2 runs.
    return CreateCommand2((OracleConnection)pConnection);
  }

  public System.Data.Common.DbParameter AddInputParameter(
    IDbCommand    pCommand, 
    string        name, 
    ParameterType type, 
    int           size, 
    object        value)
  {
    // The parameter is built by CreateOracleParameter from the command, name, type and size; only
    // the value is set here.
    System.Data.Common.DbParameter dbParam = CreateOracleParameter(pCommand, name, type, size);
    dbParam.Value = value;
    return dbParam;
  }

  ///<summary>Create Oracle set parameter
  ///</summary>
  /// <param name="name">Parameter's name.</param>
  /// <param name="type">Parameter's type: only VarChar and NVarChar values are allowed.</param>
  /// <param name="isCaseSensitive">Tells is smth case sensitive or not.</param>
  /// <param name="values">Values to be inserted into database.</param>
  ///<returns>Created parameter.</returns>
  ///<exception cref="IceNetRuntimeException"> When error occured.</exception>
  public System.Data.Common.DbParameter AddInputSetParameter(
    string     queryName, 
    IDbCommand pCommand, 
    string     name, 
    ParameterType type,
    bool       isCaseSensitive,
    string[]   values)
  {
    // The parameter is added to the command's collection first and then configured; only String
    // and NString map to Oracle types, and any other type goes to ThrowDbImpl.
    OracleParameter dbParam = (pCommand as OracleCommand).Parameters.Add(new OracleParameter());
    dbParam.ParameterName   = name;
    if(type == ParameterType.String)
    {
      dbParam.OracleDbType = OracleDbType.Varchar2;
    }
    else if(type == ParameterType.NString)
    {
      dbParam.OracleDbType = OracleDbType.NVarchar2;
    }
    else
    {
      ErrorLogger.ThrowDbImpl(null, "CDatabaseImpl.AddInputSetParameter type mismatch. Only [VarChar] and [NVarChar] allowed.");
    }
    dbParam.Direction    = ParameterDirection.Input;
    // Bound as a PL/SQL associative array, so the statement receives the whole string array
    // through one parameter.
    dbParam.CollectionType = OracleCollectionType.PLSQLAssociativeArray;
    dbParam.Value          = values;
    // An empty array is swapped for a one-element array holding OracleString.Null, so zero values
    // bind as a single NULL element instead of an empty collection.
    if (values.Length == 0) 
    {
      dbParam.Value        = new OracleString[]{ OracleString.Null };
    }
    return dbParam;
  }

  public System.Data.Common.DbParameter AddInputSetParameter(
    string     queryName, 
    IDbCommand pCommand, 
    string     name, 
    int[]      values)
  {
    // Same associative-array binding for integers, with Int32 elements, size 0 and input direction
    // set in the constructor.
    OracleParameter dbParam = (pCommand as OracleCommand).Parameters.Add(new OracleParameter(
      name,
      OracleDbType.Int32,
      0,
      ParameterDirection.Input)
    {
      CollectionType = OracleCollectionType.PLSQLAssociativeArray,
      Value          = values
    });
    // Empty input is likewise bound as one NULL element, here OracleDecimal.Null.
    if (values.Length == 0) 
    {
      dbParam.Value = new OracleDecimal[]{ OracleDecimal.Null};
    }
    return dbParam;
  }

  public System.Data.Common.DbParameter AddOutputParameter(
    IDbCommand    pCommand, 
    string        name, 
    ParameterType type, 
    int           size)
  {
    // Built the same way as an input parameter and then switched to Output; no value is set.
    OracleParameter dbParam = CreateOracleParameter(pCommand, name, type, size);
    dbParam.Direction = ParameterDirection.Output;
    // OracleDbTypeEx is set to the same type so the provider returns the output Value as the
    // matching .NET type rather than an Oracle-specific type.
    dbParam.OracleDbTypeEx = dbParam.OracleDbType;
    return dbParam;
  }
  #endregion
}
