/*
 * Runs attribute-type enum and where-used queries and object-type create, update, delete, package
 * move, inheritance and detail operations against SQL Server by calling stored procedures. Most
 * methods follow one sequence: CheckInitialized, parameter checks, CheckRuntimeState for modifying
 * calls, string id to int conversion, GetConnection, GetAndPrepareCommand with AddParam or
 * AddOutputParam, FlushConnection, execute, then ReleaseConnection in finally.
 * IceNetRuntimeException and DatabaseImplException pass through unchanged. Any other exception is
 * offered to SqlDatabaseUtil.MapToErrorCode with each code the procedure may report, then to
 * MapToSystemErrorCode. Results come back either as reader rows copied into lists and then arrays,
 * or as output parameters read after execution.
 */
using System.Data;
using System.Globalization;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Base;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
  /// <summary>
  /// Implementation of database access for MSSQLServer databases.
  /// </summary>
  public partial class SqlDatabase : IDatabase, ICommandFactory
  {
    /// <summary>
    /// Removes one enum value from an attribute type through up_spdm_attrtype_remove_enum. The id
    /// is converted by IntFromId before any connection is taken, so a conversion failure never
    /// reaches the database.
    /// </summary>
    public void AttrTypeRemoveEnum(string id, string enumValue)
    {
      // Check request parameters.
      CheckInitialized();
      ParamValidator.CheckParam("id", id, true);
      ParamValidator.CheckParam("enumValue", enumValue, true);
                
      // Only the modifying methods of this class call CheckRuntimeState. The read methods
      // AttrTypeGetEnums, AttrTypeWhereUsedList and ObjTypeGetDetails skip it.
      CheckRuntimeState();

      // Convert parameters to internal representation.
      int iId = SqlDatabaseUtil.IntFromId(id, ParamValidator.CheckAttrTypeId);

      // Process request.
      SqlConnection connection = GetConnection();
      // The connection is taken outside the try, so the finally block only releases a connection
      // that was actually obtained.
      try
      {
        SqlCommand command = GetAndPrepareCommand(connection, "up_spdm_attrtype_remove_enum");
        AddParam(command, "@atid", xsbynebqtoqi, iId);
        AddParam(command, "@value", xsbynebqtork, enumValue);
                
        FlushConnection(connection);
        command.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        // Exceptions already of this library's own types are rethrown as they are, so they are not
        // remapped to a system error code below.
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch(System.Exception ex)
      {
        // Each MapToErrorCode call gets one code the procedure can report and a delegate that
        // rethrows ex. The codes are tried in the order written, and MapToSystemErrorCode comes
        // last for anything left.
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_ATRTP_NEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_ENMVL_NEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToSystemErrorCode(ex);
      }
      finally
      {
        // Runs on success and on every exception path, so the connection is handed back even when
        // a mapped error is thrown.
        ReleaseConnection(connection);
      }
    }

    /// <summary>
    /// Reads the enum values of an attribute type from column 0 of each row, in the row order that
    /// up_spdm_attrtype_get_enums returns. An attribute type with no values yields an empty array,
    /// not null.
    /// </summary>
    public void AttrTypeGetEnums(string id, out string[] aEnumValues)
    {
      // Check request parameters.
      CheckInitialized();
      ParamValidator.CheckParam("id", id, true);

      // Convert parameters to internal representation.
      int iId = SqlDatabaseUtil.IntFromId(id, ParamValidator.CheckAttrTypeId);

      // Process request.
      List<string> lEnumValues = new List<string>(); 
      SqlConnection connection = GetConnection();
      try
      {
        SqlCommand command = GetAndPrepareCommand(connection, "up_spdm_attrtype_get_enums");
        AddParam(command, "@atid", xsbynebqtoqi, iId);

        FlushConnection(connection);
        // The using block disposes the reader before the finally block releases the connection.
        using(SqlDataReader enumReader = command.ExecuteReader())
        {
          while(enumReader.Read())
          {
            // EnumValue
            string sEnumValue = enumReader.GetString(0);
            // SqlDataReader.GetString throws on a NULL column, and that exception would fall into
            // the generic catch below.
            lEnumValues.Add(sEnumValue);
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
      catch(System.Exception ex)
      {
        // Unlike the modifying methods, no specific error codes are mapped here, so every
        // unexpected failure goes straight to the system error mapping.
        SqlDatabaseUtil.MapToSystemErrorCode(ex);
      }
      finally
      {
        ReleaseConnection(connection);
      }

      // convert to output format
      aEnumValues = lEnumValues.ToArray();
    }

    public void AttrTypeSetEnumPos(string id, string enumValue, int position)
    {
      // Check request parameters.
      CheckInitialized();
      ParamValidator.CheckParam("id", id, true);
      ParamValidator.CheckParam("enumValue", enumValue, true);
                
      CheckRuntimeState();

      // Convert parameters to internal representation.
      int iId = SqlDatabaseUtil.IntFromId(id, ParamValidator.CheckAttrTypeId);

      // Process request.
      SqlConnection connection = GetConnection();
      try
      {
        SqlCommand command = GetAndPrepareCommand(connection, "up_spdm_attrtype_enum_setpos");
        AddParam(command, "@atid", xsbynebqtoqi, iId);
        AddParam(command, "@value", xsbynebqtork, enumValue);
        AddParam(command, "@pos", xsbynebqtorj, position);
                
        FlushConnection(connection);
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
      catch(System.Exception ex)
      {
        // Uses the same two codes in the same order as AttrTypeRemoveEnum. Both procedures take
        // the attribute type id in @atid and the enum value in @value.
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_ATRTP_NEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_ENMVL_NEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToSystemErrorCode(ex);
      }
      finally
      {
        ReleaseConnection(connection);
      }
    }                
	
    /// <summary>
    /// Lists where an attribute type is used. Object-type attribute definitions come from
    /// up_spdm_attrtype_wul and relation-type attribute definitions from up_spdm_attrtype_wul_r,
    /// both run on one connection with the same int id. Both lists start empty, so an unused
    /// attribute type returns two empty arrays.
    /// </summary>
    public void AttrTypeWhereUsedList(string id, out ObjAttrDefRecord[] aObjAttrDefs, out RelAttrDefRecord[] aRelAttrDefs)
    {
      // Check request parameters.
      CheckInitialized();
      ParamValidator.CheckParam("id", id, true);                

      // Convert parameters to internal representation.
      int iId = SqlDatabaseUtil.IntFromId(id, ParamValidator.CheckAttrTypeId);

      // Process request.
      List<ObjAttrDefRecord> loadList = new List<ObjAttrDefRecord>();
      List<RelAttrDefRecord> lrAttrDefs = new List<RelAttrDefRecord>();
      SqlConnection connection = GetConnection();
      try
      {
        // The connection is flushed once here, before either command is prepared. The other
        // methods flush just before executing.
        FlushConnection(connection);
        SqlCommand command = GetAndPrepareCommand(connection, "up_spdm_attrtype_wul");
        AddParam(command, "@id", xsbynebqtoqi, iId);
        using(SqlDataReader attrTypeReader = command.ExecuteReader())
        {
          while(attrTypeReader.Read())
          {
            // Columns are read by ordinals 0 to 7, so the procedure's column order must match
            // these indexes. Integer ids are turned into strings with the invariant culture, which
            // keeps the string id form independent of the thread culture.
            ObjAttrDefRecord o = new ObjAttrDefRecord();
            // OBJECTTYPE_ID
            o.ObjTypeId = attrTypeReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            // ATTRIBUTTYPE_ID
            o.AttrTypeId = attrTypeReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
            // ID
            o.Id = attrTypeReader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
            // NAME
            o.Name = attrTypeReader.GetString(3);
            // DISPLAYNAME
            o.DisplayName = attrTypeReader.GetString(4);
            // DESCRIPTION
            o.Description = attrTypeReader.GetString(5);
            // TYPE
            o.StorageType = SqlDatabaseUtil.AttrTypeFromString(attrTypeReader.GetString(6));
            // INDEXED
            o.IsIndexed = attrTypeReader.GetBoolean(7);
            loadList.Add(o);
          }
        }
        // The second command runs only after the first reader's using block has closed that
        // reader. A SqlConnection without multiple active result sets allows only one open reader
        // at a time.
        SqlCommand command2 = GetAndPrepareCommand(connection, "up_spdm_attrtype_wul_r");
        AddParam(command2, "@id", xsbynebqtoqi, iId);
        using(SqlDataReader attrTypeReader2 = command2.ExecuteReader())
        {
          while(attrTypeReader2.Read())
          {
            // Rows of the second result have the same column layout as the first, except that
            // column 0 holds the relation type id instead of the object type id.
            RelAttrDefRecord r = new RelAttrDefRecord();
            // LINKTYPE_ID
            r.RelTypeId = attrTypeReader2.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            // ATTRIBUTTYPE_ID
            r.AttrTypeId = attrTypeReader2.GetInt32(1).ToString(CultureInfo.InvariantCulture);
            // ID
            r.Id = attrTypeReader2.GetInt32(2).ToString(CultureInfo.InvariantCulture);
            // NAME
            r.Name = attrTypeReader2.GetString(3);
            // DISPLAYNAME
            r.DisplayName = attrTypeReader2.GetString(4);
            // DESCRIPTION
            r.Description = attrTypeReader2.GetString(5);
            // TYPE
            r.StorageType = SqlDatabaseUtil.AttrTypeFromString(attrTypeReader2.GetString(6));
            // INDEXED
            r.IsIndexed = attrTypeReader2.GetBoolean(7);
            lrAttrDefs.Add(r);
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
      catch(System.Exception ex)
      {
        SqlDatabaseUtil.MapToSystemErrorCode(ex);
      }
      finally
      {
        ReleaseConnection(connection);
      }
      
      // convert to output format
      aObjAttrDefs = loadList.ToArray();
      aRelAttrDefs = lrAttrDefs.ToArray();
    }
        
    public void ObjTypeCreate(string name, string displayName, string description, bool isAbstract, bool isBulk, string packId, bool isExtended, out string id)
    {
      // Check request parameters.
      CheckInitialized();
      ParamValidator.CheckParam("name", name, true);
      ParamValidator.CheckParam("displayName", displayName, true);
      ParamValidator.CheckNotNull("description", description);
      ParamValidator.CheckParam("packId", packId, true);
                
      CheckRuntimeState();
      // The object type cache rebuild is registered after the runtime state check and before the
      // package id conversion and the connection.
      CheckLicenseFeature(LicenseFeature.Objecttype_Move);

      // Check semantic of requested object.
      id = "";

      // Convert parameters to internal representation.
      int iPackId = SqlDatabaseUtil.IntFromId(packId, ParamValidator.CheckPackageId);

      // Process request.
      SqlConnection connection = GetConnection();
      try
      {
        SqlCommand command = GetAndPrepareCommand(connection, "up_spdm_objtype_create");
        AddParam(command, "@name", xsbynebqtoqj, name);
        AddParam(command, "@dispname", xsbynebqtoqk, displayName);
        AddParam(command, "@descr", xsbynebqtoqm, description);
        AddParam(command, "@abstract", xsbynebqtorr, isAbstract);
        AddParam(command, "@bulk", xsbynebqtorr, isBulk);
        AddParam(command, "@packid", xsbynebqtoqi, iPackId);
        AddParam(command, "@extended", xsbynebqtorr, isExtended);
        // The output parameter is read after ExecuteNonQuery, and its int value becomes a string,
        // so 42 becomes "42".
        SqlParameter paramId = AddOutputParam(command, "@id", xsbynebqtoqi);
                
        FlushConnection(connection);
        command.ExecuteNonQuery();
        // Until this line id holds the empty string assigned before the conversion, which keeps
        // the out parameter definitely assigned on the exception paths.
        id = ((int)paramId.Value).ToString(CultureInfo.InvariantCulture);
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch(System.Exception ex)
      {
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_PACKG_NEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_OBJTP_AEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToSystemErrorCode(ex);
      }
      finally
      {
        ReleaseConnection(connection);
      }
    }

    /// <summary>
    /// Deletes an object type through up_spdm_objtype_delete. Like create and the inheritance
    /// methods, it calls CheckLicenseFeature before converting the id.
    /// </summary>
    public void ObjTypeDelete(string id)
    {
      // Check request parameters.
      CheckInitialized();
      ParamValidator.CheckParam("id", id, true);
                
      CheckRuntimeState();
      // Delete registers the same cache rebuild as create and the inheritance operations.
      // ObjTypeUpdate and ObjTypeMoveToPackage register none.
      CheckLicenseFeature(LicenseFeature.Objecttype_Move);

      // Convert parameters to internal representation.
      int iId = SqlDatabaseUtil.IntFromId(id, ParamValidator.CheckObjTypeId);

      // Process request.
      SqlConnection connection = GetConnection();
      try
      {
        SqlCommand command = GetAndPrepareCommand(connection, "up_spdm_objtype_delete");
        AddParam(command, "@id", xsbynebqtoqi, iId);
                
        FlushConnection(connection);
        // The pending-delete check receives the fully prepared command after flushing and before
        // ExecuteNonQuery, so it sees the procedure and parameters that are about to run.
        // ObjTypeDeleteInheritPrepare uses the same check for each of its commands.
        CheckObjectPendingDeleteExists(command);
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
      catch(System.Exception ex)
      {
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_OBJTP_NEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToSystemErrorCode(ex);
      }
      finally
      {
        ReleaseConnection(connection);
      }                        
    }

    /// <summary>
    /// Updates the name, display name, description and the abstract, bulk and extended flags of an
    /// existing object type in one call. The package is not changed here; ObjTypeMoveToPackage
    /// changes it.
    /// </summary>
    public void ObjTypeUpdate(string id, string name, string displayName, string description, bool isAbstract, bool isBulk, bool isExtended)
    {
      // Check request parameters.
      CheckInitialized();
      ParamValidator.CheckParam("id", id, true);
      ParamValidator.CheckParam("name", name, true);
      ParamValidator.CheckParam("displayName", displayName, true);
      ParamValidator.CheckNotNull("description", description);
                
      CheckRuntimeState();

      // Convert parameters to internal representation.
      int iId = SqlDatabaseUtil.IntFromId(id, ParamValidator.CheckObjTypeId);

      // Process request.
      SqlConnection connection = GetConnection();
      try
      {
        SqlCommand command = GetAndPrepareCommand(connection, "up_spdm_objtype_update");
        AddParam(command, "@id", xsbynebqtoqi, iId);
        AddParam(command, "@name", xsbynebqtoqj, name);
        AddParam(command, "@dispname", xsbynebqtoqk, displayName);
        AddParam(command, "@descr", xsbynebqtoqm, description);
        AddParam(command, "@abstract", xsbynebqtorr, isAbstract);
        AddParam(command, "@bulk", xsbynebqtorr, isBulk);
        AddParam(command, "@extended", xsbynebqtorr, isExtended);
                
        FlushConnection(connection);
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
      catch(System.Exception ex)
      {
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_OBJTP_NEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_OBJTP_AEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToSystemErrorCode(ex);
      }
      finally
      {
        ReleaseConnection(connection);
      }
    }
		
    /// <summary>
    /// Moves an object type into another package. Both ids are converted before any connection is
    /// taken, the object type id first and the package id second.
    /// </summary>
    public void ObjTypeMoveToPackage(string id, string packId)
    {
      // Check request parameters.
      CheckInitialized();
      ParamValidator.CheckParam("id", id, true);
      ParamValidator.CheckParam("packId", packId, true);                
                
      CheckRuntimeState();

      // Convert parameters to internal representation.
      int iId = SqlDatabaseUtil.IntFromId(id, ParamValidator.CheckObjTypeId);
      int iPackId = SqlDatabaseUtil.IntFromId(packId, ParamValidator.CheckPackageId);

      // Process request.
      SqlConnection connection = GetConnection();
      try
      {
        SqlCommand command = GetAndPrepareCommand(connection, "up_spdm_objtype_movetopack");
        AddParam(command, "@id", xsbynebqtoqi, iId);
        AddParam(command, "@packid", xsbynebqtoqi, iPackId);
                
        FlushConnection(connection);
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
      catch(System.Exception ex)
      {
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_OBJTP_NEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_PACKG_NEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToSystemErrorCode(ex);
      }
      finally
      {
        ReleaseConnection(connection);
      }                
    }
		
    public void ObjTypeCreateInherit(string supertypeId, string subtypeId)
    {
      // Check request parameters.
      CheckInitialized();
      ParamValidator.CheckParam("supertypeId", supertypeId, true);
      ParamValidator.CheckParam("subtypeId", subtypeId, true);                
                
      CheckRuntimeState();
      CheckLicenseFeature(LicenseFeature.Objecttype_Move);

      // Convert parameters to internal representation.
      int iSupertypeId = SqlDatabaseUtil.IntFromId(supertypeId, ParamValidator.CheckObjTypeId);
      int iSubtypeId = SqlDatabaseUtil.IntFromId(subtypeId, ParamValidator.CheckObjTypeId);

      // Process request.
      SqlConnection connection = GetConnection();
      try
      {
        SqlCommand command = GetAndPrepareCommand(connection, "up_spdm_inherit_create");
        AddParam(command, "@super", xsbynebqtoqi, iSupertypeId);
        AddParam(command, "@sub", xsbynebqtoqi, iSubtypeId);
                
        FlushConnection(connection);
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
      catch(System.Exception ex)
      {
        // Three codes are offered here, more than in any other method of this class.
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_SUPTP_NEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_SUBTP_NEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_INHER_AEX", 
          delegate { throw ex; });
        SqlDatabaseUtil.MapToSystemErrorCode(ex);
      }
      finally
      {
        ReleaseConnection(connection);
      }
    }

    /// <summary>
    /// Removes the inheritance link between the two object types through up_spdm_inherit_delete.
    /// Only one specific code is mapped, and unlike ObjTypeDelete no pending-delete check runs
    /// before execution.
    /// </summary>
    public void ObjTypeDeleteInherit(string supertypeId, string subtypeId)
    {
      // Check request parameters.
      CheckInitialized();
      ParamValidator.CheckParam("supertypeId", supertypeId, true);
      ParamValidator.CheckParam("subtypeId", subtypeId, true);                
                
      CheckRuntimeState();
      CheckLicenseFeature(LicenseFeature.Objecttype_Move);

      // Convert parameters to internal representation.
      int iSupertypeId = SqlDatabaseUtil.IntFromId(supertypeId, ParamValidator.CheckObjTypeId);
      int iSubtypeId = SqlDatabaseUtil.IntFromId(subtypeId, ParamValidator.CheckObjTypeId);

      // Process request.
      SqlConnection connection = GetConnection();
      try
      {
        SqlCommand command = GetAndPrepareCommand(connection, "up_spdm_inherit_delete");
        AddParam(command, "@super", xsbynebqtoqi, iSupertypeId);
        AddParam(command, "@sub", xsbynebqtoqi, iSubtypeId);
                
        FlushConnection(connection);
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
      catch(System.Exception ex)
      {
        SqlDatabaseUtil.MapToErrorCode(ex, "PDTX_SCM_INHER_NEX",
          delegate { throw ex; });
        SqlDatabaseUtil.MapToSystemErrorCode(ex);
      }
      finally
      {
        ReleaseConnection(connection);
      }

    }                
        
    /// <summary>
    /// Runs preparation procedures ahead of removing an inheritance link. It makes one
    /// up_spdm_inherit_delete_prep_attrs call per entry of aDeleteObjTypeInfo, then one
    /// up_spdm_inherit_delete_prep_rels call per entry of aDeleteRelTypesFrom and of
    /// aDeleteRelTypesTo. An empty array skips its loop, so with all three empty no procedure runs.
    /// </summary>
    public void ObjTypeDeleteInheritPrepare(string objTypeId, string[] aDeleteObjTypeInfo,
      string[] aDeleteRelTypesFrom, string[] aDeleteRelTypesTo)
    {
      // Check request parameters.
      CheckInitialized();
      ParamValidator.CheckParam("objTypeId", objTypeId, true);
      ParamValidator.CheckNotNull("aDeleteObjTypeInfo", aDeleteObjTypeInfo);
      ParamValidator.CheckNotNull("aDeleteRelTypesFrom", aDeleteObjTypeInfo); // (use same list as for ObjTypes)
      ParamValidator.CheckNotNull("aDeleteRelTypesTo", aDeleteObjTypeInfo);   // (use same list as for ObjTypes)

      CheckRuntimeState();
      CheckLicenseFeature(LicenseFeature.Objecttype_Move);

      // Process request.
      SqlConnection connection = GetConnection();
      try
      {
        // Flushed once before all the loops. Every command in the three loops then runs on the
        // same connection without further flushing.
        FlushConnection(connection);
        foreach(string deleteObjTypeInfo in aDeleteObjTypeInfo)
        {
          // objTypeId is converted again on every iteration of every loop. With all arrays empty
          // it is never converted and gets no check beyond CheckParam.
          int iObjTypeId = SqlDatabaseUtil.IntFromId(objTypeId, ParamValidator.CheckObjTypeId);
          // Entries of this loop are checked as object type ids, while the entries of the two
          // relation loops are checked with CheckRelTypeId.
          int iDeleteObjTypeId = SqlDatabaseUtil.IntFromId(deleteObjTypeInfo, ParamValidator.CheckObjTypeId);
          SqlCommand command1 = GetAndPrepareCommand(connection, "up_spdm_inherit_delete_prep_attrs");
          AddParam(command1, "@objtypeid", xsbynebqtoqi, iObjTypeId);
          AddParam(command1, "@delobjtypeid", xsbynebqtoqi, iDeleteObjTypeId);
          // Each command goes through the pending-delete check before it executes, as in
          // ObjTypeDelete.
          CheckObjectPendingDeleteExists(command1);
          command1.ExecuteNonQuery();
        }
        foreach(string deleteRelTypeFromId in aDeleteRelTypesFrom)
        {
          int iObjTypeId = SqlDatabaseUtil.IntFromId(objTypeId, ParamValidator.CheckObjTypeId);
          int iRelTypeId = SqlDatabaseUtil.IntFromId(deleteRelTypeFromId, ParamValidator.CheckRelTypeId);
          SqlCommand command2 = GetAndPrepareCommand(connection, "up_spdm_inherit_delete_prep_rels");
          AddParam(command2, "@objtypeid", xsbynebqtoqi, iObjTypeId);
          AddParam(command2, "@reltypeid", xsbynebqtoqi, iRelTypeId);
          // The From and To loops call the same procedure and differ only in the @direction string
          // that DirectionToString produces.
          AddParam(command2, "@direction", xsbynebqtoqq, SqlDatabaseUtil.DirectionToString(RaltaDor.IceNet.Core.Model.Direction.From));
          CheckObjectPendingDeleteExists(command2);
          command2.ExecuteNonQuery();
        }
        foreach(string deleteRelTypeToId in aDeleteRelTypesTo)
        {
          int iObjTypeId = SqlDatabaseUtil.IntFromId(objTypeId, ParamValidator.CheckObjTypeId);
          int iRelTypeId = SqlDatabaseUtil.IntFromId(deleteRelTypeToId, ParamValidator.CheckRelTypeId);
          SqlCommand command3 = GetAndPrepareCommand(connection, "up_spdm_inherit_delete_prep_rels");
          AddParam(command3, "@objtypeid", xsbynebqtoqi, iObjTypeId);
          AddParam(command3, "@reltypeid", xsbynebqtoqi, iRelTypeId);
          AddParam(command3, "@direction", xsbynebqtoqq, SqlDatabaseUtil.DirectionToString(RaltaDor.IceNet.Core.Model.Direction.To));
          CheckObjectPendingDeleteExists(command3);
          command3.ExecuteNonQuery();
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
      catch(System.Exception ex)
      {
        SqlDatabaseUtil.MapToSystemErrorCode(ex);
      }
      finally
      {
        ReleaseConnection(connection);
      }
    }        
        
    /// <summary>
    /// Looks up one object type and reports a missing one through isFound rather than an exception.
    /// Both outputs are set first, so an id that TryIntFromId cannot convert, such as "abc",
    /// returns isFound false with an empty record and never opens a connection.
    /// </summary>
    public void ObjTypeGetDetails(string id, out bool isFound, out ObjTypeRecord sObjType)
    {
      // Check request parameters.
      CheckInitialized();
      ParamValidator.CheckParam("id", id, true);
                
      // Check semantic of requested object.
      isFound = false;
      sObjType = new ObjTypeRecord();
                        
      // quick check
      int iId;
      if(!SqlDatabaseUtil.TryIntFromId(id, out iId))
        return;

      // Process request.
      SqlConnection connection = GetConnection();
      try
      {
        SqlCommand command = GetAndPrepareCommand(connection, "up_spdm_objtype_getdetail");
        // @id is an input parameter. Its Value is read back below as the record id and equals the
        // iId passed in.
        SqlParameter paramId = AddParam(command, "@id", xsbynebqtoqi, iId);
        SqlParameter paramName = AddOutputParam(command, "@name", xsbynebqtoqj);
        SqlParameter paramDispName = AddOutputParam(command, "@dispname", xsbynebqtoqk);
        SqlParameter paramDescription = AddOutputParam(command, "@descr", xsbynebqtoqm);
        SqlParameter paramIsAbstract = AddOutputParam(command, "@abstract", xsbynebqtorr);
        SqlParameter paramIsBulk = AddOutputParam(command, "@bulk", xsbynebqtorr);
        SqlParameter paramPackId = AddOutputParam(command, "@packid", xsbynebqtoqi);
        SqlParameter paramExtended = AddOutputParam(command, "@extended", xsbynebqtorr);
                
        FlushConnection(connection);
        command.ExecuteNonQuery();

        // check if object found
        isFound = !Convert.IsDBNull(paramName.Value);
        if(isFound)
        {
          sObjType.Id = ((int)paramId.Value).ToString(CultureInfo.InvariantCulture);
          sObjType.Name = (string)paramName.Value;
          sObjType.DisplayName = (string)paramDispName.Value;
          sObjType.Description = (string)paramDescription.Value;
          sObjType.IsAbstract = (bool)paramIsAbstract.Value;
          sObjType.IsBulk = (bool)paramIsBulk.Value;
          // The package id comes back as an int and is formatted with the invariant culture like
          // the other ids, so 7 becomes "7".
          sObjType.PackageId = ((int)paramPackId.Value).ToString(CultureInfo.InvariantCulture);
          sObjType.IsExtended = (bool)paramExtended.Value;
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
      catch(System.Exception ex)
      {
        SqlDatabaseUtil.MapToSystemErrorCode(ex);
      }
      finally
      {
        ReleaseConnection(connection);
      }
    }
  }

}
