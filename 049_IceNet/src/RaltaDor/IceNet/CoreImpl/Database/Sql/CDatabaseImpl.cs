/*
 * Implements SQL Server storage for number ranges and their counters, a key-to-bytes cache table,
 * and the ICommandFactory helpers that build typed, table-valued and output parameters. Most
 * operations follow one sequence: EnterFunc, argument asserts, optional access checks, GetDbConn,
 * build the command and parameters, FinishAndExecute, execute, then DeferDbConn in a finally
 * block. The two counter methods instead open their own SqlConnection from wqydlx and never touch
 * GetDbConn or DeferDbConn. In every method, IceNetRuntimeException and DatabaseImplException are
 * rethrown unchanged. Any other exception goes first through SqlUtil.MapError, where error codes
 * apply, and then to SqlUtil.HandleError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Text;

using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;


using Microsoft.Data.SqlClient;
using Microsoft.Data.SqlClient.Server;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
  public partial class SqlDatabase : IDatabase, ICommandFactory
  {


    /// <summary>
    /// Creates a number range through a stored procedure and returns the new key as a string
    /// through the out id. Both write and admin access are checked before a connection is taken.
    /// </summary>
    public void NumberRangeCreate(string name, string displayName, string description, long minValue, long maxValue, out string id)
    {
      EnterFunc();

      //Check for empty string.
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("name", name, true);
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("displayName", displayName, true);
      TraceCtrl.ASSERT_NONNULL("description", description);

      CheckWriteAccess();
      CheckAdminAccess();

      // The out parameter must be assigned on every path. If the error handlers in the catch block
      // return instead of throwing, the caller receives this empty id.
      id = "";

      SqlConnection vConn = GetDbConn();

      try
      {
        // Every parameter is added before FinishAndExecute and before execution. The @id output is
        // only readable after ExecuteNonQuery has run.
        SqlCommand vCmd = CreateCommand(vConn, "up_spdm_numberrange_create");
        AddInputParameter(vCmd, "@name", wqydme, name);
        AddInputParameter(vCmd, "@dispname", wqydmf, displayName);
        AddInputParameter(vCmd, "@descr", wqydmh, description);
        AddInputParameter(vCmd, "@minval", wqydng, minValue);
        AddInputParameter(vCmd, "@maxval", wqydng, maxValue);
        SqlParameter pIdParam = AddOutputParameter(vCmd, "@id", wqydmd);

        FinishAndExecute(vConn);

        // After execution the int @id output is formatted with the invariant culture, so a
        // generated key 42 becomes "42" whatever the thread culture is.
        vCmd.ExecuteNonQuery();

        //Conversion from Int to String (id)
        id = ((int)pIdParam.Value).ToString(CultureInfo.InvariantCulture);

      }
      catch (IceNetRuntimeException)
      {
        // A bare throw rethrows the exception with its stack trace intact. It stops the general
        // catch below from wrapping or mapping an exception that has already been classified.
        throw;
      }
      catch (DatabaseImplException)  // Already handled within called method, but still RE-THROW !
      {
        throw;
      }
      catch (Exception e)
      {
        // The lambda only runs if MapError chooses to invoke it for this code. If MapError
        // returns, HandleError receives the same exception.
        SqlUtil.MapError(e, "PDTX_INS_NMBRG_AEX", () => RaiseNumberRangeExists(e, name));    // API:SQL execution alert !
        SqlUtil.HandleError(e);
      }
      finally
      {
        DeferDbConn(vConn);
      }
    }

    /// <summary>
    /// Updates every field of an existing range, which is identified by its string id.
    /// </summary>
    public void NumberRangeUpdate(string id, string name, string displayName, string description, long minValue, long maxValue)
    {
      EnterFunc();

      //Check for empty string.
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("id", id, true);
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("name", name, true);
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("displayName", displayName, true);
      TraceCtrl.ASSERT_NONNULL("description", description);

      CheckWriteAccess();
      CheckAdminAccess();

      //Conversion from String to Int
      int vNrId = SqlUtil.ParseInt(id, TraceCtrl.RAISE_CFGFAIL);

      // The id is parsed before a connection is taken, so a non-numeric id is raised through
      // RAISE_CFGFAIL without ever acquiring a connection.
      SqlConnection vConn = GetDbConn();

      try
      {
        SqlCommand vCmd = CreateCommand(vConn, "up_spdm_numberrange_update");
        AddInputParameter(vCmd, "@id", wqydmd, vNrId);
        AddInputParameter(vCmd, "@name", wqydme, name);
        AddInputParameter(vCmd, "@dispname", wqydmf, displayName);
        AddInputParameter(vCmd, "@descr", wqydmh, description);
        AddInputParameter(vCmd, "@minval", wqydng, minValue);
        AddInputParameter(vCmd, "@maxval", wqydng, maxValue);

        FinishAndExecute(vConn);

        vCmd.ExecuteNonQuery();

      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)  // Already handled within called method, but still RE-THROW !
      {
        throw;
      }
      catch (Exception e)
      {
        // The two mappings run in order. The not-found code is checked first, then the
        // already-exists code, which covers renaming onto a name another range already uses.
        SqlUtil.MapError(e, "PDTX_INS_NMBRG_NEX", () => RaiseNumberRangeNotFound(e, id));    // API:SQL execution exception !
        SqlUtil.MapError(e, "PDTX_INS_NMBRG_AEX", () => RaiseNumberRangeExists(e, name));    // API:SQL execution alert !
        SqlUtil.HandleError(e);
      }
      finally
      {
        DeferDbConn(vConn);
      }
    }

    /// <summary>
    /// Deletes the range whose id is given. A non-numeric id is raised while parsing, and a
    /// not-found code is mapped to RaiseNumberRangeNotFound.
    /// </summary>
    public void NumberRangeDelete(string id)
    {
      EnterFunc();

      //Check for empty string.
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("id", id, true);

      CheckWriteAccess();
      CheckAdminAccess();

      //Conversion from String to Int
      int vNrId = SqlUtil.ParseInt(id, TraceCtrl.RAISE_CFGFAIL);

      SqlConnection vConn = GetDbConn();

      try
      {
        SqlCommand vCmd = CreateCommand(vConn, "up_spdm_numberrange_delete");
        AddInputParameter(vCmd, "@id", wqydmd, vNrId);

        FinishAndExecute(vConn);

        vCmd.ExecuteNonQuery();

      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)  // Already handled within called method, but still RE-THROW !
      {
        throw;
      }
      catch (Exception e)
      {
        SqlUtil.MapError(e, "PDTX_INS_NMBRG_NEX", () => RaiseNumberRangeNotFound(e, id));    // API:SQL execution exception !
        SqlUtil.HandleError(e);
      }
      finally
      {
        DeferDbConn(vConn);
      }
    }

    /// <summary>
    /// Resets a range through its own stored procedure, using the same validation, access checks
    /// and not-found mapping as delete.
    /// </summary>
    public void NumberRangeReset(string id)
    {
      EnterFunc();

      //Check for empty string.
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("id", id, true);

      CheckWriteAccess();
      CheckAdminAccess();

      //Conversion from String to Int
      int vNrId = SqlUtil.ParseInt(id, TraceCtrl.RAISE_CFGFAIL);

      SqlConnection vConn = GetDbConn();

      try
      {
        SqlCommand vCmd = CreateCommand(vConn, "up_spdm_numberrange_reset");
        AddInputParameter(vCmd, "@id", wqydmd, vNrId);

        FinishAndExecute(vConn);

        vCmd.ExecuteNonQuery();

      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)  // Already handled within called method, but still RE-THROW !
      {
        throw;
      }
      catch (Exception e)
      {
        SqlUtil.MapError(e, "PDTX_INS_NMBRG_NEX", () => RaiseNumberRangeNotFound(e, id));    // API:SQL execution exception !
        SqlUtil.HandleError(e);
      }
      finally
      {
        DeferDbConn(vConn);
      }
    }

    /// <summary>
    /// Lists every number range. Unlike the write operations, it checks neither write nor admin
    /// access.
    /// </summary>
    public void NumberRangeGetList(out NumberRangeRecord[] aNumberRanges)
    {
      EnterFunc();

      // The list is declared outside the try block because the out array is built from it only
      // after the finally block has run.
      List<NumberRangeRecord> nbrRangeList = new();

      SqlConnection vConn = GetDbConn();

      try
      {
        SqlCommand vCmd = CreateCommand(vConn, "up_spdm_numberrange_getlist");

        FinishAndExecute(vConn);

        using (SqlDataReader vReader = vCmd.ExecuteReader())
        {
          // Parse results and collect them in a list
          while (vReader.Read())
          {
            NumberRangeRecord vNumberRangesListEntry = default;
            // Columns are read by fixed ordinal: id, name, display name, description, min, max.
            // The procedure's result set must keep this order and these types, or the typed
            // getters throw.
            vNumberRangesListEntry.Id = vReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            vNumberRangesListEntry.Name = vReader.GetString(1);
            vNumberRangesListEntry.DisplayName = vReader.GetString(2);
            vNumberRangesListEntry.Description = vReader.GetString(3);
            vNumberRangesListEntry.MinValue = vReader.GetInt64(4);
            vNumberRangesListEntry.MaxValue = vReader.GetInt64(5);
            nbrRangeList.Add(vNumberRangesListEntry);
          }
        }
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)  // Already handled within called method, but still RE-THROW !
      {
        throw;
      }
      catch (Exception e)
      {
        SqlUtil.HandleError(e);
      }
      finally
      {
        DeferDbConn(vConn);
      }

      // Any rows read before an error that HandleError does not rethrow are still returned in the
      // array.
      aNumberRanges = nbrRangeList.ToArray();
    }

    /// <summary>
    /// Looks up one range by id. A well-formed id with no matching row yields isFound false and an
    /// empty record rather than an error.
    /// </summary>
    public void NumberRangeGetDetailsById(string id, out bool isFound, out NumberRangeRecord sNumberRange)
    {
      EnterFunc();

      //Check for empty string.
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("id", id, true);

      //Init
      isFound = false;
      sNumberRange = new();

      //Conversion from String to Int
      if (!SqlUtil.TryParseInt(id, out int vNrId))
        return;

      SqlConnection vConn = GetDbConn();

      try
      {
        SqlCommand vCmd = CreateCommand(vConn, "up_spdm_numberrange_getdetail");
        SqlParameter pIdParam = AddInputParameter(vCmd, "@id", wqydmd, vNrId);
        SqlParameter pNameParam = AddOutputParameter(vCmd, "@name", wqydme);
        SqlParameter pDispNameParam = AddOutputParameter(vCmd, "@dispname", wqydmf);
        SqlParameter pDescrParam = AddOutputParameter(vCmd, "@descr", wqydmh);
        SqlParameter pMinValueParam = AddOutputParameter(vCmd, "@minval", wqydng);
        SqlParameter pMaxValueParam = AddOutputParameter(vCmd, "@maxval", wqydng);

        FinishAndExecute(vConn);

        vCmd.ExecuteNonQuery();

        // The procedure signals "no row" by leaving @name as DBNull. Every other output is read
        // only when a row was found.
        isFound = !Convert.IsDBNull(pNameParam.Value);

        if (isFound)
        {
          // The id is read back from the input parameter, so it matches the parsed vNrId formatted
          // with the invariant culture.
          sNumberRange.Id = ((int)pIdParam.Value).ToString(CultureInfo.InvariantCulture);
          sNumberRange.Name = (string)pNameParam.Value;
          sNumberRange.DisplayName = (string)pDispNameParam.Value;
          sNumberRange.Description = (string)pDescrParam.Value;
          sNumberRange.MinValue = (long)pMinValueParam.Value;
          sNumberRange.MaxValue = (long)pMaxValueParam.Value;
        }
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)  // Already handled within called method, but still RE-THROW !
      {
        throw;
      }
      catch (Exception e)
      {
        SqlUtil.HandleError(e);
      }
      finally
      {
        DeferDbConn(vConn);
      }
    }

    /// <summary>
    /// Looks up one range by its unique name, with the same output-parameter contract as the id
    /// lookup.
    /// </summary>
    public void NumberRangeGetDetailsByName(string name, out bool isFound, out NumberRangeRecord sNumberRange)
    {
      EnterFunc();

      //Check for empty string.
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("name", name, true);

      //Init
      isFound = false;
      sNumberRange = new();

      SqlConnection vConn = GetDbConn();

      try
      {
        SqlCommand vCmd = CreateCommand(vConn, "up_spdm_numberrange_getdetail_byname");
        SqlParameter pIdParam = AddOutputParameter(vCmd, "@id", wqydmd);
        SqlParameter pNameParam = AddInputParameter(vCmd, "@name", wqydme, name);
        SqlParameter pDispNameParam = AddOutputParameter(vCmd, "@dispname", wqydmf);
        SqlParameter pDescrParam = AddOutputParameter(vCmd, "@descr", wqydmh);
        SqlParameter pMinValueParam = AddOutputParameter(vCmd, "@minval", wqydng);
        SqlParameter pMaxValueParam = AddOutputParameter(vCmd, "@maxval", wqydng);

        FinishAndExecute(vConn);

        vCmd.ExecuteNonQuery();

        // Here the @id output decides whether a row was found, because @name is an input.
        isFound = !Convert.IsDBNull(pIdParam.Value);

        if (isFound)
        {
          sNumberRange.Id = ((int)pIdParam.Value).ToString(CultureInfo.InvariantCulture);
          // The name is taken from the input parameter's value, which is the caller's own
          // argument.
          sNumberRange.Name = (string)pNameParam.Value;
          sNumberRange.DisplayName = (string)pDispNameParam.Value;
          sNumberRange.Description = (string)pDescrParam.Value;
          sNumberRange.MinValue = (long)pMinValueParam.Value;
          sNumberRange.MaxValue = (long)pMaxValueParam.Value;
        }
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)  // Already handled within called method, but still RE-THROW !
      {
        throw;
      }
      catch (Exception e)
      {
        SqlUtil.HandleError(e);
      }
      finally
      {
        DeferDbConn(vConn);
      }
    }

    /// <summary>
    /// Reads the counter's next value without advancing it. It needs only counter access and runs
    /// on a dedicated connection with no transaction.
    /// </summary>
    public void NumberRangeGetNextValuePreview(string id, out long nextValuePreview)
    {
      EnterFunc();

      //Check for empty string.
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("id", id, true);

      CheckCounterAccess();

      //Initialize
      nextValuePreview = -1;

      //Conversion from String to Int
      int vId = SqlUtil.ParseInt(id, TraceCtrl.RAISE_CFGFAIL);

      try
      {
        // The connection is built directly from wqydlx and disposed by the using block; it does
        // not pass through GetDbConn or DeferDbConn.
        wqydmc.Debug("Create separate NumberRanges database connection...");

        using (SqlConnection vConnection = new SqlConnection(wqydlx))
        {
          using (SqlCommand vCmd = new SqlCommand())
          {
            vCmd.Connection = vConnection;
            // A timeout is set only when wqydma is positive; otherwise SqlCommand keeps its
            // default of 30 seconds.
            if (wqydma > 0)
              vCmd.CommandTimeout = wqydma;

            // A plain SELECT takes no update lock, so the value may be handed out by a concurrent
            // NumberRangeGetNextValue before the caller acts on it.
            vCmd.CommandText = "SELECT @nextval = c_nextval FROM t_numberrange_ctr WHERE c_id = @id";

            AddInputParameter(vCmd, "@id", wqydmd, vId);
            SqlParameter vNextValParameter = AddOutputParameter(vCmd, "@nextval", wqydng);

            vConnection.Open();

            vCmd.ExecuteNonQuery();

            // A DBNull output means no counter row exists for this id, which is raised as a
            // missing number range.
            if (Convert.IsDBNull(vNextValParameter.Value))
            {
              TraceCtrl.RAISE_CFGFAIL(null, id);
            }

            // Reached only when a value came back, because the branch above raises for DBNull.
            nextValuePreview = (long)vNextValParameter.Value;
          }
        }
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)  // Already handled within called method, but still RE-THROW !
      {
        throw;
      }
      catch (Exception e)
      {
        SqlUtil.HandleError(e);
      }
    }

    /// <summary>
    /// Reserves a block of blockSize consecutive values from a counter and returns the first one.
    /// Reading and advancing happen in one UPDATE inside a transaction on a dedicated connection.
    /// </summary>
    public void NumberRangeGetNextValue(string id, int blockSize, out long nextValue)
    {
      EnterFunc();

      //Check for empty string.
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("id", id, true);

      CheckCounterAccess();

      //Initialize
      nextValue = -1;

      //Conversion from String to Int
      int vId = SqlUtil.ParseInt(id, TraceCtrl.RAISE_CFGFAIL);

      try
      {
        wqydmc.Debug("Create separate NumberRanges database connection...");

        using (SqlConnection vConnection = new SqlConnection(wqydlx))
        {
          // The connection is opened before BeginTransaction because a transaction can only start
          // on an open connection.
          vConnection.Open();

          using (SqlTransaction vTransaction = vConnection.BeginTransaction())
          {
            SqlCommand vCmd = new();
            vCmd.Connection = vConnection;
            vCmd.Transaction = vTransaction;
            if (wqydma > 0)
              vCmd.CommandTimeout = wqydma;

            // In SQL Server, column references on the right side of SET use the row's values from
            // before the update. If c_nextval is 100 and blockSize is 10, @nextval becomes 100,
            // the row becomes 110, and the caller owns 100 to 109. A blockSize of 0 returns 100
            // and leaves the row unchanged. READCOMMITTEDLOCK forces a locking read even when row
            // versioning is enabled.
            vCmd.CommandText = "UPDATE t_numberrange_ctr WITH (READCOMMITTEDLOCK)\n" +
                               "SET @nextval  = c_nextval,\n" +
                               "    c_nextval = c_nextval + @blocksize\n" +
                               "WHERE c_id = @id";


            AddInputParameter(vCmd, "@id", wqydmd, vId);
            AddInputParameter(vCmd, "@blocksize", wqydnn, blockSize);
            SqlParameter vNextValParameter = AddOutputParameter(vCmd, "@nextval", wqydng);

            // Zero affected rows means no counter row exists for this id; that is raised as a
            // missing number range rather than returning the initial -1.
            if (vCmd.ExecuteNonQuery() == 0)
            {
              // If this throws, the using block disposes the transaction without Commit, and
              // SqlTransaction rolls back an uncommitted transaction on dispose.
              TraceCtrl.RAISE_CFGFAIL(null, id);
            }

            nextValue = (long)vNextValParameter.Value;

            // Commit runs only after the output has been read. Until then the row lock holds off
            // other callers reserving from the same counter.
            vTransaction.Commit();
          }
        }
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)  // Already handled within called method, but still RE-THROW !
      {
        throw;
      }
      catch (Exception e)
      {
        SqlUtil.HandleError(e);
      }
    }


    /// <summary>
    /// Stores data under key and overwrites any existing entry's expiration and data. This and the
    /// other cache methods perform no access checks.
    /// </summary>
    public void CommonCacheDataSet(string key, DateTime expiration, byte[] data)
    {
      EnterFunc();

      //Check for empty string.
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("key", key, true);

      TraceCtrl.ASSERT_NONNULL("data", data);

      SqlConnection vConnection = GetDbConn();

      try
      {
        SqlCommand vDbCommand = CreateCommand(vConnection);

        // The batch first attempts an INSERT. Only if that fails with error 2627 on the key does
        // it UPDATE the existing row; any other error is rethrown by THROW. Setting key "a" twice
        // leaves a single row holding the second call's expiration and data.
        vDbCommand.CommandText = "BEGIN TRY\n" +
                                 "    INSERT\n" +
                                 "    INTO t_common_cache (c_key, c_expiration, c_data)\n" +
                                 "    VALUES (@key, @expiration, @data);\n" +
                                 "END TRY\n" +
                                 "BEGIN CATCH\n" +
                                 "    IF ERROR_NUMBER() = 2627 -- Unique constraint violation\n" +
                                 "        UPDATE t_common_cache\n" +
                                 "        SET    c_expiration = @expiration,\n" +
                                 "               c_data = @data\n" +
                                 "       WHERE   c_key = @key;\n" +
                                 "    ELSE\n" +
                                 "        THROW;\n" +
                                 "END CATCH;";

        AddInputParameter(vDbCommand, "@key", wqydmi, key);
        AddInputParameter(vDbCommand, "@expiration", wqydni, expiration);
        AddInputParameter(vDbCommand, "@data", wqydnq, data);

        FinishAndExecute(vConnection);

        vDbCommand.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)  // Already handled within called method, but still RE-THROW !
      {
        throw;
      }
      catch (Exception e)
      {
        SqlUtil.HandleError(e);     // Any SQL execution error !
      }
      finally
      {
        DeferDbConn(vConnection);
      }
    }

    /// <summary>
    /// Reads a cache entry. Entries past their expiration are still returned, because the query
    /// does not filter on c_expiration, so comparing against expiration is the caller's job.
    /// </summary>
    public void CommonCacheDataGet(string key, out bool isFound, out DateTime expiration, out byte[]? data)
    {
      EnterFunc();

      //Check for empty string.
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("key", key, true);

      //Set defaults for non-found case.
      isFound = false;
      // These defaults are what the caller sees when the key is absent, and also when HandleError
      // returns without throwing.
      expiration = DateTimeUtility.DATETIME_INVALID;
      data = null;

      SqlConnection vConnection = GetDbConn();

      try
      {
        SqlCommand vDbCommand = CreateCommand(vConnection);
        vDbCommand.CommandText = "SELECT @expiration = c_expiration, @data = c_data FROM t_common_cache where c_key = @key";

        AddInputParameter(vDbCommand, "@key", wqydmi, key);
        SqlParameter vExpirationParam = AddOutputParameter(vDbCommand, "@expiration", wqydni);
        SqlParameter vDataParam = AddOutputParameter(vDbCommand, "@data", wqydnq);

        FinishAndExecute(vConnection);

        vDbCommand.ExecuteNonQuery();

        // An absent key leaves @expiration as DBNull, which is what isFound is based on.
        isFound = !Convert.IsDBNull(vExpirationParam.Value);

        if (isFound)
        {
          // The stored value is passed through EnsureDateTimeIsUTC before it is returned.
          expiration = DateTimeUtility.EnsureDateTimeIsUTC((DateTime)vExpirationParam.Value);
          data = (byte[])vDataParam.Value;
        }
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)  // Already handled within called method, but still RE-THROW !
      {
        throw;
      }
      catch (Exception e)
      {
        SqlUtil.HandleError(e);     // Any SQL execution error !
      }
      finally
      {
        DeferDbConn(vConnection);
      }
    }

    /// <summary>
    /// Deleting a key that does not exist affects no rows and raises no error.
    /// </summary>
    public void CommonCacheDataDelete(string key)
    {
      EnterFunc();

      //Check for empty string.
      TraceCtrl.ASSERT_NONNULL_OR_EMPTY("key", key, true);

      SqlConnection vConnection = GetDbConn();

      try
      {
        SqlCommand vDbCommand = CreateCommand(vConnection);
        vDbCommand.CommandText = "DELETE FROM t_common_cache where c_key = @key";

        AddInputParameter(vDbCommand, "@key", wqydmi, key);

        FinishAndExecute(vConnection);

        vDbCommand.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)  // Already handled within called method, but still RE-THROW !
      {
        throw;
      }
      catch (Exception e)
      {
        SqlUtil.HandleError(e);     // Any SQL execution error !
      }
      finally
      {
        DeferDbConn(vConnection);
      }
    }

    /// <summary>
    /// Removes every entry whose expiration lies strictly before the given time. With a cutoff of
    /// 12:00, an entry expiring at 11:59 is deleted and one expiring exactly at 12:00 is kept.
    /// </summary>
    public void CommonCacheDataClean(DateTime expiration)
    {
      EnterFunc();

      SqlConnection vConnection = GetDbConn();

      try
      {
        SqlCommand vDbCommand = CreateCommand(vConnection);
        vDbCommand.CommandText = "DELETE FROM t_common_cache where c_expiration < @expiration";

        AddInputParameter(vDbCommand, "@expiration", wqydni, expiration);

        FinishAndExecute(vConnection);

        vDbCommand.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)  // Already handled within called method, but still RE-THROW !
      {
        throw;
      }
      catch (Exception e)
      {
        SqlUtil.HandleError(e);     // Any SQL execution error !
      }
      finally
      {
        DeferDbConn(vConnection);
      }
    }


    /// <summary>
    /// Casts the connection and passes it to the SqlConnection overload. A connection of any other
    /// type throws InvalidCastException.
    /// </summary>
    public IDbCommand CreateCommand(IDbConnection pConnection)
    {
      return CreateCommand((SqlConnection)pConnection);
    }

    /// <summary>
    /// CreateParameter has already added the parameter to the command, so only its value is set
    /// here.
    /// </summary>
    public DbParameter AddInputParameter(IDbCommand pCommand, string name, ParameterType type, int size, object value)
    {
      DbParameter param = this.CreateParameter(pCommand, name, type, size);

      param.Value = value;

      return param;
    }

    /// <summary>
    /// Sends values as a table-valued parameter with one row per value, in column c_value declared
    /// as NVarChar(256). The server type name depends on type and case sensitivity; any type other
    /// than String or NString is raised through ErrorCtrl.RAISE.
    /// </summary>
    public DbParameter AddInputSetParameter(string queryName, IDbCommand pCommand, string name, ParameterType type, bool isCaseSensitive, string[] values)
    {
      SqlMetaData metaData = new SqlMetaData("c_value", SqlDbType.NVarChar, 256);
      SqlDataRecord[] records = new SqlDataRecord[values.Length];
      for (int i = 0; i < records.Length; i++)
      {
        records[i] = new SqlDataRecord(metaData);
        records[i].SetString(0, values[i]);
      }

      SqlCommand vCmd = (SqlCommand)pCommand;
      SqlParameter param = vCmd.Parameters.Add(name, SqlDbType.Structured);
      param.Direction = ParameterDirection.Input;
      // This default is replaced in the String and NString branches below.
      param.TypeName = "ttp_varchar";
      param.Value = records;

      if (type == ParameterType.String)
      {
        if (isCaseSensitive)
          param.TypeName = "ttp_varchar_cs";
        else
          param.TypeName = "ttp_varchar";
      }
      else if (type == ParameterType.NString)
      {
        if (isCaseSensitive)
          param.TypeName = "ttp_nvarchar_cs";
        else
          param.TypeName = "ttp_nvarchar";
      }
      else
      {
        ErrorCtrl.RAISE(null, "CDatabaseImpl.AddInputSetParameter type mismatch. Only [VarChar] and [NVarChar] allowed.");
      }

      // SqlClient does not accept an empty record collection for a structured parameter, so an
      // empty array is sent as null, which the server sees as an empty table.
      if (values.Length == 0)
        param.Value = null;
      return param;
    }

    /// <summary>
    /// Integer variant of the set parameter: each value becomes one Int row in a table of type
    /// ttp_int.
    /// </summary>
    public DbParameter AddInputSetParameter(string queryName, IDbCommand pCommand, string name, int[] values)
    {
      SqlMetaData metaData = new SqlMetaData("c_value", SqlDbType.Int);
      SqlDataRecord[] records = new SqlDataRecord[values.Length];
      for (int i = 0; i < records.Length; i++)
      {
        records[i] = new SqlDataRecord(metaData);
        records[i].SetInt32(0, values[i]);
      }

      SqlCommand vCmd = (SqlCommand)pCommand;
      SqlParameter param = vCmd.Parameters.Add(name, SqlDbType.Structured);
      param.Direction = ParameterDirection.Input;
      param.TypeName = "ttp_int";
      param.Value = records;

      // Same empty-array handling as the string variant above.
      if (values.Length == 0)
        param.Value = null;

      return param;
    }

    /// <summary>
    /// The value of the returned parameter is populated only after the command has executed.
    /// </summary>
    public DbParameter AddOutputParameter(IDbCommand pCommand, string name, ParameterType type, int size)
    {
      DbParameter param = this.CreateParameter(pCommand, name, type, size);

      param.Direction = ParameterDirection.Output;

      return param;
    }

    /// <summary>
    /// Always throws, because SQL Server has no output cursor parameters.
    /// </summary>
    public DbParameter AddOutputCursorParameter(IDbCommand pCommand, string name)
    {
      throw ErrorCtrl.ERROR(null, "ICommandFactory.AddOutputCursorParameter not supported for SQL Server.");
    }

    /// <summary>
    /// Maps ParameterType to SqlDbType and adds the parameter to the command. size is used only for
    /// Char, String, NString and Blob; numeric and timestamp types use fixed sizes, and an unknown
    /// type throws.
    /// </summary>
    DbParameter CreateParameter(IDbCommand pCommand, string name, ParameterType type, int size)
    {
      SqlCommand vCmd = (SqlCommand)pCommand;
      SqlParameter param = null;

      switch (type)
      {
        case ParameterType.Char: param = vCmd.Parameters.Add(name, SqlDbType.Char, size); break;
        case ParameterType.String: param = vCmd.Parameters.Add(name, SqlDbType.VarChar, size); break;
        case ParameterType.NString: param = vCmd.Parameters.Add(name, SqlDbType.NVarChar, size); break;
        case ParameterType.Int: param = vCmd.Parameters.Add(name, SqlDbType.Int, 4); break;
        case ParameterType.Long: param = vCmd.Parameters.Add(name, SqlDbType.BigInt, 8); break;
        // SQL float is 8 bytes, which matches a .NET double.
        case ParameterType.Double: param = vCmd.Parameters.Add(name, SqlDbType.Float, 8); break;
        case ParameterType.Timestamp: param = vCmd.Parameters.Add(name, SqlDbType.DateTime, 8); break;
        case ParameterType.Blob: param = vCmd.Parameters.Add(name, SqlDbType.VarBinary, size); break;
        default: throw ErrorCtrl.ERROR(null, "Unknown ParameterType.");
      }

      return param;
    }

    public double ReadDouble(IDataReader pReader, int index)
    {
      return pReader.GetDouble(index);
    }

    public string ReadString(IDataReader pReader, int index)
    {
      return pReader.GetString(index);
    }

    /// <summary>
    /// SQL Server offers no CLOB access through this factory, so both CLOB members throw
    /// NotSupportedException.
    /// </summary>
    public void AppendClob(IDataReader pReader, int index, string data)
    {
      throw new NotSupportedException();
    }

    public string ReadClob(IDataReader pReader, int index)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Forwards each InfoMessage as a MessageEventArgs with a null sender. Every call adds a new
    /// subscription, and no reference to the wrapper is kept, so it stays attached for the
    /// connection's lifetime.
    /// </summary>
    public void RegisterInfoMessageHandler(IDbConnection pConnection, EventHandler<MessageEventArgs> dHandler)
    {
      SqlConnection vConnection = (SqlConnection)pConnection;
      vConnection.InfoMessage += delegate (object sender, SqlInfoMessageEventArgs args)
      {
        dHandler(null, new MessageEventArgs(args.Message));
      };
    }

    private void Debug(string sql)
    {
      // Returning early when debug logging is off skips building the concatenated message.
      if (wqydnr.IsDebugEnabled == false)
        return;

      wqydnr.Debug("SQL:" + Environment.NewLine + sql);
    }
  }
}
