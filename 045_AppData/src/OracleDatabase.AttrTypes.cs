using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Globalization;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace App.Data
{
  partial class OracleDatabase
  {    
    #region IDatabase members - Attribute types
          
    /// <summary>
    /// Move attribute type to another attribute package.
    /// </summary>
    /// <param name="id">Attribute type id</param>
    /// <param name="packId">Package id</param>
    public void AttrTypeMoveToPackage(string id, string packId)
    {
      // Prepare statement parameters and check input.
      int p_id, p_packid;
      
      // The request object holds the raw string arguments so that a failure handler can quote them
      // in its not-found message.
      MoveToPackageRequest request = new MoveToPackageRequest();
      request.Id2 = id;
      request.PackId = packId;
      
      TraceCaller();
      
      // Arguments are checked before parsing and before any connection is opened, so bad input
      // never costs a database round trip.
      ArgumentChecker.RequireArgument("id", request.Id2, true);
      ArgumentChecker.RequireArgument("packId", request.PackId, true);
      // Moving a type changes data and is allowed only inside a transaction the caller has already
      // begun. The read methods below skip this check.
      RequireActiveTransaction();

      // Convert, check and prepare params.
      p_id = ModelDbMappings.ParseIntOrNotify(request.Id2, new ModelDbMappings.NotFoundHandler(ArgumentChecker.InvalidIdParameter));
      // A pack id that does not parse is reported through ResolveRoleKey, not InvalidIdParameter,
      // so it gets a different error than the attribute type id does.
      p_packid = ModelDbMappings.ParseIntOrNotify(request.PackId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ResolveRoleKey));
      
      // execute command.
      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_attrtype_movetopack");
        
        AddInputParameter(cmd, "p_id", IdParam, p_id);
        AddInputParameter(cmd, "p_packid", IdParam, p_packid);
        
        OpenConnectionInternal(conn);
        cmd.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        // Already logged.
        throw;
      }
      catch (DatabaseImplException)
      {
        // Already logged.
        throw;
      }
      catch (Exception ex)
      {
        // Catch other errors.
        MoveToPackageFailure failure = new MoveToPackageFailure();
        failure.Request = request;
        failure.Exception2 = ex;
        // Each HandleOracleError call acts only when the Oracle error carries the given code, so
        // the id check and the package check cannot both fire. An error that matches neither code
        // falls through to HandleDatabaseException.
        ModelDbMappings.HandleOracleError(ex, ErrorCode20002, new ModelDbMappings.ErrorAction(failure.IdDetail));
        // DeleteErrorCode is the code mapped to a missing target package here. Changing which
        // constant goes with which detail changes which argument the caller is told was not found.
        ModelDbMappings.HandleOracleError(ex, DeleteErrorCode, new ModelDbMappings.ErrorAction(failure.PackIdDetail));
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        // The connection is released on every path, including the rethrows and the exceptions
        // raised by the error handlers.
        ReleaseConnectionInternal(conn);
      }
    }

    /// <summary>
    /// Get attribute type details.
    /// </summary>
    /// <param name="id">Attribute type id</param>
    /// <param name="isFound">Will be set to true, if attribute type was found, otherwise false.</param>
    /// <param name="sAttrType">Returns attribute type details.</param>
    public void AttrTypeGetDetails(string id,
            out bool isFound,
            out AttrTypeRecord sAttrType)
    {
      // Prepare statement parameters and check input.
      TraceCaller();
      
      ArgumentChecker.RequireArgument("id", id, true);
      
      // Init out params.
      isFound = false;
      // Out parameters are set before any early return, so callers always get isFound = false and
      // an empty record when nothing is found.
      sAttrType = default(AttrTypeRecord);
      
      // Convert, check and prepare params. -  If conversion fails, we can't find the object.
      int p_id;
      // A non-numeric id cannot match any row, so it returns isFound = false rather than raising
      // an argument error. This differs from the write methods, which report an invalid id.
      if (!ModelDbMappings.TryParseInt(id, out p_id)) {
        return;
      }

      // execute command.
      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_attrtype_getdetail");
        AddInputParameter(cmd, "p_id", IdParam, p_id);
        
        OracleParameter pName = AddOutputParameter(cmd, "p_name", NameParam);
        OracleParameter pDispName = AddOutputParameter(cmd, "p_dispname", DisplayNameParam);
        OracleParameter pDescr = AddOutputParameter(cmd, "p_descr", DescriptionParam);
        OracleParameter pValType = AddOutputParameter(cmd, "p_valtype", ValueTypeParam);
        OracleParameter pUom = AddOutputParameter(cmd, "p_uom", UomParam);
        OracleParameter pRangeSpec = AddOutputParameter(cmd, "p_rangespec", RangeSpecParam);
        OracleParameter pPackId = AddOutputParameter(cmd, "p_packid", IdParam);
        
        OpenConnectionInternal(conn);
        cmd.ExecuteNonQuery();

        // The procedure signals "not found" by leaving p_name null rather than raising an error.
        // Name, display name, value type and package id are then treated as non-null and cast
        // directly.
        isFound = !Convert.IsDBNull(pName.Value);
        if (isFound)
        {
          // The id is echoed back exactly as the caller passed it, not re-formatted from the
          // parsed integer. For example, "007" stays "007".
          sAttrType.Id = id;
          sAttrType.Name            = (string)pName.Value;
          sAttrType.DisplayName     = (string)pDispName.Value;
          // Optional text columns that are null become "" so the record never holds DBNull or null
          // for them.
          sAttrType.Description     = Convert.IsDBNull(pDescr.Value) ? "" : (string)pDescr.Value;
          // The value type can come back space-padded, for example "INT  " from a fixed-width char
          // column. It is trimmed before parsing.
          sAttrType.ValueType       = ModelDbMappings.ParseAttrValueType(((string)pValType.Value).TrimEnd());
          sAttrType.Uom             = Convert.IsDBNull(pUom.Value) ? "" : (string)pUom.Value;
          sAttrType.RangeSpec       = Convert.IsDBNull(pRangeSpec.Value) ? "" : (string)pRangeSpec.Value;
          // The package id is returned as an int and turned into a culture-invariant string, so
          // 1234 gives "1234" with no group separators.
          sAttrType.PackageId       = ((int) pPackId.Value).ToString(CultureInfo.InvariantCulture);
        }
      }
      catch (IceNetRuntimeException)
      {
        // Already logged.
        throw;        
      }
      catch (DatabaseImplException)
      {
        // Already logged.
        throw;
      }
      catch (Exception ex)
      {
        // Catch other errors.
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        ReleaseConnectionInternal(conn);
      }
    }

    /// <summary>
    /// Get attribute type details.
    /// </summary>
    /// <param name="name">Attribute type name</param>
    /// <param name="isFound">Will be set to true, if attribute type was found, otherwise false.</param>
    /// <param name="sAttrType">Returns attribute type details.</param>
    public void AttrTypeGetDetailsByName(string name, 
            out bool isFound,
            out AttrTypeRecord sAttrType)
    {
      // Prepare statement parameters and check input.
      TraceCaller();
      
      ArgumentChecker.RequireArgument("name", name, true);
      
      // Init out params.
      isFound = false;
      sAttrType = default(AttrTypeRecord);

      // execute command.
      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_attrtype_getdetail_bn");
        OracleParameter pId = AddOutputParameter(cmd, "p_id", IdParam);
        // The name is both input and lookup key. Reading pName.Value later returns the value the
        // procedure leaves in the parameter.
        OracleParameter pName = AddInputParameter(cmd, "p_name", NameParam, name);
        OracleParameter pDispName = AddOutputParameter(cmd, "p_dispname", DisplayNameParam);
        OracleParameter pDescr = AddOutputParameter(cmd, "p_descr", DescriptionParam);
        OracleParameter pValType = AddOutputParameter(cmd, "p_valtype", ValueTypeParam);
        OracleParameter pUom = AddOutputParameter(cmd, "p_uom", UomParam);
        OracleParameter pRangeSpec = AddOutputParameter(cmd, "p_rangespec", RangeSpecParam);
        OracleParameter pPackId = AddOutputParameter(cmd, "p_packid", IdParam);

        OpenConnectionInternal(conn);
        cmd.ExecuteNonQuery();
        
        // Here p_id is the output that signals whether the type was found. A null id means no type
        // has that name.
        isFound = !Convert.IsDBNull(pId.Value);         
        if (isFound)
        {
          sAttrType.Id              = ((int) pId.Value).ToString(CultureInfo.InvariantCulture);
          sAttrType.Name            = (string)pName.Value;
          sAttrType.DisplayName     = (string)pDispName.Value;
          sAttrType.Description     = Convert.IsDBNull(pDescr.Value) ? "" : (string)pDescr.Value;
          sAttrType.ValueType       = ModelDbMappings.ParseAttrValueType(((string)pValType.Value).TrimEnd());
          sAttrType.Uom             = Convert.IsDBNull(pUom.Value) ? "" : (string)pUom.Value;
          sAttrType.RangeSpec       = Convert.IsDBNull(pRangeSpec.Value) ? "" : (string)pRangeSpec.Value;
          sAttrType.PackageId       = ((int) pPackId.Value).ToString(CultureInfo.InvariantCulture);
        }
      }
      catch (IceNetRuntimeException)
      {
        // Already logged.
        throw;        
      }
      catch (DatabaseImplException)
      {
        // Already logged.
        throw;
      }
      catch (Exception ex)
      {
        // Catch other errors.
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        ReleaseConnectionInternal(conn);          
      }
    }

    /// <summary>
    /// Return a list of attribute types.
    /// </summary>
    /// <param name="aAttrTypes">Return list of attribute types.</param>
    public void AttrTypeGetList(out AttrTypeRecord[] aAttrTypes)
    {
      TraceCaller();

      // An empty result gives an empty array, never null.
      List<AttrTypeRecord> list = new List<AttrTypeRecord>();

      // execute command.
      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_attrtype_getlist");
        // The procedure hands back its rows through a ref-cursor output parameter, and
        // ExecuteReader reads that cursor.
        AddOutputParameter(cmd, "io_cursor", CursorParam);

        OpenConnectionInternal(conn);

        using (OracleDataReader rdr = cmd.ExecuteReader())
        {
          while (rdr.Read())
          {
            AttrTypeRecord sAttrType = new AttrTypeRecord();
            // Column order is fixed by the procedure: id, name, display name, description, value
            // type, unit of measure, range spec, package id. Reordering the select breaks these
            // ordinal reads.
            sAttrType.Id = rdr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            sAttrType.Name = rdr.GetString(1);
            sAttrType.DisplayName = rdr.GetString(2);
            sAttrType.Description = (rdr.IsDBNull(3)) ? "" : rdr.GetString(3);
            sAttrType.ValueType = ModelDbMappings.ParseAttrValueType(rdr.GetString(4).TrimEnd());
            sAttrType.Uom = (rdr.IsDBNull(5)) ? "" : rdr.GetString(5);
            sAttrType.RangeSpec = (rdr.IsDBNull(6)) ? "" : rdr.GetString(6);
            sAttrType.PackageId = rdr.GetInt32(7).ToString(CultureInfo.InvariantCulture);
            
            list.Add(sAttrType);
          }
        }
      }
      catch (IceNetRuntimeException)
      {
        // Already logged.
        throw;
      }
      catch (DatabaseImplException)
      {
        // Already logged.
        throw;
      }
      catch (Exception ex)
      {
        // Catch other errors.
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        ReleaseConnectionInternal(conn);          
      }
      
      // Convert list to array.
      aAttrTypes = list.ToArray();
    }

    #endregion IDatabase members - Attribute types
    
    #region IDatabase members - Enumerations
    
    /// <summary>
    /// Add an enum value to the attribute type. 
    /// </summary>
    /// <param name="id">Id of the attribute type.</param>
    /// <param name="enumValue">Enum value to add.</param>
    public void AttrTypeAddEnum(string id, string enumValue)
    {
      // Prepare statement parameters and check input.
      int p_atid;

      AddEnumRequest request = new AddEnumRequest();
      request.Id2 = id;
      request.EnumValue = enumValue;
      
      TraceCaller();
      
      ArgumentChecker.RequireArgument("id", request.Id2, true);
      ArgumentChecker.RequireArgument("enumValue", request.EnumValue, true);
      RequireActiveTransaction();

      // Convert, check and prepare params.
      p_atid = ModelDbMappings.ParseIntOrNotify(request.Id2, new ModelDbMappings.NotFoundHandler(ArgumentChecker.InvalidIdParameter));
      
      // execute command.
      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_attrtype_add_enum");

        AddInputParameter(cmd, "p_atid", IdParam, p_atid);
        AddInputParameter(cmd, "p_value", ColumnDefinition29, request.EnumValue);
        // A position of -1 is passed for every added value, so where the value is placed is left
        // to the procedure.
        AddInputParameter(cmd, "p_pos", PositionParam, -1);
        
        OpenConnectionInternal(conn);
        cmd.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        // Already logged.
        throw;
      }
      catch (DatabaseImplException)
      {
        // Already logged.
        throw;
      }
      catch (Exception ex)
      {
        // Catch other errors.
        AddEnumFailure failure = new AddEnumFailure();
        failure.Request = request;
        failure.Exception2 = ex;
        // Error 20002 means the attribute type does not exist. Error 20054 here is reported
        // against the enum value being added.
        ModelDbMappings.HandleOracleError(ex, ErrorCode20002, new ModelDbMappings.ErrorAction(failure.IdDetail));
        ModelDbMappings.HandleOracleError(ex, ErrorCode20054, new ModelDbMappings.ErrorAction(failure.EnumValueDetail));
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        ReleaseConnectionInternal(conn);
      }
    }

    /// <summary>
    /// Remove an enum value from the attribute type. 
    /// </summary>
    /// <param name="id">Id of the attribute type.</param>
    /// <param name="enumValue">Enum value to remove.</param>
    public void AttrTypeRemoveEnum(string id, string enumValue)
    {
      // Prepare statement parameters and check input.
      int p_atid;
      
      RemoveEnumRequest request = new RemoveEnumRequest();
      request.Id2 = id;
      request.EnumValue = enumValue;
      
      TraceCaller();
      
      ArgumentChecker.RequireArgument("id", request.Id2, true);
      ArgumentChecker.RequireArgument("enumValue", request.EnumValue, true);
      RequireActiveTransaction();

      // Convert, check and prepare params.
      p_atid = ModelDbMappings.ParseIntOrNotify(request.Id2, new ModelDbMappings.NotFoundHandler(ArgumentChecker.InvalidIdParameter));
      
      // execute command.
      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_attrtype_remove_enum");

        AddInputParameter(cmd, "p_atid", IdParam, p_atid);
        AddInputParameter(cmd, "p_value", ColumnDefinition29, request.EnumValue);
        
        OpenConnectionInternal(conn);
        cmd.ExecuteNonQuery();            
      }
      catch (IceNetRuntimeException)
      {
        // Already logged.
        throw;
      }
      catch (DatabaseImplException)
      {
        // Already logged.
        throw;
      }
      catch (Exception ex)
      {
        // Catch other errors.
        RemoveEnumFailure failure = new RemoveEnumFailure();
        failure.Request = request;
        failure.Exception2 = ex;
        ModelDbMappings.HandleOracleError(ex, ErrorCode20002, new ModelDbMappings.ErrorAction(failure.IdDetail));
        // Error 20055 is reported against the enum value, the same way as in AttrTypeSetEnumPos.
        ModelDbMappings.HandleOracleError(ex, ErrorCode20055, new ModelDbMappings.ErrorAction(failure.EnumValueDetail));
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        ReleaseConnectionInternal(conn);
      }
    }

    /// <summary>
    /// Return a list of all enum values defined for an attribute type.
    /// </summary>
    /// <param name="id">Id of the attribute type.</param>
    /// <param name="aEnumValues">Return list of enum values.</param>
    public void AttrTypeGetEnums(string id, out string[] aEnumValues)
    {
      // Prepare statement parameters and check input.
      int p_atid;
      TraceCaller();
      // This read does not require an active transaction.
      ArgumentChecker.RequireArgument("id", id, true);
      
      // Convert, check and prepare params.
      p_atid = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.InvalidIdParameter));
      
      List<string> list = new List<string>();
      
      // execute command.
      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_attrtype_get_enums");
        AddInputParameter(cmd, "p_atid", IdParam, p_atid);
        AddOutputParameter(cmd, "io_cursor", CursorParam);

        OpenConnectionInternal(conn);

        using (OracleDataReader rdr = cmd.ExecuteReader())
        {
          while (rdr.Read())
          {
            // Enum values are read as non-null strings in the order the cursor returns them.
            string enumValue = rdr.GetString(0);
            list.Add(enumValue);
          }
        }
      }
      catch (IceNetRuntimeException)
      {
        // Already logged.
        throw;        
      }
      catch (DatabaseImplException)
      {
        // Already logged.
        throw;
      }
      catch (Exception ex)
      {
        // Catch other errors.
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        ReleaseConnectionInternal(conn);
      }
      
      // Convert list to array.
      aEnumValues = list.ToArray();
    }
    
    /// <summary>
    /// Set the position of an enumeration value (used for PickLists, etc.)
    /// </summary>
    /// <param name="id">Id of the attribute type</param>
    /// <param name="enumValue">Enumeration value for which the position shall be changed.</param>
    /// <param name="position">New position of the enumeration value</param>
    public void AttrTypeSetEnumPos(string id, string enumValue, int position)
    {
      // Prepare statement parameters and check input.
      int p_atid;
      
      // The position is not copied into the request, so failure messages can quote only the id and
      // the enum value.
      SetEnumPosRequest request = new SetEnumPosRequest();
      request.Id2 = id;
      request.EnumValue = enumValue;
      
      TraceCaller();
      
      ArgumentChecker.RequireArgument("id", request.Id2, true);
      ArgumentChecker.RequireArgument("enumValue", request.EnumValue, true);
      RequireActiveTransaction();
      
      // Convert, check and prepare params.
      p_atid = ModelDbMappings.ParseIntOrNotify(request.Id2, new ModelDbMappings.NotFoundHandler(ArgumentChecker.InvalidIdParameter));
      
      // execute command.
      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand cmd = CreateStoredProcedureCommand(conn, "spdm_procs.up_spdm_attrtype_enum_setpos");

        AddInputParameter(cmd, "p_atid", IdParam, p_atid);
        AddInputParameter(cmd, "p_value", ColumnDefinition29, request.EnumValue);
        // The position is passed through unchecked, so its allowed range is enforced only by the
        // procedure.
        AddInputParameter(cmd, "p_pos", PositionParam, position);
        
        OpenConnectionInternal(conn);
        cmd.ExecuteNonQuery();            
      }
      catch (IceNetRuntimeException)
      {
        // Already logged.
        throw;
      }
      catch (DatabaseImplException)
      {
        // Already logged.
        throw;
      }
      catch (Exception ex)
      {
        // Catch other errors.
        SetEnumPosFailure failure = new SetEnumPosFailure();
        failure.Request = request;
        failure.Exception2 = ex;
        ModelDbMappings.HandleOracleError(ex, ErrorCode20002, new ModelDbMappings.ErrorAction(failure.IdDetail));
        ModelDbMappings.HandleOracleError(ex, ErrorCode20055, new ModelDbMappings.ErrorAction(failure.EnumValueDetail));
        ModelDbMappings.HandleDatabaseException(ex);
      }
      finally
      {
        ReleaseConnectionInternal(conn);
      }
    }
    
    #endregion IDatabase members - Enumerations
  }
}
