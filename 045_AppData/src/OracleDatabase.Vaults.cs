/*
 * Implements the vault operations of the database class over Oracle stored procedures in the
 * spdm_procs package: create, update and delete, listing, lookup by id or by name, and setting,
 * removing and reading named vault parameters. Each method traces the caller and checks its
 * arguments, and the create, update, delete, set and remove methods also require an active
 * transaction. Each then opens a fresh connection, binds input and output parameters, executes the
 * procedure, and maps the results into VaultRecord or VaultParameter values, with ids formatted as
 * invariant-culture strings. IceNetRuntimeException and DatabaseImplException are rethrown
 * unchanged, and other exceptions go to the ModelDbMappings handlers. The connection is released
 * in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using System.Data.OracleClient;

namespace App.Data
{
  public partial class OracleDatabase : IDatabase, ICommandFactory
  {
    #region IDatabase methods
    // *************************************************************************
    // VaultCreate()
    // *************************************************************************    
    public void VaultCreate(string name, string displayName, string description, VaultType vaultType, out string id)
    {
      // The context holds the requested name so that the failure object built in the catch block
      // can report which vault the create was for.
      CreateContext2 context = new CreateContext2();
      context.Name = name;
      TraceCaller();

      // validate parameters
      ArgumentChecker.RequireArgument("name", context.Name, true);
      ArgumentChecker.RequireArgument("displayName", displayName, true);
      ArgumentChecker.RequireArgument("description", description);
      // Creation is a write, so a transaction must already be open; the list and detail lookups
      // further down skip this check.
      RequireActiveTransaction();

      // The out parameter must be assigned on every path; if the error handling below returns
      // instead of throwing, the caller gets this empty string as the id.
      id = "";
      // The enum is passed as an integer, converted by the same mapping class that turns integers
      // back into vault types in the list and detail methods.
      int _vaulttype_2 = ModelDbMappings.ConvertVaultTypeToInt(vaultType);
      OracleConnection _dbConnection_ = CreateConnection();
      try
      {
        OracleCommand _dbCommand_ = CreateStoredProcedureCommand(_dbConnection_, "spdm_procs.up_spdm_vault_create");

        AddInputParameter(_dbCommand_, "p_name", NameParam, context.Name);
        AddInputParameter(_dbCommand_, "p_dispname", DisplayNameParam, displayName);
        AddInputParameter(_dbCommand_, "p_descr", DescriptionParam, description);
        AddInputParameter(_dbCommand_, "p_vaulttype", VaultTypeParam, _vaulttype_2);
        // The new vault id comes back through this output parameter, so its handle is kept to read
        // Value after execution.
        OracleParameter _dbParam_id_3 = AddOutputParameter(_dbCommand_, "p_id", IdParam);

        // The connection is opened only after the command and all parameters are bound; the
        // finally block releases it either way.
        OpenConnectionInternal(_dbConnection_);

        _dbCommand_.ExecuteNonQuery();

        // The output value is unboxed as int and formatted with the invariant culture, so an id of
        // 1234 becomes "1234" whatever the thread's culture settings are.
        id = ((int)_dbParam_id_3.Value).ToString(CultureInfo.InvariantCulture);
      }
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }          
      catch (Exception _dbException_)
      {
        // Reached only for exceptions other than the two types rethrown above; the error is first
        // checked against ErrorCode20056 with the create callback, then passed to the generic
        // database handler.
        CreateFailure2 failure = new CreateFailure2();
        failure.Context = context;
        failure.Error = _dbException_;
        ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20056, failure.OnCreateError);
        ModelDbMappings.HandleDatabaseException(failure.Error);
      }
      finally
      {
        // Runs after success and after every exception path, so the connection created above is
        // released in all cases.
        ReleaseConnectionInternal(_dbConnection_);
      }
    }
    // *************************************************************************
    // VaultUpdate()
    // *************************************************************************    
    public void VaultUpdate(string id, string name, string displayName, string description)
    {
      // Both id and name go into the context so that a failure callback can identify the vault
      // being updated.
      UpdateContext2 context = new UpdateContext2();
      context.Id = id;
      context.Name = name;
      TraceCaller();

      // validate parameters
      ArgumentChecker.RequireArgument("id", context.Id, true);
      ArgumentChecker.RequireArgument("name", context.Name, true);
      ArgumentChecker.RequireArgument("displayName", displayName, true);
      ArgumentChecker.RequireArgument("description", description);
      RequireActiveTransaction();

      // ParseIntOrNotify is given ArgumentChecker.ThrowInvalidId as the callback for an id that is
      // not an integer. The guard below rejects only id 0 with a name other than System.Database:
      // id "0" with name "Foo" throws, id "0" with name "System.Database" goes on to update the
      // display name and description, and any nonzero id passes.
      int _vaultId = ModelDbMappings.ParseIntOrNotify(context.Id, ArgumentChecker.ThrowInvalidId);

      /* Can't modify system.database vault    */
      if (!((_vaultId != 0) || (context.Name == "System.Database")))
          ArgumentChecker.ThrowInvalidArgument(null, "Cannot modify System.Database vault");

      OracleConnection _dbConnection_ = CreateConnection();
      try
      {
        OracleCommand _dbCommand_ = CreateStoredProcedureCommand(_dbConnection_, "spdm_procs.up_spdm_vault_update");

        AddInputParameter(_dbCommand_, "p_id", IdParam, _vaultId);
        AddInputParameter(_dbCommand_, "p_name", NameParam, context.Name);
        AddInputParameter(_dbCommand_, "p_dispname", DisplayNameParam, displayName);
        AddInputParameter(_dbCommand_, "p_descr", DescriptionParam, description);

        OpenConnectionInternal(_dbConnection_);

        _dbCommand_.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        UpdateFailure2 failure = new UpdateFailure2();
        failure.Context = context;
        failure.Error = ex;
        // Two specific Oracle codes are checked in order before the generic handler:
        // ErrorCode20057 with the update callback, then ErrorCode20056 with the create callback,
        // the same code that VaultCreate maps.
        ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20057, failure.OnUpdateError);
        ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20056, failure.OnCreateError);
        ModelDbMappings.HandleDatabaseException(failure.Error);
      }
      finally
      {
        ReleaseConnectionInternal(_dbConnection_);
      }
    }

    // *************************************************************************
    // VaultDelete()
    // *************************************************************************    
    public void VaultDelete(string id)
    {
      DeleteContext2 context = new DeleteContext2();
      context.Id = id;
      TraceCaller();

      // validate parameters
      ArgumentChecker.RequireArgument("id", context.Id, true);
      RequireActiveTransaction();

      // Id 0 is refused outright here, unlike VaultUpdate, which lets it through when the name
      // stays System.Database.
      int _vaultId = ModelDbMappings.ParseIntOrNotify(context.Id, ArgumentChecker.ThrowInvalidId);

      /* Can't delete system.database vault    */
      if (_vaultId == 0)
        ArgumentChecker.ThrowInvalidArgument(null, "Cannot delete System.Database vault");

      OracleConnection _dbConnection_ = CreateConnection();
      try
      {
        OracleCommand _dbCommand_ = CreateStoredProcedureCommand(_dbConnection_, "spdm_procs.up_spdm_vault_delete");

        AddInputParameter(_dbCommand_, "p_id", IdParam, _vaultId);

        OpenConnectionInternal(_dbConnection_);

        _dbCommand_.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        DeleteFailure2 failure = new DeleteFailure2();
        failure.Context = context;
        failure.Error = ex;
        // Delete shares ErrorCode20057 and the update callback with the update and parameter
        // methods, and adds ErrorCode20058 with the delete callback.
        ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20057, failure.OnUpdateError);
        ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20058, failure.OnDeleteError);
        ModelDbMappings.HandleDatabaseException(failure.Error);
      }
      finally
      {
        ReleaseConnectionInternal(_dbConnection_);
      }
    }

    // *************************************************************************
    // VaultGetList()
    // *************************************************************************    
    public void VaultGetList(out VaultRecord[] aVaults)
    {
      TraceCaller();

      // Records accumulate in a list because the row count is known only once the cursor has been
      // read to the end.
      List<VaultRecord> _aVaults_ = new List<VaultRecord>();
      OracleConnection _dbConnection_ = CreateConnection();
      try
      {
        OracleCommand _dbCommand_ = CreateStoredProcedureCommand(_dbConnection_, "spdm_procs.up_spdm_vault_getlist");

        // The procedure returns its rows through this cursor output parameter, which ExecuteReader
        // exposes as the reader below.
        AddOutputParameter(_dbCommand_, "io_cursor", CursorParam);

        OpenConnectionInternal(_dbConnection_);

        using (OracleDataReader _dbDataReader_ = _dbCommand_.ExecuteReader())
        {
          while (_dbDataReader_.Read())
          {
            // The record is declared without new, so each field must be assigned below before the
            // record is added.
            VaultRecord _dbRecord_;
            // Columns are read by position: 0 is the id, 1 the name, 2 the display name, 3 the
            // description and 4 the vault type, so the procedure's column order must match.
            _dbRecord_.Id = _dbDataReader_.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            _dbRecord_.Name = _dbDataReader_.GetString(1);
            _dbRecord_.DisplayName = _dbDataReader_.GetString(2);
            // Only the description is null-checked, and a null description becomes an empty
            // string.
            _dbRecord_.Description = _dbDataReader_.IsDBNull(3) ? "" : _dbDataReader_.GetString(3);
            _dbRecord_.VaultType = ModelDbMappings.ConvertIntToVaultType(_dbDataReader_.GetInt32(4));
            _aVaults_.Add(_dbRecord_);
          }
        }
      }
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        // The list method maps no specific Oracle error code, so every other exception goes
        // straight to the generic handler.
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        ReleaseConnectionInternal(_dbConnection_);
      }
      // The array is assigned after the finally block; if the handler returns instead of throwing,
      // the caller receives whatever rows were read before the failure.
      aVaults = _aVaults_.ToArray();
    }
    // *************************************************************************
    // VaultGetDetailsById()
    // *************************************************************************    
    public void VaultGetDetailsById(string id, out bool isFound, out VaultRecord sVault)
    {
      // Lookups do not require an active transaction.
      TraceCaller();

      ArgumentChecker.RequireArgument("id", id, true);

      // Defaults are set first so that both out parameters are assigned on the early return below.
      isFound = false;
      sVault = new VaultRecord();
      int _vaultId;
      // Unlike the write methods, an id that is not an integer is not an error here: the method
      // returns with isFound false and an empty record, without calling the database.
      if (!ModelDbMappings.TryParseInt(id, out _vaultId)) { return; }
      OracleConnection _dbConnection_ = CreateConnection();
      try
      {
        OracleCommand _dbCommand_ = CreateStoredProcedureCommand(_dbConnection_, "spdm_procs.up_spdm_vault_getdetail");

        // The input parameter's handle is kept because the record's Id is read back from its Value
        // after execution.
        OracleParameter _dbParam_id_ = AddInputParameter(_dbCommand_, "p_id", IdParam, _vaultId);
        OracleParameter _dbParam_name_ = AddOutputParameter(_dbCommand_, "p_name", NameParam);
        OracleParameter _dbParam_dispname_ = AddOutputParameter(_dbCommand_, "p_dispname", DisplayNameParam);
        OracleParameter _dbParam_descr_ = AddOutputParameter(_dbCommand_, "p_descr", DescriptionParam);
        OracleParameter _dbParam_vaulttype_ = AddOutputParameter(_dbCommand_, "p_vaulttype", VaultTypeParam);

        OpenConnectionInternal(_dbConnection_);

        _dbCommand_.ExecuteNonQuery();

        // Whether the vault exists is judged by the name output being DBNull, not by an exception;
        // the other outputs are cast only when it is not.
        isFound = !Convert.IsDBNull(_dbParam_name_.Value);
        if(isFound) {
          sVault.Id = ((int)_dbParam_id_.Value).ToString(CultureInfo.InvariantCulture);
          sVault.Name = (String)_dbParam_name_.Value;
          sVault.DisplayName = (String)_dbParam_dispname_.Value;
          // Description may be null and maps to an empty string, while the display name is cast
          // directly.
          sVault.Description = Convert.IsDBNull(_dbParam_descr_.Value) ? "" : (String)_dbParam_descr_.Value;
          sVault.VaultType = ModelDbMappings.ConvertIntToVaultType((int)_dbParam_vaulttype_.Value);
        }
      }
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        ReleaseConnectionInternal(_dbConnection_);
      }
    }
    // *************************************************************************
    // VaultGetDetailsByName()
    // *************************************************************************    
    public void VaultGetDetailsByName(string name, out bool isFound, out VaultRecord sVault)
    {
      TraceCaller();

      ArgumentChecker.RequireArgument("name", name, true);

      isFound = false;
      sVault = new VaultRecord();
      OracleConnection _dbConnection_ = CreateConnection();
      try
      {
        OracleCommand _dbCommand_ = CreateStoredProcedureCommand(_dbConnection_, "spdm_procs.up_spdm_vault_getdetail_byname");

        // This mirrors the lookup by id with the roles swapped: the id is an output and the name
        // is the input.
        OracleParameter _dbParam_id_ = AddOutputParameter(_dbCommand_, "p_id", IdParam);
        OracleParameter _dbParam_name_ = AddInputParameter(_dbCommand_, "p_name", NameParam, name);
        OracleParameter _dbParam_dispname_ = AddOutputParameter(_dbCommand_, "p_dispname", DisplayNameParam);
        OracleParameter _dbParam_descr_ = AddOutputParameter(_dbCommand_, "p_descr", DescriptionParam);
        OracleParameter _dbParam_vaulttype_ = AddOutputParameter(_dbCommand_, "p_vaulttype", VaultTypeParam);

        OpenConnectionInternal(_dbConnection_);

        _dbCommand_.ExecuteNonQuery();

        // Here existence is judged by the id output being DBNull.
        isFound = !Convert.IsDBNull(_dbParam_id_.Value);
        if (isFound)
        {
          sVault.Id = ((int)_dbParam_id_.Value).ToString(CultureInfo.InvariantCulture);
          // The name is read back from the input parameter, so it holds the value the caller
          // passed in.
          sVault.Name = (String)_dbParam_name_.Value;
          sVault.DisplayName = (String)_dbParam_dispname_.Value;
          sVault.Description = Convert.IsDBNull(_dbParam_descr_.Value) ? "" : (String)_dbParam_descr_.Value;
          sVault.VaultType = ModelDbMappings.ConvertIntToVaultType((int)_dbParam_vaulttype_.Value);
        }
      }
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        ReleaseConnectionInternal(_dbConnection_);
      }
    }

    // *************************************************************************
    // VaultSetParameter()
    // *************************************************************************    
    public void VaultSetParameter(string id, string parameterName, string parameterValue)
    {
      // Only the id goes into the context for the failure callback; the parameter name does not.
      SetParameterContext context = new SetParameterContext();
      context.Id = id;
      TraceCaller();

      ArgumentChecker.RequireArgument("id", context.Id, true);
      // parameterName is required, but parameterValue is not checked and is bound as given.
      ArgumentChecker.RequireArgument("parameterName", parameterName, true);
      RequireActiveTransaction();

      int _vaultId = ModelDbMappings.ParseIntOrNotify(context.Id, ArgumentChecker.ThrowInvalidId);

      OracleConnection _dbConnection_ = CreateConnection();
      try
      {
        OracleCommand _dbCommand_ = CreateStoredProcedureCommand(_dbConnection_, "spdm_procs.up_spdm_vault_setparam");

        AddInputParameter(_dbCommand_, "p_id", IdParam, _vaultId);
        AddInputParameter(_dbCommand_, "p_paramname", NameParam, parameterName);
        // The value is bound with the ColumnDefinition21 parameter definition rather than the
        // NameParam definition used for the name.
        AddInputParameter(_dbCommand_, "p_paramvalue", ColumnDefinition21, parameterValue);

        OpenConnectionInternal(_dbConnection_);

        _dbCommand_.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        SetParameterFailure failure = new SetParameterFailure();
        failure.Context = context;
        failure.Error = ex;
        // For error mapping, setting a parameter counts as a vault update: it uses ErrorCode20057
        // and the update callback.
        ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20057, failure.OnUpdateError);
        ModelDbMappings.HandleDatabaseException(failure.Error);
      }
      finally
      {
        ReleaseConnectionInternal(_dbConnection_);
      }
    }
    // *************************************************************************
    // VaultRemoveParameter()
    // *************************************************************************    
    public void VaultRemoveParameter(string id, string parameterName)
    {
      RemoveParameterContext context = new RemoveParameterContext();
      context.Id = id;
      TraceCaller();

      ArgumentChecker.RequireArgument("id", context.Id, true);
      ArgumentChecker.RequireArgument("parameterName", parameterName, true);
      RequireActiveTransaction();

      // The same parse callback as the other id-based methods is used for an id that is not an
      // integer.
      int _vaultId = ModelDbMappings.ParseIntOrNotify(context.Id, ArgumentChecker.ThrowInvalidId);

      OracleConnection _dbConnection_ = CreateConnection();
      try
      {
        OracleCommand _dbCommand_ = CreateStoredProcedureCommand(_dbConnection_, "spdm_procs.up_spdm_vault_removeparam");

        AddInputParameter(_dbCommand_, "p_id", IdParam, _vaultId);
        AddInputParameter(_dbCommand_, "p_paramname", NameParam, parameterName);

        OpenConnectionInternal(_dbConnection_);

        _dbCommand_.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        RemoveParameterFailure failure = new RemoveParameterFailure();
        failure.Context = context;
        failure.Error = ex;
        // Removal maps ErrorCode20057 through the update callback, as setting does.
        ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20057, failure.OnUpdateError);
        ModelDbMappings.HandleDatabaseException(failure.Error);
      }
      finally
      {
        ReleaseConnectionInternal(_dbConnection_);
      }
    }
    // *************************************************************************
    // VaultGetParameters()
    // *************************************************************************    
    public void VaultGetParameters(string id, out VaultParameter[] aParameterValues)
    {
      GetParametersContext context = new GetParametersContext();
      context.Id = id;
      TraceCaller();

      // The id is checked here, but no active transaction is required for reading parameters.
      ArgumentChecker.RequireArgument("id", context.Id, true);
      
      int _vaultId = ModelDbMappings.ParseIntOrNotify(context.Id, ArgumentChecker.ThrowInvalidId);

      List<VaultParameter> _aParams_ = new List<VaultParameter>();
      OracleConnection _dbConnection_ = CreateConnection();
      try
      {
        OracleCommand _dbCommand_ = CreateStoredProcedureCommand(_dbConnection_, "spdm_procs.up_spdm_vault_getparams");

        AddInputParameter(_dbCommand_, "p_id", IdParam, _vaultId);
        // The parameter rows come back through this cursor output, read below as name and value
        // columns.
        AddOutputParameter(_dbCommand_, "io_cursor", CursorParam);

        OpenConnectionInternal(_dbConnection_);

        using (OracleDataReader _dbDataReader_ = _dbCommand_.ExecuteReader())
        {
          while (_dbDataReader_.Read())
          {
            VaultParameter _dbRecord_;
            _dbRecord_.Name = _dbDataReader_.GetString(0);
            // A null parameter value becomes an empty string, so callers see no difference between
            // null and empty.
            _dbRecord_.Value = _dbDataReader_.IsDBNull(1) ? "" : _dbDataReader_.GetString(1);
            _aParams_.Add(_dbRecord_);
          }
        }
      }
      catch (IceNetRuntimeException) { throw; }
      catch (DatabaseImplException) { throw; }
      catch (Exception ex)
      {
        GetParametersFailure failure = new GetParametersFailure();
        failure.Context = context;
        failure.Error = ex;
        // Although this is a read, a failure maps ErrorCode20057 through the update callback, as
        // the write methods do.
        ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20057, failure.OnUpdateError);
        ModelDbMappings.HandleDatabaseException(failure.Error);
      }
      finally
      {
        ReleaseConnectionInternal(_dbConnection_);
      }
      // As in VaultGetList, the array is built after the finally block from whatever rows were
      // collected.
      aParameterValues = _aParams_.ToArray();
    }
    #endregion //IDatabase
  }
}
