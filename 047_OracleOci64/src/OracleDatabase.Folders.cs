using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using Oracle.ManagedDataAccess.Client;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory
{
  /// <summary>
  /// Returns the IceNet Database's Attribute Definition record of a given RDF Attribute Type
  /// </summary>
  /// <param name="attrDefId">Internal ID of RDF Attribute Type</param>
  /// <param name="isFound">True is IceNet Database Attribute Definition is found, false if not</param>
  /// <param name="sAttrDef">Returned IceNet Database Attribute Definition record</param>
  public void RelTypeGetAttrDef(string attrDefId, out bool isFound, out RelAttrDefRecord sAttrDef)
  {
    LogCallerIfDebugEnabled();

    ArgumentValidator.ValidateString("attrDefId", attrDefId, true);

    isFound = false;
    // The default record is what callers receive whenever isFound stays false, including the early
    // return for an unparseable id.
    sAttrDef = default(RelAttrDefRecord);

    int nAttrDefId;
    // An id that does not parse as an integer is reported as "not found" instead of throwing, so
    // lookups with foreign or malformed ids fail softly.
    if (!DbConversions.TryParseId(attrDefId, out nAttrDefId))
      return;

    var oConnection = GetConnection();
    try
    {
      var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_reltype_atrdf_getdt");
      var oParam_adid = AddInputParameter2(oCommand, "p_adid", IdParam, nAttrDefId);
      var oParam_reltypeid = AddOutputParameter2(oCommand, "p_reltypeid", IdParam);
      var oParam_name = AddOutputParameter2(oCommand, "p_name", NameParam);
      var oParam_dispname = AddOutputParameter2(oCommand, "p_dispname", DisplayNameParam);
      var oParam_descr = AddOutputParameter2(oCommand, "p_descr", DescriptionParam);
      var oParam_storagetype = AddOutputParameter2(oCommand, "p_storagetype", FlagSpec);
      var oParam_isIndexed = AddOutputParameter2(oCommand, "p_is_indexed", FlagParamType);
      var oParam_pos = AddOutputParameter2(oCommand, "p_pos", PositionParam);
      var oParam_atId = AddOutputParameter2(oCommand, "p_at_id", IdParam);
      var oParam_atName = AddOutputParameter2(oCommand, "p_at_name", NameParam);
      var oParam_atDispname = AddOutputParameter2(oCommand, "p_at_dispname", DisplayNameParam);
      var oParam_atDescr = AddOutputParameter2(oCommand, "p_at_descr", DescriptionParam);
      var oParam_atValueType = AddOutputParameter2(oCommand, "p_at_valtype", ValueTypeParam);
      var oParam_atUom = AddOutputParameter2(oCommand, "p_at_uom", UomParam);
      var oParam_atRangeSpec = AddOutputParameter2(oCommand, "p_at_rangespec", RangeSpecParam);
      var oParam_atPackId = AddOutputParameter2(oCommand, "p_at_packid", IdParam);

      // Begin transaction
      OpenConnection(oConnection);

      oCommand.ExecuteNonQuery();

      // The procedure signals a missing definition by leaving the outputs null rather than raising
      // an error, so a null name is the only "not found" test. The other outputs are read only
      // after it passes.
      isFound = !Convert.IsDBNull(oParam_name.Value);
      if (isFound)
      {
        // Extract attribute definition info
        sAttrDef.Id = ((int)oParam_adid.Value).ToString(CultureInfo.InvariantCulture);
        sAttrDef.RelTypeId = ((int)oParam_reltypeid.Value).ToString(CultureInfo.InvariantCulture);
        sAttrDef.AttrTypeId = ((int)oParam_atId.Value).ToString(CultureInfo.InvariantCulture);
        sAttrDef.Name = (string)oParam_name.Value;
        sAttrDef.DisplayName = (string)oParam_dispname.Value;
        // A null description becomes an empty string, so callers never see null here. The same
        // applies to the other optional text fields below.
        sAttrDef.Description = Convert.IsDBNull(oParam_descr.Value) ? "" : (string)oParam_descr.Value;
        // TrimEnd drops trailing blanks from the returned flag before parsing, so a space-padded
        // value still maps to a storage type.
        sAttrDef.StorageType = DbConversions.ParseAttrStorageType(((string)oParam_storagetype.Value).TrimEnd());
        // Any non-zero value counts as indexed, not only 1.
        sAttrDef.IsIndexed = (int)oParam_isIndexed.Value == 0 ? false : true;
        sAttrDef.Position = (int)oParam_pos.Value;
        // This carries the same attribute type id as AttrTypeId above, read again into the nested
        // record.
        sAttrDef.AttrType.Id = ((int)oParam_atId.Value).ToString(CultureInfo.InvariantCulture);
        sAttrDef.AttrType.Name = (string)oParam_atName.Value;
        sAttrDef.AttrType.DisplayName = (string)oParam_atDispname.Value;
        sAttrDef.AttrType.Description = Convert.IsDBNull(oParam_atDescr.Value) ? "" : (string)oParam_atDescr.Value;
        sAttrDef.AttrType.ValueType = DbConversions.ParseAttrValueType(((string)oParam_atValueType.Value).TrimEnd());
        sAttrDef.AttrType.Uom = Convert.IsDBNull(oParam_atUom.Value) ? "" : (string)oParam_atUom.Value;
        sAttrDef.AttrType.RangeSpec = Convert.IsDBNull(oParam_atRangeSpec.Value) ? "" : (string)oParam_atRangeSpec.Value;
        sAttrDef.AttrType.PackageId = ((int)oParam_atPackId.Value).ToString(CultureInfo.InvariantCulture);

      }

    }
    catch (IceNetRuntimeException)
    {
      // Exceptions already in the application's own types are rethrown unchanged so the generic
      // handler below does not wrap them a second time.
      throw;
    }
    catch (DatabaseImplException)
    {
      throw;
    }
    catch (Exception e)
    {
      // Every other exception is translated into the application's database error types here.
      DbConversions.HandleDatabaseException(e);
    }
    finally
    {
      // The connection is released on every path: success, not found and failure.
      ReleaseConnection(oConnection);
    }
  }

  /// <summary>
  /// Create new top-level folder or sub-folder within parent folder
  /// </summary>
  /// <param name="parentId">Parent Folder ID</param>
  /// <param name="name">Name of folder, must not be empty</param>
  /// <param name="description">Description of folder, can be empty</param>
  /// <param name="id">Internal ID of newly created folder</param>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.IceNetDatabaseImplException">Attempt to create folder with empty name OR update failed due to timestamp mismatch</exception>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.IceNetDatabaseImplException">Folder with given name already exists at parent location</exception> 
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException">Exception from underlying DBMS</exception>
  public void FolderCreate(string parentId, string name, string description, out string id)
  {
    // The context is filled before validation so the catch block can report the failing folder by
    // its parent id.
    var oContext = new FolderCreateContext();
    oContext.Owner = this;
    oContext.Label = parentId;

    LogCallerIfDebugEnabled();

    ArgumentValidator.ValidateString("parentId", parentId, true);
    ArgumentValidator.ValidateString("name", name, true);
    ArgumentValidator.ValidateNotNull("description", description);

    // Write operations require an active transaction; the read methods below do not check for one.
    EnsureTransactionActive();

    // The out parameter is given a value before any database work.
    id = "";

    // An unparseable parent id is reported before any connection is taken.
    int nParentId = DbConversions.ParseIdOrThrow(parentId, ArgumentValidator.ReportInvalidId);

    var oConnection = GetConnection();
    try
    {
      var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_folder_create");
      AddInputParameter2(oCommand, "p_name", BinarySpec256, name);
      AddInputParameter2(oCommand, "p_descr", DescriptionParam, description);
      AddInputParameter2(oCommand, "p_parentid", IdParam, nParentId);
      // The session user and session timestamp go to the procedure. A stale timestamp makes it
      // raise the mismatch error mapped below.
      AddInputParameter2(oCommand, "p_userid", IdParam, Session.UserIdInteger);
      AddInputParameter2(oCommand, "p_timestamp", TimestampParam, Session.Timestamp);
      var oParam_id = AddOutputParameter2(oCommand, "p_id", IdParam);

      // Begin transaction
      OpenConnection(oConnection);

      oCommand.ExecuteNonQuery();

      // Get id of newly created folder
      id = ((int)oParam_id.Value).ToString(CultureInfo.InvariantCulture);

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
      oContext.Error = e;
      // Known Oracle error codes are tried one after another, each with its own report. Anything
      // unmatched falls through to the generic handler on the last line.
      DbConversions.HandleOracleError(oContext.Error, ErrorCode20066, oContext.ReportIndex);       // Session user not found
      DbConversions.HandleOracleError(oContext.Error, ErrorCode20022, oContext.ReportLabel);       // Parent folder not found
      DbConversions.HandleDatabaseException(oContext.Error);
    }
    finally
    {
      ReleaseConnection(oConnection);
    }
  }

  /// <summary>
  /// Delete top-level folder or sub-folder within parent folder
  /// </summary>
  /// <param name="id">ID of folder</param>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.IceNetDatabaseImplException">Attempt to delete folder that is not empty</exception>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException">Exception from underlying DBMS</exception>
  public void FolderDelete(string id)
  {
    // The context keeps the raw id so the error reports below can name the folder.
    var oContext = new FolderDeleteContext();
    oContext.Value = id;

    LogCallerIfDebugEnabled();

    ArgumentValidator.ValidateString("id", id, true);

    EnsureTransactionActive();

    // The parsed value is discarded; this call only rejects an id that is not an integer before
    // the procedure runs.
    DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidId);

    var oConnection = GetConnection();
    try
    {
      var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_folder_delete");
      AddInputParameter2(oCommand, "p_id", IdParam, id);

      // Begin transaction
      OpenConnection(oConnection);

      oCommand.ExecuteNonQuery();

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
      oContext.Error = e;
      // Each of these codes maps to its own report: one for objects still assigned to the folder,
      // one for a folder that is not empty.
      DbConversions.HandleOracleError(oContext.Error, ErrorCode20025, oContext.ReportValue);          // Folder not found
      DbConversions.HandleOracleError(oContext.Error, ErrorCode20046, oContext.ReportValueDetail);    // Folder has child folders
      DbConversions.HandleDatabaseException(oContext.Error);
    }
    finally
    {
      ReleaseConnection(oConnection);
    }

  }

  /// <summary>
  /// Update mutable properties of folder
  /// </summary>
  /// <param name="id">ID of folder</param>
  /// <param name="name">Name of folder, must not be empty</param>
  /// <param name="description">Description of folder, can be empty string</param>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.IceNetDatabaseImplException">Attempt to update folder with empty name OR update failed due to timestamp mismatch</exception>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.IceNetDatabaseImplException">Folder with given name already exists at parent location</exception>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException">Exception from underlying DBMS</exception>
  public void FolderUpdate(string id, string name, string description)
  {
    // The context labels errors with the folder's id.
    var oContext = new FolderUpdateContext();
    oContext.Owner = this;
    oContext.Label = id;

    LogCallerIfDebugEnabled();

    ArgumentValidator.ValidateString("id", id, true);
    ArgumentValidator.ValidateString("name", name, true);
    ArgumentValidator.ValidateNotNull("description", description);

    EnsureTransactionActive();

    // The id is parsed before connecting, so an invalid id never reaches the database.
    int nId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidId);

    var oConnection = GetConnection();
    try
    {
      var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_folder_update");
      AddInputParameter2(oCommand, "p_id", IdParam, nId);
      AddInputParameter2(oCommand, "p_name", BinarySpec256, name);
      AddInputParameter2(oCommand, "p_descr", DescriptionParam, description);
      AddInputParameter2(oCommand, "p_userid", IdParam, Session.UserIdInteger);
      AddInputParameter2(oCommand, "p_timestamp", TimestampParam, Session.Timestamp);

      // Begin transaction
      OpenConnection(oConnection);

      oCommand.ExecuteNonQuery();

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
      oContext.Error = e;
      DbConversions.HandleOracleError(oContext.Error, ErrorCode20066, oContext.ReportIndex);       // Session user not found
      DbConversions.HandleOracleError(oContext.Error, ErrorCode20025, oContext.ReportLabel);       // Folder not found
      DbConversions.HandleDatabaseException(oContext.Error);
    }
    finally
    {
      ReleaseConnection(oConnection);
    }
  }

  /// <summary>
  /// Update the modification timestamp of folder to the current system timestamp
  /// </summary>
  /// <param name="id">ID of folder</param>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.IceNetDatabaseImplException">Update operation failed</exception>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException">Exception from underlying DBMS</exception>
  public void FolderTouch(string id)
  {
    // The context labels errors with the folder's id.
    var oContext = new FolderTouchContext();
    oContext.Owner = this;
    oContext.Label = id;

    LogCallerIfDebugEnabled();

    ArgumentValidator.ValidateString("id", id, true);

    EnsureTransactionActive();

    int nId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidId);

    var oConnection = GetConnection();
    try
    {
      var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_folder_touch");
      AddInputParameter2(oCommand, "p_id", IdParam, nId);
      AddInputParameter2(oCommand, "p_userid", IdParam, Session.UserIdInteger);
      AddInputParameter2(oCommand, "p_timestamp", TimestampParam, Session.Timestamp);

      // Begin transaction
      OpenConnection(oConnection);

      oCommand.ExecuteNonQuery();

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
      oContext.Error = e;
      DbConversions.HandleOracleError(oContext.Error, ErrorCode20066, oContext.ReportIndex);       // Session user not found
      DbConversions.HandleOracleError(oContext.Error, ErrorCode20025, oContext.ReportLabel);       // Folder not found
      DbConversions.HandleDatabaseException(oContext.Error);
    }
    finally
    {
      ReleaseConnection(oConnection);
    }

  }

  /// <summary>
  /// Move folder to a new parent folder
  /// </summary>
  /// <param name="id">ID of folder</param>
  /// <param name="parentId">ID of the folder's new parent</param>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.IceNetDatabaseImplException">Attempt to move top-level folder (without a parent)</exception>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.IceNetDatabaseImplException">Attempt to set parent folder to itself</exception>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.IceNetDatabaseImplException">Attempt to set circular relation between folders: new parent cannot be own's child</exception>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException">Exception from underlying DBMS</exception>
  public void FolderMove(string id, string parentId)
  {
    // Both ids are kept so an error can be reported against either the moved folder or the new
    // parent.
    var oContext = new FolderMoveContext();
    oContext.First = id;
    oContext.Second = parentId;

    LogCallerIfDebugEnabled();

    ArgumentValidator.ValidateString("id", id, true);
    ArgumentValidator.ValidateString("parentId", parentId, true);

    EnsureTransactionActive();

    int nId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidId);
    // Both ids must parse before the connection is opened.
    int nParentId = DbConversions.ParseIdOrThrow(parentId, ArgumentValidator.ReportInvalidId);

    var oConnection = GetConnection();
    try
    {
      var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_folder_move");
      AddInputParameter2(oCommand, "p_id", IdParam, nId);
      AddInputParameter2(oCommand, "p_newparentid", IdParam, nParentId);

      // Begin transaction
      OpenConnection(oConnection);

      oCommand.ExecuteNonQuery();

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
      oContext.Error = e;
      // The first code is reported against the moved folder and the second against the intended
      // parent.
      DbConversions.HandleOracleError(oContext.Error, ErrorCode20025, oContext.ReportFirst);       // Folder not found
      DbConversions.HandleOracleError(oContext.Error, ErrorCode20022, oContext.ReportSecond);      // Parent folder not found
      DbConversions.HandleDatabaseException(oContext.Error);
    }
    finally
    {
      ReleaseConnection(oConnection);
    }
  }

  /// <summary>
  /// Change position of folder within parent folder
  /// </summary>
  /// <param name="id">ID of folder</param>
  /// <param name="position">Position index (0 based)</param>
  /// <exception cref="RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException">Exception from underlying DBMS</exception>
  public void FolderSetPos(string id, int position)
  {
    // The context keeps the raw id for the error report.
    var oContext = new FolderSetPosContext();
    oContext.Text = id;

    LogCallerIfDebugEnabled();

    ArgumentValidator.ValidateString("id", id, true);

    EnsureTransactionActive();

    int nId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidId);

    var oConnection = GetConnection();
    try
    {
      var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_folder_setpos");
      AddInputParameter2(oCommand, "p_id", IdParam, nId);
      // The position is passed through without a range check; the procedure decides what it
      // accepts.
      AddInputParameter2(oCommand, "p_pos", PositionParam, position);

      // Begin transaction
      OpenConnection(oConnection);

      oCommand.ExecuteNonQuery();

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
      oContext.Error = e;
      // This is the only mapped code; any other failure goes to the generic handler.
      DbConversions.HandleOracleError(oContext.Error, ErrorCode20025, oContext.ReportText);        // Folder not found
      DbConversions.HandleDatabaseException(oContext.Error);
    }
    finally
    {
      ReleaseConnection(oConnection);
    }
  }

  /// <summary>
  /// Get details from folder record
  /// </summary>
  /// <param name="id">ID of folder</param>
  /// <param name="isFound">True if folder was found, false if not</param>
  /// <param name="sFolder">Returned folder record</param>
  public void FolderGetDetails(string id, out bool isFound, out FolderRecord sFolder)
  {
    LogCallerIfDebugEnabled();

    ArgumentValidator.ValidateString("id", id, true);

    isFound = false;
    sFolder = default(FolderRecord);

    int nId;
    // An unparseable id yields "not found", the same as a missing folder.
    if (!DbConversions.TryParseId(id, out nId))
      return;

    var oConnection = GetConnection();
    try
    {
      var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_folder_getdetail");
      var oParam_id = AddInputParameter2(oCommand, "p_id", IdParam, nId);
      var oParam_name = AddOutputParameter2(oCommand, "p_name", BinarySpec256);
      var oParam_descr = AddOutputParameter2(oCommand, "p_descr", DescriptionParam);
      var oParam_crtd_by = AddOutputParameter2(oCommand, "p_crtd_by", UserNameParam);
      var oParam_crtd_on = AddOutputParameter2(oCommand, "p_crtd_on", TimestampParam);
      var oParam_mdfd_by = AddOutputParameter2(oCommand, "p_mdfd_by", UserNameParam);
      var oParam_mdfd_on = AddOutputParameter2(oCommand, "p_mdfd_on", TimestampParam);

      // Begin transaction
      OpenConnection(oConnection);

      oCommand.ExecuteNonQuery();

      // As with attribute definitions, a null name is the only signal that no folder row exists.
      isFound = !Convert.IsDBNull(oParam_name.Value);
      if (isFound)
      {
        // Extract folder info
        sFolder.Id = ((int)oParam_id.Value).ToString(CultureInfo.InvariantCulture);
        sFolder.Name = (string)oParam_name.Value;
        sFolder.Description = Convert.IsDBNull(oParam_descr.Value) ? "" : (string)oParam_descr.Value;
        sFolder.CreatedBy = (string)oParam_crtd_by.Value;
        // Database timestamps go through DateConverter before they reach the record, so every date
        // field uses the same conversion.
        sFolder.CreatedOn = DateConverter.FromDbDateTime((DateTime)oParam_crtd_on.Value);
        sFolder.ChangedBy = (string)oParam_mdfd_by.Value;
        sFolder.ChangedOn = DateConverter.FromDbDateTime((DateTime)oParam_mdfd_on.Value);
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
      DbConversions.HandleDatabaseException(e);
    }
    finally
    {
      ReleaseConnection(oConnection);
    }
  }

  /// <summary>
  /// Get parent folder
  /// </summary>
  /// <param name="id">ID of folder</param>
  /// <param name="isFound">True if parent folder was found, false if not</param>
  /// <param name="sParentFolder">Returned parent folder record</param>
  public void FolderGetParent(string id, out bool isFound, out FolderRecord sParentFolder)
  {
    LogCallerIfDebugEnabled();

    ArgumentValidator.ValidateString("id", id, true);

    isFound = false;
    sParentFolder = default(FolderRecord);

    int nId;
    // An unparseable id yields "not found" rather than an exception.
    if (!DbConversions.TryParseId(id, out nId))
      return;

    var oConnection = GetConnection();
    try
    {
      var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_folder_get_parent");
      AddInputParameter2(oCommand, "p_id", IdParam, nId);
      var oParam_parentId = AddOutputParameter2(oCommand, "p_parentid", IdParam);
      var oParam_parentName = AddOutputParameter2(oCommand, "p_parentname", BinarySpec256);
      var oParam_parentDescr = AddOutputParameter2(oCommand, "p_parentdescr", DescriptionParam);
      var oParam_parentCrtdBy = AddOutputParameter2(oCommand, "p_parentcrtd_by", UserNameParam);
      var oParam_parentCrtdOn = AddOutputParameter2(oCommand, "p_parentcrtd_on", TimestampParam);
      var oParam_parentMdfdBy = AddOutputParameter2(oCommand, "p_parentmdfd_by", UserNameParam);
      var oParam_parentMdfdOn = AddOutputParameter2(oCommand, "p_parentmdfd_on", TimestampParam);

      // Begin transaction
      OpenConnection(oConnection);

      oCommand.ExecuteNonQuery();

      // A null parent name means the procedure returned no parent row, and the result is reported
      // as not found.
      isFound = !Convert.IsDBNull(oParam_parentName.Value);
      if (isFound)
      {
        // Extract object properties info
        sParentFolder.Id = ((int)oParam_parentId.Value).ToString(CultureInfo.InvariantCulture);
        sParentFolder.Name = (string)oParam_parentName.Value;
        sParentFolder.Description = Convert.IsDBNull(oParam_parentDescr.Value) ? "" : (string)oParam_parentDescr.Value;
        sParentFolder.CreatedBy = (string)oParam_parentCrtdBy.Value;
        sParentFolder.CreatedOn = DateConverter.FromDbDateTime((DateTime)oParam_parentCrtdOn.Value);
        sParentFolder.ChangedBy = (string)oParam_parentMdfdBy.Value;
        sParentFolder.ChangedOn = DateConverter.FromDbDateTime((DateTime)oParam_parentMdfdOn.Value);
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
      DbConversions.HandleDatabaseException(e);
    }
    finally
    {
      ReleaseConnection(oConnection);
    }

  }

  /// <summary>
  /// Get all sub-folders contained in folder
  /// </summary>
  /// <param name="id">ID of folder</param>
  /// <param name="aChildFolders">Array of child folders</param>
  public void FolderGetChildren(string id, out FolderRecord[] aChildFolders)
  {
    LogCallerIfDebugEnabled();

    ArgumentValidator.ValidateString("id", id, true);

    // Unlike the single-record lookups, an unparseable id throws here instead of returning an
    // empty result.
    int nId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidId);

    // Rows are collected in a list because the count is unknown until the cursor is read to the
    // end.
    var oFolders_ar = new List<FolderRecord>();

    var oConnection = GetConnection();
    try
    {
      var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_folder_get_children");
      AddInputParameter2(oCommand, "p_id", IdParam, nId);
      // The child rows come back through this ref cursor output, read below with ExecuteReader.
      AddOutputParameter2(oCommand, "io_cursor", CursorParam);

      // Begin transaction
      OpenConnection(oConnection);

      // Columns are read by position, so the cursor's column order must stay: id, name,
      // description, created by, created on, changed by, changed on.
      using (var oReader = oCommand.ExecuteReader())
      {
        while (oReader.Read())
        {
          FolderRecord sFolder;

          sFolder = new FolderRecord();
          sFolder.Id = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
          sFolder.Name = oReader.GetString(1);
          // A null description becomes an empty string, matching the single-folder lookups.
          sFolder.Description = oReader.IsDBNull(2) ? "" : oReader.GetString(2);
          sFolder.CreatedBy = oReader.GetString(3);
          sFolder.CreatedOn = DateConverter.FromDbDateTime(oReader.GetDateTime(4));
          sFolder.ChangedBy = oReader.GetString(5);
          sFolder.ChangedOn = DateConverter.FromDbDateTime(oReader.GetDateTime(6));

          oFolders_ar.Add(sFolder);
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
      DbConversions.HandleDatabaseException(e);
    }
    finally
    {
      ReleaseConnection(oConnection);
    }

    // The array is built after the connection is released. A folder with no children gives an
    // empty array, not null.
    aChildFolders = oFolders_ar.ToArray();
  }

  /// <summary>
  /// Get count of all CMOs contained in folder
  /// </summary>
  /// <param name="id">ID of folder</param> 
  /// <param name="count">Returned count</param>
  public void FolderGetObjsCount(string id, out int count)
  {
    LogCallerIfDebugEnabled();

    ArgumentValidator.ValidateString("id", id, true);

    // An unparseable id throws before any database access.
    int nId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ReportInvalidId);

    // The count stays -1 until the procedure has returned a value.
    count = -1;

    var oConnection = GetConnection();
    try
    {
      var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_folder_getobjscount");
      AddInputParameter2(oCommand, "p_id", IdParam, nId);
      var oParam_count = AddOutputParameter2(oCommand, "p_count", CountParamType);

      // Begin transaction
      OpenConnection(oConnection);

      oCommand.ExecuteNonQuery();

      count = (int)oParam_count.Value;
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
    }
    finally
    {
      ReleaseConnection(oConnection);
    }

  }
} //OracleDatabase
